namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
  using System;

  using TorneTec.Hbc.Data;
  using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;

  /// <summary>
  /// This class wraps element related parameter.
  /// </summary>
  /// <remarks>
  /// This class wraps element related parameter.
  /// </remarks>
  public class ElementParameterProvider: AbstractTypeDescriptor
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ElementParameterProvider"/> class.
    /// </summary>
    /// <param name="ecuElement">There are two root elements in a FlexRay database. One
    /// (E.g. <see cref="torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgDataRootData" />)
    /// holds information for an ECU. The other
    /// (E.g. <see cref="torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixRootData" />)
    /// holds common kmatrix like information like Cluster or Buspdus. This parameter object is
    /// a certain root object (E.g. IKmatrixRoot) with a given version. The ParameterProvider deals with
    /// several information contained in the ECU root (E.g. the cluster, the node, ...)
    /// </param>
    /// <param name="parameterAccess">Null or the parameterAccess. If the TaskParameterProvider is in a ReadOnly
    /// instance, this parameter should be null.</param>
    public ElementParameterProvider(IObjectBase ecuElement, IParameterAccess parameterAccess)
    {
      // The element is fixed here and never reassigned, because the setter is private.
      this.ECUElement = ecuElement;
      // May be null for a read-only wrapper, yet every browsable getter in the subclasses
      // dereferences it, so reading properties needs a non-null accessor.
      this.ParameterAccess = parameterAccess;
    }

    #region Properties

    /// <summary>
    /// Gets the generic parameter accessor. Can be null in a read only wrapping of the task.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public IParameterAccess ParameterAccess
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the ECUElement.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public TorneTec.Hbc.Data.IObjectBase ECUElement
    {
      get;
      private set;
    }

    /// <summary>
    /// Sets the parameter changed function. Woll be called if a parameter
    /// value changed. For ProjectErrorData clients of the datamodel are no more allowed to define parameter
    /// value changed events because instances of ProjectErrorData can be in an inconsistent
    /// state all over the application lifetime.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public System.Threading.ThreadStart ParameterChangedFunction
    {
      // Write-only from outside; only OnParameterChanged reads it.
      private get;
      set;
    }

    #endregion
    #region member functions

    /// <summary>
    /// Helper function to allow event dispatching.
    /// </summary>
    [Obsolete("This is still nessessary for functions which don't use SetParameter. Will be removed in the future")]
    protected void OnParameterChanged()
    {
      // No callback assigned means nothing is raised.
      if (this.ParameterChangedFunction != null)
      {
        this.ParameterChangedFunction();
      }
    }
    #endregion

  }
}
