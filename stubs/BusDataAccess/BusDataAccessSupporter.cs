// Stand-in for the bus data access of the product's other assemblies: typed views over the in-memory
// stores of the K-matrix and the bus configuration. Each entity interface (IKMatrixFrame, IBusCfgECU ...)
// gets its Data accessors (reading the value named like the property), its Relations (reading the links
// named like the property) and TopNodes; the implementing classes are made at run time from the interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;

namespace torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common
{
    /// <summary>One entity (kind) of a model: its value accessors, its relations and its objects.</summary>
    public interface IEntity<TData, TRelations>
    {
        TData Data { get; }
        TRelations Relations { get; }
        IEnumerable<IObjectBase> TopNodes { get; }
        bool CanHandleEntity(IObjectBase obj);
        bool ContainsEntity(string id);
        IObjectBase GetEntity(string id);
    }

    public interface IElementData
    {
        IDataAccessor<string> Id { get; }
        IDataAccessor<string> ShortName { get; }
    }

    public interface INoRelations { }

    public interface IDataAccess
    {
        ITransactionAspect TransactionAspect { get; }
    }

    public interface IDataContainer
    {
        IDataAccess Access { get; }
        DataStore Store { get; }
    }

    /// <summary>Base of the generated classes: their properties return the values made for them.</summary>
    public abstract class Generated
    {
        public object[] Slots;
    }

    public class Entity<TData, TRelations> : Generated, IEntity<TData, TRelations>
    {
        public string Kind { get; private set; }
        public DataStore Store { get; private set; }
        public TData Data { get; private set; }
        public TRelations Relations { get; private set; }
        /// <summary>Live: each enumeration reads the store again (callers keep it across changes).</summary>
        public IEnumerable<IObjectBase> TopNodes { get { foreach (IObjectBase o in Store.OfKind(Kind).ToList()) yield return o; } }
        public bool CanHandleEntity(IObjectBase obj) => obj is DataObject o && o.Is(Kind);
        public bool ContainsEntity(string id) => GetEntity(id) != null;
        public IObjectBase GetEntity(string id) => Store.Find(id) is DataObject o && o.Is(Kind) ? o : null;

        public void Init(string kind, DataStore store)
        {
            Kind = kind;
            Store = store;
            Data = (TData)Generator.Create(typeof(TData), typeof(Generated), p => Activator.CreateInstance(typeof(DataAccessor<>).MakeGenericType(p.PropertyType.GetGenericArguments()), p.Name));
            Relations = (TRelations)Generator.Create(typeof(TRelations), typeof(Generated), p => new Relation(p.Name));
        }
    }

    /// <summary>Makes objects implementing an interface whose properties return values made from each property.</summary>
    public static class Generator
    {
        private static readonly ModuleBuilder s_Module = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("BusDataAccessViews"), AssemblyBuilderAccess.Run).DefineDynamicModule("BusDataAccessViews");
        private static readonly Dictionary<Type, (Type, PropertyInfo[])> s_Types = new Dictionary<Type, (Type, PropertyInfo[])>();

        public static object Create(Type iface, Type baseType, Func<PropertyInfo, object> make)
        {
            if (!s_Types.TryGetValue(iface, out var made))
            {
                TypeBuilder tb = s_Module.DefineType("View" + s_Types.Count + "_" + iface.Name, TypeAttributes.Public | TypeAttributes.Class, baseType, new[] { iface });
                var props = new List<PropertyInfo>();
                foreach (Type i in new[] { iface }.Concat(iface.GetInterfaces()).Where(i => !i.IsAssignableFrom(baseType)))
                {
                    foreach (PropertyInfo p in i.GetProperties())
                    {
                        MethodInfo get = p.GetGetMethod();
                        MethodBuilder mb = tb.DefineMethod(i.Name + "." + get.Name, MethodAttributes.Private | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot, p.PropertyType, Type.EmptyTypes);
                        ILGenerator il = mb.GetILGenerator();
                        il.Emit(OpCodes.Ldarg_0);
                        il.Emit(OpCodes.Ldfld, typeof(Generated).GetField("Slots"));
                        il.Emit(OpCodes.Ldc_I4, props.Count);
                        il.Emit(OpCodes.Ldelem_Ref);
                        il.Emit(OpCodes.Castclass, p.PropertyType);
                        il.Emit(OpCodes.Ret);
                        tb.DefineMethodOverride(mb, get);
                        props.Add(p);
                    }
                }
                s_Types[iface] = made = (tb.CreateType(), props.ToArray());
            }
            var obj = (Generated)Activator.CreateInstance(made.Item1);
            obj.Slots = made.Item2.Select(make).ToArray();
            return obj;
        }

        /// <summary>Makes the entities object of a model: one entity per property, its kind named like the property.</summary>
        public static T Entities<T>(DataStore store) => (T)Create(typeof(T), typeof(Generated), p => MakeEntity(p.PropertyType, store.Model + "." + p.Name, store));

        private static object MakeEntity(Type type, string kind, DataStore store)
        {
            Type[] args = type.GetInterfaces().Concat(new[] { type }).First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEntity<,>)).GetGenericArguments();
            object e = Create(type, typeof(Entity<,>).MakeGenericType(args), p => null);
            e.GetType().GetMethod("Init").Invoke(e, new object[] { kind, store });
            return e;
        }
    }
}

namespace torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel
{
    public interface IKMatrixData : IDataContainer
    {
        IKMatrixEntities Entities { get; }
    }

    public interface IBusCfgData : IDataContainer
    {
        IBusCfgEntities Entities { get; }
    }

    public class DataAccess : IDataAccess
    {
        public ITransactionAspect TransactionAspect { get; } = new TransactionAspect();
    }

    /// <summary>The typed entities of one store.</summary>
    public class ModelData<TEntities> : IDataContainer
    {
        public ModelData(DataStore store) { Store = store; Entities = Generator.Entities<TEntities>(store); }
        public TEntities Entities { get; }
        public IDataAccess Access { get; } = new DataAccess();
        public DataStore Store { get; }
    }

    public class KMatrixData : ModelData<IKMatrixEntities>, IKMatrixData
    {
        public KMatrixData(DataStore store) : base(store) { }
    }

    public class BusCfgData : ModelData<IBusCfgEntities>, IBusCfgData
    {
        public BusCfgData(DataStore store) : base(store) { }
    }
}

namespace torneTec.Bus.Common.BusDataAccessSupporter.Interfaces
{
    public interface IFlexRayDataModelAccess
    {
        IBusCfgData BusCfgData(object context);
        IKMatrixData KMatrixData(object context);
    }

    public interface IBusDataAccessSupporter
    {
        IFlexRayDataModelAccess FlexRayDataModel { get; }
    }

    /// <summary>Owns the two stores (K-matrix and bus configuration) and their typed views.</summary>
    public class BusDataAccessSupporter : IBusDataAccessSupporter, IFlexRayDataModelAccess
    {
        private readonly IKMatrixData m_KMatrixData;
        private readonly IBusCfgData m_BusCfgData;

        public BusDataAccessSupporter()
        {
            m_KMatrixData = new KMatrixData(KMatrix);
            m_BusCfgData = new BusCfgData(BusCfg);
        }

        public DataStore KMatrix { get; } = new DataStore("KMatrix");
        public DataStore BusCfg { get; } = new DataStore("BusCfg");
        public IFlexRayDataModelAccess FlexRayDataModel => this;
        public IBusCfgData BusCfgData(object context) => m_BusCfgData;
        public IKMatrixData KMatrixData(object context) => m_KMatrixData;
    }
}
