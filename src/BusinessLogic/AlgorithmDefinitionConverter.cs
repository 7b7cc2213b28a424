/*
 * Lets a property grid store an algorithm definition as its nullable integer Index while showing
 * its Name. Both directions look up GlobalData.CRCDataStructure.AlgorithmDefinitions.
 * GetStandardValues builds the drop-down list as a null entry followed by every definition's
 * Index. The grid turns each of those values into text through ConvertTo, and a picked or typed
 * name comes back through ConvertFrom as an Index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    internal class AlgorithmDefinitionConverter : TypeConverter
    {

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Returning true limits the grid to the listed values, so text that is not in the list
        /// cannot be entered freely.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string)) return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string)) return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<int?> lIdList = new List<int?>();

            lIdList.Add(null); //This is for the empty value in the list!

            //Add the indexes of the AlgorithmDefinitions:
            foreach (var d in GlobalData.CRCDataStructure.AlgorithmDefinitions)
            {
                lIdList.Add(d.Index);
            }

            return new TypeConverter.StandardValuesCollection(lIdList);
        }

        //Conversion from the human readable value (Name) to the MachineData (Index)
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var lString = value as string;
            if (lString != null)
            {
                // A name that is not in the collection yields null, the same value as the empty
                // list entry, so an unknown name clears the selection instead of throwing.
                if (GlobalData.CRCDataStructure.AlgorithmDefinitions.Contains(lString))
                {
                    return GlobalData.CRCDataStructure.AlgorithmDefinitions[lString].Index;
                }
                return null;
            }
            return base.ConvertFrom(context, culture, value);
        }

        //Conversion from the MachineData (Index) to the human readable value (Name)
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The as int? test also accepts a boxed int. A null value, such as the blank list
            // entry, falls through to base.ConvertTo, which returns an empty string for null when
            // the target is string.
            var lNullableInt = value as int?;
            if (lNullableInt != null && destinationType == typeof(string))
            {
                // An Index that is no longer in the collection is shown as an empty string rather
                // than failing.
                if (GlobalData.CRCDataStructure.AlgorithmDefinitions.Contains((int)lNullableInt))
                {
                    return GlobalData.CRCDataStructure.AlgorithmDefinitions[(int)lNullableInt].Name;
                }
                return "";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
