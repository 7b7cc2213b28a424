/*
 * Drives a tree view's context menu and fills a property grid from the current tree selection.
 * When the menu opens, the selected nodes are checked: if all share one expansion state and none
 * is a cluster, the menu is rebuilt with one item that collapses or expands them all; otherwise
 * opening is cancelled. Two static tables, filled once in the static constructor, map each of
 * those two states to its node action and menu text. A message provider holding an initially empty
 * list reports zero counts and ignores event subscriptions.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using System.ComponentModel;

namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    class TreeNodeExpansionHelper
    {
        /// <summary>
        /// Only AllExpanded and AllCollapsed have entries, so looking up BothOrNothing would throw;
        /// the opening handler cancels before any lookup in that case.
        /// </summary>
        private static IDictionary<ExpansionState, Action<TreeNode>> actions;
        private static IDictionary<ExpansionState, string> texts;

        static TreeNodeExpansionHelper()
        {
            actions = new Dictionary<ExpansionState, Action<TreeNode>>();
            // Collapse(false) also collapses the child nodes, so an expanded selection folds up
            // completely, mirroring ExpandAll below.
            actions[ExpansionState.AllExpanded] = delegate (TreeNode treeNode) { treeNode.Collapse(false); };
            actions[ExpansionState.AllCollapsed] = delegate (TreeNode treeNode) { treeNode.ExpandAll(); };

            texts = new Dictionary<ExpansionState, string>();
            texts[ExpansionState.AllExpanded] = "Collapse All";
            texts[ExpansionState.AllCollapsed] = "Expand All";
        }

        /// <summary>
        /// Handles the menu's Opening event and expects the sender to be a ContextMenuStrip whose
        /// SourceControl is a MultiSelectionTreeView; any other sender fails on the casts' null
        /// results.
        /// </summary>
        public static void TreeViewContextMenuStripOpening(object sender, CancelEventArgs e)
        {
            var senderControl = sender as ContextMenuStrip;
            var multiTreeView = senderControl.SourceControl as MultiSelectionTreeView;
            ExpansionState expansionState = GetExpansionState(multiTreeView.SelectedNodes);

            if (expansionState == ExpansionState.BothOrNothing)
            {
                e.Cancel = true;
            }
            else
            {
                e.Cancel = false;
                Action<TreeNode> innerAction = actions[expansionState];
                // The closure keeps the action chosen now, so the click applies the state seen
                // when the menu opened, to whatever nodes are selected at click time.
                EventHandler clickAction = delegate (object inSender, EventArgs inE)
                {
                    // Suppresses repainting while many nodes change, then EndUpdate redraws once.
                    multiTreeView.BeginUpdate();
                    foreach (TreeNode treeNode in multiTreeView.SelectedNodes)
                    {
                        innerAction(treeNode);
                    }

                    multiTreeView.EndUpdate();
                };

                // Clearing first rebuilds the menu on every opening, so it always holds exactly
                // one item matching the current state.
                senderControl.Items.Clear();
                senderControl.Items.Add(new ToolStripMenuItem(texts[expansionState], null, clickAction));
            }
        }

        /// <summary>
        /// Example: two expanded nodes give AllExpanded; an expanded then a collapsed node mismatch
        /// on the second pass and give BothOrNothing.
        /// </summary>
        private static ExpansionState GetExpansionState(IEnumerable<TreeNode> treeNodes)
        {
            bool? firstStatus = null;
            foreach (TreeNode treeNode in treeNodes)
            {
                // The first node's state becomes the reference every later node must match.
                if (firstStatus == null)
                {
                    firstStatus = treeNode.IsExpanded;
                }

                if (firstStatus != treeNode.IsExpanded
                    || firstStatus == null
                    || FilterTreeViewHelper.GetElementHandlers(treeNode).First() is BusinessLogic.Cluster.ClusterHandler) // Workaround: There is a problem if a deleted cluster is expanded and selected again. In this case the cluster has the state "expanded" but "IsExpanded" is false.
                {
                    return ExpansionState.BothOrNothing;
                }
            }

            // An empty selection never sets firstStatus, so no menu is offered.
            if(firstStatus == null)
            {
                return ExpansionState.BothOrNothing;
            }

            if((bool)firstStatus)
            {
                return ExpansionState.AllExpanded;
            }

            return ExpansionState.AllCollapsed;
        }

        public static void SetPropertyGridElements(IPropertyGrid propertyGrid, MultiSelectionTreeView treeView,
                                                      Tools.DataManagerTreeNodeTransformer transformer)
        {
            // Nothing happens while the grid is disabled.
            if (propertyGrid.PropertyGrid.Enabled)
            {
                ICollection<IFilterTreeNode> elementHandlers = FilterTreeViewHelper.GetElementHandlers(treeView.SelectedNodes);
                BusinessLogic.ElementParameterProvider[] paramProviders = new BusinessLogic.ElementParameterProvider[elementHandlers.Count];
                int i = 0;
                foreach (BusinessLogic.ElementHandler eh in elementHandlers)
                {
                    BusinessLogic.ElementParameterProvider ep;
                    try
                    {
                        ep = eh.GetParameterProvider();
                        // A single node without a provider clears the grid and abandons the whole
                        // selection.
                        if (ep == null)
                        {
                            propertyGrid.SelectedObject = null;
                            return;
                        }
                        // Routes parameter edits made in the grid back through the transformer.
                        ep.ParameterChangedFunction = transformer.OnParameterChanged;
                        paramProviders[i++] = ep;
                    }
                    catch (Exception)
                    {
                        // The grid keeps its previous selection when a provider cannot be
                        // obtained.
                        return; // no parameters are set
                    }
                }
                // The array has one slot per handler, filled in selection order, so the grid edits
                // all selected elements together.
                propertyGrid.SelectedObjects = paramProviders;
            }
        }
    }

        /// <summary>
        /// This class should be used in the method GetMessageProvider of ILogManagers if no logging is needed but the plugin
        /// should not use an additional class.
        /// </summary>
        internal class NullMessageProvider : IMessageManagerMessageProvider
        {
            /// <summary>
            /// Collection, which is returned in the AllMessages member.
            /// </summary>
            private ICollection<IMessage> m_EmptyMessageCollection;

            /// <summary>
            /// Constructor of the NullMessageProvider.
            /// </summary>
            public NullMessageProvider()
            {
                // Created once per instance and returned by AllMessages.
                m_EmptyMessageCollection = new List<IMessage>();
            }

            /// <summary>
            /// Collection of all messages.
            /// </summary>
            /// <value>Received messages.</value>
            public ICollection<IMessage> AllMessages { get { return m_EmptyMessageCollection; } }

            /// <summary>
            /// Override of interface function.
            /// </summary>
            /// <param name="Priority">Which messages shall be counted</param>
            /// <returns>0</returns>
            public int GetMessagePriorityCount(MessagePriority Priority)
            {
                // Reports zero for every priority.
                return 0;
            }

            /// <summary>
            /// Override of interface function.
            /// </summary>
            public event NewMessageReceived NewMessageReceived
            {
                // Subscribers are discarded, so the event is never raised.
                add { }
                remove { }
            }
            /// <summary>
            /// Number of all messages, which were received.
            /// </summary>
            /// <value>Number of messages.</value>
            public int MessageCount { get { return 0; } }
        }
}
