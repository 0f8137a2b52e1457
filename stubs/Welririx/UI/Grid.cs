// Stand-in for the platform's grid (Welririx.UI.Web.Controls.Grid) and its server-side state
// (GridState): columns from markup or code, rows from a bound collection (DataSource) or a
// DataTable, tick boxes, key column, zoom and rule links, editable cells.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.UI.Web.Controls
{
    public enum DataType { String, Int, Float, Currency, Money, Date, Boolean }

    public class GridColumn
    {
        public GridColumn() { }
        public GridColumn(string id, string header) { ID = id; Header = header; }
        public GridColumn(string id, string header, string dataField) : this(id, header) { DataField = dataField; }

        public string ID { get; set; }
        public string Header { get; set; }
        /// <summary>Property path of the bound collection's item, or the internal column ID.</summary>
        public string DataField { get; set; }
        public Unit Width { get; set; }
        public DataType DataType { get; set; }
        public EditBox.TextFormats Format { get; set; }
        public int DecimalPlaces { get; set; }
        /// <summary>Moniker of the applet a click on the cell opens with the ZoomColumn's value.</summary>
        public string Zoom { get; set; }
        public string ZoomColumn { get; set; }
        /// <summary>Applet rule a click on the cell runs with the ZoomColumn's (or its own) value.</summary>
        public string Rule { get; set; }
        public string Moniker { get; set; }
        public bool HideAlways { get; set; }
        public bool Editable { get; set; }
    }

    public class GridColumnCollection : List<GridColumn> { }

    public class GridState
    {
        internal VisualApplet Applet;
        internal bool Loaded;

        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public string KeyColumn { get; set; }
        public string SortColumn { get; set; }
        public string DataSource { get; set; }
        public string RowRule { get; set; }
        public string RowEditRule { get; set; }
        public bool Selectable { get; set; }
        public DataView Data { get; private set; } = new DataView(new DataTable());
        public GridRowCollection SelectedRows { get; internal set; } = new GridRowCollection();
        public object SelectedKey { get; internal set; }

        /// <summary>Reads the bound collection again.</summary>
        public Result Refresh(bool reload)
        {
            if (string.IsNullOrEmpty(DataSource) || Applet == null) return Result.Success;
            var table = new DataTable();
            var cols = Columns.Where(c => !string.IsNullOrEmpty(c.DataField)).ToList();
            var items = (Applet.CompList.Get(DataSource) as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            var rows = items.Select(item => cols.Select(c => Value(item, c.DataField)).ToArray()).ToList();
            for (int i = 0; i < cols.Count; i++)
            {
                Type t = rows.Select(r => r[i]).FirstOrDefault(v => v != null)?.GetType() ?? typeof(string);
                table.Columns.Add(cols[i].ID, t.IsEnum || typeof(IComponent).IsAssignableFrom(t) ? typeof(string) : t);
            }
            foreach (var r in rows) table.Rows.Add(r.Select(v => v is Enum || v is IComponent ? Html.Display(v) : v ?? DBNull.Value).ToArray());
            return AddData(table);
        }

        static object Value(object item, string path)
        {
            object v = PropertyPath.Get(item, path);
            int dot = path.IndexOf('.');
            return v == null && dot > 0 ? PropertyPath.Get(item, path.Substring(dot + 1)) : v;
        }

        public Result AddData(DataTable table) => AddData(table, true);

        public Result AddData(DataTable table, bool clear)
        {
            Data = new DataView(table ?? new DataTable());
            if (!string.IsNullOrEmpty(SortColumn) && Data.Table.Columns.Contains(SortColumn)) Data.Sort = SortColumn;
            Loaded = true;
            return ClearSelections();
        }

        public Result ClearSelections()
        {
            SelectedRows = new GridRowCollection();
            SelectedKey = null;
            return Result.Success;
        }

        /// <summary>Edited cells are written into the data as they are posted, so nothing is left to do.</summary>
        public Result SynchronizeDataView(string filter) => Result.Success;

        internal int RowCount => Data.Count;

        internal GridRow Row(int index)
        {
            DataRowView rv = Data[index];
            var cells = new GridCellCollection();
            foreach (DataColumn dc in Data.Table.Columns)
                cells.Add(new GridCell(Columns.FirstOrDefault(c => c.ID == dc.ColumnName) ?? new GridColumn(dc.ColumnName, dc.ColumnName, dc.ColumnName), rv[dc.ColumnName]));
            return new GridRow(index, cells, KeyColumn != null && Data.Table.Columns.Contains(KeyColumn) ? rv[KeyColumn] : null);
        }

        /// <summary>Makes the row the one selection (a click in a grid without tick boxes).</summary>
        internal void Choose(int index)
        {
            if (index < 0 || index >= RowCount) return;
            SelectedRows = new GridRowCollection { Row(index) };
            SelectedKey = SelectedRows[0].Key;
        }

        internal void LoadPosted(string name, NameValueCollection form)
        {
            if (Selectable)
            {
                SelectedRows = new GridRowCollection();
                foreach (string i in (form.GetValues(name + "$sel") ?? new string[0]))
                    if (Converter.CastToInt(i) < RowCount) SelectedRows.Add(Row(Converter.CastToInt(i)));
                SelectedKey = SelectedRows.Count > 0 ? SelectedRows[0].Key : null;
            }
            foreach (var col in Columns.Where(c => c.Editable && Data.Table.Columns.Contains(c.ID)))
                for (int i = 0; i < RowCount; i++)
                {
                    string v = form[name + "$c$" + i + "$" + col.ID];
                    if (v == null) continue;
                    Type t = Data.Table.Columns[col.ID].DataType;
                    Data[i][col.ID] = v.Trim().Length == 0 ? (object)DBNull.Value
                        : t == typeof(string) ? v : System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
                }
        }

        public class GridRow
        {
            internal GridRow(int index, GridCellCollection cells, object key) { Index = index; Cells = cells; Key = key; }
            public int Index { get; }
            public GridCellCollection Cells { get; }
            public object Key { get; }
        }

        public class GridCell
        {
            internal GridCell(GridColumn column, object value) { Column = column; Value = value; }
            public GridColumn Column { get; }
            public object Value { get; }
        }

        public class GridCellCollection : IEnumerable
        {
            readonly List<GridCell> cells = new List<GridCell>();
            internal void Add(GridCell cell) => cells.Add(cell);
            public GridCell this[int index] => cells[index];
            public GridCell this[string columnId] => cells.FirstOrDefault(c => c.Column.ID == columnId);
            public GridCell GetByInternalColumnID(string id) => cells.FirstOrDefault(c => c.Column.DataField == id) ?? this[id];
            public int Count => cells.Count;
            public IEnumerator GetEnumerator() => cells.GetEnumerator();
        }

        public class GridRowCollection : IEnumerable
        {
            readonly List<GridRow> rows = new List<GridRow>();
            public void Add(GridRow row) => rows.Add(row);
            public void Clear() => rows.Clear();
            public int Count => rows.Count;
            public GridRow this[int index] => rows[index];
            public IEnumerator GetEnumerator() => rows.GetEnumerator();
        }
    }

    [ParseChildren(true, "Columns"), PersistChildren(false)]
    public class Grid : WebControl, IStateful, IPostable
    {
        public GridState State { get; private set; } = new GridState();
        public GridColumnCollection Columns => State.Columns;
        public string KeyColumn { get { return State.KeyColumn; } set { State.KeyColumn = value; } }
        public string SortColumn { get { return State.SortColumn; } set { State.SortColumn = value; } }
        /// <summary>"CompId.Path" of the collection the rows come from.</summary>
        public string DataSource { get { return State.DataSource; } set { State.DataSource = value; } }
        /// <summary>Rule a row's Open button runs with the row's key.</summary>
        public string RowRule { get { return State.RowRule; } set { State.RowRule = value; } }
        /// <summary>Rule run when an editable cell changes.</summary>
        public string RowEditRule { get { return State.RowEditRule; } set { State.RowEditRule = value; } }
        /// <summary>Rows have tick boxes (SelectedRows); without them a click selects its row.</summary>
        public bool Selectable { get { return State.Selectable; } set { State.Selectable = value; } }

        public Result AddData(DataTable table) => State.AddData(table);

        public object SaveState() => State;
        public void LoadState(object state) => State = (GridState)state;
        public void LoadPosted(NameValueCollection form) => State.LoadPosted(UniqueID, form);

        protected override void Render(HtmlTextWriter writer)
        {
            var cols = Columns.Count > 0 ? Columns.Where(c => !c.HideAlways).ToList()
                : State.Data.Table.Columns.Cast<DataColumn>().Select(d => new GridColumn(d.ColumnName, d.ColumnName)).ToList();
            writer.Write("<table class=\"wx-grid\" id=\"" + ClientID + "\" border=\"1\"><tr>");
            if (Selectable || !string.IsNullOrEmpty(RowRule)) writer.Write("<th></th>");
            foreach (var c in cols) writer.Write("<th>" + HttpUtility.HtmlEncode(c.Header ?? c.ID) + "</th>");
            writer.Write("</tr>");
            var selected = new HashSet<int>(State.SelectedRows.Cast<GridState.GridRow>().Select(r => r.Index));
            for (int i = 0; i < State.RowCount; i++)
            {
                DataRowView row = State.Data[i];
                writer.Write("<tr>");
                if (Selectable)
                    writer.Write("<td><input type=\"checkbox\" name=\"" + UniqueID + "$sel\" value=\"" + i + "\"" + (selected.Contains(i) ? " checked=\"checked\"" : "") + " /></td>");
                else if (!string.IsNullOrEmpty(RowRule))
                    writer.Write("<td>" + Html.Button(ID + "|" + RowRule + "|" + i + "|" + Cell(row, KeyColumn), "Open", true) + "</td>");
                foreach (var c in cols) writer.Write("<td>" + CellHtml(row, i, c) + "</td>");
                writer.Write("</tr>");
            }
            writer.Write("</table>");
        }

        static object Cell(DataRowView row, string column) =>
            column != null && row.DataView.Table.Columns.Contains(column) ? row[column] : null;

        string CellHtml(DataRowView row, int i, GridColumn c)
        {
            object value = Cell(row, c.ID);
            if (c.Editable)
                return "<input name=\"" + UniqueID + "$c$" + i + "$" + c.ID + "\" value=\"" + HttpUtility.HtmlAttributeEncode(Format(value, c)) + "\""
                    + (string.IsNullOrEmpty(RowEditRule) ? "" : " onchange=\"wx('" + ID + "|" + RowEditRule + "|" + i + "|')\"") + " />";
            string text = Format(value, c);
            string arg = Html.Display(Cell(row, c.ZoomColumn ?? c.ID));
            if (!string.IsNullOrEmpty(c.Zoom) && text.Length > 0) return Html.Button(ID + "|__open|" + i + "|" + c.Zoom + "|" + arg, text, true);
            if (!string.IsNullOrEmpty(c.Rule) && text.Length > 0) return Html.Button(ID + "|" + c.Rule + "|" + i + "|" + arg, text, true);
            return HttpUtility.HtmlEncode(text);
        }

        static string Format(object value, GridColumn c)
        {
            bool money = c.DataType == DataType.Money || c.DataType == DataType.Currency;
            if ((value is double || value is decimal || value is float) && (money || c.DecimalPlaces > 0))
                return System.Convert.ToDouble(value).ToString("F" + (c.DecimalPlaces > 0 ? c.DecimalPlaces : 2), CultureInfo.InvariantCulture);
            return value is int n ? n.ToString(CultureInfo.InvariantCulture) : Html.Display(value);
        }
    }
}
