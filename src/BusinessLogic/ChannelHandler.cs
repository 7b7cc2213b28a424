/*
 * Presents a bus channel as a tree node whose children are frame nodes. Children are built from
 * the controller held by the parent handler. For each dynamic port and then each static port of
 * that controller, every frame below the port gets a FrameHandler keyed by frame id and port id.
 * The FrameSignalChecker given at construction is passed on to each new frame node.
 */
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
   internal class ChannelHandler : ElementHandler
   {
      #region Construction and Initialization

      /// <summary>
      /// Initialisierung eines Handlers für einen Knoten des Typs Kanal
      /// </summary>
      /// <param name="Channel"></param>
      /// <param name="DKey"></param>
      public ChannelHandler(IElement Channel, string DKey, FrameSignalChecker checker)
         : base(DKey)
      {
         channelElement = Channel;
         this.checker = checker;
      }

      protected override void CreateNewChildren()
      {
         // Both port kinds feed the same child list, and each call marks the keys it finds as
         // current.
         CreateNewFrames(EElementType.DynamicFrame);
         CreateNewFrames(EElementType.StaticFrame);
      }

      /// <summary>
      /// Erstellt neue Kindknoten für den PortTyp
      /// </summary>
      /// <param name="PortType"></param>
      private void CreateNewFrames(EElementType PortType)
      {
         string DKey;
         // The ports come from the parent controller, not from this channel, so this handler must
         // sit under a ControllerHandler before children are created.
         foreach (IElement Port in GetChilds((Parent as ControllerHandler).Controller, PortType))
         {
            foreach (IElement Frame in GetChilds(Port, EElementType.Frame))
            {
               // Combining frame and port ids lets one frame appear once per port, e.g. frame 7 on
               // ports 3 and 4 gives the keys "7, 3" and "7, 4".
               DKey = Frame.Id + ", " + Port.Id;
               if (!ContainsChildKey(DKey))
               {
                  InsertChild(new FrameHandler(Port, Frame,
                               DKey, checker), DKey);
               }
               // Called whether or not the node was just inserted, so existing frame nodes also
               // count as current.
               KeyIsUpToDate(DKey);
            }
         }
      }

      #endregion

      #region Properties

      private FrameSignalChecker checker;
      private IElement channelElement;
      public override string Name
      {
         get
         {
            return Channel.ShortName;
         }
      }

      /// <summary>
      /// Gibt den ImageKey für das Objekt zurück
      /// </summary>
      /// <returns></returns>
      public override string ImageKey
      {
         get
         {
            return "Channel";
         }
      }

      public override ElementParameterProvider GetParameterProvider()
      {
         return ParameterProviderFactory.CreateChannelParameterProvider(this);
      }

      public IElement Channel
      {
         get
         {
            return channelElement;
         }
      }

      #endregion
   }
}
