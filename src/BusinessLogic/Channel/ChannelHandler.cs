using System;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Controller;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Channel
{
	/// <summary>
	/// sinlge handler for fr channel elements
	/// </summary>
	internal class ChannelHandler : ElementHandler, IChannelHandler
	{
		#region private members

		/// <summary>
		/// this is not null, if parent ist the controller node. Otherwise parent is the element handler itself (logical channel handler).
		/// </summary>
		private IObjectBase _controllerElement;

		/// <summary>
		/// this is the method to create new childs, set on construction
		/// </summary>
		private Action _createNewFrames;

		#endregion private members

		#region construction

		/// <summary>
		/// Initializes a new instance of the <see cref="ChannelHandler"/> class.
		/// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="controller">The channel controller.</param>
		public ChannelHandler(IObjectBase channel, IObjectBase controller)
		{
			// Set is also called on reused handlers, so all state, including the frame creation
			// delegate, is set there and not in the constructor.
			Set(channel, controller);
		}

		#endregion construction

		/// <summary>
		/// Sets the internal state and sets the methods for processing.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <param name="controller">The channel controller.</param>
		public void Set(IObjectBase channel, IObjectBase controller)
		{
			Channel = channel;

			// For the logical channel the controller is the only anchor, since Channel is null.
			_controllerElement = controller;

			// set delegates depending on member state
			if (Channel != null)
			{
				// A real channel lists every frame of the ports that belong to it; a null channel
				// stands for the logical A/B channel and lists only frames reached over both
				// channels.
				_createNewFrames = CreateNewFramesForSingleChannel;
			}
			else
			{
				_createNewFrames = CreateNewFramesForBothChannels;
			}
		}


		#region public properties

		/// <summary>
		/// Gets the name of this handler element.
		/// </summary>
		public override string Name
		{
			get
			{
				// The null case must be checked first, because the channel name can only be read
				// from a real channel element.
				return (Channel == null) ? "Logical_Channel_AB" : String.Format("Channel_{0}", GlobalAccessor.ParameterAccess.GetParameter<char?, char>(Channel, GlobalAccessor.BDASHelper.KMatrixChannelIfc.Data.FlexRayChannelName));
			}
		}

		/// <summary>
		/// Gets the element (if any). Its null for the logical channel.
		/// </summary>
		public IObjectBase Channel { get; private set; }

		/// <summary>
		/// Gets the handler access object, that provides controll over application global object creation.
		/// </summary>
		/// <value>
		/// The handler access object.
		/// </value>
		internal HandlerAccess HandlerAccess
		{
			get
			{
				// This throws if the parent is not a ControllerHandler, so this handler must only
				// sit under a controller node.
				return (Parent as ControllerHandler).HandlerAccess;
			}
		}
		#endregion


		/// <summary>
		/// Creates the new children.
		/// </summary>
		protected override void CreateNewChildren()
		{
			_createNewFrames(); //delegate method here due to different implemenatation for channel
		}

		/// <summary>
		/// Creates the new frames for frames that are connected to both channels of the controller.
		/// </summary>
		private void CreateNewFramesForBothChannels()
		{
			foreach (IObjectBase port in GlobalAccessor.BDASHelper.KMatrixCommunicationControllerIfc.Relations.IsParentOfKMatrixAbstractPort.Children(_controllerElement))
			{
				foreach (IObjectBase frame in GlobalAccessor.BDASHelper.KMatrixAbstractPortIfc.Relations.IsParentOfKMatrixFrame.Children(port))
				{
					if (IsFrameConnectedWithBothChannels(frame, port))
					{
						// The frame handler is keyed by frame and port, so the same frame under
						// two ports gives two children.
						CreateAndInsertFrameHandler(port, frame);
					}
				}
			}
		}

		/// <summary>
		/// Creates the new frames for frames that are connected to the channel (A or B).
		/// </summary>
		private void CreateNewFramesForSingleChannel()
		{
			foreach (IObjectBase port in GlobalAccessor.BDASHelper.KMatrixCommunicationControllerIfc.Relations.IsParentOfKMatrixAbstractPort.Children(_controllerElement))
			{
				if (IsPortInChannel(port))
				{
					foreach (IObjectBase frame in GlobalAccessor.BDASHelper.KMatrixAbstractPortIfc.Relations.IsParentOfKMatrixFrame.Children(port))
					{
						CreateAndInsertFrameHandler(port, frame);
					}
				}
			}
		}

		/// <summary>
		/// Creates the and insert frame handler.
		/// </summary>
		private void CreateAndInsertFrameHandler(IObjectBase port, IObjectBase frame)
		{
			// The key joins the frame id and the port id, for example "F1, P2", so a frame seen
			// again under the same port reuses its handler.
			string key = String.Format("{0}, {1}", GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(frame), GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(port));
			FrameHandler handler;
			if (!TryGetChild(key, out handler))
			{
				//add new
				InsertChild(new FrameHandler(port, frame), key);
			}
			else
			{
				//use existing
				handler.Set(port, frame);
			}
			// Marking the key current keeps this child when the children are refreshed; with no
			// such mark the handler would not be counted as current.
			KeyIsUpToDate(key);
		}

		/// <summary>
		/// Determines whether [is frame connected with both channels] [the specified frame already has been determined to not 'both channels'].
		/// </summary>
		/// <param name="frame">The frame.</param>
		/// <param name="port">The port.</param>
		/// <returns>
		///   <c>true</c> if [is frame connected with both channels] [the specified frame]; otherwise, <c>false</c>.
		/// </returns>
		internal bool IsFrameConnectedWithBothChannels(IObjectBase frame, IObjectBase port)
		{
			return IsFrameConnectedWithBothChannels(frame, port, _controllerElement);
		}

		/// <summary>
		/// Determines whether [is frame connected with both channels] [the specified frame already has been determined to not 'both channels'].
		/// </summary>
		/// <param name="frame">The frame.</param>
		/// <param name="port">The port.</param>
		/// <param name="controller">The controller.</param>
		/// <returns>
		///   <c>true</c> if [is frame connected with both channels] [the specified frame]; otherwise, <c>false</c>.
		/// </returns>
		internal static bool IsFrameConnectedWithBothChannels(IObjectBase frame, IObjectBase port, IObjectBase controller)
		{
			// Signal instances exist only on some frames; with none, the frame's own port
			// relations are checked in the else branch.
			IEnumerable<IObjectBase> signalInstances = from p in GlobalAccessor.BDASHelper.KMatrixFrameIfc.Relations.IsParentOfKMatrixSignalInstance.Children(frame) select p;

			if (signalInstances.Any())
			{
				//find connecting ports
				foreach (var p in signalInstances)
				{
					IEnumerable<IObjectBase> connectingPorts;
					// The direction of the given port decides whether the in-port or the out-port
					// relation is followed, so both sides of a connection are read consistently.
					if (GlobalAccessor.BDASHelper.IsKMatrixInPort(port))
					{
						//find out, where we are in the connection
						connectingPorts = from s in GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Relations.IsChildOfKMatrixInPort.Children(p) select s;
					}
					else
					{
						connectingPorts = from s in GlobalAccessor.BDASHelper.KMatrixSignalInstanceIfc.Relations.IsChildOfKMatrixOutPort.Children(p) select s;
					}
					if (IsPortChildConnectedWithBothChannels(connectingPorts, controller))
					{
						return true;
					}
				}
				// A frame with signal instances counts as both-channel only if at least one
				// instance connects to both channels of the controller.
				return false;
			}
			else
			{
				IEnumerable<IObjectBase> connectingPorts;
				//find out, where we are in the connection
				if (GlobalAccessor.BDASHelper.IsKMatrixInPort(port))
				{
					//find out, where we are in the connection
					connectingPorts = from p in GlobalAccessor.BDASHelper.KMatrixFrameIfc.Relations.IsChildOfKMatrixInPort.Children(frame) select p;
				}
				else
				{
					connectingPorts = from p in GlobalAccessor.BDASHelper.KMatrixFrameIfc.Relations.IsChildOfKMatrixOutPort.Children(frame) select p;
				}
				return IsPortChildConnectedWithBothChannels(connectingPorts, controller);
			}
		}

		/// <summary>
		/// Determines whether [the specified ports] [are connected with both channels]. 
		/// </summary>
		/// <param name="ports">The connecting ports.</param>
		/// <param name="controller">The controller.</param>
		/// <returns></returns>
		private static bool IsPortChildConnectedWithBothChannels(IEnumerable<IObjectBase> ports, IObjectBase controller)
		{
			//find 'my' controller connection -> then get the other channel
			//this way there are at most two loops
			IObjectBase otherChannel = null;
			foreach (var cp in ports)
			{
				// First() throws if a port has no controller, so every connecting port must have
				// one.
				if (GlobalAccessor.BDASHelper.KMatrixAbstractPortIfc.Relations.IsChildOfKMatrixCommunicationController.Children(cp).First() == controller)
				{
					if (otherChannel == null)
					{
						//first connected port found
						otherChannel = GlobalAccessor.BDASHelper.KMatrixAbstractPortIfc.Relations.IsChildOfKMatrixChannel.Children(cp).First();
					}
					else
					{
						//second connected port found
						// A second port on this controller that lies on the other channel ends the
						// loop at once; a port on the same channel lets the loop go on.
						if (GlobalAccessor.BDASHelper.KMatrixAbstractPortIfc.Relations.IsChildOfKMatrixChannel.Children(cp).First() != otherChannel)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Determines whether the port is a direct children of this channel.
		/// </summary>
		/// <param name="port">The port.</param>
		/// <returns>
		///   <c>true</c> if [is port in channel] [the specified port]; otherwise, <c>false</c>.
		/// </returns>
		private bool IsPortInChannel(IObjectBase port)
		{
			// Contains compares with the stored channel element, so the same instance must come
			// from the data model for a match.
			return GlobalAccessor.BDASHelper.KMatrixAbstractPortIfc.Relations.IsChildOfKMatrixChannel.Children(port).Contains(Channel);
		}

		/// <summary>
		/// Gets the id used by the parent element to create child groups.
		/// </summary>
		/// <value>
		/// The group ID.
		/// </value>
		internal override string GetGroupIDInternal()
		{
			// The logical channel has no element and gives an empty group id.
			string result = string.Empty;
			if (Channel != null)
			{
				result = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(Channel);
			}
			return result;
		}

		/// <summary>
		/// Gets the image key to be displayed.
		/// </summary>
		/// <returns></returns>
		internal override string GetImageKeyInternal()
		{
			return "Channel";
		}


        /// <summary>
        /// Gets the parameter Provider.
        /// </summary>
        /// <returns> The element's parameter provider</returns>
        public override ElementParameterProvider GetParameterProvider()
        {
            if ( Channel == null )
            {
                // The logical channel has no element, so it gets a provider without an element and
                // without parameter access.
                return new ElementParameterProvider(null, null);
            }
            return ParameterProviderFactory.CreateChannelParameterProvider(this);
        }
	}
}
