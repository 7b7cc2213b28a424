/*
 * Lets the user review and edit code-generator settings and then run code generation. Construction
 * pushes project data (name, path, tool info, CRC algorithms, messages) into each generator that
 * declares a matching parameter. It then builds a tree with a global settings node whose children
 * are the generators; selecting a node shows its provider in the property grid. Generate resolves
 * the CRC and include paths, collects every generator's browsable settings as strings keyed by
 * generator id, injects these and shared flags into each generator, calls GenerateCode and closes
 * the form. If GenerateCodeDirectly is set before the form is shown, generation starts as soon as
 * it appears.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using torneTec.FlexRayMM.GeneratorsManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using System.Globalization;
using System.Collections;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.GUI
{
    internal class GeneratorsForm : Form
    {
        #region Member variables

        /// <summary>
        /// Localized property-name resources, loaded once by the static constructor and used to
        /// look up generator display names.
        /// </summary>
        private static ResourceSet m_ResoucceSet;

        private GUIProjectComponent guiProjectComponent;
        private GeneratorsManagerComponent generatorsManagerComponent;
        private IFlexRayConfigurationManager flexRayConfigManager;
        private bool generateCodeDirectly;
        #endregion

        #region Designer variables

        private IContainer components = null;
        private SplitContainer splitContainer1;
        private TreeView treeView1;
        private PropertyGrid propertyGrid1;
        private Panel panel1;
        private Button CloseButton;
        private Button GenerateButton;
        internal HelpProvider helpProvider1;

        #endregion

        static GeneratorsForm()
        {
            ResourceManager resourceManager = new ResourceManager("torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ParameterClasses.PropertyNames", typeof(ParameterProviderPropertyDescriptor).Assembly);
            // Passing true for both flags creates the set if it is not loaded yet and falls back
            // to parent cultures when the current one has no resources.
            m_ResoucceSet = resourceManager.GetResourceSet(CultureInfo.CurrentUICulture, true, true);
        }

        #region Constructors

        public GeneratorsForm(string projectName,string projectPath, IFlexRayConfigurationManager dataManager, GeneratorsManagerComponent generatorsManagerComponent, GUIProjectComponent guiComponent, IMessageManagerMessageProvider messageProvider)
        {
            InitializeComponent();

            // Keeps the property-grid side at least 300 pixels wide.
            splitContainer1.Panel2MinSize = 300;

            this.generatorsManagerComponent = generatorsManagerComponent;

            flexRayConfigManager = dataManager;
            guiProjectComponent = guiComponent;
            generateCodeDirectly = false;

            // Must run after the fields above are set, since it reads guiProjectComponent and the
            // generators manager.
            InitGeneratorsParameters(projectName, projectPath, messageProvider);

            InsertGeneratorsToView();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Write-only switch read by the Shown handler, so it only takes effect when set before the
        /// form is shown.
        /// </summary>
        public bool GenerateCodeDirectly
        {
            set { generateCodeDirectly = value; }
        }

        private IGeneratorsMananager GeneratorManager
        {
            get { return generatorsManagerComponent.GeneratorsManager; }
        }

        #endregion

        #region Private Section
        
        private void InitGeneratorsParameters(string projectName,string projectPath, IMessageManagerMessageProvider messageProvider)
        {
            IList<IGenerator> generatorList = GeneratorManager.GetGenerators();
            GlobalGeneratorParameterProvider globalGeneratorParam = new GlobalGeneratorParameterProvider(generatorList, generatorsManagerComponent);
            // An empty absolute path is reset to the manager's default before any generator values
            // are set.
            if (string.IsNullOrEmpty(globalGeneratorParam.AbsolutePath))
            {
                GeneratorsManagerComponent.SetAbsolutePathToDefault(globalGeneratorParam);
             }

            Dictionary<int, string> crcAlgorithms = new Dictionary<int, string>();
            // Maps algorithm index to name. A repeated Index makes Dictionary.Add throw
            // ArgumentException.
            foreach (IAlgorithmDefinition alg in guiProjectComponent.CrcDataStructure.AlgorithmDefinitions)
            {
                crcAlgorithms.Add(alg.Index, alg.Name);
            }

            // Each value lands only in generators that declare that parameter name with a
            // compatible type. The other generators ignore it.
            foreach (IGenerator generator in generatorList)
            {
                SetParameterIfNecessary(generator, "ProjectName", projectName);
                SetParameterIfNecessary(generator, "ToolName", Application.ProductName);
                SetParameterIfNecessary(generator, "ToolVersion", Application.ProductVersion);
                
                SetParameterIfNecessary(generator, "LibraryName", projectName);
                SetParameterIfNecessary(generator, "CrcAlgorithms", crcAlgorithms);

                SetParameterIfNecessary(generator, "Messages", messageProvider.AllMessages);
                SetParameterIfNecessary(generator, "ProjectPath", projectPath);
                SetParameterIfNecessary(generator, "MessageProvider", messageProvider);
                SetParameterIfNecessary(generator, "ReportName", projectName);
                SetParameterIfNecessary(generator, "OutputType", "html");
            }
        }

        /// <summary>
        /// Builds a single-root tree. Inserting each child at index 0 reverses the manager's order,
        /// so generators A, B, C appear as C, B, A under the global node.
        /// </summary>
        private void InsertGeneratorsToView()
        {
            IList<IGenerator> generatorList = GeneratorManager.GetGenerators();
            GlobalGeneratorParameterProvider globalGeneratorParam = new GlobalGeneratorParameterProvider(generatorList, generatorsManagerComponent);
            TreeNode globalNode = new TreeNode(Strings.GlobalCodeGeneratorSettingsName);
            globalNode.Tag = globalGeneratorParam;
            foreach (IGenerator generator in generatorList)
            {
                TreeNode node = new TreeNode(GetGeneratorName(generator));
                node.Tag = new GeneratorParameterProvider(generator, guiProjectComponent, flexRayConfigManager.GetdSPACENodeData());
                globalNode.Nodes.Insert(0, node);
            }
            treeView1.Nodes.Clear();
            treeView1.Nodes.Add(globalNode);
            treeView1.ExpandAll();
        }

        private string GetGeneratorName(IGenerator generator)
        {            
            // Looks up "<Id>.ElementName" ignoring case. GetString returns null when the key is
            // absent, so the raw Id is shown instead.
            string displayName = m_ResoucceSet.GetString(generator.Id + ".ElementName", true);
            if (displayName != null)
            {
                return displayName;
            }

            return generator.Id;
        }

        /// <summary>
        /// Assigns only when the value is non-null, the generator declares the parameter and the
        /// parameter type accepts the value's runtime type. For example, a string is not assigned
        /// to an int-typed parameter. Mismatches are skipped without error.
        /// </summary>
        private static void SetParameterIfNecessary(IGenerator Generator, string parameterName,object value)
        {
            if (value == null)
            {
                return;
            }

            if (Generator.GetGeneratorSettings().GetParameters().ContainsKey(parameterName))
            {
                IGeneratorParameter parameter = Generator.GetGeneratorSettings().GetParameter(parameterName);
                if (parameter.Type.IsAssignableFrom(value.GetType()))
                {
                    parameter.Value = value;
                }                
            }
        }

        /// <summary>
        /// Returns the value from the first generator that declares the parameter, or null when
        /// none does, which SetParameterIfNecessary then skips.
        /// </summary>
        private static object GetParameterIfPossible(IEnumerable<IGenerator> generators, string parameterName)
        {
            foreach (IGenerator generator in generators)
            {
                if (generator.GetGeneratorSettings().GetParameters().ContainsKey(parameterName))
                {
                    IGeneratorParameter param = generator.GetGeneratorSettings().GetParameter(parameterName);
                    return param.Value;
                }
            }

            return null;
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // A node whose Tag is not an AbstractTypeDescriptor leaves the grid showing its
            // previous object.
            if (e.Node.Tag is AbstractTypeDescriptor)
            {
                propertyGrid1.SelectedObject = e.Node.Tag;
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Disables the controls and shows a wait cursor while generation runs synchronously on the
        /// UI thread, then re-enables them and closes the form.
        /// </summary>
        private void GenerateButton_Click(object sender, EventArgs e)
        {
            SetControlsEnabled(false);
            // The CRC header and include paths are passed through PathHelper.TransformPath with
            // the generation path and each path's own relative-if-possible flag.
            string crcHeaderPath = PathHelper.TransformPath(guiProjectComponent.CrcDataStructure.CrcHeaderFilePath, generatorsManagerComponent.AbsoluteGenerationPath, guiProjectComponent.CrcDataStructure.IsCrcHeaderFilePathRelativeIfPossible);
            string includePath = PathHelper.TransformPath(guiProjectComponent.CrcDataStructure.IncludePath, generatorsManagerComponent.AbsoluteGenerationPath, guiProjectComponent.CrcDataStructure.IsIncludePathRelativeIfPossible);

            IDictionary<string, IDictionary<string, string>> generatorsProperties = GetGeneratorsProperties();            

            foreach (IGenerator generator in GeneratorManager.GetGenerators())
            {
                SetParameterIfNecessary(generator, "CrcHeaderPath", crcHeaderPath);
                SetParameterIfNecessary(generator, "IncludePath", includePath);
                SetParameterIfNecessary(generator, "GenerateTRCRXAccessAPI", GenerateTRCRXAccessAPI);
                // The TX flag mirrors the IncludeSendingData value of the first generator that
                // declares it.
                SetParameterIfNecessary(generator, "GenerateTRCTXAccessAPI", GetParameterIfPossible(GeneratorManager.GetGenerators(), "IncludeSendingData"));

                // These lookups need generator ids that map to all four keys. A missing key throws
                // KeyNotFoundException.
                SetParameterIfNecessary(generator, "TraceFileGenSettings", generatorsProperties["TRCFileGenerator"]);
                SetParameterIfNecessary(generator, "SlDataGenSettings", generatorsProperties["SLDataGenerator"]);
                SetParameterIfNecessary(generator, "ComCodeGenSettings", generatorsProperties["ComCodeGenerator"]);
                SetParameterIfNecessary(generator, "ChiCodeGenSettings", generatorsProperties["CHICodeGenerator"]);
            }

            // Unlike the paths above, the frame-id path is transformed with the relative flag
            // fixed to false.
            string frameIdFilePath = PathHelper.TransformPath(guiProjectComponent.CrcDataStructure.FrameIdFilePath, generatorsManagerComponent.AbsoluteGenerationPath, false);

            generatorsManagerComponent.GenerateCode(guiProjectComponent.UseFillBits, frameIdFilePath);

            SetControlsEnabled(true);
            Close();
        }

        /// <summary>
        /// Collects each generator's settings under its id. FTComCodeGenerator is stored under
        /// "ComCodeGenerator" so that the lookup in GenerateButton_Click finds it. Two generators
        /// that map to the same key make Add throw.
        /// </summary>
        private IDictionary<string, IDictionary<string, string>> GetGeneratorsProperties()
        {
            IDictionary<string, IDictionary<string, string>> result = new Dictionary<string, IDictionary<string, string>>();

            foreach (IGenerator generator in GeneratorManager.GetGenerators())
            {
                string id;
                if (generator.Id.Equals("FTComCodeGenerator"))
                {
                    id = "ComCodeGenerator";
                }
                else
                {
                    id = generator.Id;
                }
                result.Add(id, GetBrowsableProperties(generator));
            }
            return result;
        }

        private IDictionary<string, string> GetBrowsableProperties(IGenerator generator)
        {
            GeneratorParameterProvider paramProvider = new GeneratorParameterProvider(generator, guiProjectComponent, flexRayConfigManager.GetdSPACENodeData());
            // Keeps only properties marked Browsable(true), keyed by display name. Duplicate
            // display names would make Add throw.
            PropertyDescriptorCollection coll = TypeDescriptor.GetProperties(paramProvider, new Attribute[] { BrowsableAttribute.Yes });

            IDictionary<string, string> result = new Dictionary<string, string>();
            foreach (PropertyDescriptor property in coll)
            {
                result.Add(property.DisplayName, GetStringValue(property, paramProvider));
            }

            return result;
        }

        /// <summary>
        /// Turns null into an empty string. It prefers the property's converter when that converter
        /// can produce strings, and otherwise uses Convert.ToString.
        /// </summary>
        private static string GetStringValue(PropertyDescriptor property, object component)
        {
            object value = property.GetValue(component);
            if (value == null)
            {
                return string.Empty;
            }

            if (property.Converter != null && property.Converter.CanConvertTo(typeof(string)))
            {
                return property.Converter.ConvertToString(value);
            }

            return Convert.ToString(value);
        }

        /// <summary>
        /// Switches the cursor and all interactive controls together, so the user cannot edit or
        /// close the form mid-generation.
        /// </summary>
        private void SetControlsEnabled(bool enabled)
        {
            this.Cursor = enabled ? Cursors.Default : Cursors.WaitCursor;
            GenerateButton.Enabled = enabled;
            treeView1.Enabled = enabled;
            propertyGrid1.Enabled = enabled;
            CloseButton.Enabled = enabled;
        }

        /// <summary>
        /// True when any frame instance requests RX raw data generation and is received through a
        /// monitored assignment. It is also true when IncludeReceivingData is true and the frame is
        /// received through an unmonitored assignment. For example, a flagged frame with only
        /// unmonitored assignments counts only when IncludeReceivingData is true.
        /// </summary>
        private bool GenerateTRCRXAccessAPI
        {
            get
            {
                foreach (IElement frame in flexRayConfigManager.GetdSPACENodeData().GetElements(EElementType.eFrameIns))
                {
                    // Comparing as bool? with true treats null or non-bool values as false.
                    if (frame.GetParameter("RXRawDataSLGeneration").Value as bool? == true)
                    {
                        if (!IsReceived(frame, true))
                        {
                            if (GetParameterIfPossible(GeneratorManager.GetGenerators(), "IncludeReceivingData") as bool? != true ||
                                !IsReceived(frame, false))
                            {
                                continue;
                            }
                        }

                        return true;                        
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns true if any parent assignment's IsMonitored flag equals isMonitored. A missing
        /// or non-bool flag counts as false.
        /// </summary>
        private bool IsReceived(IElement frame, bool isMonitored)
        {
            foreach (IElement assignment in frame.GetParents(EElementType.eFrameInstAssignment))
            {
                if (isMonitored == (assignment.GetParameter("IsMonitored").Value as  bool? == true))
                {
                    return true;
                }
            }
            return false;            
        }



        #endregion

        /// <summary>
        /// Runs once the form first appears. PerformClick goes through the normal Generate handler,
        /// which closes the form when it finishes.
        /// </summary>
        private void GeneratorsForm_Shown(object sender, EventArgs e)
        {
            if (generateCodeDirectly)
            {
                GenerateButton.PerformClick();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GeneratorsForm));
            this.splitContainer1 = new SplitContainer();
            this.treeView1 = new TreeView();
            this.propertyGrid1 = new PropertyGrid();
            this.panel1 = new Panel();
            this.CloseButton = new Button();
            this.GenerateButton = new Button();
            this.helpProvider1 = new HelpProvider();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.propertyGrid1);
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            // 
            // treeView1
            // 
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.Name = "treeView1";
            this.treeView1.AfterSelect += new TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // propertyGrid1
            // 
            resources.ApplyResources(this.propertyGrid1, "propertyGrid1");
            this.propertyGrid1.Name = "propertyGrid1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.CloseButton);
            this.panel1.Controls.Add(this.GenerateButton);
            this.panel1.Name = "panel1";
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.CloseButton, "CloseButton");
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new EventHandler(this.CloseButton_Click);
            // 
            // GenerateButton
            // 
            resources.ApplyResources(this.GenerateButton, "GenerateButton");
            this.GenerateButton.Name = "GenerateButton";
            this.GenerateButton.UseVisualStyleBackColor = true;
            this.GenerateButton.Click += new EventHandler(this.GenerateButton_Click);
            // 
            // GeneratorsForm
            // 
            this.AcceptButton = this.GenerateButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.CloseButton;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.helpProvider1.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this, ((HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "GeneratorsForm";
            this.helpProvider1.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.Shown += new EventHandler(this.GeneratorsForm_Shown);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
