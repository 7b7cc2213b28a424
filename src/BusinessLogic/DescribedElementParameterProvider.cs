namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
  using System.ComponentModel;

  using TorneTec.Hbc.Data;
  using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
  using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
  using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
  using torneTec.FlexRayMM.GUI.InternalDesign.Tools;

  /// <summary>
  /// Parameter provider having additional description fields
  /// </summary>
  public class DescribedElementParameterProvider: ElementParameterProvider
  {
    /// <summary>
    /// Based member to define description element
    /// </summary>
    private IObjectBase m_DecriptionElement;

    /// <summary>
    /// Initializes a new instance of the <see cref="DescribedElementParameterProvider"/> class.
    /// </summary>
    /// <param name="element">Element instance</param>
    /// <param name="descriptionElement">the element having the class</param>
    /// <param name="parameterAccess">Your parameter Access</param>
    public DescribedElementParameterProvider(IObjectBase element, IObjectBase descriptionElement, IParameterAccess parameterAccess)
      : base(element, parameterAccess)
    {
      // Parameters shown under Description are read from this element, which may differ from the
      // element wrapped by the base class.
      this.m_DecriptionElement = descriptionElement;
    }

    /// <summary>
    ///  Initializes a new instance of the <see cref="DescribedElementParameterProvider"/> class.
    /// </summary>
    /// <param name="element">The element</param>
    /// <param name="parameterAccess">The fgenerc parameter accessor (dumb)</param>
    public DescribedElementParameterProvider(IObjectBase element, IParameterAccess parameterAccess)
      : this(element, element, parameterAccess)
    {
    }

    #region Public properties

    /// <summary>
    /// Gets the element data from global accessor depending on Version
    /// </summary>
    private IBusCfgAbstractNamedElementData ElementData
    {
      get
      {
        // The field definitions are fetched from the global helper on every access instead of
        // being cached in the instance.
        return GlobalAccessor.BDASHelper.BusCfgAbstractNamedElementIfc.Data;
      }
    }

    /// <summary>
    /// Gets the name of the torneTec Message object
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Category("Description")]
    public string ShortName
    {
      get
      {
        // Read from the description element, not from ECUElement.
        return this.ParameterAccess.GetParameter<string>(this.m_DecriptionElement, ElementData.ShortName);
      }
    }

    /// <summary>
    /// Gets the long name in german of the torneTec message object
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Category("Description")]
    public string LongNameDe
    {
      get
      {
        return this.ParameterAccess.GetParameter<string>(this.m_DecriptionElement, ElementData.LongNameDe);
      }
    }

    /// <summary>
    /// Gets the long name in English of the torneTec message object
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Category("Description")]
    public string LongNameEn
    {
      get
      {
        return this.ParameterAccess.GetParameter<string>(this.m_DecriptionElement, ElementData.LongNameEn);
      }
    }

    /// <summary>
    /// Gets the description in german of the torneTec message object
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Category("Description")]
    public string DescriptionDe
    {
      get
      {
        return this.ParameterAccess.GetParameter<string>(this.m_DecriptionElement, ElementData.DescriptionDe);
      }
    }

    /// <summary>
    /// Gets the description in english of the torneTec message object
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Category("Description")]
    public string DescriptionEn
    {
      get
      {
        return this.ParameterAccess.GetParameter<string>(this.m_DecriptionElement, ElementData.DescriptionEn);
      }
    }

    #endregion
  }
}
