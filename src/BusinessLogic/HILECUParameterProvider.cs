namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    using System;
    using System.Collections.Generic;
    using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Collections;

    using torneTec.FlexRayMM.GUI.InternalDesign.Services;

    /// <summary>
    /// This class represents the parameter provider of an torneTec ECU in the FlexRayManager.
    /// </summary>
    internal class HILECUParameterProvider : ECUParameterProvider
    {
        /// <summary>
        /// A private member variable that provides a <see cref="torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.HILECUHandler"/> object.
        /// </summary>
        private HILECUHandler hilEcuHandler;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ECU">The internal representation of a torneTec ECU.</param>
        public HILECUParameterProvider(HILECUHandler ECU) : 
            base(ECU.Ecu)
        {
            this.hilEcuHandler = ECU;            
        }

        /// <summary>
        /// Gets or sets the sending controller membership.
        /// </summary>
        [TypeConverterAttribute(typeof(MembershipConverter))]
        [Category("Configurable")]
        [DefaultValue("1")]
        [Browsable(true)]
        public string TXControllerMembership
        {
            get
            {
                return this.hilEcuHandler.SendingControllerMembership.ToString();
            }
            set
            {
                // The text comes from MembershipConverter's list of "1" to the ECU count;
                // non-numeric text makes int.Parse throw.
                int newSetting = int.Parse(value);
                if(newSetting != this.hilEcuHandler.SendingControllerMembership)
                {
                    this.hilEcuHandler.SendingControllerMembership = newSetting;
                    OnParameterChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the receiving controller membership.
        /// </summary>
        [Browsable(true)]
        [Category("Configurable")]
        [DefaultValue(ERXMembership.Identical)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverterAttribute(typeof(DescriptionEnumConverter))]
        public ERXMembership RXControllerMembership
        {
            get
            {
                // Any receiving membership other than -1 is shown as Identical; -1 marks the RX
                // pool.
                if (this.hilEcuHandler.ReceivingControllerMembership != -1)
                {
                    return ERXMembership.Identical;
                }
                else
                {
                    return ERXMembership.RXPool;
                }
            }
            set
            {
                if (value == ERXMembership.Identical)
                {
                    // Identical copies the current sending membership; a later change of TX
                    // membership does not update this value.
                    this.hilEcuHandler.ReceivingControllerMembership = this.hilEcuHandler.SendingControllerMembership;
                }
                else
                {
                    // if we switch back from RX membership identical to RX membership pool
                    // (because validation failed) it is needed to set the value to -1, otherwise
                    // the constraint - rx membership pool cannot be equal to sending controller membership
                    // is violated.
                    this.hilEcuHandler.ReceivingControllerMembership = -1;
                }
                // OnParameterChanged fires even when the value didn't change, so the grid always
                // refreshes.
                OnParameterChanged();
            }
        }

        /// <summary>
        /// Gets or sets the monitoring controller membership.
        /// </summary>
        [DefaultValue(ERXMembership.Identical)]
        [Category("Configurable")]
        [TypeConverterAttribute(typeof(DescriptionEnumConverter))]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ERXMembership MonitoringControllerMembership
        {
            get
            {
                if (this.hilEcuHandler.MonitoringControllerMembership == -1)
                {
                    return ERXMembership.RXPool;
                }
                else
                {
                    return ERXMembership.Identical;
                }
            }
            set
            {
                if (value == ERXMembership.Identical)
                {
                    // Like RX, Identical takes a copy of the sending membership and -1 stands for
                    // the pool.
                    this.hilEcuHandler.MonitoringControllerMembership = this.hilEcuHandler.SendingControllerMembership;
                }
                else
                {
                    this.hilEcuHandler.MonitoringControllerMembership = -1;
                }
                OnParameterChanged();
            }
        }

        /// <summary>
        /// Gets the HIL ECU handler that provides background information and behavior
        /// of this ECU.
        /// </summary>
        [Browsable(false)]
        internal HILECUHandler HilEcuHandler
        {
            get { return this.hilEcuHandler; }
        }

        /// <summary>
        /// Determines whether a property should be visible in the property grid. 
        /// </summary>
        /// <param name="PD">The property descriptor of the property that is considered.</param>
        /// <returns>true, if the property is visible; false, otherwise.</returns>
        protected override bool IsBrowsable(PropertyDescriptor PD)
        {
            if (PD.Name.Equals("RXControllerMembership"))
            {
                // RX membership is only offered for simulated ECUs and monitoring membership only
                // for real ones, so the grid never shows both at once.
                return this.hilEcuHandler.IsSimulated;
            }
            else if (PD.Name.Equals("MonitoringControllerMembership"))
            {
                return !this.hilEcuHandler.IsSimulated;
            }
            else
            {
                // pass to base class
                return base.IsBrowsable(PD);
            }
        }

        /// <summary>
        /// Determines whether a property should be read only.
        /// </summary>
        /// <param name="PD">The property descriptor of the property that is considered.</param>
        /// <returns>true, if the property is read only; false, otherwise.</returns>
        protected override bool IsReadOnly(PropertyDescriptor PD)
        {
            if (PD.Name.Equals("TXControllerMembership"))
            {
                // For a real ECU whose monitoring uses the pool (-1), the sending membership is
                // locked.
                return !this.hilEcuHandler.IsSimulated && this.hilEcuHandler.MonitoringControllerMembership == -1;
            }
            else
            {
                // pass to base class
                return base.IsReadOnly(PD);
            }
        }
    }

    /// <summary>
    /// This class represents a converter that parses an integer value) 
    /// and vice versa. Additionally, a list of valid values is supported. 
    /// </summary>
    internal class MembershipConverter : StringConverter
    {
        /// <summary>
        /// Gets a value indicating whether this converter provides a collection of standard values.
        /// </summary>
        /// <param name="context">The <see cref="ITypeDescriptorContext"/> to determine the support of particular features</param>
        /// <returns>always <c>true</c> cause the selection is a predefined list</returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Gets a collection of supported values for TXControllerMembership.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <returns>A <see cref="StandardValuesCollection"/> that holds a standard set of valid
        /// values or null if this converter does not support a standard set of values.
        /// The default implementation returns null.
        /// </returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // In this way it is possible to get the object in grid and in toollstipedropdown.
            HILECUParameterProvider provider = context.Instance as HILECUParameterProvider;

            // The grid passes the provider itself, but a toolstrip drop-down passes an object
            // array, and the first item is used.
            if (provider == null)
            {
                // context return an array in toolstripdropdowns
                object[] ecus = context.Instance as object[];
                // If Instance is neither a provider nor an array, ecus is null and this line
                // throws.
                provider = ecus[0] as HILECUParameterProvider;
            }

            IList list = new ArrayList();
            if (provider != null)
            {
                // select in list the ecu count
                int ecuCount = this.GetFIBEXEcuCount(provider.HilEcuHandler);
                // Offers "1" up to the number of ECUs under the controller, e.g. 3 ECUs give "1",
                // "2", "3"; with no provider the list is empty.
                for (int i = 0; i < ecuCount; ++i)
                {
                    list.Add((i + 1).ToString());
                }
            }

            return new StandardValuesCollection(list);
        }

        /// <summary>
        /// Gets a value indicating whether the list of standard values returned by GetStandardValues 
        /// is an exclusive list.
        /// </summary>
        /// <param name="context">The <see cref="ITypeDescriptorContext"/> to determine the support of particular features</param>
        /// <returns>always <c>true</c> cause the list contains only valid values</returns> 
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Counts the FIBEX ECUs connected to the CommunicationController, which is a parent of the given ECU.
        /// </summary>
        /// <param name="hilEcuHandler">The ECU of which the parent ECU (= CommunicationController) is selected
        /// and the number of his FIBEX ECUs is returned.</param>
        /// <returns>The number of the FIBEX ECUs.</returns>
        private int GetFIBEXEcuCount(HILECUHandler hilEcuHandler)
        {
            // Takes the first CommunicationController parent and throws if the ECU has none.
            IElement communicationController = hilEcuHandler.Ecu.GetParents(torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EElementType.CommunicationController)[0];
            return communicationController.GetChildren(torneTec.FlexRayMM.FlexRayDataModel.Interfaces.EElementType.ECU).Count;
        }
    }
}
