// Stand-in for the ERP's database (Welririx.Core.Data): an in-memory DataSet with a table per
// component, filled at start from the data file named by the appSetting Welririx.DataFile.
// Cells hold invariant strings; changes last until the process ends.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Welririx.Core.Data
{
    public static class Database
    {
        public static readonly object Sync = new object();
        static DataSet data;
        static readonly Stack<DataSet> snapshots = new Stack<DataSet>();

        /// <summary>Reads the data file (DataSet XML, one element per row, columns as attributes).</summary>
        public static void Open(string path)
        {
            var ds = new DataSet();
            ds.ReadXml(path);
            lock (Sync) { data = ds; snapshots.Clear(); }
        }

        static DataSet Data
        {
            get
            {
                if (data == null)
                {
                    string file = ConfigurationManager.AppSettings["Welririx.DataFile"];
                    if (string.IsNullOrEmpty(file)) throw new InvalidOperationException("appSetting Welririx.DataFile is not set");
                    Open(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)));
                }
                return data;
            }
        }

        public static DataTable Table(string name)
        {
            DataTable t = Data.Tables[name];
            if (t == null) t = Data.Tables.Add(name);
            return t;
        }

        public static string Cell(DataRow row, string column) =>
            row.Table.Columns.Contains(column) && !row.IsNull(column) ? Convert.ToString(row[column], CultureInfo.InvariantCulture) : null;

        public static void SetCell(DataRow row, string column, string value)
        {
            if (!row.Table.Columns.Contains(column)) row.Table.Columns.Add(column, typeof(string));
            row[column] = (object)value ?? DBNull.Value;
        }

        public static DataRow FindByKey(DataTable table, string keyColumn, int key) =>
            key == 0 ? null : table.Rows.Cast<DataRow>().FirstOrDefault(r => ToInt(Cell(r, keyColumn)) == key);

        public static int NextKey(DataTable table, string keyColumn) =>
            table.Rows.Cast<DataRow>().Select(r => ToInt(Cell(r, keyColumn))).DefaultIfEmpty(1).Max() + 1;

        static int ToInt(string s) { int i; return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : 0; }

        // Transactions: a snapshot of the whole database; rollback puts it back.
        public static void Begin() { lock (Sync) snapshots.Push(Data.Copy()); }
        public static void Commit() { lock (Sync) if (snapshots.Count > 0) snapshots.Pop(); }
        public static void Rollback() { lock (Sync) if (snapshots.Count > 0) data = snapshots.Pop(); }

        /// <summary>Cell text of a value: invariant numbers, ISO dates, letter codes for lettered enums.</summary>
        public static string ToCell(object value)
        {
            switch (value)
            {
                case null: return null;
                case DBNull _: return null;
                case string s: return s;
                // Fractions of a second are kept (and dropped when zero), so changes made within one second
                // still sort in the order they were made.
                case DateTime d: return d == NullDefault.DateTimeDefault ? null : d.ToString("yyyy-MM-ddTHH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
                case bool b: return b ? "true" : "false";
                case char c: return c.ToString();
                case Enum e:
                    int n = Convert.ToInt32(e);
                    return n >= 'A' && n <= 'Z' ? ((char)n).ToString() : e.ToString();
                case Business.IComponent c: return c.Key.ToString(CultureInfo.InvariantCulture);
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        /// <summary>Typed value of cell text; a missing cell gives the type's blank value.</summary>
        public static object FromCell(string s, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string)) return s ?? "";
            if (string.IsNullOrEmpty(s))
            {
                if (type == typeof(DateTime)) return NullDefault.DateTimeDefault;
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsEnum)
            {
                if (s.Length == 1) return Enum.ToObject(type, (int)s[0]);
                return Enum.Parse(type, s, true);
            }
            if (type == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("Y", StringComparison.OrdinalIgnoreCase);
            if (type == typeof(char)) return s[0];
            if (type == typeof(DateTime)) return DateTime.Parse(s, CultureInfo.InvariantCulture);
            if (type == typeof(int)) return (int)double.Parse(s, CultureInfo.InvariantCulture);
            return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
        }
    }
}
