using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls.ProjectSettings
{
    /// <summary>
    /// General tab of the project settings dialog. The <see cref="GenerelProperties"/> are edited in
    /// a property grid; OK writes them to the project settings, Cancel takes back the values that the
    /// grid has already passed on to the configuration supporter.
    /// </summary>
    internal partial class Generel_Panel : UserControl
    {
        private GenerelProperties properties;

        public Generel_Panel(ProjectSettingsDialog parentForm, GenerelProperties generelProperties)
        {
            InitializeComponent();

            this.properties = generelProperties;
            this.propertyGrid.SelectedObject = generelProperties;
            parentForm.OnCloseOperation += new ProjectSettingsDialog.CloseOperation(parent_OnCloseOperation);
        }

        private void parent_OnCloseOperation(OperationType type)
        {
            using (TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect, "General-Settings", true))
            {
                switch (type)
                {
                    case OperationType.Ok:
                        this.properties.WriteValues();
                        break;
                    case OperationType.Cancel:
                        this.properties.RestoreValues();
                        break;
                }
            }
        }
    }
}
