/*
 * Decides, for the first ECU instance in a node's data structure, whether a frame or signal
 * instance is already part of its configuration and whether it could be added. Membership means
 * the node holds an element with the same Id, and one of that element's simulated or monitored HIL
 * port parents points at the same ECU port. Whether something can be added is answered by the
 * consistency checker, using a node id that is looked up once and cached.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    using System;

    using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
    using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

        class   FrameSignalChecker
        {
            private IdSPACENodeConsistencyChecker     consistencyChecker;

            private IDataStructure                    torneTecNodeData;
            /// <summary>
            /// Cached node id, filled lazily by the node-id lookup at the end of the class; null
            /// until an ECU instance has been found.
            /// </summary>
            private string                            torneTecNodeId;


            public FrameSignalChecker(IDataStructure torneTecNodeData,
                                      IdSPACENodeConsistencyChecker consistencyChecker)
            {
                this.torneTecNodeData = torneTecNodeData;
                this.consistencyChecker = consistencyChecker;
            }

            public bool IsSignalInstanceInConfiguration(SignalInstanceHandler signalInstanceHandler)
            {
                return IsFrameOrSignalInstanceInConfiguration(signalInstanceHandler.Frame.ECUPort,
                                                              signalInstanceHandler.SignalInstance);
            }

            public bool IsFrameInConfiguration(FrameHandler frameHandler)
            {
                return IsFrameOrSignalInstanceInConfiguration(frameHandler.ECUPort,
                                                              frameHandler.Frame);
            }

            /// <summary>
            /// Example: a frame on ECU port "P1" counts as configured when the node holds an
            /// element with the frame's Id whose simulated or monitored port parent has ECUPortId
            /// "P1". Simulated parents are checked before monitored ones.
            /// </summary>
            private bool IsFrameOrSignalInstanceInConfiguration(IElement ecuPortElement, IElement ecuPortChildElement)
            {
                if (torneTecNodeData.ContainsElement(ecuPortChildElement.Id))
                {
                    var torneTecFrame = torneTecNodeData.GetElement(ecuPortChildElement.Id);

                    if (IsOneHilPortConnectedWithEcuPort(ecuPortElement.Id,
                                                         torneTecFrame
                                                             .GetParents(EElementType.FRHILSimulatedECUPortInstance)))
                    {
                        return true;
                    }
                    if (IsOneHilPortConnectedWithEcuPort(ecuPortElement.Id,
                                                         torneTecFrame.GetParents(
                                                             EElementType.FRHILMonitoredECUPortInstance)))
                    {
                        return true;
                    }
                }
                return false;
            }

            private static bool IsOneHilPortConnectedWithEcuPort(string ecuPortId, System.Collections.Generic.IEnumerable<IElement> hilPorts)
            {
                foreach (var hilPort in hilPorts)
                {
                    // A missing or non-string ECUPortId parameter compares unequal, so such a port
                    // never matches.
                    if (ecuPortId.Equals(hilPort.GetParameter("ECUPortId").Value as string))
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Returns false when the node has no ECU instance. A frame without children is checked
            /// directly as simulatable or monitorable. A frame with children is assignable as soon
            /// as one child signal instance is. Children that are not signal instance handlers are
            /// ignored, so a frame that has only such children yields false.
            /// </summary>
            public bool CanFrameHandlerAssignedToConfiguration(FrameHandler frameHandler)
            {
                var torneTecNodeId = GetdSPACENodeId();
                if (torneTecNodeId == null)
                {
                    return false;
                }
                if (frameHandler.Children.Count == 0)
                {
                    return (consistencyChecker.CanFrameBeSimulated(torneTecNodeId, frameHandler.Frame.Id, frameHandler.ECUPort.Id)
                            || consistencyChecker.CanFrameBeMonitored(torneTecNodeId, frameHandler.Frame.Id, frameHandler.ECUPort.Id));
                }

                var signalInstanceHandlers = DataManagerTreeNodeTransformer.GetChildHandlers<SignalInstanceHandler>(frameHandler);
                foreach (var signalInstanceHandler in signalInstanceHandlers)
                {
                    if (CanSignalInstanceHandlerAssignedToConfiguration(signalInstanceHandler))
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Assignable means the checker allows the signal instance on its frame's ECU port
            /// either as simulated or as monitored.
            /// </summary>
            public bool CanSignalInstanceHandlerAssignedToConfiguration(SignalInstanceHandler signalInstanceHandler)
            {
                var torneTecNodeId = GetdSPACENodeId();
                if (torneTecNodeId == null)
                {
                    return false;
                }

                return (consistencyChecker.CanSignalBeSimulated(torneTecNodeId,
                                                                signalInstanceHandler.SignalInstance.Id,
                                                                signalInstanceHandler.Frame.ECUPort.Id)
                        || consistencyChecker.CanSignalBeMonitored(torneTecNodeId,
                                                                   signalInstanceHandler.SignalInstance.Id,
                                                                   signalInstanceHandler.Frame.ECUPort.Id));
            }

            /// <summary>
            /// Reuses the cached id only while the node data still contains it; otherwise it takes
            /// the first FREcuInstance and caches its id. It returns null when there is no ECU
            /// instance, and callers treat that as not assignable.
            /// </summary>
            private string GetdSPACENodeId()
            {
                if (torneTecNodeId != null)
                {
                    if(torneTecNodeData.ContainsElement(torneTecNodeId))
                    {
                        return torneTecNodeId;
                    }
                }

                var listofElements = torneTecNodeData.GetElements(EElementType.FREcuInstance);
                if ( listofElements !=null   &&  listofElements.Count>0)
                {
                    torneTecNodeId = listofElements[0].Id;
                    return torneTecNodeId;
                }
                return null;
            }
        }
}
