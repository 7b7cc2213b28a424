using System.ComponentModel;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls.ProjectSettings
{
    /// <summary>
    /// Class to convert the "generel properties" of the tool.
    /// </summary>
    public class GenerelPropertiesConverter : TypeConverter
    {
        /// <summary>
        /// Gets a value indicating whether this converter supports a set of standard values 
        /// that can be picked from a list.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Property editors offer a drop-down list for the properties handled below.
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether the specified context restricts the property
        /// to be set to the values supplied.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Values typed outside the list are still accepted.
            return false;
        }

        /// <summary>
        /// Provides a list of standard values.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // For XCPMaster and ConfigurationID the edited object must be a GenerelProperties, or
            // the lists below cannot be read.
            GenerelProperties generelProperties = context.Instance as GenerelProperties;

                switch (context.PropertyDescriptor.Name)
                {
                    case "XCPMaster":
                        return new StandardValuesCollection(generelProperties.XCPValues);

                    case "ConfigurationID":
                        return new StandardValuesCollection(generelProperties.ConfigIDValues);

                    // Both transmission mode properties share one list.
                    case "DefaultTransmissionMode":
                    case "PDUDefaultTransmissionMode":
                        return new StandardValuesCollection(Helper.TransmissionModeValues);
                }
            // Any other property gets no list.
            return null;
        }
    }
}
