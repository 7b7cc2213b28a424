/*
 * A TypeConverter that lets a property grid expand a collection: the row itself shows an empty
 * string, and each entry becomes a read-only child property. GetProperties checks for IDictionary
 * first, so a dictionary is named by its keys, while any other enumerable is named by position.
 * Each child is a ConstantPropertyDescriptor that holds the entry's value as it was when
 * GetProperties ran, and it ignores the component passed to GetValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;


namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
  class DictionaryConverter : TypeConverter
  {
    // Indicates whether this object supports properties
    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
      // Use the dictionary "interpretation" if the collection is non-empty
      if (context != null && context.PropertyDescriptor != null && context.Instance != null)
      {
        // Only an ICollection can report itself as empty, and then no expansion is offered for it.
        ICollection collection = context.PropertyDescriptor.GetValue(context.Instance) as ICollection;
        if (collection != null)
          return (collection.Count > 0);
      }
      // If there is no context, or the value is not a collection, the converter still reports that
      // properties are supported.
      return true;
    }

    // Convert to string
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      if (destinationType == typeof(string))
        return true;
      return base.CanConvertTo(context, destinationType);
    }

    // Convert to string
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      // Every value becomes an empty string, so the grid row shows no text and the content appears
      // only in the child properties.
      if (destinationType == typeof(string))
        return string.Empty;
      return base.ConvertTo(context, culture, value, destinationType);
    }

    // Create property for each key-value pair in the dictionary
    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
      IDictionary dictionary = value as IDictionary;
      if (dictionary != null)
        return GetPropertiesFromDictionary(dictionary);
      else
        return GetPropertiesFromEnumeration(value as IEnumerable);
    }

    // Insert each element of the enumeration into the properties
    private static PropertyDescriptorCollection GetPropertiesFromEnumeration(IEnumerable enumeration)
    {
      List<PropertyDescriptor> pds = new List<PropertyDescriptor>();
      int keyValue = 0;
      foreach (object item in enumeration)
      {
        // Names follow the order of enumeration: three items give "[0]", "[1]" and "[2]".
        pds.Add(new ConstantPropertyDescriptor(string.Format("[{0}]", keyValue), item));
        keyValue++;
      }
      return new PropertyDescriptorCollection(pds.ToArray());
    }

    private static PropertyDescriptorCollection GetPropertiesFromDictionary(IDictionary dictionary)
    {
      List<PropertyDescriptor> pds = new List<PropertyDescriptor>();
      foreach (DictionaryEntry de in dictionary)
        pds.Add(new ConstantPropertyDescriptor(de.Key.ToString(), de.Value));
      return new PropertyDescriptorCollection(pds.ToArray());
    }

    // A single key-value pair is fixed to this property
    private class ConstantPropertyDescriptor : SimplePropertyDescriptor
    {
      /// <summary>
      /// A null value is given the property type object.
      /// </summary>
      public ConstantPropertyDescriptor(string name, object value)
        : base(typeof(object), name, value == null ? typeof(object) : value.GetType())
      {
        // The property type passed to the base is the runtime type of the value, so the grid can
        // pick an editor or converter for that type.
        Value = value;
      }

      internal object Value
      {
        get;
        private set;
      }

      public override bool IsReadOnly
      {
        get { return true; }
      }

      public override object GetValue(object component)
      {
        return Value;
      }

      /// <summary>
      /// This does nothing on purpose; together with IsReadOnly it keeps the grid from changing the
      /// captured value.
      /// </summary>
      public override void SetValue(object component, object value)
      { }
    }
  }

}
