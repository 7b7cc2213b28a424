/*
 * Presents a communication task as a draggable tree node whose children are HIL frame nodes.
 * Children are found by walking the task's static and dynamic redundant frames, resolving each
 * one's ECU port reference and adding a HILFrameHandler for every HIL frame below it. The
 * parameter provider is built lazily, and its short-name change event is forwarded as a name
 * change of this node. The image key depends on the task type.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
   internal class TaskHandler : ElementHandler
   {
      #region Member

      /// <summary>
      /// Protected so derived handlers can cache their own kind of provider here; it stays null
      /// until GetParameterProvider first runs.
      /// </summary>
      protected TaskParameterProvider m_TPProvider;
      private IElement taskElement;

      #endregion

      #region Construction and Initialization

      /// <summary>
      /// Initialisierung eines Handlers für einen Knoten des Typs Task
      /// </summary>
      /// <param name="Task"></param>
      /// <param name="DKey"></param>
      public TaskHandler(IElement Task, string DKey)
         : base(DKey)
      {
         taskElement = Task;
         m_TPProvider = null;
      }

      protected override void CreateNewChildren()
      {
         InsertFramesAndPortsInList(GetChilds(Task, EElementType.StaticRedundantFrame));
         InsertFramesAndPortsInList(GetChilds(Task, EElementType.DynamicRedundantFrame));
      }

      /// <summary>
      /// Also used by ApplicationTaskHandler, which passes in the redundant frames of its
      /// sub-tasks.
      /// </summary>
      protected void InsertFramesAndPortsInList(ICollection<IElement> Children)
      {
         foreach (IElement dataport in Children)
         {
            IElement ecuPort = (IElement)dataport.GetParameter("ECUPortRef").Value;
            foreach (IElement frame in GetChilds(dataport, EElementType.HILFrame))
            {
               object isSimulated = dataport.GetParameter("IsSimulated").Value;
               // The key joins the HIL frame id, the ECU port id and the simulated flag, so one
               // frame through one port gives two keys when the flag differs, e.g. ids 5 and 2
               // with flag values true and false.
               string key = string.Format("{0}, {1}, {2}", frame.Id, ecuPort.Id, isSimulated);

               if (!ContainsChildKey(key))
               {
                  object ecuId = dataport.GetParameter("ECUId").Value;

                  InsertChild(new HILFrameHandler(frame, dataport,
                                          key), key);
               }
               KeyIsUpToDate(key);
            }
         }
      }

      /// <summary>
      /// Überprüft ob der übergebene Hilport innerhalb der Task verwendet wird
      /// </summary>
      /// <param name="HILPort"></param>
      /// <returns></returns>
      public virtual bool IsHILPortConnectedWithTask(IElement HILPort)
      {
         // Only this task is checked; ApplicationTaskHandler overrides this to check its sub-tasks
         // instead.
         return GetParents(HILPort, EElementType.Task).Contains(Task);
      }

      public override ElementParameterProvider GetParameterProvider()
      {
         if (m_TPProvider == null)
         {
            m_TPProvider = ParameterProviderFactory.CreateTaskParameterProvider(this);
            m_TPProvider.ShortNameChangedEvent += ShortNameChangedEvent;
         }
         return m_TPProvider;
      }

      protected void ShortNameChangedEvent(object sender, System.ComponentModel.PropertyChangedEventArgs e)
      {
         // Turns a short-name edit in the provider into a name change of this node.
         OnNameChanged();
      }

      #endregion

      #region Properties

      /// <summary>
      /// returns the image key of an object
      /// </summary>
      /// <returns></returns>
      public override string ImageKey
      {
         get
         {
            ECommunciationTaskType tasktype =
                         (ECommunciationTaskType)Task.GetParameter("TaskType").Value;

            // Slot, Static and StaticDynamic tasks get the static icon, and every other task type
            // gets the dynamic one.
            if (tasktype == ECommunciationTaskType.Slot ||
                tasktype == ECommunciationTaskType.Static ||
                tasktype == ECommunciationTaskType.StaticDynamic)
            {
               return "StatKommTask";
            }
            return "DynKommTask";
         }
      }

      public override bool IsDragable()
      {
         return true;
      }

      public override string Name
      {
         get
         {
            return Task.ShortName;
         }
      }

      public IElement Task
      {
         get
         {
            return taskElement;
         }
      }

      #endregion

   }
}
