/*
 * Answers the handler tree's questions about the bus configuration: whether a frame or signal
 * handler can be assigned to it, whether HIL elements can be copied or inserted into a task,
 * whether an element is already connected, and which task names are still free. Data is read
 * through GlobalAccessor.BDASHelper from two models: the K-matrix side, where ids come from
 * KMatrixIdAccessor, and the bus-configuration side, where ids come from BusCfgIdAccessor or short
 * names. Assignability and task-compatibility checks turn handlers into ids and pass them to the
 * consistency checker given to the constructor. Tree queries recurse over
 * IFilterTreeNode.Children, and most of them return as soon as one element qualifies. Automatic
 * mode accepts an element that can be either simulated or monitored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TorneTec.Hbc.Data;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Signal;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Tools
{
    /// <summary>
    /// The instance methods rely on the consistency checker from the constructor; GetChildHandlers
    /// is static and needs no instance.
    /// </summary>
    public class HandlerAccess
    {

        /// <summary>
        /// The checker is stored without a null check, so a null checker surfaces only when a
        /// method that consults it runs.
        /// </summary>
        public HandlerAccess(IdSPACENodeConsistencyChecker consistencyChecker)
        {
            ConsistencyChecker = consistencyChecker;
        }

        private IdSPACENodeConsistencyChecker ConsistencyChecker { get; set; }

        /// <summary>
        /// Only the first top node of the K-matrix root and its first cluster are examined; the
        /// value is true when that cluster has more than one channel. It is recomputed on every
        /// read.
        /// </summary>
        private bool IsDoubleChannel
        {
            get
            {
                var result = false; 
                var data = GlobalAccessor.BDASHelper.KMatrixRoot.Relations.IsParentOfKMatrixCluster.Children(GlobalAccessor.BDASHelper.KMatrixRoot.TopNodes.First());

                if(data != null && data.Any())
                {
                    return GlobalAccessor.BDASHelper.KMatrixClusterIfc.Relations.IsParentOfKMatrixChannel.Children(data.First()).Count() > 1;
                }

                return result;
            }
        }


        /// <summary>
        /// Gets only the child handlers where the given type is the child handler itself.
        /// </summary>
        /// <typeparam name="T">The type of the handler.</typeparam>
        /// <param name="EHandler">E handler.</param>
        /// <returns>Returns a list of collected handler.</returns>
        /// <example>
        /// The GetChildHandlers{FrameHandler} method collects all FrameHandlers under the given handler,
        /// for example the RootElementHandler. The FrameHandlers under the collected FrameHandlers are
        /// not included into the result. 
        /// </example>
        public static IList<T> GetChildHandlers<T>(IFilterTreeNode EHandler) where T : class, IFilterTreeNode
        {
            // A node that is a T is returned alone and its subtree is not searched. Any other node
            // returns its children's results joined in child order, so a leaf that is not a T
            // yields an empty list.
            var lst = new List<T>();
            var t = EHandler as T;
            if (t != null)
            {
                lst.Add(t);
            }
            else
            {
                foreach (var childhandler in EHandler.Children)
                {
                    lst.AddRange(GetChildHandlers<T>(childhandler));
                }
            }
            return lst;
        }

        /// <summary>
        /// Determines whether the specified signalInstanceHandler can be assigned to configuration.
        /// </summary>
        /// <param name="signalInstanceHandler">The signal instance handler.</param>
        /// <param name="mode">The current used mode.</param>
        public bool CanSignalInstanceHandlerBeAssignedToConfiguration(ISignalInstanceHandler signalInstanceHandler, EConfigurationMode mode)
        {
            var result = false;

            // Without a node id no check runs and the result stays false.
            var torneTecNodeId = Helper.GetdSPACENodeId();

            if (torneTecNodeId != null)
            {
                var signalInstanceId = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(signalInstanceHandler.SignalInstance);
                // The port id is read through the K-matrix accessor, as in the frame overload.
                var ecuPortId = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(signalInstanceHandler.ParentFrameHandler.ECUPort);
                // A mode value not listed here leaves the result false. In Automatic mode the
                // monitoring check runs only when the simulation check has failed.
                switch (mode)
                {
                    case EConfigurationMode.Monitoring:
                        result = ConsistencyChecker.CanSignalBeMonitored(torneTecNodeId, signalInstanceId, ecuPortId);
                        break;
                    case EConfigurationMode.Simulation:
                        result = ConsistencyChecker.CanSignalBeSimulated(torneTecNodeId, signalInstanceId, ecuPortId);
                        break;
                    case EConfigurationMode.Automatic:
                        result = ConsistencyChecker.CanSignalBeSimulated(torneTecNodeId, signalInstanceId, ecuPortId) 
                            || ConsistencyChecker.CanSignalBeMonitored(torneTecNodeId, signalInstanceId, ecuPortId);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Determines whether the specified frameHandler can be assigned to configuration.
        /// </summary>
        /// <param name="frameHandler">The frame handler.</param>
        /// <param name="mode">The current used mode.</param>
        public bool CanFrameHandlerBeAssignedToConfiguration(IFrameHandler frameHandler, EConfigurationMode mode)
        {
            // The ECU port id is read before the node id is tested, so frameHandler.ECUPort is
            // accessed even when no node id exists.
            var torneTecNodeId = Helper.GetdSPACENodeId();
            var ecuPortId = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(frameHandler.ECUPort);


            if (torneTecNodeId != null)
            {
                // A frame handler without child handlers is checked as a whole frame. A frame with
                // children is instead accepted when one of its signal instances passes.
                if (frameHandler.Children.Count == 0)
                {
                    var frameId = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(frameHandler.Frame);

                    // A mode not matched here leaves the switch and reaches the final return
                    // false.
                    switch(mode)
                    {
                        case EConfigurationMode.Monitoring:
                            return ConsistencyChecker.CanFrameBeMonitored(torneTecNodeId, frameId, ecuPortId);                            
                        case EConfigurationMode.Simulation:
                            return ConsistencyChecker.CanFrameBeSimulated(torneTecNodeId, frameId, ecuPortId);

                        case EConfigurationMode.Automatic:
                            return ConsistencyChecker.CanFrameBeSimulated(torneTecNodeId, frameId, ecuPortId) || ConsistencyChecker.CanFrameBeMonitored(torneTecNodeId, frameId, ecuPortId);
                    }
                    
                }
                else
                {
                    // The loop walks the K-matrix frame's signal instances rather than the
                    // handler's children, and the first one that passes decides. For example, in
                    // Monitoring mode a frame with three signals where only the second can be
                    // monitored returns true after the second.
                    foreach (var signalInstance in GlobalAccessor.BDASHelper.KMatrixFrameIfc.Relations.IsParentOfKMatrixSignalInstance.Children(frameHandler.Frame))
                    {
                        var result = false;
                        var signalInstanceId = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(signalInstance);
                        switch(mode)
                        {
                            case EConfigurationMode.Monitoring:
                                result = ConsistencyChecker.CanSignalBeMonitored(torneTecNodeId, signalInstanceId, ecuPortId);
                                break;
                            case EConfigurationMode.Simulation:
                                 result = ConsistencyChecker.CanSignalBeSimulated(torneTecNodeId, signalInstanceId, ecuPortId);
                                break;
                            case EConfigurationMode.Automatic:
                                result = ConsistencyChecker.CanSignalBeSimulated(torneTecNodeId, signalInstanceId, ecuPortId)
                                    || ConsistencyChecker.CanSignalBeMonitored(torneTecNodeId, signalInstanceId, ecuPortId);
                                break;
                        }
                        
                        if (result)
                        {
                            return true;
                        }
                    }
                }  
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified frameHandler can be assigned to configuration.
        /// </summary>
        /// <param name="frameHandler">The frame handler.</param>
        public bool CanFrameHandlerBeAssignedToConfiguration(IFrameHandler frameHandler)
        {
            // Both parameterless overloads use Automatic mode, so an element counts as assignable
            // if it can be simulated or monitored.
            return this.CanFrameHandlerBeAssignedToConfiguration(frameHandler, EConfigurationMode.Automatic);
        }

        /// <summary>
        /// Determines whether the specified signalInstanceHandler can be assigned to configuration.
        /// </summary>
        /// <param name="signalInstanceHandler">The signal instance handler.</param>
        public bool CanSignalInstanceHandlerBeAssignedToConfiguration(ISignalInstanceHandler signalInstanceHandler)
        {
            return this.CanSignalInstanceHandlerBeAssignedToConfiguration(signalInstanceHandler, EConfigurationMode.Automatic);
        }

        

        /// <summary>
        /// The K-matrix id of the child element is used as the bus-configuration long name. On a
        /// double-channel cluster the channel name is appended, so id "F1" on channel 'A' becomes
        /// "F1A". A frame with that name wins over a signal instance with the same name. If neither
        /// exists, the port list stays empty and the result is false.
        /// </summary>
        public bool IsFrameOrSignalInstanceInConfiguration(IObjectBase ecuPortElement, IObjectBase ecuPortChildElement)
        {
            var ecuPortId = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(ecuPortElement);
            var childElementId = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(ecuPortChildElement);
            string longName;
            
            if (IsDoubleChannel)
            {
                // The port's channel is taken as the first channel the K-matrix port belongs to.
                var channel = GlobalAccessor.BDASHelper.KMatrixAbstractPortIfc.Relations.IsChildOfKMatrixChannel.Children(ecuPortElement).First();
                var channelName = GlobalAccessor.ParameterAccess.GetParameter<char?, char>(channel,
                                                                                     GlobalAccessor.BDASHelper.BusCfgChannelIfc.Data.FlexRayChannelName);

                longName = string.Format("{0}{1}", childElementId, channelName);
            }
            else
            {
                longName = childElementId;

            }
            IEnumerable<IObjectBase> hilPorts = new List<IObjectBase>();
            
            if (GlobalAccessor.BDASHelper.BusCfgFrameIfc.ContainsEntity(longName))
            {
                var frame = GlobalAccessor.BDASHelper.BusCfgFrameIfc.GetEntity(longName);
                hilPorts = GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.IsChildOfBusCfgAbstractPort.Children(frame);
                
            }
            else if (GlobalAccessor.BDASHelper.BusCfgSignalInstanceIfc.ContainsEntity(longName))
            {
                var signalInstance = GlobalAccessor.BDASHelper.BusCfgSignalInstanceIfc.GetEntity(longName);
                hilPorts = GlobalAccessor.BDASHelper.BusCfgSignalInstanceIfc.Relations.IsChildOfBusCfgAbstractPort.Children(signalInstance);
            }

            // The element counts as configured when any of its HIL ports stores the same ECU port
            // id as the K-matrix port.
            if (IsOneHilPortConnectedWithEcuPort(ecuPortId, hilPorts))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when any out port in the bus configuration refers, through its first ECURef child,
        /// to this handler's ECU. The comparison uses == on the two objects.
        /// </summary>
        public bool IsECUSendingFrameInConfiguration(IECUHandler ecuHandler)
        {
            foreach (var outPorts in GlobalAccessor.BDASHelper.BusCfgOutPortIfc.TopNodes)
            {
                if (ecuHandler.Ecu == GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Relations.ECURef.Children(outPorts).First())
                {
                    return true;
                }
            }
            return false;
        }


        public bool CanElementHandlerBeAssignedToConfiguration(IFilterTreeNode elementHandler)
        {
            return this.CanElementHandlerBeAssignedToConfiguration(elementHandler, EConfigurationMode.Automatic);
        }

        /// <summary>
        /// The concrete FrameHandler and SignalInstanceHandler types are dispatched directly. Any
        /// other node is a grouping node that is assignable when at least one descendant is, so a
        /// grouping node without children yields false.
        /// </summary>
        public bool CanElementHandlerBeAssignedToConfiguration(IFilterTreeNode elementHandler, EConfigurationMode mode)
        {
            if(elementHandler is FrameHandler)
            {
                return this.CanFrameHandlerBeAssignedToConfiguration(elementHandler as FrameHandler, mode);
            }
            
            if(elementHandler is SignalInstanceHandler)
            {
                return this.CanSignalInstanceHandlerBeAssignedToConfiguration(elementHandler as SignalInstanceHandler, mode);
            }

            foreach (var child in elementHandler.Children)
            {
                if (this.CanElementHandlerBeAssignedToConfiguration(child, mode))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified element handlers can be copied.
        /// </summary>
        /// <param name="elementHandlers">The element handlers.</param>
        public bool CanOneElementHandlerBeCopied(IEnumerable<IFilterTreeNode> elementHandlers)
        {
            // HIL handlers qualify for copying when they are a frame, subframe or signal instance
            // with some part not yet in a task. Other handlers must be assignable in Automatic
            // mode. The loop visits every handler without stopping early, and an empty sequence
            // yields false.
            var result = false;
            foreach (var elementHandler in elementHandlers)
            {
                if (elementHandler is IHILElementHandler)
                {
                    if (this.IsHILFrameHILSubFrameOrHILSignalInstanceAndNotInTask(elementHandler))
                    {
                        result = true;
                    }
                }
                else if (this.CanElementHandlerBeAssignedToConfiguration(elementHandler))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike the copy check, this uses the caller's mode and returns on the first handler that
        /// can be assigned.
        /// </summary>
        public bool CanOneElementHandlerBeInserted(IEnumerable<IFilterTreeNode> elementHandlers, EConfigurationMode mode)
        {
            foreach (var elementHandler in elementHandlers)
            {
                if (this.CanElementHandlerBeAssignedToConfiguration(elementHandler, mode))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Parents that are not task handlers are skipped. The result is true on the first task and
        /// element pair that can be combined.
        /// </summary>
        public bool CanOneElementHandlerBeInsertedUnderOneParent(IEnumerable<IFilterTreeNode> parents, IEnumerable<IFilterTreeNode> elementHandlers)
        {   
            foreach (var parent in parents)
            {
                var parentHandler = parent as ITaskHandler;
                if (parentHandler != null)
                {
                    foreach (var elementHandler in elementHandlers)
                    {
                        if (this.CanInsertIntoTask(parentHandler, elementHandler))
                        {
                            return true;
                        }

                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether the specified task can insert the element.
        /// </summary>
        /// <param name="elementHandler">The element handler.</param>
        /// <param name="taskHandler">The task handler.</param>
        private bool CanInsertIntoTask(ITaskHandler taskHandler, IFilterTreeNode elementHandler)
        {
            // Synchronization tasks never accept elements. Any other task accepts when all frames
            // in the element fit, or when at least one signal instance fits.
            return !(taskHandler is ISynchronizationTaskHandler) && (this.CanAllFramesInsertIntoTask(taskHandler, elementHandler)
                || this.CanOneSignalInstanceInsertIntoTask(taskHandler, elementHandler));
        }

        /// <summary>
        /// Create a new task name.
        /// </summary>
        /// <param name="beginning">The beginning of the name.</param>
        /// <returns>Returns the generated task name.</returns>
        public string CreateNewTaskName(string beginning)
        {
            // The builder is cut back to the prefix before each counter value is appended.
            // Starting at 1, the first unused name is returned, so with "Task1" and "Task2" taken,
            // "Task" yields "Task3". Each attempt rescans all tasks.
            var min = beginning.Length;
            var newName = new StringBuilder(beginning);
            for (long i = 1; i < long.MaxValue; i++)
            {
                newName.Length = min;
                newName.Append(i);
                if (!this.DoesTaskNameExist(newName.ToString()))
                {
                    return newName.ToString();
                }
            }
            throw new System.IndexOutOfRangeException();
        }

        private bool IsOneHilPortConnectedWithEcuPort(string ecuPortId, IEnumerable<IObjectBase> hilPorts)
        {         
            foreach (var port in hilPorts)
            {
                // The stored ECUPortId parameter of each HIL port is compared with string
                // equality, which is case-sensitive.
                if(ecuPortId.Equals(GlobalAccessor.ParameterAccess.GetParameter<string>(port,
                                                           GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Data.ECUPortId)))
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsFrameSendedAndConnectedWithAnOtherTask(IHILFrameHandler hilFrameHandler, ITaskHandler taskHandler)
        {
            // Only ports that the out-port interface can handle are considered, so frames received
            // by the HIL never count as bound to another task.
            if (GlobalAccessor.BDASHelper.BusCfgOutPortIfc.CanHandleEntity(hilFrameHandler.HilPort))
            {
                var connectedTask = this.GetTaskConnectedWithSendingFrame(hilFrameHandler);
                // A frame is only a conflict when it is connected to a task other than the target.
                // An unconnected frame, or one in the same task, gives false.
                if (connectedTask != null && connectedTask != taskHandler.Task)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Can all frames inserted into task.
        /// </summary>
        private bool CanAllFramesInsertIntoTask(ITaskHandler taskHandler,  IFilterTreeNode Element)
        {
            // A HIL frame must have no child handlers and be accepted by the checker. Any other
            // node needs at least one child, and every child must pass, so an empty grouping node
            // gives false. For example, a group with frames F1 (compatible) and F2 (incompatible)
            // returns false at F2.
            var hilFrameHandler = Element as IHILFrameHandler;
            if (hilFrameHandler != null)
            {
                // Ids on this path come from the bus-configuration id accessor, not the K-matrix
                // one used for assignability checks.
                return hilFrameHandler.Children.Count == 0 && ConsistencyChecker.IsFrameWithTaskCompatible(GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(hilFrameHandler.Frame),
                                                                 GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(taskHandler.Task),
                                                                 GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(hilFrameHandler.HilPort));
                  
            }
            var result = false;
            foreach (var childHandler in Element.Children)
            {
                if (!this.CanAllFramesInsertIntoTask(taskHandler, childHandler))
                {
                    return false;
                }
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Can one signal instance inserted into task.
        /// </summary>
        private bool CanOneSignalInstanceInsertIntoTask(ITaskHandler taskHandler, IFilterTreeNode Element)
        {
            var HilSignalInstanceHandler = Element as IHILSignalInstanceHandler;
            if (HilSignalInstanceHandler != null)
            {
                // A signal is refused when its parent frame is sent and already bound to a
                // different task, even if the checker would accept the signal itself.
                if (this.IsFrameSendedAndConnectedWithAnOtherTask(HilSignalInstanceHandler.ParentFrameHandler as IHILFrameHandler,taskHandler))
            {
                    return false;
                }

                return ConsistencyChecker.IsSignalWithTaskCompatible(GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(HilSignalInstanceHandler.HilSignalInstance),
                GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(taskHandler.Task),
                GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(HilSignalInstanceHandler.HilPort));  
                  
            }
            // For grouping nodes, a single descendant signal that fits is enough.
            foreach (var childHandler in Element.Children)
            {
                if (this.CanOneSignalInstanceInsertIntoTask(taskHandler, childHandler))
                {
                    return true;
                }
            }
            return false;
        }

        private IObjectBase GetTaskConnectedWithSendingFrame(IHILFrameHandler frameHandler)
        {
            // The task is looked up through the frame's out ports. The first port connected to a
            // communication task decides, so with several ports the port order determines which
            // task is returned. Null means no connection was found.
            var hilPorts =  GlobalAccessor.BDASHelper.BusCfgFrameIfc.Relations.IsChildOfBusCfgOutPort.Children(frameHandler.Frame);

            if (hilPorts != null)
            {
                foreach (var hilPort in hilPorts)
                {
                    var sourcePort = GlobalAccessor.BDASHelper.BusCfgOutPortIfc.Relations.IsChildOfBusCfgCommunicationTask.Children(hilPort);
                    if (sourcePort != null && sourcePort.Any())
                    {
                        return sourcePort.First();
                    }
                }
            } 
            return null;
        }

        /// <summary>
        /// Different task always has an unique name.
        /// </summary>
        /// <param name="name">The name.</param>
        private bool DoesTaskNameExist(string name)
        {           
            // Short names are compared exactly with Equals, so names that differ only in case
            // count as different.
            foreach(var task in GlobalAccessor.BDASHelper.BusCfgAbstractTaskIfc.TopNodes)
            {
                if (GlobalAccessor.BDASHelper.BusCfgShortNameAccessor.GetValue(task).Equals(name))
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsHILFrameHILSubFrameOrHILSignalInstanceAndNotInTask(IFilterTreeNode Element)
        {
            // Copying a HIL element requires both the right handler kind and at least one part not
            // yet assigned to a task.
            return IsHILFrameHILSubFrameOrHILSignalInstance(Element) && IsOneElementNotInTask(Element);
        }


        private bool IsHILFrameHILSubFrameOrHILSignalInstance(IFilterTreeNode Element)
        {
            // The general frame, subframe and signal-instance handler interfaces are tested, not
            // the HIL-specific ones.
            return (Element is IFrameHandler || Element is ISubFrameHandler || Element is ISignalInstanceHandler);
        }

        private bool IsOneElementNotInTask(IFilterTreeNode Element)
        {
            // A HIL frame with no child handlers is judged by its own task membership. A HIL frame
            // with children qualifies when any child is not in a task.
            var frameHandler = Element as IHILFrameHandler;

            if (frameHandler != null)
            {   
                    if (frameHandler.Children.Count == 0)
                    {   
                        return !frameHandler.IsInTask();
                    }
                    foreach (var childElement in Element.Children)
                    {
                        if (this.IsOneElementNotInTask(childElement))
                        {
                            return true;
                        }
                    }
                    return false;
            }
            
            var hilSignalInstanceHandler = Element as IHILSignalInstanceHandler;

            // A HIL signal instance is judged only by its own task membership.
            if (hilSignalInstanceHandler != null)
            {
                return !hilSignalInstanceHandler.IsInTask();
            }
            
            // Other nodes qualify when any descendant is not in a task; a node without children
            // yields false.
            foreach (var childElement in Element.Children)
            {
                if(IsOneElementNotInTask(childElement))
                {
                    return true;
                }
            }
           return false; 
        }
    }
}
