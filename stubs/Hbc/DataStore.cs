// Stand-in for the object data layer of the product's other assemblies: objects are bags of named
// values and named links (parent/child relations and references), kept in one in-memory store per model.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace TorneTec.Hbc.Data
{
    public interface IObjectBase { }

    public interface IDataAccessor<T>
    {
        T GetValue(IObjectBase obj);
    }

    /// <summary>Reads the value named <see cref="Name"/> of an object, converted to T.</summary>
    public class DataAccessor<T> : IDataAccessor<T>
    {
        public DataAccessor(string name) { Name = name; }
        public string Name { get; }
        public T GetValue(IObjectBase obj) => (T)DataObject.Convert((obj as DataObject)?.Get(Name), typeof(T));
    }

    /// <summary>Reads the objects linked to an object under the relation <see cref="Name"/>.</summary>
    public class Relation : IForest<IObjectBase>
    {
        public Relation(string name) { Name = name; }
        public string Name { get; }
        public IEnumerable<IObjectBase> Children(IObjectBase obj) => (obj as DataObject)?.Linked(Name).ToList() ?? new List<IObjectBase>();
    }

    /// <summary>One object: its kind ("KMatrix.Frame"), the kinds it counts as, its values and links.</summary>
    public class DataObject : IObjectBase
    {
        internal DataObject(DataStore store, string kind)
        {
            Store = store;
            Kind = kind;
            Kinds.AddRange(DataStore.KindsOf(kind));
        }

        public DataStore Store { get; internal set; }
        public string Kind { get; }
        public List<string> Kinds { get; } = new List<string>();
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();
        public Dictionary<string, List<IObjectBase>> Links { get; } = new Dictionary<string, List<IObjectBase>>();

        public string Id => Get("Id") as string;
        public string ShortName => Get("ShortName") as string;
        public bool Is(string kind) => Kinds.Contains(kind);
        public object Get(string name) => Values.TryGetValue(name, out object v) ? v : null;
        public T Get<T>(string name) => (T)Convert(Get(name), typeof(T));

        public void Set(string name, object value)
        {
            if (name == "Id" && Store != null)
            {
                if (Id != null) Store.ById.Remove(Id);
                if (value != null) Store.ById[(string)value] = this;
            }
            if (value == null) Values.Remove(name); else Values[name] = value;
        }

        /// <summary>The objects linked under the relation name (a new empty list when none).</summary>
        public List<IObjectBase> Linked(string name) => Links.TryGetValue(name, out var l) ? l : new List<IObjectBase>();

        public IEnumerable<DataObject> Children => Links.Where(p => p.Key.StartsWith("IsParentOf")).SelectMany(p => p.Value).Cast<DataObject>().Distinct();
        public IEnumerable<DataObject> Parents => Links.Where(p => p.Key.StartsWith("IsChildOf")).SelectMany(p => p.Value).Cast<DataObject>().Distinct();

        internal void Add(string name, IObjectBase o)
        {
            if (!Links.TryGetValue(name, out var l)) Links[name] = l = new List<IObjectBase>();
            if (!l.Contains(o)) l.Add(o);
        }

        internal void Drop(string name, IObjectBase o)
        {
            if (Links.TryGetValue(name, out var l) && l.Remove(o) && l.Count == 0) Links.Remove(name);
        }

        public override string ToString() => ShortName ?? Id ?? Kind;

        /// <summary>Converts a stored value to the type a reader asks for (enum, number, string, nullable).</summary>
        public static object Convert(object v, Type t)
        {
            Type u = Nullable.GetUnderlyingType(t) ?? t;
            if (v == null || (v is string s0 && s0.Length == 0 && u != typeof(string)))
                return t.IsValueType && Nullable.GetUnderlyingType(t) == null ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(v)) return v;
            if (u.IsEnum) return v is string s ? Enum.Parse(u, s, true) : Enum.ToObject(u, System.Convert.ToInt64(v, CultureInfo.InvariantCulture));
            if (u == typeof(string)) return System.Convert.ToString(v, CultureInfo.InvariantCulture);
            if (v is Enum) v = System.Convert.ToInt64(v);
            if (u == typeof(bool) && v is string b) return bool.Parse(b);
            return System.Convert.ChangeType(v, u, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>All objects of one model ("KMatrix", "BusCfg").</summary>
    public class DataStore
    {
        /// <summary>Kind → the kind it directly counts as (e.g. "KMatrix.InPort" → "KMatrix.AbstractPort").</summary>
        public static readonly Dictionary<string, string> BaseKinds = new Dictionary<string, string>
        {
            ["KMatrix.InPort"] = "KMatrix.AbstractPort", ["KMatrix.OutPort"] = "KMatrix.AbstractPort",
            ["BusCfg.InPort"] = "BusCfg.AbstractPort", ["BusCfg.OutPort"] = "BusCfg.AbstractPort",
            ["BusCfg.GroundStateTask"] = "BusCfg.AbstractTask", ["BusCfg.ApplicationTask"] = "BusCfg.AbstractTask",
            ["BusCfg.CommunicationTask"] = "BusCfg.AbstractTask", ["BusCfg.AbstractNamedElement"] = "BusCfg.Element",
        };

        /// <summary>The kinds an object of the kind counts as: itself, its base kinds, then the model's AbstractNamedElement (BusCfg) and Element.</summary>
        internal static IEnumerable<string> KindsOf(string kind)
        {
            string model = kind.Substring(0, kind.IndexOf('.')), top = model == "BusCfg" ? "BusCfg.AbstractNamedElement" : model + ".Element";
            for (string k = kind; k != null; k = BaseKinds.TryGetValue(k, out string b) ? b : k == top || k == model + ".Element" ? null : top) yield return k;
        }

        private int m_Next;

        public DataStore(string model) { Model = model; }

        public string Model { get; }
        public List<DataObject> Objects { get; } = new List<DataObject>();
        internal Dictionary<string, DataObject> ById { get; } = new Dictionary<string, DataObject>();

        /// <summary>Creates an object of the kind ("KMatrix.Frame" or just "Frame"); Id defaults to a new unique one.</summary>
        public DataObject Create(string kind, string id = null, string shortName = null)
        {
            var o = new DataObject(this, kind.Contains(".") ? kind : Model + "." + kind);
            Objects.Add(o);
            while (id == null && ById.ContainsKey(Model + "_" + m_Next)) m_Next++;
            o.Set("Id", id ?? Model + "_" + m_Next++);
            o.Set("ShortName", shortName);
            return o;
        }

        public DataObject Find(string id) => id != null && ById.TryGetValue(id, out var o) ? o : null;

        public IEnumerable<DataObject> OfKind(string kind) => Objects.Where(o => o.Is(kind.Contains(".") ? kind : Model + "." + kind));

        /// <summary>Links parent and child: IsParentOf{kind of child} on the parent, IsChildOf{kind of parent} on the child, for every kind each counts as.</summary>
        public static void Link(IObjectBase parent, IObjectBase child)
        {
            DataObject p = (DataObject)parent, c = (DataObject)child;
            foreach (string k in c.Kinds) p.Add("IsParentOf" + k.Replace(".", ""), c);
            foreach (string k in p.Kinds) c.Add("IsChildOf" + k.Replace(".", ""), p);
        }

        public static void Unlink(IObjectBase parent, IObjectBase child)
        {
            DataObject p = (DataObject)parent, c = (DataObject)child;
            foreach (string k in c.Kinds) p.Drop("IsParentOf" + k.Replace(".", ""), c);
            foreach (string k in p.Kinds) c.Drop("IsChildOf" + k.Replace(".", ""), p);
        }

        /// <summary>Adds a named reference from → to (and the reverse entry "{name}Of" on the target).</summary>
        public static void Ref(IObjectBase from, string name, IObjectBase to)
        {
            ((DataObject)from).Add(name, to);
            ((DataObject)to).Add(name + "Of", from);
        }

        /// <summary>Removes the object and every link to it; with withChildren also its children of this store that have no other parent.</summary>
        public void Remove(IObjectBase obj, bool withChildren = false)
        {
            var o = (DataObject)obj;
            if (o.Store != this) return;
            if (withChildren)
            {
                foreach (DataObject c in o.Children.Where(c => c.Store == this && c.Parents.All(p => p == o)).ToList()) Remove(c, true);
            }
            foreach (var pair in o.Links.ToList())
            {
                foreach (DataObject other in pair.Value.ToList())
                {
                    foreach (string name in other.Links.Where(l => l.Value.Contains(o)).Select(l => l.Key).ToList()) other.Drop(name, o);
                }
            }
            o.Links.Clear();
            Objects.Remove(o);
            if (o.Id != null && Find(o.Id) == o) ById.Remove(o.Id);
            o.Store = null;
        }

        /// <summary>Removes all objects (links from other stores to them are dropped too).</summary>
        public void Clear()
        {
            foreach (DataObject o in Objects)
            {
                foreach (DataObject other in o.Links.Values.SelectMany(l => l).Cast<DataObject>().Where(x => x.Store != this && x.Store != null))
                {
                    foreach (string name in other.Links.Where(l => l.Value.Contains(o)).Select(l => l.Key).ToList()) other.Drop(name, o);
                }
                o.Store = null;
            }
            Objects.Clear();
            ById.Clear();
            m_Next = 0;
        }
    }
}
