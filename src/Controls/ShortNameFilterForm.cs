using System;
using System.Windows.Forms;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    /// <summary>
    /// Form to enter and activate a filter criteria for short names.
    /// </summary>
    partial class ShortNameFilterForm : Form
    {
        /// <summary>
        /// Weather the is active flag already has been set or not.
        /// </summary>
        private bool isActive;

        /// <summary>
        /// The form starts inactive, so Deactivate stays disabled until a caller or the Activate
        /// button sets IsActive.
        /// </summary>
        public ShortNameFilterForm()
        {
            InitializeComponent();
            isActive = false;
        }

        public System.Predicate<string> ConditionCheckFunction
        {
            get { return textSearchConfigurationPanel1.ConditionCheckFunction; }
        }

        public bool IsActive
        {
            get
            {
                return isActive;
            }

            set
            {
                // Deactivate is enabled exactly while a filter is active.
                deactivateButton.Enabled = value;
                isActive = value;
            }
        }

        private void textSearchConfigurationPanel1_PatternTextChanged(object sender, EventArgs e)
        {
            // Activate is usable only with a non-empty pattern, so an empty pattern can never be
            // activated.
            activateButton.Enabled = !string.IsNullOrEmpty(textSearchConfigurationPanel1.PatternText);
        }

        private void deactivateButton_Click(object sender, EventArgs e)
        {
            // Activate and Deactivate both close the dialog with OK, so callers tell them apart by
            // IsActive.
            IsActive = false;
        }

        private void activateButton_Click(object sender, EventArgs e)
        {
            IsActive = true;
        }
    }
}
