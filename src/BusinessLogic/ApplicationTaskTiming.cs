namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
    using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
    using System.ComponentModel;

    /// <summary>
    /// This class represents the task timing of an application task.
    /// </summary>
    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    internal class ApplicationTaskTiming : ElementParameterProvider
    {
        /// <summary>
        /// A private member variable to store <see cref="IdSPACENodeConsistencyChecker"/>. 
        /// </summary>
        private IdSPACENodeConsistencyChecker Checker = null;

        /// <summary>
        /// A private member variable to store <see cref="IdSPACENodeConfigurationSupporter"/>.
        /// </summary>
        protected IdSPACENodeConfigurationSupporter Supporter = null;
 
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="Task">The application task whose timing parameters 
        /// are represented by this object.</param>
        /// <param name="Checker">An object that performs application task timing checks.</param>
        /// <param name="Supporter">An object that creates an initial WCET value.</param>
        public ApplicationTaskTiming(IElement Task, IdSPACENodeConsistencyChecker Checker, 
            IdSPACENodeConfigurationSupporter Supporter)
            : base(Task)
        {
            this.Checker = Checker;
            this.Supporter = Supporter;
        }

        /// <summary>
        /// Copy constructor for taking over the old parameters.
        /// </summary>
        /// <param name="other">The object to be copied.</param>
        public ApplicationTaskTiming(ApplicationTaskTiming other)
            : base(other.m_Element)
        {
            this.Checker = other.Checker;
            this.Supporter = other.Supporter;
        }
        
        /// <summary>
        /// Sets all timing attributes in one step.
        /// </summary>
        /// <param name="BC">The base cycle of an application task.</param>
        /// <param name="CR">The cycle repetition of an application task.</param>
        /// <param name="OFS">A semicolon separated list of offset positions of an 
        /// application task.</param>
        public void SetValues(Int32 BC, Int32 CR, String OFS)
        {
            // The old values are read before anything is written so that all four can be restored
            // together if the new timing fails the check.
            Int32 OldBaseCycle = this.GetParameter<Int32>("BaseCycle");
            Int32 OldCycleRepetition = this.GetParameter<Int32>("CycleRepetition");
            UInt32 OldOffset = this.GetParameter<UInt32>("Offset");
            IList<UInt32> OldOffsetsVector = this.GetParameter<IList<UInt32>>("OffsetsVector");

            UInt32 Offset;
            // The first list entry becomes the wake-up Offset and the rest become OffsetsVector,
            // e.g. "5; 10; 20" gives Offset 5 and vector {10, 20}.
            IList<UInt32> OffsetsVector = ApplicationTaskTiming.Parse(OFS, out Offset);

            this.SetValuesWithoutCheck(BC, CR, Offset, OffsetsVector);

            // WCET is recalculated from the new timing before validation, because the check
            // depends on it.
            this.Supporter.RecalculateWCET(this.m_Element.Id);

            if (!this.Checker.IsTaskTimingValid(this.m_Element.Id))
            {
                // On failure the old timing is restored and WCET recalculated again, so the
                // element is left exactly as before the call; no error is reported to the caller.
                this.SetValuesWithoutCheck(OldBaseCycle, OldCycleRepetition, OldOffset, OldOffsetsVector);
                this.Supporter.RecalculateWCET(this.m_Element.Id);
            }
        }

        #region general properties

        /// <summary>
        /// A property that represents the base cycle of an application task.
        /// </summary>        
        [ReadOnly(true)]
        [Browsable(true)]
        public int BaseCycle
        {
            get { return this.GetParameter<Int32>("BaseCycle"); }
        }

        /// <summary>
        /// A property that represents the cycle repetition of an application task.
        /// </summary>
        [ReadOnly(true)]
        [Browsable(true)]
        public int CycleRepetition
        {
            get { return this.GetParameter<Int32>("CycleRepetition"); }            
        }

        /// <summary>
        /// A property that represents the semicolon separated list of offset values
        /// in one string.
        /// </summary>
        [ReadOnly(true)]
        [Browsable(true)]
        public string Offsets
        {
            get
            {
                IList<UInt32> Offsets = this.GetParameter<IList<UInt32>>("OffsetsVector");

                StringBuilder OffsetText = new StringBuilder();

                // Offset is always written first, so the text is never empty and every vector
                // entry gets a "; " separator, e.g. Offset 5 and {10, 20} gives "5; 10; 20".
                OffsetText.Append(this.GetParameter<UInt32>("Offset"));

                foreach (UInt32 Offset in Offsets)
                {
                    if (OffsetText.Length > 0)
                    {
                        OffsetText.Append("; ");
                    }
                    OffsetText.Append(Offset);
                }

                return (OffsetText.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Sets the values of BaseCycle, CycleRepetition, (Wake-Up-)Offset and
        /// OffsetsVector.
        /// </summary>
        /// <param name="BC">The new base cycle value.</param>
        /// <param name="CR">The new cycle repetition value.</param>
        /// <param name="Offset">The new offset value.</param>
        /// <param name="OffsetsVector">The new offset vector.</param>
        private void SetValuesWithoutCheck(Int32 BC, Int32 CR, UInt32 Offset, 
            IList<UInt32> OffsetsVector)
        {
            this.SetParameter<Int32>("BaseCycle", BC);
            this.SetParameter<Int32>("CycleRepetition", CR);
            this.SetParameter<IList<UInt32>>("OffsetsVector", OffsetsVector);
            this.SetParameter<UInt32>("Offset", Offset);

            // Child communication tasks take base cycle, repetition and Offset but not the offset
            // vector, so they stay in step with the application task's first activation.
            foreach (IElement Child in this.m_Element.GetChildren(EElementType.CommunicationTask))
            {
                ElementParameterProvider.SetParameter<Int32>(Child, "BaseCycle", BC);
                ElementParameterProvider.SetParameter<Int32>(Child, "CycleRepetition", CR);
                ElementParameterProvider.SetParameter<UInt32>(Child, "Offset", Offset);
            }
        }

        /// <summary>
        /// Parses a semicolon separated list of offsets int a C#-list.
        /// </summary>
        /// <param name="value">The semicolon separated list of offsets.</param>
        /// <param name="Offset">The first offset value in the semicolon separated list of 
        /// offset is stored in this value.</param>
        /// <returns>An object that represents the parsed valued.</returns>
        private static IList<UInt32> Parse(String value, out UInt32 Offset)
        {
            IList<UInt32> Offsets = new List<UInt32>();

            // An empty string still splits into one empty element, which fails TryParse and leaves
            // Offset at 0.
            String[] Values = value.Split(';');

            Offset = 0;

            if (Values.Length > 0)
            {
                // Trim returns a new string that is discarded, so the untrimmed text is what
                // TryParse receives; TryParse itself allows leading and trailing white space.
                Values[0].Trim();
                // An unparsable first entry leaves Offset at 0; later unparsable entries are
                // dropped rather than stored as 0.
                UInt32.TryParse(Values[0], out Offset);

                for (int i = 1; i < Values.Length; i++)
                {
                    Values[i].Trim();
                    UInt32 Value;
                    if (UInt32.TryParse(Values[i], out Value))
                    {
                        Offsets.Add(Value);
                    }
                }
            }

            return Offsets;
        }

        /// <summary>
        /// Returns this value in string format.
        /// </summary>
        /// <returns>The string representation of this value.</returns>
        public override string ToString()
        {
            return "BC: " + this.BaseCycle.ToString() + "; CR:" + 
                this.CycleRepetition.ToString() + "; OFF:" + this.Offsets;
        }
    }
}
