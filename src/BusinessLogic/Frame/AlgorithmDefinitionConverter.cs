using TorneTec.Hbc.Data;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame 
{
    /// <summary>
    /// This is the class which is responsible for converting the CRC algorithm parameter 
    /// from and to int and string representations.
    /// </summary>
    internal class AlgorithmDefinitionConverter : TypeConverter
    {
        /// <summary>
        /// Returns the data model interface of the Algorithm data
        /// </summary>
        private IBusCfgCrcAlgorithmData AlgotithmData
        {
            get
            {
                return GlobalAccessor.BDASHelper.BusCfgCrcAlgorithmIfc.Data;
            }
        }

        /// <summary>
        /// Returns true since GetStandardValuesSupported must return true to indicate that the object supports
        /// a standard set of values.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Returns true since GetStandardValuesExclusive must return true to limit values to the ones from the
        /// standard values collection.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// This converter can convert to string.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            else
            {
                return base.CanConvertTo(context, destinationType);
            }
        }

        /// <summary>
        /// This converter can convert from string.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            else
            {
                return base.CanConvertFrom(context, sourceType);
            }
        }

        /// <summary>
        /// Returns a collection of standard values for the data type this type converter is designed for when
        /// provided with a format context.
        /// </summary>
        /// <param name="context">
        /// An ITypeDescriptorContext that provides a format context that can 
        /// be used to extract additional information about the environment 
        /// from which this converter is invoked.
        /// </param>
        /// <returns>The algorithm indices, preceded by an empty entry.</returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var list = new List<int?>();
            // The leading null lets the user choose no algorithm.
            list.Add(null);
            var itr = Helper.AlgorithmListAccessor();
            foreach (var wrapper in itr)
            {
                // A missing index is added as another null entry.
                list.Add(GlobalAccessor.ParameterAccess.GetParameter<int?>(wrapper, AlgotithmData.Index));
            }
            return new StandardValuesCollection(list);
        }

        /// <summary>
        /// Converts the given object to the type of this converter, using the specified context and culture information.
        /// </summary>
        /// <param name="context">
        /// An ITypeDescriptorContext that provides a format context that can 
        /// be used to extract additional information about the environment 
        /// from which this converter is invoked.
        /// </param>
        /// <param name="culture">
        /// A CultureInfo object. If a null reference (Nothing in Visual Basic) is 
        /// passed, the current culture is assumed.
        /// </param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An int value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string name)
            {
                IEnumerable<IObjectBase> list = Helper.AlgorithmListAccessor();
                // SingleOrDefault throws if two algorithms share the name.
                IObjectBase algorithm = list.SingleOrDefault(x => GlobalAccessor.ParameterAccess.GetParameter<string>(x, AlgotithmData.Name) == name);
                if (algorithm != null)
                {
                    return GlobalAccessor.ParameterAccess.GetParameter<int?>(algorithm, AlgotithmData.Index);
                }
                else
                {
                    // An unknown name converts to null, the same as choosing no algorithm.
                    return null;
                }
            }
            // Non-string input is handed to the base TypeConverter.
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">
        /// An ITypeDescriptorContext that provides a format context that can 
        /// be used to extract additional information about the environment 
        /// from which this converter is invoked.
        /// </param>
        /// <param name="culture">
        /// A CultureInfo object. If a null reference (Nothing in Visual Basic) is 
        /// passed, the current culture is assumed.
        /// </param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">
        /// The Type to convert the value parameter to.
        /// </param>
        /// <returns>The algorithm name, or an empty string if no algorithm has the index.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            
            // A null value, the "no algorithm" entry, does not match the int pattern and is passed
            // to the base converter.
            if (value is int index && destinationType == typeof(string))
            {
                IEnumerable<IObjectBase> list = Helper.AlgorithmListAccessor();
                // SingleOrDefault throws if two algorithms share the index.
                IObjectBase algorithm = list.SingleOrDefault(x => GlobalAccessor.ParameterAccess.GetParameter<int?>(x, AlgotithmData.Index) == index);
                if (algorithm != null)
                {
                    return GlobalAccessor.ParameterAccess.GetParameter<string>(algorithm, AlgotithmData.Name);
                }
                else
                {
                    // An index with no matching algorithm is shown as an empty cell instead of the
                    // number.
                    return "";
                }
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
    }
}
