/*
 * Wraps another comparer and puts simulated HILECUHandler nodes ahead of non-simulated ones. Any
 * other pair, or two ECUs with equal IsSimulated, falls through to the wrapped comparer.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class ConfigurationMonitoringComparer : IComparer<IFilterTreeNode>
    {
        private IComparer<IFilterTreeNode> embeddedComparer;
        /// <summary>
        /// The wrapped comparer is stored as given; it is called for most pairs, so passing null
        /// makes Compare throw.
        /// </summary>
        public ConfigurationMonitoringComparer(IComparer<IFilterTreeNode> embeddedComparer)
        {
            this.embeddedComparer = embeddedComparer;
        }

        #region IComparer<IFilterTreeNode> Members

        public int Compare(IFilterTreeNode x, IFilterTreeNode y)
        {
            HILECUHandler xEcu = x as HILECUHandler;
            HILECUHandler yEcu = y as HILECUHandler;

            if (xEcu != null && yEcu != null)
            {
                // y and x are swapped so that true sorts first: x simulated and y not gives
                // false.CompareTo(true) = -1, placing x before y.
                int compareValue = yEcu.IsSimulated.CompareTo(xEcu.IsSimulated);
                if (compareValue != 0)
                    return compareValue;
            }
            return this.embeddedComparer.Compare(x, y);
        }

        #endregion

        #region Private methods
        /// <summary>
        /// A frame answers with its own IsIncoming, a frame child asks its owning Frame, and any
        /// other node counts as not incoming.
        /// </summary>
        static private bool IsDirectionIncoming(IFilterTreeNode Handler)
        {
            IFrameHandler FrameHandler = Handler as IFrameHandler;
            if (FrameHandler != null)
                return FrameHandler.IsIncoming();
            else
            {
                IFrameChildHandler FrameChildHandler = Handler as IFrameChildHandler;
                return ((FrameChildHandler != null) && FrameChildHandler.Frame.IsIncoming());
            }
        }
        #endregion
    }


}
