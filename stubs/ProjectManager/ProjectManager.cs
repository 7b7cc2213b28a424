// Stand-in for the project manager of the product's other assemblies: the project is made of the
// components registered with it; Save writes each component's data object to the project file
// (binary serialized, keyed by the component's name), Load reads them back into the components, Clear
// empties them. It keeps the current project name and whether any component has unsaved changes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.ProjectManager.Interfaces;

namespace torneTec.FlexRayMM.ProjectManager.Interfaces
{
    public delegate void IsChangedPropertyChanged(bool newValue);

    public delegate void CurrentProjectNameChanged(object sender, EventArgs args);

    /// <summary>A part of the project: its data object is what the project file keeps of it.</summary>
    public interface IProjectComponent
    {
        void ClearDataStructure();

        /// <summary>Gets the data to save; setting it restores the component (ArgumentException if unusable).</summary>
        object DataObject { get; set; }

        /// <summary>The type to read a saved type name as, or null for the usual lookup.</summary>
        Type GetDeserializationType(AssemblyName assemblyName, string typeName);
    }

    public interface IChangableProjectComponent : IProjectComponent
    {
        bool IsChanged { get; set; }

        event IsChangedPropertyChanged IsChangedPropertyChangedEvent;
    }

    /// <summary>Base of the components whose changes mark the project: IsChanged, told to the project manager.</summary>
    public abstract class ChangableProjectComponentBase
    {
        private bool m_IsChanged;

        public event IsChangedPropertyChanged IsChangedPropertyChangedEvent;

        public bool IsChanged
        {
            get { return m_IsChanged; }
            set
            {
                if (m_IsChanged != value)
                {
                    m_IsChanged = value;
                    IsChangedPropertyChangedEvent?.Invoke(value);
                }
            }
        }

        /// <summary>The usual lookup reads the saved types back.</summary>
        public Type GetDeserializationType(AssemblyName assemblyName, string typeName) => null;
    }

    public interface IProjectManagerController
    {
        /// <summary>The path of the project file, null while the project was never saved or loaded.</summary>
        string CurrentProjectName { get; }

        bool IsChanged { get; }

        event CurrentProjectNameChanged CurrentProjectNameChangedEvent;

        event IsChangedPropertyChanged IsChangedPropertyChangedEvent;

        /// <summary>Raised after the components were loaded or cleared, before the project counts as unchanged.</summary>
        event EventHandler DataSetOrClearedEvent;

        void Clear();

        bool Load(string projectPath);

        bool Save();

        bool SaveAs(string projectPath);
    }
}

namespace torneTec.FlexRayMM.ProjectManager
{
    public class ProjectFileManager : IProjectManagerController
    {
        private readonly List<KeyValuePair<string, IProjectComponent>> m_Components = new List<KeyValuePair<string, IProjectComponent>>();
        private readonly SendMessage m_SendMessage;
        private string m_CurrentProjectName;
        private bool m_IsChanged;

        public ProjectFileManager(SendMessage sendMessage)
        {
            m_SendMessage = sendMessage;
        }

        public event CurrentProjectNameChanged CurrentProjectNameChangedEvent;

        public event IsChangedPropertyChanged IsChangedPropertyChangedEvent;

        public event EventHandler DataSetOrClearedEvent;

        /// <summary>Adds a component under the name its data is saved with; components are loaded in the order added.</summary>
        public void RegisterProjectComponent(string name, IProjectComponent component)
        {
            m_Components.Add(new KeyValuePair<string, IProjectComponent>(name, component));
            if (component is IChangableProjectComponent changable)
            {
                changable.IsChangedPropertyChangedEvent += value => UpdateIsChanged();
            }
            UpdateIsChanged();
        }

        public string CurrentProjectName
        {
            get { return m_CurrentProjectName; }
            private set
            {
                if (m_CurrentProjectName != value)
                {
                    m_CurrentProjectName = value;
                    CurrentProjectNameChangedEvent?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool IsChanged => m_Components.Select(c => c.Value).OfType<IChangableProjectComponent>().Any(c => c.IsChanged);

        public void Clear()
        {
            foreach (var component in m_Components)
            {
                component.Value.ClearDataStructure();
            }
            CurrentProjectName = null;
            DataSetOrClearedEvent?.Invoke(this, EventArgs.Empty);
            SetUnchanged();
        }

        public bool Load(string projectPath)
        {
            Dictionary<string, object> content;
            try
            {
                using (FileStream stream = File.OpenRead(projectPath))
                {
                    content = (Dictionary<string, object>)new BinaryFormatter().Deserialize(stream);
                }
            }
            catch (Exception ex) when (ReportFileError(ex, projectPath))
            {
                return false;
            }
            catch (Exception ex)
            {
                Send(MessageIDList.GUIMANIF_Error_FileCorruptedOrWrongFormat, projectPath, ex.Message);
                return false;
            }

            try
            {
                foreach (var component in m_Components)
                {
                    if (content.TryGetValue(component.Key, out object data))
                    {
                        component.Value.DataObject = data;
                    }
                }
            }
            catch (ArgumentException ex)
            {
                Send(MessageIDList.GUIMANIF_Error_FileCorruptedOrWrongFormat, projectPath, ex.Message);
                Clear();
                return false;
            }
            CurrentProjectName = projectPath;
            DataSetOrClearedEvent?.Invoke(this, EventArgs.Empty);
            SetUnchanged();
            return true;
        }

        public bool Save() => CurrentProjectName != null && SaveAs(CurrentProjectName);

        public bool SaveAs(string projectPath)
        {
            var content = m_Components.ToDictionary(c => c.Key, c => c.Value.DataObject);
            try
            {
                var buffer = new MemoryStream();
                new BinaryFormatter().Serialize(buffer, content);
                File.WriteAllBytes(projectPath, buffer.ToArray());
            }
            catch (Exception ex) when (ReportFileError(ex, projectPath))
            {
                return false;
            }
            catch (SerializationException ex)
            {
                Send(MessageIDList.M_PROCESSING_EXCEPTION, ex.Message);
                return false;
            }
            CurrentProjectName = projectPath;
            SetUnchanged();
            return true;
        }

        private bool ReportFileError(Exception ex, string path)
        {
            if (ex is FileNotFoundException || ex is DirectoryNotFoundException)
                Send(MessageIDList.M_SET_FILE_DIALOG_ERROR, path);
            else if (ex is UnauthorizedAccessException || ex is System.Security.SecurityException)
                Send(MessageIDList.ERR_NOT_ENOUGH_RIGHTS, path);
            else if (ex is IOException || ex is NotSupportedException || ex is ArgumentException)
                Send(MessageIDList.ERR_FILEACCESS_FAILED, path, ex.Message);
            else
                return false;
            return true;
        }

        private void Send(MessageIDList id, params object[] parameters) => m_SendMessage?.Invoke(id, MessagePriority.Error, this, parameters);

        private void SetUnchanged()
        {
            foreach (var component in m_Components.Select(c => c.Value).OfType<IChangableProjectComponent>())
            {
                component.IsChanged = false;
            }
            UpdateIsChanged();
        }

        private void UpdateIsChanged()
        {
            bool isChanged = IsChanged;
            if (isChanged != m_IsChanged)
            {
                m_IsChanged = isChanged;
                IsChangedPropertyChangedEvent?.Invoke(isChanged);
            }
        }
    }
}
