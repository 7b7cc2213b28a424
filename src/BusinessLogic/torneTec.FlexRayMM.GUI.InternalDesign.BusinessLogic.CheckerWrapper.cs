/*
 * Answers whether ECU-side frame and signal-instance handlers can be assigned to a node
 * configuration by asking the node consistency checker with the node id, the element id and the
 * ECU port id. Each question comes in two forms. One takes a mode, where Simulation asks about
 * simulating and any other mode about monitoring, and the other accepts either. Container
 * handlers, and frames with children, pass as soon as one descendant passes. The node id comes
 * from GetdSPACENodeId, and every answer is false while the node data holds no HilSystem element.
 */
using System.Collections.Generic;
using torneTec.FlexRayMM.DataManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.torneTecNodes;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    internal class CheckerWrapper
    {
        private IDataManager dataManager;

        /// <summary>
        /// Cached id of the node the checks run against; GetdSPACENodeId refreshes it when it no
        /// longer exists in the node data.
        /// </summary>
        private string torneTecNodeId;
       
        public CheckerWrapper(IDataManager dataManager)
        {
            this.dataManager = dataManager;
        }
        /// <summary>
        /// Dispatches on handler kind. Any other handler is true if at least one child is, searched
        /// depth-first, and false when it has no children. Example: an ECU handler with frames F1
        /// and F2 is assignable if F2 alone passes.
        /// </summary>
        public bool CanElementHandlerAssignedToConfiguration(IElementHandler elementHandler, ConfigurationMode mode)
        {
            if (elementHandler is FrameHandler)
            {
                return CanFrameHandlerAssignedToConfiguration(elementHandler as FrameHandler, mode);
            }
            else if (elementHandler is SignalInstanceHandler)
            {
                return CanSignalInstanceHandlerAssignedToConfiguration(elementHandler as SignalInstanceHandler, mode);
            }
            else
            {
                foreach (IElementHandler childEH in elementHandler.Children)
                {
                    if (CanElementHandlerAssignedToConfiguration(childEH, mode))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <returns>true, if an element handler can be simulated or monitored.</returns>
        public bool CanElementHandlerAssignedToConfiguration(IElementHandler elementHandler)
        {
            // Uses the same dispatch as the mode-specific overload, but each leaf passes if it can
            // be either simulated or monitored.
            if (elementHandler is FrameHandler)
            {
                return CanFrameHandlerAssignedToConfiguration(elementHandler as FrameHandler);
            }
            else if (elementHandler is SignalInstanceHandler)
            {
                return CanSignalInstanceHandlerAssignedToConfiguration(elementHandler as SignalInstanceHandler);
            }
            else
            {
                foreach (IElementHandler childEH in elementHandler.Children)
                {
                    if (CanElementHandlerAssignedToConfiguration(childEH))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Leaf frames, those with no children, are asked about directly. A frame with children is
        /// never asked about itself and passes only through one of its signal instances. Any mode
        /// other than Simulation is treated as monitoring.
        /// </summary>
        public bool CanFrameHandlerAssignedToConfiguration(FrameHandler frameHandler, ConfigurationMode mode)
        {
            string nodeId = GetdSPACENodeId();
            if (nodeId == null)
            {
                return false;
            }
            if (frameHandler.Children.Count == 0)
            {
                //leaf frame

                if (mode == ConfigurationMode.Simulation)
                {
                    return dataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().CanFrameBeSimulated(nodeId, frameHandler.Element.Id, frameHandler.ECUPort.Id);
                }
                else
                {
                    return dataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().CanFrameBeMonitored(nodeId, frameHandler.Element.Id, frameHandler.ECUPort.Id);
                }
            }
            else
            {
                foreach (SignalInstanceHandler signalInstance in CommandWrapper.GetChildHandlers<SignalInstanceHandler>(frameHandler))
                {
                    if (CanSignalInstanceHandlerAssignedToConfiguration(signalInstance, mode))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// In this either-mode variant, a leaf frame passes if it can be simulated or monitored,
        /// and a frame with children passes if any of its signal instances can be.
        /// </summary>
        public bool CanFrameHandlerAssignedToConfiguration(FrameHandler frameHandler)
        {
            string nodeId = GetdSPACENodeId();
            if (nodeId == null)
            {
                return false;
            }
            if (frameHandler.Children.Count == 0)
            {
                return dataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().CanFrameBeSimulated(nodeId, frameHandler.Element.Id, frameHandler.ECUPort.Id) ||
                       dataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().CanFrameBeMonitored(nodeId, frameHandler.Element.Id, frameHandler.ECUPort.Id);
            }
            else
            {
                foreach (SignalInstanceHandler signalInstance in CommandWrapper.GetChildHandlers<SignalInstanceHandler>(frameHandler))
                {
                    if (CanSignalInstanceHandlerAssignedToConfiguration(signalInstance))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// The port id comes from the ECU port of the signal's frame.
        /// </summary>
        public bool CanSignalInstanceHandlerAssignedToConfiguration(SignalInstanceHandler signalInstanceHandler, ConfigurationMode mode)
        {
            string nodeId = GetdSPACENodeId();
            if (nodeId == null)
            {
                return false;
            }
            if (mode == ConfigurationMode.Simulation)
            {
                return dataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().CanSignalBeSimulated(nodeId, signalInstanceHandler.Element.Id, signalInstanceHandler.Frame.ECUPort.Id);
            }
            else
            {
                return dataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().CanSignalBeMonitored(nodeId, signalInstanceHandler.Element.Id, signalInstanceHandler.Frame.ECUPort.Id);
            }
        }
       /// <summary>
       /// In this either-mode variant, simulation is asked first and monitoring only if simulation
       /// fails.
       /// </summary>
       public bool CanSignalInstanceHandlerAssignedToConfiguration(SignalInstanceHandler signalInstanceHandler)
       {
            string nodeId = GetdSPACENodeId();
            if (nodeId == null)
            {
                return false;
            }
            return dataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().CanSignalBeSimulated(nodeId, signalInstanceHandler.Element.Id, signalInstanceHandler.Frame.ECUPort.Id) ||
                   dataManager.GetdSPACENodeManager().GetdSPACENodeConsistencyChecker().CanSignalBeMonitored(nodeId, signalInstanceHandler.Element.Id, signalInstanceHandler.Frame.ECUPort.Id);
        } 

        /// <summary>
        /// Reuses the cached id while the node data still contains it. Otherwise it takes the first
        /// HilSystem element, caches its id and returns it. It returns null when there is none,
        /// which makes every check above return false, and the old cached id is checked again on
        /// the next call.
        /// </summary>
        string GetdSPACENodeId()
        {
            IDataStructure torneTecNodes = dataManager.GetdSPACENodeData();
            if (torneTecNodeId != null && torneTecNodes.ContainsElement(torneTecNodeId)) 
            {
                return torneTecNodeId;
            }
            
            IList<IElement> torneTecNodeList = torneTecNodes.GetElements(EElementType.HilSystem);
                                                                                                                          
            if (torneTecNodeList != null && torneTecNodeList.Count > 0)
            {
                torneTecNodeId = torneTecNodeList[0].Id;
                return torneTecNodeId;
            }
            else
            {
                return null;
            }
        }
    }
}
