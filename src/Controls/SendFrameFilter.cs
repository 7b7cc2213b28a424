/*
 * Incoming frames are rejected together with their whole subtree, while any other rejected node
 * leaves checkChildrenIfFalse true so the search can find outgoing frames beneath it.
 */
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    /// <summary>
    /// Passes outgoing IFrameHandlers and all IFrameChildHandlers.
    /// </summary>
    internal class SendFrameFilter : ITreeViewFilter
    {
        #region ITreeViewFilter Members

        public bool isTrue(IFilterTreeNode EHandler, out bool checkChildrenIfFalse)
        {
            checkChildrenIfFalse = true;
            // A node that is both a frame and a frame child is judged as a frame.
            if (EHandler is IFrameHandler)
            {
                if (((IFrameHandler)EHandler).IsIncoming() == false)
                    return true;
                else
                {
                    checkChildrenIfFalse = false;
                    return false;
                }
            }
            else if (EHandler is IFrameChildHandler)
                return true;
            else
                return false;
        }

        #endregion
    }
}
