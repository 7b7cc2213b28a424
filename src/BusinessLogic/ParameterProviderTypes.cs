namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// Marks the objects whose settings the project settings dialog shows in a property grid.
    /// </summary>
    internal interface IParameterProvider
    {
    }

    /// <summary>
    /// The value of the fill bits of generated frames.
    /// </summary>
    public enum FillBitsValue
    {
        Null,
        One
    }
}
