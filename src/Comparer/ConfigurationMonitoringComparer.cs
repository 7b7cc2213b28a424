/*
 * Orders tree nodes so that, between two HILECUHandler nodes, simulated ones come first; ties and
 * every other pair go to the wrapped comparer.
 */
using System.Collections.Generic;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Comparer
{
    class ConfigurationMonitoringComparer : IComparer<IFilterTreeNode>
    {
        public ConfigurationMonitoringComparer(IComparer<IFilterTreeNode> embeddedComparer)
        {
            EmbeddedComparer = embeddedComparer;
        }

        private IComparer<IFilterTreeNode> EmbeddedComparer { get; set; }

        public int Compare(IFilterTreeNode x, IFilterTreeNode y)
        {
            var lhs = x as HILECUHandler;
            var rhs = y as HILECUHandler;
            if (lhs != null && rhs != null)
            {
                // Operands are swapped for descending order: x simulated and y not gives
                // false.CompareTo(true), which is -1, so x sorts first.
                int CompareResult = rhs.IsSimulated.CompareTo(lhs.IsSimulated);
                if (CompareResult != 0)
                {
                    return CompareResult;
                }
            }
            return EmbeddedComparer.Compare(x, y);
        }
    }
}
