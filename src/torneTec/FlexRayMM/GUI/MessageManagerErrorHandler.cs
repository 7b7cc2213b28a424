using System.Windows.Forms;

using torneTec.FlexRayMM.GUI.InternalDesign;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using System.Threading;
using System;
using System.Text;

namespace torneTec.FlexRayMM.GUI
{
    /// <summary>
    /// Represents a class that handles various exceptions and unhandled erros for FlexRayMM.
    /// </summary>
    /// <remarks><para>
    /// If a critical error is generated, a message box is shown and the application will be exited.
    /// If an exception is thrown in a non handled thread (thats a rare case), also this class is responsible for exiting the application.
    /// The messages are sent to the corresponding message manager for persistentie.
    /// </para>
    /// <para>Sample data flow: </para>
    /// <para>[when a message is generated:] message manager gets a new message.
    /// Message manager triggers to all event handler in GUI the event NewMessageReceived. 
    /// This method is such an event handler (which actually register to the event in constructor). </para>
    /// </remarks>
    public class MessageManagerErrorHandler
    {
        /// <summary>
        /// Set from the provider passed to the constructor. The same object must implement both the
        /// provider and the saver interface, or the cast there throws InvalidCastException.
        /// </summary>
        private IMessageManagerMessageSaver Saver;
        
        /// <summary>
        /// Initializes a new instance of the MessageManagerErrorHandler class.
        /// </summary>
        /// <param name="Provider">A message provider.
        /// In general, this is a message manager where this instance registers to the NewMessageReceived event.
        /// </param>
        public MessageManagerErrorHandler(IMessageManagerMessageProvider Provider)
        {
            Provider.NewMessageReceived += new NewMessageReceived(Provider_NewMessageReceived);
            // Cast after subscribing, so a provider that is not also a saver still has this
            // handler attached when the exception leaves the constructor.
            Saver = (IMessageManagerMessageSaver)Provider;
        }

        /// <summary>
        /// Only Critical messages act here; every other priority is ignored. A critical message
        /// ends the process after the box is closed.
        /// </summary>
        private void Provider_NewMessageReceived(IMessage Message)
        {
            if (Message.Priority == MessagePriority.Critical)
            {
                StringBuilder msg = new StringBuilder();
                msg.AppendFormat(Strings.ACriticalErrorWasCaught, Environment.NewLine, Message.MessageText);
                MessageBox.Show(msg.ToString(), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Environment.Exit ends the process without closing forms, so nothing after the
                // message box runs and the exit code is -1.
                Environment.Exit(-1);
            }
        }

        /// <summary>
        /// An event handler for the case when an unhandled exception is generated on a non handled thread.
        /// </summary>
        /// <param name="sender">The sender of the unhandled exception.</param>
        /// <param name="e">The not catched exception object.</param>
        public void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Recorded before the message box so the entry reaches the saver even if the user
            // never closes the box. Sending with Critical priority also raises NewMessageReceived,
            // so the handler above may exit the process first.
            Saver.SendMessage(MessageIDList.UnhandledErrorWasCatched, MessagePriority.Critical, this, e.Exception.Message, GetTargetSiteDeclaringTypeString(e), GetTargetSiteName(e));
            MessageBox.Show(Strings.AnUnknownErrorWasCatchedText, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            Environment.Exit(-1);
        }

        private static string GetTargetSiteName(ThreadExceptionEventArgs e)
        {
            // TargetSite can be null, for example for an exception created but never thrown; an
            // empty string is then recorded instead.
            if (e.Exception.TargetSite != null) return e.Exception.TargetSite.Name;
            return string.Empty;
        }

        private static string GetTargetSiteDeclaringTypeString(ThreadExceptionEventArgs e)
        {
            // DeclaringType is null for global methods, so both levels are checked before
            // ToString.
            if ((e.Exception.TargetSite != null) && (e.Exception.TargetSite.DeclaringType != null)) return e.Exception.TargetSite.DeclaringType.ToString();
            return string.Empty;
        }
    }
}
