/*
 * Builds a submenu of inner windows: once a form is assigned and raises Load, every InnerWindow
 * found under it gets a checked child item showing its title. Clicking a child hides or reshows
 * that window by collapsing or expanding panels of the SplitContainers that enclose it, and the
 * check mark follows whether a panel actually changed. The search runs only on Load, so windows
 * added to the form afterwards get no item until the items are rebuilt.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using torneTec.FlexRayMM.DataManager.Interfaces;
using torneTec.FlexRayMM.ProjectManager.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class InnerWindowToolStripMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Menu entry bound to one InnerWindow; it starts checked, treating the window as shown.
        /// </summary>
        private class InnerWindowManager : ToolStripMenuItem
        {
            // Window given to the class
            private InnerWindow window;

            /// <summary>
            /// Creates a new instance of <see cref="InnerWindowManager"/> with the specified window
            /// </summary>
            /// <param name="w">Window to manage</param>
            public InnerWindowManager(InnerWindow w) : base(w.Title)
            {
                Checked = true;
                window = w;
            }

            protected override void OnClick(System.EventArgs e)
            {
                base.OnClick(e);

                // A checked item stays checked when no enclosing SplitterPanel could be collapsed,
                // and an unchecked item becomes checked only when some panel was really expanded.
                if (Checked)
                {
                    Checked = !CollapseControl(window);
                }
                else
                {
                    Checked = ExpandControl(window);
                }
            }

            private bool IsCollapsed(SplitterPanel Panel)
            {
                SplitContainer Parent = (SplitContainer)Panel.Parent;

                if (Panel == Parent.Panel1)
                {
                    return Parent.Panel1Collapsed;
                }
                else
                {
                    return Parent.Panel2Collapsed;
                }
            }

            private void Collapse(SplitterPanel Panel, bool collapse)
            {
                SplitContainer Parent = (SplitContainer)Panel.Parent;
                if (Panel == Parent.Panel1)
                {
                    Parent.Panel1Collapsed = collapse;
                }
                else
                {
                    Parent.Panel2Collapsed = collapse;
                }
            }

            private SplitterPanel GetNeighborPanel(SplitterPanel Panel)
            {
                SplitContainer Parent = (SplitContainer)Panel.Parent;

                if (Panel == Parent.Panel1)
                {
                    return Parent.Panel2;
                }
                return Parent.Panel1;   
            }

            /// <summary>
            /// Walks up from c to its nearest SplitterPanel and collapses it; if the neighbor half
            /// is already collapsed, it hides the whole SplitContainer one level further out
            /// instead of collapsing both halves of one split. Example: window in S1.Panel1, S1
            /// inside S0.Panel2; with S1.Panel2 open, S1.Panel1 collapses; with S1.Panel2 already
            /// collapsed, the call repeats for S1 and collapses S0.Panel2. Returns false when no
            /// SplitterPanel encloses c.
            /// </summary>
            private bool CollapseControl(Control c)
            {

                Control ancestor = c.Parent;
                while (ancestor != null)
                {
                    if (ancestor is SplitterPanel)
                    {
                        SplitterPanel Other = GetNeighborPanel((SplitterPanel)ancestor);
                        if (IsCollapsed(Other))
                        {
                            return CollapseControl(ancestor.Parent);
                        }
                        else
                        {
                            Collapse((SplitterPanel)ancestor, true);
                            return true;
                        }
                    }
                    ancestor = ancestor.Parent;
                }

                return false;
            }

            /// <summary>
            /// Undoes CollapseControl from the outside in: outer levels are expanded first, and if
            /// one of them changed, this level's neighbor panel is collapsed so the reopened
            /// container shows only this window's side; if nothing above changed, this panel is
            /// uncollapsed when collapsed. With S0/S1 above: the recursion for S1 reopens
            /// S0.Panel2, then this level collapses S1.Panel2, restoring the earlier layout.
            /// </summary>
            private bool ExpandControl(Control c)
            {
                Control ancestor = c.Parent;
                while (ancestor != null)
                {
                    if (ancestor is SplitterPanel)
                    {
                        // ancestor.Parent is the SplitContainer holding this panel, so the
                        // recursion starts at the next split further out.
                        if (ExpandControl(ancestor.Parent))
                        {
                            SplitterPanel Other = GetNeighborPanel((SplitterPanel)ancestor);
                            Collapse(Other, true);
                            return true;
                        }
                        else if (IsCollapsed((SplitterPanel)ancestor))
                        {
                            Collapse((SplitterPanel)ancestor, false);
                            return true;
                        }

                    }
                    // When neither case applies, the walk goes on to the next SplitterPanel
                    // further out.
                    ancestor = ancestor.Parent;

                }

                return false;
            }
        }

        public Form m_MainForm;

        /// <summary>
        /// Creates a new instance of <see cref="InnerWindowToolStripMenuItem"/>
        /// </summary>
        public InnerWindowToolStripMenuItem()
        {
            m_MainForm = null;
        }

        public Form Form
        {
            get
            {
                return m_MainForm;
            }
            // Each assignment subscribes to the form's Load event, where the submenu is filled;
            // the value must not be null because Load is accessed on it.
            set
            {
                m_MainForm = value;
                m_MainForm.Load += new System.EventHandler(MainForm_Load);
            }
        }

        /// <summary>
        /// Returns all inner windows of the specified root
        /// </summary>
        /// <param name="root">Root to use</param>
        /// <returns>Inner window found</returns>
        public ICollection<ToolStripMenuItem> GetAllInnerWindows(Control root)
        {
            // Items are created fresh and checked, whatever the current collapse state of the
            // windows' panels.
            List<ToolStripMenuItem> RslList = new List<ToolStripMenuItem>();
            InnerWindowManager c; 
            foreach (InnerWindow cChild in FindInnerWindows(root))
            {
                c = new InnerWindowManager(cChild);
                RslList.Add(c);
            }
            return RslList;
        }

        /// <summary>
        /// Returns the inner windows below the specified root
        /// </summary>
        internal static List<InnerWindow> FindInnerWindows(Control root)
        {
            // Depth-first in control-collection order; the search stops at each InnerWindow, so
            // windows nested inside another InnerWindow are not returned. Example: Form >
            // SplitContainer > Panel1 > W1 yields W1 without looking at W1's children.
            List<InnerWindow> RslList = new List<InnerWindow>();
            foreach (Control cChild in root.Controls)
            {
                if (cChild is InnerWindow)
                {
                    RslList.Add((InnerWindow)cChild);
                }
                else
                {
                    RslList.AddRange(FindInnerWindows(cChild));
                }
            }
            return RslList;
        }

        private void CreateMenuItems()
        {
            ICollection<ToolStripMenuItem> mi;

            // Clearing first lets a repeated Load rebuild the submenu without duplicate items.
            DropDownItems.Clear();
            mi = GetAllInnerWindows(m_MainForm);
                foreach (ToolStripMenuItem cToolStripMenuItem in mi)
                {
                    DropDownItems.Add(cToolStripMenuItem);
                }  
        }

        private void MainForm_Load(object sender, System.EventArgs e)
        {
            CreateMenuItems();
        }
    }
}
