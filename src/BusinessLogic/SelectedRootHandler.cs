/*
 * Serves as the root of the tree of selected data, with a single child: a SelectedGeneratorHandler
 * built from the node data and GUI project component given at construction.
 */
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
   /// <summary>
   /// Stellt die Wurzel für alle selektierten Daten dar.
   /// </summary>
   internal class SelectedRootHandler : ElementHandler
   {
      private GUIProjectComponent guiProjectComponent;

      private IDataStructure torneTecNodeData;

      public SelectedRootHandler(IDataStructure torneTecNodeData, GUIProjectComponent guiProjectComponent)
         : base(string.Empty)
      {
         this.torneTecNodeData = torneTecNodeData;
         this.guiProjectComponent = guiProjectComponent;
      }

      protected override void CreateNewChildren()
      {
         // The fixed key means the generator child is created once and reused on every later
         // rebuild.
         string DKey = "TRCFileGenerator";
         if (!ContainsChildKey(DKey))
         {
            InsertChild(new SelectedGeneratorHandler(torneTecNodeData, guiProjectComponent, DKey), DKey);
         }
         KeyIsUpToDate(DKey);
      }

      #region Implementation of ElementHandler

      public override string Name
      {
         get
         {
            return "Root";
         }
      }

      public bool DragableMustBeTrue
      {
         get
         {
            return true;
         }
      }

      #endregion
   }
}
