/*
 * Builds the bus manager's tree view from the loaded configuration and reopens the monitoring
 * windows the document saved. LoadTree checks that the document manager, tree control and
 * application exist, clears all per-controller state, adds the root node, loads the SDF through
 * LoadSDFFile, and then adds one child node per controller with one node per valid main block
 * beneath it. While walking main blocks it also fills the lookup maps used later, including the
 * message-ID maps, database lists, message node lists and layout records. Gateway blocks, saved
 * filters and open monitor windows are loaded after the controllers. The order matters: filter
 * settings are cleared before any controller's saved filters are read, and windows are reopened
 * only after every filter set is loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Threading;
using dSPACE.CANMMGUI.DSDocumentManager;
using dSPACE.CANMMGUI.DSElements;
using ErrorModuleSupporter;
using SwampAssembly;
using dSPACE;
using BusManagerWrapper;
using System.Diagnostics;
using System.Timers;
using BusManagerDynamicalPart;
using ApplicationWrapperSingleton;
using CANMMInformer;


namespace BusManagerWrapper
{
    public partial class DsBusManagerWrapper : IBusManagerWrapper
    {
        /// <summary>
        /// Returns false when a required collaborator is missing or the SDF fails to load. When
        /// m_Application is null it returns false and touches nothing else. bIsNewDocument becomes
        /// the initial modified flag, and iMode is passed to the parameter editor's Init.
        /// </summary>
        public bool LoadTree(string a_SDFFileName, bool bIsNewDocument, int iMode)
        {
            bool bOK = false;
            long dwError = 0;
            DSERRBMW_UserEnum eUserChoice = default(DSERRBMW_UserEnum);

            // A missing document manager is reported to the user, then logged with the file name,
            // before returning.
            if (null == m_DocumentManager)
            {
                m_ErrorModuleSupporter.CreateError(DSErrorConstants.IDS_DOCMGR_ERROR, null, null, DSERRBMW_DialogEnum.DSERRBMW_MESSAGE_AND_DIALOG, ref dwError);
                m_ErrorModuleSupporter.DisplayLastError(dwError, true, ref eUserChoice);
                m_ErrorModuleSupporter.CreateLog(DSErrorConstants.IDS_DOCMGR_ERROR, a_SDFFileName, null, DSERRBMW_DialogEnum.DSERRBMW_LOG_ONLY, ref dwError);

                return false;
            }

            // The tree control is checked before anything is cleared or added to it, because every
            // later step writes into its node collection.
            if (null == m_TreeControl)
            {
                m_ErrorModuleSupporter.CreateError(DSErrorConstants.IDS_CANTREE_ERROR, a_SDFFileName, null, DSERRBMW_DialogEnum.DSERRBMW_MESSAGE_AND_DIALOG, ref dwError);
                m_ErrorModuleSupporter.DisplayLastError(dwError, true, ref eUserChoice);
                m_ErrorModuleSupporter.CreateLog(DSErrorConstants.IDS_CANTREE_ERROR, a_SDFFileName, null, DSERRBMW_DialogEnum.DSERRBMW_LOG_ONLY, ref dwError);

                return false;
            }

            // bOK is set to true before the SDF is loaded. The early return on load failure is
            // what turns the result into false.
            if (null != m_Application)
            {
                ShowMissingConfigFileInfo();

                UpdateContextMenus();
                bOK = true;
                // A new layout manager and new layout lists are created on every load, so layouts
                // recorded for an earlier document are not kept.
                m_LayoutManager     = new DsLayoutManager(this, m_Application, m_ErrorModuleSupporter);
                m_listOpenLayouts    = new List<OpenLayoutDetails>();
                m_listOpenGatewayBlockLayouts = new List<OpenGateWayBlockLayoutDetails>();

                // The timer is created with its handler attached but is not started in this
                // method. Its ticks run on the tree control's thread, as they update the tree.
                m_TimerActiveDatabase = new System.Timers.Timer(m_IntervalActiveDatabase);
                m_TimerActiveDatabase.SynchronizingObject = m_TreeControl;
                m_TimerActiveDatabase.Elapsed += new ElapsedEventHandler(TimerActiveDatabase_Elapsed);

                // All tree nodes and node maps are cleared, along with the helper's CAN unique-ID
                // map and filter settings. This makes every ContainsKey check below see an empty
                // map for the new document.
                m_TreeControl.Nodes.Clear();

                m_dictControllerNodes.Clear();
                m_dictControllerVslistFilterNodes.Clear();
                m_dictControllerVsdictDBNodeVslistMsgNodes.Clear();

                // Only the unique-ID map is cleared here. The controller-to-ECU-to-message-ID map
                // in the same helper is not cleared, so entries from an earlier load can remain in
                // it.
                m_BusMonitorHelper.m_dictControllerVsdictCANUniqueIDs.Clear();

                m_BusMonitorHelper.m_FilterSettingsDataHandler.RemoveAllFilterSettings();
                
                m_dictControllerVsDatabase.Clear();

                // LastIndexOf returns -1 when the name has no dot, so Substring(0) yields the
                // whole name. For example, "bus.cancfg" gives "cancfg", which matches
                // case-insensitively, and the SDF path is then taken from the document manager.
                // For "bus.sdf" the given name is used directly as the SDF path.
                int iDotPos = a_SDFFileName.LastIndexOf(".");
                string strExtension = a_SDFFileName.Substring(iDotPos + 1);
                if ((strExtension.ToUpper() == "CANCFG") || (strExtension.ToUpper() == "XML"))
                {
                    m_strSDFFilePath = m_DocumentManager.GetSourceSDF();
                }
                else
                {
                    m_strSDFFilePath = a_SDFFileName;
                }

                //Set Mouse Cursor before loading SDF file.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // The root node text doubles as a controller key in the node, filter and
                // bus-monitor maps, so it acts as a pseudo-controller that aggregates every real
                // controller.
                TreeNode RootNode = new TreeNode();
                RootNode.Text = "RT-CAN HW";
                m_TreeControl.Nodes.Add(RootNode);
                RootNode.ImageIndex = RootNode.SelectedImageIndex = 0;
                RootNode.ContextMenuStrip = m_mnuCANMMRTI;

                // After the clears above, both root checks always find the key absent, so the root
                // entries are always added.
                if (!m_dictControllerNodes.ContainsKey(RootNode.Text))
                {
                    m_dictControllerNodes.Add(RootNode.Text, RootNode);
                }

                List<TreeNode> listFilterNodes = null;
                if (!m_dictControllerVslistFilterNodes.ContainsKey(RootNode.Text))
                {
                    listFilterNodes = new List<TreeNode>();
                    m_dictControllerVslistFilterNodes.Add(RootNode.Text, listFilterNodes);
                }

                // The root is registered with the bus monitor like a controller and also gets a
                // CAN unique-ID entry. Global monitoring windows are later opened under this name.
                m_BusMonitorHelper.AddController(RootNode.Text);
                m_BusMonitorHelper.AddCANUniqueID(RootNode.Text);

                bool bSDFLoadedSuccessfully = false;
                bool bIsApplicationRunning = false;

                // The tree was already cleared and the root added before this call. On failure the
                // error is shown and the document is closed, and the root-only tree is left
                // behind.
                bSDFLoadedSuccessfully = LoadSDFFile(out bIsApplicationRunning, iMode);

                if (!bSDFLoadedSuccessfully)
                {
                    DisplaySDFError(m_strSDFFilePath);
                    CloseDocument();
                    return false;
                }

                

                string strStatus = "";
                string strLayoutName = "";
                string strTreeNodeText = "";

                byte nViewType = 0; //  1 - RX, 2 - TX, 3 - RX & TX
                dSPACE.CANMMGUI.DSElements.DSRTICANMMVariationBlockSettings tVarBlockSettings = null;

                Dictionary<string, Dictionary<uint, uint>> dictECUVsMsgID = null;
                List<string> listOfDBs = null;
                // Each controller gets its own node, message-ID map, database list and node maps.
                // Filter and replay settings are loaded at the end of each pass, so they see that
                // controller's completed state.
                foreach (dSPACE.CANMMGUI.DSElements.DSRTICANMMControllerSettings controller in m_DocumentManager.GetControllers())
                {
                    listOfDBs = new List<string>();

                    // A new ECU-to-message-ID map is created and registered only when the
                    // controller name is absent from the helper. Otherwise dictECUVsMsgID is not
                    // reassigned in this pass, and the null checks below decide whether IDs are
                    // recorded.
                    if (!m_BusMonitorHelper.m_dictConttrollerVsdictNodeVsdictMsgID.ContainsKey(controller.m_sName))
                    {
                        dictECUVsMsgID = new Dictionary<string, Dictionary<uint, uint>>();
                        m_BusMonitorHelper.m_dictConttrollerVsdictNodeVsdictMsgID.Add(controller.m_sName, dictECUVsMsgID);
                    }

                    Dictionary<TreeNode, List<TreeNode>> dictDBNodeVslistMsgNodes = null;
                    // This maps each database node to the message nodes built for it. For an
                    // existing controller name, the map is reused and new database nodes are added
                    // to it.
                    if (!m_dictControllerVsdictDBNodeVslistMsgNodes.ContainsKey(controller.m_sName))
                    {
                        dictDBNodeVslistMsgNodes = new Dictionary<TreeNode, List<TreeNode>>();
                        m_dictControllerVsdictDBNodeVslistMsgNodes.Add(controller.m_sName, dictDBNodeVslistMsgNodes);
                    }
                    else
                    {
                        dictDBNodeVslistMsgNodes = m_dictControllerVsdictDBNodeVslistMsgNodes[controller.m_sName];
                    }

                    TreeNode tControllerNode = new TreeNode(controller.m_sName);
                    tControllerNode.Name = controller.m_sName;

                    // The node map is replaced rather than added to, so a repeated controller name
                    // points at the newest node instead of throwing a duplicate-key exception.
                    if (m_dictControllerNodes.ContainsKey(controller.m_sName))
                    {
                        m_dictControllerNodes.Remove(controller.m_sName);
                    }
                    m_dictControllerNodes.Add(controller.m_sName, tControllerNode);
                    tControllerNode.ImageIndex = tControllerNode.SelectedImageIndex = 1;
                    tControllerNode.ContextMenuStrip = m_mnuController;
                    RootNode.Nodes.Add(tControllerNode);

                    m_BusMonitorHelper.AddController(controller.m_sName);

                    

                    

                    // These are the tag defaults for a controller without usable variation
                    // settings: not OK, no trace names, and CAN unique ID "1". The ID is
                    // overwritten by any valid main block that carries one.
                    tagCTRL tCtrl = new tagCTRL();
                    tCtrl.bOK = false;
                    tCtrl.strTRC = tCtrl.strTRCSW = null;
                    tCtrl.sCANUniqueID = "1";

                    // The out settings are read only when the call succeeds and reports "YES". The
                    // SDF load flag is reused here only as a temporary result.
                    bSDFLoadedSuccessfully = m_DocumentManager.GetVariationBlockSettings(controller.m_sName, out tVarBlockSettings);
                    if (bSDFLoadedSuccessfully && ("YES" == tVarBlockSettings.m_sIsOK))
                    {
                        tCtrl.bOK = true;
                        tCtrl.strTRC = tVarBlockSettings.m_sFQTraceName;
                        tCtrl.strTRCSW = tVarBlockSettings.m_sSWFQTraceName;
                    }

                    tControllerNode.Tag = tCtrl;

                    // This per-controller map is used as a set: each CAN unique ID is stored as
                    // both key and value.
                    Dictionary<uint, uint> dictCANUniqueID = null;
                    if (!m_BusMonitorHelper.m_dictControllerVsdictCANUniqueIDs.ContainsKey(controller.m_sName))
                    {
                        dictCANUniqueID = new Dictionary<uint, uint>();
                        m_BusMonitorHelper.m_dictControllerVsdictCANUniqueIDs.Add(controller.m_sName, dictCANUniqueID);
                    }
                    else
                    {
                        dictCANUniqueID = m_BusMonitorHelper.m_dictControllerVsdictCANUniqueIDs[controller.m_sName];
                    }

                    // A main block is shown and processed only when its m_sUDBB is null and it
                    // passes IsValidMainBlock. Any other block is skipped entirely, with no tree
                    // node and no IDs recorded.
                    foreach (DSRTICANMMMainBlock tMainBlock in controller.RTICANMMMainBlock)
                    {
                        if (null == tMainBlock.m_sUDBB && IsValidMainBlock(tMainBlock))
                        {
                            // When several valid main blocks carry an ID, the last one processed
                            // determines the controller tag's sCANUniqueID.
                            if (null != tMainBlock.m_GeneralInfo.m_sCANUniqueID)
                            {
                                tCtrl.sCANUniqueID = tMainBlock.m_GeneralInfo.m_sCANUniqueID;
                                // The tag is stored again after the ID changes. If tagCTRL is a
                                // value type, this is what makes the update visible on the node.
                                tControllerNode.Tag = tCtrl;

                                // The ID string must parse as a decimal within uint range, or
                                // Convert throws. Nothing in LoadTree catches it, so the method
                                // would exit by exception.
                                UInt32 idCANUniqueID = Convert.ToUInt32(tMainBlock.m_GeneralInfo.m_sCANUniqueID);
                                if (!dictCANUniqueID.ContainsKey(idCANUniqueID))
                                {
                                    dictCANUniqueID.Add(idCANUniqueID, idCANUniqueID);
                                }
                            }

                            // The database's ECUs are collected, and each message ID sent or
                            // received per ECU is recorded. A null ECU array skips both recording
                            // loops but still builds the database node.
                            DSECUData[] ArrMainBlockRTIECU = GetECUList(tMainBlock.m_DBLink.m_sDBCName, tMainBlock.m_DBLink.m_sDBId);

                            if (null != ArrMainBlockRTIECU)
                            {
                                for (int nECUIndex = 0; nECUIndex < ArrMainBlockRTIECU.Length; nECUIndex++)
                                {
                                    Dictionary<uint, uint> dictMsgID = null;
                                    // A null dictECUVsMsgID leaves dictMsgID null, and the guard
                                    // below then skips every ID add for this ECU. Message lookups
                                    // still run.
                                    if (null != dictECUVsMsgID)
                                    {
                                        if (!dictECUVsMsgID.ContainsKey(ArrMainBlockRTIECU[nECUIndex].m_sECUName))
                                        {
                                            dictMsgID = new Dictionary<uint, uint>();
                                            dictECUVsMsgID.Add(ArrMainBlockRTIECU[nECUIndex].m_sECUName, dictMsgID);
                                        }
                                        else
                                        {
                                            dictMsgID = dictECUVsMsgID[ArrMainBlockRTIECU[nECUIndex].m_sECUName];
                                        }
                                    }

                                    // Duplicate IDs across messages of one ECU are stored once
                                    // because of the ContainsKey guard. For example, IDs "256",
                                    // "256" and "512" leave two keys.
                                    DSRTIMessage[] ArrMsg = GetMessagesForECU(ArrMainBlockRTIECU[nECUIndex].m_sECUName, tMainBlock.m_DBLink.m_sDBCName, controller.m_sName, tMainBlock.m_sName);

                                    if (null != ArrMsg)
                                    {
                                        foreach (DSRTIMessage tMsg in ArrMsg)
                                        {
                                            if (null != tMsg)
                                            {
                                                UInt32 uiMsgID = Convert.ToUInt32(tMsg.m_sID);

                                                if (null != dictMsgID && (!dictMsgID.ContainsKey(uiMsgID)))
                                                {
                                                    dictMsgID.Add(uiMsgID, uiMsgID);
                                                }
                                            }
                                        }
                                    }
                                }//for ( int nECUIndex = 0;

                                // The ECUs named in the main block's own ECU settings are resolved
                                // against the database ECU list. Their message IDs are then added
                                // to the same per-ECU maps, so an ECU appearing in both lists is
                                // merged rather than duplicated.
                                DSRTIECUSettings[] arrRTICANMMECU = GetRTICANMMECU(
                                                                     tMainBlock.m_Settings.m_ECUSettings.ECUList,
                                                                     ArrMainBlockRTIECU);

                                if (null != arrRTICANMMECU)
                                {
                                    for (int nECUIndex = 0; nECUIndex < arrRTICANMMECU.Length; nECUIndex++)
                                    {
                                        Dictionary<uint, uint> dictMsgID = null;
                                        if (null != dictECUVsMsgID)
                                        {
                                            if (!dictECUVsMsgID.ContainsKey(arrRTICANMMECU[nECUIndex].m_sName))
                                            {
                                                dictMsgID = new Dictionary<uint, uint>();
                                                dictECUVsMsgID.Add(arrRTICANMMECU[nECUIndex].m_sName, dictMsgID);
                                            }
                                            else
                                            {
                                                dictMsgID = dictECUVsMsgID[arrRTICANMMECU[nECUIndex].m_sName];
                                            }
                                        }

                                        DSRTIMessage[] ArrMsg = GetMessagesForECU(arrRTICANMMECU[nECUIndex].m_sName, tMainBlock.m_DBLink.m_sDBCName, controller.m_sName, tMainBlock.m_sName);

                                        if (null != ArrMsg)
                                        {
                                            foreach (DSRTIMessage tMsg in ArrMsg)
                                            {
                                                if (null != tMsg)
                                                {
                                                    UInt32 uiMsgID = Convert.ToUInt32(tMsg.m_sID);
                                                    if (null != dictMsgID && (!dictMsgID.ContainsKey(uiMsgID)))
                                                    {
                                                        dictMsgID.Add(uiMsgID, uiMsgID);
                                                    }
                                                }
                                            }
                                        }
                                    }//for ( int nECUIndex = 0;

                                }//if (null != arrRTICANMMECU)
                            }//if ( ArrMainBlockRTIECU != null )

                            // Shows the CAN name followed by the database name in brackets. For
                            // example, "CAN1" with database "Body" is shown as "CAN1 [Body.dbc]".
                            strTreeNodeText = tMainBlock.m_GeneralInfo.m_sCANName + " [" + tMainBlock.m_DBLink.m_sDBCName + ".dbc]";
                            // listOfDBs gets one entry per processed main block, so repeats are
                            // kept. m_dictControllerVsDatabase below holds each database name only
                            // once per controller.
                            listOfDBs.Add(tMainBlock.m_DBLink.m_sDBCName);

                            List<string> listDBName = null;
                            if (!m_dictControllerVsDatabase.ContainsKey(controller.m_sName))
                            {
                                listDBName = new List<string>();
                                listDBName.Add(tMainBlock.m_DBLink.m_sDBCName);
                                m_dictControllerVsDatabase.Add(controller.m_sName, listDBName);
                            }
                            else if (!m_dictControllerVsDatabase[controller.m_sName].Contains(tMainBlock.m_DBLink.m_sDBCName))
                            {
                                m_dictControllerVsDatabase[controller.m_sName].Add(tMainBlock.m_DBLink.m_sDBCName);
                            }

                            // The node's Name is the bare database name, while Text holds the
                            // decorated label. Lookups by Name therefore use the database name.
                            TreeNode DbNode = new TreeNode(strTreeNodeText);
                            DbNode.Name = tMainBlock.m_DBLink.m_sDBCName;

                            // Each database node is a new object, so adding it as a key cannot
                            // collide.
                            List<TreeNode> listMsgNodes = new List<TreeNode>();
                            dictDBNodeVslistMsgNodes.Add(DbNode, listMsgNodes);

                            DbNode.ContextMenuStrip = m_mnuRTDB;
                            DbNode.ImageIndex = DbNode.SelectedImageIndex = 3;
                            tControllerNode.Nodes.Add(DbNode);
                            
                            dSPACE.CANMMGUI.DSElements.DSOpenViewSettings[] ArrOpenViewSettings = null;

                            // strStatus is reset before the call because it is passed by ref and
                            // would otherwise carry the previous main block's value.
                            strStatus = "";
                            bool bOpenAllChoiceGivenFromParaEditor = m_DocumentManager.GetOpenViewDetails(controller.m_sName, tMainBlock.m_sName, ref strStatus, ref ArrOpenViewSettings);
                            // A "YES" status opens the all-messages layout for this main block.
                            // For example, CAN name "CAN1" becomes "_all_msg_can1".
                            if (0 == strStatus.CompareTo("YES"))
                            {
                                strLayoutName = "_all_msg_" + tMainBlock.m_GeneralInfo.m_sCANName;
                                //This is bcz xml always returns resulting assumption lower case names of Main block
                                strLayoutName = strLayoutName.ToLower();
                                
                                m_LayoutManager.Create_Enable(tMainBlock, strLayoutName);
                                AddLayoutDetails(strLayoutName, controller.m_sName, tMainBlock.m_sName, null, null, null);
                            }

                            // Message nodes are built only for main blocks that report messages.
                            // Each node goes into the list mapped to DbNode; this method does not
                            // add it to DbNode's children.
                            if (tMainBlock.m_bHasMessages)
                            {
                                foreach (dSPACE.CANMMGUI.DSElements.DSRTIMessage Msg in tMainBlock.m_Settings.m_Messages.m_arrMsg)
                                {
                                    // Any exception while building one message is swallowed, and
                                    // the loop continues with the next message. A node already
                                    // added to listMsgNodes before the failure stays in that list.
                                    try
                                    {

                                        TreeNode MsgNode = new TreeNode(Msg.m_sName);
                                        MsgNode.Name = Msg.m_sName;
                                        listMsgNodes.Add(MsgNode);
                                        tagMSG msg = new tagMSG();
                                        msg.strMsgID = Msg.m_sID;
                                        msg.m_nMsgDirection = Msg.m_iDirection;
                                        msg.strMsgName = Msg.m_sName;
                                        msg.strRXLayoutName = null;
                                        msg.strTXLayoutName = null;
                                        msg.sControllerName = controller.m_sName;
                                        msg.sDBCName = tMainBlock.m_DBLink.m_sDBCName;

                                        // Each message node gets its own new, empty context menu
                                        // instead of a shared one.
                                        MsgNode.ContextMenuStrip = new ContextMenuStrip();

                                        // The image index is derived from the direction value.
                                        // Direction 1 gives 5, 2 gives 6 and 3 gives 7.
                                        MsgNode.ImageIndex = MsgNode.SelectedImageIndex = (5 + Msg.m_iDirection) - 1;

                                        // Each message is registered under its controller and
                                        // again under the root name. This is how the root's
                                        // monitor knows the messages of all controllers.
                                        m_BusMonitorHelper.AddControllerMsgID(controller.m_sName, Convert.ToUInt32(Msg.m_sID), Msg.m_sName, Msg.m_iDirection);
                                        m_BusMonitorHelper.AddControllerMsgID(RootNode.Text, Convert.ToUInt32(Msg.m_sID), Msg.m_sName, Msg.m_iDirection);

                                        // ArrOpenViewSettings is read only when GetOpenViewDetails
                                        // returned true. Each entry whose message name matches
                                        // opens the views selected by its view-type bits.
                                        if (bOpenAllChoiceGivenFromParaEditor)
                                        {
                                            foreach (DSOpenViewSettings openView in ArrOpenViewSettings)
                                            {
                                                if (openView.m_sMessageName == Msg.m_sName)
                                                {
                                                    // The view type is tested bit by bit. Value 3 passes
                                                    // both tests, so an RX and a TX layout are both
                                                    // created. Value 1 creates only RX, and 2 only TX.
                                                    nViewType = Convert.ToByte(openView.m_sViewType);
                                                    if ((1 == (nViewType & 1)))
                                                    {
                                                        strLayoutName = GetLayoutName(tMainBlock.m_sName, Msg, 1, controller.m_sName);

                                                        msg.strRXLayoutName = strLayoutName;
                                                        AddLayoutDetails(strLayoutName, controller.m_sName, tMainBlock.m_sName, Msg.m_sName, Msg.m_sID, "1");
                                                        m_LayoutManager.createRX_layout(Msg, DbNode.Nodes.Count, strLayoutName, tMainBlock, "", 1, false, false, false);
                                                    }
                                                    // The TX layout name overwrites strLayoutName, and
                                                    // its name is stored separately in strTXLayoutName
                                                    // on the message tag.
                                                    if ((2 == (nViewType & 2)))
                                                    {
                                                        strLayoutName = GetLayoutName(tMainBlock.m_sName, Msg, 2, controller.m_sName);
                                                        msg.strTXLayoutName = strLayoutName;
                                                        AddLayoutDetails(strLayoutName, controller.m_sName, tMainBlock.m_sName, Msg.m_sName, Msg.m_sID, "2");
                                                        m_LayoutManager.createTX_layout(Msg, DbNode.Nodes.Count, strLayoutName, tMainBlock, "", 1, false, false, false);
                                                    }
                                                }
                                            }
                                        }

                                        // The tag is attached only after any layout names were
                                        // filled in, so it carries the RX and TX layout names
                                        // created above.
                                        MsgNode.Tag = msg;

                                        // Signal nodes are added under the message node. Their
                                        // image follows the "Type" parameter of the signal's
                                        // database entry.
                                        foreach (DSRTISignal signal in Msg.m_Signals.SignalList)
                                        {
                                            TreeNode SigNode = new TreeNode(signal.m_sName);

                                            try
                                            {
                                                // A signal with no database entry uses image 36, the
                                                // same as type 0.
                                                if (null == signal.m_DBSignal)
                                                {
                                                    SigNode.ImageIndex = SigNode.SelectedImageIndex = 36;
                                                }
                                                else
                                                {
                                                    // Every parameter is scanned, so if several are
                                                    // named "Type", the last one sets the image. A type
                                                    // other than 0, 1 or 2 leaves the image index
                                                    // unchanged.
                                                    for (int i = 0; i < signal.m_DBSignal.SignalConfigParameters.Length; i++)
                                                    {
                                                        if (((DSMessageConfigParameter)signal.m_DBSignal.SignalConfigParameters[i]).m_sParamName == "Type")
                                                        {
                                                            int iType = Convert.ToInt32(((DSMessageConfigParameter)signal.m_DBSignal.SignalConfigParameters[i]).m_sParamValue);
                                                            if (0 == iType)
                                                            {
                                                                SigNode.ImageIndex = SigNode.SelectedImageIndex = 36;
                                                            }
                                                            else if (1 == iType)
                                                            {
                                                                SigNode.ImageIndex = SigNode.SelectedImageIndex = 13;
                                                            }
                                                            else if (2 == iType)
                                                            {
                                                                SigNode.ImageIndex = SigNode.SelectedImageIndex = 24;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                // A failure, such as a non-numeric "Type" value or a
                                                // parameter that is not a DSMessageConfigParameter,
                                                // falls back to image 36 instead of dropping the
                                                // signal.
                                                SigNode.ImageIndex = SigNode.SelectedImageIndex = 36;
                                            }

                                            SigNode.ContextMenuStrip = m_mnuSignal;
                                            MsgNode.Nodes.Add(SigNode);
                                        }

                                        MsgNode.Collapse(false);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }

                            // The database node's tag records the database and main-block names
                            // for later lookups. It starts with bIsActiveImage false, so no
                            // database is marked active right after loading.
                            tagMainBlock tag = new tagMainBlock();
                            tag.DBCName = tMainBlock.m_DBLink.m_sDBCName;
                            // DBId must be a decimal within int range, or Convert throws. This
                            // sits outside the per-message try, so the exception would leave
                            // LoadTree.
                            tag.DBId = Convert.ToInt32(tMainBlock.m_DBLink.m_sDBId);
                            tag.MainBlockName = tMainBlock.m_sName;
                            tag.bIsActiveImage = false;

                            DbNode.Tag = tag;
                            DbNode.Expand();
                        }
                    }

                    tControllerNode.Expand();

                    // This map is not cleared at the start of LoadTree, so an existing entry is
                    // replaced by this load's list rather than merged with it.
                    if (!m_dictControllerNameVsDBNameList.ContainsKey(controller.m_sName))
                    {
                        m_dictControllerNameVsDBNameList.Add(controller.m_sName, listOfDBs);
                    }
                    else
                    {
                        m_dictControllerNameVsDBNameList[controller.m_sName] = listOfDBs;
                    }

                    // These calls run after the controller's nodes and maps exist. They follow the
                    // clear of all filter settings earlier in LoadTree, so only this document's
                    // filters end up loaded.
                    LoadSavedFilterSettings(controller.m_sName);
                    LoadSavedCANReplaySettings(controller.m_sName);
                }
                                
                // Gateway blocks are added as root children after every controller. The global
                // filters must be loaded before the global windows, because reopening a window
                // reads the filter records.
                LoadGatewayBlockSettings(RootNode);
                LoadSavedGlobalFilterSettings(RootNode.Text);
                LoadOpenGlobalMonitoringWindows(RootNode.Text);

                RootNode.Expand();                

                // UpdateTreeNodes runs after the whole tree is built, and the per-controller
                // windows are reopened after it. By then the filter settings of every controller
                // are loaded.
                UpdateTreeNodes();

                LoadOpenCanMonitoringWindows();                

                // The running state comes from the parameter editor's Init, reached through
                // LoadSDFFile.
                if ( bIsApplicationRunning)
                {
                    SetApplicationRunning(true);
                }

                // A new document starts as modified, and an opened one starts unmodified. The
                // loaded flag is set only at the end of a successful load.
                m_bModified = bIsNewDocument;
                m_bIsBusManagerLoaded = true;

                PrepareForBusMonitoring();

                //Reset Mouse Cursor after loading SDF file.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Arrow;

                
                m_ErrorModuleSupporter.CreateLog(DSErrorConstants.IDS_CANTREELOADED_INFO, a_SDFFileName, null, DSERRBMW_DialogEnum.DSERRBMW_LOG_ONLY, ref dwError);
            }

            return bOK;

        }

        /// <summary>
        /// Returns false when any of the four required parts is null, and also when reading them
        /// throws. A null tMainBlock lands in the catch and returns false.
        /// </summary>
        private bool IsValidMainBlock(DSRTICANMMMainBlock tMainBlock)
        {
            try
            {
                if (null == tMainBlock.m_GeneralInfo ||
                    null == tMainBlock.m_TRCInfo ||
                    null == tMainBlock.m_Settings ||
                    null == tMainBlock.m_sType)
                {
                    return false;
                }

            }
            catch
            {
                return false;
            }

            return true;
        }        

        /// <summary>
        /// Any exception while loading gateways is only recorded with its stack trace, so the rest
        /// of LoadTree continues. A null or empty gateway array adds nothing.
        /// </summary>
        private void LoadGatewayBlockSettings(TreeNode rootNode)
        {
            try
            {
                DSCANMMGatewayBlockSettings[] gateWayBlocks = m_DocumentManager.GetCANMMGateWayBlocks();

                if (gateWayBlocks == null || gateWayBlocks.Length < 1) return;

                LoadGatewayBlock(rootNode, gateWayBlocks);
            }
            catch (Exception ex)
            {
                DsUtils.SetStackTraceMessage(ex.Message + Environment.NewLine + ex.StackTrace);
            }

        }

        /// <summary>
        /// Adds one root child per gateway block, with an image chosen by gateway type. An ERROR
        /// block ends the loop, so it and every block after it are not added.
        /// </summary>
        private void LoadGatewayBlock(TreeNode rootNode, DSCANMMGatewayBlockSettings[] arrGatewayBlock)
        {
            foreach (DSCANMMGatewayBlockSettings gb in arrGatewayBlock)
            {
                GatewayType gType = GetGatewayType(gb);

                if (gType == GatewayType.ERROR)
                {
                    DsUtils.SetStackTraceMessage("Invalid Gateway found. Unable to load Gateway Block.");
                    break;
                }

                TreeNode gatewayNode = new TreeNode(GetGatewayName(gb));
                gatewayNode.Name = gb.m_sName;

                tagGatewayBlock tag = new tagGatewayBlock();
                tag.sName = gb.m_sName;
                tag.sVersion = gb.m_sVersion;

                // Main-block gateways use image 41, and controller gateways use image 40.
                if (gType == GatewayType.MAINBLOCK_NODE)
                {
                    gatewayNode.ImageIndex = gatewayNode.SelectedImageIndex = 41;
                }
                else
                {
                    gatewayNode.ImageIndex = gatewayNode.SelectedImageIndex = 40;
                }

                DSOpenViewSettings[] arrOpenViewSettings = null;

                string strStatus = string.Empty;
                // Gateway view settings are looked up with the gateway name as both the controller
                // and main-block argument. The returned status is not checked; only the boolean
                // result decides whether the gateway layout is created.
                bool bOpenAllChoiceGivenFromParaEditor = m_DocumentManager.GetOpenViewDetails(gb.m_sName, gb.m_sName, ref strStatus, ref arrOpenViewSettings);

                if (bOpenAllChoiceGivenFromParaEditor)
                {
                    m_LayoutManager.Create_GateWayBlockLayout(gb);

                    AddGatewayBlockLayoutDetails(gb.m_sName, gb.m_sVersion);
                }


                gatewayNode.ContextMenuStrip = m_mnuGatewayNode;

                gatewayNode.Tag = tag;
                rootNode.Nodes.Add(gatewayNode);

                gatewayNode.Expand();
            }
        }

        /// <summary>
        /// The suffix follows the gateway type. For example, "GW1" whose two controllers are "A"
        /// and "B" becomes "GW1[A-B]". An ERROR type keeps the bare name.
        /// </summary>
        private string GetGatewayName(DSCANMMGatewayBlockSettings gatewayBlock)
        {
            string val = gatewayBlock.m_sName;
            GatewayType gType = GetGatewayType(gatewayBlock);
            if (gType == GatewayType.CONTROLLER_NODE)
            {
                val = val + GetControllerNameSuffix(gatewayBlock);
            }
            else if (gType == GatewayType.MAINBLOCK_NODE)
            {
                val = val + GetMainblockNameSuffix(gatewayBlock);
            }

            return val;
        }

        /// <summary>
        /// The suffix is built only when there are exactly two entries. Any other count gives an
        /// empty suffix.
        /// </summary>
        private string GetMainblockNameSuffix(DSCANMMGatewayBlockSettings gatewayBlock)
        {
            if (gatewayBlock.CANMMMainBlock.Length == 2)
            {
                return ComposeGatewayName(gatewayBlock.CANMMMainBlock[0].m_snameref,
                                          gatewayBlock.CANMMMainBlock[1].m_snameref);
            }
            return string.Empty;
        }

        private string GetControllerNameSuffix(DSCANMMGatewayBlockSettings gatewayBlock)
        {
            if (gatewayBlock.CANMMController.Length == 2)
            {
                return ComposeGatewayName(gatewayBlock.CANMMController[0].m_snameref,
                                          gatewayBlock.CANMMController[1].m_snameref);
            }
            return string.Empty;
        }

        private string ComposeGatewayName(string name1, string name2)
        {
            return "[" + name1 + "-" + name2 + "]";
        }

        /// <summary>
        /// Adds one child node per filter, labelled with the filtered message name. The type,
        /// direction and message name are kept in the node's tag.
        /// </summary>
        private void LoadGatewayFilters(TreeNode gatewayNode, DsGateWayFilter[] arrGatewayFilters)
        {
            foreach (DsGateWayFilter gfilter in arrGatewayFilters)
            {
                tagGatewayBlockFilter tag = new tagGatewayBlockFilter();
                tag.sFilterType = gfilter.m_sType;
                tag.sFilterDirection = gfilter.m_sDirection;
                tag.sFilterMessage = gfilter.m_Message.m_sName;

                TreeNode filterNode = new TreeNode(gfilter.m_Message.m_sName);
                filterNode.ImageIndex = filterNode.SelectedImageIndex = 37;
                filterNode.ContextMenuStrip = m_mnuGatewayFilter;
                filterNode.Tag = tag;

                gatewayNode.Nodes.Add(filterNode);
            }
        }

        /// <summary>
        /// Walks the main blocks and stops at the first that fails the variation-index check. An
        /// empty main-block list, or a first block with no matching controller, gives false.
        /// </summary>
        private bool IsGatewayOperational(DSCANMMGatewayBlockSettings gBlock)
        {
            bool isOperational = false;
            foreach (DsGateWayCANMMMainBlock gwbMainBlock in gBlock.CANMMMainBlock)
            {
                DsGateWayCANMMController referredController = GetReferredGatewayController(gBlock, gwbMainBlock.m_sgwbus);
                if (referredController != null)
                {
                    // The controller is matched to the main block through the shared gateway bus
                    // value, and the check then uses both of their name references.
                    isOperational = CheckForVariationIndex(referredController.m_snameref, gwbMainBlock.m_snameref);
                }
                // A block with no matching controller keeps the previous result. After a true
                // result it therefore does not stop the loop.
                if (isOperational == false)
                {
                    break;
                }
            }
            return isOperational;
        }

        /// <summary>
        /// Both arrays must be non-null. Zero main blocks with two controllers is CONTROLLER_NODE,
        /// and two of each is MAINBLOCK_NODE. Every other combination, such as one controller or
        /// three main blocks, is ERROR.
        /// </summary>
        private GatewayType GetGatewayType(DSCANMMGatewayBlockSettings dsGatewayBlock)
        {
            GatewayType gType = GatewayType.ERROR;
            if (dsGatewayBlock != null &&
                dsGatewayBlock.CANMMController != null &&
                dsGatewayBlock.CANMMMainBlock != null)
            {
                if (dsGatewayBlock.CANMMMainBlock.Length == 0 &&
                    dsGatewayBlock.CANMMController.Length == 2)
                {
                    gType = GatewayType.CONTROLLER_NODE;
                }
                else if (dsGatewayBlock.CANMMMainBlock.Length == 2 &&
                         dsGatewayBlock.CANMMController.Length == 2)
                {
                    gType = GatewayType.MAINBLOCK_NODE;
                }
            }
            return gType;
        }

        /// <summary>
        /// Returns the first controller whose gateway bus equals sBusId using ordinal string
        /// equality, or null when none matches.
        /// </summary>
        private DsGateWayCANMMController GetReferredGatewayController(DSCANMMGatewayBlockSettings gBlock, string sBusId)
        {
            DsGateWayCANMMController referredController = null;
            DsGateWayCANMMController[] gControllers = gBlock.CANMMController;
            foreach (DsGateWayCANMMController gController in gControllers)
            {
                if (sBusId == gController.m_sgwbus)
                {
                    referredController = gController;
                    break;
                }
            }
            return referredController;
        }

        /// <summary>
        /// Reopens the windows for the controllers recorded in
        /// m_dictControllerVsdictDBNodeVslistMsgNodes. The root is not among them; it is handled by
        /// LoadOpenGlobalMonitoringWindows.
        /// </summary>
        private void LoadOpenCanMonitoringWindows()
        {
            bool isOpen = true;

            foreach (KeyValuePair<string, Dictionary<TreeNode, List<TreeNode>>> kvControllerVsdictDBNodeVslistMsgNodes
                in m_dictControllerVsdictDBNodeVslistMsgNodes)
            {

                    
                    // The filter handler is iterated with GetStartPosition and GetNextAssoc. Each
                    // record marked open reopens a window for its controller, filter ID and name,
                    // and the same dFSD instance is reused as the ref target on each step.
                    if ( m_BusMonitorHelper.m_FilterSettingsDataHandler.GetStartPosition( kvControllerVsdictDBNodeVslistMsgNodes.Key))
                    {
                        bool bIsOpenedBMW = true;
                        ushort idFilterID = 0;
                        DsFilterSettingsData dFSD = new DsFilterSettingsData();
                        while (bIsOpenedBMW)
                        {
                            bIsOpenedBMW = m_BusMonitorHelper.m_FilterSettingsDataHandler.GetNextAssoc(ref idFilterID, ref dFSD);
                            if(dFSD.MonitorWindowOpen)
                            {
                                m_BusMonitorHelper.OnOpenNewMonitoringWindow(dFSD.ControllerName, (ushort)dFSD.FilterID, dFSD.FilterName);    
                            }
                            
                        }
                    }
                
                

                // The unfiltered window always uses filter ID 0 and the name "Unfiltered". It is
                // reopened when the document recorded it as open for this controller.
                isOpen = m_DocumentManager.GetUnFilteredCANMonitorWindowStatus(kvControllerVsdictDBNodeVslistMsgNodes.Key);
                if (isOpen)
                {
                    m_BusMonitorHelper.OnOpenNewMonitoringWindow(kvControllerVsdictDBNodeVslistMsgNodes.Key, 0, "Unfiltered");
                }
            }
            // Clears the helper's modified state after the reopening, so it is not left recorded
            // as a change.
            m_BusMonitorHelper.ResetModified();
        }

        /// <summary>
        /// Does for the root name what LoadOpenCanMonitoringWindows does per controller. It reopens
        /// the saved filtered windows, then the unfiltered one, and then clears the helper's
        /// modified state.
        /// </summary>
        public void LoadOpenGlobalMonitoringWindows(string RootNode)
        {
            bool isOpen = true;
            if (m_BusMonitorHelper.m_FilterSettingsDataHandler.GetStartPosition(RootNode))
            {
                bool bIsOpenedBMW = true;
                ushort idFilterID = 0;
                DsFilterSettingsData dFSD = new DsFilterSettingsData();
                while (bIsOpenedBMW)
                {
                    bIsOpenedBMW = m_BusMonitorHelper.m_FilterSettingsDataHandler.GetNextAssoc(ref idFilterID, ref dFSD);
                    if (dFSD.MonitorWindowOpen)
                    {
                        m_BusMonitorHelper.OnOpenNewMonitoringWindow(dFSD.ControllerName, (ushort)dFSD.FilterID, dFSD.FilterName);
                    }

                }
            }



            isOpen = m_DocumentManager.GetUnFilteredCANMonitorWindowStatus(RootNode);

            if (isOpen)
            {
                m_BusMonitorHelper.OnOpenNewMonitoringWindow(RootNode, 0, "Unfiltered");
            }
            m_BusMonitorHelper.ResetModified();
        }
        
        /// <summary>
        /// Writes back, for each controller key, whether its unfiltered window is currently open.
        /// This is the status that LoadOpenCanMonitoringWindows reads on the next load.
        /// </summary>
        private void SaveOpenUnfilteredBMWs()
        {
            bool isOpen = true;
            foreach (KeyValuePair<string, Dictionary<TreeNode, List<TreeNode>>> kvControllerVsdictDBNodeVslistMsgNodes
                in m_dictControllerVsdictDBNodeVslistMsgNodes)
            {
                isOpen = m_BusMonitorHelper.IsUnfilteredBMWOpen(kvControllerVsdictDBNodeVslistMsgNodes.Key);
                m_DocumentManager.UpdateUnFilteredCANMonitorWindowStatus(kvControllerVsdictDBNodeVslistMsgNodes.Key, isOpen);
            }
        }

        /// <summary>
        /// Stores the root's unfiltered-window state under
        /// DsBusManagerWrapperDefines.RootController, the name this save method uses for the root.
        /// </summary>
        private void SaveOpenGlobalUnfilteredBMWs()
        {
            string sRootController = DsBusManagerWrapperDefines.RootController; 
            
                bool isOpen = true;
                isOpen = m_BusMonitorHelper.IsUnfilteredBMWOpen(sRootController);
                m_DocumentManager.UpdateUnFilteredCANMonitorWindowStatus(sRootController, isOpen);
            
        }

        /// <summary>
        /// bApplicationIsRunning is assigned first because it is an out parameter and the early
        /// returns must leave it set. Any exception before the final check gives false.
        /// </summary>
        private bool LoadSDFFile(out bool bApplicationIsRunning, int iMode)
        {
            bool bOK = false;
            bApplicationIsRunning = false;
            try
            {
                // The previous editor is dropped from both this wrapper and the bus monitor helper
                // before a new one is made, so neither keeps a reference to it.
                if (null != m_ParameterEditor)
                {
                    m_ParameterEditor = null;
                    m_BusMonitorHelper.m_ParameterEditor = null;
                    GC.Collect();
                }

                if (null == m_Application)
                {
                    return false;
                }

                // The new editor is shared with the bus monitor helper before Init, so both refer
                // to the same instance.
                m_ParameterEditor = new DsParameterEditorWrapper(m_Application, m_ErrorModuleSupporter);
                m_BusMonitorHelper.m_ParameterEditor = m_ParameterEditor;
                bOK = m_ParameterEditor.Init(m_strSDFFilePath, m_sCurrentBoard, m_AppBoardStatus, iMode, out bApplicationIsRunning);

                


                // When Init succeeds, the SDF is marked present and the load is logged with the
                // SDF path.
                if (bOK)
                {
                    long dwError = 0;
                    SetSDFFilePresent(true);

                    m_ErrorModuleSupporter.CreateLog(DSErrorConstants.IDS_SDFFILELOADED_INFO, m_strSDFFilePath, null, DSERRBMW_DialogEnum.DSERRBMW_LOG_ONLY, ref dwError);
                }
             }
             catch (Exception)
             {
                 return false;
             }

             // The result comes from IsSDFLoaded rather than from Init's return value. By this
             // point m_ParameterEditor has been created, since each earlier failure path has
             // already returned.
             bool bStatus = m_ParameterEditor.IsSDFLoaded(m_strSDFFilePath);

            return bStatus;
        }
    }
}
