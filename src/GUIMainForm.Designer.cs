using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using System.Windows.Forms;
using System;
namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    partial class GUIMainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip WindowMenuStrip;
        private System.Windows.Forms.ToolStrip CommandsToolStrip;
        private System.Windows.Forms.SplitContainer WindowSplitContainer;
        private System.Windows.Forms.SplitContainer torneTecNodeSplitContainer;
        private System.Windows.Forms.SplitContainer RightSideSplitContainer;
        private System.Windows.Forms.SplitContainer ConfigurationSplitContainer;
        private System.Windows.Forms.SplitContainer TaskPropertySplitContainer;
        private System.Windows.Forms.ToolStripButton newToolStripButton;
        private System.Windows.Forms.ToolStripButton openToolStripButton;
        private System.Windows.Forms.ToolStripButton saveToolStripButton;
        private System.Windows.Forms.ToolStripButton helpToolStripButton;
        private System.Windows.Forms.ToolStripButton generateStripButton;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem ImportFIBEXToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ControllerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem searchToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog OpenFileDialog;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton FIBEXImportToolStripButton;
        private FIBEXViewWindow fibexViewWindow1;
        private ConfigurationViewWindow configurationViewWindow1;
        private ConfigurationViewWindow configurationViewWindow2;
        private System.Windows.Forms.SaveFileDialog SaveFileDialog;
        private TaskViewWindow taskViewWindow1;
        private PropertyGridWindow propertyGridWindow1;
        private System.Windows.Forms.ImageList TreeViewImageList;
        private MessageViewerWindow messageViewerWindow1;
        private torneTec.FlexRayMM.GUI.InternalDesign.Controls.InnerWindowToolStripMenuItem ViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripLabel SearchToolStripLabel;
        private System.Windows.Forms.ToolStripComboBox SearchToolStripComboBox;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private torneTec.FlexRayMM.GUI.InternalDesign.Controls.FileListMenu FIBEXFileListMenu;
        private torneTec.FlexRayMM.GUI.InternalDesign.Controls.FileListMenu ProjectFileListMenu;
        private System.Windows.Forms.ToolStripMenuItem generelProperties;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem elementSelectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel BoardToolStripStatusLabel;
        private StatusStrip WindowStatusStrip;
        private MenuStrip dummyMenuStrip;
        private ToolStripMenuItem generateToolStripMenuItem;
        private ToolStripButton updateFibexFileToolStripButton;
        private ToolStripMenuItem updateFIBEXToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem1;
        private HelpProvider helpProvider2;
        #region Dispose Methode

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GUIMainForm));
            this.WindowSplitContainer = new System.Windows.Forms.SplitContainer();
            this.fibexViewWindow1 = new torneTec.FlexRayMM.GUI.InternalDesign.Controls.FIBEXViewWindow();
            this.TreeViewImageList = new System.Windows.Forms.ImageList(this.components);
            this.propertyGridWindow1 = new torneTec.FlexRayMM.GUI.InternalDesign.Controls.PropertyGridWindow();
            this.RightSideSplitContainer = new System.Windows.Forms.SplitContainer();
            this.ConfigurationSplitContainer = new System.Windows.Forms.SplitContainer();
            this.torneTecNodeSplitContainer = new System.Windows.Forms.SplitContainer();
            this.configurationViewWindow1 = new torneTec.FlexRayMM.GUI.InternalDesign.Controls.ConfigurationViewWindow();
            this.configurationViewWindow2 = new torneTec.FlexRayMM.GUI.InternalDesign.Controls.ConfigurationViewWindow();
            this.TaskPropertySplitContainer = new System.Windows.Forms.SplitContainer();
            this.taskViewWindow1 = new torneTec.FlexRayMM.GUI.InternalDesign.Controls.TaskViewWindow();
            this.messageViewerWindow1 = new torneTec.FlexRayMM.GUI.InternalDesign.Controls.MessageViewerWindow();
            this.CommandsToolStrip = new System.Windows.Forms.ToolStrip();
            this.FIBEXImportToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.updateFibexFileToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.newToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.openToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.generateStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.helpToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.SearchToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.SearchToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.WindowMenuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ImportFIBEXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateFIBEXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.FIBEXFileListMenu = new torneTec.FlexRayMM.GUI.InternalDesign.Controls.FileListMenu();
            this.ProjectFileListMenu = new torneTec.FlexRayMM.GUI.InternalDesign.Controls.FileListMenu();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generelProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.ControllerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.elementSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ViewToolStripMenuItem = new torneTec.FlexRayMM.GUI.InternalDesign.Controls.InnerWindowToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.WindowStatusStrip = new System.Windows.Forms.StatusStrip();
            this.BoardToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.dummyMenuStrip = new System.Windows.Forms.MenuStrip();
            this.generateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpProvider2 = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.WindowSplitContainer)).BeginInit();
            this.WindowSplitContainer.Panel1.SuspendLayout();
            this.WindowSplitContainer.Panel2.SuspendLayout();
            this.WindowSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RightSideSplitContainer)).BeginInit();
            this.RightSideSplitContainer.Panel1.SuspendLayout();
            this.RightSideSplitContainer.Panel2.SuspendLayout();
            this.RightSideSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ConfigurationSplitContainer)).BeginInit();
            this.ConfigurationSplitContainer.Panel1.SuspendLayout();
            this.ConfigurationSplitContainer.Panel2.SuspendLayout();
            this.ConfigurationSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.torneTecNodeSplitContainer)).BeginInit();
            this.torneTecNodeSplitContainer.Panel1.SuspendLayout();
            this.torneTecNodeSplitContainer.Panel2.SuspendLayout();
            this.torneTecNodeSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TaskPropertySplitContainer)).BeginInit();
            this.TaskPropertySplitContainer.Panel1.SuspendLayout();
            this.TaskPropertySplitContainer.Panel2.SuspendLayout();
            this.TaskPropertySplitContainer.SuspendLayout();
            this.CommandsToolStrip.SuspendLayout();
            this.WindowMenuStrip.SuspendLayout();
            this.WindowStatusStrip.SuspendLayout();
            this.dummyMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // WindowSplitContainer
            // 
            resources.ApplyResources(this.WindowSplitContainer, "WindowSplitContainer");
            this.WindowSplitContainer.Name = "WindowSplitContainer";
            // 
            // WindowSplitContainer.Panel1
            // 
            this.WindowSplitContainer.Panel1.Controls.Add(this.fibexViewWindow1);
            this.helpProvider1.SetShowHelp(this.WindowSplitContainer.Panel1, ((bool)(resources.GetObject("WindowSplitContainer.Panel1.ShowHelp"))));
            // 
            // WindowSplitContainer.Panel2
            // 
            this.WindowSplitContainer.Panel2.Controls.Add(this.RightSideSplitContainer);
            this.helpProvider1.SetShowHelp(this.WindowSplitContainer.Panel2, ((bool)(resources.GetObject("WindowSplitContainer.Panel2.ShowHelp"))));
            this.helpProvider1.SetShowHelp(this.WindowSplitContainer, ((bool)(resources.GetObject("WindowSplitContainer.ShowHelp"))));
            // 
            // fibexViewWindow1
            // 
            resources.ApplyResources(this.fibexViewWindow1, "fibexViewWindow1");
            this.helpProvider1.SetHelpKeyword(this.fibexViewWindow1, resources.GetString("fibexViewWindow1.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.fibexViewWindow1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("fibexViewWindow1.HelpNavigator"))));
            this.fibexViewWindow1.HideSelection = false;
            this.fibexViewWindow1.ImageList = this.TreeViewImageList;
            this.fibexViewWindow1.Name = "fibexViewWindow1";
            this.fibexViewWindow1.PropertyGrid = this.propertyGridWindow1;
            this.fibexViewWindow1.SendMessage = null;
            this.helpProvider1.SetShowHelp(this.fibexViewWindow1, ((bool)(resources.GetObject("fibexViewWindow1.ShowHelp"))));
            // 
            // TreeViewImageList
            // 
            this.TreeViewImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.TreeViewImageList, "TreeViewImageList");
            this.TreeViewImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // propertyGridWindow1
            // 
            resources.ApplyResources(this.propertyGridWindow1, "propertyGridWindow1");
            this.helpProvider1.SetHelpKeyword(this.propertyGridWindow1, resources.GetString("propertyGridWindow1.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.propertyGridWindow1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("propertyGridWindow1.HelpNavigator"))));
            this.propertyGridWindow1.Name = "propertyGridWindow1";
            this.propertyGridWindow1.SelectedObject = null;
            this.propertyGridWindow1.SelectedObjects = new object[0];
            this.helpProvider1.SetShowHelp(this.propertyGridWindow1, ((bool)(resources.GetObject("propertyGridWindow1.ShowHelp"))));
            // 
            // RightSideSplitContainer
            // 
            resources.ApplyResources(this.RightSideSplitContainer, "RightSideSplitContainer");
            this.RightSideSplitContainer.Name = "RightSideSplitContainer";
            // 
            // RightSideSplitContainer.Panel1
            // 
            this.RightSideSplitContainer.Panel1.Controls.Add(this.ConfigurationSplitContainer);
            this.helpProvider1.SetShowHelp(this.RightSideSplitContainer.Panel1, ((bool)(resources.GetObject("RightSideSplitContainer.Panel1.ShowHelp"))));
            // 
            // RightSideSplitContainer.Panel2
            // 
            this.RightSideSplitContainer.Panel2.Controls.Add(this.messageViewerWindow1);
            this.helpProvider1.SetShowHelp(this.RightSideSplitContainer.Panel2, ((bool)(resources.GetObject("RightSideSplitContainer.Panel2.ShowHelp"))));
            this.helpProvider1.SetShowHelp(this.RightSideSplitContainer, ((bool)(resources.GetObject("RightSideSplitContainer.ShowHelp"))));
            // 
            // ConfigurationSplitContainer
            // 
            resources.ApplyResources(this.ConfigurationSplitContainer, "ConfigurationSplitContainer");
            this.ConfigurationSplitContainer.Name = "ConfigurationSplitContainer";
            // 
            // ConfigurationSplitContainer.Panel1
            // 
            this.ConfigurationSplitContainer.Panel1.Controls.Add(this.torneTecNodeSplitContainer);
            this.helpProvider1.SetShowHelp(this.ConfigurationSplitContainer.Panel1, ((bool)(resources.GetObject("ConfigurationSplitContainer.Panel1.ShowHelp"))));
            // 
            // ConfigurationSplitContainer.Panel2
            // 
            this.ConfigurationSplitContainer.Panel2.Controls.Add(this.TaskPropertySplitContainer);
            this.helpProvider1.SetShowHelp(this.ConfigurationSplitContainer.Panel2, ((bool)(resources.GetObject("ConfigurationSplitContainer.Panel2.ShowHelp"))));
            this.helpProvider1.SetShowHelp(this.ConfigurationSplitContainer, ((bool)(resources.GetObject("ConfigurationSplitContainer.ShowHelp"))));
            // 
            // torneTecNodeSplitContainer
            // 
            resources.ApplyResources(this.torneTecNodeSplitContainer, "torneTecNodeSplitContainer");
            this.torneTecNodeSplitContainer.Name = "torneTecNodeSplitContainer";
            // 
            // torneTecNodeSplitContainer.Panel1
            // 
            this.torneTecNodeSplitContainer.Panel1.Controls.Add(this.configurationViewWindow1);
            this.helpProvider1.SetShowHelp(this.torneTecNodeSplitContainer.Panel1, ((bool)(resources.GetObject("torneTecNodeSplitContainer.Panel1.ShowHelp"))));
            // 
            // torneTecNodeSplitContainer.Panel2
            // 
            this.torneTecNodeSplitContainer.Panel2.Controls.Add(this.configurationViewWindow2);
            this.helpProvider1.SetShowHelp(this.torneTecNodeSplitContainer.Panel2, ((bool)(resources.GetObject("torneTecNodeSplitContainer.Panel2.ShowHelp"))));
            this.helpProvider1.SetShowHelp(this.torneTecNodeSplitContainer, ((bool)(resources.GetObject("torneTecNodeSplitContainer.ShowHelp"))));
            // 
            // configurationViewWindow1
            // 
            this.configurationViewWindow1.ConfigType = torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.EConfigurationMode.NodePool;
            resources.ApplyResources(this.configurationViewWindow1, "configurationViewWindow1");
            this.helpProvider1.SetHelpKeyword(this.configurationViewWindow1, resources.GetString("configurationViewWindow1.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.configurationViewWindow1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("configurationViewWindow1.HelpNavigator"))));
            this.configurationViewWindow1.HideSelection = false;
            this.configurationViewWindow1.ImageList = this.TreeViewImageList;
            this.configurationViewWindow1.Name = "configurationViewWindow1";
            this.configurationViewWindow1.PropertyGrid = this.propertyGridWindow1;
            this.configurationViewWindow1.SendMessage = null;
            this.helpProvider1.SetShowHelp(this.configurationViewWindow1, ((bool)(resources.GetObject("configurationViewWindow1.ShowHelp"))));
            // 
            // configurationViewWindow2
            // 
            this.configurationViewWindow2.ConfigType = torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.EConfigurationMode.Cluster;
            resources.ApplyResources(this.configurationViewWindow2, "configurationViewWindow2");
            this.helpProvider1.SetHelpKeyword(this.configurationViewWindow2, resources.GetString("configurationViewWindow2.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.configurationViewWindow2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("configurationViewWindow2.HelpNavigator"))));
            this.configurationViewWindow2.HideSelection = false;
            this.configurationViewWindow2.ImageList = this.TreeViewImageList;
            this.configurationViewWindow2.Name = "configurationViewWindow2";
            this.configurationViewWindow2.PropertyGrid = this.propertyGridWindow1;
            this.configurationViewWindow2.SendMessage = null;
            this.helpProvider1.SetShowHelp(this.configurationViewWindow2, ((bool)(resources.GetObject("configurationViewWindow2.ShowHelp"))));
            // 
            // TaskPropertySplitContainer
            // 
            resources.ApplyResources(this.TaskPropertySplitContainer, "TaskPropertySplitContainer");
            this.TaskPropertySplitContainer.Name = "TaskPropertySplitContainer";
            // 
            // TaskPropertySplitContainer.Panel1
            // 
            this.TaskPropertySplitContainer.Panel1.Controls.Add(this.taskViewWindow1);
            this.helpProvider1.SetShowHelp(this.TaskPropertySplitContainer.Panel1, ((bool)(resources.GetObject("TaskPropertySplitContainer.Panel1.ShowHelp"))));
            // 
            // TaskPropertySplitContainer.Panel2
            // 
            this.TaskPropertySplitContainer.Panel2.Controls.Add(this.propertyGridWindow1);
            this.helpProvider1.SetShowHelp(this.TaskPropertySplitContainer.Panel2, ((bool)(resources.GetObject("TaskPropertySplitContainer.Panel2.ShowHelp"))));
            this.helpProvider1.SetShowHelp(this.TaskPropertySplitContainer, ((bool)(resources.GetObject("TaskPropertySplitContainer.ShowHelp"))));
            // 
            // taskViewWindow1
            // 
            resources.ApplyResources(this.taskViewWindow1, "taskViewWindow1");
            this.helpProvider1.SetHelpKeyword(this.taskViewWindow1, resources.GetString("taskViewWindow1.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.taskViewWindow1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("taskViewWindow1.HelpNavigator"))));
            this.taskViewWindow1.HideSelection = false;
            this.taskViewWindow1.ImageList = this.TreeViewImageList;
            this.taskViewWindow1.Name = "taskViewWindow1";
            this.taskViewWindow1.PropertyGrid = this.propertyGridWindow1;
            this.taskViewWindow1.SendMessage = null;
            this.helpProvider1.SetShowHelp(this.taskViewWindow1, ((bool)(resources.GetObject("taskViewWindow1.ShowHelp"))));
            // 
            // messageViewerWindow1
            // 
            resources.ApplyResources(this.messageViewerWindow1, "messageViewerWindow1");
            this.helpProvider1.SetHelpKeyword(this.messageViewerWindow1, resources.GetString("messageViewerWindow1.HelpKeyword"));
            this.helpProvider1.SetHelpNavigator(this.messageViewerWindow1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("messageViewerWindow1.HelpNavigator"))));
            this.messageViewerWindow1.MessageProvider = null;
            this.messageViewerWindow1.Name = "messageViewerWindow1";
            this.helpProvider1.SetShowHelp(this.messageViewerWindow1, ((bool)(resources.GetObject("messageViewerWindow1.ShowHelp"))));
            // 
            // CommandsToolStrip
            // 
            this.CommandsToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.CommandsToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FIBEXImportToolStripButton,
            this.updateFibexFileToolStripButton,
            this.newToolStripButton,
            this.openToolStripButton,
            this.saveToolStripButton,
            this.toolStripSeparator5,
            this.generateStripButton,
            this.toolStripSeparator9,
            this.helpToolStripButton,
            this.toolStripSeparator4,
            this.SearchToolStripLabel,
            this.SearchToolStripComboBox,
            this.toolStripButton2});
            this.CommandsToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            resources.ApplyResources(this.CommandsToolStrip, "CommandsToolStrip");
            this.CommandsToolStrip.Name = "CommandsToolStrip";
            this.helpProvider1.SetShowHelp(this.CommandsToolStrip, ((bool)(resources.GetObject("CommandsToolStrip.ShowHelp"))));
            // 
            // FIBEXImportToolStripButton
            // 
            this.FIBEXImportToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.FIBEXImportToolStripButton, "FIBEXImportToolStripButton");
            this.FIBEXImportToolStripButton.Name = "FIBEXImportToolStripButton";
            this.FIBEXImportToolStripButton.Click += new System.EventHandler(this.ImportFIBEXToolStripMenuItem_Click);
            // 
            // updateFibexFileToolStripButton
            // 
            this.updateFibexFileToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.updateFibexFileToolStripButton, "updateFibexFileToolStripButton");
            this.updateFibexFileToolStripButton.Name = "updateFibexFileToolStripButton";
            this.updateFibexFileToolStripButton.Click += new System.EventHandler(this.UpdateFIBEXToolStripMenuItem_Click);
            // 
            // newToolStripButton
            // 
            this.newToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.newToolStripButton, "newToolStripButton");
            this.newToolStripButton.Name = "newToolStripButton";
            this.newToolStripButton.Click += new System.EventHandler(this.newToolStripButton_Click);
            // 
            // openToolStripButton
            // 
            this.openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.openToolStripButton, "openToolStripButton");
            this.openToolStripButton.Name = "openToolStripButton";
            this.openToolStripButton.Click += new System.EventHandler(this.openToolStripButton_Click);
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // generateStripButton
            // 
            this.generateStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.generateStripButton, "generateStripButton");
            this.generateStripButton.Name = "generateStripButton";
            this.generateStripButton.Click += new System.EventHandler(this.generateStripButton_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // helpToolStripButton
            // 
            this.helpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.helpToolStripButton, "helpToolStripButton");
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // SearchToolStripLabel
            // 
            this.SearchToolStripLabel.Name = "SearchToolStripLabel";
            resources.ApplyResources(this.SearchToolStripLabel, "SearchToolStripLabel");
            // 
            // SearchToolStripComboBox
            // 
            this.SearchToolStripComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.SearchToolStripComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.SearchToolStripComboBox.Name = "SearchToolStripComboBox";
            resources.ApplyResources(this.SearchToolStripComboBox, "SearchToolStripComboBox");
            this.SearchToolStripComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SearchToolStripComboBox_KeyDown);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // WindowMenuStrip
            // 
            this.WindowMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.ViewToolStripMenuItem,
            this.helpToolStripMenuItem});
            resources.ApplyResources(this.WindowMenuStrip, "WindowMenuStrip");
            this.WindowMenuStrip.Name = "WindowMenuStrip";
            this.helpProvider1.SetShowHelp(this.WindowMenuStrip, ((bool)(resources.GetObject("WindowMenuStrip.ShowHelp"))));
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.toolStripSeparator,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator2,
            this.ImportFIBEXToolStripMenuItem,
            this.updateFIBEXToolStripMenuItem,
            this.toolStripSeparator3,
            this.FIBEXFileListMenu,
            this.ProjectFileListMenu,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // newToolStripMenuItem
            // 
            resources.ApplyResources(this.newToolStripMenuItem, "newToolStripMenuItem");
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripButton_Click);
            // 
            // openToolStripMenuItem
            // 
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripButton_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
            // 
            // saveToolStripMenuItem
            // 
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            resources.ApplyResources(this.saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // ImportFIBEXToolStripMenuItem
            // 
            resources.ApplyResources(this.ImportFIBEXToolStripMenuItem, "ImportFIBEXToolStripMenuItem");
            this.ImportFIBEXToolStripMenuItem.Name = "ImportFIBEXToolStripMenuItem";
            this.ImportFIBEXToolStripMenuItem.Click += new System.EventHandler(this.ImportFIBEXToolStripMenuItem_Click);
            // 
            // updateFIBEXToolStripMenuItem
            // 
            resources.ApplyResources(this.updateFIBEXToolStripMenuItem, "updateFIBEXToolStripMenuItem");
            this.updateFIBEXToolStripMenuItem.Name = "updateFIBEXToolStripMenuItem";
            this.updateFIBEXToolStripMenuItem.Click += new System.EventHandler(this.UpdateFIBEXToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // FIBEXFileListMenu
            // 
            this.FIBEXFileListMenu.Files = ((System.Collections.Specialized.StringCollection)(resources.GetObject("FIBEXFileListMenu.Files")));
            this.FIBEXFileListMenu.MaxCount = ((uint)(6u));
            this.FIBEXFileListMenu.Name = "FIBEXFileListMenu";
            resources.ApplyResources(this.FIBEXFileListMenu, "FIBEXFileListMenu");
            this.FIBEXFileListMenu.PathSelectedEvent += new torneTec.FlexRayMM.GUI.InternalDesign.Controls.FileListMenu.PathSelected(this.FIBEXFileListMenu_PathSelectedEvent);
            // 
            // ProjectFileListMenu
            // 
            this.ProjectFileListMenu.Files = ((System.Collections.Specialized.StringCollection)(resources.GetObject("ProjectFileListMenu.Files")));
            this.ProjectFileListMenu.MaxCount = ((uint)(6u));
            this.ProjectFileListMenu.Name = "ProjectFileListMenu";
            resources.ApplyResources(this.ProjectFileListMenu, "ProjectFileListMenu");
            this.ProjectFileListMenu.PathSelectedEvent += new torneTec.FlexRayMM.GUI.InternalDesign.Controls.FileListMenu.PathSelected(this.ProjectFileListMenu_PathSelectedEvent);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.generelProperties,
            this.toolStripSeparator7,
            this.ControllerToolStripMenuItem,
            this.elementSelectionToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
            // 
            // generelProperties
            // 
            resources.ApplyResources(this.generelProperties, "generelProperties");
            this.generelProperties.Name = "generelProperties";
            this.generelProperties.Click += new System.EventHandler(this.generelPropertiesToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // ControllerToolStripMenuItem
            // 
            resources.ApplyResources(this.ControllerToolStripMenuItem, "ControllerToolStripMenuItem");
            this.ControllerToolStripMenuItem.Name = "ControllerToolStripMenuItem";
            this.ControllerToolStripMenuItem.Click += new System.EventHandler(this.ControllerToolStripMenuItem_Click);
            // 
            // elementSelectionToolStripMenuItem
            // 
            resources.ApplyResources(this.elementSelectionToolStripMenuItem, "elementSelectionToolStripMenuItem");
            this.elementSelectionToolStripMenuItem.Name = "elementSelectionToolStripMenuItem";
            this.elementSelectionToolStripMenuItem.Click += new System.EventHandler(this.elementSelectionToolStripMenuItem_Click);
            // 
            // ViewToolStripMenuItem
            // 
            this.ViewToolStripMenuItem.Form = this;
            this.ViewToolStripMenuItem.Name = "ViewToolStripMenuItem";
            resources.ApplyResources(this.ViewToolStripMenuItem, "ViewToolStripMenuItem");
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentsToolStripMenuItem,
            this.searchToolStripMenuItem,
            this.toolStripMenuItem1,
            this.toolStripSeparator6,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // contentsToolStripMenuItem
            // 
            this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
            resources.ApplyResources(this.contentsToolStripMenuItem, "contentsToolStripMenuItem");
            this.contentsToolStripMenuItem.Click += new System.EventHandler(this.contentsToolStripMenuItem_Click);
            // 
            // searchToolStripMenuItem
            // 
            this.searchToolStripMenuItem.Name = "searchToolStripMenuItem";
            resources.ApplyResources(this.searchToolStripMenuItem, "searchToolStripMenuItem");
            this.searchToolStripMenuItem.Click += new System.EventHandler(this.searchToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Click += new System.EventHandler(this.indexToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // OpenFileDialog
            // 
            this.OpenFileDialog.FileName = "OpenFileDialog";
            this.OpenFileDialog.SupportMultiDottedExtensions = true;
            this.OpenFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenFileDialog_FileOk);
            // 
            // SaveFileDialog
            // 
            this.SaveFileDialog.DefaultExt = "prj";
            resources.ApplyResources(this.SaveFileDialog, "SaveFileDialog");
            this.SaveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.SaveFileDialog_FileOk);
            // 
            // WindowStatusStrip
            // 
            this.WindowStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.BoardToolStripStatusLabel});
            resources.ApplyResources(this.WindowStatusStrip, "WindowStatusStrip");
            this.WindowStatusStrip.Name = "WindowStatusStrip";
            this.helpProvider1.SetShowHelp(this.WindowStatusStrip, ((bool)(resources.GetObject("WindowStatusStrip.ShowHelp"))));
            // 
            // BoardToolStripStatusLabel
            // 
            this.BoardToolStripStatusLabel.Name = "BoardToolStripStatusLabel";
            resources.ApplyResources(this.BoardToolStripStatusLabel, "BoardToolStripStatusLabel");
            // 
            // dummyMenuStrip
            // 
            this.dummyMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.generateToolStripMenuItem});
            resources.ApplyResources(this.dummyMenuStrip, "dummyMenuStrip");
            this.dummyMenuStrip.Name = "dummyMenuStrip";
            // 
            // generateToolStripMenuItem
            // 
            this.generateToolStripMenuItem.Name = "generateToolStripMenuItem";
            resources.ApplyResources(this.generateToolStripMenuItem, "generateToolStripMenuItem");
            this.generateToolStripMenuItem.Click += new System.EventHandler(this.dummyGenerateToolStripMenuItem_Click);
            // 
            // GUIMainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.WindowSplitContainer);
            this.Controls.Add(this.CommandsToolStrip);
            this.Controls.Add(this.WindowMenuStrip);
            this.Controls.Add(this.WindowStatusStrip);
            this.Controls.Add(this.dummyMenuStrip);
            this.DoubleBuffered = true;
            this.helpProvider1.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MainMenuStrip = this.WindowMenuStrip;
            this.Name = "GUIMainForm";
            this.helpProvider1.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GUIMainForm_FormClosing);
            this.Load += new System.EventHandler(this.GUIMainForm_Load);
            this.Shown += new System.EventHandler(this.GUIMainForm_Shown);
            this.WindowSplitContainer.Panel1.ResumeLayout(false);
            this.WindowSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.WindowSplitContainer)).EndInit();
            this.WindowSplitContainer.ResumeLayout(false);
            this.RightSideSplitContainer.Panel1.ResumeLayout(false);
            this.RightSideSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.RightSideSplitContainer)).EndInit();
            this.RightSideSplitContainer.ResumeLayout(false);
            this.ConfigurationSplitContainer.Panel1.ResumeLayout(false);
            this.ConfigurationSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ConfigurationSplitContainer)).EndInit();
            this.ConfigurationSplitContainer.ResumeLayout(false);
            this.torneTecNodeSplitContainer.Panel1.ResumeLayout(false);
            this.torneTecNodeSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.torneTecNodeSplitContainer)).EndInit();
            this.torneTecNodeSplitContainer.ResumeLayout(false);
            this.TaskPropertySplitContainer.Panel1.ResumeLayout(false);
            this.TaskPropertySplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TaskPropertySplitContainer)).EndInit();
            this.TaskPropertySplitContainer.ResumeLayout(false);
            this.CommandsToolStrip.ResumeLayout(false);
            this.CommandsToolStrip.PerformLayout();
            this.WindowMenuStrip.ResumeLayout(false);
            this.WindowMenuStrip.PerformLayout();
            this.WindowStatusStrip.ResumeLayout(false);
            this.WindowStatusStrip.PerformLayout();
            this.dummyMenuStrip.ResumeLayout(false);
            this.dummyMenuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        private string CurrentFIBEXImportDirectory = "";
        private bool askIfExist=true;
    }
}
