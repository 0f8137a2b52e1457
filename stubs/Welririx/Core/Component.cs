// Stand-in for the platform's business component layer (Welririx.Core.Business): components
// whose scalar properties are the columns of their table, sub-components stored by key and
// loaded on first use, child collections, CompList and creation by moniker or interface.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
    public interface IComponent
    {
        /// <summary>The row key (keys of 1 or less mean "nothing").</summary>
        int Key { get; set; }
        bool ProcessCollectionsRecursively { get; set; }
        int CollectionMaxRecords { get; set; }
        Result Load();
        Result LoadByKey();
        Result LoadByID();
        Result Load(DBOperativeCollection operatives);
        Result Add();
        Result Update();
        Result Clear();
        object GetProperty(string name);
        Result BeginTransaction(string name);
        Result CommitTransaction(string name);
        Result RollBackTransaction(string name);
    }

    public interface IComponentCollection : IComponent, IEnumerable
    {
        int Count { get; }
        IComponent this[int index] { get; }
        Result Add(IComponent component);
        Result FindByKey(object key, out IComponent found);
        Result RemoveByKey(int key);
        Result Load(DBOperativeCollection fields, DBOperativeCollection filters, DBOperativeCollection orders);
    }

    internal enum PropertyKind { Scalar, Sub, Collection }

    internal class PropertyMeta
    {
        public string Name; public Type Type; public PropertyKind Kind; public Type Concrete; public PropertyInfo Info;
    }

    /// <summary>What the database needs to know of a component class: table, key, ID fields, columns.</summary>
    internal class ComponentMeta
    {
        static readonly Dictionary<Type, ComponentMeta> cache = new Dictionary<Type, ComponentMeta>();
        public string TableName, KeyField;
        public string[] IDFields;
        public readonly Dictionary<string, PropertyMeta> Properties = new Dictionary<string, PropertyMeta>(StringComparer.OrdinalIgnoreCase);
        public IEnumerable<PropertyMeta> Columns => Properties.Values.Where(p => p.Kind != PropertyKind.Collection && p.Info.CanWrite);

        public PropertyMeta Property(string name) { PropertyMeta p; return Properties.TryGetValue(name, out p) ? p : null; }

        public static ComponentMeta Of(Type type)
        {
            lock (cache)
            {
                ComponentMeta m;
                if (cache.TryGetValue(type, out m)) return m;
                var proto = (Component)Activator.CreateInstance(type);
                m = new ComponentMeta { TableName = proto.TableName, KeyField = proto.KeyField, IDFields = proto.IDFields };
                foreach (var pi in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (pi.GetIndexParameters().Length > 0 || pi.Name == "Key" || m.Properties.ContainsKey(pi.Name)) continue;
                    if (pi.DeclaringType == typeof(Component)) continue;
                    var pm = new PropertyMeta { Name = pi.Name, Type = pi.PropertyType, Info = pi };
                    if (typeof(IComponentCollection).IsAssignableFrom(pi.PropertyType)) pm.Kind = PropertyKind.Collection;
                    else if (typeof(IComponent).IsAssignableFrom(pi.PropertyType)) { pm.Kind = PropertyKind.Sub; pm.Concrete = ComponentFactory.Concrete(pi.PropertyType); }
                    else if (pi.PropertyType != typeof(string) && !pi.PropertyType.IsValueType) continue;
                    m.Properties[pi.Name] = pm;
                }
                cache[type] = m;
                return m;
            }
        }
    }

    /// <summary>Creates components by moniker (the full class name) or by interface.</summary>
    public static class ComponentFactory
    {
        static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>();

        public static Type FindType(string fullName) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName, false)).FirstOrDefault(t => t != null);

        /// <summary>The class to create for a declared type: itself, or the class that implements
        /// the interface (the one named like it first).</summary>
        public static Type Concrete(Type declared)
        {
            if (!declared.IsInterface && !declared.IsAbstract) return declared;
            lock (concrete)
            {
                Type t;
                if (concrete.TryGetValue(declared, out t)) return t;
                string name = declared.Name.Substring(1);
                if (name.EndsWith("Base")) name = name.Substring(0, name.Length - 4);
                var candidates = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                    .Where(x => x.IsClass && !x.IsAbstract && declared.IsAssignableFrom(x) && x.GetConstructor(Type.EmptyTypes) != null)
                    .OrderBy(x => x.Name == name ? 0 : 1).ToList();
                t = candidates.FirstOrDefault();
                if (t != null) concrete[declared] = t;
                return t;
            }
        }

        public static IComponent Create(string moniker)
        {
            Type t = FindType(moniker);
            return t == null ? null : (IComponent)Activator.CreateInstance(t);
        }

        public static T Create<T>() where T : class => (T)Activator.CreateInstance(Concrete(typeof(T)));
    }

    /// <summary>A single component: scalar properties are columns, sub-components are stored as the
    /// referenced row's key and loaded on first use, collections are the child rows.</summary>
    public abstract class Component : IComponent
    {
        internal Dictionary<string, object> values = new Dictionary<string, object>();
        internal Dictionary<string, int> subKeys = new Dictionary<string, int>();

        protected internal virtual string TableName => GetType().Name;
        protected internal virtual string KeyField => TableName + "Key";
        /// <summary>Fields Load() goes by when the first of them is set.</summary>
        protected internal virtual string[] IDFields => new string[0];

        internal ComponentMeta Meta => ComponentMeta.Of(GetType());

        public int Key
        {
            get { return Converter.CastToInt(Value(KeyField)); }
            set { values[KeyField] = value; }
        }

        public bool ProcessCollectionsRecursively { get; set; }
        public int CollectionMaxRecords { get; set; }

        object Value(string name) { object v; return values.TryGetValue(name, out v) ? v : null; }

        protected T Get<T>([CallerMemberName] string name = null)
        {
            object v = Value(name);
            if (v is T) return (T)v;
            return (T)Database.FromCell(null, typeof(T));
        }

        protected void Set(object value, [CallerMemberName] string name = null)
        {
            values[name] = value;
            subKeys.Remove(name);
        }

        /// <summary>The sub-component under name, created on first use and loaded by its stored key.</summary>
        protected T Sub<T>([CallerMemberName] string name = null) where T : class
        {
            object v = Value(name);
            if (v is T) return (T)v;
            var sub = ComponentFactory.Create<T>();
            int key;
            if (subKeys.TryGetValue(name, out key))
            {
                ((IComponent)sub).Key = key;
                ((IComponent)sub).LoadByKey();
            }
            values[name] = sub;
            return sub;
        }

        /// <summary>The collection of child rows whose parentProperty points at this component.</summary>
        protected T Children<T>(string parentProperty, [CallerMemberName] string name = null) where T : class
        {
            object v = Value(name);
            if (v is T) return (T)v;
            var coll = (ComponentCollection)(object)ComponentFactory.Create<T>();
            coll.Parent = this;
            coll.ParentProperty = parentProperty;
            if (Key > 0) coll.LoadChildren();
            values[name] = coll;
            return (T)(object)coll;
        }

        bool IsSet(string field)
        {
            var p = Meta.Property(field);
            if (p == null) return false;
            object v = p.Info.GetValue(this);
            if (v is string s) return s.Length > 0;
            if (v is IComponent c) return c.Key > 1;
            return Converter.CastToInt(v) != 0;
        }

        public virtual Result Load() => IDFields.Length > 0 && IsSet(IDFields[0]) ? LoadByID() : LoadByKey();

        public virtual Result LoadByKey()
        {
            lock (Database.Sync) return Fill(Database.FindByKey(Database.Table(TableName), KeyField, Key));
        }

        public virtual Result LoadByID()
        {
            lock (Database.Sync)
            {
                var ids = IDFields.Where(IsSet).ToList();
                if (ids.Count == 0) return Result.NoDataFound;
                var filter = new DBOperativeCollection();
                foreach (string f in ids)
                    filter.Add(new IDOperativeByCommonID("", TableName + "." + f, ComparisonOperator.Equals, Meta.Property(f).Info.GetValue(this)));
                return Fill(Rows(filter).FirstOrDefault());
            }
        }

        public virtual Result Load(DBOperativeCollection operatives)
        {
            lock (Database.Sync) return Fill(Rows(operatives).FirstOrDefault());
        }

        /// <summary>Rows that match filter; the blank row (key 1) is reached by key only.</summary>
        internal IEnumerable<DataRow> Rows(DBOperativeCollection filter) =>
            Database.Table(TableName).Rows.Cast<DataRow>()
                .Where(r => Converter.CastToInt(Database.Cell(r, KeyField)) > 1 && (filter == null || filter.Matches(GetType(), r))).ToList();

        /// <summary>Takes the row's values; sub-components and collections are dropped so that they
        /// load afresh. No row leaves the component as it was.</summary>
        internal Result Fill(DataRow row)
        {
            if (row == null) return Result.NoDataFound;
            values.Clear();
            subKeys.Clear();
            foreach (var p in Meta.Columns)
            {
                string cell = Database.Cell(row, p.Name);
                if (p.Kind == PropertyKind.Sub) subKeys[p.Name] = Converter.CastToInt(cell);
                else values[p.Name] = Database.FromCell(cell, p.Type);
            }
            return Result.Success;
        }

        void Write(DataRow row)
        {
            foreach (var p in Meta.Columns)
            {
                object v;
                if (p.Kind == PropertyKind.Sub)
                    Database.SetCell(row, p.Name, (values.TryGetValue(p.Name, out v) ? KeyOf((Component)v) : subKeys.TryGetValue(p.Name, out int k) ? Math.Max(k, 1) : 1).ToString());
                else
                    Database.SetCell(row, p.Name, Database.ToCell(p.Info.GetValue(this)));
            }
        }

        /// <summary>The key a reference stores: a sub-component whose ID is set is found by it, and
        /// points at nothing (1) when no row has that ID.</summary>
        static int KeyOf(Component c)
        {
            if (c.IDFields.Length > 0 && c.IsSet(c.IDFields[0]))
            {
                var probe = (Component)Activator.CreateInstance(c.GetType());
                foreach (string f in c.IDFields) probe.values[f] = c.Meta.Property(f).Info.GetValue(c);
                c.Key = probe.LoadByID().IsNoDataFound ? 1 : probe.Key;
            }
            return Math.Max(c.Key, 1);
        }

        public virtual Result Add()
        {
            lock (Database.Sync)
            {
                DataTable t = Database.Table(TableName);
                Key = Database.NextKey(t, KeyField);
                DataRow row = t.NewRow();
                Write(row);
                t.Rows.Add(row);
                Result r = Result.Success;
                if (ProcessCollectionsRecursively)
                    foreach (var c in values.Values.OfType<ComponentCollection>().ToList()) r += c.SaveChildren(this, true);
                return r;
            }
        }

        public virtual Result Update()
        {
            lock (Database.Sync)
            {
                DataRow row = Database.FindByKey(Database.Table(TableName), KeyField, Key);
                if (row == null) return Result.Error(1001, TableName + " " + Key + " is not on file.");
                Write(row);
                Result r = Result.Success;
                if (ProcessCollectionsRecursively)
                    foreach (var c in values.Values.OfType<ComponentCollection>().ToList()) r += c.SaveChildren(this, false);
                return r;
            }
        }

        public virtual Result Clear()
        {
            values.Clear();
            subKeys.Clear();
            return Result.Success;
        }

        internal void CopyFrom(Component other)
        {
            values = new Dictionary<string, object>(other.values);
            subKeys = new Dictionary<string, int>(other.subKeys);
        }

        public object GetProperty(string name) => PropertyPath.Get(this, name);

        public Result BeginTransaction(string name) { Database.Begin(); return Result.Success; }
        public Result CommitTransaction(string name) { Database.Commit(); return Result.Success; }
        public Result RollBackTransaction(string name) { Database.Rollback(); return Result.Success; }
    }

    /// <summary>Base of component collections: rows of one component class.</summary>
    public abstract class ComponentCollection : IComponentCollection
    {
        protected readonly List<Component> items = new List<Component>();
        internal Component Parent;
        internal string ParentProperty;

        public abstract Type ItemType { get; }
        /// <summary>
        /// In this stub a collection has no key of its own: Key is always 0, and assigning it does
        /// nothing.
        /// </summary>
        public int Key { get { return 0; } set { } }
        public bool ProcessCollectionsRecursively { get; set; }
        public int CollectionMaxRecords { get; set; }
        public int Count => items.Count;
        public IComponent this[int index] => items[index];
        public IEnumerator GetEnumerator() => items.GetEnumerator();

        Component NewItem() => (Component)Activator.CreateInstance(ItemType);

        Result Fill(IEnumerable<DataRow> rows, int max)
        {
            items.Clear();
            foreach (DataRow row in rows)
            {
                // A CollectionMaxRecords of 0 or less means no limit. With 3, only the first three
                // matching rows are kept.
                if (max > 0 && items.Count >= max) break;
                var item = NewItem();
                item.Fill(row);
                items.Add(item);
            }
            return items.Count == 0 ? Result.NoDataFound : Result.Success;
        }

        public Result Load(DBOperativeCollection operatives)
        {
            lock (Database.Sync) return Fill(NewItem().Rows(operatives), CollectionMaxRecords);
        }

        public Result Load(DBOperativeCollection fields, DBOperativeCollection filters, DBOperativeCollection orders)
        {
            lock (Database.Sync)
            {
                var rows = NewItem().Rows(filters);
                if (orders != null && orders.Count > 0)
                {
                    var list = rows.ToList();
                    var sorts = orders.OfType<IDOperativeByCommonID>().ToList();
                    list.Sort((a, b) => sorts.Select(o => o.CompareRows(ItemType, a, b)).FirstOrDefault(n => n != 0));
                    rows = list;
                }
                return Fill(rows, CollectionMaxRecords);
            }
        }

        public Result Load() => Parent != null ? LoadChildren() : Load(null);
        /// <summary>
        /// In this stub LoadByKey and LoadByID on a collection both just reload. They take the
        /// parent's children when there is a parent, and every row otherwise.
        /// </summary>
        public Result LoadByKey() => Load();
        public Result LoadByID() => Load();

        internal Result LoadChildren()
        {
            lock (Database.Sync)
                return Fill(NewItem().Rows(null).Where(r => Converter.CastToInt(Database.Cell(r, ParentProperty)) == Parent.Key), Parent.CollectionMaxRecords);
        }

        /// <summary>Saves each item against parent: all are added to a new parent; for an existing
        /// parent, items already on file are updated and the others added.</summary>
        internal Result SaveChildren(Component parent, bool parentIsNew)
        {
            Result r = Result.Success;
            foreach (var item in items)
            {
                item.values[ParentProperty ?? parent.TableName] = parent;
                bool onFile = !parentIsNew && item.Key > 1 && Database.FindByKey(Database.Table(item.TableName), item.KeyField, item.Key) != null;
                r += onFile ? item.Update() : item.Add();
            }
            return r;
        }

        public Result Add(IComponent component)
        {
            var copy = NewItem();
            copy.CopyFrom((Component)component);
            items.Add(copy);
            return Result.Success;
        }

        public Result Add() { Result r = Result.Success; foreach (var i in items) r += i.Add(); return r; }
        public Result Update() { Result r = Result.Success; foreach (var i in items) r += i.Update(); return r; }

        public Result FindByKey(object key, out IComponent found)
        {
            int k = Converter.CastToInt(key);
            found = items.FirstOrDefault(i => i.Key == k);
            return found == null ? Result.NoDataFound : Result.Success;
        }

        public Result RemoveByKey(int key)
        {
            int n = items.RemoveAll(i => i.Key == key);
            return n == 0 ? Result.NoDataFound : Result.Success;
        }

        public Result Clear() { items.Clear(); return Result.Success; }
        public object GetProperty(string name) => PropertyPath.Get(this, name);
        /// <summary>
        /// In this stub the transaction name is ignored. Each call acts on the whole in-memory
        /// Database and always reports Success.
        /// </summary>
        public Result BeginTransaction(string name) { Database.Begin(); return Result.Success; }
        public Result CommitTransaction(string name) { Database.Commit(); return Result.Success; }
        public Result RollBackTransaction(string name) { Database.Rollback(); return Result.Success; }
    }

    public abstract class ComponentCollection<T> : ComponentCollection where T : Component, new()
    {
        public override Type ItemType => typeof(T);
    }

    /// <summary>Reads and writes "Prop.Prop" paths on objects by reflection.</summary>
    public static class PropertyPath
    {
        public static object Get(object target, string path)
        {
            foreach (string part in path.Split('.'))
            {
                if (target == null) return null;
                var pi = target.GetType().GetProperty(part);
                if (pi == null) return null;
                target = pi.GetValue(target);
            }
            return target;
        }

        /// <summary>Sets the last property of path from text or a value, converted to its type.</summary>
        public static bool Set(object target, string path, object value)
        {
            string[] parts = path.Split('.');
            for (int i = 0; i < parts.Length - 1 && target != null; i++) target = Get(target, parts[i]);
            var pi = target?.GetType().GetProperty(parts[parts.Length - 1]);
            if (pi == null || !pi.CanWrite) return false;
            try
            {
                object v = value is string s && pi.PropertyType != typeof(string) ? Parse(s, pi.PropertyType) : value;
                pi.SetValue(target, v);
                return true;
            }
            catch (FormatException) { return false; }
            catch (ArgumentException) { return false; }
        }

        static object Parse(string s, Type t)
        {
            if (t == typeof(DateTime)) return s.Trim().Length == 0 ? NullDefault.DateTimeDefault : DateTime.Parse(s);
            if (t.IsEnum) return s.Trim().Length == 0 ? Activator.CreateInstance(t) : Enum.Parse(t, s, true);
            if (t == typeof(double)) return s.Trim().Length == 0 ? 0.0 : double.Parse(s, System.Globalization.NumberStyles.Any);
            if (t == typeof(int)) return s.Trim().Length == 0 ? 0 : int.Parse(s, System.Globalization.NumberStyles.Any);
            return Database.FromCell(s, t);
        }
    }

    /// <summary>The applet's components by ID.</summary>
    public class CompList
    {
        readonly List<KeyValuePair<string, IComponent>> list = new List<KeyValuePair<string, IComponent>>();

        public void Add(string moniker, string id) => Add(ComponentFactory.Create(moniker), id);

        public void Add(IComponent component, string id)
        {
            list.RemoveAll(p => p.Key == id);
            list.Add(new KeyValuePair<string, IComponent>(id, component));
        }

        public IComponent GetByID(string id) => list.FirstOrDefault(p => p.Key == id).Value;
        public T GetById<T>(string id) where T : class => GetByID(id) as T;
        public Result Clear() { list.Clear(); return Result.Success; }
        public IEnumerable<string> IDs => list.Select(p => p.Key);

        /// <summary>Value of "CompId.Prop.Prop".</summary>
        public object Get(string dataField)
        {
            int dot = dataField.IndexOf('.');
            object comp = GetByID(dot < 0 ? dataField : dataField.Substring(0, dot));
            return dot < 0 ? comp : PropertyPath.Get(comp, dataField.Substring(dot + 1));
        }

        public bool Set(string dataField, object value)
        {
            int dot = dataField.IndexOf('.');
            object comp = dot < 0 ? null : GetByID(dataField.Substring(0, dot));
            return comp != null && PropertyPath.Set(comp, dataField.Substring(dot + 1), value);
        }
    }
}
