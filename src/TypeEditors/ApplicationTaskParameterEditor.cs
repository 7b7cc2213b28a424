/*
 * Edits an ApplicationTaskTiming in a property grid drop-down with two numeric fields and an
 * offsets text box. If the value is not a timing or there is no editor service, the value is
 * returned untouched. After the drop-down closes, a new timing is created only when a field
 * differs from the old value. Otherwise the same object is returned.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task;

namespace torneTec.FlexRayMM.GUI.InternalDesign.TypeEditors
{
    /// <summary>
    /// Drop-down editor for an ApplicationTaskTiming: base cycle, cycle repetition and the offsets
    /// ("5; 10; 20"). A changed timing is set through SetValues, which rolls back an invalid one, and
    /// handed back as a new object so that the grid sees the change.
    /// </summary>
    internal class ApplicationTaskParameterEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            ApplicationTaskTiming oldValue = value as ApplicationTaskTiming;
            // The service is missing when the editor is used outside a grid.
            IWindowsFormsEditorService edSvc = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (oldValue == null || edSvc == null)
            {
                return value;
            }

            // Values are clamped because NumericUpDown.Value throws outside Minimum..Maximum; the
            // initializer sets the limits before Value. For example, an old BaseCycle of 70 shows
            // as 63, and the check below then sees 63 != 70, so a new timing is built even if the
            // user changes nothing.
            NumericUpDown baseCycle = new NumericUpDown() { Maximum = 63, Value = Math.Min(Math.Max(oldValue.BaseCycle, 0), 63) };
            NumericUpDown cycleRepetition = new NumericUpDown() { Minimum = 1, Maximum = 64, Value = Math.Min(Math.Max(oldValue.CycleRepetition, 1), 64) };
            TextBox offsets = new TextBox() { Text = oldValue.Offsets };
            TableLayoutPanel panel = new TableLayoutPanel() { ColumnCount = 2, AutoSize = true, Padding = new Padding(3) };
            panel.Controls.Add(new Label() { Text = "Base cycle", AutoSize = true, Anchor = AnchorStyles.Left });
            panel.Controls.Add(baseCycle);
            panel.Controls.Add(new Label() { Text = "Cycle repetition", AutoSize = true, Anchor = AnchorStyles.Left });
            panel.Controls.Add(cycleRepetition);
            panel.Controls.Add(new Label() { Text = "Offsets", AutoSize = true, Anchor = AnchorStyles.Left });
            panel.Controls.Add(offsets);
            // The panel is given its preferred size before it is shown, so that all three rows fit
            // in the drop-down.
            panel.Size = panel.PreferredSize;

            // This call blocks until the drop-down closes, so the controls hold the user's input
            // on the next lines.
            edSvc.DropDownControl(panel);

            int newBaseCycle = decimal.ToInt32(baseCycle.Value);
            int newCycleRepetition = decimal.ToInt32(cycleRepetition.Value);
            if (newBaseCycle != oldValue.BaseCycle || newCycleRepetition != oldValue.CycleRepetition || offsets.Text != oldValue.Offsets)
            {
                // The copy starts from the old timing and its parameter access; the old object
                // itself stays unchanged.
                ApplicationTaskTiming newValue = new ApplicationTaskTiming(oldValue, oldValue.ParameterAccess);
                newValue.SetValues(newBaseCycle, newCycleRepetition, offsets.Text);
                return newValue;
            }

            return value;
        }
    }
}
