/*
 * Presents project-wide bus settings as an editable object whose read-only state is decided per
 * property name. The constructor reads the shared project settings node and calls InitValues,
 * which copies the stored parameters into plain properties, fills the XCP choice list and records
 * backups of the three multi-bus values. Plain properties change only locally until WriteValues
 * stores each one that differs from the saved parameter. The multi-bus properties instead read the
 * settings live, push every change at once through the node configuration supporter and raise
 * OnMultipleBussesConfigChanged. RestoreValues sends the backed-up multi-bus values back through
 * the same supporter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls.ProjectSettings;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Tools
{
    internal class GenerelProperties : AbstractTypeDescriptor
    {
        #region Members

        /// <summary>
        /// Null is allowed here; IsReadOnly then treats DerivePhysicalDataTypes as editable.
        /// </summary>
        ProjectComponentsContainer projectComponentsContainer;
        IParameterAccess pAccess;
        IFlexRayConfigurationManager configurationManager;
        /// <summary>
        /// The project settings node that every parameter read and write in this class targets.
        /// </summary>
        IObjectBase projectSettings;

        #endregion    

        #region Events

        /// <summary>
        /// During a change to the multible busses since the node configuration supporter holds all changes unti generation,
        /// a update is simulated to keep all value in sync
        /// </summary>
        public event EventHandler OnMultipleBussesConfigChanged;

        #endregion 

        #region Constructor

        public GenerelProperties(ProjectComponentsContainer pcc,
                                IFlexRayConfigurationManager configManager,
                                DataManagerTreeNodeTransformer dataTransformer,
                                IParameterAccess pA)
            : base()
        {
            XCPWrapper = new XcpInformation();
            DataTransformer = dataTransformer;
            pAccess = pA;
            configurationManager = configManager;
            // GlobalAccessor must already be constructed, because ProjectSettings takes the first
            // top node of its project settings data.
            projectSettings = GlobalAccessor.ProjectSettings;
            XCPMaster = "<none>";
            XCPValues = new List<string>();
            // "-" is the text form of configuration ID 0, matching both ConfigIDConverter
            // overloads.
            ConfigIDValues = new List<string>() { "-", "1", "2", "3" };
            projectComponentsContainer = pcc;
            InitValues();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Fetched again from GlobalAccessor on every access instead of being cached.
        /// </summary>
        private IBusCfgProjectSettingsData ProjectData {  get { return GlobalAccessor.BDASHelper.BusCfgProjectSettings.Data; } }

        #region Appearence

        [Category("General")]
        [DefaultValue(1)]
        [TypeConverter(typeof(GenerelPropertiesConverter))]
        public string DefaultTransmissionMode { get; set; }

        [Category("General")]
        public string PhysicalBusAccessAlias { get; set; }

        [Category("General")]
        public bool DerivePhysicalDataTypes { get; set; }

        [Category("General")]
        public bool SaveRelativeFIBEXPath { get; set; }

        [Category("General")]
        public EPhysicalDataTypeConversionLayer PhysicalDataTypeConversionLayer { get; set; }

        [Category("Multiple Buses")]
        [RefreshProperties(RefreshProperties.All)]
        public bool EnableMultipleBusses
        {
            get
            {
                // There is no local field: each read returns the stored parameter, so it shows
                // whatever the supporter last wrote.
                return pAccess.GetParameter<bool?, bool>(projectSettings, ProjectData.PreparedForMultipleBussesOnCN);
            }

            set
            {
                // Passes the current configuration ID, converted back to a number, so switching
                // the flag keeps the ID unchanged.
                configurationManager.GetdSPACENodeConfigurationSupporter().SetMultipleBusses(value, ConfigIDConverter(ConfigurationID));
                if (OnMultipleBussesConfigChanged != null)
                {
                    OnMultipleBussesConfigChanged(this, new EventArgs());
                }
            }
        }

        [Category("Multiple Buses")]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(0)]
        [TypeConverter(typeof(GenerelPropertiesConverter))]
        public string ConfigurationID
        {
            get
            {
                // The stored ID 0 becomes "-", and 2 becomes "2".
                return ConfigIDConverter(pAccess.GetParameter<uint?, uint>(projectSettings, ProjectData.ConfigurationId));
            }

            set
            {
                // Passes the current flag together with the new ID; "-" becomes 0.
                configurationManager.GetdSPACENodeConfigurationSupporter().SetMultipleBusses(EnableMultipleBusses, ConfigIDConverter(value));
                if (OnMultipleBussesConfigChanged != null)
                {
                    OnMultipleBussesConfigChanged(this, new EventArgs());
                }
            }
        }

        [Category("Multiple Buses")]
        public  uint AutomaticComDeliverTaskOffsetShift
        {
            get
            {
                // Read live, like the other multi-bus values; the setter stores nothing locally.
                return pAccess.GetParameter<uint?, uint>(projectSettings, ProjectData.AutomaticComDeliverTaskOffsetShift);
            }

            set
            {
                configurationManager.GetdSPACENodeConfigurationSupporter().SetAutomaticComDeliverTaskOffsetShift(value);
                if (OnMultipleBussesConfigChanged != null)
                {
                    OnMultipleBussesConfigChanged(this, new EventArgs());
                }
            }
        }

        [Category("XCP")]
        [DefaultValue("<none>")]
        [TypeConverter(typeof(GenerelPropertiesConverter))]
        public string XCPMaster { get; set; }

        #endregion
        #region Helper
        private XcpInformation XCPWrapper { get; set; }
        private DataManagerTreeNodeTransformer DataTransformer { get; set; }
        /// <summary>
        /// More than one channel top node counts as dual channel, and that makes XCPMaster
        /// read-only.
        /// </summary>
        internal bool IsDualChannelFibex { get { return GlobalAccessor.BDASHelper.KMatrixChannelIfc.TopNodes.Count() > 1; } }
        #endregion

        #region Values 

        internal List<string> XCPValues { get; private set; }

        internal List<string> ConfigIDValues { get; private set; }

        internal List<string> TransmissionModeValues { get; private set; }

        #endregion

        #endregion

        #region Helper
        /// <summary>
        /// Maps "-" to 0 and parses any other text with Convert.ToUInt32, so "3" gives 3,
        /// non-numeric text throws FormatException and values beyond uint range throw
        /// OverflowException.
        /// </summary>
        private uint ConfigIDConverter(string configID)
        {
            uint result = 0;
            if (configID != "-")
                result = Convert.ToUInt32(configID);

            return result;
        }

        /// <summary>
        /// Inverse of the string overload: 0 gives "-", and any other value gives its decimal text.
        /// </summary>
        private string ConfigIDConverter(uint configID)
        {
            string result = "-";
            if (configID != 0)
                result = Convert.ToString(configID);

            return result;
        }


        private void InitValues()
        {
            DerivePhysicalDataTypes = pAccess.GetParameter<bool?,bool>(projectSettings, ProjectData.ArePhysicalDataTypesDeduced);
            SaveRelativeFIBEXPath = pAccess.GetParameter<bool?, bool>(projectSettings, ProjectData.SaveRelativeCommunicationClusterPath);
            PhysicalBusAccessAlias = pAccess.GetParameter<string>(projectSettings, ProjectData.PhysicalBusAccessAlias);
            // When no transmission mode declarations exist, the converter gets null rather than
            // the stored value; IsReadOnly locks the property in this same case.
            if( GlobalAccessor.BDASHelper.KMatrixData.Entities.TransmissionModeDeclaration.TopNodes.Any())
                DefaultTransmissionMode = Helper.TransMissionModeConverter(pAccess.GetParameter<uint?>(projectSettings, ProjectData.DefaultGlobalTransmissionMode));
            else
                DefaultTransmissionMode = Helper.TransMissionModeConverter(default(uint?));
            PhysicalDataTypeConversionLayer = GlobalAccessor.ParameterAccess.GetParameter<EPhysicalDataTypeConversionLayer?, EPhysicalDataTypeConversionLayer>(projectSettings, ProjectData.PhysicalDataTypeConversionLayer);

            XCPValues.Add("<none>");
            foreach (string val in XCPWrapper.GetXcpEcus())
            {
                XCPValues.Add(val);
                if (val.Equals(XCPWrapper.GetXcpMasterEcuShortName())) XCPMaster = val;
            }

            // Taken last, from the live getters, so the backups hold the state as it was when the
            // object was built; RestoreValues compares against them.
            enableMultipleBusses_backup = EnableMultipleBusses;
            configID_backup = ConfigurationID;
            automaticComDeliverTaskOffsetShift_backup = AutomaticComDeliverTaskOffsetShift;
        }

        /// <summary>
        /// Each parameter is written only when the stored value differs from the edited one, so
        /// unchanged settings are left alone. The multi-bus values are not handled here because
        /// their setters already applied them.
        /// </summary>
        internal void WriteValues()
        {
            if (pAccess.GetParameter<bool?, bool>(projectSettings,ProjectData.ArePhysicalDataTypesDeduced) != DerivePhysicalDataTypes)
            {
                pAccess.SetParameter<bool?>(projectSettings, ProjectData.ArePhysicalDataTypesDeduced,DerivePhysicalDataTypes);
            }

            if (pAccess.GetParameter<bool?, bool>(projectSettings, ProjectData.SaveRelativeCommunicationClusterPath) != SaveRelativeFIBEXPath)
            {
                pAccess.SetParameter<bool?>(projectSettings, ProjectData.SaveRelativeCommunicationClusterPath, SaveRelativeFIBEXPath);
            }

            if (pAccess.GetParameter<EPhysicalDataTypeConversionLayer?, EPhysicalDataTypeConversionLayer>(projectSettings, ProjectData.PhysicalDataTypeConversionLayer) != PhysicalDataTypeConversionLayer)
            {
                pAccess.SetParameter<EPhysicalDataTypeConversionLayer?>(projectSettings, ProjectData.PhysicalDataTypeConversionLayer, PhysicalDataTypeConversionLayer);
            }

            if (pAccess.GetParameter<string>(projectSettings, ProjectData.PhysicalBusAccessAlias) != PhysicalBusAccessAlias)
            {
                pAccess.SetParameter(projectSettings, ProjectData.PhysicalBusAccessAlias, PhysicalBusAccessAlias);
            }

            // The edited string is turned back into the nullable numeric mode for both the
            // comparison and the write.
            if (pAccess.GetParameter<uint?>(projectSettings, ProjectData.DefaultGlobalTransmissionMode) != Helper.TransMissionModeConverter(DefaultTransmissionMode))
            {
                pAccess.SetParameter<uint?>(projectSettings, ProjectData.DefaultGlobalTransmissionMode, Helper.TransMissionModeConverter(DefaultTransmissionMode));
            }

            // The master ECU is changed through the tree node transformer, not through parameter
            // access.
            if( XCPWrapper.GetXcpMasterEcuShortName() != XCPMaster)
            {
                DataTransformer.SetXcpMasterEcu(XCPMaster);
            }
        }


        /// <summary>
        /// Filled once by InitValues and never updated afterwards.
        /// </summary>
        private bool enableMultipleBusses_backup;
        private string configID_backup;
        private uint automaticComDeliverTaskOffsetShift_backup;

        /// <summary>
        /// During a write operation the Property pane will checkfor each changed value in the ProjectSettings which are adapted by the configManager.
        /// So after rejecting the input the configManager needs to restore them changes that were applied.
        /// </summary>
        internal void RestoreValues()
        {
            // If any one of the three values differs from its backup, both supporter calls run, so
            // all three values return to their backed-up state together.
            if (EnableMultipleBusses != enableMultipleBusses_backup
                || ConfigurationID != configID_backup
                || AutomaticComDeliverTaskOffsetShift != automaticComDeliverTaskOffsetShift_backup)
            {
                // The backed-up ID string is converted back to a number, with "-" becoming 0.
                configurationManager.GetdSPACENodeConfigurationSupporter().SetMultipleBusses(enableMultipleBusses_backup, ConfigIDConverter(configID_backup));
                configurationManager.GetdSPACENodeConfigurationSupporter().SetAutomaticComDeliverTaskOffsetShift(automaticComDeliverTaskOffsetShift_backup);
            }
        }
       

        #endregion

        #region Read-Only-Handling

        /// <summary>
        /// Properties are matched by their name strings, so renaming a property means updating the
        /// matching literal here, or its rule silently falls through to the base behaviour.
        /// </summary>
        protected override bool IsReadOnly(PropertyDescriptor PD)
        {
            if (PD.Name.Equals("DefaultTransmissionMode"))
            {
                return !GlobalAccessor.BDASHelper.KMatrixData.Entities.TransmissionModeDeclaration.TopNodes.Any();
            }
            if (PD.Name.Equals("PhysicalBusAccessAlias"))
            {
                // The property is locked whenever parameter access reports the parameter as not
                // configurable; the ConfigurationID and AutomaticComDeliverTaskOffsetShift checks
                // below follow the same rule.
                return !pAccess.GetConfigurable<string>(projectSettings, ProjectData.PhysicalBusAccessAlias);
            }
            if (PD.Name.Equals("ConfigurationID"))
            {
                return !pAccess.GetConfigurable<uint?>(projectSettings, ProjectData.ConfigurationId);
            }
            if (PD.Name.Equals("AutomaticComDeliverTaskOffsetShift"))
            {
                return !pAccess.GetConfigurable<uint?>(projectSettings, ProjectData.AutomaticComDeliverTaskOffsetShift);
            }
            if (PD.Name.Equals("DerivePhysicalDataTypes"))
            {
                // The property is locked once a K-matrix file has been imported. Without a
                // components container it stays editable.
                return projectComponentsContainer != null && projectComponentsContainer.FIBEXComponent.KMatrixFileImported;
            }
            if (PD.Name.Equals("XCPMaster"))
            {
                // The master ECU is locked for dual-channel data or when XCP frames are already
                // configured.
                return IsDualChannelFibex || XCPWrapper.AreXcpFramesConfigured();
            }

            // Any property without its own rule falls back to the base descriptor's decision.
            return base.IsReadOnly(PD);
        }

        #endregion
    }
}
