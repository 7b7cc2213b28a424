/*
 * Drop-down control for editing a TaskTiming's base cycle, cycle repetition and offset. The fields
 * are loaded from the timing in the constructor and written back with SetValues only when focus
 * leaves the control. Cycle repetition is snapped to powers of two within the designer range 1 to
 * 64. After each repetition change, the base cycle's maximum is kept at repetition minus one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal class TaskParameterEditorControl : UserControl
    {
        private TaskTiming m_Timing;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private System.Windows.Forms.NumericUpDown numericUpDown2;
        private System.Windows.Forms.NumericUpDown numericUpDown3;
        /// <summary>
        /// The last accepted power-of-two repetition; it starts at 1 to match the designer's
        /// initial value.
        /// </summary>
        private uint LastValue = 1;
        
        public TaskParameterEditorControl(TaskTiming Timing)
        {
            InitializeComponent();
            m_Timing = Timing;
            // Repetition must be set before BaseCycle: its ValueChanged handler raises
            // numericUpDown1's designer maximum of 0, and assigning a larger BaseCycle first would
            // throw. Offset must lie within 0 to 64000 and repetition within 1 to 64.
            numericUpDown3.Value = Timing.Offset;
            numericUpDown2.Value = Timing.CycleRepetition;
            numericUpDown1.Value = Timing.BaseCycle;
        }

        private void TaskParameterEditorControl_Leave(object sender, EventArgs e)
        {
            int BaseCycle = decimal.ToInt32(this.numericUpDown1.Value);
            int CycleRepetition = decimal.ToInt32(this.numericUpDown2.Value);
            uint Offset = decimal.ToUInt32(this.numericUpDown3.Value);
            // Nothing reaches the timing until focus leaves the control.
            this.m_Timing.SetValues(BaseCycle, CycleRepetition, Offset);
        }

        private void numericUpDown2_ValueChanged(object sender, EventArgs e)
        {
            // The handler detaches itself while it rewrites Value, so the rewrite does not
            // re-enter it.
            this.numericUpDown2.ValueChanged -= new EventHandler(numericUpDown2_ValueChanged);
            uint cycleRepetition = (uint)decimal.ToInt16(numericUpDown2.Value);
            if (!IsPowerOfTwo(cycleRepetition))
            {
                uint Power;
                IsPowerOfTwo(LastValue, out Power);
                // A value that is not a power of two moves one power from the last value in the
                // direction of change: from 4, typing 5 or 20 gives 8, and typing 3 gives 2.
                if (cycleRepetition > LastValue)
                    Power++;
                else if(cycleRepetition < LastValue)
                    Power--;
                LastValue = PowerOfTwo(Power);
                numericUpDown2.Value = LastValue;
            }
            else
                LastValue = cycleRepetition;
            
            this.numericUpDown2.ValueChanged += new EventHandler(numericUpDown2_ValueChanged);
            // The base cycle runs from 0 to repetition minus one, e.g. 0 to 7 for 8; lowering
            // Maximum also clamps the current base cycle.
            this.numericUpDown1.Maximum = this.numericUpDown2.Value - 1;
        }

        /// <summary>
        /// Computes 2 to the given power by repeated doubling; power 0 gives 1.
        /// </summary>
        private uint PowerOfTwo(uint power)
        {
            uint erg = 1;
            for (; power > 0; power--)
                erg *= 2;
            return erg;
        }

        private bool IsPowerOfTwo(uint value)
        {
            uint Power;
            return IsPowerOfTwo(value, out Power);
        }

        /// <summary>
        /// Counts halvings into power and fails at the first odd value above 1: 8 gives true with
        /// power 3, 12 gives false after 12 and 6, and 0 gives false with power 0.
        /// </summary>
        private bool IsPowerOfTwo(uint value, out uint power)
        {
            power = 0;
            if (value > 0)
            {
                for (; value > 1; value = value / 2)
                {
                    power++;
                    if (value % 2 != 0)
                        return false;
                }
                return true;
            }
            return false;
        }

        /// <summary> 
        /// Releases all resources used by the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskParameterEditorControl));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown3 = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown3)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // numericUpDown1
            // 
            resources.ApplyResources(this.numericUpDown1, "numericUpDown1");
            this.numericUpDown1.Maximum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            // 
            // numericUpDown2
            // 
            resources.ApplyResources(this.numericUpDown2, "numericUpDown2");
            this.numericUpDown2.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.numericUpDown2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown2.Name = "numericUpDown2";
            this.numericUpDown2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown2.ValueChanged += new EventHandler(numericUpDown2_ValueChanged);
            // 
            // numericUpDown3
            // 
            resources.ApplyResources(this.numericUpDown3, "numericUpDown3");
            this.numericUpDown3.Maximum = new decimal(new int[] {
            64000,
            0,
            0,
            0});
            this.numericUpDown3.Name = "numericUpDown3";
            // 
            // TaskParameterEditorControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numericUpDown3);
            this.Controls.Add(this.numericUpDown2);
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "TaskParameterEditorControl";
            this.Leave += new System.EventHandler(this.TaskParameterEditorControl_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
