using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GeneratorsManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.ParameterClasses;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.FlexRayMM.MessageManager.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls.ProjectSettings
{
    /// <summary>
    /// Generators tab of the project settings dialog. The generators are listed under a global node
    /// that holds the generation path; the grid edits copies of their settings, which OK writes back
    /// and Cancel drops. <see cref="Generate"/> runs the code generation.
    /// </summary>
    internal partial class Generators_Panel : UserControl
    {
        private IGeneratorsMananager generatorsManager;
        private IFlexRayConfigurationManager configManager;
        private IProgressProvider progressProvider;
        private GlobalGeneratorParameterProviderStore globalSettings;
        private List<GeneratorParameterProvider> providers = new List<GeneratorParameterProvider>();
        // The generation path before the last change in the grid (Mono's grid reports the new value as the old one).
        private string absolutePath;

        /// <summary>
        /// Raised when the generation path is changed in the grid, with the old and the new path.
        /// </summary>
        public event Action<string, string> AbsolutePathHasChanged;

        /// <summary>
        /// Without a parent form (generation from the main form) nothing is written back on close.
        /// </summary>
        public Generators_Panel(ProjectSettingsDialog parentForm, ProjectComponentsContainer pcc, string projectName, string projectPath,
            IFlexRayConfigurationManager configManager, IGeneratorsMananager generatorsManager,
            IMessageManagerMessageProvider messageProvider, IProgressProvider progressProvider)
        {
            InitializeComponent();

            this.generatorsManager = generatorsManager;
            this.configManager = configManager;
            this.progressProvider = progressProvider;

            this.globalSettings = new GlobalGeneratorParameterProviderStore();
            this.globalSettings.AbsolutePath = this.absolutePath = generatorsManager.AbsoluteGenerationPath;
            TreeNode globalNode = new TreeNode(Strings.GlobalCodeGeneratorSettingsName);
            globalNode.Tag = this.globalSettings;

            foreach (IGenerator generator in generatorsManager.GetGenerators())
            {
                SetParameterIfNecessary(generator, "ProjectName", projectName);
                SetParameterIfNecessary(generator, "ToolName", Application.ProductName);
                SetParameterIfNecessary(generator, "ToolVersion", Application.ProductVersion);
                SetParameterIfNecessary(generator, "LibraryName", projectName);
                SetParameterIfNecessary(generator, "ReportName", projectName);
                SetParameterIfNecessary(generator, "ProjectPath", projectPath);
                SetParameterIfNecessary(generator, "MessageProvider", messageProvider);

                GeneratorParameterProvider provider = new GeneratorParameterProvider(generator, generatorsManager, GlobalAccessor.ProjectSettings, configManager);
                this.providers.Add(provider);
                TreeNode node = new TreeNode(generator.Id);
                node.Tag = provider.Backup();
                globalNode.Nodes.Add(node);
            }

            this.treeView.Nodes.Add(globalNode);
            this.treeView.ExpandAll();
            this.treeView.SelectedNode = globalNode;
            this.propertyGrid.SelectedObject = this.globalSettings;

            if (parentForm != null)
            {
                parentForm.OnCloseOperation += new ProjectSettingsDialog.CloseOperation(parent_OnCloseOperation);
            }
        }

        /// <summary>
        /// Hands the CRC paths, made relative to the generation path where their flags allow it, to
        /// the generators and generates the code into the generation path.
        /// </summary>
        public void Generate()
        {
            var access = GlobalAccessor.ParameterAccess;
            var crcData = GlobalAccessor.BDASHelper.BusCfgCrcSettingsIfc.Data;
            var crcSettings = GlobalAccessor.BDASHelper.BusCfgProjectSettings.Relations.IsParentOfBusCfgCrcSettings.Children(GlobalAccessor.ProjectSettings).First();
            IPathHelper pathHelper = this.configManager.GetPathHelper();
            string generationPath = this.generatorsManager.AbsoluteGenerationPath;
            bool converted;

            string crcHeaderPath = pathHelper.TransformPath(access.GetParameter<string>(crcSettings, crcData.CrcHeaderFilePath), generationPath, access.GetParameter<bool?, bool>(crcSettings, crcData.IsCrcHeaderFilePathRelativeIfPossible), out converted);
            string includePath = pathHelper.TransformPath(access.GetParameter<string>(crcSettings, crcData.IncludePath), generationPath, access.GetParameter<bool?, bool>(crcSettings, crcData.IsIncludePathRelativeIfPossible), out converted);
            // The frame id file is read during the generation, so its path is always absolute.
            string frameIdFilePath = pathHelper.TransformPath(access.GetParameter<string>(crcSettings, crcData.FrameIdFilePath), generationPath, false, out converted);

            foreach (IGenerator generator in this.generatorsManager.GetGenerators())
            {
                SetParameterIfNecessary(generator, "CrcHeaderPath", crcHeaderPath);
                SetParameterIfNecessary(generator, "IncludePath", includePath);
            }

            this.progressProvider.PrepareGUI(false);
            try
            {
                this.generatorsManager.GenerateCode(frameIdFilePath);
            }
            finally
            {
                this.progressProvider.PrepareGUI(true);
            }
        }

        /// <summary>
        /// Sets a generator parameter only if the generator declares it and the value fits its type.
        /// </summary>
        private static void SetParameterIfNecessary(IGenerator generator, string parameterName, object value)
        {
            if (value != null && generator.GetGeneratorSettings().GetParameters().ContainsKey(parameterName))
            {
                IGeneratorParameter parameter = generator.GetGeneratorSettings().GetParameter(parameterName);
                if (parameter.Type.IsAssignableFrom(value.GetType()))
                {
                    parameter.Value = value;
                }
            }
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.propertyGrid.SelectedObject = e.Node.Tag;
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (e.ChangedItem.PropertyDescriptor.Name == "AbsolutePath" && AbsolutePathHasChanged != null)
            {
                AbsolutePathHasChanged(this.absolutePath, this.absolutePath = this.globalSettings.AbsolutePath);
            }
        }

        private void parent_OnCloseOperation(OperationType type)
        {
            // Cancel has nothing to do: the grid edited copies only.
            if (type == OperationType.Ok)
            {
                using (TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper.CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect, "Generator-Settings", true))
                {
                    foreach (GeneratorParameterProvider provider in this.providers)
                    {
                        provider.WriteBack();
                    }
                }

                if (this.globalSettings.AbsolutePath != this.generatorsManager.AbsoluteGenerationPath)
                {
                    this.generatorsManager.AbsoluteGenerationPath = this.globalSettings.AbsolutePath;
                }
            }
        }
    }
}
