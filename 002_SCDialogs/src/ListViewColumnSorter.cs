using System.Collections;
using System.Windows.Forms;

namespace SCDialogs
{
    // Sorts ListView items by the text of the SortColumn sub-item, case-insensitively, in the given
    // Order. With SortOrder.None (the start value) items keep their order.
    public class ListViewColumnSorter : IComparer
    {
        private readonly CaseInsensitiveComparer m_Comparer = new CaseInsensitiveComparer();

        public int SortColumn { get; set; }
        public SortOrder Order { get; set; } = SortOrder.None;

        public int Compare(object x, object y)
        {
            if (Order == SortOrder.None) return 0;
            int result = m_Comparer.Compare(Text((ListViewItem)x), Text((ListViewItem)y));
            return Order == SortOrder.Ascending ? result : -result;
        }

        // An item without that many sub-items sorts as an empty text.
        private string Text(ListViewItem item)
        {
            return SortColumn < item.SubItems.Count ? item.SubItems[SortColumn].Text : string.Empty;
        }
    }
}
