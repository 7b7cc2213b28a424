/*
 * Wraps an existing PropertyDescriptor so a property grid shows the property with a chosen
 * visibility and read-only state and with a localized name and description. Getting, setting and
 * resetting values go straight to the wrapped descriptor. Texts come from one resource set loaded
 * per type for the current UI culture; when an entry is missing, the wrapped descriptor's own name
 * or description is used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Globalization;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    class ParameterProviderPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Loaded once in the static constructor, so the UI culture at first use decides the
        /// language for every instance.
        /// </summary>
        static ResourceSet resourceSet;

        static ParameterProviderPropertyDescriptor()
        {
            ResourceManager resouceManager = new ResourceManager("torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ParameterClasses.PropertyNames", typeof(ElementParameterProvider).Assembly);
            // The two true flags create the set if needed and fall back to parent cultures.
            resourceSet = resouceManager.GetResourceSet(CultureInfo.CurrentUICulture, true, true);
        }
        readonly PropertyDescriptor originalPropertyDescriptor;
        /// <summary>
        /// Reported by IsReadOnly in place of the wrapped descriptor's value.
        /// </summary>
        readonly bool isReadOnly;

        public ParameterProviderPropertyDescriptor(PropertyDescriptor originalPropertyDescriptor, bool isBrowsable, bool isReadOnly)
            : base(originalPropertyDescriptor.Name, GetAttributes(originalPropertyDescriptor.Attributes, isBrowsable))
        {
            this.originalPropertyDescriptor = originalPropertyDescriptor;
            this.isReadOnly = isReadOnly;
        }

        public override bool IsReadOnly
        {
            get { return isReadOnly; }
        }

        public override Type PropertyType
        {
            get { return originalPropertyDescriptor.PropertyType; }
        }

        public override string DisplayName
        {
            get
            {
                var name = GetName(originalPropertyDescriptor.Name);
                return name ?? originalPropertyDescriptor.Name;
            }
        }

        public override string Description
        {
            get
            {
                // Descriptions are stored under the property name plus '.Description', for example
                // 'Timeout.Description'.
                var name = GetName(string.Format(CultureInfo.CurrentCulture, "{0}.Description", originalPropertyDescriptor.Name));
                return name ?? originalPropertyDescriptor.Description;
            }
        }

        public override Type ComponentType
        {
            get { return originalPropertyDescriptor.ComponentType; }
        }


        private static Attribute[] GetAttributes(AttributeCollection AC, bool isBrowsable)
        {
            // The given Browsable flag is added first and any Browsable attribute on the original
            // is skipped, so exactly one remains.
            var attributeList = new List<Attribute>(AC.Count) { new BrowsableAttribute(isBrowsable) };
            foreach (Attribute item in AC)
            {
                if (!(item is BrowsableAttribute))
                {
                    attributeList.Add(item);
                }
            }
            return attributeList.ToArray();
        }

        internal static string GetName(string name)
        {
            // Case-insensitive lookup that returns null when the key is absent, which the callers
            // turn into a fallback.
            return resourceSet.GetString(name, true);
        }

        public override bool CanResetValue(object component)
        {
            return originalPropertyDescriptor.CanResetValue(component);
        }

        public override object GetValue(object component)
        {
            return originalPropertyDescriptor.GetValue(component);
        }

        public override void ResetValue(object component)
        {
            originalPropertyDescriptor.ResetValue(component);
        }

        public override void SetValue(object component, object value)
        {
            originalPropertyDescriptor.SetValue(component, value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return originalPropertyDescriptor.ShouldSerializeValue(component);
        }
    }
}
