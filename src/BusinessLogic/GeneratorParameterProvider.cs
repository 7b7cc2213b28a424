/*
 * Exposes the parameters of one code generator as properties for a property grid, showing only the
 * properties whose GeneratorId attribute matches the wrapped generator's Id. Simple properties
 * read and write that generator's keyed settings through GetParameter and SetParameter. Some
 * properties read and write project-wide values through the configuration manager. Others combine
 * per-element flags from every signal or HIL port into one All, None or UserDefined value. Backup
 * copies every property into the store object made in the constructor, and WriteBack later
 * restores only the properties of this generator's Id from that store, so Backup must run first.
 */
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;

using torneTec.FlexRayMM.GUI.InternalDesign.Attributes;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.FlexRayMM.GUI.CommonControls;

using CommonConfigurationInterfaces = CmnDsConfigurationInterfaces.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ParameterClasses;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
  internal class GeneratorParameterProvider : AbstractTypeDescriptor, IParameterProvider
  {
    /// <summary>
    /// The wrapped generator object
    /// </summary>
    protected AbstractGenerator.Interfaces.IGenerator generator;

    /// <summary>
    /// Generator Manager to get access to the other generators
    /// for inner parameter setting.
    /// </summary>
    private GeneratorsManager.Interfaces.IGeneratorsMananager generatorsManager;

    /// <summary>
    /// One flag accessor for each trace-file entry kind of a sending port (seven here). This static
    /// initializer goes through OutPortData into GlobalAccessor.BDASHelper when the type is first
    /// used, so that helper must already be set up before the first instance is created.
    /// </summary>
    private static IDataAccessor<bool?>[] m_TrcEntryGenerationHilOutPortParameterNames = new IDataAccessor<bool?>[] {
                                                                                                    OutPortData.GenerateTRCPDUTXControlVariables,
                                                                                                    OutPortData.GenerateTRCPDURawDataVariables,
                                                                                                    OutPortData.GenerateTRCPDUCRCVariables,
                                                                                                    OutPortData.GenerateTRCPDUUpdateBitVariables,
                                                                                                    OutPortData.GenerateTRCSignalValueVariables,
                                                                                                    OutPortData.GenerateTRCSignalValidityVariables,
                                                                                                    OutPortData.GenerateTRCSignalAliveCounterVariables
                                                                                          };

    /// <summary>
    /// One flag accessor for each trace-file entry kind of a receiving port (six here). Like the
    /// out-port array, it reads GlobalAccessor.BDASHelper when the type is initialized.
    /// </summary>
    private static IDataAccessor<bool?>[] m_TrcEntryGenerationHilInPortParameterNames = new IDataAccessor<bool?>[] {
                                                                                                    InPortData.GenerateTRCPDURawDataVariables,
                                                                                                    InPortData.GenerateTRCPDUCRCVariables,
                                                                                                    InPortData.GenerateTRCPDUUpdateBitVariables,
                                                                                                    InPortData.GenerateTRCPDUReceiveStatusVariables,
                                                                                                    InPortData.GenerateTRCSignalValueVariables,
                                                                                                    InPortData.GenerateTRCSignalStatusVariables
                                                                                          };

    /// <summary>
    /// Backing objects for dialog cancelation 
    /// </summary>
    GeneratorParameterProviderStore backingStore;

    /// <summary>
    /// Object that holds the project-wide values behind UseFillBits and
    /// StaticTXBufferTransmissionMode. These values are not stored in the generator settings.
    /// </summary>
    private IObjectBase ProjectSettings;

    /// <summary>
    /// Supplies the parameter access for the project-wide values. SetParameter also marks it as
    /// changed.
    /// </summary>
    private torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.IFlexRayConfigurationManager ConfigManager;

    public GeneratorParameterProvider(AbstractGenerator.Interfaces.IGenerator Generator,
                                      GeneratorsManager.Interfaces.IGeneratorsMananager generatorsManager,
                                      IObjectBase projectSettings,
                                      torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.IFlexRayConfigurationManager configManager)
    {
      this.ConfigManager = configManager;
      this.ProjectSettings = projectSettings;
      this.generator = Generator;
      this.generatorsManager = generatorsManager;

      // There is one store for each provider. Backup refills this same instance every time and
      // returns it.
      this.backingStore = new GeneratorParameterProviderStore(Generator);
    }

    /// <summary>
    /// These accessors fetch the data descriptors from GlobalAccessor on each call and do not cache
    /// them. The two static ones are needed by the static flag arrays above.
    /// </summary>
    private IBusCfgProjectSettingsData ProjectData
    {
      get { return GlobalAccessor.BDASHelper.BusCfgProjectSettings.Data; }
    }

    private IBusCfgSignalData SignalData
    {
      get { return GlobalAccessor.BDASHelper.BusCfgSignalIfc.Data; }
    }

    private static IBusCfgOutPortData OutPortData
    {
      get { return GlobalAccessor.BDASHelper.BusCfgOutPortIfc.Data; }
    }

    private static IBusCfgInPortData InPortData
    {
      get { return GlobalAccessor.BDASHelper.BusCfgInPortIfc.Data; }
    }


    [torneTec.FlexRayMM.GUI.InternalDesign.Attributes.GeneratorId(true)]
    [Category("Generator")]
    [Browsable(true)]
    public string RelativePath
    {
      // Reads the "RelativePath" setting directly. It does not use the key-existence check that
      // GetParameter makes.
      get { return (string)generator.GetGeneratorSettings().GetParameter("RelativePath").Value; }
    }

    #region SLDataGenerator

    /// <summary>
    /// Extra user Text that is generated into the header part
    /// of all Simulink generated blocks
    /// </summary>
    [System.ComponentModel.Category("SL Data Generator")]
    [GeneratorId("SLDataGenerator")]
    [System.ComponentModel.Browsable(true)]
    public string UserText
    {
      get { return GetParameter<string>("UserText"); }
      set { SetParameter<string>("UserText", value); }
    }

    /// <summary>
    /// Name of the generated bus library
    /// </summary>
    [System.ComponentModel.Category("SL Data Generator")]
    [GeneratorId("SLDataGenerator")]
    [System.ComponentModel.Browsable(true)]
    public string LibraryName
    {
      get { return GetParameter<string>("LibraryName"); }
    }

    /// <summary>
    /// Physical data types must not be generated partly. If one data type is set to physical, all data types
    /// are set to physical within the project.
    /// </summary>
    [System.ComponentModel.Category("SL Data Generator")]
    [GeneratorId("SLDataGenerator")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.TypeConverter(typeof(DescriptionEnumConverter))]
    public IncludeIntoGeneratedFile SLDG_UsePhysicalDataType
    {
      get
      {
        // Combines the data type of every signal whose DefaultSLDataType is configurable. The
        // first such signal sets the result, and any later signal that differs gives UserDefined.
        // For example, signal A with PhysicalDataType gives All, then signal B with Fixed gives
        // None, so the result is UserDefined.
        IncludeIntoGeneratedFile? generationForGeneratedFiles = null;
        foreach (IObjectBase item in GlobalAccessor.BDASHelper.BusCfgSignalIfc.TopNodes)
        {
          if (IsPhysicalDataTypeUsable(item))
          {
            IncludeIntoGeneratedFile generationForPhysicalDataType = UsingPhysicalDataType(item);
            if (!generationForGeneratedFiles.HasValue)
            {
              generationForGeneratedFiles = generationForPhysicalDataType;
            }
            else if (generationForGeneratedFiles != generationForPhysicalDataType)
            {
              // A mixed project is reported as UserDefined at once, so the remaining signals are
              // not checked.
              return IncludeIntoGeneratedFile.UserDefined;
            }
          }
        }

        if (generationForGeneratedFiles.HasValue)
        {
          return generationForGeneratedFiles.Value;
        }

        // Returned when there are no signals or no signal has a configurable data type.
        return IncludeIntoGeneratedFile.None;
      }
      set
      {
        // UserDefined only describes a mixed state, so it cannot be applied. It leaves every
        // signal unchanged.
        if (value == IncludeIntoGeneratedFile.UserDefined)
        {
          return;
        }

        // All writes PhysicalDataType to every configurable signal. Any other value, in practice
        // None, writes Fixed.
        this.SetSignalDataTypePortGeneration(value == IncludeIntoGeneratedFile.All ? torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EDataTypeTypes.PhysicalDataType : torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EDataTypeTypes.Fixed);
      }
    }

    private bool IsPhysicalDataTypeUsable(IObjectBase hilSignal)
    {
      // Tells whether the DefaultSLDataType parameter is configurable on this signal. Signals
      // where it is not configurable are left out of the combined value.
      return (GlobalAccessor.ParameterAccess.GetConfigurable<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EDataTypeTypes?>(hilSignal, SignalData.DefaultSLDataType));
    }

    private IncludeIntoGeneratedFile UsingPhysicalDataType(IObjectBase hilSignal)
    {
      // Only PhysicalDataType counts as All. Fixed and every other data type map to None.
      torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EDataTypeTypes dataType = GlobalAccessor.ParameterAccess.GetParameter<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EDataTypeTypes?, torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EDataTypeTypes>(hilSignal, SignalData.DefaultSLDataType);

      if (dataType == torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EDataTypeTypes.PhysicalDataType)
      {
        return IncludeIntoGeneratedFile.All;
      }

      return IncludeIntoGeneratedFile.None;
    }

    internal void SetSignalDataTypePortGeneration(torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EDataTypeTypes usingDataType)
    {
      // The value is passed on as object and cast back to the accessor's type in
      // SetElementParameterIfConfigurable. Signals whose data type is not configurable are
      // skipped.
      foreach (IObjectBase item in GlobalAccessor.BDASHelper.BusCfgSignalIfc.TopNodes)
      {
        SetElementParameterIfConfigurable(item, GlobalAccessor.BDASHelper.BusCfgSignalIfc.Data.DefaultSLDataType, usingDataType);
      }
    }

    #endregion

    #region ComCodeGenerator

    /// <summary>
    /// Generate a CRC check for each frame
    /// </summary>
    [System.ComponentModel.Category("Com Code Generator")]
    [GeneratorId("ComCodeGenerator")]
    [System.ComponentModel.Browsable(true)]
    public bool ConsistencyCheck
    {
      get { return GetParameter<bool>("ConsistencyCheck"); }
      set { SetParameter<bool>("ConsistencyCheck", value); }
    }

    /// <summary>
    /// Check some internal parameters like IDs. May cause breaks.
    /// </summary>
    [System.ComponentModel.Category("Com Code Generator")]
    [GeneratorId("ComCodeGenerator")]
    [System.ComponentModel.Browsable(true)]
    public bool IntegrityCheck
    {
      get { return GetParameter<bool>("IntegrityCheck"); }
      set { SetParameter<bool>("IntegrityCheck", value); }
    }



    /// <summary>
    /// Use Fillbit
    /// </summary>
    [System.ComponentModel.Category("Com Code Generator")]
    [GeneratorId("ComCodeGenerator")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.TypeConverter(typeof(DescriptionEnumConverter))]
    public FillBitsValue UseFillBits
    {
      get
      {
        // A single project-wide bool is shown as a two-valued enum: false gives Null and true
        // gives One.
        if (!ConfigManager.GetParameterAccess().GetParameter<bool?, bool>(ProjectSettings, ProjectData.UseFillBits))
          return FillBitsValue.Null;

        return FillBitsValue.One;
      }
      set
      {
        // Only One stores true. Every other FillBitsValue stores false.
        ConfigManager.GetParameterAccess().SetParameter<bool?>(ProjectSettings, ProjectData.UseFillBits, (value == FillBitsValue.One));
      }
    }


    /// <summary>
    /// Reset the manipulation layer after bus resynchronization
    /// </summary>
    [System.ComponentModel.Category("Com Code Generator")]
    [GeneratorId("ComCodeGenerator")]
    [System.ComponentModel.Browsable(true)]
    public bool ResetManipulationLayerAfterBusResynchronization
    {
      get { return GetParameter<bool>("ResetManipulationLayerAfterBusResynchronization"); }
      set { SetParameter<bool>("ResetManipulationLayerAfterBusResynchronization", value); }
    }

    #endregion


    #region CHICodeGenerator


    /// <summary>
    /// Transmission mode of the static TX buffers
    /// </summary>
    [System.ComponentModel.Category("CHI Code Generator")]
    [GeneratorId("CHICodeGenerator")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.TypeConverter(typeof(DescriptionEnumConverter))]
    public torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EBufferTransmissionMode StaticTXBufferTransmissionMode
    {
      get
      {
        // This project-wide setting goes straight through the configuration manager's parameter
        // access, not through the generator settings.
        return ConfigManager.GetParameterAccess().GetParameter<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EBufferTransmissionMode?, torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EBufferTransmissionMode>(ProjectSettings, ProjectData.BufferTransmissionMode);
      }
      set
      {
        ConfigManager.GetParameterAccess().SetParameter<torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EBufferTransmissionMode?>(ProjectSettings, ProjectData.BufferTransmissionMode, (value));
      }
    }
    #endregion


    #region ReportGenerator
    /// <summary>
    /// User Text that is generated only to description
    /// </summary>
    [System.ComponentModel.Category("Report Generator")]
    [GeneratorId("ReportGenerator")]
    [System.ComponentModel.Browsable(true)]
    public string Notes
    {
      get { return GetParameter<string>("Notes"); }
      set { SetParameter<string>("Notes", value); }
    }


    /// <summary>
    /// Defines if the controller buffers are shown in the report
    /// </summary>
    [System.ComponentModel.Category("Report Generator")]
    [GeneratorId("ReportGenerator")]
    [System.ComponentModel.Browsable(true)]
    public bool ViewControllerBuffers
    {
      get { return GetParameter<bool>("ViewControllerBuffers"); }
      set { SetParameter<bool>("ViewControllerBuffers", value); }
    }

    /// <summary>
    /// Get the output file name
    /// </summary>
    [System.ComponentModel.Category("Report Generator")]
    [GeneratorId("ReportGenerator")]
    [System.ComponentModel.Browsable(true)]
    public string ReportName
    {
      get { return GetParameter<string>("ReportName"); }
    }

    /// <summary>
    /// Enable the code generation of the report file
    /// </summary>
    [System.ComponentModel.Category("Generator")]
    [GeneratorId("ReportGenerator")]
    [System.ComponentModel.Browsable(true)]
    public bool GenerateReport
    {
      get { return GetParameter<bool>("GenerateReport"); }
      set { SetParameter<bool>("GenerateReport", value); }
    }

    /// <summary>
    /// Specify if the messages are generated into the report
    /// </summary>
    [System.ComponentModel.Category("Report Generator")]
    [GeneratorId("ReportGenerator")]
    [System.ComponentModel.Browsable(true)]
    public bool GenerateMessages
    {
      get { return GetParameter<bool>("GenerateMessages"); }
      set { SetParameter<bool>("GenerateMessages", value); }
    }

    #endregion

    #region TrcFileGenerator

    /// <summary>
    /// Defines whether trace file entries are generated for the data of all simulated receiving ports
    /// </summary>
    [System.ComponentModel.Category("Trace File Generator")]
    [GeneratorId("TRCFileGenerator")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.TypeConverter(typeof(DescriptionEnumConverter))]
    public IncludeIntoGeneratedFile IncludeReceivingData
    {
      // Only simulated receiving ports are included, the same filter the setter applies in
      // SetDataTRCGeneration.
      get { return IsTRCEntryGenerationTrue(this.GetAllReceivingHilPorts(), m_TrcEntryGenerationHilInPortParameterNames); }
      set
      {
        // A mixed state cannot be written back, so the port flags are left as they are.
        if (value == IncludeIntoGeneratedFile.UserDefined)
        {
          return;
        }

        // The value false picks the in-port flag list and the simulated in-ports.
        SetDataTRCGeneration(value == IncludeIntoGeneratedFile.All, false);
      }
    }

    /// <summary>
    /// Defines whether trace file entries are generated for the data of all sending ports
    /// </summary>
    [System.ComponentModel.Category("Trace File Generator")]
    [GeneratorId("TRCFileGenerator")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.TypeConverter(typeof(DescriptionEnumConverter))]
    public torneTec.FlexRayMM.GUI.CommonControls.IncludeIntoGeneratedFile IncludeSendingData
    {
      // Every sending port is included, with no simulation filter.
      get { return IsTRCEntryGenerationTrue(this.GetAllSendingHilPorts(), m_TrcEntryGenerationHilOutPortParameterNames); }
      set
      {
        if (value == IncludeIntoGeneratedFile.UserDefined)
        {
          return;
        }

        // The value true picks the out-port flag list and all out-ports.
        SetDataTRCGeneration(value == IncludeIntoGeneratedFile.All, true);
      }
    }

    private static IncludeIntoGeneratedFile IsTRCEntryGenerationTrue(IEnumerable<IObjectBase> hilPorts, IDataAccessor<bool?>[] trcEntryGenerationHilPortParameterNames)
    {
      // Combines the per-port results. For example, port 1 giving All and port 2 giving None
      // produces UserDefined. A port with no configurable flags counts as None, so it gives
      // UserDefined when mixed with All ports.
      IncludeIntoGeneratedFile? generationForGeneratedFiles = null;
      foreach (IObjectBase item in hilPorts)
      {
        IncludeIntoGeneratedFile generationForHilPort = IsTRCEntryGenerationTrue(item, trcEntryGenerationHilPortParameterNames);

        // One mixed port makes the whole set mixed, so the loop stops early.
        if (generationForHilPort == IncludeIntoGeneratedFile.UserDefined)
        {
          return IncludeIntoGeneratedFile.UserDefined;
        }

        // The first port sets the reference value that every later port is compared with.
        if (generationForGeneratedFiles.HasValue == false)
        {
          generationForGeneratedFiles = generationForHilPort;
          continue;
        }

        if (generationForGeneratedFiles != generationForHilPort)
        {
          return IncludeIntoGeneratedFile.UserDefined;
        }
      }

      if (generationForGeneratedFiles.HasValue)
      {
        return generationForGeneratedFiles.Value;
      }

      // Returned when no ports are enumerated.
      return IncludeIntoGeneratedFile.None;
    }

    private IEnumerable<IObjectBase> GetAllReceivingHilPorts()
    {
      // A lazy iterator, so the IsSimulated filter is checked again each time the result is
      // enumerated.
      foreach (IObjectBase hilPort in GlobalAccessor.BDASHelper.BusCfgInPortIfc.TopNodes)
      {
        if (GlobalAccessor.ParameterAccess.GetParameter<bool?, bool>(hilPort, GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Data.IsSimulated))
        {
          yield return hilPort;
        }
      }
    }

    /// <summary>
    /// Passes through every out-port top node, so the sending side can use the same enumerable
    /// signature as the receiving side.
    /// </summary>
    private IEnumerable<IObjectBase> GetAllSendingHilPorts()
    {
      foreach (IObjectBase hilPort in GlobalAccessor.BDASHelper.BusCfgOutPortIfc.TopNodes)
      {
        yield return hilPort;
      }
    }

    private static IncludeIntoGeneratedFile IsTRCEntryGenerationTrue(IObjectBase hilPort, IDataAccessor<bool?>[] parameterNames)
    {
      // Combines the flags of one port. Only flags that are configurable on the port count. All of
      // them true gives All, all false gives None, and a mix gives UserDefined.
      IncludeIntoGeneratedFile? generationForGeneratedFiles = null;
      foreach (IDataAccessor<bool?> item in parameterNames)
      {
        // Flags that cannot be configured on this port are skipped, so they never make the port
        // mixed.
        if (GlobalAccessor.ParameterAccess.GetConfigurable<bool?>(hilPort, item))
        {
          bool generationForParameterName = GlobalAccessor.ParameterAccess.GetParameter<bool?, bool>(hilPort, item);

          if (generationForGeneratedFiles.HasValue == false)
          {
            generationForGeneratedFiles = generationForParameterName ? IncludeIntoGeneratedFile.All : IncludeIntoGeneratedFile.None;
            continue;
          }

          // The flag matches the reference set by the first configurable flag, so checking goes
          // on. For example, None followed by false continues, while None followed by true falls
          // through to UserDefined.
          if (((generationForGeneratedFiles.Value == IncludeIntoGeneratedFile.None) && (generationForParameterName == false)) ||
            ((generationForParameterName == true) && (generationForGeneratedFiles == IncludeIntoGeneratedFile.All)))
          {
            continue;
          }

          return IncludeIntoGeneratedFile.UserDefined;
        }
      }

      if (generationForGeneratedFiles.HasValue)
      {
        return generationForGeneratedFiles.Value;
      }

      // Returned when the port has no configurable flags at all.
      return IncludeIntoGeneratedFile.None;
    }

    internal void SetDataTRCGeneration(bool includeIntoTrcFile, bool sending)
    {
      IDataAccessor<bool?>[] parameterNames;
      IEnumerable<IObjectBase> hilPorts = null;

      // The direction picks both the element set and the matching flag list. The two must stay
      // paired, because each list holds accessors for its own port kind.
      if (sending)
      {
        hilPorts = GlobalAccessor.BDASHelper.BusCfgOutPortIfc.TopNodes;
        parameterNames = m_TrcEntryGenerationHilOutPortParameterNames;
      }
      else
      {
        hilPorts = GlobalAccessor.BDASHelper.BusCfgInPortIfc.TopNodes;
        parameterNames = m_TrcEntryGenerationHilInPortParameterNames;
      }

      foreach (IObjectBase hilPort in hilPorts)
      {
        // Non-simulated in-ports are skipped here so that the setter changes exactly the ports the
        // IncludeReceivingData getter reads.
        if (sending == false)
        {
          if (GlobalAccessor.ParameterAccess.GetParameter<bool?, bool>(hilPort, GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Data.IsSimulated) == false)
          {
            continue;
          }
        }

        // Every configurable flag of the port gets the same value, which is what makes the getter
        // report All or None afterwards.
        foreach (IDataAccessor<bool?> item in parameterNames)
        {
          SetElementParameterIfConfigurable(hilPort, item, includeIntoTrcFile);
        }
      }
    }

    private void SetElementParameterIfConfigurable<T>(IObjectBase element, IDataAccessor<T> parameterName, object value)
    {
      // Writes only where the parameter is configurable. The object value is cast to T, so its
      // runtime type must unbox to T; for example, a boxed bool fits T equal to bool?.
      if (GlobalAccessor.ParameterAccess.GetConfigurable(element, parameterName))
      {
        GlobalAccessor.ParameterAccess.SetParameter(element, parameterName, (T)value);
      }
    }

    /// <summary>
    /// Sets the usage of physical data types in the trace file and passes it on to the
    /// Com code generator.
    /// </summary>
    [System.ComponentModel.Category("Trace File Generator")]
    [GeneratorId("TRCFileGenerator")]
    [System.ComponentModel.Browsable(true)]
    public bool TFG_UsePhysicalDataType
    {
      get { return GetParameter<bool>("UsePhysicalDataType"); }
      set
      {
        // The trace-file generator's own setting is written first, through SetParameter, which
        // marks the configuration as changed.
        SetParameter<bool>("UsePhysicalDataType", value);

        // The same value is mirrored into the ComCodeGenerator setting "TRCUsesPhysicalDataType",
        // so both generators agree on the data type used for trace variables.
        AbstractGenerator.Interfaces.IGenerator slCCgenerator = generatorsManager.GetGenerator("ComCodeGenerator");
        slCCgenerator.GetGeneratorSettings().GetParameter("TRCUsesPhysicalDataType").Value = value;
      }
    }

    /// <summary>
    /// Add Datatypeidentifier to generated variables
    /// </summary>
    [System.ComponentModel.Category("Trace File Generator")]
    [GeneratorId("TRCFileGenerator")]
    [System.ComponentModel.Browsable(true)]
    public bool GenerateDataTypeSuffix
    {
      get { return GetParameter<bool>("GenerateDataTypeSuffix"); }
      set { SetParameter<bool>("GenerateDataTypeSuffix", value); }
    }

    #endregion


    #region Access Functions

    /// <summary>
    /// Get a generator parameter by its key
    /// </summary>
    protected T GetParameter<T>(string Key)
    {
      return GetParameter<T>(this.generator, Key);
    }

    /// <summary>
    /// Get a generator parameter by its key
    /// </summary>
    protected T GetParameter<T>(AbstractGenerator.Interfaces.IGenerator Generator, string Key)
    {
      // Backup reads every property on every generator, so keys that belong to other generators
      // are often missing. Those return default(T): null for string and false for bool.
      if (Generator.GetGeneratorSettings().GetParameters().ContainsKey(Key))
        return (T)Generator.GetGeneratorSettings().GetParameter(Key).Value;

      return default(T);
    }

    protected bool IsParameterReadOnly(AbstractGenerator.Interfaces.IGenerator Generator, string Key)
    {
      // A parameter is read-only when its key is missing or when it exists but is not
      // configurable.
      return !(Generator.GetGeneratorSettings().GetParameters().ContainsKey(Key) &&
        Generator.GetGeneratorSettings().GetParameter(Key).Configurable);
    }

    /// <summary>
    /// Set a generator parameter by its key
    /// </summary>
    protected void SetParameter<T>(string Key, T Value)
    {
      SetParameter<T>(this.generator, Key, Value);
    }

    protected void SetParameter<T>(AbstractGenerator.Interfaces.IGenerator Generator, string Key, T Value)
    {
      // The key must exist in this generator's settings, because no ContainsKey check is made
      // before the write.
      Generator.GetGeneratorSettings().GetParameter(Key).Value = Value;
      // mark the configuration as changed 
      (this.ConfigManager as torneTec.FlexRayMM.ProjectManager.Interfaces.IChangableProjectComponent).IsChanged = true;
    }
    #endregion

    protected override bool IsBrowsable(PropertyDescriptor PD)
    {
      // Builds an attribute from this generator's Id and compares it with the property's
      // GeneratorId attribute. Properties of other generators are hidden, and the base class can
      // still hide a property as well.
      torneTec.FlexRayMM.GUI.InternalDesign.Attributes.GeneratorIdAttribute Id =
        new torneTec.FlexRayMM.GUI.InternalDesign.Attributes.GeneratorIdAttribute(this.generator.Id);
      return PD.Attributes.Matches(Id) && base.IsBrowsable(PD);
    }


    #region Dialog Handling
    public GeneratorParameterProviderStore Backup()
    {
      // Every property is captured, whatever the generator is. Reading the combined properties
      // therefore walks all signals and ports, and properties of other generators read default
      // values.
      this.backingStore.ConsistencyCheck = this.ConsistencyCheck;
      this.backingStore.GenerateDataTypeSuffix = this.GenerateDataTypeSuffix;
      this.backingStore.GenerateMessages = this.GenerateMessages;
      this.backingStore.GenerateReport = this.GenerateReport;
      this.backingStore.IncludeReceivingData = this.IncludeReceivingData;
      this.backingStore.IncludeSendingData = this.IncludeSendingData;
      this.backingStore.IntegrityCheck = this.IntegrityCheck;
      this.backingStore.ResetManipulationLayerAfterBusResynchronization = this.ResetManipulationLayerAfterBusResynchronization;
      this.backingStore.LibraryName = this.LibraryName;
      this.backingStore.Notes = this.Notes;
      this.backingStore.RelativePath = this.RelativePath;
      this.backingStore.ReportName = this.ReportName;
      this.backingStore.SLDG_UsePhysicalDataType = this.SLDG_UsePhysicalDataType;
      this.backingStore.StaticTXBufferTransmissionMode = this.StaticTXBufferTransmissionMode;
      this.backingStore.TFG_UsePhysicalDataType = this.TFG_UsePhysicalDataType;
      this.backingStore.UseFillBits = this.UseFillBits;
      this.backingStore.UserText = this.UserText;
      this.backingStore.ViewControllerBuffers = this.ViewControllerBuffers;

      // This is the same instance each call, so a later Backup overwrites the values saved by an
      // earlier one.
      return this.backingStore;
    }

    public void WriteBack()
    {
      // Only the properties of this generator are restored. An Id that matches no case restores
      // nothing.
      switch (this.generator.Id)
      {
        case "CHICodeGenerator":
          // Each setter is called only when the value differs from the saved one. This avoids
          // marking the configuration changed, and rewriting every port or signal, when nothing
          // was edited. The read-only properties LibraryName, ReportName and RelativePath are
          // never written back.
          if (this.StaticTXBufferTransmissionMode != this.backingStore.StaticTXBufferTransmissionMode)
            this.StaticTXBufferTransmissionMode = this.backingStore.StaticTXBufferTransmissionMode;
          break;
        case "ComCodeGenerator":
          if (this.ConsistencyCheck != this.backingStore.ConsistencyCheck)
            this.ConsistencyCheck = this.backingStore.ConsistencyCheck;
          if (this.IntegrityCheck != this.backingStore.IntegrityCheck)
            this.IntegrityCheck = this.backingStore.IntegrityCheck;
          if (this.ResetManipulationLayerAfterBusResynchronization != this.backingStore.ResetManipulationLayerAfterBusResynchronization)
            this.ResetManipulationLayerAfterBusResynchronization = this.backingStore.ResetManipulationLayerAfterBusResynchronization;
          if (this.UseFillBits != this.backingStore.UseFillBits)
            this.UseFillBits = this.backingStore.UseFillBits;
          break;
        case "SLDataGenerator":
          if (this.UserText != this.backingStore.UserText)
            this.UserText = this.backingStore.UserText;
          if (this.SLDG_UsePhysicalDataType != this.backingStore.SLDG_UsePhysicalDataType)
            this.SLDG_UsePhysicalDataType = this.backingStore.SLDG_UsePhysicalDataType;
          break;
        case "TRCFileGenerator":
          if (this.IncludeReceivingData != this.backingStore.IncludeReceivingData)
            this.IncludeReceivingData = this.backingStore.IncludeReceivingData;
          if (this.IncludeSendingData != this.backingStore.IncludeSendingData)
            this.IncludeSendingData = this.backingStore.IncludeSendingData;
          if (this.GenerateDataTypeSuffix != this.backingStore.GenerateDataTypeSuffix)
            this.GenerateDataTypeSuffix = this.backingStore.GenerateDataTypeSuffix;
          if (this.TFG_UsePhysicalDataType != this.backingStore.TFG_UsePhysicalDataType)
            this.TFG_UsePhysicalDataType = this.backingStore.TFG_UsePhysicalDataType;
          break;
        case "ReportGenerator":
          if (this.GenerateReport != this.backingStore.GenerateReport)
            this.GenerateReport = this.backingStore.GenerateReport;
          if (this.GenerateMessages != this.backingStore.GenerateMessages)
            this.GenerateMessages = this.backingStore.GenerateMessages;
          if (this.Notes != this.backingStore.Notes)
            this.Notes = this.backingStore.Notes;
          if (this.ViewControllerBuffers != this.backingStore.ViewControllerBuffers)
            this.ViewControllerBuffers = this.backingStore.ViewControllerBuffers;
          break;
      }
    }
    #endregion
  }

}
