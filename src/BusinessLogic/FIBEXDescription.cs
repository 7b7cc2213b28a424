/*
 * Holds a read-only FIBEX description and two wrappers that link signal instances to a node's
 * simulation or monitoring set. FIBEXDescription keeps a short name plus German and English long
 * names and descriptions, all fixed in its constructor. Its ExpandableObjectConverter lets a
 * property grid unfold it, and each property is tagged with an IndexAttribute number. The two
 * wrapper subclasses differ only in the flag they pass to their base and in which node-manager
 * calls they make. In both, a consistency-checker query answers whether a signal may be added, and
 * the configuration supporter assigns or removes it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using torneTec.FlexRayMM.GeneratorsManager.Interfaces;
using torneTec.FlexRayMM.DataManager.Interfaces;
using System.Windows.Forms;
using System.Windows.Forms.Design;


namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// ExpandableObjectConverter shows the ToString result as the collapsed text and lists the
    /// public properties when the entry is expanded.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    internal class FIBEXDescription : ElementParameterProvider
    {
        string m_ShortName;
        string m_LongNameDe;
        string m_LongNameEn;
        string m_DescriptionDe;
        string m_DescriptionEn;

        /// <summary>
        /// The five values are stored as given, null included, and cannot change afterwards because
        /// no property has a setter.
        /// </summary>
        public FIBEXDescription(string ShortName, string LongNameDe, string LongNameEn, string DescriptionDe, string DescriptionEn)
            : base(null)
        {
            m_ShortName = ShortName;
            m_LongNameDe = LongNameDe;
            m_LongNameEn = LongNameEn;
            m_DescriptionDe = DescriptionDe;
            m_DescriptionEn = DescriptionEn;


        }

        /// <summary>
        /// Index values run from 0 for ShortName to 4 for DescriptionEn, one distinct number per
        /// property.
        /// </summary>
        [Index(0)]
        [Browsable(true)]
        public string ShortName
        {
            // Having only a getter makes the property grid show this value read-only.
            get { return m_ShortName; }
        }

        [Browsable(true)]
        [Index(1)]
        public string LongNameDe
        {
            get { return m_LongNameDe; }
        }

        [Browsable(true)]
        [Index(2)]
        public string LongNameEn
        {
            get { return m_LongNameEn; }
        }

        [Index(3)]
        [Browsable(true)]
        public string DescriptionDe
        {
            get { return m_DescriptionDe; }
        }

        [Browsable(true)]
        [Index(4)]
        public string DescriptionEn
        {
            get { return m_DescriptionEn; }
        }

        /// <summary>
        /// The short name is the collapsed grid text; if it is null, this returns null.
        /// </summary>
        public override string ToString()
        {
            return ShortName;
        }
    }
    /// <summary>
    /// Carries a single integer, fixed at construction, that is attached to properties such as
    /// those above.
    /// </summary>
    internal class IndexAttribute : Attribute
    {
        private int m_Index;

        public IndexAttribute(int index)
        {
            m_Index = index;
        }

        public int Index
        {
            get
            {
                return m_Index;
            }
        }
    }
    internal class torneTecNodeSimulationDataStructureWrapper : torneTecNodeDataStructureWrapper
    {
        /// <summary>
        /// Passes true to the base constructor, where the monitoring wrapper passes false; the rest
        /// is forwarded unchanged.
        /// </summary>
        public torneTecNodeSimulationDataStructureWrapper(torneTec.FlexRayMM.DataManager.Interfaces.IDataManager DataManager, BusinessComponent ParentBusinessComponent, IDictionary<string, ControllerMembershipContainer> ecuCCMemberships)
            : base(DataManager, true, ParentBusinessComponent, ecuCCMemberships)
        {
        }
        /// <summary>
        /// Every call in both wrappers identifies a signal by three ids in the same order: node id,
        /// the signal element's id, then the id of its frame's ECU port. A null Frame or ECUPort
        /// throws NullReferenceException before the node manager is reached.
        /// </summary>
        protected override System.Boolean CanSignalInstanceInsertedIntoDataManager(SignalInstanceHandler SigInst, string NodeId)
        {
            return m_DataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().CanSignalBeSimulated(
                NodeId,
                SigInst.Element.Id, 
                SigInst.Frame.ECUPort.Id);
        }
        protected override void InsertSignalInstanceIntoDataManager(SignalInstanceHandler SigInst, string NodeId)
        {
                m_DataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().AssignSignalToSimulation(
                NodeId,
                SigInst.Element.Id, 
                SigInst.Frame.ECUPort.Id);
        }
        /// <summary>
        /// Removal takes a HILSignalInstanceHandler, while the check and insert take a
        /// SignalInstanceHandler; the same three ids are read from it.
        /// </summary>
        protected override void RemoveSignalInstanceFromDataManager(HILSignalInstanceHandler SigInst, string NodeId)
        {
            m_DataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().RemoveSignalFromSimulation(
                NodeId,
                SigInst.Element.Id, 
                SigInst.Frame.ECUPort.Id);
        }

    }
    internal class MonitoringDataStructureWrapper : torneTecNodeDataStructureWrapper
    {
       /// <summary>
       /// Passes false to the base, which is the only constructor difference from the simulation
       /// wrapper.
       /// </summary>
       public MonitoringDataStructureWrapper(torneTec.FlexRayMM.DataManager.Interfaces.IDataManager DataManager, BusinessComponent ParentBusinessComponent, IDictionary<string, ControllerMembershipContainer> ecuCCMemberships)
            : base(DataManager, false, ParentBusinessComponent, ecuCCMemberships)
        {
        }
        /// <summary>
        /// Uses the monitoring check rather than the simulation check, so a signal may be allowed
        /// in one set and refused in the other.
        /// </summary>
        protected override System.Boolean CanSignalInstanceInsertedIntoDataManager(SignalInstanceHandler SigInst, string NodeId)
        {
            return m_DataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().CanSignalBeMonitored(
                NodeId,
                SigInst.Element.Id, 
                SigInst.Frame.ECUPort.Id);
        }
        protected override void InsertSignalInstanceIntoDataManager(SignalInstanceHandler SigInst, string NodeId)
        {
                m_DataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().AssignSignalToMonitoring(
                NodeId,
                SigInst.Element.Id, 
                SigInst.Frame.ECUPort.Id);
        }
        protected override void RemoveSignalInstanceFromDataManager(HILSignalInstanceHandler SigInst, string NodeId)
        {
            m_DataManager.GetdSPACENodeManager().GetdSPACENodeConfigurationSupporter().RemoveSignalFromMonitoring(
                NodeId,
                SigInst.Element.Id, 
                SigInst.Frame.ECUPort.Id);
        }

    }
}
