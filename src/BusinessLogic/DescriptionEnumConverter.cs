using System;
using System.Globalization;
using System.Collections.Generic;
using System.Resources;
using System.Reflection;
using System.ComponentModel;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// This is a specific enum converter to convert the selected enum description value to enum value and vice versa.
    /// </summary>
    public class DescriptionEnumConverter : EnumConverter
    {
        /// <summary>
        /// Loaded once per process with the UI culture at first use; a later culture change does
        /// not update the descriptions.
        /// </summary>
        static ResourceSet resourceSet = new ResourceManager("torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ParameterClasses.PropertyNames",
                                                             typeof(ParameterProviderPropertyDescriptor).Assembly).GetResourceSet(
                                                                CultureInfo.CurrentUICulture, true, true);
        private IDictionary<string, object> enumValueToDescription;
        private IDictionary<object, string> descriptionToEnumValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="DescriptionEnumConverter"/> class.
        /// </summary>
        /// <param name="enumType">Type of the enumeration.</param>
        public DescriptionEnumConverter(Type enumType)
            : base(enumType)
        {

            this.enumValueToDescription = new Dictionary<string, object>();
            this.descriptionToEnumValue = new Dictionary<object, string>();

            // GetFields also returns the instance field value__, which has no resource entry and
            // is skipped by the null check.
            foreach (FieldInfo fi in enumType.GetFields())
            {
                string fieldName = fi.Name;
                // The true argument makes the key lookup case-insensitive. Keys follow
                // "EnumField.<field>.Description", so a field without a description keeps its
                // plain enum name.
                string fieldDescription = resourceSet.GetString(string.Format("EnumField.{0}.Description", fieldName), true);
                if (fieldDescription != null)
                {
                    object enumValue = Enum.Parse(enumType, fieldName);
                    // Dictionary.Add throws if two fields share a description or share a numeric
                    // value, so every description and every enum value must be unique.
                    this.enumValueToDescription.Add(fieldDescription, enumValue);
                    this.descriptionToEnumValue.Add(enumValue, fieldDescription);
                }
            }
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the filter and context information that is provided in the context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo object. If a null reference (Nothing in Visual Basic) is passed, the current culture is assumed.</param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">The Type to convert the value parameter to.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, 
                                         object value, Type destinationType)
        {
            string description;
            // Values without a description fall back to EnumConverter, which shows the field name.
            if (destinationType == typeof(string) && descriptionToEnumValue.TryGetValue(value, out description))
            {
                return description;
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }

        /// <summary>
        /// Converts the specified value object to an enumeration object.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">The CultureInfo to use as the current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string description = value as string;
            object enumValue;
            // Text without a description, such as a plain field name, is handed to EnumConverter
            // for parsing.
            if (null != description && enumValueToDescription.TryGetValue(description, out enumValue))
            {
                return enumValue;
            }
            else
            {
                return base.ConvertFrom(context, culture, value);
            }
        }
    }
}
