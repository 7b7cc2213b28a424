/*
 * Presents a cluster as a tree node with one ECUHandler child for each ECU element below it, keyed
 * by the ECU id. Existing children are reused by key and marked current. The FrameSignalChecker
 * given at construction is handed on to every new ECU node.
 */
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
	internal class ClusterHandler : ElementHandler
	{
      #region Construction and Initialization

      /// <summary>
      /// Initialisierung eines Handlers für einen Knoten des Typs Cluster
      /// </summary>
      /// <param name="Cluster"></param>
      /// <param name="DKey"></param>
      public ClusterHandler(IElement Cluster, string DKey, FrameSignalChecker checker)
         : base(DKey)
      {
         clusterElement = Cluster;
         this.checker = checker;
      }

      protected override void CreateNewChildren()
      {
         string DKey;
         foreach (IElement ECU in GetChilds(Cluster, EElementType.ECU))
         {
            // The ECU id alone is the key, so each ECU appears at most once under a cluster node.
            DKey = ECU.Id;
            if (!ContainsChildKey(DKey))
            {
               InsertChild(new ECUHandler(ECU, DKey, checker), DKey);
            }
            // Marked for both new and existing keys, so every ECU still present counts as current.
            KeyIsUpToDate(DKey);
         }
      }

      #endregion

      #region Properties
      private FrameSignalChecker checker;
      private IElement clusterElement;
      public override string Name
      {
         get
         {
            return Cluster.ShortName;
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
            return "Cluster";
         }
      }

      public override ElementParameterProvider GetParameterProvider()
      {
         return ParameterProviderFactory.CreateClusterParameterProvider(this); 
      }

      public IElement Cluster
      {
         get
         {
            return clusterElement;
         }
      }

      #endregion
   }
}
