/*
 * Extends TreeView with multi-selection: selected nodes are kept in a MultiSelectCollection and
 * marked by their colors, and the tree's handlers treat a node as selected whenever its BackColor
 * is not Color.Empty. Mouse and key handlers only record a SelectionState from the held modifier
 * keys and, for clicks, assign SelectedNode; the BeforeSelect override that this raises applies
 * the state (replace, toggle or range) and resets it to Single. Drags report the whole selection,
 * and optional drop events hand the node under the cursor to listeners.
 */
#region Usings

using System.ComponentModel;
using System.Windows.Forms;
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Collections;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;

#endregion

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class MultiSelectionTreeView : TreeView
    {
        /// <summary>
        /// Ordered list of selected nodes plus the anchor for Shift ranges, which is the node added
        /// last. Nodes are recolored as they enter or leave, and the owning tree's focus switches
        /// them between active and inactive highlight colors.
        /// </summary>
        private class MultiSelectCollection : ICollection<TreeNode>
        {
            private List<TreeNode> List;
            private TreeNode ShiftStartTreeNode;
            private TreeView Parent;
          
            public MultiSelectCollection(TreeView Parent)
            {
                List = new List<TreeNode>();
                this.Parent = Parent;
                ShiftStartTreeNode = null;
                // Subscribing to Enter and Leave here keeps the highlight in step with focus for
                // as long as the tree lives.
                Parent.Enter += delegate(object sender, EventArgs e)
                {
                    Activate();
                };
                Parent.Leave += delegate(object sender, EventArgs e)
                {
                    Deactivate();
                };
            }

            #region ICollection<TreeNode> Members

            public TreeNode this[int index]
            {
                get
                {
                    return List[index];
                }
            }

            /// <summary>
            /// Null is ignored, and the node becomes the new Shift anchor; no duplicate check is
            /// made, so callers test the node's color before adding.
            /// </summary>
            public void Add(TreeNode item)
            {
                if (item != null)
                {
                    MakeBlue(item);
                    List.Add(item);
                    ShiftStartTreeNode = item;
                }
            }

            public void Clear()
            {
                foreach (TreeNode tn in List)
                {
                    MakeWhite(tn);
                }
                List.Clear();
                ShiftStartTreeNode = null;
            }

            public bool Contains(TreeNode item)
            {
                return List.Contains(item);
            }

            public void CopyTo(TreeNode[] array, int arrayIndex)
            {
                List.CopyTo(array, arrayIndex);
            }

            public int Count
            {
                get 
                {
                    return List.Count;
                }
            }

            public bool IsReadOnly
            {
                get 
                {
                    return false;
                }
            }

            /// <summary>
            /// Dropping the anchor together with its node makes the next Shift range start at the
            /// first root node.
            /// </summary>
            public bool Remove(TreeNode item)
            {
                if (item != null)
                {
                    MakeWhite(item);
                    if (ShiftStartTreeNode == item)
                    {
                        ShiftStartTreeNode = null;
                    }
                    return List.Remove(item);
                }
                return false;
            }

            #endregion

            #region IEnumerable<TreeNode> Members

            public IEnumerator<TreeNode> GetEnumerator()
            {
                return List.GetEnumerator();
            }

            #endregion

            #region IEnumerable Members

            IEnumerator IEnumerable.GetEnumerator()
            {
                return List.GetEnumerator();
            }

            #endregion

            private void MakeBlue(TreeNode Node)
            {
                if (Node != null)
                {
                    Node.BackColor = SystemColors.Highlight;
                    Node.ForeColor = SystemColors.HighlightText;
                }
            }

            private void MakeWhite(TreeNode Node)
            {
                if (Node != null)
                {
                    Node.BackColor = Color.Empty;
                    Node.ForeColor = Color.Empty;
                }
            }

            /// <summary>
            /// Replaces the selection with every visible node from the anchor to item in display
            /// order, in either direction; the anchor is left unchanged because nodes go into the
            /// list directly, so repeated Shift selections pivot on the same node. Example: roots A
            /// (expanded, children A1, A2) and B, anchor A1, item B: Compare gives -1, the walk
            /// adds A1 and A2, climbs to A's next sibling B, where Compare is 0, and B is added
            /// after the loop.
            /// </summary>
            public void ClearAllAndAddShift(TreeNode item)
            {
              
                foreach (TreeNode tn in List)
                {
                    MakeWhite(tn);
                }
                List.Clear();

                if (ShiftStartTreeNode == null)
                {
                    ShiftStartTreeNode = Parent.Nodes[0];
                }

                TreeNode StartTreeNode, EndNode;
                int shiftResult = Compare(ShiftStartTreeNode, item);

                if (shiftResult < 0)
                {
                    StartTreeNode = ShiftStartTreeNode;
                    EndNode = item;
                }
                else
                {
                    StartTreeNode = item;
                    EndNode = ShiftStartTreeNode;
                }

                List.Clear();
                // The loop stops before EndNode, which is added afterwards, so both ends are
                // included and a range of one node holds it once.
                for (TreeNode Node = StartTreeNode; Node != null && Compare(Node, EndNode) < 0; Node = GetNextOpenNode(Node, true))
                {
                    List.Add(Node);
                    MakeBlue(Node);
                }
                List.Add(EndNode);
                MakeBlue(EndNode);
            }

            /// <summary>
            /// Removes entries that no longer belong to this tree, such as nodes taken out of it,
            /// and forgets such an anchor; removed nodes keep their colors.
            /// </summary>
            public void CheckAllAndRefresh()
            {
                int i = 0;

                while (i < List.Count)
                {
                    if (List[i].TreeView == Parent)
                    {
                        i++;
                    }
                    else
                    {
                        List.RemoveAt(i);
                    }
                }

                if ((ShiftStartTreeNode != null) &&
                    (ShiftStartTreeNode.TreeView != Parent))
                {
                    ShiftStartTreeNode = null;
                }
            }

            private void Activate()
            {
                foreach(TreeNode cNode in List)
                {
                  
                        cNode.ForeColor = SystemColors.HighlightText;
                        cNode.BackColor = SystemColors.Highlight;
                }
            }

            /// <summary>
            /// Both branches leave a non-empty BackColor, so unfocused selected nodes still pass
            /// the outer class's color test for selected nodes.
            /// </summary>
            private void Deactivate()
            {
                if (Parent.HideSelection == true)
                {
                    foreach (TreeNode cNode in List)
                    {                                                
                            cNode.ForeColor = Color.Empty;
                            cNode.BackColor = Parent.BackColor;
                    }
                }
                else
                {
                    foreach (TreeNode cNode in List)
                    {                     
                            cNode.ForeColor = Color.Empty;
                            cNode.BackColor = SystemColors.InactiveBorder;
                    }
                }
            }

            /// <summary>
            /// Next visible node in display order: first child of an expanded node, else next
            /// sibling, else the parent's next sibling; the climb passes false so it does not step
            /// back into the subtree just finished. Returns null after the last visible node.
            /// </summary>
            private TreeNode GetNextOpenNode(TreeNode Node, bool WithChildren)
            {
                if (WithChildren && (Node.Nodes.Count > 0) && Node.IsExpanded)
                {
                    return Node.Nodes[0];
                }
                else if (Node.NextNode != null)
                {
                    return Node.NextNode;
                }
                else if (Node.Parent != null)
                {
                    return GetNextOpenNode(Node.Parent, false);
                }
                return null;
            }

            /// <summary>
            /// Orders two nodes by display position; only the sign matters: negative when A comes
            /// first, 0 for the same node. The deeper node is lifted through Parent to the other's
            /// level, and an ancestor precedes its descendants, hence -1 or 1 when the lifted node
            /// equals the other. Example: A1 under root A (index 0), B at index 1: Compare(A1, B)
            /// becomes Compare(A, B) = 0 - 1 = -1.
            /// </summary>
            private int Compare(TreeNode A, TreeNode B)
            {
                if (A.Level == B.Level)
                {
                    if (A.Parent == B.Parent)
                    {
                        return A.Index - B.Index;
                    }
                    else
                    {
                        return Compare(A.Parent, B.Parent);
                    }
                }
                else if (A.Level < B.Level)
                {
                    int shiftResult = Compare(A, B.Parent);
                    if (shiftResult == 0)
                    {
                        return -1;
                    }
                    return shiftResult;
                }
                else
                {
                    int shiftResult = Compare(A.Parent, B);
                    if (shiftResult == 0)
                    {
                        return 1;
                    }
                    return shiftResult;
                }
            }
        }

        /// <summary>
        /// Mode for the next selection. The Immediately variants are set just before code assigns
        /// SelectedNode; that assignment raises BeforeSelect with TreeViewAction.Unknown, which
        /// would otherwise force Single, so they survive exactly one such event by stepping down to
        /// MultiCntr or MultiShift.
        /// </summary>
        private enum SelectionState
        {
            Single,
            MultiCntr,
            MultiCntrImmediately,
            MultiShift,
            MultiShiftImmediately
        }

        private MultiSelectCollection m_MS;
        private SelectionState Mode;
       
        public MultiSelectionTreeView()
        {
            m_MS = new MultiSelectCollection(this);
            Mode = SelectionState.Single;
        }

        protected virtual void OnItemsDrag(MultiItemDragEventArgs e)
        {
            EventHandler<MultiItemDragEventArgs> handler = ItemsDrag;

            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// The selection is copied into a new list, so drag handlers get a snapshot that later
        /// selection changes leave alone.
        /// </summary>
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);

            ICollection<TreeNode> MultiDragNodes = new List<TreeNode>(m_MS);
            OnItemsDrag(new MultiItemDragEventArgs(e.Button, (TreeNode)e.Item, MultiDragNodes));
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);

            if (Mode == SelectionState.MultiCntrImmediately)
            {
                Mode = SelectionState.MultiCntr;
            }
            else
                if (Mode == SelectionState.MultiShiftImmediately)
                {
                    Mode = SelectionState.MultiShift;
                }
                else if ((e.Action == TreeViewAction.Collapse) || (e.Action == TreeViewAction.Expand) ||
                        (e.Action == TreeViewAction.Unknown))
                {
                    Mode = SelectionState.Single;
                }

            // Single replaces the whole selection with this node.
            if (Mode == SelectionState.Single)
            {
                m_MS.Clear();
                m_MS.Add(e.Node);
            }
            else if (Mode == SelectionState.MultiCntr)
            {
                // An empty BackColor means not selected, so the node is added; otherwise it is
                // deselected, the native selection is cancelled so it is not highlighted again,
                // and AfterSelect is raised with a null node so listeners re-read SelectedNodes.
                if (e.Node.BackColor == Color.Empty)
                {
                    m_MS.Add(e.Node);
                }
                else
                {
                    m_MS.Remove(e.Node);
                    e.Cancel = true;
                    OnAfterSelect(new TreeViewEventArgs(null));
                }
            }
            else if (Mode == SelectionState.MultiShift)
            {
                m_MS.ClearAllAndAddShift(e.Node);
            }
            // The mode applies to this one selection only.
            Mode = SelectionState.Single;
        }

        private TreeNode GetClickedNode(Point p)
        {
            // A node is returned only for hits on its label, image, indent or the space right of
            // the label; hits elsewhere, such as the plus/minus button, return null, so expanding
            // or collapsing leaves the selection as it is.
            TreeViewHitTestInfo HitTestInfo = HitTest(p);

            if ((HitTestInfo.Location & TreeViewHitTestLocations.Label) == TreeViewHitTestLocations.Label ||
                (HitTestInfo.Location & TreeViewHitTestLocations.Image) == TreeViewHitTestLocations.Image ||
                (HitTestInfo.Location & TreeViewHitTestLocations.Indent) == TreeViewHitTestLocations.Indent ||
                (HitTestInfo.Location & TreeViewHitTestLocations.RightOfLabel) == TreeViewHitTestLocations.RightOfLabel)
            {
                return HitTestInfo.Node;
            }
            return null;
        }

        /// <summary>
        /// Exactly Shift makes the next keyboard selection a range; Control alone keeps the current
        /// mode, and any other combination resets it to Single.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (Control.ModifierKeys == Keys.Shift)
            {
                Mode = SelectionState.MultiShift;
            }
            else 
                if (Control.ModifierKeys != Keys.Control) 
                {
                    Mode = SelectionState.Single;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            TreeNode Node = GetClickedNode(e.Location);

            if (Node == null)
            {
                return;
            }

            // Control on an unselected node adds it through the Immediately state; on a selected
            // node it sets MultiCntr and clears SelectedNode, so a following BeforeSelect in that
            // mode toggles its node out.
            if (Control.ModifierKeys == Keys.Control)
            {
                if (Node.BackColor == Color.Empty)
                {
                    Mode = SelectionState.MultiCntrImmediately;
                    SelectedNode = Node;
                }
                else
                {
                    Mode = SelectionState.MultiCntr;
                    SelectedNode = null;
                }
            }
            else if (Control.ModifierKeys == Keys.Shift)
            {
                Mode = SelectionState.MultiShiftImmediately;
                SelectedNode = Node;
            }
            else
            {
                Mode = SelectionState.Single;
                if (Node.BackColor == Color.Empty)
                {
                    SelectedNode = Node;
                }
                else
                {
                    SelectedNode = null;
                }
            }
        }

        [Browsable(false)]
        public ICollection<TreeNode> SelectedNodes
        {
            get
            {
                if (Nodes.Count == 0 && m_MS.Count > 0)
                {
                    m_MS.Clear();
                }
                else
                {
                    m_MS.CheckAllAndRefresh();
                }
                return m_MS;
            }
        }

        public event EventHandler<MultiItemDragEventArgs> ItemsDrag;

        /// <summary>
        /// When set, dragging over and dropping on a node raise SelectedDragOver and
        /// SelectedDragDrop with that node.
        /// </summary>
        [DefaultValue(false)]
        public bool SelectedDragging { get; set; }

        public event EventHandler<SelectedDragEventArgs> SelectedDragOver;

        public event EventHandler<SelectedDragEventArgs> SelectedDragDrop;

        /// <summary>
        /// The effect defaults to None, so a drop is refused over empty space or when no
        /// SelectedDragOver handler is attached; otherwise the handler's Effect is used.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            if (SelectedDragging)
            {
                e.Effect = DragDropEffects.None;
                // The event's X and Y are screen coordinates, hence PointToClient before the node
                // lookup.
                TreeNode node = GetNodeAt(PointToClient(new Point(e.X, e.Y)));
                if (node != null && SelectedDragOver != null)
                {
                    SelectedDragEventArgs args = new SelectedDragEventArgs(e, node);
                    SelectedDragOver(this, args);
                    e.Effect = args.Effect;
                }
            }
        }

        /// <summary>
        /// Same node lookup as OnDragOver; the drop is passed on only when it lands on a node and a
        /// SelectedDragDrop handler is attached.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            if (SelectedDragging)
            {
                TreeNode node = GetNodeAt(PointToClient(new Point(e.X, e.Y)));
                if (node != null && SelectedDragDrop != null)
                {
                    SelectedDragEventArgs args = new SelectedDragEventArgs(e, node);
                    SelectedDragDrop(this, args);
                    e.Effect = args.Effect;
                }
            }
        }
    }
}
