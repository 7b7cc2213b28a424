namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;

  /// <summary>
  /// Abstracter custom type descriptor.
  /// </summary>
  public abstract class AbstractTypeDescriptor : ICustomTypeDescriptor
  {
    /// <summary>
    /// Returns the attributes for this object.
    /// </summary>
    /// <returns>An <see cref="T:System.ComponentModel.AttributeCollection"/> with the attributes for this object.</returns>
    public System.ComponentModel.AttributeCollection GetAttributes()
    {
      // The true argument asks the static TypeDescriptor for the default reflection result and
      // avoids re-entering this ICustomTypeDescriptor implementation.
      return TypeDescriptor.GetAttributes(this, true);
    }

    /// <summary>
    /// Returns the class name of this object.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.String"/> that contains the class name for this object, or null if the class does not have a name.
    /// </returns>
    public string GetClassName()
    {
      return TypeDescriptor.GetClassName(this, true);
    }

    /// <summary>
    /// Returns the name of this object.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.String"/> that contains the name for this object, or null if the object does not have a name.
    /// </returns>
    public string GetComponentName()
    {
      return TypeDescriptor.GetComponentName(this, true);
    }

    /// <summary>
    /// Returns a type converter for this object.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.ComponentModel.TypeConverter"/> that is the converter for this object, or null if there is no <see cref="T:System.ComponentModel.TypeConverter"/> for this object.
    /// </returns>
    public TypeConverter GetConverter()
    {
      return TypeDescriptor.GetConverter(this, true);
    }

    /// <summary>
    /// Returns the default event for this object.
    /// </summary>
    /// <returns>
    /// An <see cref="T:System.ComponentModel.EventDescriptor"/> that represents the default event for this object, or null if this object does not have events.
    /// </returns>
    public EventDescriptor GetDefaultEvent()
    {
      return TypeDescriptor.GetDefaultEvent(this, true);
    }

    /// <summary>
    /// Returns the default property for this object.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.ComponentModel.PropertyDescriptor"/> that represents the default property for this object, or null if this object does not have properties.
    /// </returns>
    public PropertyDescriptor GetDefaultProperty()
    {
      return TypeDescriptor.GetDefaultProperty(this, true);
    }

    /// <summary>
    /// Returns an editor of the specified type for this object.
    /// </summary>
    /// <param name="editorBaseType">A <see cref="T:System.Type"/> that represents the editor for this object.</param>
    /// <returns>An <see cref="T:System.Object"/> of the specified type that is the editor for this object, or null if the editor cannot be found.</returns>
    public object GetEditor(Type editorBaseType)
    {
      return TypeDescriptor.GetEditor(this, editorBaseType, true);
    }

    /// <summary>
    /// Returns the events for this instance using the attribute array as a filter.
    /// </summary>
    /// <param name="attributes">An array of type <see cref="T:System.Attribute"/> that is used as a filter.</param>
    /// <returns>
    /// An <see cref="T:System.ComponentModel.EventDescriptorCollection"/> that represents the filtered events for this object.
    /// </returns>
    public EventDescriptorCollection GetEvents(Attribute[] attributes)
    {
      return TypeDescriptor.GetEvents(this, attributes, true);
    }

    /// <summary>
    /// Returns the events for this instance.
    /// </summary>
    /// <returns>
    /// An <see cref="T:System.ComponentModel.EventDescriptorCollection"/> that represents the events for this object.
    /// </returns>
    public EventDescriptorCollection GetEvents()
    {
      return TypeDescriptor.GetEvents(this, true);
    }

    /// <summary>
    /// Returns the properties for this instance using the attribute array as a filter.
    /// </summary>
    /// <param name="attributes">An array of type <see cref="T:System.Attribute"/> that is used as a filter.</param>
    /// <returns>
    /// A PropertyDescriptorCollection that represents the filtered properties for this object.
    /// </returns>
    public virtual PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      // The final argument true skips this object's own custom descriptor; calling
      // TypeDescriptor.GetProperties(this, attributes) without it would come back into this method
      // and recurse without end.
      PropertyDescriptorCollection rawProperties = TypeDescriptor.GetProperties(this, attributes, true);
      IList<PropertyDescriptor> propertyDescriptors = new List<PropertyDescriptor>();
      foreach (PropertyDescriptor pd in rawProperties)
      {
        // Every property is wrapped so that the virtual IsBrowsable and IsReadOnly below decide
        // visibility and editability per property, not only the attributes on the declaration.
        propertyDescriptors.Add(new ParameterProviderPropertyDescriptor(pd, IsBrowsable(pd), IsReadOnly(pd)));
      }

      // PropertyDescriptorCollection takes an array, so the list is copied into one of exactly the
      // collected size; no properties gives an empty collection.
      ParameterProviderPropertyDescriptor[] result = new ParameterProviderPropertyDescriptor[propertyDescriptors.Count];
      propertyDescriptors.CopyTo(result, 0);
      return new PropertyDescriptorCollection(result);
    }

    /// <summary>
    /// Returns the properties for this instance of a component.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.ComponentModel.PropertyDescriptorCollection"/> that represents the properties for this component instance.
    /// </returns>
    public PropertyDescriptorCollection GetProperties()
    {
      // A null filter passes every property through the same wrapping path.
      return this.GetProperties(null);
    }

    /// <summary>
    /// Returns an object that contains the property described by the specified property descriptor.
    /// </summary>
    /// <param name="pd">A <see cref="T:System.ComponentModel.PropertyDescriptor"/> that represents the property whose owner is to be found.</param>
    /// <returns>
    /// An <see cref="T:System.Object"/> that represents the owner of the specified property.
    /// </returns>
    public object GetPropertyOwner(PropertyDescriptor pd)
    {
      // Every property is declared on this wrapper, so the wrapper itself is the owner the grid
      // reads from and writes to.
      return this;
    }

    /// <summary>
    /// Returns whether the property is read-only or not.
    /// </summary>
    /// <param name="PD">The PropertyDescriptor.</param>
    /// <returns>Allow overwritings of this method to give information about readability on a per property basis.</returns>
    protected virtual bool IsReadOnly(PropertyDescriptor PD)
    {
      // Default keeps the descriptor's own read-only state; subclasses override by property name.
      return PD.IsReadOnly;
    }

    /// <summary>
    /// Returns whether the property is browsable or not.
    /// </summary>
    /// <param name="PD">The PropertyDescriptor.</param>
    /// <returns>Allow overwritings of this method to force invisible state on a per property basis.</returns>
    protected virtual bool IsBrowsable(PropertyDescriptor PD)
    {
      return PD.IsBrowsable;
    }
  }
}
