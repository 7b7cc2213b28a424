/*
 * Drag event data that carries, besides the single tree node reported by ItemDragEventArgs, the
 * whole collection of dragged nodes; the collection is stored as passed, not copied.
 */
#region Usings

using System.Windows.Forms;
using System.Collections.Generic;

#endregion

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class MultiItemDragEventArgs : ItemDragEventArgs
    {
        private ICollection<TreeNode> ItemCollection;

        public MultiItemDragEventArgs(MouseButtons button, TreeNode item, ICollection<TreeNode> items)
            : base(button, item)
        {
            ItemCollection = items;
        }

        public ICollection<TreeNode> Items
        {
            get
            {
                return ItemCollection;
            }
        }
    }
}
