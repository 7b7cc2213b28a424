namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task
{
  using TorneTec.Hbc.Data;
  using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;

  /// <summary>
  /// This is the base class for all tasks.
  /// </summary>
  internal class TaskBase : ElementParameterProvider, ITaskSupporter
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TaskBase"/> class.
    /// </summary>
    /// <param name="element">The accessed element could be a task or communication element</param>
    /// <param name="parameterAccess">Parameter access interface</param>
    /// <param name="checker">Current consistency checker if available</param>
    /// <param name="supporter">current node supporter</param>
    public TaskBase(IObjectBase element, IParameterAccess parameterAccess, torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.IdSPACENodeConsistencyChecker checker, torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.IdSPACENodeConfigurationSupporter supporter)
      : base(element, parameterAccess)
    {
      // Kept so derived providers can validate edits and recompute derived timing after a write.
      this.Checker = checker;
      this.Supporter = supporter;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TaskBase"/> class.
    /// </summary>
    /// <param name="other">The other parameter of which the internal references will be copied</param>
    /// <param name="parameterAccess">The parameter access</param>
    public TaskBase(ITaskSupporter other, IParameterAccess parameterAccess)
      : base(((ElementParameterProvider)other).ECUElement, parameterAccess)
    {
      this.Checker = other.Checker;
      this.Supporter = other.Supporter;
    }

    #region Properties

    /// <summary>
    /// Gets the Consistency checker class.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.IdSPACENodeConsistencyChecker Checker
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the NodeSupporter Class
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.IdSPACENodeConfigurationSupporter Supporter
    {
      get;
      private set;
    }

    #endregion
  }
}
