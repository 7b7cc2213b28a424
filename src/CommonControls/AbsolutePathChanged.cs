namespace torneTec.FlexRayMM.GUI.CommonControls.BaseControls.PropertyGridView
{
    /// <summary>
    /// Called when an absolute path setting changed from the old to the new value.
    /// </summary>
    public delegate void AbsolutePathChanged(string oldValue, string newValue);
}
