// Stand-in for an outside tree-list control library (SComponents.Controls): a small working tree
// list built on a Windows Forms ListView in details view. Each top row is an STreeItem: its Text
// fills the first column and its tree sub-items the next ones. Its child rows (SubItems) show
// indented below it while it is expanded; a child's n-th sub-item fills column n + 1.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace SComponents.Controls
{
    public enum STControlStyles { Normal, OwnerDrawFixed, OwnerDrawVariable }
    public enum STGridLines { None, Horizontal, Vertical, Both }
    public enum STGridLineStyles { Solid, Dash, Dot }
    public enum STGridTypes { Normal, DevelopmentMode }

    public class STColumn : ColumnHeader { }

    /// <summary>Counts every change of items and texts, so the views know when to redraw.</summary>
    internal static class STChanges
    {
        internal static int Count;
        internal static void Note() { Interlocked.Increment(ref Count); }
    }

    public class STCollection<T> : IEnumerable<T>
    {
        protected readonly List<T> m_List = new List<T>();

        public int Count { get { return m_List.Count; } }
        public T this[int index] { get { return m_List[index]; } }

        public int Add(T item)
        {
            m_List.Add(item);
            STChanges.Note();
            return m_List.Count - 1;
        }

        public void Clear() { m_List.Clear(); STChanges.Note(); }

        internal void Swap(int a, int b)
        {
            T item = m_List[a]; m_List[a] = m_List[b]; m_List[b] = item;
            STChanges.Note();
        }

        public IEnumerator<T> GetEnumerator() { return m_List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_List.GetEnumerator(); }
    }

    public class STListSubItem
    {
        private string m_Text = string.Empty;
        public string Text { get { return m_Text; } set { m_Text = value ?? string.Empty; STChanges.Note(); } }
    }

    public class STListSubItemCollection : STCollection<STListSubItem>
    {
        public int Add(string text) { return Add(new STListSubItem { Text = text }); }
    }

    /// <summary>A row of texts; Text is the first one.</summary>
    public class STListItem
    {
        public readonly STListSubItemCollection SubItems = new STListSubItemCollection();

        public string Text
        {
            get { return SubItems.Count > 0 ? SubItems[0].Text : string.Empty; }
            set { if (SubItems.Count > 0) SubItems[0].Text = value; else SubItems.Add(value); }
        }
    }

    public class STListItemCollection : STCollection<STListItem>
    {
        public int Add(string text)
        {
            STListItem item = new STListItem();
            item.SubItems.Add(text);
            return Add(item);
        }

        public int FindItemIndex(STListItem item) { return m_List.IndexOf(item); }
    }

    public class STreeItem
    {
        private string m_Text = string.Empty;
        private bool m_Collapse = true;

        /// <summary>The texts of the columns after the first.</summary>
        public readonly STListItem m_TreeListItem = new STListItem();

        /// <summary>The child rows.</summary>
        public readonly STListItemCollection SubItems = new STListItemCollection();

        public object Tag;

        public string Text { get { return m_Text; } set { m_Text = value ?? string.Empty; STChanges.Note(); } }

        /// <summary>True while the child rows are hidden.</summary>
        public bool Collapse { get { return m_Collapse; } set { m_Collapse = value; STChanges.Note(); } }

        public void AddTreeSubItem(string text) { m_TreeListItem.SubItems.Add(text); }
    }

    public class STreeItemCollection : STCollection<STreeItem>
    {
        /// <summary>The first row whose Text is the key, or null.</summary>
        public STreeItem Find(string key)
        {
            return m_List.Find(item => item.Text == key);
        }
    }

    public class STreeListView : ListView
    {
        public delegate void RowsSwapped(uint a_ui32PrevRow, uint a_ui32CurrRow);
        public delegate void RowCollapse(int RowIndex, bool IsCollapsed);

        /// <summary>Raised for each exchange of two neighbouring rows while sorting.</summary>
        public event RowsSwapped EventRowsSwapped;

        /// <summary>Raised when the user expands (false) or collapses (true) a row.</summary>
        public event RowCollapse EventRowCollapse;

        private readonly STreeItemCollection m_Items = new STreeItemCollection();
        private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();
        private List<string[]> m_Rows = new List<string[]>();
        private List<int> m_RowItem = new List<int>();
        private int m_Shown = -1, m_SortColumn;
        private STGridLines m_GridLines;
        private bool m_ShowBorder = true;
        private int m_ItemHeight;

        public STreeListView()
        {
            View = View.Details;
            FullRowSelect = true;
            VirtualMode = true;
            VirtualListSize = 0;
            RetrieveVirtualItem += OnRetrieveVirtualItem;
            m_Timer.Interval = 100;
            m_Timer.Tick += delegate { if (m_Shown != STChanges.Count) RefreshRows(); };
        }

        public new STreeItemCollection Items { get { return m_Items; } }

        public bool IsMsgSortEnbale { get; set; }
        public bool AutoHeight { get; set; }
        public STControlStyles ControlStyle { get; set; }
        public Color GridColor { get; set; }
        public STGridLineStyles GridLineStyle { get; set; }
        public STGridTypes GridTypes { get; set; }
        public int HeaderHeight { get; set; }
        public bool HotItemTracking { get; set; }
        public Color HotTrackingColor { get; set; }
        public bool ShowFocusRect { get; set; }

        public new STGridLines GridLines
        {
            get { return m_GridLines; }
            set { m_GridLines = value; base.GridLines = value != STGridLines.None; }
        }

        public bool ShowBorder
        {
            get { return m_ShowBorder; }
            set { m_ShowBorder = value; BorderStyle = value ? BorderStyle.Fixed3D : BorderStyle.None; }
        }

        /// <summary>Row height in pixels (set through a one pixel wide image list).</summary>
        public int ItemHeight
        {
            get { return m_ItemHeight; }
            set { m_ItemHeight = value; SmallImageList = new ImageList { ImageSize = new Size(1, Math.Max(1, Math.Min(256, value))) }; }
        }

        /// <summary>Index of the column with this header text, or -1.</summary>
        public int GetColumnIndex(string name)
        {
            for (int i = 0; i < Columns.Count; i++)
                if (Columns[i].Text == name) return i;
            return -1;
        }

        /// <summary>
        /// While message sorting is on, orders the rows by the sort column (the first, or the one
        /// whose header was clicked last): numbers (0x.. as hex) by value, other texts by ordinal.
        /// </summary>
        public void SortColumn()
        {
            if (!IsMsgSortEnbale) return;
            for (int i = 1; i < m_Items.Count; i++)
            {
                for (int j = i; j > 0 && Compare(CellText(m_Items[j - 1], m_SortColumn), CellText(m_Items[j], m_SortColumn)) > 0; j--)
                {
                    m_Items.Swap(j - 1, j);
                    if (EventRowsSwapped != null) EventRowsSwapped((uint)(j - 1), (uint)j);
                }
            }
            Invalidate();
        }

        /// <summary>Shows the current rows now and redraws.</summary>
        public new void Invalidate()
        {
            if (InvokeRequired) { BeginInvoke(new MethodInvoker(Invalidate)); return; }
            RefreshRows();
            base.Invalidate();
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            m_SortColumn = e.Column;
            SortColumn();
            base.OnColumnClick(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // A click on the expand marker at the start of a top row toggles it.
            ListViewHitTestInfo hit = HitTest(e.Location);
            if (hit.Item != null && e.X - hit.Item.Bounds.Left < 24) Toggle(hit.Item.Index, null);
            base.OnMouseClick(e);
        }

        protected override void OnItemActivate(EventArgs e)
        {
            // Double click or Enter on a top row toggles it.
            if (SelectedIndices.Count > 0) Toggle(SelectedIndices[0], null);
            base.OnItemActivate(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (SelectedIndices.Count > 0)
            {
                if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Add) Toggle(SelectedIndices[0], false);
                if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Subtract) Toggle(SelectedIndices[0], true);
            }
            base.OnKeyDown(e);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            m_Timer.Start();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            m_Timer.Stop();
            base.OnHandleDestroyed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) m_Timer.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>Expands or collapses the top row shown at this line (null: the other way round).</summary>
        private void Toggle(int line, bool? collapse)
        {
            if (line < 0 || line >= m_RowItem.Count || m_RowItem[line] < 0) return;
            int index = m_RowItem[line];
            STreeItem item = m_Items[index];
            bool newState = collapse ?? !item.Collapse;
            if (newState == item.Collapse || (item.SubItems.Count == 0 && item.Collapse)) return;
            item.Collapse = newState;
            if (EventRowCollapse != null) EventRowCollapse(index, newState);
            Invalidate();
        }

        /// <summary>Rebuilds the lines shown from the items (a top row, then its children if expanded).</summary>
        private void RefreshRows()
        {
            int changes = STChanges.Count;
            List<string[]> rows = new List<string[]>();
            List<int> rowItem = new List<int>();
            try
            {
                int columns = Math.Max(1, Columns.Count);
                for (int i = 0; i < m_Items.Count; i++)
                {
                    STreeItem item = m_Items[i];
                    bool expandable = item.SubItems.Count > 0 || !item.Collapse;
                    string[] row = new string[columns];
                    row[0] = (expandable ? (item.Collapse ? "[+] " : "[-] ") : "    ") + item.Text;
                    for (int c = 1; c < columns; c++) row[c] = CellText(item, c);
                    rows.Add(row);
                    rowItem.Add(i);
                    if (item.Collapse) continue;
                    foreach (STListItem child in item.SubItems)
                    {
                        string[] line = new string[columns];
                        line[0] = string.Empty;
                        for (int c = 1; c < columns; c++) line[c] = c - 1 < child.SubItems.Count ? child.SubItems[c - 1].Text : string.Empty;
                        rows.Add(line);
                        rowItem.Add(-1 - i);
                    }
                }
            }
            catch (Exception) { return; } // changed by another thread meanwhile: next tick
            m_Rows = rows;
            m_RowItem = rowItem;
            m_Shown = changes;
            if (VirtualListSize != rows.Count) VirtualListSize = rows.Count;
            base.Invalidate();
        }

        private void OnRetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            List<string[]> rows = m_Rows;
            e.Item = new ListViewItem(e.ItemIndex < rows.Count ? rows[e.ItemIndex] : new string[Math.Max(1, Columns.Count)]);
        }

        private static string CellText(STreeItem item, int column)
        {
            if (column == 0) return item.Text;
            STListSubItemCollection texts = item.m_TreeListItem.SubItems;
            return column - 1 < texts.Count ? texts[column - 1].Text : string.Empty;
        }

        private static int Compare(string a, string b)
        {
            double x, y;
            if (Number(a, out x) && Number(b, out y)) return x.CompareTo(y);
            return string.CompareOrdinal(a, b);
        }

        private static bool Number(string text, out double value)
        {
            ulong hex;
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                && ulong.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out hex))
            {
                value = hex;
                return true;
            }
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }
    }
}
