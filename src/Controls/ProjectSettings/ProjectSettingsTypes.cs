namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls.ProjectSettings
{
    /// <summary>
    /// The pages of the project settings dialog.
    /// </summary>
    public enum ConfigType
    {
        Generel,
        Hardware,
        CRC,
        Generators
    }

    /// <summary>
    /// How the project settings dialog was closed.
    /// </summary>
    public enum OperationType
    {
        Ok,
        Cancel
    }
}
