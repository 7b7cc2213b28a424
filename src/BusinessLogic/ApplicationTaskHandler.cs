/*
 * Presents an application task as a tree node whose children come from the tasks nested beneath it
 * rather than from the task itself. For each sub-task it collects the static and dynamic redundant
 * frames through the inherited TaskHandler insertion. A HIL port counts as connected when any
 * sub-task is among the port's task parents, and the parameter provider is created once and
 * reused.
 */
using System.Collections.Generic;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
   internal class ApplicationTaskHandler : TaskHandler
   {
      #region Construction and Initialization
      public ApplicationTaskHandler(IElement Element, string DKey)
         : base(Element, DKey)
      {
         // Muss auch von der Task erben...
      }
      #endregion

      #region Properties

      public override string Name
      {
         get
         {
            return Task.ShortName;
         }
      }

      #endregion

      #region Methods

      protected override void CreateNewChildren()
      {
         // Frames are gathered from each Task child, not from the application task itself, which
         // is where this differs from the base TaskHandler.
         foreach (IElement SubTask in GetChilds(Task, EElementType.Task))
         {
            InsertFramesAndPortsInList(GetChilds(SubTask, EElementType.StaticRedundantFrame));
            InsertFramesAndPortsInList(GetChilds(SubTask, EElementType.DynamicRedundantFrame));
         }
      }

      public override bool IsHILPortConnectedWithTask(IElement HILPort)
      {
         // The parents are fetched once before the loop, and the first matching sub-task ends the
         // search with true.
         ICollection<IElement> parents = GetParents(HILPort, EElementType.Task);
         foreach (IElement subTask in GetChilds(Task, EElementType.Task))
         {
            if (parents.Contains(subTask))
            {
               return true;
            }
         }
         return false;
      }

      #endregion

      #region Properties

      /// <summary>
      /// Gibt den ImageKey für das Objekt zurück
      /// </summary>
      /// <returns></returns>
      public override string ImageKey
      {
         get
         {
            return "ApplTask";
         }
      }

      public override ElementParameterProvider GetParameterProvider()
      {
         // Created on first request and cached in the shared base field, so the name-change
         // subscription is attached only once.
         if (m_TPProvider == null)
         {
            m_TPProvider = ParameterProviderFactory.CreateApplicationTaskParameterProvider(this);
            m_TPProvider.ShortNameChangedEvent += ShortNameChangedEvent;
         }
         return m_TPProvider;
      }

      #endregion
   }
}
