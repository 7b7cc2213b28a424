// Stand-in for the message manager of the product's other assemblies: keeps the messages sent to it
// (id, priority, parameters, time), tells its listeners of each new one, counts them by
// priority and clears them on request.
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.FlexRayMM.MessageManager.Interfaces
{
    /// <summary>Sends a message: its id, priority, sending module and the values named in its text.</summary>
    public delegate void SendMessage(MessageIDList messageId, MessagePriority priority, object sender, params object[] parameters);

    public delegate void NewMessageReceived(IMessage message);

    /// <summary>The ids of the messages the tool sends.</summary>
    public enum MessageIDList
    {
        BGU_DOESNT_EXIST, CRC_INVALID_XML, ERR_FILEACCESS_FAILED, ERR_FILENAME_COULD_NOT_BE_PROCESSED,
        ERR_GENERATION_CANCELED, ERR_NOT_ENOUGH_RIGHTS, ERR_XMLError, FEX2_PF_DIFFERENT_TIMING_COMPARED_TO_HW,
        FlexRayMM_ApplicationGUI_SetHardwareConfiguration, GENERATION_FINISHED, GENERATION_STARTED,
        GENMANIF_TaskAnnouncementFinishedCodeGenerationResultSuccessfull, GENMANIF_TaskAnnouncementStartingCodeGeneration,
        GUIMANIF_BeginLoadingFrameConfigurationFile, GUIMANIF_EndLoadingFrameConfigurationFile,
        GUIMANIF_Error_FileCorruptedOrWrongFormat, GUIMANIF_Error_FileDoesNotExist, GUIMANIF_Error_FileNameIsInvalid,
        GUIMANIF_Error_FrameConfigCorruptedOrWrongFormat,
        GUIMANIF_Warning_FrameNameOfIdIsNotAssignedToAnyHilFrameName, GUI_WrongPlatform, InvalidDragDropElement,
        MSG_CRCFileGenErrCouldNotOpenFile, MSG_CRCFileGenErrFileOrDirectorryAccessPermissionDenied, MSG_CRCFileGenErrIOError,
        MSG_CRCFileGenErrIllegalOrTooLongPath, MSG_CRCFileGenErrInvalidCharInPath, MSG_CRCFileGenErrInvalidPath,
        MSG_CRCFileIsGenerated, M_BOARDS_COMBINATION_NOT_VALID, M_INVALID_PROJECTNAME, M_NOT_POSSIBLE_TO_START_GENERETION,
        M_PROCESSING_EXCEPTION, M_SET_FILE_DIALOG_ERROR, Message_WARNING_ELEMENT_DOESNT_HAVE_A_SENDER, MsgBoxWithNames,
        UIMANIF_Error_CodeGenerationAbortedBeingDueToErrors, UnhandledException,
        WARN_FIBEXBUTTON_ECU_ALREADY_SENDS_FRAME_IN_CONFIGURATION,
    }

    /// <summary>
    /// The priority of a message. The callers use several spellings; each stands for one of the four
    /// kinds the log shows and counts: information, warning, error and critical error.
    /// </summary>
    public enum MessagePriority
    {
        Information = 0, Info = Information, MessagePriority_Hint = Information, VeryHigh = Information,
        Warning = 1, Low = Warning,
        Error = 2, ERROR = Error, High = Error, Medium = Error, MessagePriority_High = Error,
        Critical = 3,
    }

    public interface IMessage
    {
        MessagePriority Priority { get; }
        string PriorityText { get; }
        string SendingTimeText { get; }
        string MessageText { get; }
    }

    public interface IMessageManagerMessageProvider
    {
        ICollection<IMessage> AllMessages { get; }
        int GetMessagePriorityCount(MessagePriority priority);
        event NewMessageReceived NewMessageReceived;
        int MessageCount { get; }
    }

    public interface IMessageManagerController
    {
        void ClearAllMessages();
    }

    /// <summary>Takes a message in and keeps it.</summary>
    public interface IMessageManagerMessageSaver
    {
        void SendMessage(MessageIDList messageId, MessagePriority priority, object sender, params object[] parameters);
    }
}

namespace torneTec.FlexRayMM.MessageManager
{
    using torneTec.FlexRayMM.MessageManager.Interfaces;

    /// <summary>One message kept by the manager; its text is the id followed by the values sent with it.</summary>
    public class Message : IMessage
    {
        public Message(MessageIDList id, MessagePriority priority, object[] parameters)
        {
            Id = id;
            Priority = priority;
            Parameters = parameters ?? new object[0];
            SendingTime = DateTime.Now;
        }

        public MessageIDList Id { get; }
        public MessagePriority Priority { get; }
        public object[] Parameters { get; }
        public DateTime SendingTime { get; }
        public string PriorityText => new[] { "Information", "Warning", "Error", "Critical error" }[(int)Priority];
        public string SendingTimeText => SendingTime.ToString("HH:mm:ss");
        public string MessageText => Parameters.Length == 0 ? Id.ToString() : Id + ": " + string.Join(", ", Parameters.Select(p => Convert.ToString(p)));
        public override string ToString() => SendingTimeText + " " + PriorityText + " " + MessageText;
    }

    /// <summary>Keeps every message sent to it until cleared; safe to call from any thread.</summary>
    public class MessageLog : IMessageManagerMessageProvider, IMessageManagerController, IMessageManagerMessageSaver
    {
        private readonly List<IMessage> m_Messages = new List<IMessage>();

        public event NewMessageReceived NewMessageReceived;

        public ICollection<IMessage> AllMessages
        {
            get { lock (m_Messages) { return m_Messages.ToList(); } }
        }

        public int MessageCount
        {
            get { lock (m_Messages) { return m_Messages.Count; } }
        }

        public int GetMessagePriorityCount(MessagePriority priority)
        {
            lock (m_Messages) { return m_Messages.Count(m => m.Priority == priority); }
        }

        public void SendMessage(MessageIDList messageId, MessagePriority priority, object sender, params object[] parameters)
        {
            var message = new Message(messageId, priority, parameters);
            lock (m_Messages) { m_Messages.Add(message); }
            NewMessageReceived?.Invoke(message);
        }

        public void ClearAllMessages()
        {
            lock (m_Messages) { m_Messages.Clear(); }
        }
    }
}
