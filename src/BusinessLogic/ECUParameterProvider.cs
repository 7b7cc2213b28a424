namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    using System;
    using System.Collections.Generic;
    using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
    using System.ComponentModel;
    using System.ComponentModel.Design;

    using torneTec.FlexRayMM.GUI.InternalDesign.Services;

    /// <summary>
    /// This class represents the parameter provider of an ECU in the FlexRayManager.
    /// </summary>
    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    internal class ECUParameterProvider : DescribedElementParameterProvider
    {/// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ECU">The underlying ECU whose parameters
        /// are managed by this object.</param>
        public ECUParameterProvider(IElement ECU)
            : base(ECU)
        {
        }

        #region General properties

        /// <summary>
        /// Gets the response address.
        /// </summary>
        [Category("Addresses")]
        [Browsable(true)]
        public object ResponseAddress 
        {
            get 
            { 
                return this.GetParameter<Object>("ResponseAddress"); 
            } 
        }

        /// <summary>
        /// Gets the diagnostic addresses.
        /// </summary>
        [Browsable(true)]
        [Category("Addresses")]
        public ECUDiagnosticAddress[] DiagnosticAddress
        {
            get
            {
                // One wrapper object is built per diagnostic address child on every read.
                IList<IElement> adresses = this.m_Element.GetChildren(EElementType.ECUDiagnosticAddress);

                if (adresses.Count > 0)
                {
                    ECUDiagnosticAddress[] da = new ECUDiagnosticAddress[adresses.Count];

                    for (int i = 0; i < adresses.Count; i++)
                    {
                        da[i] = new ECUDiagnosticAddress(adresses[i]);
                    }
                    return da;
                }
                else
                {
                    // With no diagnostic address children the property is null rather than an
                    // empty array.
                    return null;
                }
            }
        }

        #endregion

    }
}
