/*
 * Static predicates that decide whether a HIL frame or signal handler belongs to a
 * control-generation category and whether that category's TRC generation flag equals the selected
 * argument. Every predicate requires IsInTask first. Send categories also require that the
 * out-port interface can handle the handler's port, and receive categories require the in-port
 * interface. Each predicate reads flags from the handler's parameter provider, which must be a
 * HILFrameParameterProvider or HILSignalInstanceParameterProvider.
 */
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Signal;

namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    internal class FilterCondition
    {
        /// <summary>
        /// Passing selected as false picks the dynamic send frames whose flag is off. For example,
        /// an in-task dynamic frame on an out port with TRCDynamicControlGeneration false returns
        /// true.
        /// </summary>
        public static bool IsDynamicSendFrame(HILFrameHandler hilFrameHandler, bool selected)
        {
            if (hilFrameHandler.IsInTask() && hilFrameHandler.IsDynamic() && 
                Tools.GlobalAccessor.BDASHelper.BusCfgOutPortIfc.CanHandleEntity(hilFrameHandler.HilPort))
            {
                HILFrameParameterProvider paramProv = 
                    (hilFrameHandler.GetParameterProvider()) as HILFrameParameterProvider;
                return paramProv.TRCDynamicControlGeneration == selected;
            }

            return false;
        }

        public static bool IsStaticSendFrame(HILFrameHandler hilFrameHandler, bool selected)
        {
            // Because && short-circuits, the provider is fetched and cast only once the task,
            // static-frame and port checks have passed.
            return ((hilFrameHandler.IsInTask()) && (!hilFrameHandler.IsDynamic()) &&
                    Tools.GlobalAccessor.BDASHelper.BusCfgOutPortIfc.
                        CanHandleEntity(hilFrameHandler.HilPort) &&
                    (((hilFrameHandler.GetParameterProvider()) as HILFrameParameterProvider).
                         TRCStaticControlGeneration == selected));
        }

        public static bool IsRawDataFrame(HILFrameHandler hilFrameHandler, bool selected)
        {
            // Here the provider is fetched before the task check, but its properties are read only
            // when IsInTask is true.
            HILFrameParameterProvider paramProv = 
                (hilFrameHandler.GetParameterProvider()) as HILFrameParameterProvider;
            return ((hilFrameHandler.IsInTask()) && paramProv.RawDataAccess && 
                    (paramProv.TRCRawDataControlGeneration == selected));
        }

        public static bool IsCRCFrame(HILFrameHandler hilFrameHandler, bool selected)
        {
            HILFrameParameterProvider paramProv = 
                (hilFrameHandler.GetParameterProvider()) as HILFrameParameterProvider;
            if (hilFrameHandler.IsInTask()) 
            {
                // Only a frame with a CRC algorithm set counts; a null algorithm returns false
                // whatever selected is.
                if (paramProv.CRCAlgorithm.HasValue)
                {
                    return paramProv.TRCCRCControlGeneration == selected;
                }
            }
            return false;
        }

        public static bool IsUpdateBitFrame(HILFrameHandler hilFrameHandler, bool selected)
        {
            HILFrameParameterProvider paramProv = 
                (hilFrameHandler.GetParameterProvider()) as HILFrameParameterProvider;
            // Needs an update bit on the frame; the port direction is not checked.
            return ((hilFrameHandler.IsInTask()) && paramProv.UpdateBitExist && 
                    (paramProv.TRCUpdateBitControlGeneration == selected));
        }

        public static bool IsReceivingFrame(HILFrameHandler hilFrameHandler, bool selected)
        {
            return hilFrameHandler.IsInTask() && 
                   Tools.GlobalAccessor.BDASHelper.BusCfgInPortIfc.
                       CanHandleEntity(hilFrameHandler.HilPort) && 
                    (((hilFrameHandler.GetParameterProvider()) as HILFrameParameterProvider).
                        TRCReceiveStatusControlGeneration == selected);
        }

        public static bool IsSignal(HILSignalInstanceHandler hilSignalInstanceHandler, bool selected)
        {
            // Any in-task signal qualifies; only its value flag is compared.
            return hilSignalInstanceHandler.IsInTask() && 
                (((hilSignalInstanceHandler.GetParameterProvider()) as 
                    HILSignalInstanceParameterProvider).TRCValueControlGeneration == selected);
        }

        public static bool IsInvalidSupportedSendSignal(HILSignalInstanceHandler hilSignalInstanceHandler,
            bool selected)
        {
            HILSignalInstanceParameterProvider paramProv = 
                (hilSignalInstanceHandler.GetParameterProvider()) as HILSignalInstanceParameterProvider;
            // Requires invalid-value support on the signal before the port and validity flag are
            // checked.
            return hilSignalInstanceHandler.IsInTask() && paramProv.InvalidValueCorrectness &&
                   Tools.GlobalAccessor.BDASHelper.BusCfgOutPortIfc.
                    CanHandleEntity(hilSignalInstanceHandler.HilPort) && 
                   (paramProv.TRCValidityControlGeneration == selected);
        }

        public static bool IsAliveCounterSendSignal(HILSignalInstanceHandler hilSignalInstanceHandler,
            bool selected)
        {
            HILSignalInstanceParameterProvider paramProv = 
                (hilSignalInstanceHandler.GetParameterProvider()) as HILSignalInstanceParameterProvider;
            // A signal counts only if it is sent and used as an alive counter.
            return ((hilSignalInstanceHandler.IsInTask()) && 
                    Tools.GlobalAccessor.BDASHelper.BusCfgOutPortIfc.
                        CanHandleEntity(hilSignalInstanceHandler.HilPort) &&
                            paramProv.UsedForAliveCounter &&
                    (paramProv.TRCAliveCounterControlGeneration == selected));
        }

        public static bool IsReceivingSignal(HILSignalInstanceHandler hilSignalInstanceHandler, bool selected)
        {
            return ((hilSignalInstanceHandler.IsInTask()) && 
                    Tools.GlobalAccessor.BDASHelper.BusCfgInPortIfc.
                        CanHandleEntity(hilSignalInstanceHandler.HilPort) && 
                       (((hilSignalInstanceHandler.GetParameterProvider()) as
                           HILSignalInstanceParameterProvider).TRCRXStatusControlGeneration == selected));
        }
    }
}
