/*
 * Groups a worker thread type, a success flag and a disposable transaction.
 */
using System;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Tools
{
    public class BGWorkerStatusObject
    {
        public WorkerThreadType Type { get; set; }
        public bool Succeeded { get; set; }
        public IDisposable Transaction { get; set; }
    }
}
