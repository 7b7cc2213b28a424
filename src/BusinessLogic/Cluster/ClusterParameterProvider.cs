namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Cluster
{
  using System;
  using System.ComponentModel;

  using TorneTec.Hbc.Data;
  using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
  using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
  using torneTec.FlexRayMM.GUI.InternalDesign.Tools;

  /// <summary>
  /// Parameter provider for the cluster object
  /// </summary>
  internal class ClusterParameterProvider : DescribedElementParameterProvider
  {
    /// <summary>
    /// The ECU Root Object
    /// </summary>
    private IObjectBase ECURoot;

    /// <summary>
    /// Initializes a new instance of the <see cref="ClusterParameterProvider"/> class.
    /// </summary>
    /// <param name="Cluster">THe cluster</param>
    /// <param name="ECURoot">The ECU root having the project data information</param>
    /// <param name="parameterAccess">null or the ParameterAccess</param>
    public ClusterParameterProvider(IObjectBase Cluster, IObjectBase ECURoot, IParameterAccess parameterAccess)
      : base(Cluster, parameterAccess)
    {
      // Project and ECU network properties are read from this root, while protocol and physical
      // layer properties are read from the cluster itself.
      this.ECURoot = ECURoot;
    }

    /// <summary>
    /// Gets the cluster data
    /// </summary>
    private IKMatrixClusterData ClusterData
    {
      get
      {
        return GlobalAccessor.BDASHelper.KMatrixClusterIfc.Data;
      }
    }

    /// <summary>
    /// Gets the root data
    /// </summary>
    private IKMatrixRootData RootData
    {
      get
      {
        return GlobalAccessor.BDASHelper.KMatrixRoot.Data;
      }
    }

    /// <summary>
    /// Gets the ECU Network FileFormat information
    /// </summary>
    [System.ComponentModel.Category("ECUNetwork")]
    [System.ComponentModel.Browsable(true)]
    public object ECUNetworkFileFormat
    {
      get
      {
        // Getters return object so that a null value from the nullable reads stays visible as
        // empty in the grid.
        return ParameterAccess.GetParameter<string>(ECURoot, RootData.ECUNetworkFileFormat);
      }
    }

    /// <summary>
    /// Gets the ECU Network File version
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Category("ECUNetwork")]
    public object ECUNetworkFileVersion
    {
      get
      {
        return ParameterAccess.GetParameter<string>(ECURoot, RootData.ECUNetworkFileVersion);
      }
    }

    /// <summary>
    /// Gets the ECU Network file time
    /// </summary>
    [System.ComponentModel.Category("ECUNetwork")]
    [System.ComponentModel.Browsable(true)]
    public object ECUNetworkFileTime
    {
      get
      {
        // Read as a nullable DateTime; an unset time comes back as null instead of a default date.
        return ParameterAccess.GetParameter<DateTime?>(ECURoot, RootData.ECUNetworkFileTime);
      }
    }

    /// <summary>
    /// Gets the Network file name
    /// </summary>
    [System.ComponentModel.Category("ECUNetwork")]
    [System.ComponentModel.Browsable(true)]
    public object ECUNetworkFileName
    {
      get
      {
        return ParameterAccess.GetParameter<string>(ECURoot, RootData.ECUNetworkFileName);
      }
    }

    /// <summary>
    /// Gets the project related short name
    /// </summary>
    [System.ComponentModel.Category("Project")]
    [System.ComponentModel.Browsable(true)]
    public object ProjectShortName
    {
      get
      {
        // Taken from the root, not the cluster, so this can differ from the cluster ShortName
        // under Description.
        return ParameterAccess.GetParameter<string>(ECURoot, RootData.ShortName);
      }
    }

    /// <summary>
    /// Gets the project related long name de value
    /// </summary>
    [System.ComponentModel.Category("Project")]
    [System.ComponentModel.Browsable(true)]
    public object ProjectLongNameDe
    {
      get
      {
        return ParameterAccess.GetParameter<string>(ECURoot, RootData.LongNameDe);
      }
    }

    /// <summary>
    /// Gets the project related description de value
    /// </summary>
    [System.ComponentModel.Category("Project")]
    [System.ComponentModel.Browsable(true)]
    public object ProjectDescriptionDe
    {
      get
      {
        return ParameterAccess.GetParameter<string>(ECURoot, RootData.DescriptionDe);
      }
    }

    /// <summary>
    /// Gets the project related long name en value
    /// </summary>
    [System.ComponentModel.Category("Project")]
    [System.ComponentModel.Browsable(true)]
    public object ProjectLongNameEn
    {
      get
      {
        return ParameterAccess.GetParameter<string>(ECURoot, RootData.LongNameEn);
      }
    }

    /// <summary>
    /// Gets the project related description en value
    /// </summary>
    [System.ComponentModel.Category("Project")]
    [System.ComponentModel.Browsable(true)]
    public object ProjectDescriptionEn
    {
      get
      {
        return ParameterAccess.GetParameter<string>(ECURoot, RootData.DescriptionEn);
      }
    }

    /// <summary>
    /// Gets revision label of the bus label. It is used to identify the
    /// differences befor and after a import
    /// </summary>
    [System.ComponentModel.Category("Project")]
    [System.ComponentModel.Browsable(true)]
    public object RevisionLabel
    {
      get
      {
        return ParameterAccess.GetParameter<string>(ECURoot, RootData.RevisionLabel);
      }
    }

    /// <summary>
    /// Gets the value of the gdMacroTick.
    /// </summary>
    [System.ComponentModel.Category("FlexRay Protocol Parameter")]
    [System.ComponentModel.Browsable(true)]
    public object gdMacrotick
    {
      get
      {
        // Protocol values are read as nullable types and boxed to object, so missing values show
        // as empty instead of zero.
        return this.ParameterAccess.GetParameter<double?>(this.ECUElement, this.ClusterData.GdMacrotick);
      }
    }

    /// <summary>
    /// Gets the speed of the bus
    /// </summary>
    [System.ComponentModel.Category("FlexRay Protocol Parameter")]
    [System.ComponentModel.Browsable(true)]
    public object Speed
    {
      get
      {
        return ParameterAccess.GetParameter<double?>(ECUElement, ClusterData.Speed);
      }
    }

    /// <summary>
    /// Gets the value of the gdCycle
    /// </summary>
    [System.ComponentModel.Category("FlexRay Protocol Parameter")]
    [System.ComponentModel.Browsable(true)]
    public object gdCycle
    {
      get
      {
        return ParameterAccess.GetParameter<double?>(ECUElement, ClusterData.GdCycle);
      }
    }

    /// <summary>
    /// Gets the number of static cycles
    /// </summary>
    [System.ComponentModel.Category("FlexRay Protocol Parameter")]
    [System.ComponentModel.Browsable(true)]
    public object NumberOfStaticCycles
    {
      get
      {
        // Cycle counts are read as int?, while slot and minislot values are read as uint?.
        return ParameterAccess.GetParameter<int?>(ECUElement, ClusterData.NumberOfStaticCycles);
      }
    }

    /// <summary>
    /// Gets the length of the static part.
    /// </summary>
    [System.ComponentModel.Category("FlexRay Protocol Parameter")]
    [System.ComponentModel.Browsable(true)]
    public object StaticPartLength
    {
      get
      {
        return ParameterAccess.GetParameter<double?>(ECUElement, ClusterData.StaticPartLength);
      }
    }

    /// <summary>
    /// Gets the gns static time slots
    /// </summary>
    [System.ComponentModel.Category("FlexRay Protocol Parameter")]
    [System.ComponentModel.Browsable(true)]
    public object gNumberOfStaticSlots
    {
      get
      {
        return ParameterAccess.GetParameter<uint?>(ECUElement, ClusterData.GNumberOfStaticSlots);
      }
    }

    /// <summary>
    /// Gets the gds static time slot duration
    /// </summary>
    [System.ComponentModel.Category("FlexRay Protocol Parameter")]
    [System.ComponentModel.Browsable(true)]
    public object gdStaticSlot
    {
      get
      {
        return ParameterAccess.GetParameter<uint?>(ECUElement, ClusterData.GdStaticSlot);
      }
    }

    /// <summary>
    /// Gets the payload length in static before headerchecksum calculation.
    /// </summary>
    [System.ComponentModel.Category("FlexRay Protocol Parameter")]
    [System.ComponentModel.Browsable(true)]
    public object gPayloadLengthStatic
    {
      get
      {
        return ParameterAccess.GetParameter<uint?>(ECUElement, ClusterData.GPayloadLengthStatic);
      }
    }

    /// <summary>
    /// Gets the number of dynamic cycles
    /// </summary>
    [System.ComponentModel.Category("FlexRay Protocol Parameter")]
    [System.ComponentModel.Browsable(true)]
    public object NumberOfDynamicCycles
    {
      get
      {
        return ParameterAccess.GetParameter<int?>(ECUElement, ClusterData.NumberOfDynamicCycles);
      }
    }

    /// <summary>
    /// Gets the length of the dynamic part.
    /// </summary>
    [System.ComponentModel.Category("FlexRay Protocol Parameter")]
    [System.ComponentModel.Browsable(true)]
    public object DynamicPartLength
    {
      get
      {
        return ParameterAccess.GetParameter<double?>(ECUElement, ClusterData.DynamicPartLength);
      }
    }

    /// <summary>
    /// Gets the number of the minislots
    /// </summary>
    [System.ComponentModel.Category("FlexRay Protocol Parameter")]
    [System.ComponentModel.Browsable(true)]
    public object gNumberOfMinislots
    {
      get
      {
        return ParameterAccess.GetParameter<uint?>(ECUElement, ClusterData.GNumberOfMinislots);
      }
    }

    /// <summary>
    /// Gets the nummeric value of the minislot.
    /// </summary>
    [System.ComponentModel.Category("FlexRay Protocol Parameter")]
    [System.ComponentModel.Browsable(true)]
    public object gdMinislot
    {
      get
      {
        return ParameterAccess.GetParameter<uint?>(ECUElement, ClusterData.GdMinislot);
      }
    }

    /// <summary>
    /// Gets the length of the symbol window.
    /// </summary>
    [System.ComponentModel.Category("FlexRay Protocol Parameter")]
    [System.ComponentModel.Browsable(true)]
    public object gdSymbolWindow
    {
      get
      {
        return ParameterAccess.GetParameter<uint?>(ECUElement, ClusterData.GdSymbolWindow);
      }
    }

    /// <summary>
    /// Gets the network idle time aka NIT
    /// </summary>
    [System.ComponentModel.Category("FlexRay Protocol Parameter")]
    [System.ComponentModel.Browsable(true)]
    public object gdNIT
    {
      get
      {
        return ParameterAccess.GetParameter<uint?>(ECUElement, ClusterData.GdNIT);
      }
    }

    /// <summary>
    /// Gets the name of the physical interface
    /// </summary>
    [System.ComponentModel.Category("Physical Layer")]
    [System.ComponentModel.Browsable(true)]
    public string Physical
    {
      get
      {
        // Returned as string, unlike the object-typed getters above.
        return this.ParameterAccess.GetParameter<string>(ECUElement, ClusterData.Physical);
      }
    }

    /// <summary>
    /// Gets the name of the physical interface
    /// </summary>
    [System.ComponentModel.Category("Physical Layer")]
    [System.ComponentModel.Browsable(true)]
    public string PhysicalLayer
    {
      get
      {
        return this.ParameterAccess.GetParameter<string>(ECUElement, ClusterData.PhysicalLayer);
      }
    }
  }
}
