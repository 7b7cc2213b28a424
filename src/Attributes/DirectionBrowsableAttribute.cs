/*
 * Marks a property with a flag, set once by the constructor, telling whether it is browsable when
 * the direction is sending.
 */
using System;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Attributes
{
    class DirectionBrowsableAttribute : Attribute
    {
        public DirectionBrowsableAttribute(bool ifSending)
        {
            BrowsableIfSending = ifSending;
        }

        public bool BrowsableIfSending { get; private set; }
    }
}
