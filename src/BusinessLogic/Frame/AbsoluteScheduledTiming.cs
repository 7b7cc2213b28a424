using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using TorneTec.Hbc.Data;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame
{
	/// <summary>
	/// parameter provider for absolutely scheduled timing frames
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class AbsoluteScheduledTiming : ElementParameterProvider, IComparable<AbsoluteScheduledTiming>, IComparable
	{
		#region ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="AbsoluteScheduledTiming"/> class.
		/// </summary>
		/// <param name="ecuFrame">The ecu frame.</param>
		/// <param name="absoluteScheduledTimingOwner">The absolute scheduled timing owner.</param>
		/// <param name="channel">The channel.</param>
		/// <param name="parameterAccess">The parameter access.</param>
		public AbsoluteScheduledTiming(IObjectBase ecuFrame, IObjectBase absoluteScheduledTimingOwner, EChannelPosition channel, IParameterAccess parameterAccess) :
			base(absoluteScheduledTimingOwner, parameterAccess)
		{
			this.ecuFrame = ecuFrame;
			this.channel = channel;
		}

		#endregion ctor

		#region private members

		/// <summary>
		/// Gets the frame data.
		/// </summary>
		/// <value>
		/// The frame data.
		/// </value>
		private IKMatrixFrameData FrameData
		{
			get
			{
				// The frame and timing interfaces are read from the global accessor on every call
				// and are not cached in this instance.
				return GlobalAccessor.BDASHelper.KMatrixFrameIfc.Data;
			}
		}

		/// <summary>
		/// Gets the timimg data.
		/// </summary>
		/// <value>
		/// The timimg data.
		/// </value>
		private IKMatrixAbsolutelyScheduledTimingData TimimgData
		{
			get
			{
				return GlobalAccessor.BDASHelper.KMatrixAbsolutelyScheduledTimingIfc.Data;
			}
		}

		/// <summary>
		/// The frame's ecu config element
		/// </summary>
		private IObjectBase ecuFrame;

		/// <summary>
		/// The channel this parameter provider wants to configure.
		/// </summary>
		private EChannelPosition channel;
		#endregion

		#region properties

		/// <summary>
		/// Gets the base cycle.
		/// </summary>
		/// <value>
		/// The base cycle.
		/// </value>
		[Browsable(true)]
		public Object BaseCycle
		{
			get
			{
				// BaseCycle, CycleRepetition and the PDU values are read from the timing owner,
				// while SlotID and Offset are read from ecuFrame.
				return ParameterAccess.GetParameter<int?>(ECUElement, TimimgData.BaseCycle);
			}
		}

		/// <summary>
		/// Gets the cycle repetition.
		/// </summary>
		/// <value>
		/// The cycle repetition.
		/// </value>
		[Browsable(true)]
		public Object CycleRepetition
		{
			get
			{
				return ParameterAccess.GetParameter<int?>(ECUElement, TimimgData.CycleRepetition);
			}
		}

		/// <summary>
		/// Gets the slot ID.
		/// </summary>
		/// <value>
		/// The slot ID.
		/// </value>
		[Browsable(true)]
		public Object SlotID
		{
			get
			{
				return ParameterAccess.GetParameter<int?>(ecuFrame, FrameData.SlotId);
			}
		}
		/// <summary>
		/// Gets the offset.
		/// </summary>
		/// <value>
		/// The offset.
		/// </value>
		[Browsable(true)]
		public Object Offset
		{
			get
			{
				return ParameterAccess.GetParameter<uint?>(ecuFrame, FrameData.Offset);
			}
		}

		/// <summary>
		/// Gets the PDU position.
		/// </summary>
		/// <value>
		/// The PDU position.
		/// </value>
		[Browsable(true)]
		public Object PDUPosition
		{
			get
            {
                Object pduPosition = null;
                try
                {
                    // A failed read leaves the result null, which IsBrowsable uses to hide the row
                    // and CompareTo uses to skip the PDU step.
                    pduPosition = ParameterAccess.GetParameter<ushort?>( ECUElement, TimimgData.PDUPosition );
                }
                catch
                {
                    // Ignore the exception, because the PDUPosition is only available on newer FIBEX-files (newer than FIBEX V1.0).
                }
                return pduPosition;
            }
		}

		/// <summary>
		/// Gets the PDU update bit position.
		/// </summary>
		/// <value>
		/// The PDU update bit position.
		/// </value>
		[Browsable(true)]
        public Object PDUUpdateBitPosition
		{
			get
            {
                Object pduUpdateBitPosition = null;
                try
                {
                    pduUpdateBitPosition = ParameterAccess.GetParameter<short?>( ECUElement, TimimgData.PDUUpdateBitPosition );
                }
                catch
                {
                    // Ignore the exception, because the PDUUpdateBitPosition is only available on newer FIBEX-files (newer than FIBEX V1.0).
                }
                return pduUpdateBitPosition;
            }
		}

		#endregion

		/// <summary>
		/// Converts this instance into a human readable string.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(40);

			Helper.Append(sb,"BC:",BaseCycle);
			Helper.Append(sb,"CR:",CycleRepetition);
			Helper.Append(sb, "SID:", SlotID);
			// Offset is left out for dynamic frames, the same rule IsBrowsable uses to hide it in
			// the grid.
			if (!FrameParameterProvider.IsDynamicFrame(this.ecuFrame, channel))
			{
				Helper.Append(sb, "OFF:", Offset);
			}
			// Each appended entry evidently ends in a two-character separator, which is cut off
			// here; for example "BC:0, CR:4, " becomes "BC:0, CR:4".
			sb.Length-= sb.Length == 0 ? 0 : 2; 
			return sb.ToString();
		}

		/// <summary>
		/// Allows to ommit certain properties from the PropertyGrid.
		/// </summary>
		/// <param name="PD">A PropertyDescriptor.</param>
		/// <returns>
		/// If false PropertyDescriptor instance ommited; otherwise included.
		/// </returns>
		protected override bool IsBrowsable(PropertyDescriptor PD)
		{
			// Each check here calls a getter, so every browse check reads the data model again.
			if (PD.Name.Equals("Offset"))
			{
				return !FrameParameterProvider.IsDynamicFrame(this.ecuFrame, channel);
			}
			if ( PD.Name.Equals( "PDUPosition" ) )
			{
				return !(PDUPosition == null);
			}
			if ( PD.Name.Equals( "PDUUpdateBitPosition" ) )
			{
				return !(PDUUpdateBitPosition == null);
			}
			return base.IsBrowsable(PD);
		}

		/// <summary>
		/// Equalses the specified obj.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// For objects of another type the base equality is kept; for timings the result is
			// CompareTo returning 0, so Equals agrees with the sort order.
			bool result = base.Equals(obj);
			if (obj != null && obj is AbsoluteScheduledTiming)
			{
				result = (this.CompareTo(obj as AbsoluteScheduledTiming) == 0);
			}
			return result;
		}

		#region IComparable<AbsoluteScheduledTiming> Members
		/// <summary>
		/// Compares the specified other.
		/// </summary>
		/// <param name="other">The other.</param>
		/// <returns></returns>
		public int CompareTo(AbsoluteScheduledTiming other)
		{
			// Convert.ToInt32 turns a null value into 0, so a missing slot id sorts as slot 0.
			int own = Convert.ToInt32(this.SlotID);
			int their = Convert.ToInt32(other.SlotID);
			if (own == their)
			{
				own = Convert.ToInt32(this.BaseCycle);
				their = Convert.ToInt32(other.BaseCycle);
				if (own == their)
				{
					own = Convert.ToInt32(this.CycleRepetition);
					their = Convert.ToInt32(other.CycleRepetition);
					if (own == their)
					{
						// The order is slot id, then base cycle, then cycle repetition, then PDU
						// position, the last only when both sides have one.
						Object pduPositionOwn = this.PDUPosition;
						Object pduPositionOther = other.PDUPosition;
						if ( pduPositionOwn != null && pduPositionOther != null )
						{
							// Both values are ushort and are widened to int before subtracting, so
							// for example 3 - 7 gives -4 and never wraps.
							return (ushort)pduPositionOwn - (ushort)pduPositionOther;
						}
					}
				}
			}
			// If either PDU position is null and the earlier keys are equal, this returns 0, so
			// the two timings count as equal.
			return own.CompareTo(their);
		}
		#endregion

		#region IComparable Members
		/// <summary>
		/// Compares this instance with the specified object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns></returns>
		int IComparable.CompareTo(object obj)
		{
			AbsoluteScheduledTiming other = obj as AbsoluteScheduledTiming;
			if (other != null)
			{
				return CompareTo(other);
			}
			// Any object that is not an AbsoluteScheduledTiming, null included, sorts before this
			// one.
			return 1;
		}
		#endregion
	}
}
