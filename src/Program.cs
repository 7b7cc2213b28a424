/*
 * Builds the object graph of the application and runs its main window. One MessageLog is created,
 * and its SendMessage method is passed as the message callback to every manager. One
 * BusDataAccessSupporter is shared by the bus configuration manager, the generators manager and
 * the main form. The project file manager gets three components under fixed keys. Unhandled
 * exceptions on the UI thread are then routed to the message log.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces;
using torneTec.FlexRayMM.GeneratorsManager;
using torneTec.FlexRayMM.GUI.InternalDesign.Attributes;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.MessageManager;
using torneTec.FlexRayMM.ProjectManager;
using torneTec.FlexRayMM.ProjectManager.Interfaces;

// The place the licence is asked about: this machine.
[assembly: AddressSupporter("localhost")]

namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    /// <summary>
    /// Starts the FlexRay configuration tool.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for dialogs, the clipboard and drag and
        /// drop.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            // This has to be called before the first window is created, or it throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(CreateMainForm());
        }

        /// <summary>
        /// Creates the components the main window works with, and the main window itself.
        /// </summary>
        internal static GUIMainForm CreateMainForm()
        {
            MessageLog messages = new MessageLog();
            BusDataAccessSupporter bdas = new BusDataAccessSupporter();
            BusConfigurationManager.BusConfigurationManager busConfigurationManager = new BusConfigurationManager.BusConfigurationManager(bdas, messages.SendMessage);
            CodeGeneratorsManager generators = new CodeGeneratorsManager(bdas, messages.SendMessage);
            ProjectComponentsContainer container = new ProjectComponentsContainer(busConfigurationManager, generators, messages.SendMessage);
            ProjectFileManager projectManager = new ProjectFileManager(messages.SendMessage);
            // The container exposes these components under other types, so they are cast to
            // IProjectComponent for registration.
            projectManager.RegisterProjectComponent("KMatrix", (IProjectComponent)container.FIBEXComponent);
            projectManager.RegisterProjectComponent("Configuration", (IProjectComponent)container.FlexRayConfigurationManager);
            projectManager.RegisterProjectComponent("Generators", generators);
            // This handler is attached before the main form exists, so exceptions raised while the
            // form is built or run go to the message log and not to the default error dialog.
            Application.ThreadException += new MessageManagerErrorHandler(messages).Application_ThreadException;
            return new GUIMainForm(messages, container, projectManager, bdas);
        }
    }
}
