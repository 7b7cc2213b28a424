/*
 * Shows a bus configuration tree with a tool strip that filters, sorts, searches and edits it.
 * SetData supplies the tree-node transformer and the consistency checker. ConfigType chooses
 * whether the tree shows the simulation root or the monitoring root, and it should be set before
 * SetData, because SetData reads it to pick the root and to hide direction sorting. Each filter
 * button or menu entry adds or removes an ITreeViewFilter on the shared FilterTreeViewHelper and
 * then calls RunFilters, so the visible tree is the combination of all registered filters. Removal
 * and drag-and-drop copying both run inside a write transaction on the bus configuration data and
 * pass the selected element handlers to the transformer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Comparer = torneTec.FlexRayMM.GUI.InternalDesign.Comparer;
using Filters = torneTec.FlexRayMM.GUI.InternalDesign.Filters;
using BusinessLogic = torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;

using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers;

using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.Filters;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.FlexRayMM.MessageManager.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
  /// <summary>
  /// Represents a window with the bus configuration.
  /// </summary>
  internal class ConfigurationViewWindow
    : InnerWindow, ITextFinder
  {
    /// <summary>
    /// Declares the node type filter for ECUs, channels and signal instances.
    /// </summary>
    private ITreeViewFilter SignalFilter =
      new Filters.TreeNodeTypeFilter(
      typeof(BusinessLogic.ECU.HILECUHandler),
      typeof(BusinessLogic.Channel.HILChannelHandler),
      typeof(BusinessLogic.Signal.HILSignalInstanceHandler));

    /// <summary>
    /// Filter which shows only single channels.
    /// </summary>
    private ITreeViewFilter singleChannelFilter;

    /// <summary>
    /// Filter which shows all channels.
    /// </summary>
    private ITreeViewFilter allChannelFilter;

    /// <summary>
    /// ToolStripSplitButton manager for button 'ECU' to filter 
    /// ECUs in the configuration tree.
    /// </summary>
    private ECUToolStripSplitButtonManager<BusinessLogic.ECU.HILECUHandler>
      m_ButtonManager;

    /// <summary>
    /// The configuration view will be set by this variable.
    /// </summary>
    private EConfigurationMode m_ConfigType =
      EConfigurationMode.SimulationConfiguration;

    /// <summary>
    /// Gets or sets the type of the configuration.
    /// </summary>
    public EConfigurationMode ConfigType
    {
      get
      {
        return m_ConfigType;
      }

      set
      {
        m_ConfigType = value;

        // Before SetData supplies a transformer, the mode is only stored and SetData reads it
        // later. Once a transformer exists, a new mode rebinds the tree at once to the matching
        // root element. Any value other than SimulationConfiguration selects the monitoring root.
        if (null != dataTransformer)
        {
          if (EConfigurationMode.SimulationConfiguration == m_ConfigType)
          {
            ConfigurationTreeView.RootElementHandler =
              dataTransformer.SimulationRootElement;
          }
          else
          {
            ConfigurationTreeView.RootElementHandler =
              dataTransformer.MonitoringRootElement;
          }
        }
      }
    }

    /// <summary>
    /// Provides a retry for the feedback line to generator layer.
    /// </summary>
    public SendMessage SendMessage
    {
      get;
      set;
    }

    /// <summary>
    /// Needed to refresh the property grid.
    /// </summary>
    public IPropertyGrid PropertyGrid
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether a selected configuration tree node
    /// is drawn highlighted.
    /// </summary>
    public bool HideSelection
    {
      get
      {
        // This delegates to the inner tree view. The designer sets it to false, so the selection
        // stays drawn when focus leaves the tree.
        return multiSelectionTreeView.HideSelection;
      }
      set
      {
        multiSelectionTreeView.HideSelection = value;
      }
    }

    /// <summary>
    /// Gets or sets the image list of the configuration tree.
    /// </summary>
    /// <remarks>
    /// Transfers the value to the internal configuration tree.
    /// </remarks>
    public ImageList ImageList
    {
      get
      {
        // The inner tree view resolves node images, so the list is stored on that view and not in
        // this window.
        return multiSelectionTreeView.ImageList;
      }
      set
      {
        multiSelectionTreeView.ImageList = value;
      }
    }

    /// <summary>
    /// The designator to get the current HandlerAccess Object.
    /// </summary>
    private HandlerAccess HandlerAccess { get; set; }

    /// <summary>
    /// Declaration of the internal configuration tree.
    /// </summary>
    internal FilterTreeViewHelper ConfigurationTreeView;

    /// <summary>
    /// The object which checks the node datas of the configuration.
    /// </summary>
    private IdSPACENodeConsistencyChecker consistencyChecker = null;

    /// <summary>
    /// The object which transforms the node datas of the configuration.
    /// </summary>
    private DataManagerTreeNodeTransformer dataTransformer = null;

    /// <summary>
    /// Prevents repeated remove operations while the delete key is held down.
    /// </summary>
    private bool DeleteKeyPressed = false;
    /// <summary>
    /// This holds designer-created components such as the tree's context menu strip, and Dispose
    /// releases them.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolStripButton SignalFilterToolStripButton;
    private System.Windows.Forms.ToolStripSplitButton ECUFilterToolStripSplitButton;
    public ToolStrip ToolStrip;
    private ToolStripButton RemoveToolStripButton;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton AlphabeticSortingToolStripButton;
    private ToolStripButton DirectionSortingToolStripButton;
    private ToolStripButton TypeSortingToolStripButton;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripSplitButton toolStripSplitButton1;
    private ToolStripMenuItem usedAsStatupSyncIsTrueToolStripMenuItem;
    private ToolStripMenuItem usedAsStartupSyncInFalseToolStripMenuItem;
    private ToolStripMenuItem noneToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator7;
    private ToolStripMenuItem crcAlgorithmToolStripMenuItem;
    private ToolStripMenuItem emptyCRCAlgorithmToolStripMenuItem;
    /// <summary>
    /// This is the multi-selection tree that ConfigurationTreeView wraps for filtering and search.
    /// Selection, key, sorting and drag-drop events are handled on it directly.
    /// </summary>
    private MultiSelectionTreeView multiSelectionTreeView;
    private ContextMenuStrip treeViewContextMenuStrip;
    private ToolStripMenuItem xcpFramesToolStripMenuItem;
    private ToolStripMenuItem usingForAliveCounterIsTrueToolStripMenuItem;
    private ToolStripMenuItem usingForAliveCounterIsFalseToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator11;
    private ToolStripMenuItem ignoreUpdateBitIsTrueToolStripMenuItem;
    private ToolStripMenuItem ignoreUpdateBitIsFalseToolStripMenuItem;
    private ToolStripMenuItem readStatusPortIsTrueToolStripMenuItem;
    private ToolStripMenuItem readStatusPortGenerationIsFalseToolStripMenuItem;
    private ToolStripMenuItem sLBlockGenerationIsTrueToolStripMenuItem;
    private ToolStripMenuItem sLBlockGenerationIsFalseToolStripMenuItem;
    private ToolStripMenuItem signalToolStripMenuItem;
    private ToolStripMenuItem validityPortToolStripMenuItem;
    private ToolStripMenuItem validityPortGenerationIsFalseToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripSeparator toolStripSeparator4;
    private ToolStripMenuItem frameToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator6;
    private ToolStripSeparator toolStripSeparator8;
    private ToolStripSeparator toolStripSeparator9;
    private ToolStripSeparator toolStripSeparator10;
    private ToolStripMenuItem rawDataAccessIsTrueToolStripMenuItem;
    private ToolStripMenuItem rawDataAccessIsFalseToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator12;
    private ToolStripMenuItem payloadLengthManipulableIsTrueToolStripMenuItem;
    private ToolStripMenuItem payloadLengthManipulableIsFalseToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator13;
    private ToolStripMenuItem payloadLengthReadableIsTrueToolStripMenuItem;
    private ToolStripMenuItem payloadLengthReadableIsFalseToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator14;
    private Filters.ShortNameFilterDialog shortNameFilterDialog1;
    private ToolStripMenuItem generatePayloadLengthPortIsTrueToolStripMenuItem;
    private ToolStripMenuItem generatePayloadLengthPortIsFalseToolStripMenuItem;
    private ToolStripButton toolStripButton1;
    private ToolStripSeparator toolStripSeparator15;
    private ToolStripButton channelFilterToolStripButton;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationViewWindow"/> class.
    /// </summary>
    public ConfigurationViewWindow()
    {
      // Double buffering reduces flicker while the filtered tree is redrawn.
      this.DoubleBuffered = true;

      // InitializeComponent must run first, because the helper, the button managers and
      // InitializeFilters all use the controls it creates.
      InitializeComponent();
      treeViewContextMenuStrip.Opening +=
        new CancelEventHandler(TreeNodeExpansionHelper.TreeViewContextMenuStripOpening);

      // The helper must exist before InitializeFilters, which registers the default single-channel
      // filter through it.
      ConfigurationTreeView = new FilterTreeViewHelper(this.multiSelectionTreeView);

      // Until the host assigns a message sink, drag-and-drop errors are caught and not reported
      // anywhere.
      this.SendMessage = null;

      // enable sorting for treeview
      this.multiSelectionTreeView.Sorted = true;

      // initialize all button filters in tool strip
      this.m_ButtonManager =
        new ECUToolStripSplitButtonManager
        <BusinessLogic.ECU.HILECUHandler>(ConfigurationTreeView,
        this.ECUFilterToolStripSplitButton);

      // Each registered button selects one comparer for the tree. The designer starts the
      // alphabetic button checked.
      SortingButtonManager sortingButtonManager =
        new SortingButtonManager(this.multiSelectionTreeView);
      sortingButtonManager.Add(AlphabeticSortingToolStripButton,
        Comparer.SortingComparer.Alphabetic);
      sortingButtonManager.Add(DirectionSortingToolStripButton,
        Comparer.SortingComparer.Direction);
      sortingButtonManager.Add(TypeSortingToolStripButton,
        Comparer.SortingComparer.Type);

      InitializeFilters();
    }

    /// <summary>
    /// Opens the DropDown menu and initializes all available 
    /// entries of this menu.
    /// </summary>
    private void toolStripSplitButton1_DropDownOpened(object sender, EventArgs e)
    {
      // This holds the names of CRC algorithms that still exist, and entries missing from it are
      // pruned below. The placeholder key pairs with the Name that InitializeFilters gives the
      // empty-algorithm item, so that item is never pruned.
      Dictionary<string, object> names = new Dictionary<string, object>();
      names.Add("", null);

      ToolStripMenuItem toolStripMenuItem;
      IEnumerable<IObjectBase> crcAlgorithms =
        Helper.AlgorithmListAccessor();
      // A menu item is added for each algorithm whose name is not yet in the drop-down. The item
      // carries a filter on the frame CRCAlgorithm property for that algorithm's index, and it
      // shares the common config-menu click handler.
      foreach (IObjectBase algorithm in crcAlgorithms)
      {
        string name = GlobalAccessor.ParameterAccess.GetParameter<string>(algorithm,
          GlobalAccessor.BDASHelper.BusCfgCrcAlgorithmIfc.Data.Name);

        // Entry for the DropDown menu is in the MenuItemCollection of the 
        // toolStripSplitButton1 : this.crcAlgorithmToolStripMenuItem.DropDownItems
        if (!crcAlgorithmToolStripMenuItem.DropDownItems.ContainsKey(name))
        {
          toolStripMenuItem = new ToolStripMenuItem(name);
          toolStripMenuItem.Name = name;
          toolStripMenuItem.Tag = new PropertyFilter<IFrameHandler>("CRCAlgorithm",
            new object[] { GlobalAccessor.ParameterAccess.GetParameter<Int32?>(algorithm,
              GlobalAccessor.BDASHelper.BusCfgCrcAlgorithmIfc.Data.Index) } );
          toolStripMenuItem.Click +=
            new EventHandler(configMenuItem_Click);
          crcAlgorithmToolStripMenuItem.DropDownItems.Add(toolStripMenuItem);
        }
        names.Add(name, null);
      }

      ToolStripMenuItem item;
      // The loop iterates a copy because RemoveByKey changes the drop-down collection during the
      // loop. Checked items are kept even when their algorithm no longer exists, so the active
      // filter and its check marks stay in step.
      foreach (ToolStripItem toolStripItem in new ArrayList(crcAlgorithmToolStripMenuItem.DropDownItems))
      {
        item = toolStripItem as ToolStripMenuItem;

        if (!((null != item) && item.Checked))
        {
          if (!names.ContainsKey(toolStripItem.Name))
          {
            this.crcAlgorithmToolStripMenuItem.DropDownItems.RemoveByKey(toolStripItem.Name);
          }
        }
      }
    }

    /// <summary>
    /// Executes the shortname filter dialog.
    /// </summary>
    private void toolStripButton1_Click(object sender, EventArgs e)
    {
      // This button is not CheckOnClick, so Checked still holds the state from before the click,
      // and it seeds the dialog's active flag.
      ToolStripButton button = (ToolStripButton)sender;
      shortNameFilterDialog1.IsActive = button.Checked;
      DialogResult res = shortNameFilterDialog1.ShowDialog();
      // Cancel leaves both the filter and the button state as they were.
      if (res == DialogResult.Cancel)
      {
        return;
      }
      // Otherwise the button mirrors the dialog's result. The dialog's Filter object is then added
      // or removed, and the tree is filtered again.
      button.Checked = shortNameFilterDialog1.IsActive;
      if (shortNameFilterDialog1.IsActive)
      {
        ConfigurationTreeView.AddFilter(shortNameFilterDialog1.Filter);
      }
      else
      {
        ConfigurationTreeView.RemoveFilter(
          shortNameFilterDialog1.Filter);
      }

      ConfigurationTreeView.RunFilters();
    }

    private void channelFilterToolStripButton_Click(object sender, EventArgs e)
    {
      // This button is CheckOnClick, so Checked is already the new state. Only these two filters
      // swap places: checked replaces the single-channel default from InitializeFilters with the
      // all-channels filter, and unchecked swaps them back.
      ToolStripButton button = (ToolStripButton)sender;
      if (button.Checked)
      {
        ConfigurationTreeView.RemoveFilter(singleChannelFilter);
        ConfigurationTreeView.AddFilter(allChannelFilter);
      }
      else
      {
        ConfigurationTreeView.RemoveFilter(allChannelFilter);
        ConfigurationTreeView.AddFilter(singleChannelFilter);
      }

      ConfigurationTreeView.RunFilters();
    }

    /// <summary>
    /// Enables a remove on the keydown event to delete the highlighted
    /// configuration tree node.
    /// </summary>
    private void ConfigurationTreeView_KeyDown(object sender,
      KeyEventArgs e)
    {
      // Key auto-repeat raises KeyDown again and again while Delete is held. The flag limits this
      // to one removal until KeyUp clears it. The Enabled check keeps the key in line with the
      // toolbar button, which a removal disables until the next selection.
      if (this.RemoveToolStripButton.Enabled &&
        (e.KeyCode == Keys.Delete) && !this.DeleteKeyPressed)
      {
        this.DeleteKeyPressed = true;
        RemoveSelectedTreeNodes();
      }
    }

    /// <summary>
    /// Resets the flag that any remove operation was executed.
    /// </summary>
    private void ConfigurationTreeView_KeyUp(object sender,
      KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete)
      {
        this.DeleteKeyPressed = false;
      }
    }

    /// <summary>
    /// Occurs when clicking on an item in the config menu.
    /// </summary>
    private void configMenuItem_Click(object sender, EventArgs e)
    {
      // Clicking an item that is already checked does nothing. Otherwise every checked item
      // anywhere in the config menu is unchecked and its filter is removed, so one entry of this
      // menu is active at a time. Then the clicked item's Tag filter is added, its menu path
      // becomes the split button's tooltip, and the item and its parent menus are checked.
      ToolStripMenuItem item = sender as ToolStripMenuItem;
      if (!item.Checked)
      {
        this.DeactivateAllItems(this.toolStripSplitButton1.DropDownItems);
        ConfigurationTreeView.AddFilter(
          (ITreeViewFilter)item.Tag);
        this.toolStripSplitButton1.ToolTipText =
          GetToolTipText(item);
        SetCheckForItemPath(item, true);
        ConfigurationTreeView.RunFilters();
      }
    }

    /// <summary>
    /// Switches the node type filter on or off.
    /// </summary>
    private void SignalFilterToolStripButton_Click(object sender, EventArgs e)
    {
      // The designer sets CheckOnClick, so Checked already reflects the state after the click.
      if (((ToolStripButton)sender).Checked)
        ConfigurationTreeView.AddFilter(this.SignalFilter);
      else
        ConfigurationTreeView.RemoveFilter(this.SignalFilter);

      ConfigurationTreeView.RunFilters();
    }

    private void ToolStrip_MouseDown(object sender, MouseEventArgs e)
    {
      this.Focus();
    }

    /// <summary>
    /// When an element in the configuration tree is selected, the
    /// property grid will be updated by the selected node element.
    /// </summary>
    private void ConfigurationTreeView_AfterSelect(object sender,
      TreeViewEventArgs e)
    {
      // The handlers of the current selection are shown in the property grid. The remove button is
      // enabled again here after a removal disabled it.
      TreeNodeExpansionHelper.SetPropertyGridElements(PropertyGrid,
        this.multiSelectionTreeView, dataTransformer);

      RemoveToolStripButton.Enabled = true;
    }

    /// <summary>
    /// Checks if a drag operation should be executed - that means, that
    /// the Element Handler can be copied. If yes, then starting a drag
    /// 'n' drop operation.
    /// </summary>
    private void treeView_ItemsDrag(object sender,
      MultiItemDragEventArgs e)
    {
      // A drag starts only if at least one dragged handler may be copied, as decided by the
      // HandlerAccess object. SetData must already have run, because SetData creates that object.
      if (this.HandlerAccess.CanOneElementHandlerBeCopied(FilterTreeViewHelper.GetElementHandlers(e.Items)))
      {
        MultiSelectionTreeView treeView = sender as MultiSelectionTreeView;
        if (null != treeView)
        {
          treeView.DoDragDrop(e.Items, DragDropEffects.Copy);
        }
      }
    }

    /// <summary>
    /// Checks if an data object can be dropped on the treeview.
    /// </summary>
    private void treeView_DragOver(object sender,
      DragEventArgs e)
    {
      // The drop effect defaults to None. The payload is read from the first format the data
      // offers, and data that is not a TreeNode collection casts to null and is refused. Copy is
      // offered only when the source allows exactly Copy and a handler may be inserted in the
      // current mode.
      e.Effect = DragDropEffects.None;
      ICollection<TreeNode> collec = e.Data.GetData(e.Data.GetFormats(true)[0])
        as ICollection<TreeNode>;

      if (null != collec)
      {
        if (DragDropEffects.Copy == e.AllowedEffect)
        {
          if (this.HandlerAccess.CanOneElementHandlerBeInserted(FilterTreeViewHelper.GetElementHandlers(collec),
             m_ConfigType))
          {
            e.Effect = DragDropEffects.Copy;
          }
        }
      }
    }

    /// <summary>
    /// Performs the drag and drop operation.
    /// </summary>
    private void treeView_DragDrop(object sender,
      DragEventArgs e)
    {
      // The write transaction is opened before any change and disposed when the drop handling
      // ends, so it covers every handler assignment of this drop.
      using (IDisposable aspect = TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper.
       CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect,
       "Configuration_D&D", true))
      {
        TreeView treeView = sender as TreeView;
        if (null == treeView)
        {
          return;
        }

        try
        {
          // The old cursor is saved so the wait cursor can be replaced once the assignment
          // finishes.
          Cursor cursor = treeView.Cursor;
          treeView.Cursor = Cursors.WaitCursor;
          
          ICollection<TreeNode> collec = e.Data.GetData(e.Data.GetFormats(true)[0])
            as ICollection<TreeNode>;
          if (null != collec)
          {
            if (DragDropEffects.Copy == e.AllowedEffect)
            {
              List<IFilterTreeNode> filterNodeList =
                new List<IFilterTreeNode>(FilterTreeViewHelper.GetElementHandlers(collec));

              EConfigurationMode mode;
              // Any mode other than simulation is passed on as monitoring.
              if(this.m_ConfigType == EConfigurationMode.SimulationConfiguration)
              {
                mode = EConfigurationMode.SimulationConfiguration;
              }
              else
              {
                mode = EConfigurationMode.MonitoringConfiguration;
              }

              dataTransformer.AssignElementHandlersToConfiguration(
                filterNodeList, mode);

              // perform filters again
              if (shortNameFilterDialog1.IsActive ||
                  channelFilterToolStripButton.Checked)
              {
                // Filters are run again only while the short-name filter is active or the
                // all-channels button is checked. This makes newly assigned nodes go through those
                // filters too.
                ConfigurationTreeView.RunFilters();
              }
            }
          }

          treeView.Cursor = cursor;

          // Copy is reported even when the collection or the allowed-effect check skipped the
          // assignment.
          e.Effect = DragDropEffects.Copy;
        }
        catch (Exception ex)
        {
          // A failure is reported at low priority with the exception message and the declaring
          // type and method of the site that threw. When no SendMessage is set, the failure goes
          // unreported.
          if (SendMessage != null)
          {
            this.SendMessage.Invoke(MessageIDList.InvalidDragDropElement,
              MessagePriority.Low, this, ex.Message, ex.TargetSite.DeclaringType.ToString(), ex.TargetSite.Name);
          }
        }
      }
    }

    /// <summary>
    /// If the button remove was active, the remove process
    /// will be performed.
    /// </summary>
    private void RemoveToolStripButton_Click(object sender, EventArgs e)
    {
      this.RemoveSelectedTreeNodes();
    }

    /// <summary>
    /// Clears the configuration tree.
    /// </summary>
    public void ClearTreeNodes()
    {
      // Only the displayed nodes are removed. The registered filters and the root handler in
      // ConfigurationTreeView are not touched here.
      this.multiSelectionTreeView.Nodes.Clear();
    }

    /// <summary>
    /// Deselects all marked configuration tree nodes.
    /// </summary>
    public void ClearSelectedTreeNodes()
    {
      this.multiSelectionTreeView.SelectedNodes.Clear();
    }

    /// <summary>
    /// Initializes all tool strip buttons.
    /// </summary>
    private void InitializeFilters()
    {
      // The Tags set here are the filters that configMenuItem_Click adds and that
      // DeactivateAllItems removes. The none entry, which the designer checks by default, carries
      // an EmptyDataTreeViewFilter.
      noneToolStripMenuItem.Tag =
        new EmptyDataTreeViewFilter();

      // signal filter setting
    
      AssignSignalInstancePropertyFilter( 
        "GenerateValidityPort",
        validityPortToolStripMenuItem,
        validityPortGenerationIsFalseToolStripMenuItem);

      AssignSignalInstancePropertyFilter(
       "GenerateReadStatusPort",
       readStatusPortIsTrueToolStripMenuItem,
       readStatusPortGenerationIsFalseToolStripMenuItem);

      AssignSignalInstancePropertyFilter(
       "SLBlockGeneration",
       sLBlockGenerationIsTrueToolStripMenuItem,
       sLBlockGenerationIsFalseToolStripMenuItem);

      AssignSignalInstancePropertyFilter(
       "UsedForAliveCounter",
       usingForAliveCounterIsTrueToolStripMenuItem,
       usingForAliveCounterIsFalseToolStripMenuItem);

      // frame filter setting
    
      AssignFrameInstancePropertyFilter(
       "IgnoreUpdateBit",
       ignoreUpdateBitIsTrueToolStripMenuItem,
       ignoreUpdateBitIsFalseToolStripMenuItem);

      AssignFrameInstancePropertyFilter(
        "RawDataAccess",
        rawDataAccessIsTrueToolStripMenuItem,
        rawDataAccessIsFalseToolStripMenuItem);

      AssignFrameInstancePropertyFilter(
        "PayloadLengthManipulable",
        payloadLengthManipulableIsTrueToolStripMenuItem,
        payloadLengthManipulableIsFalseToolStripMenuItem);

      AssignFrameInstancePropertyFilter(
        "PayloadLengthReadable",
        payloadLengthReadableIsTrueToolStripMenuItem,
        payloadLengthReadableIsFalseToolStripMenuItem);

      AssignFrameInstancePropertyFilter(
       "GeneratePayloadLengthPort",
       generatePayloadLengthPortIsTrueToolStripMenuItem,
       generatePayloadLengthPortIsFalseToolStripMenuItem);

      // The startup-sync "true" entry passes both KeySlot and StartupSyncFrame, and the "false"
      // entry passes only NoKeySlot. The XCP entry passes both XCP content types.
      usedAsStatupSyncIsTrueToolStripMenuItem.Tag =
        new PropertyFilter<IFrameHandler>("FlexRayKeySlotType", EFlexRayKeySlotType.KeySlot,
          EFlexRayKeySlotType.StartupSyncFrame);
      usedAsStartupSyncInFalseToolStripMenuItem.Tag =
        new PropertyFilter<IFrameHandler>("FlexRayKeySlotType", EFlexRayKeySlotType.NoKeySlot);
      xcpFramesToolStripMenuItem.Tag =
        new PropertyFilter<IFrameHandler>("FrameContentType",
          EFrameContentType.XcpFrameData, EFrameContentType.XcpFrameDaq);

      // This entry filters on a null CRCAlgorithm value. Its Name is set to match the placeholder
      // key in the drop-down pruning, so the entry always stays in the menu.
      emptyCRCAlgorithmToolStripMenuItem.Tag =
        new PropertyFilter<IFrameHandler>("CRCAlgorithm", null);
      emptyCRCAlgorithmToolStripMenuItem.Name = "";

      // The single-channel filter is registered and applied by default.
      // channelFilterToolStripButton swaps it for allChannelFilter and back.
      singleChannelFilter
        = new ChannelFilter(ChannelFilterMode.ShowOnlySingleChannels,
        ElementMode.Configuration);
      allChannelFilter
        = new ChannelFilter(ChannelFilterMode.ShowAllChannels,
        ElementMode.Configuration);

      ConfigurationTreeView.AddFilter(singleChannelFilter);
      ConfigurationTreeView.RunFilters();
    }

    /// <summary>
    /// helper function for signal filter settings
    /// </summary>
    private static void AssignSignalInstancePropertyFilter(
      string propertyName,
      ToolStripMenuItem trueMenuItem,
      ToolStripMenuItem falseMenuItem)
    {
      // For a given property name, the true item and the false item each get a filter on that
      // property with the matching value, typed to signal instance handlers.
      trueMenuItem.Tag =
        new PropertyFilter<ISignalInstanceHandler>(
        propertyName, true);
      falseMenuItem.Tag =
        new PropertyFilter<ISignalInstanceHandler>(
        propertyName, false);
    }

    /// <summary>
    /// helper function for frame filter settings
    /// </summary>
    private static void AssignFrameInstancePropertyFilter(
       string propertyName,
       ToolStripMenuItem trueMenuItem,
       ToolStripMenuItem falseMenuItem)
    {
      // This is the same pairing as the signal helper, but the filters are typed to frame
      // handlers.
      trueMenuItem.Tag =
        new PropertyFilter<IFrameHandler>(
        propertyName, true);
      falseMenuItem.Tag =
        new PropertyFilter<IFrameHandler>(
        propertyName, false);
    }

    /// <summary>
    /// Selects the next configuration tree node which contains
    /// starts with the given search text.
    /// </summary>
    public bool FindNext(string subText)
    {
      // The search is done by ConfigurationTreeView, and the result reports whether a matching
      // node was found.
      return this.ConfigurationTreeView.FindNext(subText);
    }

    /// <summary>
    /// Selects the next configuration tree node which fulfills
    /// the given search conditions.
    /// </summary>
    public bool FindNext(Predicate<TreeNode> condition)
    {
      return this.ConfigurationTreeView.FindNext(condition);
    }

    /// <summary>
    /// Finds a list of configuration tree nodes which satisfies the
    /// given search criteria.
    /// </summary>
    public IList<TreeNode> FindAll(
      Predicate<TreeNode> passedSearchCriteria)
    {
      return ConfigurationTreeView.FindAll(passedSearchCriteria);
    }

    /// <summary>
    /// Declares the needed object for the configuration representation.
    /// </summary>
    public void SetData(DataManagerTreeNodeTransformer dataTransformer,
      IdSPACENodeConsistencyChecker consistencyChecker)
    {
      // Both collaborators are stored first so that later drag, remove and property-grid calls use
      // them. A null transformer leaves the current roots unchanged, but HandlerAccess is still
      // rebuilt from the given checker.
      this.dataTransformer = dataTransformer;
      this.consistencyChecker = consistencyChecker;

      if (null != dataTransformer)
      {
        IFilterTreeNode rootHandler = null;
        if (this.m_ConfigType == EConfigurationMode.SimulationConfiguration)
        {
          rootHandler = dataTransformer.SimulationRootElement;
        }
        else
        {
          // Direction sorting is hidden in monitoring mode. Calling SetData again in simulation
          // mode does not make the button visible again.
          this.DirectionSortingToolStripButton.Visible = false;
          rootHandler = dataTransformer.MonitoringRootElement;
        }
        ConfigurationTreeView.RootElementHandler = rootHandler;
        // The ECU button manager gets the same root as the tree, so both work on one element tree.
        m_ButtonManager.RootElementHandler = rootHandler;
      }

      HandlerAccess = new HandlerAccess(consistencyChecker);
    }

    /// <summary>
    /// Deleting the selected configuration tree nodes.
    /// </summary>
    private void RemoveSelectedTreeNodes()
    {
      // The cursor is saved and restored at the end. Disabling the remove button here also blocks
      // the Delete key until AfterSelect enables it again.
      Cursor oldCursor = this.Cursor;

      this.Cursor = Cursors.WaitCursor;
      RemoveToolStripButton.Enabled = false;

      using (IDisposable aspect = TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper.
        CreateWriteTransaction(GlobalAccessor.BDASHelper.BusCfgData.Access.TransactionAspect,
        "RemoveSelectedTreeNode", true))
      {
        // Only selected handlers that implement IHILElementHandler are passed to the transformer.
        // Other selected nodes are skipped without notice.
        List<IHILElementHandler> HILElementHandlers =
          new List<IHILElementHandler>();

        List<IFilterTreeNode> filterNodeList =
          new List<IFilterTreeNode>(FilterTreeViewHelper.GetElementHandlers(multiSelectionTreeView.SelectedNodes));
        filterNodeList.ForEach(delegate(IFilterTreeNode elementHandler)
        {
          IHILElementHandler hilHandler = elementHandler as IHILElementHandler;
          if (null != hilHandler)
          {
            HILElementHandlers.Add(hilHandler);
          }
        });

        dataTransformer.RemoveElementHandlersFromConfiguration(
          HILElementHandlers);

        // perform filters again
        if (shortNameFilterDialog1.IsActive ||
            channelFilterToolStripButton.Checked)
        {
          ConfigurationTreeView.RunFilters();
        }
      }

      // The property grid is refreshed after the transaction has been disposed, using whatever
      // selection remains in the tree.
      TreeNodeExpansionHelper.SetPropertyGridElements(PropertyGrid, 
        this.multiSelectionTreeView, dataTransformer);

      this.Cursor = oldCursor;
    }

    /// <summary>
    /// Recursive function to return the tooltiptext which contains
    /// the config menu path for the given item.
    /// </summary>
    /// <returns>The tooltip string.</returns>
    private static string GetToolTipText(ToolStripMenuItem item)
    {
      // The path is built from the top down through the menu-item owners. The recursion stops at
      // the split button, which is not a ToolStripMenuItem. For example, an item "True" under
      // "Signal..." gives "Signal... " from the recursion, "..." is stripped to give "Signal ",
      // and then "True" is appended to give "Signal True". A top-level item returns its own text
      // unchanged.
      ToolStripMenuItem ownerItem = item.OwnerItem as ToolStripMenuItem;
      StringBuilder toolTip = new StringBuilder();

      if (null != ownerItem)
      {
        // recursive call to get the path to the root node
        toolTip.AppendFormat("{0} ", GetToolTipText(ownerItem));

        // remove '...' from path element names
        toolTip.Replace("...", "");
      }

      // append the item name
      toolTip.Append(item.Text);

      return toolTip.ToString();
    }

    /// <summary>
    /// Sets the check flag for an item and all parents of it.
    /// This is useful for configmenu entries with submenus.
    /// </summary>
    private static void SetCheckForItemPath(ToolStripMenuItem item,
      bool isChecked)
    {
      // The recursion first reaches the topmost menu item below the split button, then sets the
      // flag on each level on the way back. For example, a CRC algorithm entry, the CRC Algorithm
      // submenu and the Frame menu all become checked together.
      ToolStripMenuItem ownerItem = item.OwnerItem as ToolStripMenuItem;
      if (null != ownerItem)
      {
        SetCheckForItemPath(ownerItem, isChecked);
      }

      item.Checked = isChecked;
    }

    /// <summary>
    /// Deactivates all checked entries in the given MenuItemCollection.
    /// </summary>
    private void DeactivateAllItems(ToolStripItemCollection dropDownItems)
    {
      // The menu tree is walked depth first, and separators fall out at the cast. Every checked
      // item is unchecked, and its Tag filter is removed when the Tag is one. Unchecked items are
      // still searched for checked children.
      ToolStripMenuItem item;
      foreach (ToolStripItem tsitem in dropDownItems)
      {
        item = tsitem as ToolStripMenuItem;
        if (null != item)
        {
          if (item.Checked)
          {
            ITreeViewFilter filter = item.Tag as ITreeViewFilter;
            if (null != filter)
            {
              ConfigurationTreeView.RemoveFilter(filter);
            }
            item.Checked = false;
          }
          this.DeactivateAllItems(item.DropDownItems);
        }
      } // end foreach
    }

    /// <summary>
    /// This is the public entry point to apply all filters currently registered on the
    /// configuration tree again.
    /// </summary>
    public void RunFilters()
    {
      this.ConfigurationTreeView.RunFilters();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Only the designer components container is disposed here, and the base class then releases
      // the control itself.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources =
       new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationViewWindow));
      this.multiSelectionTreeView = new torneTec.FlexRayMM.GUI.InternalDesign.Controls.MultiSelectionTreeView();
      this.treeViewContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.ToolStrip = new System.Windows.Forms.ToolStrip();
      this.ECUFilterToolStripSplitButton = new System.Windows.Forms.ToolStripSplitButton();
      this.channelFilterToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.SignalFilterToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripSplitButton1 = new System.Windows.Forms.ToolStripSplitButton();
      this.noneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
      this.signalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.validityPortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.validityPortGenerationIsFalseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.readStatusPortIsTrueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.readStatusPortGenerationIsFalseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.sLBlockGenerationIsTrueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.sLBlockGenerationIsFalseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
      this.usingForAliveCounterIsTrueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.usingForAliveCounterIsFalseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.frameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.usedAsStatupSyncIsTrueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.usedAsStartupSyncInFalseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
      this.crcAlgorithmToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.emptyCRCAlgorithmToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
      this.xcpFramesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
      this.ignoreUpdateBitIsTrueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.ignoreUpdateBitIsFalseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
      this.rawDataAccessIsTrueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.rawDataAccessIsFalseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
      this.payloadLengthManipulableIsTrueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.payloadLengthManipulableIsFalseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
      this.payloadLengthReadableIsTrueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.payloadLengthReadableIsFalseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
      this.generatePayloadLengthPortIsTrueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.generatePayloadLengthPortIsFalseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.RemoveToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.AlphabeticSortingToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.DirectionSortingToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.TypeSortingToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.shortNameFilterDialog1 = new torneTec.FlexRayMM.GUI.InternalDesign.Filters.ShortNameFilterDialog();
      this.ToolStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // multiSelectionTreeView
      // 
      this.multiSelectionTreeView.AllowDrop = true;
      this.multiSelectionTreeView.ContextMenuStrip = this.treeViewContextMenuStrip;
      resources.ApplyResources(this.multiSelectionTreeView, "multiSelectionTreeView");
      this.multiSelectionTreeView.HideSelection = false;
      this.multiSelectionTreeView.Name = "multiSelectionTreeView";
      this.multiSelectionTreeView.SelectedDragging = false;
      this.multiSelectionTreeView.DragOver +=
        new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
      this.multiSelectionTreeView.DragDrop +=
        new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
      this.multiSelectionTreeView.AfterSelect +=
        new System.Windows.Forms.TreeViewEventHandler(this.ConfigurationTreeView_AfterSelect);
      this.multiSelectionTreeView.ItemsDrag +=
        new System.EventHandler<torneTec.FlexRayMM.GUI.InternalDesign.Controls.MultiItemDragEventArgs>(this.treeView_ItemsDrag);
      this.multiSelectionTreeView.KeyUp +=
        new System.Windows.Forms.KeyEventHandler(this.ConfigurationTreeView_KeyUp);
      this.multiSelectionTreeView.KeyDown +=
        new System.Windows.Forms.KeyEventHandler(this.ConfigurationTreeView_KeyDown);
      // 
      // treeViewContextMenuStrip
      // 
      this.treeViewContextMenuStrip.Name = "treeViewContextMenuStrip";
      resources.ApplyResources(this.treeViewContextMenuStrip, "treeViewContextMenuStrip");
      // 
      // ToolStrip
      // 
      this.ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ECUFilterToolStripSplitButton,
            this.channelFilterToolStripButton,
            this.SignalFilterToolStripButton,
            this.toolStripSeparator7,
            this.toolStripSplitButton1,
            this.toolStripButton1,
            this.toolStripSeparator2,
            this.RemoveToolStripButton,
            this.toolStripSeparator1,
            this.AlphabeticSortingToolStripButton,
            this.DirectionSortingToolStripButton,
            this.TypeSortingToolStripButton});
      this.ToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
      resources.ApplyResources(this.ToolStrip, "ToolStrip");
      this.ToolStrip.Name = "ToolStrip";
      this.ToolStrip.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ToolStrip_MouseDown);
      // 
      // ECUFilterToolStripSplitButton
      // 
      this.ECUFilterToolStripSplitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.ECUFilterToolStripSplitButton, "ECUFilterToolStripSplitButton");
      this.ECUFilterToolStripSplitButton.Name = "ECUFilterToolStripSplitButton";
      // 
      // channelFilterToolStripButton
      // 
      this.channelFilterToolStripButton.CheckOnClick = true;
      this.channelFilterToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.channelFilterToolStripButton, "channelFilterToolStripButton");
      this.channelFilterToolStripButton.Name = "channelFilterToolStripButton";
      this.channelFilterToolStripButton.Click +=
        new System.EventHandler(this.channelFilterToolStripButton_Click);
      // 
      // SignalFilterToolStripButton
      // 
      this.SignalFilterToolStripButton.CheckOnClick = true;
      this.SignalFilterToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.SignalFilterToolStripButton, "SignalFilterToolStripButton");
      this.SignalFilterToolStripButton.Name = "SignalFilterToolStripButton";
      this.SignalFilterToolStripButton.Click += new System.EventHandler(this.SignalFilterToolStripButton_Click);
      // 
      // toolStripSeparator7
      // 
      this.toolStripSeparator7.Name = "toolStripSeparator7";
      resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
      // 
      // toolStripSplitButton1
      // 
      this.toolStripSplitButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripSplitButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noneToolStripMenuItem,
            this.toolStripSeparator11,
            this.signalToolStripMenuItem,
            this.frameToolStripMenuItem});
      resources.ApplyResources(this.toolStripSplitButton1, "toolStripSplitButton1");
      this.toolStripSplitButton1.Name = "toolStripSplitButton1";
      this.toolStripSplitButton1.DropDownOpened +=
        new System.EventHandler(this.toolStripSplitButton1_DropDownOpened);
      // 
      // noneToolStripMenuItem
      // 
      this.noneToolStripMenuItem.Checked = true;
      this.noneToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
      this.noneToolStripMenuItem.Name = "noneToolStripMenuItem";
      resources.ApplyResources(this.noneToolStripMenuItem, "noneToolStripMenuItem");
      this.noneToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // toolStripSeparator11
      // 
      this.toolStripSeparator11.Name = "toolStripSeparator11";
      resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
      // 
      // signalToolStripMenuItem
      // 
      this.signalToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.validityPortToolStripMenuItem,
            this.validityPortGenerationIsFalseToolStripMenuItem,
            this.toolStripSeparator3,
            this.readStatusPortIsTrueToolStripMenuItem,
            this.readStatusPortGenerationIsFalseToolStripMenuItem,
            this.toolStripSeparator4,
            this.sLBlockGenerationIsTrueToolStripMenuItem,
            this.sLBlockGenerationIsFalseToolStripMenuItem,
            this.toolStripSeparator15,
            this.usingForAliveCounterIsTrueToolStripMenuItem,
            this.usingForAliveCounterIsFalseToolStripMenuItem});
      this.signalToolStripMenuItem.Name = "signalToolStripMenuItem";
      resources.ApplyResources(this.signalToolStripMenuItem, "signalToolStripMenuItem");
      // 
      // validityPortToolStripMenuItem
      // 
      this.validityPortToolStripMenuItem.Name = "validityPortToolStripMenuItem";
      resources.ApplyResources(this.validityPortToolStripMenuItem, "validityPortToolStripMenuItem");
      this.validityPortToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // validityPortGenerationIsFalseToolStripMenuItem
      // 
      this.validityPortGenerationIsFalseToolStripMenuItem.Name = "validityPortGenerationIsFalseToolStripMenuItem";
      resources.ApplyResources(this.validityPortGenerationIsFalseToolStripMenuItem, "validityPortGenerationIsFalseToolStripMenuItem");
      this.validityPortGenerationIsFalseToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      // 
      // readStatusPortIsTrueToolStripMenuItem
      // 
      this.readStatusPortIsTrueToolStripMenuItem.Name = "readStatusPortIsTrueToolStripMenuItem";
      resources.ApplyResources(this.readStatusPortIsTrueToolStripMenuItem, "readStatusPortIsTrueToolStripMenuItem");
      this.readStatusPortIsTrueToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // readStatusPortGenerationIsFalseToolStripMenuItem
      // 
      this.readStatusPortGenerationIsFalseToolStripMenuItem.Name = "readStatusPortGenerationIsFalseToolStripMenuItem";
      resources.ApplyResources(this.readStatusPortGenerationIsFalseToolStripMenuItem, "readStatusPortGenerationIsFalseToolStripMenuItem");
      this.readStatusPortGenerationIsFalseToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
      // 
      // sLBlockGenerationIsTrueToolStripMenuItem
      // 
      this.sLBlockGenerationIsTrueToolStripMenuItem.Name = "sLBlockGenerationIsTrueToolStripMenuItem";
      resources.ApplyResources(this.sLBlockGenerationIsTrueToolStripMenuItem, "sLBlockGenerationIsTrueToolStripMenuItem");
      this.sLBlockGenerationIsTrueToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // sLBlockGenerationIsFalseToolStripMenuItem
      // 
      this.sLBlockGenerationIsFalseToolStripMenuItem.Name = "sLBlockGenerationIsFalseToolStripMenuItem";
      resources.ApplyResources(this.sLBlockGenerationIsFalseToolStripMenuItem, "sLBlockGenerationIsFalseToolStripMenuItem");
      this.sLBlockGenerationIsFalseToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // toolStripSeparator15
      // 
      this.toolStripSeparator15.Name = "toolStripSeparator15";
      resources.ApplyResources(this.toolStripSeparator15, "toolStripSeparator15");
      // 
      // usingForAliveCounterIsTrueToolStripMenuItem
      // 
      this.usingForAliveCounterIsTrueToolStripMenuItem.Name = "usingForAliveCounterIsTrueToolStripMenuItem";
      resources.ApplyResources(this.usingForAliveCounterIsTrueToolStripMenuItem, "usingForAliveCounterIsTrueToolStripMenuItem");
      this.usingForAliveCounterIsTrueToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // usingForAliveCounterIsFalseToolStripMenuItem
      // 
      this.usingForAliveCounterIsFalseToolStripMenuItem.Name = "usingForAliveCounterIsFalseToolStripMenuItem";
      resources.ApplyResources(this.usingForAliveCounterIsFalseToolStripMenuItem, "usingForAliveCounterIsFalseToolStripMenuItem");
      this.usingForAliveCounterIsFalseToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // frameToolStripMenuItem
      // 
      this.frameToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.usedAsStatupSyncIsTrueToolStripMenuItem,
            this.usedAsStartupSyncInFalseToolStripMenuItem,
            this.toolStripSeparator6,
            this.crcAlgorithmToolStripMenuItem,
            this.toolStripSeparator8,
            this.xcpFramesToolStripMenuItem,
            this.toolStripSeparator9,
            this.ignoreUpdateBitIsTrueToolStripMenuItem,
            this.ignoreUpdateBitIsFalseToolStripMenuItem,
            this.toolStripSeparator10,
            this.rawDataAccessIsTrueToolStripMenuItem,
            this.rawDataAccessIsFalseToolStripMenuItem,
            this.toolStripSeparator12,
            this.payloadLengthManipulableIsTrueToolStripMenuItem,
            this.payloadLengthManipulableIsFalseToolStripMenuItem,
            this.toolStripSeparator13,
            this.payloadLengthReadableIsTrueToolStripMenuItem,
            this.payloadLengthReadableIsFalseToolStripMenuItem,
            this.toolStripSeparator14,
            this.generatePayloadLengthPortIsTrueToolStripMenuItem,
            this.generatePayloadLengthPortIsFalseToolStripMenuItem});
      this.frameToolStripMenuItem.Name = "frameToolStripMenuItem";
      resources.ApplyResources(this.frameToolStripMenuItem, "frameToolStripMenuItem");
      // 
      // usedAsStatupSyncIsTrueToolStripMenuItem
      // 
      this.usedAsStatupSyncIsTrueToolStripMenuItem.Name = "usedAsStatupSyncIsTrueToolStripMenuItem";
      resources.ApplyResources(this.usedAsStatupSyncIsTrueToolStripMenuItem, "usedAsStatupSyncIsTrueToolStripMenuItem");
      this.usedAsStatupSyncIsTrueToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // usedAsStartupSyncInFalseToolStripMenuItem
      // 
      this.usedAsStartupSyncInFalseToolStripMenuItem.Name = "usedAsStartupSyncInFalseToolStripMenuItem";
      resources.ApplyResources(this.usedAsStartupSyncInFalseToolStripMenuItem, "usedAsStartupSyncInFalseToolStripMenuItem");
      this.usedAsStartupSyncInFalseToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // toolStripSeparator6
      // 
      this.toolStripSeparator6.Name = "toolStripSeparator6";
      resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
      // 
      // crcAlgorithmToolStripMenuItem
      // 
      this.crcAlgorithmToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.emptyCRCAlgorithmToolStripMenuItem});
      this.crcAlgorithmToolStripMenuItem.Name = "crcAlgorithmToolStripMenuItem";
      resources.ApplyResources(this.crcAlgorithmToolStripMenuItem, "crcAlgorithmToolStripMenuItem");
      // 
      // emptyCRCAlgorithmToolStripMenuItem
      // 
      resources.ApplyResources(this.emptyCRCAlgorithmToolStripMenuItem, "emptyCRCAlgorithmToolStripMenuItem");
      this.emptyCRCAlgorithmToolStripMenuItem.Name = "emptyCRCAlgorithmToolStripMenuItem";
      this.emptyCRCAlgorithmToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // toolStripSeparator8
      // 
      this.toolStripSeparator8.Name = "toolStripSeparator8";
      resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
      // 
      // xcpFramesToolStripMenuItem
      // 
      this.xcpFramesToolStripMenuItem.Name = "xcpFramesToolStripMenuItem";
      resources.ApplyResources(this.xcpFramesToolStripMenuItem, "xcpFramesToolStripMenuItem");
      this.xcpFramesToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // toolStripSeparator9
      // 
      this.toolStripSeparator9.Name = "toolStripSeparator9";
      resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
      // 
      // ignoreUpdateBitIsTrueToolStripMenuItem
      // 
      this.ignoreUpdateBitIsTrueToolStripMenuItem.Name = "ignoreUpdateBitIsTrueToolStripMenuItem";
      resources.ApplyResources(this.ignoreUpdateBitIsTrueToolStripMenuItem, "ignoreUpdateBitIsTrueToolStripMenuItem");
      this.ignoreUpdateBitIsTrueToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // ignoreUpdateBitIsFalseToolStripMenuItem
      // 
      this.ignoreUpdateBitIsFalseToolStripMenuItem.Name = "ignoreUpdateBitIsFalseToolStripMenuItem";
      resources.ApplyResources(this.ignoreUpdateBitIsFalseToolStripMenuItem, "ignoreUpdateBitIsFalseToolStripMenuItem");
      this.ignoreUpdateBitIsFalseToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // toolStripSeparator10
      // 
      this.toolStripSeparator10.Name = "toolStripSeparator10";
      resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
      // 
      // rawDataAccessIsTrueToolStripMenuItem
      // 
      this.rawDataAccessIsTrueToolStripMenuItem.Name = "rawDataAccessIsTrueToolStripMenuItem";
      resources.ApplyResources(this.rawDataAccessIsTrueToolStripMenuItem, "rawDataAccessIsTrueToolStripMenuItem");
      this.rawDataAccessIsTrueToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // rawDataAccessIsFalseToolStripMenuItem
      // 
      this.rawDataAccessIsFalseToolStripMenuItem.Name = "rawDataAccessIsFalseToolStripMenuItem";
      resources.ApplyResources(this.rawDataAccessIsFalseToolStripMenuItem, "rawDataAccessIsFalseToolStripMenuItem");
      this.rawDataAccessIsFalseToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // toolStripSeparator12
      // 
      this.toolStripSeparator12.Name = "toolStripSeparator12";
      resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
      // 
      // payloadLengthManipulableIsTrueToolStripMenuItem
      // 
      this.payloadLengthManipulableIsTrueToolStripMenuItem.Name = "payloadLengthManipulableIsTrueToolStripMenuItem";
      resources.ApplyResources(this.payloadLengthManipulableIsTrueToolStripMenuItem, "payloadLengthManipulableIsTrueToolStripMenuItem");
      this.payloadLengthManipulableIsTrueToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // payloadLengthManipulableIsFalseToolStripMenuItem
      // 
      this.payloadLengthManipulableIsFalseToolStripMenuItem.Name = "payloadLengthManipulableIsFalseToolStripMenuItem";
      resources.ApplyResources(this.payloadLengthManipulableIsFalseToolStripMenuItem, "payloadLengthManipulableIsFalseToolStripMenuItem");
      this.payloadLengthManipulableIsFalseToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // toolStripSeparator13
      // 
      this.toolStripSeparator13.Name = "toolStripSeparator13";
      resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
      // 
      // payloadLengthReadableIsTrueToolStripMenuItem
      // 
      this.payloadLengthReadableIsTrueToolStripMenuItem.Name = "payloadLengthReadableIsTrueToolStripMenuItem";
      resources.ApplyResources(this.payloadLengthReadableIsTrueToolStripMenuItem, "payloadLengthReadableIsTrueToolStripMenuItem");
      this.payloadLengthReadableIsTrueToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // payloadLengthReadableIsFalseToolStripMenuItem
      // 
      this.payloadLengthReadableIsFalseToolStripMenuItem.Name = "payloadLengthReadableIsFalseToolStripMenuItem";
      resources.ApplyResources(this.payloadLengthReadableIsFalseToolStripMenuItem, "payloadLengthReadableIsFalseToolStripMenuItem");
      this.payloadLengthReadableIsFalseToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // toolStripSeparator14
      // 
      this.toolStripSeparator14.Name = "toolStripSeparator14";
      resources.ApplyResources(this.toolStripSeparator14, "toolStripSeparator14");
      // 
      // generatePayloadLengthPortIsTrueToolStripMenuItem
      // 
      this.generatePayloadLengthPortIsTrueToolStripMenuItem.Name = "generatePayloadLengthPortIsTrueToolStripMenuItem";
      resources.ApplyResources(this.generatePayloadLengthPortIsTrueToolStripMenuItem, "generatePayloadLengthPortIsTrueToolStripMenuItem");
      this.generatePayloadLengthPortIsTrueToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // generatePayloadLengthPortIsFalseToolStripMenuItem
      // 
      this.generatePayloadLengthPortIsFalseToolStripMenuItem.Name = "generatePayloadLengthPortIsFalseToolStripMenuItem";
      resources.ApplyResources(this.generatePayloadLengthPortIsFalseToolStripMenuItem, "generatePayloadLengthPortIsFalseToolStripMenuItem");
      this.generatePayloadLengthPortIsFalseToolStripMenuItem.Click +=
        new System.EventHandler(this.configMenuItem_Click);
      // 
      // toolStripButton1
      // 
      this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
      this.toolStripButton1.Name = "toolStripButton1";
      this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // RemoveToolStripButton
      // 
      this.RemoveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.RemoveToolStripButton, "RemoveToolStripButton");
      this.RemoveToolStripButton.Name = "RemoveToolStripButton";
      this.RemoveToolStripButton.Click += new System.EventHandler(this.RemoveToolStripButton_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // AlphabeticSortingToolStripButton
      // 
      this.AlphabeticSortingToolStripButton.Checked = true;
      this.AlphabeticSortingToolStripButton.CheckOnClick = true;
      this.AlphabeticSortingToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
      this.AlphabeticSortingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.AlphabeticSortingToolStripButton, "AlphabeticSortingToolStripButton");
      this.AlphabeticSortingToolStripButton.Name = "AlphabeticSortingToolStripButton";
      // 
      // DirectionSortingToolStripButton
      // 
      this.DirectionSortingToolStripButton.CheckOnClick = true;
      this.DirectionSortingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.DirectionSortingToolStripButton, "DirectionSortingToolStripButton");
      this.DirectionSortingToolStripButton.Name = "DirectionSortingToolStripButton";
      // 
      // TypeSortingToolStripButton
      // 
      this.TypeSortingToolStripButton.CheckOnClick = true;
      this.TypeSortingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.TypeSortingToolStripButton, "TypeSortingToolStripButton");
      this.TypeSortingToolStripButton.Name = "TypeSortingToolStripButton";
      // 
      // shortNameFilterDialog1
      // 
      this.shortNameFilterDialog1.IsActive = false;
      // 
      // ConfigurationViewWindow
      // 
      resources.ApplyResources(this, "$this");
      this.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.Controls.Add(this.multiSelectionTreeView);
      this.Controls.Add(this.ToolStrip);
      this.Name = "ConfigurationViewWindow";
      this.Controls.SetChildIndex(this.ToolStrip, 0);
      this.Controls.SetChildIndex(this.multiSelectionTreeView, 0);
      this.ToolStrip.ResumeLayout(false);
      this.ToolStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  } // end class
} // end namespace
