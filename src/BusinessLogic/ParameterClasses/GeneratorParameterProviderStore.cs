/*
 * Holds generator settings as plain properties for a property grid and shows only those tagged for
 * the generator passed in. Each property carries a GeneratorId tag naming a generator. The
 * IsBrowsable override compares that tag with the current generator's Id before deferring to the
 * base check. IsParameterReadOnly reports, for any generator and key, whether its settings allow
 * that parameter to be edited.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ParameterClasses;

using System;
using System.ComponentModel;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.Attributes;

using torneTec.FlexRayMM.GUI.InternalDesign.Tools;


public class GeneratorParameterProviderStore : AbstractTypeDescriptor
{
    /// <summary>
    /// May be null, in which case IsBrowsable shows every property.
    /// </summary>
    protected IGenerator generator;

    public GeneratorParameterProviderStore(IGenerator generator)
    {
        this.generator = generator;
    }

    /// <summary>
    /// GeneratorId(true) uses a different constructor from the named tags; whether it matches a
    /// given Id is decided by GeneratorIdAttribute.
    /// </summary>
    [Browsable(true)]
    [GeneratorId(true)]
    [Category("Generator")]
    [ReadOnly(true)]
    public String RelativePath { get; set; }

    [Browsable(true)]
    [GeneratorId("SLDataGenerator")]
    [Category("SL Data Generator")]
    public String UserText { get; set; }

    [Browsable(true)]
    [GeneratorId("SLDataGenerator")]
    [Category("SL Data Generator")]
    [ReadOnly(true)]
    public String LibraryName { get; set; }

    [Browsable(true)]
    [GeneratorId("SLDataGenerator")]
    [Category("SL Data Generator")]
    [TypeConverter(typeof(DescriptionEnumConverter))]
    public IncludeIntoGeneratedFile SLDG_UsePhysicalDataType { get; set; }

    [Browsable(true)]
    [GeneratorId("ComCodeGenerator")]
    [Category("Com Code Generator")]
    public Boolean ConsistencyCheck { get; set; }

    [Browsable(true)]
    [GeneratorId("ComCodeGenerator")]
    [Category("Com Code Generator")]
    public Boolean IntegrityCheck { get; set; }

    [Browsable(true)]
    [GeneratorId("ComCodeGenerator")]
    [Category("Com Code Generator")]
    [TypeConverter(typeof(DescriptionEnumConverter))]
    public FillBitsValue UseFillBits { get; set; }

    [Browsable(true)]
    [GeneratorId("ComCodeGenerator")]
    [Category("Com Code Generator")]
    public Boolean ResetManipulationLayerAfterBusResynchronization { get; set; }

    [Browsable(true)]
    [GeneratorId("CHICodeGenerator")]
    [Category("CHI Code Generator")]
    [TypeConverter(typeof(DescriptionEnumConverter))]
    public EBufferTransmissionMode StaticTXBufferTransmissionMode { get; set; }

    /// <summary>
    /// Filtered by the ReportGenerator tag like the entries below it, but grouped under the general
    /// Generator category.
    /// </summary>
    [Browsable(true)]
    [GeneratorId("ReportGenerator")]
    [Category("Generator")]
    public Boolean GenerateReport { get; set; }

    [Browsable(true)]
    [GeneratorId("ReportGenerator")]
    [Category("Report Generator")]
    public Boolean GenerateMessages { get; set; }

    [Browsable(true)]
    [GeneratorId("ReportGenerator")]
    [Category("Report Generator")]
    public Boolean ViewControllerBuffers { get; set; }

    [Browsable(true)]
    [GeneratorId("ReportGenerator")]
    [Category("Report Generator")]
    [ReadOnly(true)]
    public String ReportName { get; set; }

    [Browsable(true)]
    [GeneratorId("ReportGenerator")]
    [Category("Report Generator")]
    public String Notes { get; set; }

    [Browsable(true)]
    [GeneratorId("TRCFileGenerator")]
    [Category("Trace File Generator")]
    [TypeConverter(typeof(DescriptionEnumConverter))]
    public IncludeIntoGeneratedFile IncludeReceivingData { get; set; }

    [Browsable(true)]
    [GeneratorId("TRCFileGenerator")]
    [Category("Trace File Generator")]
    [TypeConverter(typeof(DescriptionEnumConverter))]
    public IncludeIntoGeneratedFile IncludeSendingData { get; set; }

    [Browsable(true)]
    [GeneratorId("TRCFileGenerator")]
    [Category("Trace File Generator")]
    public Boolean TFG_UsePhysicalDataType { get; set; }

    [Browsable(true)]
    [GeneratorId("TRCFileGenerator")]
    [Category("Trace File Generator")]
    public Boolean GenerateDataTypeSuffix { get; set; }


    /// <summary>
    /// Read-only when the key is absent from the settings' parameters or is present but not
    /// Configurable. The || short-circuits, so GetParameter is only called after ContainsKey
    /// succeeds. Example: a missing key gives true without any GetParameter call.
    /// </summary>
    protected Boolean IsParameterReadOnly(IGenerator Generator, String Key)
    {
        return !Generator.GetGeneratorSettings().GetParameters().ContainsKey(Key)
                || !Generator.GetGeneratorSettings().GetParameter(Key).Configurable;
    }

    protected override Boolean IsBrowsable(PropertyDescriptor PD)
    {
        if (this.generator != null)
        {
            // A new tag built from the active generator's Id acts as the probe. Matches asks the
            // property's attributes whether any of them matches it, and GeneratorIdAttribute
            // decides which tags count as a match.
            var consideredGeneratorAttributes = new GeneratorIdAttribute(this.generator.Id);

            // The tag test runs first, so the base check is only reached for matching properties.
            return PD.Attributes.Matches(consideredGeneratorAttributes)
                   && base.IsBrowsable(PD);
        }
        else
        {
            // Without a generator every property is shown and the base check is skipped entirely.
            return true;
        }
    }
}
