/*
 * Exposes the end-to-end protection settings of one description object as read-only properties for
 * a property grid, where ExpandableObjectConverter lets the object be expanded in place. Each
 * getter reads one parameter of the wrapped element through the parameter access passed to the
 * constructor, so values are fetched on every read. ToString follows the relations from the
 * description to its signal group and labels the node with that group's short name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using TorneTec.Hbc.Data;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame
{
    /// <summary>
    /// This class provides Reflection-Access to frame parameter.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class EndToEndDescriptionProvider : ElementParameterProvider
    {
        /// <summary>
        /// Initializes a new instance of  EndToEndDescriptionProvider.
        /// </summary>
        /// <param name="endToEndDescription"></param>
        public EndToEndDescriptionProvider(IParameterAccess parameterAccess, IObjectBase endToEndDescription)
            : base(endToEndDescription, parameterAccess)
        {
        }

        public string Category
        {
            get { return ParameterAccess.GetParameter<string>(ECUElement, GlobalAccessor.BDASHelper.KMatrixE2EDescription.Data.Category); }
        }

        /// <summary>
        /// The list of data IDs is shown in the grid through DictionaryConverter instead of the
        /// default collection display.
        /// </summary>
        [TypeConverter(typeof(DictionaryConverter))]
        public IList<long> DataIDs
        {
            get { return ParameterAccess.GetParameter<IList<long>>(ECUElement, GlobalAccessor.BDASHelper.KMatrixE2EDescription.Data.DataIDs); }
        }

        public long? DataIDMode
        {
            get { return ParameterAccess.GetParameter<long?>(ECUElement, GlobalAccessor.BDASHelper.KMatrixE2EDescription.Data.DataIDMode); }
        }

        public long? DataLength
        {
            get { return ParameterAccess.GetParameter<long?>(ECUElement, GlobalAccessor.BDASHelper.KMatrixE2EDescription.Data.DataLength); }
        }

        public long? MaxDeltaCounter
        {
            // This property reads the MaxDeltaCounterInit parameter, not one named
            // MaxDeltaCounter.
            get { return ParameterAccess.GetParameter<long?>(ECUElement, GlobalAccessor.BDASHelper.KMatrixE2EDescription.Data.MaxDeltaCounterInit); }
        }

        public long? CRCOffset
        {
            get { return ParameterAccess.GetParameter<long?>(ECUElement, GlobalAccessor.BDASHelper.KMatrixE2EDescription.Data.CRCOffset); }
        }

        public long? CounterOffset
        {
            get { return ParameterAccess.GetParameter<long?>(ECUElement, GlobalAccessor.BDASHelper.KMatrixE2EDescription.Data.CounterOffset); }
        }

        public override string ToString()
        {
            // Each step takes First(), so the description needs a protection parent, which needs a
            // signal I-PDU child, which needs a signal group child. If any link is missing,
            // First() throws InvalidOperationException.
            IObjectBase e2eProtection = GlobalAccessor.BDASHelper.KMatrixE2EDescription.Relations.IsChildOfKMatrixEndToEndProtection.Children(ECUElement).First();
            IObjectBase e2eSignalIPDU = GlobalAccessor.BDASHelper.KMatrixE2EProtection.Relations.IsParentOfKMatrixEndToEndProtectionSignalIPDU.Children(e2eProtection).First();
            IObjectBase signalGroup = GlobalAccessor.BDASHelper.KMatrixE2EProtectionSignalIPDU.Relations.IsParentOfKMatrixSignalGroup.Children(e2eSignalIPDU).First();
            return ParameterAccess.GetParameter<string>(signalGroup, GlobalAccessor.BDASHelper.KMatrixSignalGroupIfc.Data.ShortName);
        }
    }
}
