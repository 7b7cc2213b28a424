/*
 * Property-grid editor for task timing values that opens a fixed-size drop-down holding a
 * TaskParameterEditorControl. The control works on a copy of the current TaskTiming. The copy is
 * returned only if its offset, base cycle or cycle repetition differs from the old values;
 * otherwise the original object goes back and the grid sees no change.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;


using System.Windows.Forms.Design;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.TypeEditors
{
    internal class TaskParameterEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override bool IsDropDownResizable
        {
            get
            {
                return false;
            }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            TaskTiming oldValue = value as TaskTiming;

            if (oldValue!=null)
            {
                // Edits go to this copy, so the old object is left untouched when nothing changes.
                TaskTiming newValue = new TaskTiming(oldValue, (value as TaskBase).ParameterAccess);

                // The three values are saved before the drop-down opens so they can be compared
                // after it closes.
                uint offset = oldValue.Offset;
                int baseCycle = oldValue.BaseCycle;
                int cycleRepetition = oldValue.CycleRepetition;

                IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (edSvc != null)
                {
                    // DropDownControl blocks until the drop-down closes, so the comparison below
                    // sees the final values.
                    edSvc.DropDownControl(new TaskParameterEditorControl(newValue));
                    if (baseCycle != newValue.BaseCycle || cycleRepetition != newValue.CycleRepetition || offset != newValue.Offset)
                        return newValue;
                }
            }

            // A value that is not a TaskTiming, a missing editor service, or an unchanged copy all
            // return the original value.
            return value;
        }
    }
}
