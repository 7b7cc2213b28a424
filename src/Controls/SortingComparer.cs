/*
 * Holds one shared instance of each comparer for the sort buttons; none of the three comparers
 * keeps any state.
 */
using System;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.CommonControls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class SortingComparer
    {
        static public AlphabeticComparer Alphabetic = new AlphabeticComparer();
        static public DirectionComparer Direction = new DirectionComparer();
        static public TypeComparer Type = new TypeComparer();
    }
}
