namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    using System;
    using System.Globalization;
    using System.Collections.Generic;
    using System.ComponentModel;
    using TorneTec.Hbc.Data;
    using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Task;
    using torneTec.FlexRayMM.GUI.InternalDesign.Tools;

    /// <summary>
    /// This class represents a converter that parses string to data capture block id
    /// and vice versa. Additionally, a list of valid values for the data capture block ids 
    /// is supported. (The business logivc of what is valid and what no is implemented in function GetStandardValues).
    /// </summary>
    public class DataCaptureIdConverter : TypeConverter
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
        /// Gets a value indicating whether the list of standard values returned by GetStandardValues 
        /// is an exclusive list
        /// </summary>
        /// <param name="context">The <see cref="ITypeDescriptorContext"/> to determine the support of particular features</param>
        /// <returns>always <c>true</c> cause the list contains only valid values</returns> 
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Gets a collection of standard values for data capture id.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <returns>A <see cref="StandardValuesCollection"/> that holds a standard set of valid
        /// values or null if this converter does not support a standard set of values.
        /// The default implementation returns null.
        /// </returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // convert values to nullable int? 
            List<int?> standardValues = new List<int?>();
            // The null entry lets the user pick "no capture block", shown as an empty string by
            // ConvertTo.
            standardValues.Add(null); // adds a null value as default
            // Valid ids are 1 to 31; the loop index is shifted by one, so 0 is never offered.
            for (int i = 0; i < 31; i++)
            {
                standardValues.Add(i + 1);
            }
            
            ApplicationTaskParameterProvider provider = context.Instance 
                as ApplicationTaskParameterProvider;
            if (provider != null)
            {
                // Ids already held by other tasks are removed so the exclusive list never offers a
                // duplicate; this task's own id stays in the list.
                RemoveFromOtherTaskUsedIdsFromList(standardValues, provider);
            }

            return new StandardValuesCollection(standardValues);
        }

        /// <summary>
        /// Remove the Data Capture IDs that are already utilized by other application tasks respectively ECUs from 
        /// the passed list.
        /// </summary>
        /// <param name="standardValues">List of all standard data capture IDs</param>
        /// <param name="provider">The provider of the application task</param>
        private static void RemoveFromOtherTaskUsedIdsFromList(List<int?> standardValues, ApplicationTaskParameterProvider provider)
        {
            foreach (IObjectBase task in provider.AllOtherApplicationTasks)
            {
                // An unset value counts as not used.
                int? id = GlobalAccessor.ParameterAccess.GetParameter<int?>(task, GlobalAccessor.BDASHelper.BusCfgApplicationTaskIfc.Data.DataCaptureId);

                // if id is set -> remove from list of valid choices
                if (id != null)
                {
                    // The cast to int matches the boxed int? entries by value, so List.Remove
                    // finds the id; ids outside 1 to 31 just aren't found.
                    standardValues.Remove((int)id);
                }
            }
        }

        /// <summary>
        /// Determines if this converter can convert an object in the given source type to 
        /// the native type that can be written. To be extra safe support a string.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="destinationType">A Type that represents the type to which you want to convert.</param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Determines if this converter can convert an object in the given source type to 
        /// the native type that can be written. To be extra safe support a string.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="sourceType">A Type that represents the type you wish this converter to convert from.</param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts the given value to the type of this converter.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">The culture to use for the conversion.</param>
        /// <param name="value">The object to convert to the type of this converter.</param>
        /// <returns>An Object that is the result of the conversion.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null)
            {
                // An empty string maps back to null, matching how ConvertTo shows null, so the
                // blank choice round-trips.
                if (s.Length == 0) // blank value
                {
                    return null;
                }
                else
                {
                    // Int32.Parse throws FormatException or OverflowException on text that is not
                    // a valid int; the list being exclusive keeps normal input to the offered
                    // values.
                    return Int32.Parse(s);
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo. If null is passed, the current culture is assumed.</param>
        /// <param name="value">value to convert</param>
        /// <param name="destinationType">The Type to convert the value parameter to.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            int? dataCaptureId = value as int?;
            
            // to convert from a nullable int to a text. Show null as empty.
            if (destinationType == typeof(string))
            {
                if (dataCaptureId == null)
                {
                    return string.Empty;
                }
                else
                {
                    // The "d" format gives the plain decimal digits, matching what ConvertFrom
                    // parses back.
                    return dataCaptureId.Value.ToString("d");
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
