/*
 * Lets a property grid edit a string value through a modal folder-browser dialog: EditValue seeds
 * the dialog with the current path and the property's display name, then returns the path the
 * dialog holds when it closes.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    class AbsolutePathEditor : UITypeEditor
    {
        /// <summary>
        /// One dialog instance is reused for every edit made by this editor.
        /// </summary>
        FolderBrowserDialog folderBrowser;

        public AbsolutePathEditor()
        {
            folderBrowser = new FolderBrowserDialog();
        }

        public override bool IsDropDownResizable
        {
            get { return false; }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            string str = value as string;
            // Null and non-string values come back unchanged, and no dialog is shown.
            if (str != null)
            {
                folderBrowser.SelectedPath = str;
                folderBrowser.Description = context.PropertyDescriptor.DisplayName;
                folderBrowser.ShowDialog();
                value = folderBrowser.SelectedPath;
            }
            return value;
        }
    }
}
