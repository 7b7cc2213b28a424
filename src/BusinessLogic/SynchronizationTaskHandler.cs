/*
 * Tree handler for a synchronization task. It adds no child nodes, shows the task's ShortName with
 * the SyncTask image, and builds its parameter provider once through ParameterProviderFactory.
 */
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using System.ComponentModel;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    internal class SynchronizationTaskHandler : TaskHandler
    {
        public SynchronizationTaskHandler(IElement Element, string DKey)
            :base(Element, DKey)
        {
        }

        /// <summary>
        /// Left empty, so a synchronization task node never gets child nodes.
        /// </summary>
        protected override void CreateNewChildren()
        {
        }

        public override ElementParameterProvider GetParameterProvider()
        {
            if (m_TPProvider == null)   //Create a new provider only if none exists!
            {
                m_TPProvider = ParameterProviderFactory.CreateSynchronizationTaskParameterProvider(this);
                // Because the subscription happens only when the provider is created, the handler
                // registers once. Repeated calls therefore do not stack handlers for short name
                // changes.
                m_TPProvider.ShortNameChangedEvent += new PropertyChangedEventHandler(ShortNameChangedEvent);
            }

            return m_TPProvider;
        }

        public override string Name
        {
            get
            {
                return Task.ShortName;
            }
        }

        public override string ImageKey
        {
            get
            {
                return "SyncTask";
            }
        }
    }
}
