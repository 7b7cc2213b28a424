namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
  partial class PropertyGridWindow
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyGridWindow));
      this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
      this.SuspendLayout();
      // 
      // propertyGrid1
      // 
      resources.ApplyResources(this.propertyGrid1, "propertyGrid1");
      this.propertyGrid1.Name = "propertyGrid1";
      // 
      // PropertyGridWindow
      // 
      resources.ApplyResources(this, "$this");
      this.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.Controls.Add(this.propertyGrid1);
      this.Name = "PropertyGridWindow";
      this.Controls.SetChildIndex(this.propertyGrid1, 0);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.PropertyGrid propertyGrid1;
  }
}
