/*
 * Orders filter tree nodes by element name or, for frames, by absolute scheduled timing. Nodes
 * that are not element handlers compare as equal to anything.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.Comparer
{
    using CommonControls;
    using System;
    using System.Collections.Generic;

    internal class SortingComparer
    {
        /// <summary>
        /// Creates one shared instance of each comparer the first time the class is used.
        /// </summary>
        static SortingComparer()
        {
            SortingComparer.Alphabetic = new AlphabeticComparer();
            SortingComparer.Direction = new DirectionComparer();
            SortingComparer.Type = new TypeComparer();
        }

        public static AlphabeticComparer Alphabetic { get; private set; }

        public static DirectionComparer Direction { get; private set; }

        public static TypeComparer Type { get; private set; }
    }

    internal class AlphabeticComparer : IComparer<IFilterTreeNode>
    {
        public int Compare(IFilterTreeNode x, IFilterTreeNode y)
        {
            var frameX = x as BusinessLogic.ElementHandler;
            var frameY = y as BusinessLogic.ElementHandler;

            if ((frameX != null) && (frameY != null))
            {
                // string.CompareTo is culture-sensitive; a null Name on the left throws.
                return (frameX.Name.CompareTo(frameY.Name));
            }
            else
            {
                return 0;
            }
        }
    }
    internal class AbsoluteScheduledTimingSorter : IComparer<IFilterTreeNode>
    { 
        public int Compare(IFilterTreeNode e1, IFilterTreeNode e2)
        {
            var frame1 = e1 as BusinessLogic.Frame.FrameHandler;
            var frame2 = e2 as BusinessLogic.Frame.FrameHandler;
            if (frame1 != null && frame2 != null)
            {
               // Only two frames compare by timing; a frame against a non-frame element falls to
               // the name comparison below.
               return frame1.AbsoluteScheduledTiming.CompareTo(frame2.AbsoluteScheduledTiming);
            }
            else
            {
                var elem1 = e1 as BusinessLogic.ElementHandler;
                var elem2 = e2 as BusinessLogic.ElementHandler;
                if (elem1 != null && elem2 != null)
                {
                    return elem1.Name.CompareTo(elem2.Name);
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
