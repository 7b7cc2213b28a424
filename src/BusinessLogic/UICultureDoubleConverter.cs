/*
 * Handles the string paths of double conversion in this class, and passes every other conversion
 * to DoubleConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    //This class converts double values using the current UI culture instead of the culture
    //handed over by the caller.
    internal class UICultureDoubleConverter : DoubleConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double)
            {
                // The culture argument is ignored on this path. For example, with a German UI
                // culture, 1.5 is shown as "1,5".
                return ((double)value).ToString(CultureInfo.CurrentUICulture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var lString = value as string;
            if (lString != null)
            {
                // "1,5" parses to 1.5 under a German UI culture. double.Parse throws
                // FormatException for text that is not valid in that culture, and the exception is
                // not caught here. A null value is not a string, so it goes to the base converter.
                return double.Parse(lString, CultureInfo.CurrentUICulture);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
