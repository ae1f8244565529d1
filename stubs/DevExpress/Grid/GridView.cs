// Stand-in for the DevExpress UI suite: the grid view and its options (DevExpress.XtraGrid.Views.Grid).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
    }

    /// <summary>
    /// EnableAppearanceFocusedCell is only stored here, so the grid's own current-cell look shows
    /// whatever its value. In DevExpress it decides whether the focused cell is highlighted.
    /// </summary>
    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool MultiSelect { get; set; }
    }

    /// <summary>
    /// ShowGroupPanel and ShowAutoFilterRow are only stored, so no group panel or filter row is
    /// drawn, while DevExpress shows them when they are set.
    /// </summary>
    public class GridOptionsView
    {
        public bool ColumnAutoWidth { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowAutoFilterRow { get; set; }
    }

    public class GridOptionsDetail
    {
        public bool EnableMasterViewMode { get; set; } = true;
    }

    /// <summary>
    /// Rows of the control's DataSource shown with the declared columns; a row handle is the row's
    /// index (after SortInfo is applied). Grouping and detail levels are kept but not shown.
    /// </summary>
    public class GridView : BaseView
    {
        private List<object> m_rows = new List<object>();
        private List<GridColumn> m_shown = new List<GridColumn>();
        private int m_focused = GridControl.InvalidRowHandle;
        private bool m_updating;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            OptionsBehavior = new GridOptionsBehavior();
            OptionsSelection = new GridOptionsSelection();
            OptionsView = new GridOptionsView();
            OptionsDetail = new GridOptionsDetail();
            FormatConditions = new List<StyleFormatCondition>();
            SortInfo = new List<GridColumnSortInfo>();
        }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event EventHandler DoubleClick;
        public event KeyEventHandler KeyUp;
        public event MouseEventHandler MouseUp;

        public GridColumnCollection Columns { get; private set; }
        public GridOptionsBehavior OptionsBehavior { get; private set; }
        public GridOptionsSelection OptionsSelection { get; private set; }
        public GridOptionsView OptionsView { get; private set; }
        public GridOptionsDetail OptionsDetail { get; private set; }
        public List<StyleFormatCondition> FormatConditions { get; private set; }
        /// <summary>
        /// SortInfo, FormatConditions and the Columns are read only by Reload, so changes to them
        /// show only after RefreshData, a new DataSource or EndInit. DevExpress re-sorts and
        /// repaints at once.
        /// </summary>
        public List<GridColumnSortInfo> SortInfo { get; private set; }
        public int GroupCount { get; set; }

        public int RowCount
        {
            get { return m_rows.Count; }
        }

        public int SelectedRowsCount
        {
            get { return GetSelectedRows().Length; }
        }

        public int FocusedRowHandle
        {
            get { return m_focused; }
            set
            {
                int handle = value >= 0 && value < m_rows.Count ? value : GridControl.InvalidRowHandle;
                if (handle == m_focused)
                    return;
                int prev = m_focused;
                m_focused = handle;
                ShowFocus();
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, handle));
            }
        }

        private DataGridView Grid
        {
            get { return GridControl != null && GridControl.MainView == this ? GridControl.Grid : null; }
        }

        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < m_rows.Count ? m_rows[rowHandle] : null;
        }

        public object GetFocusedRow()
        {
            return GetRow(m_focused);
        }

        /// <summary>The focused row's value of a column, or of a row member that has no column.</summary>
        public object GetFocusedRowCellValue(string fieldName)
        {
            object row = GetFocusedRow();
            if (row == null)
                return null;
            GridColumn column = Columns[fieldName];
            if (column != null)
                return GetCellValue(row, column);
            bool found;
            return ReadMember(row, fieldName, out found);
        }

        public int[] GetSelectedRows()
        {
            DataGridView grid = Grid;
            if (grid == null)
                return new int[0];
            if (!OptionsSelection.MultiSelect)
                return m_focused >= 0 ? new[] { m_focused } : new int[0];
            return grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();
        }

        public void ClearSelection()
        {
            Grid?.ClearSelection();
        }

        /// <summary>Reads the data source again, keeping the focused row handle where it can.</summary>
        public void RefreshData()
        {
            Reload(true);
        }

        public void CloseEditor()
        {
            Grid?.EndEdit();
        }

        public void BestFitColumns()
        {
            DataGridView grid = Grid;
            if (grid == null)
                return;
            foreach (DataGridViewColumn column in grid.Columns)
            {
                int width = column.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
                if (column.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill)
                    column.FillWeight = Math.Max(1, Math.Min(width, 1000));
                else
                    column.Width = Math.Max(column.MinimumWidth, width);
            }
        }

        /// <summary>
        /// Does nothing, because rows are never grouped here whatever GroupCount says. DevExpress
        /// expands every group row.
        /// </summary>
        public void ExpandAllGroups()
        {
        }

        public void ExportToHtml(string filePath)
        {
            List<GridColumn> columns = VisibleColumns();
            GridExport.WriteHtml(filePath, Captions(columns), ExportRows(columns));
        }

        public void ExportToXlsx(string filePath)
        {
            List<GridColumn> columns = VisibleColumns();
            GridExport.WriteXlsx(filePath, Captions(columns), ExportRows(columns));
        }

        protected override void OnEndInit()
        {
            Reload(false);
        }

        internal void Reload(bool keepFocus)
        {
            if (IsInitializing || Grid == null)
                return;
            int prevHandle = m_focused;
            object prevRow = GetRow(prevHandle);
            object source = GridControl.DataSource;
            if (Columns.Count == 0 && source != null)
                PopulateColumns(source);
            m_rows = ReadRows(source);
            Sort();
            Render();
            int handle = m_rows.Count == 0 ? GridControl.InvalidRowHandle
                : keepFocus ? Math.Max(0, Math.Min(prevHandle, m_rows.Count - 1)) : 0;
            m_focused = handle;
            ShowFocus();
            if (handle != prevHandle || !ReferenceEquals(GetRow(handle), prevRow))
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prevHandle, handle));
        }

        internal void OnCurrentCellChanged()
        {
            if (m_updating)
                return;
            DataGridViewCell cell = Grid.CurrentCell;
            int handle = cell == null ? GridControl.InvalidRowHandle : cell.RowIndex;
            if (handle == m_focused)
                return;
            int prev = m_focused;
            m_focused = handle;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, handle));
        }

        internal void OnCurrentCellDirty()
        {
            DataGridView grid = Grid;
            if (grid.IsCurrentCellDirty && grid.CurrentCell is DataGridViewCheckBoxCell)
                grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        internal void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            if (m_updating || e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            DataGridView grid = Grid;
            DataGridViewCell cell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            var column = grid.Columns[e.ColumnIndex].Tag as GridColumn;
            if (cell is DataGridViewCheckBoxCell && column != null)
                WriteMember(m_rows[e.RowIndex], column.FieldName, true.Equals(cell.Value));
        }

        /// <summary>Draws an image combo box cell as the item's image followed by its description.</summary>
        internal void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            DataGridView grid = Grid;
            var column = grid.Columns[e.ColumnIndex].Tag as GridColumn;
            var combo = column == null ? null : column.ColumnEdit as RepositoryItemImageComboBox;
            var item = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag as ImageComboBoxItem;
            Image image = combo == null || item == null ? null : combo.GetImage(item);
            if (image == null)
                return;
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            e.PaintBackground(e.ClipBounds, selected);
            Rectangle bounds = e.CellBounds;
            e.Graphics.DrawImage(image, bounds.X + 2, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
            var textBounds = new Rectangle(bounds.X + image.Width + 4, bounds.Y, Math.Max(0, bounds.Width - image.Width - 6), bounds.Height);
            TextRenderer.DrawText(e.Graphics, Convert.ToString(e.FormattedValue), e.CellStyle.Font, textBounds,
                selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            e.Handled = true;
        }

        internal void RaiseDoubleClick(EventArgs e)
        {
            DoubleClick?.Invoke(this, e);
        }

        internal void RaiseKeyUp(KeyEventArgs e)
        {
            KeyUp?.Invoke(this, e);
        }

        internal void RaiseMouseUp(MouseEventArgs e)
        {
            MouseUp?.Invoke(this, e);
        }

        private void Render()
        {
            DataGridView grid = Grid;
            m_updating = true;
            try
            {
                grid.Rows.Clear();
                grid.Columns.Clear();
                grid.MultiSelect = OptionsSelection.MultiSelect;
                m_shown = VisibleColumns();
                object sample = m_rows.Count > 0 ? m_rows[0] : null;
                var checks = new bool[m_shown.Count];
                for (int c = 0; c < m_shown.Count; c++)
                {
                    GridColumn column = m_shown[c];
                    checks[c] = IsCheckColumn(column, sample);
                    DataGridViewColumn gridColumn = checks[c] ? new DataGridViewCheckBoxColumn() : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                    gridColumn.Name = column.Name;
                    gridColumn.HeaderText = column.OptionsColumn.ShowCaption ? Caption(column) : string.Empty;
                    gridColumn.ToolTipText = column.ToolTip ?? string.Empty;
                    // Headers cannot be clicked to sort, so only SortInfo orders the rows, while
                    // DevExpress lets users sort by clicking a column header.
                    gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                    // Text cells are always read-only, so only Boolean and check-edit columns can
                    // be edited in the grid. DevExpress opens an in-place editor in any editable
                    // column.
                    gridColumn.ReadOnly = !(checks[c] && OptionsBehavior.Editable && column.OptionsColumn.AllowEdit);
                    gridColumn.Width = Math.Max(gridColumn.MinimumWidth, column.Width);
                    if (OptionsView.ColumnAutoWidth && !column.OptionsColumn.FixedWidth)
                    {
                        gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                        gridColumn.FillWeight = Math.Max(1, Math.Min(column.Width, 1000));
                    }
                    gridColumn.Tag = column;
                    grid.Columns.Add(gridColumn);
                }
                if (m_shown.Count == 0)
                    return;
                foreach (object row in m_rows)
                {
                    var cells = new object[m_shown.Count];
                    var items = new ImageComboBoxItem[m_shown.Count];
                    for (int c = 0; c < m_shown.Count; c++)
                    {
                        object value = GetCellValue(row, m_shown[c]);
                        var combo = m_shown[c].ColumnEdit as RepositoryItemImageComboBox;
                        if (combo != null && value != null)
                            items[c] = combo.GetItem(value);
                        cells[c] = checks[c] ? (object)true.Equals(value) : DisplayText(m_shown[c], value);
                    }
                    DataGridViewRow gridRow = grid.Rows[grid.Rows.Add(cells)];
                    for (int c = 0; c < m_shown.Count; c++)
                        gridRow.Cells[c].Tag = items[c];
                    ApplyFormatConditions(row, gridRow);
                }
            }
            finally
            {
                m_updating = false;
            }
        }

        private void ApplyFormatConditions(object row, DataGridViewRow gridRow)
        {
            foreach (StyleFormatCondition condition in FormatConditions)
            {
                // Only Equal conditions that have a BackColor apply, and only that color. Other
                // conditions and appearance settings such as ForeColor or Font are ignored, unlike
                // in DevExpress.
                if (condition.Column == null || condition.Condition != FormatConditionEnum.Equal || condition.Appearance.BackColor.IsEmpty)
                    continue;
                object value = GetCellValue(row, condition.Column);
                if (!Values.Match(value, condition.Value1))
                    continue;
                if (condition.ApplyToRow)
                    gridRow.DefaultCellStyle.BackColor = condition.Appearance.BackColor;
                else if (m_shown.Contains(condition.Column))
                    gridRow.Cells[m_shown.IndexOf(condition.Column)].Style.BackColor = condition.Appearance.BackColor;
            }
        }

        internal void ShowFocus()
        {
            DataGridView grid = Grid;
            if (grid == null)
                return;
            m_updating = true;
            try
            {
                if (m_focused >= 0 && m_focused < grid.Rows.Count && grid.Columns.Count > 0)
                    grid.CurrentCell = grid.Rows[m_focused].Cells[0];
                else
                    grid.CurrentCell = null;
            }
            finally
            {
                m_updating = false;
            }
        }

        private List<GridColumn> VisibleColumns()
        {
            return Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex).ToList();
        }

        private static string Caption(GridColumn column)
        {
            return string.IsNullOrEmpty(column.Caption) ? column.FieldName : column.Caption;
        }

        private static string[] Captions(List<GridColumn> columns)
        {
            return columns.Select(Caption).ToArray();
        }

        private List<string[]> ExportRows(List<GridColumn> columns)
        {
            return m_rows.Select(row => columns.Select(c => DisplayText(c, GetCellValue(row, c))).ToArray()).ToList();
        }

        private static string DisplayText(GridColumn column, object value)
        {
            if (value == null)
                return string.Empty;
            var combo = column.ColumnEdit as RepositoryItemImageComboBox;
            ImageComboBoxItem item = combo == null ? null : combo.GetItem(value);
            if (item != null)
                return item.Description ?? string.Empty;
            return column.DisplayFormat.Format(value);
        }

        private static bool IsCheckColumn(GridColumn column, object sampleRow)
        {
            if (column.ColumnEdit is RepositoryItemCheckEdit)
                return true;
            if (column.UnboundType != UnboundColumnType.Bound)
                return column.UnboundType == UnboundColumnType.Boolean;
            Type type = MemberType(sampleRow, column.FieldName);
            return type == typeof(bool) || type == typeof(bool?);
        }

        /// <summary>A bound column's value read from the row, else the value given by CustomUnboundColumnData.</summary>
        private object GetCellValue(object row, GridColumn column)
        {
            bool found = false;
            object value = null;
            if (column.UnboundType == UnboundColumnType.Bound)
                value = ReadMember(row, column.FieldName, out found);
            if (found)
                return value;
            var e = new CustomColumnDataEventArgs(column, row, null, true);
            CustomUnboundColumnData?.Invoke(this, e);
            return e.Value;
        }

        private void Sort()
        {
            var keys = SortInfo.Where(s => s.Column != null && s.SortOrder != ColumnSortOrder.None).ToList();
            if (keys.Count == 0 || m_rows.Count < 2)
                return;
            List<object[]> values = m_rows.Select(r => keys.Select(k => GetCellValue(r, k.Column)).ToArray()).ToList();
            List<int> order = Enumerable.Range(0, m_rows.Count).ToList();
            order.Sort((a, b) =>
            {
                for (int k = 0; k < keys.Count; k++)
                {
                    int c = CompareValues(values[a][k], values[b][k]);
                    if (c != 0)
                        return keys[k].SortOrder == ColumnSortOrder.Descending ? -c : c;
                }
                return a.CompareTo(b);
            });
            List<object> rows = m_rows;
            m_rows = order.Select(i => rows[i]).ToList();
        }

        private static int CompareValues(object x, object y)
        {
            if (x == null)
                return y == null ? 0 : -1;
            if (y == null)
                return 1;
            if (x.GetType() == y.GetType() && x is IComparable)
                return ((IComparable)x).CompareTo(y);
            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
        }

        /// <summary>Creates a visible column for each browsable property of the source's rows.</summary>
        private void PopulateColumns(object source)
        {
            int index = 0;
            foreach (PropertyDescriptor property in ListBindingHelper.GetListItemProperties(source))
            {
                if (!property.IsBrowsable)
                    continue;
                Columns.Add(new GridColumn
                {
                    Name = "col" + property.Name,
                    FieldName = property.Name,
                    Caption = Regex.Replace(property.Name, "(?<=[a-z])(?=[A-Z])", " "),
                    Visible = true,
                    VisibleIndex = index++
                });
            }
        }

        private static List<object> ReadRows(object source)
        {
            var rows = new List<object>();
            var listSource = source as IListSource;
            var items = (listSource != null ? listSource.GetList() : source) as IEnumerable;
            if (items != null && !(items is string))
            {
                foreach (object item in items)
                    rows.Add(item);
            }
            return rows;
        }

        private static MemberInfo FindMember(Type type, string name)
        {
            if (type == null || string.IsNullOrEmpty(name))
                return null;
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.Name == name && property.CanRead && property.GetIndexParameters().Length == 0)
                    return property;
            }
            return type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
        }

        private static Type MemberType(object row, string name)
        {
            var rowView = row as DataRowView;
            if (rowView != null)
                return rowView.DataView.Table.Columns.Contains(name) ? rowView.DataView.Table.Columns[name].DataType : null;
            MemberInfo member = FindMember(row == null ? null : row.GetType(), name);
            var property = member as PropertyInfo;
            return property != null ? property.PropertyType : member is FieldInfo ? ((FieldInfo)member).FieldType : null;
        }

        /// <summary>A public property or field of the row (a column of a DataRowView), by name.</summary>
        private static object ReadMember(object row, string name, out bool found)
        {
            found = false;
            var rowView = row as DataRowView;
            if (rowView != null)
            {
                if (string.IsNullOrEmpty(name) || !rowView.DataView.Table.Columns.Contains(name))
                    return null;
                found = true;
                object value = rowView[name];
                return value == DBNull.Value ? null : value;
            }
            MemberInfo member = FindMember(row == null ? null : row.GetType(), name);
            if (member == null)
                return null;
            found = true;
            var property = member as PropertyInfo;
            return property != null ? property.GetValue(row, null) : ((FieldInfo)member).GetValue(row);
        }

        private static void WriteMember(object row, string name, object value)
        {
            var rowView = row as DataRowView;
            if (rowView != null)
            {
                rowView[name] = value;
                rowView.EndEdit();
                return;
            }
            MemberInfo member = FindMember(row == null ? null : row.GetType(), name);
            var property = member as PropertyInfo;
            if (property != null && property.CanWrite)
                property.SetValue(row, value, null);
            else if (member is FieldInfo)
                ((FieldInfo)member).SetValue(row, value);
        }
    }
}
