/*
 * Groups a task's BaseCycle, CycleRepetition and Offset into one expandable property-grid entry.
 * The three values are read-only here and change only as a set through SetValues. SetValues writes
 * the new set, has the configuration supporter recompute the task's WCET, and then asks the
 * consistency checker whether the timing is valid. If it is not, SetValues restores the previous
 * set and recomputes the WCET again.
 */
using System.ComponentModel;
using System.Drawing.Design;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class TaskTiming : ElementParameterProvider
    {
        protected IdSPACENodeConsistencyChecker Checker;
        protected IdSPACENodeConfigurationSupporter Supporter;
        public TaskTiming(IElement Task, IdSPACENodeConsistencyChecker Checker, IdSPACENodeConfigurationSupporter Supporter)
            : base(Task)
        {
            this.Checker = Checker;
            this.Supporter = Supporter;
        }

        /// <summary>
        /// Copy that shares the other instance's element, checker and supporter, so both read and
        /// write the same task parameters.
        /// </summary>
        public TaskTiming(TaskTiming other)
            : base(other.m_Element)
        {
            this.Checker = other.Checker;
            this.Supporter = other.Supporter;
        }

        public void SetValues(int BC, int CR, uint OF)
        {
            // The current values are saved first so an invalid set can be restored below.
            int lOldBC = GetParameter<int>("BaseCycle");
            int lOldCR = GetParameter<int>("CycleRepetition");
            uint lOldOFF = GetParameter<uint>("Offset");

            SetParameter("BaseCycle", BC);
            SetParameter("CycleRepetition", CR);
            SetParameter("Offset", OF);
            // The WCET is recomputed before the validity check, so the check runs against the
            // recomputed figures.
            Supporter.RecalculateWCET(m_Element.Id);

            // An invalid set is rolled back without a return value or exception, so callers must
            // re-read the properties to see what was kept. Example: the old set is 0/4/10 and
            // 1/8/20 is rejected, so 0/4/10 is written back.
            if (!this.Checker.IsTaskTimingValid(m_Element.Id))
            {
                SetParameter<int>("BaseCycle", lOldBC);
                SetParameter<int>("CycleRepetition", lOldCR);
                SetParameter<uint>("Offset", lOldOFF);
                Supporter.RecalculateWCET(m_Element.Id);
            }
        }

        [ReadOnly(true)]
        [Browsable(true)]
        public int BaseCycle
        {
            get
            {
                return GetParameter<int>("BaseCycle");
            }
        }

        [ReadOnly(true)]
        [Browsable(true)]
        public int CycleRepetition
        {
            get
            {
                return GetParameter<int>("CycleRepetition");
            }
        }

        [ReadOnly(true)]
        [Browsable(true)]
        public uint Offset
        {
            get
            {
                return GetParameter<uint>("Offset");
            }
        }

        public override string ToString()
        {
            // Text for the collapsed grid row. For example, 1, 4 and 0 give "BC: 1; CR:4; OFF:0".
            return "BC: " + BaseCycle + "; CR:" + CycleRepetition + "; OFF:" + Offset;
        }
    }
}
