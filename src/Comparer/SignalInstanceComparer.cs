using System.Collections.Generic;
using TorneTec.Hbc.Data;
using System.Linq;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Comparer
{
    using static torneTec.FlexRayMM.GUI.InternalDesign.Tools.GlobalAccessor;
    /// <summary>
    /// Orders configuration signal instances by the switch code of their subframe, then by bit
    /// position; plain frame members get -1 and sort before subframe members.
    /// </summary>
    public class SignalInstanceComparer : IComparer<IObjectBase>
    {
        /// <summary>
        /// Each argument must have at least one referenced control-unit signal instance, otherwise
        /// First throws.
        /// </summary>
        public int Compare(IObjectBase configSignalInstance1, IObjectBase configSignalInstance2)
        {
            var signalInstance1 = GetEcuSignalInstance(configSignalInstance1);
            var signalInstance2 = GetEcuSignalInstance(configSignalInstance2);
            // compare by switch code first
            int codeDiff = GetSwitchCode(signalInstance1) - GetSwitchCode(signalInstance2);
            if (codeDiff != 0)
            {
                // Switch codes are plain ints, so subtraction could overflow only for extreme
                // values.
                return codeDiff;
            }
            // compare by bit position
            return (int)(GetBitPosition(signalInstance1) - GetBitPosition(signalInstance2));
        }

        private static uint GetBitPosition(IObjectBase ecuSignalInstance)
        {
            return ParameterAccess.GetParameter<uint?, uint>(ecuSignalInstance, BDASHelper.KMatrixSignalInstanceIfc.Data.BitPosition);
        }

        private static IObjectBase GetEcuSignalInstance(IObjectBase configSignalInstance)
        {
            return BDASHelper.BusCfgSignalInstanceIfc.Relations.ECUSignalInstanceRef.Children(configSignalInstance).First();
        }

        // Check if this signal instance is part of a frame or a subframe
        // Frame: switchCode = -1
        private static int GetSwitchCode(IObjectBase ecuSignalInstance)
        {
            // a signal can be part of at most one subframe, so we directly load the first one here
            IEnumerable<IObjectBase> subFrames = BDASHelper.KMatrixSignalInstanceIfc.Relations.IsChildOfKMatrixSubFrame.Children(ecuSignalInstance);
            if (subFrames != null && subFrames.Any())
            {
                // subframe: switch code is set
                return ParameterAccess.GetParameter<int?, int>(subFrames.First(), BDASHelper.KMatrixSubFrameIfc.Data.SwitchCode);
            }

            // frame: switch code = -1
            return -1;
        }
    }
}
