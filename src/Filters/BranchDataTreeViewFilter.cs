/*
 * Filters tree nodes down to one branch. Cluster nodes never pass, and nodes of the root's own
 * type pass only if they are the root itself. Any other node passes when the root is the node
 * itself or one of its ancestors.
 */
using System;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Channel;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Cluster;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Filters
{
  internal class BranchDataTreeViewFilter : ITreeViewFilter
  {
    #region constructor
    public BranchDataTreeViewFilter(IFilterTreeNode branchRoot)
    {

      if (branchRoot == null)
        throw new ArgumentNullException("BranchRoot");
      BranchRoot = branchRoot;
    }

    #endregion

    #region properties
    IFilterTreeNode BranchRoot { get; set; }
    #endregion

    #region methods
    private bool IsInBranch(IFilterTreeNode Element)
    {
      // Walks up the Parent chain. The root check comes before the null check, so reaching the top
      // without meeting the root returns false.
      if (Element == BranchRoot)
        return true;
      if (Element == null)
        return false;
      return IsInBranch(Element.Parent);

    }
    #endregion

    #region ITreeViewFilter Members

    public bool isTrue(IFilterTreeNode EHandler, out bool checkChildrenIfFalse)
    {
      checkChildrenIfFalse = true;
      if (EHandler is ClusterHandler)
        return false;
      if (EHandler.GetType() == BranchRoot.GetType())
      {
        // Nodes of the root's type are not descended into, so other branches at that level are
        // skipped entirely.
        checkChildrenIfFalse = false;
        return EHandler == BranchRoot;
      }
      return IsInBranch(EHandler);
    }

    #endregion
  }
}
