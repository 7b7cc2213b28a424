// Stand-in for the parameter access of the FlexRay configuration manager: reads and writes the named
// values of the objects in the data store. K-matrix values are read-only; a bus-configuration value is
// editable unless its object holds false under ConfigurableKey(name); writing a new value raises Changed
// (the configuration manager then counts as changed). Also finds the HIL frames and ports that belong
// together and copies a port value to the other ports of the same signal instance and ECU.
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;

namespace torneTec.FlexRayMM.FlexRayConfigurationManager
{
    public class ParameterAccess : IParameterAccess
    {
        /// <summary>The value name that marks a parameter of an object as not editable (false).</summary>
        public static string ConfigurableKey(string parameterName) => "Configurable:" + parameterName;

        internal static string NameOf<T>(IDataAccessor<T> parameter) => ((DataAccessor<T>)parameter).Name;

        internal static List<IObjectBase> Linked(IObjectBase o, string relation) => (o as DataObject)?.Linked(relation) ?? new List<IObjectBase>();

        public T GetParameter<T>(IObjectBase element, IDataAccessor<T> parameter) => parameter.GetValue(element);

        public TResult GetParameter<T, TResult>(IObjectBase element, IDataAccessor<T> parameter)
            => (TResult)DataObject.Convert(parameter.GetValue(element), typeof(TResult));

        /// <summary>Raised when a written value differs from the stored one.</summary>
        public event System.Action Changed;

        public void SetParameter<T>(IObjectBase element, IDataAccessor<T> parameter, T value)
        {
            bool changed = !Equals(((DataObject)element).Get(NameOf(parameter)), value);
            ((DataObject)element).Set(NameOf(parameter), value);
            if (changed)
            {
                OnChanged();
            }
        }

        /// <summary>Raises Changed for a change made past SetParameter (an object removed).</summary>
        public void OnChanged() => Changed?.Invoke();

        public bool GetConfigurable<T>(IObjectBase element, IDataAccessor<T> parameter)
            => element is DataObject o && o.Kind.StartsWith("BusCfg.") && !(o.Get(ConfigurableKey(NameOf(parameter))) is false);

        /// <summary>Gives the other ports of the signal instance (of the same kind and ECU) the port's value.</summary>
        public void SynchronizeWithOtherPorts<T>(IObjectBase hilPort, IObjectBase hilSignalInstance, IDataAccessor<T> parameter)
        {
            object value = ((DataObject)hilPort).Get(NameOf(parameter));
            if (value == null)
            {
                return;
            }
            DataObject own = (DataObject)hilPort;
            foreach (DataObject port in Linked(hilSignalInstance, "IsChildOfBusCfgAbstractPort").Cast<DataObject>().Where(p => p != own && p.Kind == own.Kind && p.Get<string>("ECUId") == own.Get<string>("ECUId")))
            {
                port.Set(NameOf(parameter), value);
            }
        }

        /// <summary>The HIL frames of the port's configuration whose K-matrix frame has the slot id.</summary>
        public IEnumerable<IObjectBase> GetAllHilFramesWithSlotId(IObjectBase hilPort, int slotId)
        {
            return ((DataObject)hilPort).Store.OfKind("BusCfg.Frame")
                .Where(f => Linked(f, "ECUFrameRef").Cast<DataObject>().Any(k => k.Get<int?>("SlotId") == slotId)).ToList();
        }

        /// <summary>The ports of the HIL frame, and of the HIL frames of the same K-matrix frame, with the given monitored flag and ECU port id.</summary>
        public IEnumerable<IObjectBase> GetAllHilPortsOfFrame(bool isMonitored, string ecuPortId, IObjectBase hilFrame)
        {
            IEnumerable<IObjectBase> frames = Linked(hilFrame, "ECUFrameRef").SelectMany(k => Linked(k, "ECUFrameRefOf")).Concat(new[] { hilFrame });
            return frames.SelectMany(f => Linked(f, "IsChildOfBusCfgAbstractPort")).Distinct().Cast<DataObject>()
                .Where(p => p.Get<bool>("IsMonitored") == isMonitored && p.Get<string>("ECUPortId") == ecuPortId).ToList();
        }
    }
}
