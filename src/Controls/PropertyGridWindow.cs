/*
 * Hosts a designer-created PropertyGrid in an InnerWindow and passes the IPropertyGrid selection,
 * grid access and refresh straight through to it.
 */
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
  internal partial class PropertyGridWindow : InnerWindow, IPropertyGrid
  {
    #region constructor
    public PropertyGridWindow()
    {
      InitializeComponent();
    }
    #endregion
    #region properties
    public object SelectedObject
    {
      get
      {
        return propertyGrid1.SelectedObject;
      }
      set
      {
        propertyGrid1.SelectedObject = value;
      }
    }

    public object[] SelectedObjects
    {
      get
      {
        return propertyGrid1.SelectedObjects;
      }
      set
      {
        propertyGrid1.SelectedObjects = value;
      }
    }

    public PropertyGrid PropertyGrid
    {
      get 
      {
        return propertyGrid1;
      }
    }
    #endregion
    #region methods
    public void RefreshPropertyView()
    {
      // PropertyGrid.Refresh redraws the grid and re-reads the selected objects' property values.
      propertyGrid1.Refresh();
    }
    #endregion
  }

}
