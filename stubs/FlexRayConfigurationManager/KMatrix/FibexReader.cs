// Stand-in for the matrix file reader of the FlexRay configuration manager: reads a FIBEX file
// (2.x/3.x shape: clusters, channels with their frame triggerings, ECUs with controllers and
// connector ports, frames with their PDUs and signal instances, signals, codings and units) into the
// K-matrix objects of the in-memory store. Elements are matched by their local names, so the fx:, ho:
// and flexray: prefixes of the file may stand for any namespace.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.FlexRayConfigurationManager
{
    internal class FibexReader
    {
        private readonly DataStore m_Store;
        private readonly Dictionary<string, XElement> m_ById;
        private readonly Dictionary<string, DataObject> m_Made = new Dictionary<string, DataObject>();

        private FibexReader(XDocument doc, DataStore store)
        {
            m_Store = store;
            m_ById = doc.Descendants().Where(e => Attr(e, "ID") != null).GroupBy(e => Attr(e, "ID")).ToDictionary(g => g.Key, g => g.First());
        }

        /// <summary>Empties the store and fills it with the K-matrix of the FIBEX document read from path.</summary>
        public static void Read(XDocument doc, string path, DataStore store) => new FibexReader(doc, store).Read(doc.Root, path);

        private void Read(XElement fibex, string path)
        {
            m_Store.Clear();
            XElement project = Kid(fibex, "PROJECT");
            DataObject root = m_Store.Create("Root", Id(project), Name(project) ?? Path.GetFileNameWithoutExtension(path));
            root.Set("ECUNetworkFileName", Path.GetFullPath(path));
            root.Set("ECUNetworkFileFormat", "FIBEX");
            root.Set("ECUNetworkFileVersion", Attr(fibex, "VERSION"));
            root.Set("ECUNetworkFileTime", File.GetLastWriteTime(path));
            root.Set("LongNameEn", Lang(project, "LONG-NAME", "en"));
            root.Set("LongNameDe", Lang(project, "LONG-NAME", "de"));
            root.Set("DescriptionEn", Lang(project, "DESC", "en"));
            root.Set("DescriptionDe", Lang(project, "DESC", "de"));
            root.Set("RevisionLabel", All(fibex, "REVISION-LABEL").LastOrDefault()?.Value.Trim());

            // Frame triggering id -> K-matrix frame; channel -> its cluster's number of static slots.
            var triggered = new Dictionary<string, DataObject>();
            var frames = new Dictionary<string, DataObject>();
            foreach (XElement cl in All(fibex, "CLUSTER"))
            {
                DataObject cluster = Make("Cluster", cl);
                DataStore.Link(root, cluster);
                double macrotick = Dbl(Text(cl, "MACROTICK")) ?? 1;
                uint? staticSlots = UInt(Text(cl, "NUMBER-OF-STATIC-SLOTS"));
                cluster.Set("Speed", Dbl(Text(cl, "SPEED")));
                cluster.Set("GdMacrotick", Dbl(Text(cl, "MACROTICK")));
                cluster.Set("GdCycle", Dbl(Text(cl, "CYCLE")));
                cluster.Set("NumberOfStaticCycles", Int(Text(cl, "NUMBER-OF-CYCLES")));
                cluster.Set("NumberOfDynamicCycles", Int(Text(cl, "NUMBER-OF-CYCLES")));
                cluster.Set("GNumberOfStaticSlots", staticSlots);
                cluster.Set("GdStaticSlot", UInt(Text(cl, "STATIC-SLOT")));
                cluster.Set("GPayloadLengthStatic", UInt(Text(cl, "PAYLOAD-LENGTH-STATIC")));
                cluster.Set("GNumberOfMinislots", UInt(Text(cl, "NUMBER-OF-MINISLOTS")));
                cluster.Set("GdMinislot", UInt(Text(cl, "MINISLOT")));
                cluster.Set("GdSymbolWindow", UInt(Text(cl, "SYMBOL-WINDOW")));
                cluster.Set("GdNIT", UInt(Text(cl, "NIT")));
                cluster.Set("StaticPartLength", staticSlots * UInt(Text(cl, "STATIC-SLOT")) * macrotick);
                cluster.Set("DynamicPartLength", UInt(Text(cl, "NUMBER-OF-MINISLOTS")) * UInt(Text(cl, "MINISLOT")) * macrotick);
                cluster.Set("Physical", Text(cl, "PHYSICAL"));
                cluster.Set("PhysicalLayer", Text(cl, "MEDIUM"));

                List<XElement> channels = Kids(Kid(cl, "CHANNEL-REFS"), "CHANNEL-REF").Select(r => Find(Attr(r, "ID-REF"))).Where(c => c != null).ToList();
                foreach (XElement ch in channels)
                {
                    DataObject channel = Make("Channel", ch);
                    DataStore.Link(cluster, channel);
                    char name = (Text(ch, "FLEXRAY-CHANNEL-NAME") ?? (channels.IndexOf(ch) == 0 ? "A" : "B"))[0];
                    channel.Set("FlexRayChannelName", name);
                    // The first channel's values go to the frame's plain names, channel B's to the Ch2 names.
                    string ch2 = channels.Count > 1 && name != 'A' ? "Ch2" : "";
                    foreach (XElement ft in Kids(Kid(ch, "FRAME-TRIGGERINGS"), "FRAME-TRIGGERING"))
                    {
                        XElement fr = Find(Ref(ft, "FRAME-REF"));
                        if (fr == null)
                        {
                            continue;
                        }
                        XElement timing = All(ft, "ABSOLUTELY-SCHEDULED-TIMING").FirstOrDefault();
                        int? slot = Int(Text(timing, "SLOT-ID"));
                        // One K-matrix frame per FIBEX frame and schedule: the same frame sent in the same
                        // slot on channel A and B is one frame with ports on both channels.
                        string key = string.Join("|", Id(fr), slot, Text(timing, "BASE-CYCLE"), Text(timing, "CYCLE-REPETITION"));
                        if (!frames.TryGetValue(key, out DataObject frame))
                        {
                            frames[key] = frame = MakeFrame(fr, ft);
                        }
                        triggered[Id(ft)] = frame;
                        bool isStatic = staticSlots == null || slot <= staticSlots;
                        bool cyclic = All(ft, "CYCLIC-TIMING").Any(), eventControlled = All(ft, "EVENT-CONTROLLED-TIMING").Any();
                        EFrameTriggeringType type = cyclic && eventControlled
                            ? (isStatic ? EFrameTriggeringType.StaticCyclicEvent : EFrameTriggeringType.CyclicEvent)
                            : eventControlled ? (isStatic ? EFrameTriggeringType.StaticEvent : EFrameTriggeringType.Event)
                            : (isStatic ? EFrameTriggeringType.StaticCyclic : EFrameTriggeringType.Cyclic);
                        frame.Set("FrameTriggeringType" + ch2, type);
                        SetTimeRange(frame, All(ft, "REPEATING-TIME-RANGE").FirstOrDefault(), "RepeatingTimeRange", ch2);
                        SetTimeRange(frame, All(ft, "DEBOUNCE-TIME-RANGE").FirstOrDefault(), "DebounceTimeRange", ch2);
                    }
                }
            }

            foreach (XElement e in All(fibex, "ECU"))
            {
                ReadEcu(e, triggered);
            }
        }

        /// <summary>Makes the frame of a FIBEX frame (the first triggering's schedule) with its timings and signal instances.</summary>
        private DataObject MakeFrame(XElement fr, XElement ft)
        {
            DataObject frame = m_Store.Create("Frame", m_Store.Find(Id(fr)) == null ? Id(fr) : Id(ft), Name(fr));
            List<XElement> timings = All(ft, "ABSOLUTELY-SCHEDULED-TIMING").ToList();
            frame.Set("SlotId", Int(Text(timings.FirstOrDefault(), "SLOT-ID")));
            frame.Set("BaseCycle", Int(Text(timings.FirstOrDefault(), "BASE-CYCLE")));
            frame.Set("CycleRepetition", Int(Text(timings.FirstOrDefault(), "CYCLE-REPETITION")));
            frame.Set("PayloadLength", Int(Text(fr, "BYTE-LENGTH")));
            string type = Text(fr, "FRAME-TYPE");
            frame.Set("FrameContentType", type == "NM" ? EFrameContentType.NetworkManagement : EFrameContentType.Data);
            frame.Set("IsSyncFrame", false);
            frame.Set("IsStartUpFrame", false);
            foreach (XElement t in timings)
            {
                DataObject timing = m_Store.Create("AbsolutelyScheduledTiming", null, Name(fr));
                timing.Set("BaseCycle", Int(Text(t, "BASE-CYCLE")));
                timing.Set("CycleRepetition", Int(Text(t, "CYCLE-REPETITION")));
                DataStore.Link(frame, timing);
            }

            // FIBEX 2 places the signal instances in the frame, FIBEX 3 in the PDUs placed in the frame.
            var instances = Kids(Kid(fr, "SIGNAL-INSTANCES"), "SIGNAL-INSTANCE").Select(s => new { Si = s, Offset = 0 }).ToList();
            foreach (XElement pi in Kids(Kid(fr, "PDU-INSTANCES"), "PDU-INSTANCE"))
            {
                int offset = Int(Text(pi, "BIT-POSITION")) ?? 0;
                instances.AddRange(Kids(Kid(Find(Ref(pi, "PDU-REF")), "SIGNAL-INSTANCES"), "SIGNAL-INSTANCE").Select(s => new { Si = s, Offset = offset }));
            }
            foreach (var i in instances)
            {
                DataObject signal = Signal(Ref(i.Si, "SIGNAL-REF"));
                if (signal == null)
                {
                    continue;
                }
                DataObject instance = m_Store.Create("SignalInstance", m_Store.Find(Id(i.Si)) == null ? Id(i.Si) : Id(i.Si) + "_" + frame.Id, signal.ShortName);
                instance.Set("BitPosition", (uint)(i.Offset + (Int(Text(i.Si, "BIT-POSITION")) ?? 0)));
                instance.Set("Endianess", En<EEndianessType>(Text(i.Si, "IS-HIGH-LOW-BYTE-ORDER") == "true" ? "BigEndian" : "LittleEndian"));
                instance.Set("UpdateBitPosition", (short?)(i.Offset + Int(Text(i.Si, "SIGNAL-UPDATE-BIT-POSITION"))));
                DataStore.Link(frame, instance);
                DataStore.Link(signal, instance);
            }
            return frame;
        }

        /// <summary>Reads an ECU: its controllers, and a port per connector input/output linked to the triggered frame.</summary>
        private void ReadEcu(XElement e, Dictionary<string, DataObject> triggered)
        {
            DataObject ecu = Make("ECU", e);
            ecu.Set("EntityTypeName", "ECU");
            foreach (XElement cc in All(e, "CONTROLLER"))
            {
                DataObject controller = Make("CommunicationController", cc);
                XElement usage = All(cc, "KEY-SLOT-USAGE").FirstOrDefault()?.Elements().FirstOrDefault();
                uint? keySlot = UInt(usage?.Value);
                controller.Set("PKeySlotId", keySlot);
                controller.Set("PKeySlotUsedForStartup", keySlot != null && usage.Name.LocalName == "STARTUP-SYNC");
                controller.Set("PKeySlotUsedForSync", keySlot != null);
                DataStore.Link(ecu, controller);
            }
            foreach (XElement con in All(e, "CONNECTOR"))
            {
                DataObject channel = Made(Ref(con, "CHANNEL-REF")), controller = Made(Ref(con, "CONTROLLER-REF"));
                if (channel == null || controller == null)
                {
                    continue;
                }
                foreach (DataObject cluster in channel.Linked("IsChildOfKMatrixCluster").Where(c => !ecu.Linked("IsChildOfKMatrixCluster").Contains(c)))
                {
                    DataStore.Link(cluster, ecu);
                }
                if (!controller.Linked("IsChildOfKMatrixChannel").Contains(channel))
                {
                    DataStore.Link(channel, controller);
                }
                foreach (XElement p in All(con, "INPUT-PORT").Concat(All(con, "OUTPUT-PORT")))
                {
                    if (!triggered.TryGetValue(Ref(p, "FRAME-TRIGGERING-REF") ?? "", out DataObject frame))
                    {
                        continue;
                    }
                    string kind = p.Name.LocalName == "INPUT-PORT" ? "InPort" : "OutPort";
                    DataObject port = m_Store.Create(kind, Id(p), Name(p) ?? Id(p));
                    port.Set("EntityTypeName", kind);
                    DataStore.Link(ecu, port);
                    DataStore.Link(controller, port);
                    DataStore.Link(channel, port);
                    DataStore.Link(port, frame);
                    foreach (IObjectBase instance in frame.Linked("IsParentOfKMatrixSignalInstance"))
                    {
                        DataStore.Link(port, instance);
                    }
                    // A sender's key slot frame is its sync (and startup) frame.
                    if (kind == "OutPort" && controller.Get<uint?>("PKeySlotId") == (uint?)frame.Get<int?>("SlotId"))
                    {
                        frame.Set("IsSyncFrame", controller.Get<bool>("PKeySlotUsedForSync"));
                        frame.Set("IsStartUpFrame", controller.Get<bool>("PKeySlotUsedForStartup"));
                    }
                }
            }
        }

        private DataObject Signal(string id)
        {
            DataObject signal = Made(id);
            XElement e = Find(id);
            if (signal != null || e == null)
            {
                return signal;
            }
            signal = Make("Signal", e);
            signal.Set("CodedDefaultValue", Dbl(Text(e, "DEFAULT-VALUE")));
            string coding = Ref(e, "CODING-REF");
            if (coding != null && Find(coding) != null)
            {
                DataStore.Link(signal, Made(coding) ?? Coding(Find(coding)));
            }
            return signal;
        }

        /// <summary>Makes a coding: coded and physical types, unit, the linear conversion (N0 + N1 * coded) and the value ranges.</summary>
        private DataObject Coding(XElement e)
        {
            DataObject coding = Make("Coding", e);
            XElement coded = Kid(e, "CODED-TYPE"), method = All(e, "COMPU-METHOD").FirstOrDefault();
            string codedType = Attr(coded, "BASE-DATA-TYPE") ?? "A_UINT32", physType = Attr(Kid(e, "PHYSICAL-TYPE"), "BASE-DATA-TYPE");
            string category = Text(method, "CATEGORY") ?? "IDENTICAL";
            uint? bits = UInt(Text(coded, "BIT-LENGTH") ?? Text(coded, "MAX-LENGTH"));
            coding.Set("CodedBitLength", bits);
            coding.Set("CodedDataType", En<EDataTypes>(DataType(codedType)));
            coding.Set("PhysicalDataType", En<EDataTypes>(DataType(physType ?? (category == "IDENTICAL" ? codedType : "A_FLOAT64"))));
            coding.Set("IsPhysicalDataTypeDeduced", physType == null);
            coding.Set("IsPhysicalDataTypeUsable", true);
            coding.Set("CodedToPhysConversionType", En<ECodedToPhysConversionType>(category.Replace("-", "")));
            XElement unit = Find(Ref(method, "UNIT-REF"));
            coding.Set("UnitDisplayName", Text(unit, "DISPLAY-NAME") ?? Name(unit));

            XElement coeffs = All(method, "COMPU-RATIONAL-COEFFS").FirstOrDefault();
            List<double> num = All(Kid(coeffs, "COMPU-NUMERATOR"), "V").Select(v => Dbl(v.Value) ?? 0).ToList();
            double den = All(Kid(coeffs, "COMPU-DENOMINATOR"), "V").Select(v => Dbl(v.Value)).FirstOrDefault() ?? 1;
            bool linear = coeffs != null || category == "IDENTICAL";
            double n0 = num.Count > 0 ? num[0] / den : 0, n1 = num.Count > 1 ? num[1] / den : 1;
            if (linear)
            {
                coding.Set("N0", n0.ToString("R", CultureInfo.InvariantCulture));
                coding.Set("N1", n1.ToString("R", CultureInfo.InvariantCulture));
            }

            // Coded range: the valid internal constraint, else all values of the bit length.
            bool signed = codedType.Contains("_INT") || codedType.Contains("FLOAT");
            int b = (int)Math.Min(bits ?? 32, 64);
            XElement valid = Constraint(method, "INTERNAL-CONSTRS", "VALID"), invalid = Constraint(method, "INTERNAL-CONSTRS", "NOT-VALID");
            double? min = Dbl(Text(valid, "LOWER-LIMIT")), max = Dbl(Text(valid, "UPPER-LIMIT"));
            coding.Set("IsCodedMinValueDeduced", min == null);
            coding.Set("IsCodedMaxValueDeduced", max == null);
            min = min ?? (signed ? -Math.Pow(2, b - 1) : 0);
            max = max ?? (signed ? Math.Pow(2, b - 1) - 1 : Math.Pow(2, b) - 1);
            coding.Set("CodedMinValue", min);
            coding.Set("CodedMaxValue", max);
            coding.Set("CodedMinValueIntervalType", En<EIntervalType>(Attr(Kid(valid, "LOWER-LIMIT"), "INTERVAL-TYPE") ?? "CLOSED"));
            coding.Set("CodedMaxValueIntervalType", En<EIntervalType>(Attr(Kid(valid, "UPPER-LIMIT"), "INTERVAL-TYPE") ?? "CLOSED"));
            double? invalidValue = Dbl(Text(invalid, "LOWER-LIMIT"));
            coding.Set("CodedInvalidValue", invalidValue);
            coding.Set("InvalidValueCorrectness", invalidValue == null ? (bool?)null : invalidValue >= (signed ? -Math.Pow(2, b - 1) : 0) && invalidValue < Math.Pow(2, signed ? b - 1 : b));

            // Physical range: the valid physical constraint, else the coded range converted.
            XElement physValid = Constraint(method, "PHYS-CONSTRS", "VALID");
            double? physMin = Dbl(Text(physValid, "LOWER-LIMIT")), physMax = Dbl(Text(physValid, "UPPER-LIMIT"));
            coding.Set("IsPhysicalMinValueDeduced", physMin == null && linear);
            coding.Set("IsPhysicalMaxValueDeduced", physMax == null && linear);
            if (linear)
            {
                physMin = physMin ?? Math.Min(n0 + n1 * min.Value, n0 + n1 * max.Value);
                physMax = physMax ?? Math.Max(n0 + n1 * min.Value, n0 + n1 * max.Value);
                coding.Set("PhysInvalidValue", n0 + n1 * invalidValue);
            }
            coding.Set("PhysicalMinValue", physMin);
            coding.Set("PhysicalMaxValue", physMax);
            coding.Set("PhysicalMinValueIntervalType", En<EIntervalType>(Attr(Kid(physValid, "LOWER-LIMIT"), "INTERVAL-TYPE") ?? "CLOSED"));
            coding.Set("PhysicalMaxValueIntervalType", En<EIntervalType>(Attr(Kid(physValid, "UPPER-LIMIT"), "INTERVAL-TYPE") ?? "CLOSED"));
            return coding;
        }

        /// <summary>Sets name{ch2} (the VALUE, in ms) and its tolerances from a FIBEX time range (xs:duration values).</summary>
        private static void SetTimeRange(DataObject frame, XElement range, string name, string ch2)
        {
            if (range != null)
            {
                frame.Set(name + ch2, Ms(Text(range, "VALUE")));
                frame.Set(name + "ToleranceMinValue" + ch2, Ms(Text(range, "MIN-VALUE")));
                frame.Set(name + "ToleranceMaxValue" + ch2, Ms(Text(range, "MAX-VALUE")));
            }
        }

        private static XElement Constraint(XElement method, string group, string validity)
            => Kids(Kid(method, group), "SCALE-CONSTR").FirstOrDefault(c => (Attr(c, "VALIDITY") ?? "VALID") == validity);

        /// <summary>FIBEX base data type (A_UINT16) to the data model's type name (uint16).</summary>
        private static string DataType(string baseType)
        {
            string t = baseType.StartsWith("A_") ? baseType.Substring(2).ToLowerInvariant() : baseType.ToLowerInvariant();
            return t.Contains("string") ? "StringFixed" : t;
        }

        private DataObject Make(string kind, XElement e)
        {
            DataObject o = m_Store.Create(kind, Id(e), Name(e) ?? Id(e));
            m_Made[Id(e)] = o;
            return o;
        }

        private DataObject Made(string id) => id != null && m_Made.TryGetValue(id, out DataObject o) ? o : null;

        private XElement Find(string id) => id != null && m_ById.TryGetValue(id, out XElement e) ? e : null;

        /// <summary>The enum member of that name (any case), or null where the enum has none.</summary>
        internal static object En<T>(string name) where T : struct
            => Enum.GetNames(typeof(T)).Where(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)).Select(n => (object)Enum.Parse(typeof(T), n)).FirstOrDefault();

        internal static IEnumerable<XElement> Kids(XElement e, string name) => e?.Elements().Where(x => x.Name.LocalName == name) ?? Enumerable.Empty<XElement>();

        internal static XElement Kid(XElement e, string name) => Kids(e, name).FirstOrDefault();

        internal static IEnumerable<XElement> All(XElement e, string name) => e?.Descendants().Where(x => x.Name.LocalName == name) ?? Enumerable.Empty<XElement>();

        internal static string Attr(XElement e, string name) => e?.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value;

        private static string Text(XElement e, string name) => Kid(e, name)?.Value.Trim();

        private static string Ref(XElement e, string name) => Attr(Kid(e, name), "ID-REF");

        private static string Id(XElement e) => Attr(e, "ID");

        private static string Name(XElement e) => Text(e, "SHORT-NAME");

        private static string Lang(XElement e, string name, string lang)
            => Kids(e, name).FirstOrDefault(x => ((string)x.Attribute(XNamespace.Xml + "lang") ?? "en").StartsWith(lang, StringComparison.OrdinalIgnoreCase))?.Value.Trim();

        private static double? Dbl(string s) => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : (double?)null;

        private static int? Int(string s) => int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : (int?)null;

        private static uint? UInt(string s) => uint.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out uint i) ? i : (uint?)null;

        private static double? Ms(string duration) => duration == null ? (double?)null : XmlConvert.ToTimeSpan(duration).TotalMilliseconds;
    }
}
