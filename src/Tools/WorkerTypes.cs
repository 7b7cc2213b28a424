using System;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Tools
{
    /// <summary>
    /// The jobs the main form runs in its background worker.
    /// </summary>
    public enum WorkerThreadType
    {
        Clear,
        Load,
        Save,
        SaveAs,
        FibexImport,
        FibexUpdate
    }

    /// <summary>
    /// The steps of the automatic task creation.
    /// </summary>
    [Flags]
    public enum TaskWorkerType
    {
        Create = 1,
        Clean = 2
    }

    /// <summary>
    /// A form that shows the progress of a background job and locks its controls meanwhile.
    /// </summary>
    internal interface IProgressProvider
    {
        ProgressPopup ProgressPopup { get; }

        void PrepareGUI(bool enabled);
    }
}
