namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    using System;
    using System.Collections.Generic;
    using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
    using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
    using System.ComponentModel;
    using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
    using System.Drawing.Design;

    /// <summary>
    /// The class represents the parameter provider of an application tasks
    /// </summary>
    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    internal class ApplicationTaskParameterProvider : TaskParameterProvider
    {
        /// <summary>
        /// A private member variable to store <see cref="ApplicationTaskTiming"/>.
        /// </summary>
        private ApplicationTaskTiming m_TaskTiming;

        /// <summary>
        /// A private member variable to store <see cref="IdSPACENodeConsistencyChecker"/>. 
        /// </summary>
        private IdSPACENodeConsistencyChecker m_Checker;

        /// <summary>
        /// A private member variable to store <see cref="IdSPACENodeConfigurationSupporter"/>.
        /// </summary>
        private IdSPACENodeConfigurationSupporter m_Supporter;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ApplicationTask">The application task whiclh is represented by 
        /// the parameter provider.</param>
        /// <param name="Checker">An object that performs application task timing checks.</param> 
        /// <param name="Supporter">An object that creats initial WCET values.</param>
        public ApplicationTaskParameterProvider(IElement ApplicationTask, 
            IdSPACENodeConsistencyChecker Checker, IdSPACENodeConfigurationSupporter Supporter)
            : base(ApplicationTask, Checker, Supporter)
        {
            // The timing object shares the same element, checker and supporter, so its SetValues
            // checks and recalculates against the same task this provider shows.
            this.m_TaskTiming = new ApplicationTaskTiming(ApplicationTask, Checker, Supporter);
            this.m_Checker = Checker;
            this.m_Supporter = Supporter;
        }

        #region General properties

        /// <summary>
        /// A property for managing the task timing attributes of an application task.
        /// (task timing)
        /// </summary>
        [Editor(typeof(ApplicationTaskParameterEditor), typeof(UITypeEditor))]
        [Category("Configurable")]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(true)]
        public ApplicationTaskTiming TaskTiming
        {
            get { return this.m_TaskTiming; }
            set
            {
                this.m_TaskTiming = value;
                this.OnParameterChanged();
            }
        }

        /// <summary>
        /// A property that represents the attribute "max. execution execution time of a
        /// function in application tasks" from MDL view.
        /// </summary>
        [Category("Configurable")]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(true)]
        public uint FunctionWCET
        {
            get { return this.GetParameter<uint>("FunctionWCET"); }
            set
            {
                uint OldValue = this.GetParameter<uint>("FunctionWCET");

                if (OldValue != value)
                {
                    this.SetParameter<uint>("FunctionWCET", value);
                    // The WCET is recalculated before the check so that the check sees totals
                    // derived from the new function WCET, not the stale ones.
                    this.m_Supporter.RecalculateWCET(this.m_Element.Id);

                    // A rejected value is rolled back and the WCET recalculated again, so the
                    // stored totals always match the value that stays in place.
                    if (!this.m_Checker.IsTaskTimingValid(this.m_Element.Id))
                    {
                        this.SetParameter<uint>("FunctionWCET", OldValue);
                        this.m_Supporter.RecalculateWCET(this.m_Element.Id);
                    }

                    // OnParameterChanged fires even after a rollback, so the grid refreshes and
                    // shows the restored old value instead of the rejected input.
                    this.OnParameterChanged();
                }                
            }
        }

        /// <summary>
        /// A property that represents the attribute "communication task WCET at entry point of 
        /// an application task" from MDL view.
        /// </summary>
        [Category("Configurable")]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(true)]
        public uint EntryComWCET
        {
            get
            {
                // Only the child communication task whose ShortName is "EntryCode" holds this
                // WCET; if there is none the property reads as 0.
                IElement ComTask = this.GetCorrectComTask("EntryCode");

                if (ComTask != null)
                {
                    return ElementParameterProvider.GetParameter<uint>(ComTask, "WCET");
                }

                return 0;
            }
            set
            {
                IElement ComTask = this.GetCorrectComTask("EntryCode");

                if (ComTask != null)
                {
                    uint OldValue = ElementParameterProvider.GetParameter<uint>(ComTask, "WCET");

                    // Unlike FunctionWCET, no RecalculateWCET call is made here; the check runs
                    // directly on the changed communication task WCET and a failing value is put
                    // back.
                    if (OldValue != value)
                    {
                        ElementParameterProvider.SetParameter<uint>(ComTask, "WCET", value);

                        // The check is made on the owning application task's id, not on the
                        // communication task, because the timing rule covers the whole application
                        // task.
                        if (!this.m_Checker.IsTaskTimingValid(this.m_Element.Id))
                        {
                            ElementParameterProvider.SetParameter<uint>(ComTask, "WCET", OldValue);
                        }

                        this.OnParameterChanged();
                    }  
                }
            }
        }

        /// <summary>
        /// A property that represents the attribute "communication task WCET at exit point of 
        /// an application task" from MDL view.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(true)]
        [Category("Configurable")]
        public uint ExitComWCET
        {
            get
            {
                // Same as EntryComWCET but for the "ExitCode" communication task; a missing task
                // reads as 0 and writes are ignored.
                IElement ComTask = this.GetCorrectComTask("ExitCode");

                if (ComTask != null)
                {
                    return ElementParameterProvider.GetParameter<uint>(ComTask, "WCET");
                }

                return 0;
            }
            set
            {
                IElement ComTask = this.GetCorrectComTask("ExitCode");

                if (ComTask != null)
                {
                    uint OldValue = ElementParameterProvider.GetParameter<uint>(ComTask, "WCET");

                    if (OldValue != value)
                    {
                        ElementParameterProvider.SetParameter<uint>(ComTask, "WCET", value);

                        if (!this.m_Checker.IsTaskTimingValid(this.m_Element.Id))
                        {
                            ElementParameterProvider.SetParameter<uint>(ComTask, "WCET", OldValue);
                        }

                        this.OnParameterChanged();
                    }  
                }
            }
        }

        /// <summary>
        /// A property that represents the attribute "feed back information for real time test" 
        /// from MDL view.
        /// </summary>
        [Browsable(true)]
        [Category("Replay")]
        public Boolean IsUsedForRealTimeTestTriggering
        {
            get
            {
                // A missing RTTTrigger parameter comes back as null and is shown as false.
                Boolean? b = this.GetParameter<Boolean?>("RTTTrigger");
                return (b == null ? false : (Boolean)b);
            }
            set
            {
                this.SetParameter<Boolean>("RTTTrigger", value);
                this.OnParameterChanged();
            }
        }

        /// <summary>
        /// A property that represents the data capture block id.
        /// </summary>
        [Category("Logging")]
        [Browsable(true)]
        [TypeConverter(typeof(DataCaptureIdConverter))]
        public int? DataCaptureBlockId
        {
            get
            { 
                return this.GetParameter<int?>("DataCaptureId");
            }
            set
            {
                // A null id clears the parameter instead of storing 0, so "no capture block" stays
                // distinct from any numbered block.
                if (value != null)
                {
                    this.SetParameter<int>("DataCaptureId", (int)value);
                }
                else
                {
                    this.SetParameter<object>("DataCaptureId", null);  // this will use default values in data model
                }
                
                this.OnParameterChanged();
            }
        }

        /// <summary>
        /// Gets an enumerable object of all existing applications tasks (except the one it belongs to).
        /// Access via EnumParamProvider
        /// </summary>
        internal IEnumerable<IElement> AllOtherApplicationTasks
        {
            get
            {
                // Tasks are collected from every parent ECU, so a task with several ECU parents
                // sees the tasks of all of them; the task itself is skipped by reference.
                foreach (IElement node in this.m_Element.GetParents(EElementType.ECU))
                {
                    foreach (IElement task in node.GetChildren(EElementType.ApplicationTask))
                    {
                        // do not take itself
                        if (task != this.m_Element)
                        {
                                yield return task;
                        }
                    }
                }
            }
        }

        #endregion

        #region Overridings

        /// <summary>
        /// Determines whether a property should be visible in the property grid. 
        /// </summary>
        /// <param name="PD">The property descriptor of the property that is considered.</param>
        /// <returns>true, if the property is visible; false, otherwise.</returns>
        protected override bool IsBrowsable(System.ComponentModel.PropertyDescriptor PD)
        {
            if (PD.Name.Equals("IsUsedForRealTimeTestTriggering"))
            {
                // Replay and logging properties are hidden when the first parent ECU has an FPGA
                // board.
                return !this.IsSmartHilSet;
            }
            else if (PD.Name.Equals("DataCaptureBlockId"))
            {
                return !this.IsSmartHilSet;
            }
            else
            {
                return base.IsBrowsable(PD);
            }
        }
        
        /// <summary>
        /// Determines whether a property should be read only.
        /// </summary>
        /// <param name="PD">The property descriptor of the property that is considered.</param>
        /// <returns>true, if the property is read only; false, otherwise.</returns>
        protected override bool IsReadOnly(System.ComponentModel.PropertyDescriptor PD)
        {
            IElement ComTask;

            if (PD.Name.Equals("EntryComWCET")) 
            {
                ComTask = this.GetCorrectComTask("EntryCode");
                // Without a matching communication task the WCET field is locked, because the
                // setter would silently ignore any input.
                return (ComTask == null) || this.IsParameterReadOnly(ComTask, "WCET");
            }

            if (PD.Name.Equals("ExitComWCET")) 
            {
                ComTask = this.GetCorrectComTask("ExitCode");
                return (ComTask == null) || this.IsParameterReadOnly(ComTask, "WCET");
            }

            if (PD.Name.Equals("ShortName"))
            {
                return this.IsParameterReadOnly(this.m_Element, "ShortName");
            }

            // for data capture id and real time test triggering:
            // it is not allowed to set if it has already been set for another task
            if (PD.Name.Equals("DataCaptureBlockId"))
            {
                // Only one application task may own a data capture id: as soon as any other task
                // has one set, this task's field becomes read-only, even if this task already
                // holds its own id.
                foreach (IElement otherTask in this.AllOtherApplicationTasks)
                {
                    if (ElementParameterProvider.GetParameter<int?>(otherTask, "DataCaptureId") != null)
                    {
                        return true;
                    }
                }
                return false;
            }

            if (PD.Name.Equals("IsUsedForRealTimeTestTriggering"))
            {
                // Only one application task may be the real-time test trigger; if another task
                // already has it set to true, this one cannot be changed.
                foreach (IElement otherTask in this.AllOtherApplicationTasks)
                {
                    Boolean? b = ElementParameterProvider.GetParameter<bool?>(otherTask, "RTTTrigger");
                    if (b != null && (Boolean)b)
                    {    
                        return true;
                    }
                }
                return false;
            }

            return base.IsReadOnly(PD);
        }

        #endregion

        /// <summary>
        /// Searches the node for its communication task specified by the ShortName.
        /// Chechks for communication task owner.
        /// </summary>
        /// <param name="ShortName">The name of the communication task.</param>
        private IElement GetCorrectComTask(String ShortName)
        {
            // a task can contain multiple communication tasks
            // only one specified by ShortName is the correct one

            IList<IElement> ComTasks = this.m_Element.GetChildren(EElementType.CommunicationTask);

            foreach (IElement ct in ComTasks)
            {
                // A communication task without a ShortName makes Equals throw on null here.
                if (ElementParameterProvider.GetParameter<String>(ct, "ShortName").Equals(ShortName))
                {
                    return ct;
                }
            }

            return null;
        }

        /// <summary>
        /// Determins whether the gate is a SmartHil gate.
        /// </summary>
        private Boolean IsSmartHilSet
        {
            get
            {
                IList<IElement> Gates = this.m_Element.GetParents(EElementType.ECU);

                // Only the first parent ECU decides the board type; a task with no ECU parent is
                // treated as not SmartHil.
                if ((Gates != null) && (Gates.Count > 0))
                {
                    IElement Gate = Gates[0];

                    ESupportedBoardType BoardType
                        = ElementParameterProvider.GetParameter<ESupportedBoardType>(Gate, "BoardType");

                    if (BoardType == ESupportedBoardType.FPGABoard)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        #region statische helper 

        /// <summary>
        /// Determines whether a task is activated for replay or data logging.
        /// </summary>
        internal static Boolean IsLoggingOrReplayActivated(IElement applicationTask)
        {
            // Accepts only application task elements; null throws ArgumentNullException and any
            // other element type throws ArgumentException.
            if (applicationTask == null)
            {
                throw new ArgumentNullException();
            }

            if (applicationTask.Type != EElementType.ApplicationTask)
            {
                throw new ArgumentException();
            }

            // Logging counts as active whenever any capture id is set; replay only when RTTTrigger
            // is explicitly true, so null counts as off.
            if (ElementParameterProvider.GetParameter<int?>(applicationTask, "DataCaptureId") != null)
            {
                return true;
            }

            if (ElementParameterProvider.GetParameter<bool?>(applicationTask, "RTTTrigger") == true)
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
