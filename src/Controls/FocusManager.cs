#region Usings

using System.Collections.Generic;
using System;

#endregion

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    /// <summary>
    /// Tracks which inner window last received focus and tells all the others to draw themselves as
    /// unfocused.
    /// </summary>
    internal class FocusManager
    {
      
        // List with all windows
        private List<InnerWindow> Windows;

        // Window that has the focus
        private InnerWindow m_CurrentWindow;

        /// <summary>
        /// Creates a new instance of <see cref="FocusManager"/>
        /// </summary>
        public FocusManager()
        {
            Windows = new List<InnerWindow>();
            m_CurrentWindow = null;
        }

        /// <summary>
        /// Creates a new instance of <see cref="FocusManager"/> that tracks every inner window of the form.
        /// </summary>
        public FocusManager(System.Windows.Forms.Control form) : this()
        {
            InnerWindowToolStripMenuItem.FindInnerWindows(form).ForEach(Add);
        }

        public void Add(InnerWindow Window)
        {
            Windows.Add(Window);
            // A window that is already focused when added gets no Enter event, so it is taken as
            // current right away.
            Window.Enter += new EventHandler(Window_Enter);
            if (Window.Focused)
            {
                m_CurrentWindow = Window;
            }
        }

        private void Window_Enter(object sender, EventArgs e)
        {
             // Other windows are cleared before the current one is recorded, so at most one window
             // shows focus.
             LeavesAllOtherWindows((InnerWindow)sender);
             m_CurrentWindow = (InnerWindow)sender;
        }

        private void LeavesAllOtherWindows(InnerWindow CurrentWindow)
        {          
                foreach (InnerWindow Window in Windows)
                {
                    if (Window != CurrentWindow)
                    {
                        Window.SetWindowFocus(false);
                    }
                }
        }

        public InnerWindow CurrentWindow
        {
            get
            {
                return m_CurrentWindow;
            }
        }
    }
}
