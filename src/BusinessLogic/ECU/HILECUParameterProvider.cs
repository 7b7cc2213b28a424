using System.ComponentModel;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ECU
{
    /// <summary>
    /// This is a ParameterProvider class for ECU which is defined as HIL in .ets file.
    /// HIL ECU term is deprecated in bus configuration level.   
    /// </summary>
    internal class HILECUParameterProvider : ECUParameterProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HILECUParameterProvider"/> class.
        /// </summary>
        /// <param name="ECU">The ECU instance that will be connected to the Designer GUI.</param>
        /// <param name="parameterAccess">Parameter access interface.</param>
        public HILECUParameterProvider(HILECUHandler ECU, IParameterAccess parameterAccess)
            : base(ECU.Ecu, parameterAccess)
        {
            // Kept before any property is read, since every additional parameter below reads
            // through this handler.
            this.HilEcuHandler = ECU;
        }

        #region Additional Parameters
        
        /// <summary>
        /// Gets or sets the indication of the TX controller membership
        /// </summary>
        [Browsable(true)]
        [Category("Configurable")]
        [TypeConverter(typeof(MembershipConverter))]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue("1")]
        public string TXControllerMembership
        {
            get
            {
                int membership = this.HilEcuHandler.SendingControllerMembership;
                // Zero means no sending controller and is shown as the NONE text; for example 2 is
                // shown as "2".
                return membership != 0 ? membership.ToString() : Strings.NONEValue;
            }

            set
            {
                int membership = 0;
                // A value that does not parse, such as the NONE text, leaves membership at 0, so
                // choosing NONE stores zero.
                int.TryParse(value, out membership);
                // Raises ParameterChanged only on a real change, so setting the same value again
                // does not trigger a refresh.
                if (membership != this.HilEcuHandler.SendingControllerMembership)
                {
                    this.HilEcuHandler.SendingControllerMembership = membership;
                    OnParameterChanged();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets RX controller membership.
        /// </summary>
        [Browsable(true)]
        [Category("Configurable")]
        [TypeConverter(typeof(DescriptionEnumConverter))]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(ERXMembership.Identical)]
        public ERXMembership RXControllerMembership 
        {
            get 
            {
                // -1 marks the RX pool; any other value, including 0, is shown as Identical.
                return this.HilEcuHandler.ReceivingControllerMembership != -1 ? ERXMembership.Identical : ERXMembership.RXPool;
            }
            
            set 
            {
                // Identical copies the TX membership at the time of setting; a later TX change
                // does not update this value.
                this.HilEcuHandler.ReceivingControllerMembership = value == ERXMembership.Identical 
                                                                   ? this.HilEcuHandler.SendingControllerMembership 
                                                                   : -1;
                // Fired even when the value did not change, unlike TXControllerMembership.
                OnParameterChanged();
            }
        }
        
        /// <summary>
        /// Gets or sets monitoring controller membership.
        /// </summary>
        [Browsable(true)]
        [Category("Configurable")]
        [TypeConverter(typeof(DescriptionEnumConverter))]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(ERXMembership.Identical)]
        public ERXMembership MonitoringControllerMembership
        {
            get 
            {
                return this.HilEcuHandler.MonitoringControllerMembership != -1 ? ERXMembership.Identical : ERXMembership.RXPool;
            }
            
            set 
            {
                // Same rule as RXControllerMembership: Identical copies the current TX membership,
                // and RXPool stores -1.
                this.HilEcuHandler.MonitoringControllerMembership = value == ERXMembership.Identical
                                                                    ? this.HilEcuHandler.SendingControllerMembership
                                                                    : -1;
                OnParameterChanged();
            }
        }
        
        /// <summary>
        /// Gets or sets ECU disable mode.
        /// </summary>
        [Browsable(true)]
        [Category("Configurable")]
        [TypeConverter(typeof(DescriptionEnumConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public EECUDisableMode ECUDisableMode
        {
            get
            {
                return this.HilEcuHandler.ECUDisableMode;
            }
            
            set
            {
                // No ParameterChanged is raised here, unlike the membership setters.
                this.HilEcuHandler.ECUDisableMode = value;
            }
        }
        #endregion Additional Parameters
        #region Internal Properties

        /// <summary>
        /// Gets the HIL ECU handler that is associated with this HIL ECU
        /// </summary>
        [Browsable(false)]
        internal HILECUHandler HilEcuHandler
        {
            get;
            private set;
        }

        #endregion


        /// <summary>
        /// Determines if parameter with given name should be browsed.
        /// </summary>
        /// <param name="PD">Property descriptor of property.</param>
        protected override bool IsBrowsable(PropertyDescriptor PD)
        {
            // RX membership is shown only for simulated control units and monitoring membership
            // only for the others, so exactly one of the two appears.
            if (PD.Name.Equals("RXControllerMembership"))
            {
                return this.HilEcuHandler.IsSimulated;
            }

            if (PD.Name.Equals("MonitoringControllerMembership"))
            {
                return !this.HilEcuHandler.IsSimulated;
            }

            return base.IsBrowsable(PD);
        }
        
        /// <summary>
        /// Determines if parameter with given name is read-only.
        /// </summary>
        /// <param name="PD">Property descriptor of property.</param>
        protected override bool IsReadOnly(PropertyDescriptor PD)
        {
            if (PD.Name.Equals("TXControllerMembership"))
            {
                // A monitored unit with monitoring in the RX pool (-1) cannot edit TX membership;
                // simulated units always can.
                return !this.HilEcuHandler.IsSimulated && this.HilEcuHandler.MonitoringControllerMembership == -1;
            }

            if (PD.Name.Equals("ECUDisableMode"))
            {
                return !this.HilEcuHandler.GetECUDisableModeConfigurable();
            }

            return base.IsReadOnly(PD);
        }
    }
}
