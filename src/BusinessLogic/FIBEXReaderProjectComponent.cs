/*
 * Loads a FIBEX network description into the shared data structure as a project component, and
 * writes its file path back into the project file. Loading a project sets DataObject, which reads
 * the stored path and resolves a relative one against the project directory. If the file exists it
 * is imported; if not, the user is asked for another file through the GetFibexFileName callback.
 * Saving reads DataObject, which returns a versioned dictionary holding the imported path,
 * relative or absolute. ProjectPath should be set before DataObject is used in either direction,
 * because both resolve paths against its directory. Every change to the import state or the
 * relative-path flag raises its own event and marks the component as changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.KMatrixImporter.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.ProjectManager.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    public class FIBEXReaderProjectComponent : IChangableProjectComponent
    {
        #region private member

        /// <summary>
        /// Backs IsChanged; set only through the property, so that the change event fires.
        /// </summary>
        private bool m_IsChanged;
        private IFlexRayConfigurationManager flexRayConfigManager;
        private IECUNetworkFileReader fibexImporter;
        private IDataStructure fibexDataStructure;
        private SendMessage sendMessage;
        private bool fibexPathWasChangedInLoading;
        /// <summary>
        /// Callback that asks the user for a replacement FIBEX path when the stored one is missing;
        /// null means nobody can be asked.
        /// </summary>
        private GetFIBEXFileName getFibexFileName = null;
        private bool fibexImported = false;
        private string projectPath = string.Empty;
        private bool saveFibexPathRelative = false;

        #endregion

        #region IChangableProjectComponent

        public event IsChangedPropertyChanged IsChangedPropertyChangedEvent;

        /// <summary>
        /// Deserialization type lookup is delegated to the importer, which must also implement
        /// IProjectComponent.
        /// </summary>
        public  System.Type  GetDeserializationType(System.Reflection.AssemblyName  assemblyName, 
                                                          string  typeName)
         {
             return  (fibexImporter as IProjectComponent).GetDeserializationType(assemblyName,typeName);  
         }
        protected void OnIsChangedPropertyChangedEvent(bool NewValue)
        {

            if (IsChangedPropertyChangedEvent != null)
            {
                IsChangedPropertyChangedEvent(NewValue);
            }
        }

        private bool FibexDataIsInDataManager
        {
            // Imported data counts as present as soon as the data structure holds a non-empty ECU
            // network file name.
            get { return ! string.IsNullOrEmpty(ImportedFibexFilePathName); }
        }

        public string ImportedFibexFilePathName
        {
             get
             {
                   // Only the first ECUNetworkFileInfo element is read; a missing list, an empty
                   // list or a non-string parameter value gives an empty string or null, and the
                   // property above treats both as not imported.
                   var    elements = fibexDataStructure.GetElements(EElementType.ECUNetworkFileInfo);
                   if ((null != elements) && (0 < elements.Count))
                   {
                        return   elements[0].GetParameter("ECUNetworkFileName").Value as string;
                   }
                   else
                   {
                       return   string.Empty;   
                   }
             }
        }
       

        public bool FibexPathWasChangedInLoading
        {
            get { return fibexPathWasChangedInLoading; }
        }

        /// <summary>
        /// Set the variable for getting the fibex file name.
        /// </summary>
        public GetFIBEXFileName GetFibexFileName
        {
            set
            {
                getFibexFileName = value;
            }
        }

        /// <summary>
        /// Set the variable for root path
        /// </summary>
        public string ProjectPath
        {
            set
            {
                projectPath = value;
            }
        }

        /// <summary>
        /// Runs the file-name callback on its own single-threaded apartment thread, which GUI
        /// dialogs require, and blocks until it returns. A missing callback or a null answer yields
        /// false. A chosen file is imported without a hardware check.
        /// </summary>
        private bool FibexImporterProjectErrorHandling()
        {
            string fibexPath = null;

            // start new thread to access the GUI
            Thread thread = new Thread(() =>
            {
                if (getFibexFileName!=null)
                {
                    fibexPath = getFibexFileName();
                }
            });

            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();

            if (fibexPath != null)
            {
                return ImportFibexFile(fibexPath,null); 
            }

            return false;
        }

        /// <summary>
        /// Imports the file as format "FIBEX" and then refreshes the configuration manager so that
        /// it sees the new network. On success it sets FIBEXImported and IsChanged, which raises
        /// both change events. An ApplicationException from either step is swallowed and reported
        /// as false.
        /// </summary>
        internal bool ImportFibexFile(string fileName, HardwareConfigurationHelper hardwareWrapper)
        {
            try
            {
                fibexImporter.ImportECUNetwork(fileName, "FIBEX", false);
                flexRayConfigManager.RefreshAfterECUNetworkRead();

                // With a hardware helper, the import is kept only if compatible hardware is found.
                // Otherwise the configuration manager's data is cleared and a low-priority timing
                // message names the file.
                if (   (null != hardwareWrapper)
                    && (!hardwareWrapper.SearchAndSetFirstCompatibleHardware()) )
                {
                    ((IProjectComponent)flexRayConfigManager).ClearDataStructure();
                    sendMessage(MessageIDList.FEX2_PF_DIFFERENT_TIMING_COMPARED_TO_HW, 
                                 MessagePriority.Low, this,
                                 fileName);  
                    
                    return false;         
                }

                FIBEXImported = true;
                IsChanged = true;
                return true;

            }
            catch (System.ApplicationException)
            {
            }

            return false;            
        }

        public event PropertyChangedEventHandler FibexImportedChangedEvent;

        internal void OnFIBEXImportedChanged()
        {
            if (FibexImportedChangedEvent != null)
            {
                FibexImportedChangedEvent(this, new PropertyChangedEventArgs("FIBEXImported"));
            }  
        }

        public bool FIBEXImported
        {
            get { return fibexImported; }
            // The event is raised only on an actual change, so setting the same value twice
            // notifies once.
            internal set
            {
                if (fibexImported != value)
                {
                   fibexImported = value;

                   OnFIBEXImportedChanged();
                }
            }
        }

        public event PropertyChangedEventHandler SaveRelativeFibexPathChanged;

        internal void OnSaveRelativeFibexPathChanged()
        {
            if (SaveRelativeFibexPathChanged != null)
            {
                SaveRelativeFibexPathChanged(this, new PropertyChangedEventArgs("SaveRelativeFibexPath"));
            }
        }

        internal bool SaveRelativeFibexPath
        {
            get { return saveFibexPathRelative; }
            // A change of this flag also marks the project as changed, because the saved path
            // format depends on it.
            set
            {
                if (saveFibexPathRelative != value)
                {
                    saveFibexPathRelative = value;
                    OnSaveRelativeFibexPathChanged();
                    IsChanged = true;
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor of the FIBEXReaderProjectComponent class.
        /// </summary>
        /// <param name="flexRayConfigManager">A flexRayConfigurationManager-object to update the Data Structure.</param>
        /// <param name="fibexImporter">The regarding ECUNetwork file to read information from.</param>
        /// <param name="fibexDataStructure">The DataStructure object to add data on.</param>
        /// <param name="sendMessage">Object to send messages.</param>
        public FIBEXReaderProjectComponent(IFlexRayConfigurationManager flexRayConfigManager,
            IECUNetworkFileReader fibexImporter,
            IDataStructure fibexDataStructure,
            SendMessage sendMessage)
        {
            this.flexRayConfigManager = flexRayConfigManager;
            this.fibexImporter = fibexImporter;
            this.fibexDataStructure = fibexDataStructure;
            this.m_IsChanged = false;
            this.sendMessage = sendMessage;
        }

        #endregion

        #region IProjectComponent

        #region public member

        /// <summary>
        /// This method removes all data from the fibexDataStructure model within the xLMM
        /// </summary>
        public void ClearDataStructure()
        {
            (fibexImporter as IProjectComponent).ClearDataStructure();

            fibexPathWasChangedInLoading = false;
            // Resetting the flag from true also sets IsChanged through the setter, so clearing can
            // leave the component marked changed.
            SaveRelativeFibexPath = false;
            FIBEXImported = false;
        }

        /// <summary>
        /// This object holds fibex related data saved in the projectfile regarding the KMatrix file.
        /// </summary>
        public object DataObject
        {
            get
            {
                IDictionary<string, object> fibexData = new Dictionary<string, object>();

                // Version key 2 is written with every save; the setter below does not read it.
                fibexData.Add("Version", 2);

                if (SaveRelativeFibexPath)
                {
                    // Example: with projectPath "C:\proj\a.prj", the path is made relative to
                    // "C:\proj".
                    string fibexPathNameRelative=PathHelper.TransformPath(ImportedFibexFilePathName, 
                                                                           Path.GetDirectoryName(projectPath),
                                                                           true);
                    fibexData.Add("FIBEXFilePath", fibexPathNameRelative);
                }
                else
                {
                    fibexData.Add("FIBEXFilePath", ImportedFibexFilePathName);
                }

                return fibexData;
            }
            set
            {
                string  pathName1 = GetPathNameFromDataObject(value);
                bool    fileExists;

                // An unrooted stored path means it was saved relative to the project directory, so
                // it is resolved against that directory and the relative flag is restored for the
                // next save.
                if (!Path.IsPathRooted(pathName1))
                {
                    pathName1 = PathHelper.TransformPath(pathName1,
                                                           Path.GetDirectoryName(projectPath), false);
                    SaveRelativeFibexPath = true;
                }
                else
                {
                    SaveRelativeFibexPath = false;
                }

                if (pathName1 == null)
                {
                    throw new ArgumentException();
                }

                // The result of ImportFibexFile is not checked here; the final FIBEXImported value
                // comes from the data structure instead.
                fileExists = File.Exists(pathName1);

                if (fileExists)
                {
                    ImportFibexFile(pathName1, null);
                    fibexPathWasChangedInLoading = false;
                }
                else
                {
                    // Send message: FEX2_PF_PATH_NOT_FOUND
                    sendMessage(MessageIDList.FEX2_PF_PATH_NOT_FOUND, MessagePriority.High, this, pathName1);

                    // When the user supplies a replacement file that imports, the flag tells
                    // callers the stored path differs from the one now in use. Otherwise loading
                    // fails with an ArgumentException.
                    if (FibexImporterProjectErrorHandling())
                    {
                        fibexPathWasChangedInLoading = true;
                    }
                    else
                    {
                        throw new ArgumentException();
                    }
                }
                
                FIBEXImported = FibexDataIsInDataManager;
            }
        }

        /// <summary>
        /// Accepts two shapes: an object whose runtime type is named ECUNetworkFileInfo, read by
        /// reflection, or a dictionary with a "FIBEXFilePath" entry. Any other input, or a
        /// dictionary without that key, throws ArgumentException. A non-string value gives null.
        /// </summary>
        private string GetPathNameFromDataObject(object dataObject)
        {
             string pathName=null;

             if (dataObject.GetType().Name.Equals("ECUNetworkFileInfo"))
             {
                 try
                 {
                     PropertyInfo propInf = dataObject.GetType().GetProperty("ECUNetworkFileName");
                     pathName = propInf.GetValue(dataObject, null) as string;
                 }
                 catch (Exception ex)
                 {
                     // Reflection failures, such as the property being absent, are rewrapped so
                     // that callers handle a single exception type.
                     throw new ArgumentException(ex.Message, ex);
                 }
             }
             else
             {
                  IDictionary<string, object> fibexData = dataObject as IDictionary<string, object>;

                 if (fibexData != null)
                 {
                     object value;
                     if (fibexData.TryGetValue("FIBEXFilePath", out value))
                     {
                         pathName = value as string;
                     }
                     else
                     {
                         throw new ArgumentException();
                     }  
                 }
                 else
                 {
                       throw new ArgumentException();
                 }
             }
                 return pathName;
        }

        /// <summary>
        /// This boolean describes, if the content of the project file regarding the 
        /// FIBEX file has been changed (new file selected, new filepath). Doublestep
    /// in adding file to the adminstration within the tool is coded here.
        /// </summary>
        public bool IsChanged
        {
            get { return m_IsChanged; }
            set
            {
                // The event fires only when the value actually flips.
                if (m_IsChanged != value)
                {
                    m_IsChanged = value;
                    OnIsChangedPropertyChangedEvent(m_IsChanged);
                }
            }
        }

        #endregion
        #endregion
    }
}
