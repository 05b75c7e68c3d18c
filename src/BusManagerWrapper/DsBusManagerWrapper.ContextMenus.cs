/*
 * Builds the right-click context menus and the icon list for the bus manager tree, and switches
 * menu entries on and off each time a menu opens. InitImageList fills the tree's image list in
 * TreeIcons order. InitContextMenu creates one ContextMenuStrip per node kind, fills each from an
 * item array, and attaches the Click and Opening handlers. The Opening handlers read the selected
 * tree node and its filter, replay and application state, then set Enabled on entries addressed by
 * fixed position or by item Name, so reordering an array means changing those handlers too. The
 * gateway handlers open, activate and close layouts through m_LayoutManager, and the focus
 * handlers recolour the selection and hide the menu.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using Microsoft.Win32;


using tornetec.dscan.busmonitor.GlobalCANReplaySettings;
using tornetec.dscan.busmonitor.GlobalCANSettings;
using tornetec.dscan.busmonitor.GlobalCANTransmitSettings;

using torneTec.CANMMGUI.NativeMethods;
using dSPACE.CANMMGUI.DSElements;
using torneTec.CANMMGUI.GUIElements;
using torneTec.CANMMGUI.ResourceEditor;
using torneTec.CANMMGUI.Dialogs;
using torneTec.CANMMGUI.ChangesManager;
using torneTec.CANMMGUI.BusMonitorTX;
using torneTec.CANMMGUI.BusMonitorRX;
using torneTec.CANMMGUI.BusMonitoring;
using torneTec.CANMMGUI.Exporter;
using torneTec.CANMMGUI.DiagnosticServices;
using torneTec.CANMMGUI.Controls;


using CANMMMonitorDAQ_dotNET;
using STrace;
using BusManagerDynamicalPart;
using BusMonitorViewHelper;
using DBCHandlerServerAssembly;
using ProcessTransactionComponents;
using CANMMCommonDataStructure;
using DSServiceInfo;
using torneTec.CANMMGUI.DSGatewayElements;
using CanReplay;
using torneTec.CANMMGUI.LayoutDesigner;


namespace BusManagerWrapper
{
    #region DsBusManagerWrapper

    public partial class DsBusManagerWrapper : IBusManagerWrapper, IDisposable, ICanReplayStatus, IDynamicCanMessage
    {
        #region Context Menu Status Event Handlers

        /// <summary>
        /// Sets the global Activate-all, Deactivate-all and Delete-all filter entries of the root
        /// menu, which sit at positions 3 to 5 of arrCANMMRTIMenuItems. Their state depends on how
        /// many filter nodes of the selected node carry the active or inactive filter icon.
        /// </summary>
        private void m_mnuCANMMRTI_Opening(object sender, CancelEventArgs e)
        {
            // A node must be selected, because its Text is read without a null check.
            TreeNode nodCurrentNode = m_TreeControl.SelectedNode;
            // The filter count is looked up with the trimmed node text, while the dictionary below
            // is keyed by the text as it stands.
            if (m_BusMonitorHelper.m_FilterSettingsDataHandler.GetFilterCountForController(nodCurrentNode.Text.Trim()) == 0)
            {
                // With no filters all three entries are switched off and the handler stops, so the
                // count loop below never runs on an empty filter set.
                m_mnuCANMMRTI.Items[3].Enabled = m_mnuCANMMRTI.Items[4].Enabled = m_mnuCANMMRTI.Items[5].Enabled = false;
                return;
            }
            
            // If the node has no entry in the dictionary, the three entries keep whatever state
            // the previous opening left them in.
            if (m_dictControllerVslistFilterNodes.ContainsKey(nodCurrentNode.Text))
            {
                int iActiveCount = 0;
                int iInActiveCount = 0;
                List<TreeNode> lstFilterNodes = null;
                lstFilterNodes = m_dictControllerVslistFilterNodes[nodCurrentNode.Text];
                // Nodes showing the active filter icon count as active and nodes showing the plain
                // filter icon count as inactive. A node with any other icon counts as neither, so
                // both tests below can fail and both entries end up enabled.
                foreach (TreeNode node in lstFilterNodes)
                {
                    if (node.ImageIndex == (int)TreeIcons.MFE_ACTIVE)
                        iActiveCount++;
                    else if (node.ImageIndex == (int)TreeIcons.MFE)
                        iInActiveCount++;
                }
                // Example: three filter nodes, all active, gives iActiveCount 3, which equals the
                // list count, so Activate-all is off and Deactivate-all is on. One active and two
                // inactive match neither count, so both are on.
                if (iActiveCount == m_dictControllerVslistFilterNodes[nodCurrentNode.Text].Count)
                {
                    m_mnuCANMMRTI.Items[3].Enabled = false;
                    m_mnuCANMMRTI.Items[4].Enabled = true;
                }
                else if (iInActiveCount == m_dictControllerVslistFilterNodes[nodCurrentNode.Text].Count)
                {
                    m_mnuCANMMRTI.Items[3].Enabled = true;
                    m_mnuCANMMRTI.Items[4].Enabled = false;
                }
                else
                {
                    m_mnuCANMMRTI.Items[3].Enabled = true;
                    m_mnuCANMMRTI.Items[4].Enabled = true;
                }
                // Delete-all is available whenever the node has at least one filter in its
                // dictionary list, whatever their states.
                m_mnuCANMMRTI.Items[5].Enabled = true;
            }
        }

        /// <summary>
        /// Indices 0 to 2 are the Activate-all, Deactivate-all and Delete-all filter entries, and
        /// indices 3 and 4 are the unfiltered CAN monitor and unfiltered CAN replay entries, as
        /// ordered in arrCntrlMenuItems. Reordering that array requires changing these indices.
        /// </summary>
        protected void m_mnuController_Opening(object sender, CancelEventArgs e)
        {
            // A node must be selected. Its Text is used both trimmed, for the filter count, and
            // untrimmed, for the view-filter checks, the dictionary lookup and the replay query.
            TreeNode nodCurrentNode = m_TreeControl.SelectedNode;
            
            // Runs on every opening before any enabling logic, whether or not the controller has
            // filters.
            ShowVFContextMenuChecks(nodCurrentNode.Text);

            // With no filters the Activate-all, Deactivate-all and Delete-all entries are all off.
            // The counting branch is skipped, and the replay and database checks below still run.
            if (m_BusMonitorHelper.m_FilterSettingsDataHandler.GetFilterCountForController(m_TreeControl.SelectedNode.Text.Trim()) == 0)
            {
                m_mnuController.Items[0].Enabled = m_mnuController.Items[1].Enabled = m_mnuController.Items[2].Enabled = false;
            }            
            else if (m_dictControllerVslistFilterNodes.ContainsKey(nodCurrentNode.Text))
            {
                // Same counting rule as in the root menu: only the active and plain filter icons
                // are counted. Mixed or unknown icons leave both Activate-all and Deactivate-all
                // enabled.
                int iActiveCount = 0;
                int iInActiveCount = 0;
                List<TreeNode> lstFilterNodes = null;
                lstFilterNodes = m_dictControllerVslistFilterNodes[nodCurrentNode.Text];
                foreach (TreeNode node in lstFilterNodes)
                {
                    if (node.ImageIndex == (int)TreeIcons.MFE_ACTIVE)
                        iActiveCount++;
                    else if (node.ImageIndex == (int)TreeIcons.MFE)
                        iInActiveCount++;
                }
                if (iActiveCount == m_dictControllerVslistFilterNodes[nodCurrentNode.Text].Count)
                {
                    m_mnuController.Items[0].Enabled = false;
                    m_mnuController.Items[1].Enabled = true;
                }
                else if (iInActiveCount == m_dictControllerVslistFilterNodes[nodCurrentNode.Text].Count)
                {
                    m_mnuController.Items[0].Enabled = true;
                    m_mnuController.Items[1].Enabled = false;
                }
                else 
                {
                    m_mnuController.Items[0].Enabled = true;
                    m_mnuController.Items[1].Enabled = true;
                }
                // Delete-all is on once the controller has a filter list in the dictionary.
                m_mnuController.Items[2].Enabled = true;
            }
            // When the model does not support monitoring, the unfiltered monitor and replay
            // entries keep their previous Enabled state.
            if (ModelSupportsMonitoring)
            {
                // The unfiltered replay is identified by the controller name plus the unfiltered
                // filter ID converted to a string. While that replay runs, opening a new
                // unfiltered monitor or replay from this menu is blocked.
                if (CanReplay.ReplayManager.instance.IsRunning(nodCurrentNode.Text, Convert.ToString(DsBusManagerWrapperDefines.UnFilteredBMWFilterID)))
                {
                    m_mnuController.Items[3].Enabled = false;
                    m_mnuController.Items[4].Enabled = false;
                }
                else
                {
                    m_mnuController.Items[3].Enabled = true;
                    m_mnuController.Items[4].Enabled = true;
                }
            }
            // Only an item named tsAddDatabase gets its state from IsCntrlMenuItemEnabled. Every
            // other entry keeps the state set above.
            foreach (ToolStripItem item in arrCntrlMenuItems)
            {
                switch (item.Name)
                {
                    case "tsAddDatabase":
                        {
                            item.Enabled = IsCntrlMenuItemEnabled(item);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Positions 5 and 6 of the filter menu are the Activate and Deactivate entries. Position 2
        /// and position 4 are separators.
        /// </summary>
        protected void m_mnuFilterSettings_Opening(object sender, CancelEventArgs e)
        {
            TreeNode nodCurrentNode = m_TreeControl.SelectedNode;
            // Reads SelectedImageIndex rather than ImageIndex. A filter counts as active only when
            // its selected-state icon is the active filter icon, and any other icon is treated as
            // inactive.
            if (nodCurrentNode.SelectedImageIndex == (int)TreeIcons.MFE_ACTIVE)
            {
                m_mnuFilterSettings.Items[5].Enabled = false;//Activate
                m_mnuFilterSettings.Items[6].Enabled = true;//Deactivate
            }
            else
            {
                m_mnuFilterSettings.Items[5].Enabled = true;//Activate
                m_mnuFilterSettings.Items[6].Enabled = false;//Deactivate
            }         
        }
        
        /// <summary>
        /// Controls only the Activate entry at position 2 of the RTDB menu. The X status window
        /// entry at position 0 is never changed here.
        /// </summary>
        protected void m_mnuRTDB_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStrip mnuContext = (ContextMenuStrip)sender;
            TreeNode nodSelection = m_TreeControl.SelectedNode;
            // The RTDB node's parent must be a controller node whose Tag is a tagCTRL, and the
            // RTDB node's own Tag must be a tagMainBlock. Otherwise the casts throw.
            TreeNode nodController = nodSelection.Parent;
            tagCTRL tagController = (tagCTRL)nodController.Tag;
            tagMainBlock tagRTDB = (tagMainBlock)nodSelection.Tag;

            // Only allow activation if neither monitoring nor replay is running
            mnuContext.Items[2].Enabled = tagController.bOK && m_blnAppState && !tagRTDB.bIsActiveImage && !DsUtils.instance.IsMonitoringOrReplayStarted;
        }
        
        /// <summary>
        /// Every entry except the export entry gets its state from IsUDDBMenuItemEnable by name, so
        /// export keeps the state it was created with. The separator in the array is passed through
        /// as well.
        /// </summary>
        private void m_mnuUDDB_Opening(object sender, CancelEventArgs e)
        {
            foreach (ToolStripItem item in arrUDDBMenuItems)
            {
                if(!(item.Name.Equals("tsExportUDDB")))
                {
                    item.Enabled = IsUDDBMenuItemEnable(item);
                }
            }
        }
        #endregion

        #region Member Functions

        /// <summary>
        /// This method is to be used to create all images for the tree control.
        /// The order must be the same as in the TreeIcons enumeration, otherwise
        /// the assignment of the images to the various nodes does not work as
        /// expected.
        /// </summary>
        private void InitImageList()
        {
            // Each call creates a new list, so any images added earlier are not carried over.
            m_imglstTree = new ImageList();

            // 32-bit colour depth keeps the alpha channel of the resource icons.
            m_imglstTree.ColorDepth = ColorDepth.Depth32Bit;

            //3.1.0 Image Size should be defined before adding items to imgaelist. Because other wise the Image list count increases
            //due to image size conversion. This leads to unexpected bugs.
            m_imglstTree.ImageSize = GUIResource.RootNode.Size;
            m_imglstTree.TransparentColor = Color.Transparent;

            // Each Add appends at the next index, so the position of a call is the icon index that
            // nodes refer to through TreeIcons.
            m_imglstTree.Images.Add(GUIResource.RootNode);
            m_imglstTree.Images.Add(GUIResource.Controller);
            m_imglstTree.Images.Add(GUIResource.ActivatedRTDB);
            m_imglstTree.Images.Add(GUIResource.DisabledRTDB);
            m_imglstTree.Images.Add(GUIResource.ActivatedUDDB);
            m_imglstTree.Images.Add(GUIResource.RXMessage);
            m_imglstTree.Images.Add(GUIResource.TXMessage);
            m_imglstTree.Images.Add(GUIResource.RXTXMessage);
            m_imglstTree.Images.Add(GUIResource.ConfiguredRXTXMessage);
            m_imglstTree.Images.Add(GUIResource.LoadedRXTXMessage);
            m_imglstTree.Images.Add(GUIResource.ConfiguredTXMessage);
            m_imglstTree.Images.Add(GUIResource.LoadedTXMessage);
            m_imglstTree.Images.Add(GUIResource.Message);
            m_imglstTree.Images.Add(GUIResource.MessageModeCount);
            m_imglstTree.Images.Add(GUIResource.MessageModSig00);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig1);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig2);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig3);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig4);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig5);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig6);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig7);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig8);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig9);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig0X);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig10);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig11);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig12);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig13);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig14);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig15);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig16);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig17);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig18);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig19);
            m_imglstTree.Images.Add(GUIResource.MessageModeSig20);
            m_imglstTree.Images.Add(GUIResource.MessageSig);
            // The plain and active monitor-filter images are read back through TreeIcons.MFE and
            // TreeIcons.MFE_ACTIVE by the Opening handlers. Inserting an image before them shifts
            // those indexes and breaks the active and inactive filter counting.
            m_imglstTree.Images.Add(GUIResource.MonitorFilter);
            m_imglstTree.Images.Add(GUIResource.MonitorFilter_Active);            
            m_imglstTree.Images.Add(GUIResource.NotActivatedUDDB);
            //3.1.0.3
            m_imglstTree.Images.Add(GUIResource.OperationalGateway);
            m_imglstTree.Images.Add(GUIResource.NonOperationalGateway);
        }

        /// <summary>
        /// Creates every context menu and wires its handlers, and it subscribes to m_TreeControl
        /// focus events, so the tree control must exist before this runs. The global filter entries
        /// and the controller filter entries are separate item instances with the same captions,
        /// because a WinForms ToolStripItem belongs to only one ToolStrip at a time. Adding one
        /// item to a second menu would take it out of the first.
        /// </summary>
        private void InitContextMenu()
        {
            //Context menu Status for CANMMRTI-Node
            toolStripGlobalActivateAllFilters = new ToolStripMenuItem(GUIResource.STR_FS_ActivateAllFilters);
            toolStripGlobalDeactivateAllFilters = new ToolStripMenuItem(GUIResource.STR_FS_DeactivateAllFilters);
            toolStripGlobalDeleteAllFilters = new ToolStripMenuItem(GUIResource.STR_FS_DeleteAllFilters);

            //Context menu Status for Filter-Node
            toolStripFSActivateAllFilters = new ToolStripMenuItem(GUIResource.STR_FS_ActivateAllFilters);
            toolStripFSDeactivateAllFilters = new ToolStripMenuItem(GUIResource.STR_FS_DeactivateAllFilters);
            toolStripFSDeleteAllFilters = new ToolStripMenuItem(GUIResource.STR_FS_DeleteAllFilters);

            //Context menu Status for CTRL-Node
            toolStripBMWOpenUnfilteredCANMonitor = new ToolStripMenuItem(GUIResource.STR_BMW_OpenUnfilteredCANMonitor);
            toolStripFSCreateCANMonitorFilter = new ToolStripMenuItem(GUIResource.STR_FS_CreateCANMonitorFilter);

            toolStripOpenUnfilteredCANReplay = new ToolStripMenuItem(GUIResource.STR_OpenUnfilteredCANReplay);
            toolStripStartUnfilteredCANReplay = new ToolStripMenuItem(GUIResource.STR_StartUnfilteredCANReplay);

            //m_Context menu Status for CANMMRTI-Node
            m_mnuCANMMRTI = new ContextMenuStrip();

            //m_mnuController being tagged to "Controller" node
            m_mnuController = new ContextMenuStrip();
                        
            m_mnuRTDB = new ContextMenuStrip();
            m_mnuUDDB = new ContextMenuStrip();
            m_mnuMessage = new ContextMenuStrip();
            m_mnuMultipleMessages = new ContextMenuStrip();
            m_mnuSignal = new ContextMenuStrip();
            m_mnuFilterSettings = new ContextMenuStrip();
            m_mnuGatewayFilter = new ContextMenuStrip();
            m_mnuGatewayNode = new ContextMenuStrip();
                                               
            ToolStripMenuItem tsmiProperties = new ToolStripMenuItem(GUIResource.STR_Properties);
                       
            toolStripConfigureBMSettings = new ToolStripMenuItem(GUIResource.STR_GLOBALCAN_ConfigureCANMonitoringSettings);

            tsConfigureLayoutNames = new ToolStripMenuItem(GUIResource.STR_CONFIGURE_LAYOUTNAMES);
            
            
            tsGlobalUnfilteredMonitoring = new ToolStripMenuItem(GUIResource.STR_Global_Unfiltered_Monitoring);
            tsCreateGlobalMonitorFilter = new ToolStripMenuItem(GUIResource.STR_Global_Filter);


            // Positions 3 to 5 of this array are read by m_mnuCANMMRTI_Opening as Activate-all,
            // Deactivate-all and Delete-all. The separators at 1 and 8 take up positions too.
            arrCANMMRTIMenuItems = new ToolStripItem[]
                    {
                        this.tsConfigureLayoutNames,
                        new ToolStripSeparator(),
                        this.toolStripConfigureBMSettings,
                        this.toolStripGlobalActivateAllFilters,
                        this.toolStripGlobalDeactivateAllFilters,
                        this.toolStripGlobalDeleteAllFilters,
                        this.tsGlobalUnfilteredMonitoring,
                        this.tsCreateGlobalMonitorFilter,
                        new ToolStripSeparator(),
                        tsmiProperties
                    };
            
            // The Opening handler is attached after the items are added, and it indexes into the
            // items added here.
            this.m_mnuCANMMRTI.Items.AddRange(arrCANMMRTIMenuItems);
            this.m_mnuCANMMRTI.Opening += new CancelEventHandler(this.m_mnuCANMMRTI_Opening);
            toolStripConfigureBMSettings.Click += new EventHandler(this.toolStripConfigureBMSettings_Click);
            
            tsConfigureLayoutNames.Click += new EventHandler(this.tsConfigureLayoutNames_Click);
            
            tsmiProperties.Click += new EventHandler(this.OnProperties_Click);
            tsGlobalUnfilteredMonitoring.Click += new EventHandler(tsGlobalUnfilteredMonitoring_Click);
            tsCreateGlobalMonitorFilter.Click += new EventHandler(tsCreateGlobalMonitorFilter_Click);
            toolStripGlobalActivateAllFilters.Click += new EventHandler(toolStripGlobalActivateAllFilters_Click);
            toolStripGlobalDeactivateAllFilters.Click += new EventHandler(toolStripGlobalDeactivateAllFilters_Click);
            toolStripGlobalDeleteAllFilters.Click += new EventHandler(toolStripGlobalDeleteAllFilters_Click);



            // CtrlNode ContextMenu
            ToolStripMenuItem tsmiCntrlAddDatabase = new ToolStripMenuItem(GUIResource.STR_CTRL_AddDatabase, null, null, "tsAddDatabase");            
            ToolStripMenuItem tsmiCntrlXStatusWindow = new ToolStripMenuItem(GUIResource.STR_CTRL_XStatusWindow);            
            toolStripVFShowAllMessages = new ToolStripMenuItem(GUIResource.STR_VF_ShowAllMessages);
            toolStripVFShowOnlyTXMessages = new ToolStripMenuItem(GUIResource.STR_VF_ShowOnlyTXMessages);
            toolStripVFShowOnlyRXMessages = new ToolStripMenuItem(GUIResource.STR_VF_ShowOnlyRXMessages);

            // Positions 0 to 4 are read by m_mnuController_Opening.
            arrCntrlMenuItems = new ToolStripItem[]
                    {
                        toolStripFSActivateAllFilters,
                        toolStripFSDeactivateAllFilters,
                        toolStripFSDeleteAllFilters,
                        toolStripBMWOpenUnfilteredCANMonitor,
                        toolStripOpenUnfilteredCANReplay,
                        toolStripFSCreateCANMonitorFilter,
                        new ToolStripSeparator(),
                        toolStripVFShowAllMessages,
                        toolStripVFShowOnlyTXMessages, 
                        toolStripVFShowOnlyRXMessages                        
                    };
            this.m_mnuController.Items.AddRange(arrCntrlMenuItems);
            this.m_mnuController.Opening += new CancelEventHandler(this.m_mnuController_Opening);

            // This item is placed in the RTDB menu below, at position 0, not in the controller
            // menu.
            tsmiCntrlXStatusWindow.Click += new EventHandler(this.CTRLTXStatusWindow_Click);

            //VF Context Menu handlers
            toolStripVFShowAllMessages.Click += new EventHandler(toolStripVFShowAllMessages_Click);
            toolStripVFShowOnlyTXMessages.Click += new EventHandler(toolStripVFShowOnlyTXMessages_Click);
            toolStripVFShowOnlyRXMessages.Click += new EventHandler(toolStripVFShowOnlyRXMessages_Click);

            // RTDB-Node ContextMenu
            ToolStripMenuItem tsmiRTDBActivate = new ToolStripMenuItem(GUIResource.STR_DB_Activate);                        
            ToolStripMenuItem tsmiRTDBExport = new ToolStripMenuItem(GUIResource.STR_DB_Export);
            ToolStripMenuItem tsmiRTDBAddMessage = new ToolStripMenuItem(GUIResource.STR_DB_AddMessage);

            // Order here fixes the positions used by m_mnuRTDB_Opening: X status window at 0,
            // separator at 1, Activate at 2.
            this.m_mnuRTDB.Items.AddRange(new ToolStripItem[] { tsmiCntrlXStatusWindow, new ToolStripSeparator(), tsmiRTDBActivate});
            this.m_mnuRTDB.Opening += new CancelEventHandler(this.m_mnuRTDB_Opening);

            tsmiRTDBActivate.Click += new EventHandler(this.RTDBActivate_Click);            
            tsmiRTDBExport.Click += new EventHandler(this.RTDBExport_Click);
            tsmiRTDBAddMessage.Click += new EventHandler(this.RTDBAddMessage_Click);

            // UDDB-Node Cotextmenu
            ToolStripMenuItem tsmiUDDBActivate = new ToolStripMenuItem(GUIResource.STR_DB_Activate,null,null,"tsActivateUDDB");
            ToolStripMenuItem tsmiUDDBDeactivate = new ToolStripMenuItem(GUIResource.STR_DB_Deactivate, null, null, "tsDeactivateUDDB"); 
            ToolStripMenuItem tsmiUDDBExport = new ToolStripMenuItem(GUIResource.STR_DB_Export,null,null,"tsExportUDDB");
            ToolStripMenuItem tsmiUDDBAddMessage = new ToolStripMenuItem(GUIResource.STR_DB_AddMessage,null,null,"tsAddUDDBMessage");
            ToolStripMenuItem tsmiUDDBDelete = new ToolStripMenuItem(GUIResource.STR_DB_Delete,null,null,"tsDeleteUDDB");

            // The Names given to these items are what m_mnuUDDB_Opening and IsUDDBMenuItemEnable
            // work from. The export entry, named tsExportUDDB, is excluded from that update.
            arrUDDBMenuItems = new ToolStripItem[]
                    {
                        tsmiUDDBActivate,
                        tsmiUDDBDeactivate,
                        tsmiUDDBExport,
                        tsmiUDDBDelete,
                        new ToolStripSeparator(),
                        tsmiUDDBAddMessage
                    };

            this.m_mnuUDDB.Items.AddRange(arrUDDBMenuItems);

            tsmiUDDBActivate.Click += new EventHandler(this.UDDBActivate_Click);
            tsmiUDDBDeactivate.Click += new EventHandler(this.UDDBDeactivate_Click);
            this.m_mnuUDDB.Opening += new CancelEventHandler(this.m_mnuUDDB_Opening);
            tsmiUDDBExport.Click += new EventHandler(this.UDDBExport_Click);
            tsmiUDDBDelete.Click += new EventHandler(this.UDDBDelete_Click);
            tsmiUDDBAddMessage.Click += new EventHandler(this.UDDBAddMessage_Click);

            // Multiple-Message-Nodes (Node for all txmessages, Nodes for rx, txrx messages)
            ToolStripMenuItem tsmiMsgOpenSelectedTXView = new ToolStripMenuItem(GUIResource.STR_MSG_OpenSelectedTXView);
            ToolStripMenuItem tsmiMsgCloseSelectedTXView = new ToolStripMenuItem(GUIResource.STR_MSG_CloseSelectedTXView);
            ToolStripMenuItem tsmiMsgOpenSelecterRXView = new ToolStripMenuItem(GUIResource.STR_MSG_OpenSelectedRXView);
            ToolStripMenuItem tsmiMsgCloseSelectedRXView = new ToolStripMenuItem(GUIResource.STR_MSG_CloseSelectedRXView);


            tsmiMsgOpenSelectedTXView.Click += new EventHandler(this.MSGOpenAllTXView_Click);
            tsmiMsgCloseSelectedTXView.Click += new EventHandler(this.MSGCloseAllTXView_Click);
            tsmiMsgOpenSelecterRXView.Click += new EventHandler(this.MSGOpenAllRXView_Click);
            tsmiMsgCloseSelectedRXView.Click += new EventHandler(this.MSGCloseAllRXView_Click);

            tsmiCntrlAddDatabase.Click += new EventHandler(this.CTRLAddDatabase_Click);

            //Context menu Status for Filter-Node
            toolStripFSActivateAllFilters.Click += new EventHandler(toolStripFSActivateAllFilters_Click);
            toolStripFSDeactivateAllFilters.Click += new EventHandler(toolStripFSDeactivateAllFilters_Click);
            toolStripFSDeleteAllFilters.Click += new EventHandler(toolStripFSDeleteAllFilters_Click); 

            //Context menu Status for CTRL-Node
            toolStripBMWOpenUnfilteredCANMonitor.Click += new EventHandler(toolStripBMWOpenUnfilteredCANMonitor_Click);
            toolStripFSCreateCANMonitorFilter.Click += new EventHandler(toolStripFSCreateCANMonitorFilter_Click);

            toolStripOpenUnfilteredCANReplay.Click += new EventHandler(toolStripOpenUnfilteredCANReplay_Click);
            toolStripStartUnfilteredCANReplay.Click += new EventHandler(toolStripStartUnfilteredCANReplay_Click);


            #region Filter Settings Context Menu

            ToolStripMenuItem tsmiFSEditFilterSetting = new ToolStripMenuItem(GUIResource.STR_FS_EditFilterSetting);
            ToolStripMenuItem tsmiFSDeleteFilterSetting = new ToolStripMenuItem(GUIResource.STR_FS_DeleteFilterSetting);

            ToolStripMenuItem tsmiFSOpenFilteredCANMonitor = new ToolStripMenuItem(GUIResource.STR_BMW_OpenFilteredCANMonitor);

            ToolStripMenuItem tsmiFSActivateFilter = new ToolStripMenuItem(GUIResource.STR_FS_ActivateFilter);
            ToolStripMenuItem tsmiFSDeactivateFilter = new ToolStripMenuItem(GUIResource.STR_FS_DeactivateFilter);

            // Positions 5 and 6 are read by m_mnuFilterSettings_Opening as Activate and
            // Deactivate. Moving or removing a separator shifts them.
            this.m_mnuFilterSettings.Items.AddRange(new ToolStripItem[] {
                                                            tsmiFSEditFilterSetting, 
                                                            tsmiFSDeleteFilterSetting,  
                                                            new ToolStripSeparator(), 
                                                            tsmiFSOpenFilteredCANMonitor,
                                                            new ToolStripSeparator(), 
                                                            tsmiFSActivateFilter, 
                                                            tsmiFSDeactivateFilter
                                                });

            this.m_mnuFilterSettings.Opening += new CancelEventHandler(this.m_mnuFilterSettings_Opening);

            tsmiFSEditFilterSetting.Click += new EventHandler(this.toolStripFSEditFilterSetting_Click);
            tsmiFSDeleteFilterSetting.Click += new EventHandler(this.toolStripFSDeleteFilterSetting_Click);

            tsmiFSOpenFilteredCANMonitor.Click += new EventHandler(this.toolStripFSOpenFilteredCANMonitor_Click);

            tsmiFSActivateFilter.Click += new EventHandler(this.toolStripFSActivateFilter_Click);
            tsmiFSDeactivateFilter.Click += new EventHandler(this.toolStripFSDeactivateFilter_Click);
            #endregion

            // Message-Node ContextMenu
            ToolStripMenuItem tsmiMsgOpenRXView = new ToolStripMenuItem(GUIResource.STR_MSG_OpenRXView);
            ToolStripMenuItem tsmiMsgCloseRXView = new ToolStripMenuItem(GUIResource.STR_MSG_CloseRXView);
            ToolStripMenuItem tsmiMsgConfigureTXMessage = new ToolStripMenuItem(GUIResource.STR_MSG_ConfigureTXMessage,null,null, "tsConfigureTXMessage");
            ToolStripMenuItem tsmiMsgLoadTXMessage = new ToolStripMenuItem(GUIResource.STR_UnloadTXMessage,null,null, "tsUnloadTXMessage");
            ToolStripMenuItem tsmiMsgOpenTXView = new ToolStripMenuItem(GUIResource.STR_MSG_OpenTXView);
            ToolStripMenuItem tsmiMsgCloseTXView = new ToolStripMenuItem(GUIResource.STR_MSG_CloseTXView);
            ToolStripMenuItem tsmiMsgEditMessageLayout = new ToolStripMenuItem(GUIResource.STR_MSG_EditMessageLayout, null, null, "tsEditMessageLayout");
            ToolStripMenuItem tsmiMsgDeleteMessage = new ToolStripMenuItem(GUIResource.STR_MSG_DeleteMessage, null, null, "tsDeleteMessage");
            ToolStripMenuItem tsmiMsgLoadMessageForTX = new ToolStripMenuItem(GUIResource.STR_MSG_LoadTXMessage, null, null, "tsLoadTXMessage");
            ToolStripMenuItem tsmiMsgProperties = new ToolStripMenuItem(GUIResource.STR_Properties);
                                    
            // Content of the single-message menu: open and close of the RX view, a separator, open
            // and close of the TX view, a separator, then Properties.
            arrMessageMenuItems = new ToolStripItem[]
                    {
                        tsmiMsgOpenRXView,
                        tsmiMsgCloseRXView,
                        new ToolStripSeparator(),
                        tsmiMsgOpenTXView,
                        tsmiMsgCloseTXView,
                        new ToolStripSeparator(),
                        tsmiMsgProperties
                    };
            m_mnuMessage.Items.AddRange(arrMessageMenuItems);
            
            // The menu for nodes that group several messages lists the RX entries first and the TX
            // entries after a separator. Its items act on the selected group rather than on one
            // message.
            this.m_mnuMultipleMessages.Items.AddRange(new ToolStripItem[] { tsmiMsgOpenSelecterRXView, tsmiMsgCloseSelectedRXView, new ToolStripSeparator(), tsmiMsgOpenSelectedTXView, tsmiMsgCloseSelectedTXView });

            this.m_mnuMessage.Opening += new CancelEventHandler(this.m_mnuMessage_Opening);
            this.m_mnuMultipleMessages.Opening += new CancelEventHandler(this.m_mnuMultipleMessages_Opening);

            tsmiMsgOpenRXView.Click += new EventHandler(this.MSGOpenRXView_Click);
            tsmiMsgCloseRXView.Click += new EventHandler(this.MSGCloseRXView_Click);
            tsmiMsgConfigureTXMessage.Click += new EventHandler(MSGConfigureTXMessage_Click);
            tsmiMsgLoadTXMessage.Click += new EventHandler(MSGUnloadTXMessage_Click);
            tsmiMsgLoadMessageForTX.Click += new EventHandler(MSGLoadTXMessage_Click);
            tsmiMsgOpenTXView.Click += new EventHandler(this.MSGOpenTXView_Click);
            tsmiMsgCloseTXView.Click += new EventHandler(this.MSGCloseTXView_Click);
            // Properties on a message node shares OnProperties_Click with the root node's
            // Properties entry.
            tsmiMsgProperties.Click += new EventHandler(this.OnProperties_Click);
            tsmiMsgDeleteMessage.Click += new EventHandler(MSGDeleteMessage_Click);
            tsmiMsgEditMessageLayout.Click += new EventHandler(MSGEditMessageLayout_Click);

            #region Create Gateway-Node ContextMenu
            ToolStripMenuItem tsmiGatewayCreateLayout = new ToolStripMenuItem(GUIResource.STR_GATEWAY_OpenLayout, null, null, "tsCreateGatewayLayout");
            ToolStripMenuItem tsmiGatewayCloseLayout = new ToolStripMenuItem(GUIResource.STR_GATEWAY_CloseLayout, null, null, "tsCloseGatewayLayout");
            // m_mnuGatewayNode_Opening matches these items by Name. tsCreateGatewayLayout is left
            // enabled, and tsCloseGatewayLayout depends on whether a layout is open.
            arrGatewayNodeMenuItems = new ToolStripItem[]
                                   {
                                        tsmiGatewayCreateLayout,
                                        tsmiGatewayCloseLayout
                                   };
            m_mnuGatewayNode.Items.AddRange(arrGatewayNodeMenuItems);
            tsmiGatewayCreateLayout.Click += new EventHandler(GatewayCreateLayout_Click);
            tsmiGatewayCloseLayout.Click += new EventHandler(GatewayCloseLayout_Click);
            m_mnuGatewayNode.Opening += new CancelEventHandler(m_mnuGatewayNode_Opening);
            #endregion //Create Node ContextMenu

            #region Create Gateway-Filter-Node ContextMenu
            ToolStripMenuItem tsmiCreateLayout = new ToolStripMenuItem("Create Layout");
            ToolStripMenuItem tsmiCloseLayout = new ToolStripMenuItem("Close Layout");
            this.m_mnuGatewayFilter.Items.AddRange(new ToolStripItem[] {tsmiCreateLayout,tsmiCloseLayout});
            tsmiCreateLayout.Click += new EventHandler(this.CreateLayout_Click);
            tsmiCloseLayout.Click += new EventHandler(this.CloseLayout_Click);
            #endregion

            #region Signal-Node ContextMenu
            ToolStripMenuItem tsmiSignalProperties = new ToolStripMenuItem(GUIResource.STR_Properties);

            this.m_mnuSignal.Items.AddRange(new ToolStripItem[] { });
            this.m_mnuSignal.Opening += new CancelEventHandler(this.m_mnuSignal_Opening);

            tsmiSignalProperties.Click += new EventHandler(this.OnProperties_Click);
            #endregion

            // Tree control focus events
            this.m_TreeControl.LostFocus += new EventHandler(this.m_TreeControl_LostFocus);
            this.m_TreeControl.GotFocus += new EventHandler(this.m_TreeControl_GotFocus);
        }
        #endregion

        /***********************************Gateway************************************/
        #region Gateway_CloseLayout

        private void m_mnuGatewayNode_Opening(object sender, CancelEventArgs e)
        {
            // Skips the create entry, so opening a layout stays possible even when one is already
            // open. GatewayCreateLayout_Click then activates the open layout instead.
            foreach (ToolStripItem item in arrGatewayNodeMenuItems)
            {
                if (!(item.Name == "tsCreateGatewayLayout"))
                {
                    item.Enabled = IsGatewayMenuItemEnable(item);
                }
            }
        }


        /// <summary>
        /// Looks the item up by Name. Any name not handled by the switch yields false, which would
        /// disable that item.
        /// </summary>
        private bool IsGatewayMenuItemEnable(ToolStripItem item)
        {
            bool bIsEnable = false;
            string strName = item.Name;
            switch (strName)
            {
                case "tsCloseGatewayLayout":
                    {
                        bIsEnable = IsCloseGatewayLayoutEnabled();
                        break;
                    }
            }
            return bIsEnable;
        }


        /// <summary>
        /// Open layouts are looked up by the selected node's Name, not its Text.
        /// </summary>
        private bool IsCloseGatewayLayoutEnabled()
        {
            bool bIsEnable = false;
            TreeNode nodSelection = m_TreeControl.SelectedNode;

            if (m_LayoutManager.IsLayoutOpen(nodSelection.Name))
            {
                bIsEnable = true;
            }

            return bIsEnable;
        }


        private void CloseLayout_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Closes the layout by the gateway block name, removes the stored layout details for that
        /// name and version, and sets m_bModified.
        /// </summary>
        private void GatewayCloseLayout_Click(object sender, EventArgs e)
        {
            TreeNode nodSelection = m_TreeControl.SelectedNode;
            tagGatewayBlock tag = (tagGatewayBlock)nodSelection.Tag;
            m_LayoutManager.Close_Layout(tag.sName);
            RemoveGatewayBlockLayoutDetails(tag.sName, tag.sVersion);
            this.m_bModified = true;
        }

        /// <summary>
        /// Looks the gateway block up by the name and version stored in the node's tagGatewayBlock.
        /// </summary>
        private void GatewayCreateLayout_Click(object sender, EventArgs e)
        {
            TreeNode nodSelection = m_TreeControl.SelectedNode;
            tagGatewayBlock tag = (tagGatewayBlock)nodSelection.Tag;

            DSCANMMGatewayBlockSettings objDSCANMMGatewayBlockSettings = m_DocumentManager.GetCANMMGateWayBlock(tag.sName, tag.sVersion);

            // The cast to object makes the null test a plain reference comparison, bypassing any
            // overloaded equality operator on the settings type. An already open layout is only
            // brought to the front, and its details are not recorded a second time.
            if ((object)objDSCANMMGatewayBlockSettings != null && m_LayoutManager.IsLayoutOpen(objDSCANMMGatewayBlockSettings.m_sName))
            {
                m_LayoutManager.ActivateLayout(objDSCANMMGatewayBlockSettings.m_sName);
                return;
            }

            if ((object)objDSCANMMGatewayBlockSettings != null)
            {
                // Layout details are recorded and m_bModified is set only when creating the layout
                // reports success. A failed creation changes nothing.
                bool bRes = m_LayoutManager.Create_GateWayBlockLayout(objDSCANMMGatewayBlockSettings);
                if (bRes)
                {
                    AddGatewayBlockLayoutDetails(objDSCANMMGatewayBlockSettings.m_sName, objDSCANMMGatewayBlockSettings.m_sVersion);
                    this.m_bModified = true;
                }
            }
            else
            {
                // When no block matches the name and version, only a trace message is written and
                // no layout is created.
                DsUtils.SetStackTraceMessage("Open layout fail.Could not find respective GateWayBlock.");
            }
        }

        private void CreateLayout_Click(object sender, EventArgs e)
        {
        }

        #endregion
        /// <summary>
        /// On focus the selected nodes use the system highlight colours.
        /// </summary>
        private void m_TreeControl_GotFocus(object sender, EventArgs e)
        {
            SelectNodes(System.Drawing.SystemColors.Highlight, System.Drawing.SystemColors.HighlightText);
        }

        private void m_TreeControl_LostFocus(object sender, EventArgs e)
        {
            // On losing focus the selection switches to ControlLight with the tree's own text
            // colour, so it stays visible but dimmed. HideContextMenu then closes any menu still
            // shown.
            SelectNodes(System.Drawing.SystemColors.ControlLight, m_TreeControl.ForeColor);
            HideContextMenu();
        }

    }
    #endregion    
} // namespace BusManagerWrapper.
