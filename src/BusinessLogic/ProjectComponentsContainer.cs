/*
 * Bundles the managers and the message callback that other parts of the design GUI share. The
 * constructor checks all three arguments for null before storing any of them. It also derives the
 * FlexRay configuration manager and the KMatrix handler from the bus configuration manager. All
 * properties are assigned only in the constructor, so FIBEXComponent is fetched once, at
 * construction.
 */
using System;
using torneTec.FlexRayMM.BusConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GeneratorsManager.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using IStreams = torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.IStreams;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    public sealed class ProjectComponentsContainer
    {
        public ProjectComponentsContainer(IBusConfigurationManager busConfigurationManager, IGeneratorsMananager generatorsManager, SendMessage sendMessageFunction)
        {
            // Each null argument throws ArgumentNullException naming it. The checks run in the
            // order callback, generators manager, bus manager, so when several arguments are null
            // the first of these is reported.
            if (sendMessageFunction == null)
            {
                throw new ArgumentNullException("sendMessageFunction");
            }
            if (generatorsManager == null)
            {
                throw new ArgumentNullException("generatorsManager");
            }
            if (busConfigurationManager == null)
            {
                throw new ArgumentNullException("busConfigurationManager");
            }
            this.BusConfigurationManager = busConfigurationManager;
            // Taken from the bus manager rather than passed in separately, so the two stored
            // references belong together.
            this.FlexRayConfigurationManager = busConfigurationManager.FlexRayConfigurationManager;
            this.GeneratorsManager = generatorsManager;
            FIBEXComponent = FlexRayConfigurationManager.GetKMatrixHandler();
            SendMessage = sendMessageFunction;
        }

        public IGeneratorsMananager GeneratorsManager { get; private set; }
        public IKMatrixHandler FIBEXComponent { get; private set; }
        public SendMessage SendMessage { get; private set; }        
        public IFlexRayConfigurationManager FlexRayConfigurationManager { get; private set; }
        public IBusConfigurationManager BusConfigurationManager { get; private set; }
    }
}
