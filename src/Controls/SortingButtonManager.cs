/*
 * Makes a set of tool strip buttons act as exclusive sort selectors for a TreeView. Each button
 * carries its comparer in Tag. Checking one button unchecks the others and re-sorts the tree with
 * a TreeNodeComparer built from that comparer. Clicking a button that is already checked does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class SortingButtonManager
    {
        private List<ToolStripButton> Buttons;
        private TreeView m_DataTreeView;

        public SortingButtonManager(TreeView DTV)
        {
            this.Buttons = new List<ToolStripButton>();
            this.m_DataTreeView = DTV;
        }

        public void Add(ToolStripButton Button, IComparer<IFilterTreeNode> comparer)
        {
            // Tag must keep holding the comparer, because it is cast back when sorting.
            Button.Tag = comparer;
            this.Buttons.Add(Button);
            // Automatic toggling is off so only Button_Clicked changes the checked state, and a
            // checked button cannot be unchecked by clicking it.
            Button.CheckOnClick = false;
            Button.Click += new EventHandler(this.Button_Clicked);
            // A button that is already checked when added takes over at once: it sorts the tree
            // and unchecks the buttons added before it.
            this.StartButtonSortingIfCheckedAndUncheckAllOtherButtons(Button);
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            ToolStripButton Button = (ToolStripButton)sender;
            if (!Button.Checked)
            {
                Button.Checked = true;
                this.StartButtonSortingIfCheckedAndUncheckAllOtherButtons(Button);
            }
        }

        private void StartButtonSortingIfCheckedAndUncheckAllOtherButtons(ToolStripButton Button)
        {
            if (Button.Checked)
            {
                this.UncheckAllSortingButtonsWithout(Button);
                // Redraw is suspended while the sorter is replaced and the tree sorted, then
                // resumed.
                this.m_DataTreeView.BeginUpdate();
                this.m_DataTreeView.TreeViewNodeSorter = new TreeNodeComparer((IComparer<IFilterTreeNode>)Button.Tag);
                this.m_DataTreeView.Sort();
                this.m_DataTreeView.EndUpdate();
            }

        }

        private void UncheckAllSortingButtonsWithout(ToolStripButton CurrentButton)
        {
            foreach (ToolStripButton Button in this.Buttons)
            {
                if (Button != CurrentButton)
                    Button.Checked = false;
            }
        }

    }

}
