/*
 * Presents one frame multiplexer as an expandable, read-only property grid object. Each property
 * takes the wrapped element from the base class and passes it, with a descriptor from the shared
 * multiplexer data interface, to GetParameter<T>, where T gives the expected value type. Values
 * are returned as object, so the grid shows whatever GetParameter yields. Per-segment lists for
 * the dynamic and static segments are shown through DictionaryConverter.
 */
using System.ComponentModel;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame
{
	/// <summary>
	/// Describes a multiplexer of a FlexRay frame.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
    public class Multiplexer : ElementParameterProvider
	{
		public Multiplexer(TorneTec.Hbc.Data.IObjectBase MP, IParameterAccess parameterAccess)
            : base(MP, parameterAccess)
		{
		}

        /// <summary>
        /// Looks up the descriptor set again on every access, so each getter sees whatever the
        /// global helper currently holds.
        /// </summary>
        private Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixFrameMultiplexerData FrameMultiplexer
        {
            get { return GlobalAccessor.BDASHelper.KMatrixFrameMultiplexerIfc.Data; }
        }


		#region Main
		[Browsable(true)]
		public object ShortName
		{
			get { return this.ParameterAccess.GetParameter<string>(base.ECUElement, FrameMultiplexer.ShortName); }
		}

		[Browsable(true)]
		public object Endianess
		{
			get { return this.ParameterAccess.GetParameter<EEndianessType?>(base.ECUElement, FrameMultiplexer.Endianess); }
		}

		[Browsable(true)]
		public object BitPosition
		{
			get { return this.ParameterAccess.GetParameter<uint?>(base.ECUElement, FrameMultiplexer.BitPosition); }
		}

		[Browsable(true)]
		public object Length
		{
			get { return this.ParameterAccess.GetParameter<int?>(base.ECUElement, FrameMultiplexer.Length);  }
		}
		#endregion

		#region Dynamic
		/// <summary>
		/// Dynamic and static groups hold the same three lists (bit positions, endianesses,
		/// lengths), so entries at one index in a group can be read together as one segment's
		/// layout.
		/// </summary>
		[Browsable(true)]
		[TypeConverter(typeof(DictionaryConverter))]
		public object DynamicSegmentBitPositions
		{
			get { return this.ParameterAccess.GetParameter<System.Collections.Generic.IList<uint>>(ECUElement, FrameMultiplexer.DynamicSegmentBitPositions); }
		}

		[Browsable(true)]
		[TypeConverter(typeof(DictionaryConverter))]
		public object DynamicSegmentEndianesses
		{
			get { return this.ParameterAccess.GetParameter<System.Collections.Generic.IList<EEndianessType>>(base.ECUElement, FrameMultiplexer.DynamicSegmentEndianesses); }
		}

		[Browsable(true)]
		[TypeConverter(typeof(DictionaryConverter))]
		public object DynamicSegmentLengths
		{
			get { return this.ParameterAccess.GetParameter<System.Collections.Generic.IList<uint>>(base.ECUElement, FrameMultiplexer.DynamicSegmentLengths); }
		}
		#endregion

		#region Static
		[Browsable(true)]
		[TypeConverter(typeof(DictionaryConverter))]
		public object StaticSegmentBitPositions
		{
			get { return this.ParameterAccess.GetParameter<System.Collections.Generic.IList<uint>>(base.ECUElement, FrameMultiplexer.StaticSegmentBitPositions); }
		}

		[Browsable(true)]
		[TypeConverter(typeof(DictionaryConverter))]
		public object StaticSegmentEndianesses
		{
			get { return this.ParameterAccess.GetParameter<System.Collections.Generic.IList<EEndianessType>>(base.ECUElement, FrameMultiplexer.StaticSegmentEndianesses); }
		}

		[Browsable(true)]
		[TypeConverter(typeof(DictionaryConverter))]
		public object StaticSegmentLengths
		{
			get { return this.ParameterAccess.GetParameter<System.Collections.Generic.IList<uint>>(base.ECUElement, FrameMultiplexer.StaticSegmentLengths); }
		}
		#endregion

		/// <summary>
		/// Gives the text the grid shows for the collapsed multiplexer row; it calls ToString on
		/// the ShortName result, so that result must not be null.
		/// </summary>
		public override string ToString()
		{
			return this.ShortName.ToString();
		}
	}
}
