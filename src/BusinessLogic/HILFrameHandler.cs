/*
 * Represents one HIL frame on one HIL port as a tree node and maps it back to the ECU side through
 * the port's ECUPortRef and the frame's ECUFrameRef. Its children are HIL signal instances, or ECU
 * sub-frames where an instance's ECU signal instance belongs to exactly one sub-frame.
 * HilSignalInstancesUnderFrame yields each instance with a HIL port that passes four checks: same
 * simulation state, same ECU port, linked to this frame, and connected to the parent task when the
 * parent is a TaskHandler. Direction, triggering type and the sync, startup and NM flags are read
 * from the ECU port and ECU frame, not from the HIL frame itself. The draggable state depends on
 * the root handler and on task membership.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    class HILFrameHandler : ElementHandler, IFrameHandler, IHILElementHandler, IFilterTreeNode
    {
        #region private variables
        /// <summary>
        /// ECU port taken from the HIL port's ECUPortRef in the constructor; used for direction,
        /// ECU lookup, the handler id and port matching.
        /// </summary>
        private IElement m_ECUPort;
        private IElement m_HILPort;
        private IElement hilFrameElement;

        private ElementParameterProvider m_ElementPP;

        /// <summary>
        /// Filled once on the first ImageKey read and kept; later reads return the same text.
        /// </summary>
        private StringBuilder m_ImageNameBuilder;

        /// <summary>
        /// Copied from the HIL port's IsSimulated parameter at construction and not reread
        /// afterwards.
        /// </summary>
        private bool m_IsSimulated;

        private string m_HandlerId;
        #endregion

        public HILFrameHandler( IElement HILFrame, IElement HILPort, string DKey ) : base( DKey )
        {
            this.hilFrameElement = HILFrame;
            this.m_HILPort = HILPort;
            this.m_ECUPort = HILPort.GetParameter( "ECUPortRef" ).Value as IElement;
            this.m_ElementPP = null;
            // The parameter value is cast to bool directly.
            this.m_IsSimulated = (bool)HILPort.GetParameter( "IsSimulated" ).Value;
        }

        #region ElementHandler Members

        private IElement GetECUSignalInstance( IElement HILSignalInstance )
        {
            return (IElement)HILSignalInstance.GetParameter( "ECUSignalInstanceRef" ).Value;
        }

        public IElement ECUPort
        {
            get
            { 
                return this.m_ECUPort;
            }
        }

        public IElement HilPort
        {
            get
            { 
                return this.m_HILPort;
            }
        }

        public IElement HilFrame
        {
            get
            { 
                return this.hilFrameElement;
            }
        }

        /// <summary>
        /// Scans every parent of the HIL frame that has the same element type as this handler's HIL
        /// port; returns true at the first one that points at the same ECU port and has at least
        /// one Task parent.
        /// </summary>
        public bool IsInTask()
        {
            IList<IElement> REDPorts = this.hilFrameElement.GetParents( this.m_HILPort.Type );
            foreach( IElement REDPort in REDPorts )
            {
                // Both the ECU port check and the task membership are read from each parent port.
                if( ( REDPort.GetParameter( "ECUPortRef" ).Value == this.m_ECUPort ) &&
                    ( this.GetParents( REDPort, EElementType.Task ).Count > 0 ) )
                {
                    return true;
                }
            }
            return false;
        }

        private IElement GetECUSubFrameToSignalInstance( IElement HILSignalInstance )
        {
            // Returns a sub-frame only when exactly one exists; zero or several sub-frames both
            // give null, and the instance is then shown on its own.
            IList<IElement> subFrames = this.GetParents( this.GetECUSignalInstance( HILSignalInstance ), EElementType.SubFrame );
            if( subFrames.Count == 1 )
            {
                return subFrames[0];
            }
            return null;
        }

        /// <summary>
        /// A signal instance can be yielded several times, once for each parent port that passes
        /// all four checks; CreateNewChildren keys by id, so only the first pair for an instance
        /// produces a child.
        /// </summary>
        internal IEnumerable<KeyValuePair<IElement, IElement>> HilSignalInstancesUnderFrame
        {
            get
            {
                foreach( IElement hilSignalInstance in this.GetChilds( this.HilFrame, EElementType.FrameToHIL_SignalInstanceRef ) )
                {
                    foreach( IElement HIL_RedPort in GetParents( hilSignalInstance, m_HILPort.Type ) )
                    {
                        // Checks are evaluated left to right and stop at the first false, so the
                        // task check runs last and only for ports that already match.
                        if( IsHilPortInCorrectSimulationState( HIL_RedPort ) &&
                            IsHilPortConnectedWithECUPort( HIL_RedPort ) &&
                            IsHilPortConnectedWithFrame( HIL_RedPort ) &&
                            IsHilPortInBranch(HIL_RedPort))
                        {
                            yield return new KeyValuePair<IElement, IElement>( hilSignalInstance, HIL_RedPort );
                        }
                    }
                }
            }
        }

        private bool IsHilPortConnectedWithFrame( IElement hilPort )
        {
            return hilPort.GetChildren( EElementType.ECUFrame_LinkToECU_RedPortRef ).Contains( HilFrame );
        }

        private bool IsHilPortConnectedWithECUPort( IElement hilPort )
        {
            return hilPort.GetParameter( "ECUPortRef" ).Value == m_ECUPort;
        }

        private bool IsHilPortInCorrectSimulationState( IElement hilPort )
        {
            return (bool)(hilPort.GetParameter( "IsSimulated" ).Value) == this.m_IsSimulated;
        }

        private bool IsHilPortInBranch( IElement hilPort )
        {
            TaskHandler taskHandler = this.Parent as TaskHandler;
            // Outside a TaskHandler every port counts as in branch; under a task the task decides.
            return taskHandler == null ? true : taskHandler.IsHILPortConnectedWithTask( hilPort );
        }

        protected override void CreateNewChildren()
        {
            foreach( KeyValuePair<IElement, IElement> pair in HilSignalInstancesUnderFrame )
            {
                IElement hilSignalInstance = pair.Key;
                IElement ecuSubFrame = GetECUSubFrameToSignalInstance( hilSignalInstance );
                string key;
                if( ecuSubFrame == null )
                {
                    // An instance without a single sub-frame is keyed by its own id and shown
                    // directly under the frame.
                    key = hilSignalInstance.Id;
                    if( !this.ContainsChildKey( key ) )
                    {
                        IElement hilPort = pair.Value;

                        this.InsertChild( new HILSignalInstanceHandler( hilSignalInstance, hilPort, key, this ), key );
                    }
                }
                else
                {
                    // Keyed by the sub-frame id, so several instances in one sub-frame share a
                    // single HILSubFrameHandler.
                    key = ecuSubFrame.Id;
                    if( !this.ContainsChildKey( key ) )
                    {
                        this.InsertChild( new HILSubFrameHandler( ecuSubFrame, this.m_IsSimulated, key ), key );
                    }
                }
                // Called for every key seen, whether it was just inserted or already present.
                this.KeyIsUpToDate( key );
            }
        }

        public override ElementParameterProvider GetParameterProvider()
        {
            if( this.m_ElementPP == null )
            {
                this.m_ElementPP = ParameterProviderFactory.CreateHilFrameParameterProvider( this );
            }
            return this.m_ElementPP;
        }

        public IElement ECU
        {
            // Takes the first ECU parent of the ECU port.
            get { return GetParents( this.m_ECUPort, EElementType.ECU )[0]; }
        }

        public override string Name
        {
            get
            {
                return this.HilFrame.ShortName;
            }
        }

        public override string ImageKey
        {
            get
            {
                // Built only on first read: a non-simulated, static startup frame on an incoming
                // ECU port gives "monStatStartEmpFrame", a simulated dynamic outgoing one gives
                // "DynSendFrame".
                if( m_ImageNameBuilder == null)
                {
                    m_ImageNameBuilder = new StringBuilder( 20 );
                    this.AppendMonitoringText();
                    this.AppendTypeText();
                    this.AppendDirectionText();
                    m_ImageNameBuilder.Append( "Frame" );
                }
                return m_ImageNameBuilder.ToString();
            }
        }

        private void AppendMonitoringText()
        {
            if( !m_IsSimulated )
            {
                m_ImageNameBuilder.Append( "mon" );
            }
        }

        private void AppendDirectionText()
        {
            if( m_ECUPort.Type == EElementType.ECUFrameIncomingPort )
            {
                m_ImageNameBuilder.Append( "Emp" );
                return;
            }
            m_ImageNameBuilder.Append( "Send" );
        }

        private void AppendTypeText()
        {
            // Triggering and sync data come from the referenced ECU frame, since the HIL frame is
            // resolved through ECUFrameRef.
            IElement ecuFrame = (IElement)HilFrame.GetParameter( "ECUFrameRef" ).Value;
            EFrameTriggeringType frameTriggering = (EFrameTriggeringType)ecuFrame.GetParameter( "FrameTriggeringType" ).Value;
            if( frameTriggering == EFrameTriggeringType.Static )
            {
                m_ImageNameBuilder.Append( "Stat" );
                this.AppendSyncOrStartupText( ecuFrame );
                return;
            }

            m_ImageNameBuilder.Append( "Dyn" );
        }

        private void AppendSyncOrStartupText( IElement ECUFrame )
        {
            // As in FrameHandler, startup adds text only when sync is also set.
            if( (bool)ECUFrame.GetParameter( "IsSyncFrame" ).Value == true )
            {
                if( (bool)ECUFrame.GetParameter( "IsStartUpFrame" ).Value == true )
                {
                    m_ImageNameBuilder.Append( "Start" );
                    return;
                }
                m_ImageNameBuilder.Append( "Sync" );
            }
        }

        #endregion

        #region virtual ElementHandler methods
        public override string GetHandlerId()
        {
            if( m_HandlerId == null )
            {
                // Adds the simulation flag to the frame and port ids, e.g. "H3, P7, True", so a
                // simulated and a monitored node for the same frame and port get different ids.
                this.m_HandlerId = this.HilFrame.Id + ", " + this.ECUPort.Id + ", " + m_IsSimulated.ToString();
            }
            return m_HandlerId;
        }
        #endregion

        #region IFrameHandler Members

        /// <summary>
        /// Raises OnDragableChanged only when the new value differs from m_Dragable.
        /// </summary>
        public void UpdateDragable()
        {
            bool isDragable = this.IsDragable();
            if( m_Dragable != isDragable )
            {
                m_Dragable = isDragable;
                this.OnDragableChanged( isDragable );
            }
        }

        public override void Refresh()
        {
            // The base refresh runs before the draggable update so the check sees current
            // children.
            base.Refresh();

            this.UpdateDragable();
        }

        public override bool IsDragable()
        {
            // Without a HILRootHandler at the root the frame is always draggable; with one,
            // DragableMustBeTrue forces true, a frame with HIL signal instances defers to the base
            // rule, and an empty frame is draggable only while it is not in a task.
            HILRootHandler root = this.GetRootElementHandler() as HILRootHandler;
            if( root != null )
            {
                if( root.DragableMustBeTrue )
                {
                    return true;
                }

                IList<IElement> childs = this.HilFrame.GetChildren( EElementType.FrameToHIL_SignalInstanceRef );
                if( childs != null && childs.Count > 0 )
                {
                    return base.IsDragable();
                }
                return !IsInTask();
            }
            return true;
        }

        public bool IsIncoming()
        {
            return this.m_ECUPort.Type == EElementType.ECUFrameIncomingPort;
        }

        #endregion

        public bool IsDynamic()
        {
            // Any triggering type on the ECU frame other than Static counts as dynamic.
            IElement ecuFrame = (IElement)HilFrame.GetParameter( "ECUFrameRef" ).Value;
            EFrameTriggeringType frameTriggering = (EFrameTriggeringType)ecuFrame.GetParameter( "FrameTriggeringType" ).Value;
            if( frameTriggering == EFrameTriggeringType.Static )
            {
                return false;
            }
            return true;
        }

        public bool IsNM()
        {
            return IsNM( this.HilFrame );
        }

        /// <summary>
        /// Resolves ECUFrameRef and delegates to FrameHandler.IsNM, so NM status is always read
        /// from the ECU frame.
        /// </summary>
        public static bool IsNM( IElement HILFrame )
        {
            IElement ecuFrame = (IElement)HILFrame.GetParameter( "ECUFrameRef" ).Value;
            return FrameHandler.IsNM( ecuFrame );
        }

        public bool IsSimulated
        {
            get
            { 
                return this.m_IsSimulated;
            }
        }
    }

}
