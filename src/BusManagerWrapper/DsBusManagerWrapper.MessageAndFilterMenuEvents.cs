/*
 * Handles the context-menu actions of the bus manager tree: opening and closing per-message RX and
 * TX layouts, creating, editing, activating and deleting bus monitor filter settings, and editing
 * and collecting CAN replay settings. Each handler starts from m_TreeControl.SelectedNode (or
 * SelectedNodes) and walks its parents. For a message node, the parent's tagMainBlock tag supplies
 * the DB and main block names, and the grandparent's text is the controller name. A filter node's
 * Name holds its numeric filter ID, and that ID is the key used with
 * m_BusMonitorHelper.m_FilterSettingsDataHandler. The handlers keep the tree,
 * m_dictControllerVslistFilterNodes, the layout manager and the document manager in step, and set
 * m_bModified after they change anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;


using ErrorModuleSupporter;

using dSPACE.CANMMGUI.DSElements;
using dSPACE.CANMMGUI.UISupporter;
using dSPACE.CANMMGUI.DSDocumentManager;

using BusManagerDynamicalPart;
using CanReplay;

//Bus monitor helper class reference
using BusMonitorViewHelper;

namespace BusManagerWrapper
{
	/// <summary>
	/// This is the main wrapper implementation for the bus manager.
	/// </summary>
    public partial class DsBusManagerWrapper : IBusManagerWrapper, IDisposable, ICanReplayStatus, IDynamicCanMessage
	{

        #region ----- Private methods -----

        /// <summary>
        /// Paints every currently selected tree node with the given colours. It does nothing when
        /// the selection is null or empty.
        /// </summary>
        private void SelectNodes(Color backColor, Color foreColor)
        {
            if (m_TreeControl.SelectedNodes != null)
            {
                if (m_TreeControl.SelectedNodes.Count > 0)
                {
                    foreach (TreeNode node in m_TreeControl.SelectedNodes)
                    {
                        node.BackColor = backColor;
                        node.ForeColor = foreColor;
                    }
                }
            }
        }

        /// <summary>
        /// Hides all ten context menus the tree can show, so none of them stays visible once this
        /// is called.
        /// </summary>
        private void HideContextMenu()
        {
            this.m_mnuCANMMRTI.Hide();
            this.m_mnuController.Hide();
            this.m_mnuRTDB.Hide();
            this.m_mnuUDDB.Hide();
            this.m_mnuFilterSettings.Hide();

            this.m_mnuMessage.Hide();
            this.m_mnuMultipleMessages.Hide();
            this.m_mnuSignal.Hide();
            this.m_mnuGatewayFilter.Hide();
            this.m_mnuGatewayNode.Hide();
        }

        #region ---- Context Menu Events ----
        //Context menu for Multiple messages
        private void MSGCloseAllRXView_Click(Object sender, EventArgs e)
        {
            // Same as the other three "all views" handlers: it delegates to CloseLayouts or
            // OpenLayouts with the layout type, RX or TX, that matches the menu item.
            CloseLayouts(LayoutType.RXLayout);
        }
        //Context menu for Multiple messages
        private void MSGOpenAllRXView_Click(Object sender, EventArgs e)
        {
            OpenLayouts(LayoutType.RXLayout);
        }
        //Context menu for Multiple messages
        private void MSGCloseAllTXView_Click(Object sender, EventArgs e)
        {
            CloseLayouts(LayoutType.TXLayout);
        }
        //Context menu for Multiple messages
        private void MSGOpenAllTXView_Click(Object sender, EventArgs e)
        {
            OpenLayouts(LayoutType.TXLayout);
        }
        /// <summary>
        /// Builds the enabled state of the multiple-messages menu from the current selection. All
        /// four items start disabled, and any one selected message can enable an item, which then
        /// stays enabled for the rest of the loop.
        /// </summary>
        private void m_mnuMultipleMessages_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStrip iContextMenuStrip = (ContextMenuStrip)sender;
            //enable / disable certain menu items based on the node
            //RX control layouts
            iContextMenuStrip.Items[0].Enabled = false;//&Close all RX views
            // Items 0, 1, 3 and 4 are addressed by position, so these indices must match the order
            // of items in m_mnuMultipleMessages; item 2 is left untouched.
            iContextMenuStrip.Items[3].Enabled = false; //Close all TX views
            iContextMenuStrip.Items[1].Enabled = false; //Open all RX views
            iContextMenuStrip.Items[4].Enabled = false; ; // Open all TX views
            List<TreeNode> nodelist = new List<TreeNode>(m_TreeControl.SelectedNodes.Count);
            nodelist = m_TreeControl.SelectedNodes;

            TreeNode msgNode, ctrlNode;
            tagMSG msgStruct;
            DSRTIMessage iRTIMessage = null;
            string strDBName;
            string strMBName;
            bool bRetVal;
            string strLayoutName;
            DSRTICANMMMainBlock outRTIMainBlock;

            // Each selected node is expected to be a message node whose parent is a main block
            // node and whose grandparent is the controller node, as the casts below rely on.
            foreach (TreeNode node in nodelist)
            {
                //Retrieve the message block name and the controller node.
                msgNode = node.Parent;
                // The controller node's Text is used as the controller name in the document
                // lookups.
                ctrlNode = msgNode.Parent;

                //The msgStruct contains the direction information which we need to retrieve the information we need.
                msgStruct = (tagMSG)node.Tag;
                // Reset before each lookup so a message from an earlier iteration is not reused if
                // the lookup fails to set it.
                iRTIMessage = null;
                strDBName = ((tagMainBlock)msgNode.Tag).DBCName;
                strMBName = ((tagMainBlock)msgNode.Tag).MainBlockName;


                // The message is looked up by controller, DB, main block and message name. A
                // failed lookup ends the whole handler, so any selected messages after this one
                // are not examined.
                bRetVal = m_DocumentManager.GetRTIMessageByName(ctrlNode.Text, strDBName, strMBName, msgStruct.strMsgName, ref iRTIMessage);
                if (false == bRetVal)
                {
                    return;
                }
                // Copies the direction from the document into the node's message data, so the
                // direction stored on the tree follows the document.
                msgStruct.m_nMsgDirection = iRTIMessage.m_iDirection;
                outRTIMainBlock = m_DocumentManager.GetMainBlock(ctrlNode.Text, strDBName, strMBName);

                // Direction 1 or 3 means the message has an RX side; direction 3 also passes the
                // TX test below, so one message can enable both groups of items.
                if (iRTIMessage.m_iDirection == 1 || iRTIMessage.m_iDirection == 3)
                {

                    iContextMenuStrip.Items[0].Enabled = true;//&Close all RX views

                    // The layout name is rebuilt from the main block name, the message, the layout
                    // type and the trimmed controller name, rather than read from earlier stored
                    // state.
                    strLayoutName = GetLayoutName(outRTIMainBlock.m_sName, iRTIMessage,
                                                  (int)LayoutType.RXLayout, ctrlNode.Text.Trim());
                    msgStruct.strRXLayoutName = strLayoutName;
                    if (msgStruct.strRXLayoutName != null)
                    {
                        // A layout that is no longer open has its recorded details removed and its
                        // name cleared on the message data, so the stale name is not used again.
                        if (!m_LayoutManager.IsLayoutOpen(msgStruct.strRXLayoutName))
                        {
                            RemoveLayoutDetails(msgStruct.strRXLayoutName);
                            msgStruct.strRXLayoutName = null;
                        }
                        else
                        {
                            iContextMenuStrip.Items[1].Enabled = true; //Open all RX views
                        }
                    }
                }

                // Direction 2 or 3 means the message has a TX side; this block mirrors the RX
                // block, using items 3 and 4 and the TX layout name.
                if (iRTIMessage.m_iDirection == 2 || iRTIMessage.m_iDirection == 3)
                {
                    iContextMenuStrip.Items[3].Enabled = true;
                    strLayoutName = GetLayoutName(outRTIMainBlock.m_sName, iRTIMessage,
                                                  (int)LayoutType.TXLayout, ctrlNode.Text.Trim());
                    msgStruct.strTXLayoutName = strLayoutName;
                    if (msgStruct.strTXLayoutName != null)
                    {
                        if (!m_LayoutManager.IsLayoutOpen(msgStruct.strTXLayoutName))
                        {
                            RemoveLayoutDetails(msgStruct.strTXLayoutName);
                            msgStruct.strTXLayoutName = null;
                        }
                        else
                        {
                            iContextMenuStrip.Items[4].Enabled = true;
                        }
                    }
                }
            }
        }
        #endregion ---- Context menu opening for BMW ----
        #region ---- BMW context menu events
        /// <summary>
        /// Creates a new bus monitor filter for the selected controller node. It needs the
        /// controller's DB name list, opens the filter dialog in create mode, stores the result,
        /// and inserts a matching tree node.
        /// </summary>
        private void toolStripFSCreateCANMonitorFilter_Click(object sender, EventArgs e)
        {
           
            UInt16 NewFilterSettingIndex = 0;
            TreeNode iTreeNode = m_TreeControl.SelectedNode; //Controller node
            String iControllerName = iTreeNode.Text.Trim();
            List<string> iDBNameList = null;
            long iErrorId = 0;
            DSERRBMW_UserEnum eUserEnum = default(DSERRBMW_UserEnum);
            // A controller with no entry in the DB name map reports IDS_DBLIST_NOTFOUND_ERROR and
            // stops. A present but empty or null list stops silently.
            if (m_dictControllerNameVsDBNameList.ContainsKey(iControllerName))
            {
                iDBNameList = m_dictControllerNameVsDBNameList[iControllerName];
            }
            else
            {
                m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_DBLIST_NOTFOUND_ERROR, null, null, DSERRBMW_DialogEnum.DSERRBMW_DLOK, ref iErrorId);
                m_ErrorModuleSupporter.DisplayLastError(iErrorId, true, ref eUserEnum);
                return;
            }
            if ((iDBNameList == null) || (iDBNameList.Count == 0))
            {
                return;
            }

            // The dialog takes a plain array, so the list is copied into one of the same length.
            string[] DBNames = new string[iDBNameList.Count];
            iDBNameList.CopyTo(DBNames);

            DsFilterSettingsData FilterSettings = new DsFilterSettingsData();
            FilterSettings.ControllerName = iControllerName;
            FilterSettings.DialogActor = EActor.EActor_Create;
            // FilterSettings is passed by ref, so the dialog fills the same object that is stored
            // below.
            DsFilterSettingsDlg iOpenFilterSettingsDlg = new DsFilterSettingsDlg(DBNames, this, m_ErrorModuleSupporter, ref FilterSettings);
            DialogResult dlgResult = iOpenFilterSettingsDlg.ShowDialog();
            if (dlgResult == DialogResult.OK)
            {
                Int32 ControllerCount = 0;

                // The count is read before the new filter is added, so it gives the insert
                // position after the existing filters. For example, with 2 existing filters the
                // new node goes in at index 2.
                ControllerCount = m_BusMonitorHelper.m_FilterSettingsDataHandler.GetFilterCountForController(m_TreeControl.SelectedNode.Text.Trim());

                //Get Index For New Filter Setting
                NewFilterSettingIndex = m_BusMonitorHelper.m_FilterSettingsDataHandler.AddNewFilterSetting(iControllerName, FilterSettings);

                //Check the return value of the new function of asssoc class to make sure if filter setting created.
                if (NewFilterSettingIndex != 0)
                {
                    //To add filtersettings to BMW-----------------
                    if (DsUtils.instance.IsBusMonitoringStarted)
                    {
                        // While bus monitoring is running, the new filter is also registered with
                        // the live monitor right away.
                        m_BusMonitorHelper.AddFilterSettingsInMonitoringMode(iControllerName, NewFilterSettingIndex, false);                        
                    }

                    TreeNode iNewFilterSettingsNode = new TreeNode();
                    iNewFilterSettingsNode.Text = iOpenFilterSettingsDlg.GetDisplayedFilterSettingsName;
                    // The node's Name carries the filter ID as text. The edit, delete, activate
                    // and open handlers parse it back with Convert.ToUInt16, so it must stay
                    // numeric.
                    iNewFilterSettingsNode.Name = Convert.ToString(NewFilterSettingIndex);
                    
                    if (iTreeNode.Nodes.Contains(iNewFilterSettingsNode))
                    {
                        iTreeNode.Nodes.Remove(iNewFilterSettingsNode);
                        List<TreeNode> vslistFilterSettingsNodes = null;
                        vslistFilterSettingsNodes = m_dictControllerVslistFilterNodes[iControllerName];
                        vslistFilterSettingsNodes.Remove(iNewFilterSettingsNode);
                    }
                    
                    //Updating the m_dictControllerVslistFilterNodes
                    if (m_dictControllerVslistFilterNodes.ContainsKey(iControllerName))
                    {
                        List<TreeNode> vslistFilterSettingsNodes = null;
                        vslistFilterSettingsNodes = m_dictControllerVslistFilterNodes[iControllerName];
                        vslistFilterSettingsNodes.Add(iNewFilterSettingsNode);
                    }

                    iTreeNode.Nodes.Insert(ControllerCount, iNewFilterSettingsNode);

                    //Add ContextMenuStrip for the filstering node
                    iNewFilterSettingsNode.ContextMenuStrip = this.m_mnuFilterSettings;

                    // An active filter gets image 38 and an inactive one gets image 37; the
                    // activate handlers below use the same pair.
                    if (FilterSettings.FilterActive == true)
                    {
                        iNewFilterSettingsNode.ImageIndex = iNewFilterSettingsNode.SelectedImageIndex = 38;
                    }
                    else
                    {
                        iNewFilterSettingsNode.ImageIndex = iNewFilterSettingsNode.SelectedImageIndex = 37;
                    }
                    m_bModified = true;
                }
            }
        }

        /// <summary>
        /// Opens the CAN replay dialog for the selected controller using filter ID "0". Existing
        /// settings for that pair switch the dialog to edit mode and preload them; otherwise it
        /// opens in create mode with empty data.
        /// </summary>
        private void toolStripOpenUnfilteredCANReplay_Click(object sender, EventArgs e)
        {
            TreeNode iTreeNode      = m_TreeControl.SelectedNode;
            DsCANReplaySettingsData iData  = new DsCANReplaySettingsData();
            EActor iMode            = EActor.EActor_Create;

            if (m_CANReplaySettingsHandler.IsReplaySettingPresent(iTreeNode.Text, Convert.ToString(0)) == true)
            {
                iData = m_CANReplaySettingsHandler.GetCANReplaySettings(iTreeNode.Text, Convert.ToString(0));
                iMode = EActor.EActor_Edit;
            }

            DsCANReplayDlg iCANReplayDlg = new DsCANReplayDlg(iTreeNode.Text, Convert.ToString(0), iMode);
            iCANReplayDlg.ReplaySettingsData = iData;

            // Settings are stored only when the dialog returns OK and still holds data.
            if ((DialogResult.OK == iCANReplayDlg.ShowDialog()) && (null != iCANReplayDlg.ReplaySettingsData))
            {
                m_CANReplaySettingsHandler.AddCANReplaySettings(iTreeNode.Text, Convert.ToString(0), iCANReplayDlg.ReplaySettingsData);
            }

            // m_bModified follows the dialog's own modified flag, which is checked whether or not
            // the dialog returned OK.
            if (true == iCANReplayDlg.IsReplaySettingsModified)
            {
                m_bModified = true;
            }
        }

        private void toolStripStartUnfilteredCANReplay_Click(object sender, EventArgs e)
        {
            String iCSVPath = String.Empty;

            TreeNode iTreeNode      = m_TreeControl.SelectedNode;
            // Fetches the replay settings stored under controller text and filter ID "0", the same
            // key the open handler above uses.
            DsCANReplaySettingsData iData = m_CANReplaySettingsHandler.GetCANReplaySettings(iTreeNode.Text, "0");
            if (iData != null)
            {
                iCSVPath = iData.CSVFilePath;
            }
        }

        #endregion
        #region ---- CAN Replay utility ------------
        /// <summary>
        /// Edits the filter behind the selected filter node, whose parent is the controller node.
        /// Any exception in the body, including a non-numeric node Name, ends in the
        /// IDS_UPDATE_FILTERDATA_ERROR message.
        /// </summary>
        private void toolStripFSEditFilterSetting_Click(object sender, EventArgs e)
        {
            TreeNode iCurrentSelectedNode           = m_TreeControl.SelectedNode; //ControllerNameMessage
            TreeNode iControllerNode                = iCurrentSelectedNode.Parent;  //Controller node
            String iControllerName                  = iControllerNode.Text.Trim();
            DsFilterSettingsDlg iEditFilterSettings = null;
            List<string> iDBNameList = null;
            bool retVal = false;
            try
            {
                // Check whether the objcts are int types.
                Convert.ToUInt16(iCurrentSelectedNode.Name);

                DsFilterSettingsData selectFilterSetting = null;
                if (null != m_BusMonitorHelper.m_FilterSettingsDataHandler)
                {
                    // The setting is fetched only when the handler exists; if it does not,
                    // selectFilterSetting stays null and the next line throws into the catch.
                    selectFilterSetting = m_BusMonitorHelper.m_FilterSettingsDataHandler.GetFilterSetting(iControllerNode.Text.Trim(), Convert.ToUInt16(iCurrentSelectedNode.Name));
                }

                // Set the DialogActor to Edit mode, so that the Construct function 
                // will not be called while loading the dialog with filter setting details.
                selectFilterSetting.DialogActor = EActor.EActor_Edit;


                // Pass the DB name list if only its non Global filter
                if (false == IsGlobalFilter(iCurrentSelectedNode))
                {
                    long iErrorId = 0;
                    DSERRBMW_UserEnum eUserEnum = default(DSERRBMW_UserEnum);
                    if (m_dictControllerNameVsDBNameList.ContainsKey(iControllerName))
                    {
                        iDBNameList = m_dictControllerNameVsDBNameList[iControllerName];
                    }
                    else
                    {
                        m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_DBLIST_NOTFOUND_ERROR, null, null, DSERRBMW_DialogEnum.DSERRBMW_DLOK, ref iErrorId);
                        m_ErrorModuleSupporter.DisplayLastError(iErrorId, true, ref eUserEnum);
                    }

                    String[] DBNames = new string[iDBNameList.Count];
                    iDBNameList.CopyTo(DBNames);

                    // As in create, the setting is passed by ref so the dialog edits the stored
                    // object in place.
                    iEditFilterSettings = new DsFilterSettingsDlg(DBNames, this, m_ErrorModuleSupporter, ref selectFilterSetting);                    
                }
                else
                {
                    iEditFilterSettings = new DsFilterSettingsDlg(this, m_ErrorModuleSupporter, ref selectFilterSetting);
                }

            
                DialogResult iDlgResult = iEditFilterSettings.ShowDialog();
                if (iDlgResult == DialogResult.OK)
                {
                    //Check whether the Dialog is in Edit Mode, If so update the Events object with the new Settings
                    retVal = m_BusMonitorHelper.m_FilterSettingsDataHandler.SetFilterSetting(iControllerNode.Text, Convert.ToUInt16(selectFilterSetting.FilterID), selectFilterSetting);
                    if (retVal)
                    {
                        //To rename floating bus monitoring window.
                        if (false == iCurrentSelectedNode.Text.Equals(iEditFilterSettings.GetDisplayedFilterSettingsName))
                        {
                            try
                            {
                                m_BusMonitorHelper.RenameCANMonitoringWindow(iControllerNode.Text, Convert.ToUInt16(selectFilterSetting.FilterID), iEditFilterSettings.GetDisplayedFilterSettingsName);
                            }
                            catch (Exception)
                            {
                            }
                        }

                        //Update the node with active or inactive filter
                        iCurrentSelectedNode.Text = iEditFilterSettings.GetDisplayedFilterSettingsName;
                        if (selectFilterSetting.FilterActive == true)
                        {
                            iCurrentSelectedNode.ImageIndex = iCurrentSelectedNode.SelectedImageIndex = 38;
                        }
                        else
                        {
                            iCurrentSelectedNode.ImageIndex = iCurrentSelectedNode.SelectedImageIndex = 37;
                        }
                        m_bModified = true;
                    }
                }
            }
            catch (Exception)
            {
                DsUtils.ShowError(DSErrorConstants.IDS_UPDATE_FILTERDATA_ERROR);
            }
        }

        /// <summary>
        /// Treats a filter node as global when its parent's text equals
        /// DsBusManagerWrapperDefines.RootController. A node with no parent throws, is caught, and
        /// yields false.
        /// </summary>
        private Boolean IsGlobalFilter(TreeNode a_FilterNode)
        {
            bool retVal = false;
            try
            {
                if (a_FilterNode.Parent.Text == DsBusManagerWrapperDefines.RootController)
                {
                    retVal = true;
                }
            }
            catch
            {
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Builds a CANReplayInfo from the controller and filter IDs, the file name, the stored
        /// replay settings and the raw-message start path, then passes it to the shared
        /// ReplayManager instance. It returns false and shows IDS_REPLAY_UNEXPECTEDERROR if any
        /// step throws.
        /// </summary>
        private bool StartReplay(string ControllerId, string FilterId, string FileName, Boolean IsFinished)
        {
            bool flag = true;

            try
            {
                String strSDFFilePath = String.Empty;
                CanReplay.ReplayManager iReplayManager = CanReplay.ReplayManager.instance;
                CanReplay.CANReplayInfo iCANReplayTask = new CanReplay.CANReplayInfo();

                iCANReplayTask.ControllerId = ControllerId;
                iCANReplayTask.FilterId     = FilterId;
                iCANReplayTask.FileName     = FileName;
                iCANReplayTask.CANReplay    = this.CANReplay;
                iCANReplayTask.ReplaySettings = m_CANReplaySettingsHandler.GetCANReplaySettings(ControllerId, FilterId);
                iCANReplayTask.StartPathFreeRawMessages = GetStartPathFreeRawMessages(ControllerId);

                strSDFFilePath = GetCurrentSDFFilePath();
                // The SDF path is set only when one is available; otherwise the task's default
                // value is kept.
                if (string.IsNullOrEmpty(strSDFFilePath) == false)
                {
                    iCANReplayTask.SDFFilePath = strSDFFilePath;
                }

                iCANReplayTask.IsFinished   = IsFinished;

                iReplayManager.StartReplay(iCANReplayTask);

                // The log entry is written only after StartReplay returns without throwing.
                DsUtils.CreateLog(DSErrorConstants.IDS_REPLAY_CANREPLAYSTARTED_LOG);
            }
            catch (Exception)
            {
                flag = false;
                DsUtils.ShowError(DSErrorConstants.IDS_REPLAY_UNEXPECTEDERROR);
            }
            return flag;
        }

        /// <summary>
        /// Converts all replay settings and hands them to the document manager. When there is no
        /// document manager the array is built but nothing is stored.
        /// </summary>
        private void SaveCANReplaySettings()
        {
            DSCANReplaySettings[] iReplaySettings = GetAllCANReplaySettings();
            if (null != m_DocumentManager)
            {
                m_DocumentManager.SetCANReplaySettings(iReplaySettings);
            }
            iReplaySettings = null;
        }

     
        /// <summary>
        /// Maps each DsCANReplaySettingsData one-to-one, in the same order, onto a
        /// DSCANReplaySettings. Numeric fields are stored as strings. For example, two stored
        /// settings give a two-element array, and no settings give an empty array.
        /// </summary>
        public DSCANReplaySettings[] GetAllCANReplaySettings()
        {
            DSCANReplaySettings[] iCANReplaySettings = null;

            DsCANReplaySettingsData[] iData = m_CANReplaySettingsHandler.GetAllCANReplaySettings();
            int iSize                       = iData.Length;
            iCANReplaySettings              = new DSCANReplaySettings[iSize];

            for (int i = 0; i < iSize; i++)
            {
                iCANReplaySettings[i] = new DSCANReplaySettings();

                iCANReplaySettings[i].ControllerID = iData[i].ControllerID;
                iCANReplaySettings[i].FilterID = iData[i].FilterID;

                //General Settings

                iCANReplaySettings[i].m_GeneralSettings.Interval    = iData[i].GeneralInterval.ToString();
                // The CSV file path of the replay data becomes the general log file path of the
                // document settings.
                iCANReplaySettings[i].m_GeneralSettings.LogFilePath = iData[i].CSVFilePath;
                iCANReplaySettings[i].m_GeneralSettings.StopType    = iData[i].General_RepeatType;
                iCANReplaySettings[i].m_GeneralSettings.Passes      = iData[i].GeneralPasses.ToString();
                iCANReplaySettings[i].m_GeneralSettings.Activate    = iData[i].General_Activate.ToString(); 
            }
            return iCANReplaySettings;
        }
        #endregion
        /// <summary>
        /// After an OK confirmation, deletes the selected filter's data first. Only if that removal
        /// succeeds does it close the filter's monitor window and remove the node from the tree and
        /// from m_dictControllerVslistFilterNodes.
        /// </summary>
        private void toolStripFSDeleteFilterSetting_Click(object sender, EventArgs e)
        {           
            TreeNode iCurrentSelectedNode = m_TreeControl.SelectedNode; //ControllerNameMessage
            TreeNode iControllerNode = iCurrentSelectedNode.Parent;  //Controller node              

            DialogResult result = MessageBox.Show("Do you really want to delete?", "Delete", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            if (result == DialogResult.OK)
            {
            if (m_BusMonitorHelper.m_FilterSettingsDataHandler.RemoveFilterSetting(iControllerNode.Text, Convert.ToUInt16(iCurrentSelectedNode.Name)) == true)
            {
                //To close floating bus monitoring window.                
                m_BusMonitorHelper.CloseBMWOnDeleteFilter(iControllerNode.Text, Convert.ToUInt16(iCurrentSelectedNode.Name));                

                // If the node is active then delete the corrsponding event
                if (true == m_dictControllerNodes.ContainsKey(iControllerNode.Text))
                {
                    // The controller node is looked up again in m_dictControllerNodes by its text,
                    // and the node is removed only if it is still a child there.
                    TreeNode controllerNode = m_dictControllerNodes[iControllerNode.Text];
                    if (controllerNode.Nodes.Contains(iCurrentSelectedNode) == true)
                    {                        
                        controllerNode.Nodes.Remove(iCurrentSelectedNode);

                        //Updating the m_dictControllerVslistFilterNodes
                        List<TreeNode> vslistFilterSettingsNodes = null;
                        vslistFilterSettingsNodes = m_dictControllerVslistFilterNodes[iControllerNode.Text];
                        vslistFilterSettingsNodes.Remove(iCurrentSelectedNode);
                    }
                }                                                         

                m_bModified = true;
            }
        }
        }
        /// <summary>
        /// Opens a monitor window for the selected filter, passing the controller text, the filter
        /// ID parsed from the node Name, and the node's display text.
        /// </summary>
        private void toolStripFSOpenFilteredCANMonitor_Click(object sender, EventArgs e)
        {
            TreeNode iCurrentSelectedNode = m_TreeControl.SelectedNode; //ControllerNameMessage
            TreeNode iControllerNode = iCurrentSelectedNode.Parent;  //Controller node

            //To show floating bus monitoring window.
            m_BusMonitorHelper.OnOpenNewMonitoringWindow(iControllerNode.Text, Convert.ToUInt16(iCurrentSelectedNode.Name), iCurrentSelectedNode.Text);
        }

        private void toolStripBMWOpenFilteredCanReplay_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Activates the selected filter. The node image follows the handler's return value: 38
        /// when the call succeeds and 37 when it fails. m_bModified is set either way.
        /// </summary>
        private void toolStripFSActivateFilter_Click(object sender, EventArgs e)
        {
            TreeNode iCurrentSelectedNode = m_TreeControl.SelectedNode; //ControllerNameMessage
            TreeNode iControllerNode = m_TreeControl.SelectedNode.Parent;  //Controller node   
            Boolean retVal = false;

            retVal = m_BusMonitorHelper.m_FilterSettingsDataHandler.ActivateDeActivateFilterSetting(iControllerNode.Text, Convert.ToUInt16(iCurrentSelectedNode.Name), true);
            if (retVal)
            {
                //To set active and inactive image for filtering node 
                iCurrentSelectedNode.ImageIndex = iCurrentSelectedNode.SelectedImageIndex = 38;                
            }
            else
            {
                //To set active and inactive image for filtering node 
                iCurrentSelectedNode.ImageIndex = iCurrentSelectedNode.SelectedImageIndex = 37;
            }

            m_bModified = true;
        }


        /// <summary>
        /// Calls the same handler method with false for the selected filter and sets the node image
        /// from its return value, as the activate handler does.
        /// </summary>
        private void toolStripFSDeactivateFilter_Click(object sender, EventArgs e)
        {
            TreeNode iCurrentSelectedNode = m_TreeControl.SelectedNode; //ControllerNameMessage
            TreeNode iControllerNode = m_TreeControl.SelectedNode.Parent;  //Controller node   
            Boolean retVal = false;
            retVal = m_BusMonitorHelper.m_FilterSettingsDataHandler.ActivateDeActivateFilterSetting(iControllerNode.Text, Convert.ToUInt16(iCurrentSelectedNode.Name), false);
            if (retVal)
            {
                iCurrentSelectedNode.ImageIndex = iCurrentSelectedNode.SelectedImageIndex = 38;
            }
            else
            {
                iCurrentSelectedNode.ImageIndex = iCurrentSelectedNode.SelectedImageIndex = 37;
            }

            m_bModified = true;
        }

        /// <summary>
        /// Activates every filter of the selected controller by its trimmed name. On success, every
        /// node in that controller's filter-node list gets image 38. m_bModified is set even when
        /// the call fails.
        /// </summary>
        private void toolStripFSActivateAllFilters_Click(object sender, EventArgs e)
        {            
            bool RetVal = false;
            RetVal = m_BusMonitorHelper.m_FilterSettingsDataHandler.ActivateDeActivateAllFilterSettings(true, m_TreeControl.SelectedNode.Text.Trim());
            
            if (RetVal)
            {
                List<TreeNode> vslistFilterSettingsNodes = null;
                if (m_dictControllerVslistFilterNodes.ContainsKey(m_TreeControl.SelectedNode.Text))
                {
                    vslistFilterSettingsNodes = m_dictControllerVslistFilterNodes[m_TreeControl.SelectedNode.Text];
                    foreach (TreeNode childTreeNode in vslistFilterSettingsNodes)
                    {
                        childTreeNode.ImageIndex = childTreeNode.SelectedImageIndex = 38;
                    }
                }
            }
            m_bModified = true;
        }

        /// <summary>
        /// Runs the controller-level handler on whichever node is selected, so the global menu
        /// applies it to the root controller node.
        /// </summary>
        private void toolStripGlobalActivateAllFilters_Click(object sender, EventArgs e)
        {
            toolStripFSActivateAllFilters_Click(sender, e);
        }

        /// <summary>
        /// Deactivates every filter of the selected controller through the same handler call with
        /// false, then updates the listed filter nodes based on the returned value.
        /// </summary>
        private void toolStripFSDeactivateAllFilters_Click(object sender, EventArgs e)
        {
                 
            bool RetVal = false;
            RetVal = m_BusMonitorHelper.m_FilterSettingsDataHandler.ActivateDeActivateAllFilterSettings(false, m_TreeControl.SelectedNode.Text.Trim());

            if (RetVal == false) 
            {
               List<TreeNode> vslistFilterSettingsNodes = null;
               if (m_dictControllerVslistFilterNodes.ContainsKey(m_TreeControl.SelectedNode.Text))
               {
                   vslistFilterSettingsNodes = m_dictControllerVslistFilterNodes[m_TreeControl.SelectedNode.Text];
                   foreach (TreeNode childTreeNode in vslistFilterSettingsNodes)
                   {
                       childTreeNode.ImageIndex = childTreeNode.SelectedImageIndex = 37;
                   }
               }
            }
            m_bModified = true;
        }

        private void toolStripGlobalDeactivateAllFilters_Click(object sender, EventArgs e)
        {
            toolStripFSDeactivateAllFilters_Click(sender, e);
        }

        /// <summary>
        /// After confirmation, removes every filter of the selected controller in three steps.
        /// First it closes each open monitor window while the filter data can still be enumerated.
        /// Then it removes the data, and last it removes the tree nodes.
        /// </summary>
        private void toolStripFSDeleteAllFilters_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Do you really want to delete all the filter settings?", "Delete", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            if (result == DialogResult.OK)
            {
                // Remove all the active filters from the bus monitoring view and destroy the already open floating bus monitor views.
                if (m_BusMonitorHelper.m_FilterSettingsDataHandler.GetStartPosition(m_TreeControl.SelectedNode.Text.Trim()) == true)
                {
                    // GetStartPosition and GetNextAssoc walk the controller's filters.
                    // GetNextAssoc returns false after the last one, and a FilterId of 0 is
                    // skipped.
                    Boolean goNext = true;
                    UInt16 FilterId = 0;
                    DsFilterSettingsData FilterSetting = new DsFilterSettingsData();
                    while (goNext == true)
                    {
                        goNext = m_BusMonitorHelper.m_FilterSettingsDataHandler.GetNextAssoc(ref FilterId, ref FilterSetting);
                        if (FilterId > 0)
                        {
                            //To close floating bus monitoring window.                
                            m_BusMonitorHelper.CloseBMWOnDeleteFilter(m_TreeControl.SelectedNode.Text.Trim(), FilterId);
                        }
                    }
                }

                // Removes all the filters for the selected controller
                m_BusMonitorHelper.m_FilterSettingsDataHandler.RemoveFilterSettingsForController(m_TreeControl.SelectedNode.Text.Trim());

                //Remove all the node under filtersettings
                List<TreeNode> vslistFilterSettingsNodes = null;
                // Tree nodes are removed only when both the filter-node list and the controller
                // node are known. The list is cleared afterwards so it no longer refers to the
                // detached nodes.
                if (m_dictControllerVslistFilterNodes.ContainsKey(m_TreeControl.SelectedNode.Text)
                    && m_dictControllerNodes.ContainsKey(m_TreeControl.SelectedNode.Text))
                {
                    TreeNode controllerNode = m_dictControllerNodes[m_TreeControl.SelectedNode.Text];
                    vslistFilterSettingsNodes = m_dictControllerVslistFilterNodes[m_TreeControl.SelectedNode.Text];
                    foreach (TreeNode childTreeNode in vslistFilterSettingsNodes)
                    {
                        if (controllerNode.Nodes.Contains(childTreeNode))
                        {
                            controllerNode.Nodes.Remove(childTreeNode);
                        }
                    }
                    //Clear the vslist
                    vslistFilterSettingsNodes.Clear();
                }                

                m_bModified = true;
            }   

        }

        /// <summary>
        /// Runs the controller-level delete-all handler on whichever node is selected.
        /// </summary>
        private void toolStripGlobalDeleteAllFilters_Click(object sender, EventArgs e)
        {            
            toolStripFSDeleteAllFilters_Click(sender, e);
        }

        /// <summary>
        /// Opens a monitor window for the selected controller node using the fixed unfiltered
        /// filter ID and the label "Unfiltered".
        /// </summary>
        private void toolStripBMWOpenUnfilteredCANMonitor_Click(object sender, EventArgs e)
        {
            TreeNode iCurrentSelectedNode = m_TreeControl.SelectedNode; //ControllerNameMessage

            //To show floating bus monitoring window.
            m_BusMonitorHelper.OnOpenNewMonitoringWindow(iCurrentSelectedNode.Text, DsBusManagerWrapperDefines.UnFilteredBMWFilterID, "Unfiltered");     
            
        }

        #region ---- End BMW context menu events

        /// <summary>
        /// Closes the TX layout of the selected message node. Its parent's tag gives the DB and
        /// main block names, and its grandparent's text gives the controller.
        /// </summary>
        private void MSGCloseTXView_Click(Object sender, EventArgs e)
        {
            TreeNode iTreeNode = m_TreeControl.SelectedNode;          
            tagMainBlock MBInfo = (tagMainBlock)iTreeNode.Parent.Tag;
            String strDBName = MBInfo.DBCName;
            String strMBName = MBInfo.MainBlockName;
            String strCtrlNode = iTreeNode.Parent.Parent.Text;

            tagMSG msgstruct = (tagMSG)iTreeNode.Tag;

            DSRTIMessage iRTIMessage = null;
            Boolean bRetVal = m_DocumentManager.GetRTIMessageByName(strCtrlNode, strDBName, strMBName, msgstruct.strMsgName, ref iRTIMessage);
            if (false == bRetVal)
            {
                return;
            }

            DSRTICANMMMainBlock outRTIMainBlock = m_DocumentManager.GetMainBlock(strCtrlNode, strDBName, strMBName);
            // The layout name is recomputed from the document instead of trusting the name stored
            // on the node, so closing works even if the node's stored name is empty.
            String strLayoutName = GetLayoutName(outRTIMainBlock.m_sName, iRTIMessage,
                                                (int)LayoutType.TXLayout, strCtrlNode);
            msgstruct.strTXLayoutName = strLayoutName;

            // The layout's recorded details are removed before the layout itself is closed, and
            // the stored name is then cleared.
            RemoveLayoutDetails(msgstruct.strTXLayoutName);

            // close the layout here.
            m_LayoutManager.Close_Layout(msgstruct.strTXLayoutName);
            msgstruct.strTXLayoutName = null;

            // Writes the updated message data back onto the node, so later handlers see the
            // cleared layout name.
            m_TreeControl.SelectedNode.Tag = msgstruct;
            m_bModified = true;
        }

        /// <summary>
        /// Opens, or brings forward, the TX layout for the selected message. If the layout is
        /// already open, it is activated and nothing else happens.
        /// </summary>
        private void MSGOpenTXView_Click(Object sender, EventArgs e)
        {
            TreeNode iTreeNode = m_TreeControl.SelectedNode;
            tagMainBlock MBInfo = (tagMainBlock)iTreeNode.Parent.Tag;
            String strDBName = MBInfo.DBCName;
            String strMBName = MBInfo.MainBlockName;
            String strCtrlNode = iTreeNode.Parent.Parent.Text;

            tagMSG msgstruct = (tagMSG)iTreeNode.Tag;

            DSRTIMessage iRTIMessage = null;
            Boolean bRetVal = m_DocumentManager.GetRTIMessageByName(strCtrlNode, strDBName, strMBName, msgstruct.strMsgName, ref iRTIMessage);
            if (false == bRetVal)
            {
                return;
            }

            DSRTICANMMMainBlock outRTIMainBlock = m_DocumentManager.GetMainBlock(strCtrlNode, strDBName, strMBName);
            String strLayoutName = GetLayoutName(outRTIMainBlock.m_sName, iRTIMessage,
                                                (int)LayoutType.TXLayout, strCtrlNode);

            if (m_LayoutManager.IsLayoutOpen(strLayoutName))
            {
                //already open
                m_LayoutManager.ActivateLayout(strLayoutName);
                return;
            }

            bRetVal = false;
            // Messages with a dynamic-message flag take a separate path. A flag string that
            // Convert.ToBoolean cannot parse throws FormatException, which is caught and logged
            // with its stack trace, leaving bRetVal false.
            if (iRTIMessage.m_sDynamicMessage != null)
            {
                try
                {
                    if (Convert.ToBoolean(iRTIMessage.m_sDynamicMessage))
                    {
                        // A dynamic message must be loaded on the hardware and have a raw-message
                        // file path. The trace names are then filled from that file before the
                        // dynamic TX layout is built from the DBC message.
                        if (this.IsMessageLoadedOnHW(msgstruct.sControllerName, msgstruct.sDBCName, msgstruct.strMsgName) == true)
                        {
                            string sCurrentLoadedFilePath = this.GetFreeRawMessagesPath(msgstruct.sControllerName, msgstruct.sDBCName, msgstruct.strMsgName);
                            if (sCurrentLoadedFilePath != string.Empty)
                            {
                                m_DocumentManager.PopulateDynamicFQTraceNames(msgstruct.sControllerName, msgstruct.sDBCName, MBInfo.MainBlockName, sCurrentLoadedFilePath, string.Empty);
                                DSMessage iMessage = m_DocumentManager.GetDBCMessage(iRTIMessage.m_sID, iRTIMessage.m_sName, outRTIMainBlock.m_DBLink.m_sDBCName);
                                bRetVal = m_LayoutManager.createDynamicTXMessage_layout(iMessage,
                                                                       iRTIMessage,
                                                                       iTreeNode.Index, strLayoutName,
                                                                       outRTIMainBlock, string.Empty, (int)LayoutType.TXLayout, false, false, false);
                            }
                            else
                            {
                                MessageBox.Show("Unable to locate path for Dynamic Message", "ControlDesk", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            MessageBox.Show("The Selected Dynamic Message is not Activated", "ControlDesk", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }
                }
                catch (Exception ex1)
                {
                    DsUtils.SetStackTraceMessage("Error....: Error creating layout for Dynamic Message " + ex1.StackTrace);
                }
            }
            else
            {
                // Messages without a dynamic flag get a plain TX layout placed at the node's
                // index.
                bRetVal = m_LayoutManager.createTX_layout(iRTIMessage,
                                                       iTreeNode.Index, strLayoutName,
                                                       outRTIMainBlock, string.Empty, (int)LayoutType.TXLayout, false, false, false);
            }

            if (bRetVal == false)
            {
                long iErrorId = 0;
                int len = strLayoutName.Length;
                // A failed layout with a name longer than DS_MAX_LAYOUT_NAME_LENGTH reports the
                // name-length error; any other failure reports the general layout error. For
                // example, a name one character over the limit gets IDS_LAYOUT_NAME_ERROR.
                if (len > DSConstants.DS_MAX_LAYOUT_NAME_LENGTH)
                {
                    DSERRBMW_UserEnum eUserEnum = default(DSERRBMW_UserEnum);
                    m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_LAYOUT_NAME_ERROR, strLayoutName, null, DSERRBMW_DialogEnum.DSERRBMW_DLOK, ref iErrorId);                                       
                    m_ErrorModuleSupporter.DisplayLastError(iErrorId, true, ref eUserEnum);
                    return;
                }
                else
                {
                    DSERRBMW_UserEnum eUserEnum = default(DSERRBMW_UserEnum);
                    m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_LAYOUT_ERROR, strLayoutName, null, DSERRBMW_DialogEnum.DSERRBMW_DLOK, ref iErrorId);                                           
                    m_ErrorModuleSupporter.DisplayLastError(iErrorId, true, ref eUserEnum);                                                                                       
                }                                
                return;
            }

            // Only a successfully created layout is recorded. Its details store the controller,
            // main block, message name and ID, and the layout type as a number string.
            msgstruct.strTXLayoutName = strLayoutName;

            AddLayoutDetails(strLayoutName, strCtrlNode,
                             outRTIMainBlock.m_sName, iRTIMessage.m_sName, iRTIMessage.m_sID,
                             ((int)LayoutType.TXLayout).ToString());

            // Writes the message data, now holding the layout name, back onto the node.
            m_TreeControl.SelectedNode.Tag = msgstruct;
            m_bModified = true;
        }

        /// <summary>
        /// RX counterpart of the TX close handler: it rebuilds the RX layout name, removes its
        /// details, closes the layout, and clears the stored name.
        /// </summary>
        private void MSGCloseRXView_Click(Object sender, EventArgs e)
        {
            TreeNode iTreeNode = m_TreeControl.SelectedNode;
            tagMainBlock MBInfo = (tagMainBlock)iTreeNode.Parent.Tag;
            String strDBName = MBInfo.DBCName;
            String strMBName = MBInfo.MainBlockName;
            String strCtrlNode = iTreeNode.Parent.Parent.Text;

            tagMSG msgstruct = (tagMSG)iTreeNode.Tag;

            DSRTIMessage iRTIMessage = null;
            Boolean bRetVal = m_DocumentManager.GetRTIMessageByName(strCtrlNode, strDBName, strMBName, msgstruct.strMsgName, ref iRTIMessage);
            if (false == bRetVal)
            {
                return;
            }
            DSRTICANMMMainBlock outRTIMainBlock = m_DocumentManager.GetMainBlock(strCtrlNode, strDBName, strMBName);
            String strLayoutName = GetLayoutName(outRTIMainBlock.m_sName, iRTIMessage,
                                                (int)LayoutType.RXLayout, strCtrlNode);
            msgstruct.strRXLayoutName = strLayoutName;

            RemoveLayoutDetails(msgstruct.strRXLayoutName);

            // close the layout here.
            m_LayoutManager.Close_Layout(msgstruct.strRXLayoutName);
            msgstruct.strRXLayoutName = null;

            m_TreeControl.SelectedNode.Tag = msgstruct;
            m_bModified = true;
        }

        /// <summary>
        /// RX counterpart of the TX open handler. It has no dynamic-message path and always builds
        /// the layout with createRX_layout when it is not already open.
        /// </summary>
        private void MSGOpenRXView_Click(Object sender, EventArgs e)
        {
            TreeNode iTreeNode = m_TreeControl.SelectedNode;
            tagMainBlock MBInfo = (tagMainBlock)iTreeNode.Parent.Tag;
            String strDBName = MBInfo.DBCName;
            String strMBName = MBInfo.MainBlockName;
            String strCtrlNode = iTreeNode.Parent.Parent.Text;

            tagMSG msgstruct = (tagMSG)iTreeNode.Tag;

            DSRTIMessage iRTIMessage = null;
            Boolean bRetVal = m_DocumentManager.GetRTIMessageByName(strCtrlNode, strDBName, strMBName, msgstruct.strMsgName, ref iRTIMessage);
            if (false == bRetVal)
            {
                return;
            }
            DSRTICANMMMainBlock outRTIMainBlock = m_DocumentManager.GetMainBlock(strCtrlNode, strDBName, strMBName);
            String strLayoutName = GetLayoutName(outRTIMainBlock.m_sName, iRTIMessage,
                                                (int)LayoutType.RXLayout, strCtrlNode);

            if (m_LayoutManager.IsLayoutOpen(strLayoutName))
            {
                //already open
                m_LayoutManager.ActivateLayout(strLayoutName);
                return;
            }

            bRetVal = m_LayoutManager.createRX_layout(iRTIMessage, iTreeNode.Index,
                                                  strLayoutName, outRTIMainBlock, string.Empty, (int)LayoutType.RXLayout, false, false, false);

            // Failure handling matches the TX open handler: a name over DS_MAX_LAYOUT_NAME_LENGTH
            // gets the name error and other failures get the general layout error. Nothing is
            // recorded after either error.
            if (bRetVal == false)
            {
                long iErrorId = 0;
                int len = strLayoutName.Length;
                if (len > DSConstants.DS_MAX_LAYOUT_NAME_LENGTH)
                {
                    DSERRBMW_UserEnum eUserEnum = default(DSERRBMW_UserEnum);
                    m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_LAYOUT_NAME_ERROR, strLayoutName, null, DSERRBMW_DialogEnum.DSERRBMW_DLOK, ref iErrorId);
                    m_ErrorModuleSupporter.DisplayLastError(iErrorId, true, ref eUserEnum);
                    return;
                }
                else
                {
                    DSERRBMW_UserEnum eUserEnum = default(DSERRBMW_UserEnum);
                    m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_LAYOUT_ERROR, strLayoutName, null, DSERRBMW_DialogEnum.DSERRBMW_DLOK, ref iErrorId);
                    m_ErrorModuleSupporter.DisplayLastError(iErrorId, true, ref eUserEnum);
                }
                return;
            }

            msgstruct.strRXLayoutName = strLayoutName;

            // The layout is recorded with the RX layout type so later lookups can tell it apart
            // from the message's TX layout.
            AddLayoutDetails(strLayoutName, strCtrlNode,
                             outRTIMainBlock.m_sName, iRTIMessage.m_sName, iRTIMessage.m_sID,
                             ((int)LayoutType.RXLayout).ToString());

            m_TreeControl.SelectedNode.Tag = msgstruct;
            m_bModified = true;
        }

        #endregion

        #endregion ----- Private methods -----

    }
}
