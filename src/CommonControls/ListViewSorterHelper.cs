/*
 * Clicking a column header builds a new sorter on each click and assigns it to the list view's
 * ListViewItemSorter before calling Sort. The sorter uses the comparison set for that column, or
 * else a current-culture comparison of the column's subitem texts, with its arguments swapped for
 * descending order. The last sorted column and its direction carry over between clicks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace torneTec.FlexRayMM.GUI.CommonControls
{
    /// <summary>
    /// Sorts a list view by the clicked column: a second click on the same column reverses the
    /// order. Columns compare their texts unless a comparer is set for them.
    /// </summary>
    public class ListViewSorterHelper
    {
        private readonly ListView listView;
        private readonly Dictionary<int, Comparison<object>> comparers = new Dictionary<int, Comparison<object>>();
        /// <summary>
        /// Starts at -1, which matches no column, so the first click on any column sorts ascending.
        /// </summary>
        private int sortColumn = -1;
        private bool descending;

        public ListViewSorterHelper(ListView listView)
        {
            this.listView = listView;
            this.listView.ColumnClick += this.ListView_ColumnClick;
        }

        /// <summary>
        /// Sets how the items are compared when sorting by the column.
        /// </summary>
        public void SetComparer(int column, Comparison<object> comparer)
        {
            // Replaces any comparison already set for the column; it takes effect at the next
            // click, not at once.
            this.comparers[column] = comparer;
        }

        private void ListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Example: clicking column 2 three times gives ascending, descending, then ascending;
            // clicking another column afterwards starts ascending again.
            this.descending = (e.Column == this.sortColumn) && !this.descending;
            this.sortColumn = e.Column;

            Comparison<object> comparer;
            if (!this.comparers.TryGetValue(e.Column, out comparer))
            {
                int column = e.Column;
                comparer = (x, y) => string.Compare(SubItemText(x, column), SubItemText(y, column), StringComparison.CurrentCulture);
            }
            // Reversing swaps the arguments instead of negating the result, which stays correct
            // even if a comparison returns int.MinValue.
            this.listView.ListViewItemSorter = new Sorter(this.descending ? (Comparison<object>)((x, y) => comparer(y, x)) : comparer);
            this.listView.Sort();
        }

        private static string SubItemText(object item, int column)
        {
            ListViewItem listViewItem = item as ListViewItem;
            // Objects that are not list view items, and items with too few subitems, count as
            // empty text and sort first in ascending order.
            return (listViewItem != null && listViewItem.SubItems.Count > column) ? listViewItem.SubItems[column].Text : string.Empty;
        }

        private class Sorter : IComparer
        {
            private readonly Comparison<object> comparison;

            public Sorter(Comparison<object> comparison)
            {
                this.comparison = comparison;
            }

            public int Compare(object x, object y)
            {
                return this.comparison(x, y);
            }
        }
    }
}
