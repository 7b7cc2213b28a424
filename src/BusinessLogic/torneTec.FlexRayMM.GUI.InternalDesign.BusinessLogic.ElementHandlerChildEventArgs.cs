/*
 * Event data that carries one element handler as Child, set in the constructor and only read
 * afterwards.
 */
using System;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    public class ElementHandlerChildEventArgs : EventArgs
    {
        private IElementHandler child;

        public ElementHandlerChildEventArgs(IElementHandler child)
        {
            this.child = child;
        }

        public IElementHandler Child
        {
            get { return child; }
        }
    }
}
