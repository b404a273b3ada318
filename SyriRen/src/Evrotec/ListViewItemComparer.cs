/*
 * Orders two list rows by the subitem at one column, for use as a sort comparer. Each comparison
 * prefers the subitems' attached Tag values and otherwise compares their text ignoring case. The
 * chosen sort order then keeps or flips that result.
 */
namespace SyriRen.Evrotec
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class ListViewItemComparer : IComparer<ListViewItem>
    {
        private int m_column;
        private SortOrder m_sortOrder;

        public ListViewItemComparer(int column, SortOrder sortOrder)
        {
            m_column = column;
            m_sortOrder = sortOrder;
        }

        public int Compare(ListViewItem x, ListViewItem y)
        {
            // Reference equality, so two nulls or the same row give 0 before any subitem is read.
            if (x == y)
            {
                return 0;
            }

            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            int rc;

            // The Tag path needs both tags non-null but only x's tag to be IComparable, and y's
            // tag is passed to CompareTo as it is.
            if (x.SubItems[m_column].Tag != null &&
                y.SubItems[m_column].Tag != null &&
                x.SubItems[m_column].Tag is IComparable)
            {
                rc = ((IComparable)x.SubItems[m_column].Tag).CompareTo(y.SubItems[m_column].Tag);
            }
            else
            {
                rc = CaseInsensitiveComparer.Default.Compare(x.SubItems[m_column].Text, y.SubItems[m_column].Text);
            }

            switch (m_sortOrder)
            {
                case SortOrder.Ascending:
                {
                    return rc;
                }

                case SortOrder.Descending:
                {
                    // Negating flips the order, e.g. texts "apple" and "Banana" give a negative
                    // rc, then a positive result.
                    return -rc;
                }

                default:
                {
                    // With SortOrder.None every pair compares equal, so the comparer imposes no
                    // order.
                    return 0;
                }
            }
        }
    }
}
