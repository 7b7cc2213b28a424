/*
 * Attribute holding one flag, fixed by its constructor, that marks whether the decorated member is
 * browsable when sending.
 */
using System;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    internal class DirectionBrowsableAttribute : Attribute
    {
        private bool browsableIfSending;

        public bool BrowsableIfSending
        {
            get { return browsableIfSending; }
        }

        public DirectionBrowsableAttribute(bool ifSending)
        {
            browsableIfSending = ifSending;
        }
    }
}
