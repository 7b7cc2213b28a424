using System;
using torneTec.FlexRayMM.ProjectManager.Interfaces;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using System.Reflection;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    /// <summary>
    /// Providing the needed wrapper for the Project Manager functionality.
    /// </summary>
    public class ConfigurationProjectComponent : IChangableProjectComponent
    {
        #region Member Variables
        private IProjectComponent projectComponent;
        private bool m_IsChanged;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationProjectComponent"/> class.
        /// </summary>
        /// <param name="flexRayConfigManager">A FlexRay configuration manager instance as project component overlay.</param>
        public ConfigurationProjectComponent(IFlexRayConfigurationManager flexRayConfigManager)
        {
            // The as-cast gives null when the manager does not implement IProjectComponent, and
            // every member here then fails on first use rather than here.
            this.projectComponent = flexRayConfigManager as IProjectComponent;
            // A new wrapper starts unchanged, and no event is raised for this initial value.
            this.m_IsChanged = false;
        }

        #region Event Declaration

        /// <summary>
        /// Event will be fired, if the underlying project component has set or cleared its data.
        /// </summary>
        public event EventHandler DataSetOrClearedEvent;
        #endregion

        #region Event-raising Methodes

        /// <summary>
        /// Raises the DataSetOrCleared event.
        /// </summary>
        protected void OnDataSetOrCleared()
        {
            // Checking for null avoids a NullReferenceException when nobody has subscribed.
            if (DataSetOrClearedEvent != null)
                DataSetOrClearedEvent(this, new EventArgs());
        }
        #endregion

        #region IProjectComponent Members

        /// <summary>
        /// Clears the FlexRay configuration manager.
        /// </summary>
        public void ClearDataStructure()
        {
            // The wrapped component is cleared first so that subscribers see the already emptied
            // data when the event arrives.
            this.projectComponent.ClearDataStructure();

            OnDataSetOrCleared();
        }

        /// <summary>
        /// Gets or sets the data object.
        /// </summary>
        /// <value></value>
        public object DataObject
        {
            get {
                return projectComponent.DataObject;
            }
            set {
                try
                {
                    // If the setter throws, the event below is skipped, so subscribers are only
                    // told about data that was actually set.
                    projectComponent.DataObject = value;
                    OnDataSetOrCleared();
                }
                catch (ArgumentException ex)
                {
                    // The exception is rethrown with the same message and the original as inner
                    // exception, so callers see it as coming from this wrapper.
                    throw new ArgumentException(ex.Message, ex);
                }
            }

        }

        #endregion

        #region IChangableProjectComponent Members

        /// <summary>
        /// Gets or sets whether the underlying component is changed or not.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                return this.m_IsChanged;
            }
            set
            {
                // The event is raised only on a real transition, so setting the same value twice
                // notifies once.
                if (this.m_IsChanged != value)
                {
                    this.m_IsChanged = value;
                    OnIsChangedPropertyChangedEvent(this.m_IsChanged);
                }
            }
        }

        /// <summary>
        /// Event is fired, if IsChanged property is changed.
        /// </summary>
        public event IsChangedPropertyChanged IsChangedPropertyChangedEvent;

        #endregion

        #region IProjectComponent Members
        /// <summary>
        /// Gets the type to deserialize for the project manager deserialization manager.
        /// </summary>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="typeName">Name of the type.</param>
        /// <returns>The type which has been used during serialization for the passed parameter constellation.</returns>
        /// A null value will be returned, if the passed name cannot be assigned to a type.
        /// <requirements>
        /// <requirement id="AR-586" />
        /// <requirement id="AR-24" />
        /// </requirements>
        public Type GetDeserializationType(AssemblyName assemblyName, string typeName)
        {
            // Resolving the type is passed on unchanged, so a null result from the wrapped
            // component reaches the caller as is.
            return this.projectComponent.GetDeserializationType(assemblyName, typeName);
        }
        #endregion

        /// <summary>
        /// Raises the IsChangedPropertyChanged event.
        /// </summary>
        /// <param name="NewValue">The new value.</param>
        protected void OnIsChangedPropertyChangedEvent(bool NewValue)
        {
            if (IsChangedPropertyChangedEvent != null)
                IsChangedPropertyChangedEvent(NewValue);
        }
    }
}
