/*
 * Presents a cluster element in a property grid as read-only values grouped under ECUNetwork,
 * Project, FlexRay Protocol Parameter and Physical Layer. Each getter pulls its value at call time
 * through the inherited GetParameter. ECUNetwork and Project values come from a second element,
 * the ECU root passed to the constructor; all other values come from the cluster itself. No
 * setters are defined, so none of these entries can be edited through this class.
 */
using System.ComponentModel;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Business;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    internal class ClusterParameterProvider : DescribedElementParameterProvider
    {
        /// <summary>
        /// Second source element for file and project metadata, while the base class keeps the
        /// cluster. It is set once in the constructor and never changed.
        /// </summary>
        private IElement m_ECURoot;

        /// <summary>
        /// Cluster goes to the base class as the element that the single-argument GetParameter
        /// reads from. ECURoot is stored without a null check for the two-argument overload, and it
        /// is first used when an ECUNetwork or Project getter runs.
        /// </summary>
        public ClusterParameterProvider(IElement Cluster, IElement ECURoot)
            : base(Cluster)
        {
            m_ECURoot = ECURoot;
        }

        [Category("ECUNetwork")]
        [Browsable(true)]
        public object ECUNetworkFileFormat
        {
            get
            {
                // Reads from the ECU root rather than the cluster, by passing the element
                // explicitly. Every following ECUNetwork and Project getter does the same.
                return GetParameter<object>(m_ECURoot, "ECUNetworkFileFormat");
            }
        }

        [Category("ECUNetwork")]
        [Browsable(true)]
        public object ECUNetworkFileVersion
        {
            get
            {
                return GetParameter<object>(m_ECURoot, "ECUNetworkFileVersion");
            }
        }

        [Category("ECUNetwork")]
        [Browsable(true)]
        public object ECUNetworkFileTime
        {
            get
            {
                return GetParameter<object>(m_ECURoot, "ECUNetworkFileTime");
            }
        }
        [Category("ECUNetwork")]
        [Browsable(true)]
        public object ECUNetworkFileName
        {
            get
            {
                return GetParameter<object>(m_ECURoot, "ECUNetworkFileName");
            }
        }

        [Category("Project")]
        [Browsable(true)]
        public object ProjectShortName
        {
            get
            {
                // Property name and parameter key differ here: ProjectShortName reads the root's
                // ShortName parameter. The next Project entries likewise drop the Project prefix
                // and read LongNameDe, DescriptionDe, LongNameEn and DescriptionEn.
                return GetParameter<object>(m_ECURoot, "ShortName");
            }
        }

        [Category("Project")]
        [Browsable(true)]
        public object ProjectLongNameDe
        {
            get
            {
                return GetParameter<object>(m_ECURoot, "LongNameDe");
            }
        }

        [Category("Project")]
        [Browsable(true)]
        public object ProjectDescriptionDe
        {
            get
            {
                return GetParameter<object>(m_ECURoot, "DescriptionDe");
            }
        }

        [Category("Project")]
        [Browsable(true)]
        public object ProjectLongNameEn
        {
            get
            {
                return GetParameter<object>(m_ECURoot, "LongNameEn");
            }
        }

        [Category("Project")]
        [Browsable(true)]
        public object ProjectDescriptionEn
        {
            get
            {
                return GetParameter<object>(m_ECURoot, "DescriptionEn");
            }
        }

        [Category("Project")]
        [Browsable(true)]
        public object RevisionLabel
        {
            get
            {
                // RevisionLabel uses the same name for property and key, and it is still read from
                // the ECU root.
                return GetParameter<object>(m_ECURoot, "RevisionLabel");
            }
        }

        [Category("FlexRay Protocol Parameter")]
        [Browsable(true)]
        public object gdMacrotick
        {
            get
            {
                // From here on the single-argument GetParameter is used, so every FlexRay protocol
                // value comes from the cluster element given to the base constructor.
                return GetParameter<object>("gdMacrotick");
            }
        }

        [Category("FlexRay Protocol Parameter")]
        [Browsable(true)]
        public object Speed
        {
            get
            {
                return GetParameter<object>("Speed");
            }
        }

        [Category("FlexRay Protocol Parameter")]
        [Browsable(true)]
        public object gdCycle
        {
            get
            {
                return GetParameter<object>("gdCycle");
            }
        }

        [Category("FlexRay Protocol Parameter")]
        [Browsable(true)]
        public object NumberOfStaticCycles
        {
            get
            {
                return GetParameter<object>("NumberOfStaticCycles");
            }
        }

        [Category("FlexRay Protocol Parameter")]
        [Browsable(true)]
        public object StaticPartLength
        {
            get
            {
                return GetParameter<object>("StaticPartLength");
            }
        }

        [Category("FlexRay Protocol Parameter")]
        [Browsable(true)]
        public object gNumberOfStaticSlots
        {
            get
            {
                return GetParameter<object>("gNumberOfStaticSlots");
            }
        }

        [Category("FlexRay Protocol Parameter")]
        [Browsable(true)]
        public object gdStaticSlot
        {
            get
            {
                return GetParameter<object>("gdStaticSlot");
            }
        }

        [Category("FlexRay Protocol Parameter")]
        [Browsable(true)]
        public object gPayloadLengthStatic
        {
            get
            {
                return GetParameter<object>("gPayloadLengthStatic");
            }
        }

        [Category("FlexRay Protocol Parameter")]
        [Browsable(true)]
        public object NumberOfDynamicCycles
        {
            get
            {
                return GetParameter<object>("NumberOfDynamicCycles");
            }
        }

        [Category("FlexRay Protocol Parameter")]
        [Browsable(true)]
        public object DynamicPartLength
        {
            get
            {
                return GetParameter<object>("DynamicPartLength");
            }
        }

        [Category("FlexRay Protocol Parameter")]
        [Browsable(true)]
        public object gNumberOfMinislots
        {
            get
            {
                return GetParameter<object>("gNumberOfMinislots");
            }
        }

        [Category("FlexRay Protocol Parameter")]
        [Browsable(true)]
        public object gdMinislot
        {
            get
            {
                return GetParameter<object>("gdMinislot");
            }
        }

        [Category("FlexRay Protocol Parameter")]
        [Browsable(true)]
        public object gdSymbolWindow
        {
            get
            {
                return GetParameter<object>("gdSymbolWindow");
            }
        }

        [Category("FlexRay Protocol Parameter")]
        [Browsable(true)]
        public object gdNIT
        {
            get
            {
                return GetParameter<object>("gdNIT");
            }
        }

        [Category("Physical Layer")]
        [Browsable(true)]
        public string Physical
        {
            get
            {
                // Unlike the other entries, which are read as object and shown as whatever type
                // the parameter holds, both Physical Layer values are requested as string.
                return GetParameter<string>("Physical");
            }
        }

        [Category("Physical Layer")]
        [Browsable(true)]
        public string PhysicalLayer
        {
            get
            {
                return GetParameter<string>("PhysicalLayer");
            }
        }
    }
}
