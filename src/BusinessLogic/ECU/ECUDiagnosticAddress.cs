/*
 * Read-only property-grid view of one ECU diagnostic address object. Each browsable property reads
 * one parameter of the wrapped element through the base class's ParameterAccess, using the member
 * descriptors from the KMatrix diagnostic-address interface. The ExpandableObjectConverter lets a
 * grid show the object as an expandable node, labelled by ToString.
 */
using System;
using System.ComponentModel;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using TorneTec.Hbc.Data;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class ECUDiagnosticAddress : ElementParameterProvider
    {
        public ECUDiagnosticAddress(IObjectBase DA, IParameterAccess parameterAccess) : base(DA, parameterAccess)
        {
        }

        private IKMatrixECUDiagnosticAddressData DiagData
        {
            get
            {
                return Tools.GlobalAccessor.BDASHelper.KMatrixECUDiagnosticAddressIfc.Data;
            }
        }
        [Browsable(true)]
        public string ShortName
        {
            get
            {
                return ParameterAccess.GetParameter<String>(ECUElement, DiagData.ShortName);
            }
        }
        [Browsable(true)]
        public Object DiagnosticAddressType
        {
            get
            {
                // The value is read as a nullable enum and returned boxed as Object, so an absent
                // value comes back as plain null.
                return ParameterAccess.GetParameter<EDiagnosticAddressType?>(ECUElement, DiagData.DiagnosticAddressType);
            }
        }
        [Browsable(true)]
        public Object DiagnosticAddress
        {
            get
            {
                // Same pattern as the type: a nullable int boxed as Object, which is null when no
                // address is stored.
                return ParameterAccess.GetParameter<int?>(ECUElement, DiagData.DiagnosticAddress);
            }
        }

        public override string ToString()
        {
            // Falls back to an empty string so the node label is never null when no short name is
            // set.
            return ShortName ?? "";
        }
    }
}
