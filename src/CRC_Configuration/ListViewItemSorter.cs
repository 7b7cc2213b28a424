namespace torneTec.FlexRayMM.GUI.InternalDesign.CRC_Configuration
{
    using System;
    using System.Collections;
    using System.Windows.Forms;

    /// <summary>
    /// ListViewItem sorter
    /// </summary>
    /// <typeparam name="T">Internal type of the sorter</typeparam>
    public class ListViewItemSorter<T> : IComparer where T : IComparable
    {    
        private int subItemIndex;
        private Converter<string, T> Convert;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="subItemIndex">The subItemIndex</param>
        /// <param name="convert">The convert</param>
        public ListViewItemSorter(int subItemIndex, Converter<string, T> convert)
        {
            this.subItemIndex = subItemIndex;
            this.Convert = convert;
        }

        /// <summary>
        /// The comparator
        /// </summary>
        /// <param name="x">first instance</param>
        /// <param name="y">second instance</param>
        /// <returns>The comparison result of the converted sub item texts; 0 if they cannot be compared.</returns>
        public int Compare(object x, object y)
        {
            ListViewItem itemx = x as ListViewItem;
            ListViewItem itemy = y as ListViewItem;
            // Items that are not ListViewItems, or that lack the sub-item column, compare as
            // equal, so their relative order is not defined by this sorter.
            if ((itemx != null) && (itemy != null) &&
                itemx.SubItems.Count > this.subItemIndex && itemy.SubItems.Count > this.subItemIndex)
            {
                ListViewItem.ListViewSubItem ix = itemx.SubItems[this.subItemIndex];
                ListViewItem.ListViewSubItem iy = itemy.SubItems[this.subItemIndex];

                // The converter must handle any text found in the column. An exception it throws
                // leaves this method uncaught.
                var subx = this.Convert(ix.Text);
                var suby = this.Convert(iy.Text);

                return subx.CompareTo(suby);
            }
            return 0;
        }
    }
}
