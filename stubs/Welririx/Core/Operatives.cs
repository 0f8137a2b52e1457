// Stand-in for the platform's query operatives (Welririx.Core.Data): filters and orders over
// "Root.Property.Property" paths, evaluated against the in-memory database's rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Welririx.Core.Business;

namespace Welririx.Core.Data
{
    public enum ComparisonOperator
    {
        Equal, Equals, EqualsTo, NotEquals, Greater, GreaterThanEqual, LessThanEqual, LessOrEqual, Like, In
    }

    public enum OrderByDirection { Ascending, Descending }

    public enum Concatinator { And, Or }

    public abstract class IDOperative
    {
        internal abstract bool Matches(Type type, DataRow row);
    }

    public class DBOperativeCollection : List<IDOperative>
    {
        internal bool Matches(Type type, DataRow row, Concatinator join = Concatinator.And) =>
            Count == 0 || (join == Concatinator.And ? this.All(o => o.Matches(type, row)) : this.Any(o => o.Matches(type, row)));
    }

    /// <summary>A condition, order or field on a path such as "StockInformation.Part.PartNumber";
    /// the first part names the component and the schema name is not used.</summary>
    public class IDOperativeByCommonID : IDOperative
    {
        public string Schema { get; }
        public string CommonID { get; }
        public ComparisonOperator Operator { get; }
        public object Value { get; }
        public OrderByDirection Direction { get; }

        public IDOperativeByCommonID(string schema, string commonId) { Schema = schema; CommonID = commonId; }
        public IDOperativeByCommonID(string schema, string commonId, ComparisonOperator op, object value) : this(schema, commonId)
        {
            Operator = op; Value = value;
        }
        public IDOperativeByCommonID(string schema, string commonId, OrderByDirection direction) : this(schema, commonId)
        {
            Direction = direction;
        }

        string[] Path => CommonID.Split('.').Skip(1).ToArray();

        internal override bool Matches(Type type, DataRow row)
        {
            Type propType;
            string cell = Resolve(type, row, Path, out propType);
            switch (Operator)
            {
                case ComparisonOperator.In:
                    // In needs Value to be a collection. A cell equal to any of its items matches.
                    return ((IEnumerable)Value).Cast<object>().Any(v => Compare(cell, propType, v) == 0);
                case ComparisonOperator.Like:
                    // % stands for any run of characters and _ for one character. Every other
                    // character, brackets included, is literal, and case is ignored.
                    string pattern = "^" + Regex.Escape(Converter.CastToString(Value)).Replace("%", ".*").Replace("_", ".") + "$";
                    return Regex.IsMatch(Text(cell, propType), pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                case ComparisonOperator.NotEquals: return Compare(cell, propType, Value) != 0;
                case ComparisonOperator.Greater: return Compare(cell, propType, Value) > 0;
                case ComparisonOperator.GreaterThanEqual: return Compare(cell, propType, Value) >= 0;
                case ComparisonOperator.LessThanEqual:
                case ComparisonOperator.LessOrEqual: return Compare(cell, propType, Value) <= 0;
                // Equal, Equals, EqualsTo and any operator not listed above compare for equality.
                default: return Compare(cell, propType, Value) == 0;
            }
        }

        /// <summary>Walks the path from the row; a sub-component on the way is followed by its key,
        /// one at the end compares its key. Gives the cell text and the type of the last property.</summary>
        internal static string Resolve(Type type, DataRow row, string[] path, out Type propType)
        {
            propType = typeof(string);
            for (int i = 0; i < path.Length; i++)
            {
                var meta = ComponentMeta.Of(type);
                var prop = meta.Property(path[i]);
                if (prop == null || row == null) return null;
                string cell = Database.Cell(row, prop.Name);
                if (prop.Kind != PropertyKind.Sub) { propType = prop.Type; return cell; }
                var sub = ComponentMeta.Of(prop.Concrete);
                if (i == path.Length - 1 || path[i + 1] == sub.KeyField) { propType = typeof(int); return cell; }
                row = Database.FindByKey(Database.Table(sub.TableName), sub.KeyField, Converter.CastToInt(cell));
                type = prop.Concrete;
            }
            return null;
        }

        static string Text(string cell, Type type) => Converter.CastToString(Database.FromCell(cell, type) is Enum e ? e.ToString() : cell);

        internal static int Compare(string cell, Type type, object value)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (value is IComponent c) value = c.Key;
            if (type.IsEnum || type == typeof(string) || type == typeof(char))
            {
                string v = value is string s ? s : Database.ToCell(value is Enum || !type.IsEnum ? value : Enum.ToObject(type, value));
                return string.Compare(cell ?? "", v ?? "", StringComparison.OrdinalIgnoreCase);
            }
            if (type == typeof(DateTime))
                return ((DateTime)Database.FromCell(cell, type)).CompareTo(value is DateTime d ? d : (DateTime)Database.FromCell(Converter.CastToString(value), type));
            if (type == typeof(bool))
                return ((bool)Database.FromCell(cell, type)).CompareTo((bool)Database.FromCell(Database.ToCell(value), type));
            double left = Converter.CastToDouble(cell), right = value is bool b ? (b ? 1 : 0) : Converter.CastToDouble(value);
            return left.CompareTo(right);
        }

        internal int CompareRows(Type type, DataRow a, DataRow b)
        {
            Type ta, tb;
            string ca = Resolve(type, a, Path, out ta), cb = Resolve(type, b, Path, out tb);
            int n = ta == typeof(string) ? string.Compare(ca ?? "", cb ?? "", StringComparison.OrdinalIgnoreCase)
                : Compare(ca, ta, Database.FromCell(cb, ta));
            return Direction == OrderByDirection.Descending ? -n : n;
        }
    }

    /// <summary>A group of conditions joined by inner; the group joins the other conditions with
    /// And, the only outer joiner the module uses.</summary>
    public class IDOpNestCollection : IDOperative
    {
        readonly DBOperativeCollection ops;
        readonly Concatinator inner;

        public IDOpNestCollection(DBOperativeCollection ops, Concatinator outer, Concatinator inner)
        {
            this.ops = ops; this.inner = inner;
        }

        internal override bool Matches(Type type, DataRow row) => ops.Matches(type, row, inner);
    }
}
