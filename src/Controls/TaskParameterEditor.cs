/*
 * Property grid drop-down editor for TaskTiming values. It edits a copy in a
 * TaskParameterEditorControl and returns that copy only when BaseCycle, CycleRepetition or Offset
 * differ afterwards; otherwise the original value is returned.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class TaskParameterEditor : UITypeEditor
    {

        public TaskParameterEditor()
        { }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override bool IsDropDownResizable
        {
            get 
            {
                return false;
            }
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (value is TaskTiming)
            {
                // The original stays untouched while the user edits the copy, and returning a
                // different object tells the grid the value changed.
                TaskTiming Copy = new TaskTiming((TaskTiming)value);

                // The old values are read before the drop-down opens, because the comparison
                // afterwards needs them.
                int oldBaseCycle = ((TaskTiming)value).BaseCycle, oldCycleRepetition = ((TaskTiming)value).CycleRepetition;
                UInt32 oldOffset = ((TaskTiming)value).Offset;


                IWindowsFormsEditorService service =
                    (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                // Without the editor service the value is returned unchanged.
                if (service != null)
                {
                    // DropDownControl blocks until the drop-down closes; by then the control has
                    // written its fields into Copy on Leave.
                    service.DropDownControl(new TaskParameterEditorControl(Copy));
                    if (oldBaseCycle != Copy.BaseCycle || oldCycleRepetition != Copy.CycleRepetition
                        || oldOffset != Copy.Offset)
                        return Copy;
                }
            }
            // Values that are not TaskTiming, and unchanged edits, pass through as given.
            return value;
        }

    }
}
