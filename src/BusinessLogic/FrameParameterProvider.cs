namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	
	using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

	/// <summary>
  /// Provides parameters for a frame.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  internal class FrameParameterProvider : DescribedElementParameterProvider
  {
    #region private members

    private IElement m_ECUFrame;

    /// <summary>
    /// Contains the parent ECU.
    /// </summary>
    private IElement m_ParentECU;

    /// <summary>
    /// Contains the absolute scheduled timing array.
    /// </summary>
    private AbsoluteScheduledTiming[] m_AboluteScheduledTimings;


    /// <summary>
    /// Contains the optimized absolute scheduled timing.
    /// </summary>
    private AbsoluteScheduledTiming m_OptimizedAbsoluteScheduledTiming;

    /// <summary>
    /// Contains the cyclic timing.
    /// </summary>
    private CyclicTiming m_CyclicTiming;

    /// <summary>
    /// Contains the event controlled timing.
    /// </summary>
    private EventControlledTiming m_EventControlledTiming;

    #endregion private members

    #region ts:FrameParameterProvider ------------------------------------

    /// <summary>
    /// Initializes a new instance of the <see cref="FrameParameterProvider"/> class.
    /// </summary>
    /// <param name="ECUFrame">The ECU frame.</param>
    /// <param name="ParentECU">The parent ECU.</param>
    public FrameParameterProvider(IElement ECUFrame, IElement ParentECU):base(ECUFrame)
    {
      m_ParentECU = ParentECU;
      m_ECUFrame = ECUFrame;
      // Must run before the length check below, which reads the array this call fills; the array
      // is never null afterwards, but may be empty.
      CreateAbsoluteScheduledTimingArray(ECUFrame);

      // With zero or several absolute timings the single-timing property gets one built from the
      // frame itself; with exactly one it shows that entry, so the same object appears in both
      // properties.
      if (m_AboluteScheduledTimings.Length!=1)
      {
        m_OptimizedAbsoluteScheduledTiming = new AbsoluteScheduledTiming(ECUFrame,ECUFrame);
      }
      else 
      {
        m_OptimizedAbsoluteScheduledTiming = m_AboluteScheduledTimings[0];
      }
      

      // A cyclic timing without a repeating time range is dropped, so the grid shows an empty
      // value instead of a timing with nothing set.
      m_CyclicTiming = new CyclicTiming(ECUFrame);
      
      if (m_CyclicTiming.RepeatingTimeRange==null)
      {
        m_CyclicTiming=null;
      }

      // An event controlled timing without a debounce time range is dropped in the same way as the
      // cyclic timing.
      m_EventControlledTiming = new EventControlledTiming(ECUFrame);

      if(m_EventControlledTiming.DebounceTimeRange==null)
      {
        m_EventControlledTiming=null;
      }
     }
    #endregion ts:FrameParameterProvider ------------------------------------

    #region PublicProperties

    /// <summary>
    /// Gets the frame content.
    /// </summary>
    /// <value>The frame content.</value>
    [Category("Frame")]
    [Browsable(true)]
    public object FrameContentType
    {
      get { return GetParameter<object>("FrameContentType"); }
    }

    /// <summary>
    /// Gets the frame triggering.
    /// </summary>
    /// <value>The frame triggering.</value>
    [Category("Timing Types")]
    [Browsable(true)]
    public object FrameTriggeringType
    {
      // Reads the triggering type from the element given to the base class, which is the frame
      // passed to the constructor.
      get { return GetFrameTriggeringTypeString(m_Element); }
    }

    /// <summary>
    /// Gets the length of the frame.
    /// </summary>
    /// <value>The length of the frame.</value>
    [Browsable(true)]
    [Category("Frame")]
    public Int32? PayloadLength
    {
      get { return GetParameter<Int32?>("PayloadLength"); }
    }

    /// <summary>
    /// Gets the name of the SendECU.
    /// </summary>
    /// <value>The name of the SendECU.</value>
    [Browsable(true)]
    [Category("Frame")]
    public object SendECUShortName
    {
      get
      {
        IElement ecu = GetSendingECU(m_Element);
        // A frame without a resolvable sending ECU shows an empty value instead of failing.
        if (ecu != null)
        {
          return GetParameter<object>(ecu, "ShortName");
        }
        return null;
      }
    }

    /// <summary>
    /// Gets the name of the parent ECU.
    /// </summary>
    /// <value>The name of the parent ECU.</value>
    [Category("Frame")]
    [Browsable(true)]
    public object ParentECUShortName
    {
      get { return GetParameter<object>(m_ParentECU, "ShortName"); }
    }


    /// <summary>
    /// Gets the frame timing.
    /// </summary>
    /// <value>The frame timing.</value>
    [Category("Timing Types")]
    [Browsable(true)]
    public AbsoluteScheduledTiming AbsoluteScheduledTiming
    {
      get { return m_OptimizedAbsoluteScheduledTiming; }
    }

    /// <summary>
    /// Gets the absolute scheduled timings.
    /// </summary>
    /// <value>The absolute scheduled timings.</value>
    [Category("Timing Types")]
    [Browsable(true)]
    public AbsoluteScheduledTiming[] AbsoluteScheduledTimings
    {
      get { return m_AboluteScheduledTimings; }
    }

    /// <summary>
    /// Gets the cyclic timing.
    /// </summary>
    /// <value>The cyclic timing.</value>
    [Category("Timing Types")]
    [Browsable(true)]
    public CyclicTiming CyclicTiming
    {
      get { return m_CyclicTiming; }
    }



    /// <summary>
    /// Gets the event controlled timing.
    /// </summary>
    /// <value>The event controlled timing.</value>
    [Category("Timing Types")]
    [Browsable(true)]
    public EventControlledTiming EventControlledTiming
    {
      get { return m_EventControlledTiming; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is start up frame.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is start up frame; otherwise, <c>false</c>.
    /// </value>
    [Browsable(true)]
    [Category("Frame")]
    public object IsStartUpFrame
    {
      get { return GetParameter<object>("IsStartUpFrame"); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is sync frame.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is sync frame; otherwise, <c>false</c>.
    /// </value>
    [Browsable(true)]
    [Category("Frame")]
    public object IsSyncFrame
    {
      get { return GetParameter<object>("IsSyncFrame"); }
    }

    /// <summary>
    /// Gets the multiplexer.
    /// </summary>
    /// <value>The multiplexer.</value>
    [Category("Frame")]
    [Browsable(true)]
    public Multiplexer Multiplexer
    {
      get
      {
        IList<IElement> children = m_Element.GetChildren(EElementType.Multiplexer);
        // Only the first multiplexer child is shown, and each read of the property wraps it in a
        // new object.
        if(children!=null && children.Count >0)
          return new Multiplexer(children[0]);

        return null;
      }
    }

    #endregion PublicProperties

    #region PublicMethods

    protected override bool IsBrowsable(PropertyDescriptor PD)
    {
      if(PD.Name.Equals("Multiplexer"))
      {
        // Builds a new Multiplexer just to test for one, so the grid hides the entry when the
        // frame has no multiplexer child.
        return this.Multiplexer != null;
      }
      else if(PD.Name.Equals("AbsoluteScheduledTimings"))
      {
        // The array is only listed when it holds more than one timing; a single timing is already
        // shown through AbsoluteScheduledTiming.
        return this.AbsoluteScheduledTimings.Length > 1;
      }
      else
        return base.IsBrowsable(PD);
    }

    public override string ToString()
    {
      return ShortName;
    }
    #endregion PublicMethods

    #region InternalMethods


    /// <summary>
    /// Gets the sending ECU.
    /// </summary>
    /// <param name="ECUFrame">The ECU frame.</param>
    /// <returns></returns>
    internal static IElement GetSendingECU(IElement ECUFrame)
    {
      // The sender is found through the first EcuRefCond parent and then its first Ecu parent; any
      // missing link yields null.
      IList<IElement> parentEcuRefConds = ECUFrame.GetParents(EElementType.EcuRefCond);
      if (parentEcuRefConds != null && parentEcuRefConds.Count > 0)
      {
        IList<IElement> parentEcus = parentEcuRefConds[0].GetParents(EElementType.Ecu);
        if (parentEcus != null && parentEcus.Count > 0)
        {
          return parentEcus[0];
        }
      }
      return null;
    }

    /// <summary>
    /// Gets the frame triggering type string.
    /// </summary>
    /// <param name="frame">The frame.</param>
    /// <returns></returns>
    public static String GetFrameTriggeringTypeString(IElement frame)
    {
      EFrameTriggeringType? FrameTriggeringType = GetFrameTriggeringType(frame);

      // Null when the parameter is missing or holds something other than EFrameTriggeringType.
      if (FrameTriggeringType != null)
      {
        switch (FrameTriggeringType.Value)
        {
          case EFrameTriggeringType.DynamicCyclicOnly:
            return "dynamic cyclic";
          case EFrameTriggeringType.Static:
            return "static cyclic";
          case EFrameTriggeringType.DynamicCyclicEvent:
            return "dynamic event cyclic";
          case EFrameTriggeringType.DynamicEventOnly:
            return "dynamic event";
          case EFrameTriggeringType.DynamicEventSubframe:
            return "dynamic event subframe";
          case EFrameTriggeringType.DynamicCyclicOnlySubframe:
            return "dynamic cyclic subframe";
          case EFrameTriggeringType.DynamicCyclicEventSubframe:
            return "dynamic event cyclic subframe";
        }
      }

      // An absent triggering type and any enum value not listed above both end up as an empty
      // string.
      return "";
    }

    /// <summary>
    /// Gets the type of the frame triggering.
    /// </summary>
    /// <param name="frame">The frame.</param>
    /// <returns></returns>
    internal static EFrameTriggeringType? GetFrameTriggeringType(IElement frame)
    {
      // Assumes the frame always has a FrameTriggeringType parameter; only its value may be
      // missing.
      object value = frame.GetParameter("FrameTriggeringType").Value;
      // The "as" cast turns any value that is not an EFrameTriggeringType into null instead of
      // throwing.
      return value as EFrameTriggeringType?;
    }

    #endregion InternalMethods

    #region private methods

    /// <summary>
    /// Creates the absolute scheduled timing array.
    /// </summary>
    /// <param name="ecuFrame">The ECU frame.</param>
    private void CreateAbsoluteScheduledTimingArray(IElement ecuFrame)
    {
      
      IList<IElement> children = ecuFrame.GetChildren(EElementType.TimingAbsolute);
      // Sized from the child count, so a frame without absolute timing children gives an empty
      // array, not null; a null child list would throw here.
      m_AboluteScheduledTimings = new AbsoluteScheduledTiming[children.Count];
      
      int count = 0;
      foreach (IElement child in children)
      {
        m_AboluteScheduledTimings[count] = new AbsoluteScheduledTiming(ecuFrame, child);
        count++;
      }
      // Sorting relies on AbsoluteScheduledTiming comparing itself, so the grid lists the timings
      // in that order rather than in child order.
      Array.Sort(m_AboluteScheduledTimings);
    }

    #endregion private methods

  }
}
