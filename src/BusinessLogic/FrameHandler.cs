/*
 * Represents one FlexRay frame on one ECU frame port as a tree node, and builds the node's child
 * nodes from the frame's signal instances, grouping them under sub-frames where they have one. The
 * frame element, the port and the FrameSignalChecker passed to the constructor are the only
 * inputs. The port decides the direction, and the frame's own parameters decide the triggering
 * type, the sync or startup role and the NM content type. The image key, the handler id and the
 * draggable state are all derived from these. Refresh first runs the base refresh and then
 * recomputes whether the node may be dragged, raising a change notification only when that state
 * flips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid expand this handler and show its public
    /// properties in place.
    /// </summary>
    [TypeConverter( typeof( ExpandableObjectConverter ) )]
    internal class FrameHandler : ElementHandler, IFrameHandler, IFilterTreeNode
    {
        #region private variables
        /// <summary>
        /// ECU port the frame is attached to; its element type decides between incoming ("Emp") and
        /// outgoing ("Send").
        /// </summary>
        private IElement m_Port;
        private IElement frameElement;

        /// <summary>
        /// Reused by every ImageKey read and cleared each time, so one instance serves all calls.
        /// </summary>
        private StringBuilder m_ImageNameBuilder;

        /// <summary>
        /// Built on first request from the frame and port ids, then returned unchanged.
        /// </summary>
        private string m_HandlerId;

        FrameSignalChecker frameSignalChecker;

        /// <summary>
        /// Created lazily by GetParameterProvider; the constructor sets it to null so the factory
        /// runs only on first use.
        /// </summary>
        private ElementParameterProvider frameParameterProvider;
        #endregion

        public FrameHandler( IElement Port, IElement Frame, string DKey, FrameSignalChecker frameSignalChecker )
            : base( DKey )
        {
            this.frameElement = Frame;
            this.m_Port       = Port;
            this.frameSignalChecker = frameSignalChecker;
            this.frameParameterProvider = null;
        }

        #region ElementHandler Members

        public override string ImageKey
        {
            get
            {
                // The key is rebuilt on every read, in the order type, direction, then "Frame", so
                // parameter changes to the frame show up at once: a static sync frame that is not
                // a startup frame on an outgoing port gives "StatSyncSendFrame", a dynamic frame
                // on an incoming port gives "DynEmpFrame".
                this.InitStrBuilder();
                this.AppendTypeText();
                this.AppendDirectionText();
                m_ImageNameBuilder.Append( "Frame" );

                return m_ImageNameBuilder.ToString();
            }
        }

        private void AppendDirectionText()
        {
            if( m_Port.Type == EElementType.ECUFrameIncomingPort )
            {
                m_ImageNameBuilder.Append( "Emp" );
                return;
            }
            m_ImageNameBuilder.Append( "Send" );
        }

        private void AppendTypeText()
        {
            EFrameTriggeringType frameTriggering = (EFrameTriggeringType)frameElement.GetParameter( "FrameTriggeringType" ).Value;
            if( frameTriggering == EFrameTriggeringType.Static )
            {
                m_ImageNameBuilder.Append( "Stat" );
                AppendSyncOrStartupText();
                return;
            }

            m_ImageNameBuilder.Append( "Dyn" );
        }

        /// <summary>
        /// Startup is only checked inside the sync branch, so a frame flagged startup but not sync
        /// adds no text at all; sync and startup together give "Start", sync alone gives "Sync".
        /// </summary>
        private void AppendSyncOrStartupText()
        {
            if( (bool)frameElement.GetParameter( "IsSyncFrame" ).Value == true )
            {
                if( (bool)frameElement.GetParameter( "IsStartUpFrame" ).Value == true )
                {
                    m_ImageNameBuilder.Append( "Start" );
                    return;
                }
                m_ImageNameBuilder.Append( "Sync" );
            }
        }

        /// <summary>
        /// Capacity 20 is only a starting size; setting Length to 0 empties the existing builder
        /// instead of allocating a new one.
        /// </summary>
        private void InitStrBuilder()
        {
            if( m_ImageNameBuilder == null )
            {
                m_ImageNameBuilder = new StringBuilder( 20 );
            }
            else
            {
                m_ImageNameBuilder.Length = 0;
            }
        }

        public override string Name
        {
            get
            {
                return this.Frame.ShortName;
            }
        }

        protected override void CreateNewChildren()
        {
            // Each signal instance goes either under its sub-frame or directly under this frame; a
            // sub-frame shared by several instances is inserted once, because its id is the key
            // and ContainsChildKey blocks a second insert.
            IList<IElement> signalInstanceList = this.GetChilds( this.Frame, EElementType.FrameToSignalInstanceRef );
            foreach( IElement signalInstance in signalInstanceList )
            {
                // Only the first sub-frame parent is used, even if the instance has more than one.
                IList<IElement> subFrameList = this.GetParents( signalInstance, EElementType.SubFrame );
                if( subFrameList.Count > 0 )
                {
                    string subFrameKey = subFrameList[0].Id;
                    if( !this.ContainsChildKey( subFrameKey ) )
                    {
                        this.InsertChild( new SubFrameHandler( subFrameList[0], subFrameKey, frameSignalChecker ), subFrameKey );
                    }
                    // Called for existing and new keys alike, so every child still found in the
                    // model is reported as current.
                    this.KeyIsUpToDate( subFrameKey );
                }
                else
                {
                    string signalInstanceKey = signalInstance.Id;
                    if( !this.ContainsChildKey( signalInstanceKey ) )
                    {
                        this.InsertChild( new SignalInstanceHandler( signalInstance, this, signalInstanceKey, frameSignalChecker ), signalInstanceKey );
                    }
                    this.KeyIsUpToDate( signalInstanceKey );
                }
            }
        }

        public override ElementParameterProvider GetParameterProvider()
        {
            if( frameParameterProvider == null )
            {
                frameParameterProvider = ParameterProviderFactory.CreateFrameParameterProvider( this );
            }
            return frameParameterProvider;
        }

        #endregion

        #region IFrameHandler Members

        /// <summary>
        /// Compares against the stored m_Dragable, so OnDragableChanged fires only when the
        /// computed value differs from the last one.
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
            // The base refresh runs first so the draggable check sees the updated children.
            base.Refresh();

            this.UpdateDragable();
        }

        /// <summary>
        /// A frame with signal instances defers to the base rule; an empty frame is draggable when
        /// the checker allows it to be assigned to the configuration, or when it is not in the
        /// configuration at all.
        /// </summary>
        public override bool IsDragable()
        {

            IList<IElement> childs = this.Frame.GetChildren( EElementType.FrameToSignalInstanceRef );
            if( childs != null && childs.Count > 0 )
            {
                return base.IsDragable();
            }
            bool result = frameSignalChecker.CanFrameHandlerAssignedToConfiguration( this );
            return result || !frameSignalChecker.IsFrameInConfiguration( this );
        }

        #endregion

        public override string GetHandlerId()
        {
            if( m_HandlerId == null )
            {
                // Format is "frameId, portId", e.g. "F1, P7", so the same frame on two ports gets
                // two different ids.
                m_HandlerId = this.Frame.Id + ", " + this.m_Port.Id;
            }
            return m_HandlerId;
        }

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Hidden from property grids; the port is still readable in code.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IElement ECUPort
        {
            get
            { 
                return this.m_Port;
            }
        }

        public IElement ECU
        {
            get
            { 
                // Climbs three levels up the handler tree and expects an ECUHandler there.
                ECUHandler tmp = (Parent.Parent.Parent as ECUHandler);
                return tmp.Ecu;
            }
        }

        public IElement Frame
        {
            get
            { 
                return this.frameElement;
            }
        }

        public AbsoluteScheduledTiming AbsoluteScheduledTiming
        {
            get
            {
                // Goes through GetParameterProvider so the provider is created if it does not
                // exist yet.
                FrameParameterProvider providers = ((ElementParameterProvider)GetParameterProvider()) as FrameParameterProvider;
                return providers.AbsoluteScheduledTiming;
            }
        }

        public bool IsIncoming()
        {
            return (this.m_Port.Type == EElementType.ECUFrameIncomingPort );
        }

        public bool IsDynamic()
        {
            // Every triggering type other than Static counts as dynamic.
            EFrameTriggeringType frameTriggering = (EFrameTriggeringType)Frame.GetParameter( "FrameTriggeringType" ).Value;
            if( frameTriggering == EFrameTriggeringType.Static )
            {
                return false;
            }
            return true;
        }

        public bool IsNM()
        {
            return IsNM( this.Frame );
        }

        /// <summary>
        /// Static so other handlers can test a frame element without a FrameHandler, as
        /// HILFrameHandler does after resolving its ECU frame.
        /// </summary>
        public static bool IsNM( IElement Frame )
        {
            return (EFrameContentType)Frame.GetParameter( "FrameContentType" ).Value == EFrameContentType.NM;
        }
    }
}
