using System;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// Attribute associating a data model property with a node data model element. This
    /// may be used for setting read only from the node data model.
    /// </summary>
    internal class DataModelReadOnlyAttribute : Attribute
    {
        private EElementType? elementType;
        /// <summary>
        /// Gets the associated element type. 
        /// </summary>
        public EElementType? ElementType
        {
            get
            {
                return elementType;
            }
        }

        private string parameterName;
        /// <summary>
        /// Gets the parameter name of the associated element.
        /// </summary>
        public string ParameterName
        {
            get
            {
                return parameterName;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataModelReadOnlyAttribute"/> class.
        /// </summary>
        /// <param name="elementType"></param>
        /// <param name="parameterName"></param>
        public DataModelReadOnlyAttribute(EElementType elementType, string parameterName)
        {
            // Both fields stay null only when the parameterless constructor is used, so a null
            // ElementType means no element type is associated.
            this.elementType = elementType;
            this.parameterName = parameterName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataModelReadOnlyAttribute"/> class.
        /// </summary>
        public DataModelReadOnlyAttribute()
        {
            // Null marks that no element type or parameter is associated. Consumers must check
            // ElementType.HasValue before using ParameterName.
            this.elementType = null;
            this.parameterName = null;
        }

    }
}
