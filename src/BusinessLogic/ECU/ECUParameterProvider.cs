/*
 * Exposes an ECU element's address data as read-only properties for a property grid. The response
 * address is read through the shared parameter access. Each child diagnostic-address element is
 * wrapped in its own ECUDiagnosticAddress. ExpandableObjectConverter lets the grid expand these
 * entries.
 */
using System;
using System.ComponentModel;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;
using System.Linq;
namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU
{
    using static torneTec.FlexRayMM.GUI.InternalDesign.Tools.GlobalAccessor;
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    class ECUParameterProvider : DescribedElementParameterProvider
    {
        public ECUParameterProvider(IObjectBase ECU, IParameterAccess parameterAccess)
            : base(ECU, parameterAccess)
        {

        }

        [Category("Addresses"),
        Browsable(true)]
        public Object ResponseAddress
        {
            get
            {
                // The value is read again on every get and returned boxed as Object from an int?.
                return ParameterAccess.GetParameter<int?>(ECUElement, BDASHelper.KMatrixECUIfc.Data.ResponseAddress);
            }
        }

        [Category("Addresses"),
        Browsable(true)]
        public ECUDiagnosticAddress[] DiagnosticAddress
        {
            get
            {
                // One ECUDiagnosticAddress is built per child of the diagnostic-address relation,
                // in the order the relation yields them, and each shares this provider's
                // ParameterAccess.
                var childs = BDASHelper.KMatrixECUIfc.Relations.IsParentOfKMatrixECUDiagnosticAddress.Children(ECUElement);
                if (childs.Any())
                {
                    var partialParameterProvider = new ECUDiagnosticAddress[childs.Count()];
                    for (int i = 0; i < childs.Count(); i++)
                    {
                        partialParameterProvider[i] = new ECUDiagnosticAddress(childs.ElementAt(i), ParameterAccess);
                    }
                    return partialParameterProvider;
                }
                // With no children the property is null rather than an empty array, so callers
                // must check for null.
                return null;
            }
        }
    }
}
