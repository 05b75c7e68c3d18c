/*
 * Handles tree-view context menu actions for controller, database (main block) and message nodes,
 * and keeps a per-controller record of messages created on hardware. Click handlers read the
 * selected TreeNode's Tag (cast to tagMainBlock, tagMSG or tagCTRL) and call m_DocumentManager for
 * the model data. They then update the tree, or start a navigation task through the shared
 * ConfigureMessageManager instance, whose IsAddMessage and IsIntialized flags decide whether
 * wizard state is set up again. LoadMessageToHW, DeleteMessageFromHW, IsMessageLoadedOnHW and
 * GetFreeRawMessagesPath share m_dictControllerVsdictDBCNameMessageVsRawOutputPath, keyed by
 * controller name and then by "DBCName#messageKey", which holds the path CreateMessage returns.
 * AddCANMMBlockToTree builds a database node with message and signal children and fills the
 * bus-monitor ID maps; UpdateDatabaseNode and DeleteDatabaseNode later find that node by its Name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

using ControlDesk;

using CANCodingServiceCom;

using dSPACE.CANMM;
using dSPACE.CANMM.CANMMHelper;
using dSPACE.CanCodingLib;
using dSPACE.CANMMGUI;
using dSPACE.CANMMGUI.DSElements;
using dSPACE.Runtime;
using dSPACE.Runtime.Diagnostics;
using dSPACE.Runtime.Instrumentation;
using dSPACE.Runtime.HighLevelAccess;
using dSPACE.Runtime.RealTimeInterfaceAccess;
using dSPACE.Settings.WorkspaceSettings;

using MonitorHelper;
using DBCHandlerServerAssembly;
using DSAPFramework;
using APIHelperAssembly;
using TrcParserComponentAssembly;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using System.Xml.Serialization;
using Microsoft.ApplicationBlocks.UIProcess;
using dSPACE.CANMMGUI.DSCheckBoxListViewer;
using IndexedSTreeListViewer;
using BusMonitorViewHelper;

using System.Runtime.CompilerServices;
using BusManagerWrapper.Lib;
using dSPACE.CANMMGUI.DSTreeNodeHelper;
using dSPACE.CANMMGUI.CANMessageListViewer;
using dSPACE.CANMMGUI.DSDAQCreator;
using BusManagerDynamicalPart;
using dSPACE.CANMMGUI.DSDBLoader;
using dSPACE.CANMMGUI.DSDocumentManager;
using CANMMMonitorDAQ_4dNET;

namespace BusManagerWrapper
{
    public partial class DsBusManagerWrapper : IBusManagerWrapper, IDisposable, ICanReplayStatus ,IDynamicCanMessage
    {
   
        /// <summary>
        /// Deactivates the selected database node, whose Tag must be a tagMainBlock and whose
        /// parent is the controller node; the parent's Text is used as the controller name.
        /// Messages are unloaded first, and the database is removed from the active list and the
        /// node marked inactive only when that unload reports success, so a failed unload leaves
        /// both the model and the tree as they were. Any exception, including a Tag of another
        /// type, is caught and ignored.
        /// </summary>
        private void UDDBDeactivate_Click(Object sender, EventArgs e)
        {
            TreeNode node = m_TreeControl.SelectedNode;
            TreeNode parentNode = node.Parent;
            bool bRet = false;
            try
            {

                DsBusManagerWrapper.tagMainBlock tMainBlock = (DsBusManagerWrapper.tagMainBlock)node.Tag;
                string sDBCName = tMainBlock.DBCName;
                string sMainBlockName = tMainBlock.MainBlockName;
                // LoadUnloadMessages is called with false to unload; its boolean result is the
                // only thing that decides whether the active state changes below.
                bRet = LoadUnloadMessages(node, parentNode.Text, false);
                if (bRet)
                {
                    m_DocumentManager.RemoveActiveDataBase(parentNode.Text.Trim(), sDBCName, sMainBlockName);
                    node.ImageIndex = node.SelectedImageIndex = 39;
                    // The updated tag is written back to node.Tag so that later handlers reading
                    // the node see bIsActiveImage as false.
                    tMainBlock.bIsActiveImage = false;
                    node.Tag = tMainBlock;
                }
            }
            catch (System.Exception ex)
            {
            }
        }
        /// <summary>
        /// Opens the transmit layout for the selected message node. The node's tagMSG supplies the
        /// controller, database and message ID. The main block is looked up first because
        /// GetRTIMessage needs its m_sName. pMsg starts as null and is filled by reference;
        /// OpenTxLayout receives both pMsg and the bSuccess flag, along with the node's index among
        /// its siblings.
        /// </summary>
        private void MSGEditMessageLayout_Click(Object sender, EventArgs e)
        {
            DSRTIMessage pMsg = null;
            DsBusManagerWrapper.tagMSG tMsg;
            tMsg = (DsBusManagerWrapper.tagMSG)m_TreeControl.SelectedNode.Tag;
            DSRTICANMMMainBlock MainBlock = m_DocumentManager.GetRTICANMMMainBlock(tMsg.sControllerName, tMsg.sDBCName);
            bool bSuccess = m_DocumentManager.GetRTIMessage(tMsg.sControllerName, tMsg.sDBCName, MainBlock.m_sName, tMsg.strMsgID, ref pMsg);
            OpenTxLayout(pMsg, MainBlock, m_TreeControl.SelectedNode.Index, tMsg.sControllerName, tMsg, bSuccess);
        }

        /// <summary>
        /// Starts the AddTXMessage navigation task for the selected database node, whose parent
        /// must be a controller node tagged with tagCTRL. Every non-null message already in the
        /// main block is first registered with the shared ConfigureMessageManager through
        /// AddPresentMessages. The wizard state (flag, database name, selected controller and CAN
        /// unique ID) is set only while IsAddMessage is false, so a click during an open session
        /// registers messages again but does not restart the task.
        /// </summary>
        private void UDDBAddMessage_Click(Object sender, EventArgs e)
        {
            DsBusManagerWrapper.tagMainBlock tMainBlock = (DsBusManagerWrapper.tagMainBlock)m_TreeControl.SelectedNode.Tag;
            TreeNode parentNode = m_TreeControl.SelectedNode.Parent;
            DsBusManagerWrapper.tagCTRL tParentTag = (DsBusManagerWrapper.tagCTRL)parentNode.Tag;
            DSRTIMessage[] tMessages = null;
            try
            {
                // Here the controller name comes from the parent node's Name. A null array from
                // GetRTIMessages makes the foreach throw, which ends in the catch below that
                // resets the add-message state.
                tMessages = m_DocumentManager.GetRTIMessages(parentNode.Name, tMainBlock.DBCName, tMainBlock.MainBlockName);
                foreach (DSRTIMessage tTempMessage in tMessages)
                {
                    if (tTempMessage != null)
                    {
                        BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.AddPresentMessages(tTempMessage);
                    }
                }
                if (!(BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.IsAddMessage))
                {
                    BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.IsAddMessage = true;
                    BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.AddMessageDBCName = tMainBlock.DBCName;
                    ConfigureTXMsgController.SelectedControllerName = parentNode.Name;
                    ConfigureTXMsgController.SelectedControllerCANUniqueID = tParentTag.sCANUniqueID;
                    BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.SetBusManagerInstance(this, "AddTXMessage");
                    // A false result is handled as every message of this database already being
                    // configured: the user is told, and the AddTXMessage data is cleared instead
                    // of opening the wizard.
                    if (SetNonConfiguredMessagesInfo(ConfigureTXMsgController.SelectedControllerName, tMainBlock.DBCName))
                        UIPManager.StartNavigationTask("AddTXMessage");
                    else
                    {
                        MessageBox.Show("All the messages are already configured.", "ControlDesk", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.ClearData("AddTXMessage");
                    }
                }
            }
            catch (System.Exception ex)
            {
                // On any failure, the add-message flag is cleared and the collected present
                // messages are dropped, so the next click starts a fresh session.
                BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.IsAddMessage = false;
                BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.ClearAddedMessages();
                DsUtils.SetStackTraceMessage("Error....:Error adding message to selected UDDB " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Starts the wizard for adding a user-defined database to the selected controller node.
        /// Any exception from setup or navigation resets IsAddMessage, the added messages and the
        /// NewConfigureTXMessageWizard data before it is logged, so the manager is ready for a new
        /// attempt.
        /// </summary>
        private void CTRLAddDatabase_Click(Object sender, EventArgs e)
        {
            try
            {
                CreateAddDatabaseDetails();
            }
            catch (System.Exception ex)
            {
                BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.IsAddMessage = false;
                BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.ClearAddedMessages();
                BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.ClearData("NewConfigureTXMessageWizard");
                DsUtils.SetStackTraceMessage("Error:...:Error starting 'Add User Defined Database' wizard " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Prepares wizard state once per session and then starts the NewConfigureTXMessageWizard
        /// task in either case. While IsIntialized is false, the selected node's name and CAN
        /// unique ID are stored in ConfigureTXMsgController, the manager is bound to this instance,
        /// and variation index settings are collected. The selected node's Tag must be a tagCTRL.
        /// Exceptions are thrown on to CTRLAddDatabase_Click, which resets the manager.
        /// </summary>
        private void CreateAddDatabaseDetails()
        {
            try
            {
                // When IsIntialized is already true, an earlier setup is still held by the
                // manager, so only navigation is started and the stored controller is reused even
                // if another controller node is now selected.
                if (!(BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.IsIntialized))
                {
                    ConfigureTXMsgController.SelectedControllerName = m_TreeControl.SelectedNode.Name;
                    ConfigureTXMsgController.SelectedControllerCANUniqueID = ((DsBusManagerWrapper.tagCTRL)m_TreeControl.SelectedNode.Tag).sCANUniqueID;
                    BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.SetBusManagerInstance(this, "NewConfigureTXMessageWizard");
                    // SetVariationIndexSettings reads
                    // ConfigureTXMsgController.SelectedControllerName rather than its parameter,
                    // so the assignment above must come first.
                    SetVariationIndexSettings(ConfigureTXMsgController.SelectedControllerName);
                }
                UIPManager.StartNavigationTask("NewConfigureTXMessageWizard");
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Records one variation index entry for each non-null main block of the controller. Blocks
        /// whose m_sUDBB is null go to AddVariationIndexSettings and the others to
        /// AddUDBBVariationIndexSettings; both kinds of entry carry the same fields. On failure the
        /// manager is reset (IsAddMessage and IsIntialized false, data cleared), so a partial list
        /// is not kept. The exception is not passed on, so CreateAddDatabaseDetails still starts
        /// navigation.
        /// </summary>
        private void SetVariationIndexSettings(string sControllerName)
        {
            try
            {
                // A null result adds no entries and leaves the manager as it is.
                DSRTICANMMMainBlock[] objAllMainBlocks = m_DocumentManager.GetControllerCANMMMainBlock(ConfigureTXMsgController.SelectedControllerName);
                if (objAllMainBlocks != null)
                {
                    ConfigureMessageManager.RTDBVariationIndexSettings tRTDBVariationSettings;
                    foreach (DSRTICANMMMainBlock each in objAllMainBlocks)
                    {
                        if (each != null)
                        {
                            if (each.m_sUDBB == null)
                            {
                                tRTDBVariationSettings = new ConfigureMessageManager.RTDBVariationIndexSettings();
                                tRTDBVariationSettings.sControllerName = ConfigureTXMsgController.SelectedControllerName;
                                tRTDBVariationSettings.dbcName = each.m_DBLink.m_sDBCName;
                                tRTDBVariationSettings.dbcID = each.m_DBLink.m_sDBId;
                                tRTDBVariationSettings.attCANMMIndex = each.m_sIndex;
                                tRTDBVariationSettings.attCANMMName = each.m_sName;
                                tRTDBVariationSettings.sVariationIndex = each.m_GeneralInfo.m_sVariation;
                                BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.AddVariationIndexSettings(tRTDBVariationSettings);
                            }
                            else
                            {
                                tRTDBVariationSettings = new ConfigureMessageManager.RTDBVariationIndexSettings();
                                tRTDBVariationSettings.sControllerName = ConfigureTXMsgController.SelectedControllerName;
                                tRTDBVariationSettings.dbcName = each.m_DBLink.m_sDBCName;
                                tRTDBVariationSettings.dbcID = each.m_DBLink.m_sDBId;
                                tRTDBVariationSettings.attCANMMIndex = each.m_sIndex;
                                tRTDBVariationSettings.attCANMMName = each.m_sName;
                                tRTDBVariationSettings.sVariationIndex = each.m_GeneralInfo.m_sVariation;
                                BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.AddUDBBVariationIndexSettings(tRTDBVariationSettings);
                            }
                        }
                    }

                }
            }
            catch (System.Exception ex)
            {
                DsUtils.SetStackTraceMessage("Error:...Could not set 'Variation Index'settings " + ex.StackTrace);
                BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.IsAddMessage = false;
                BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.IsIntialized = false;
                BusManagerWrapper.Lib.ConfigureMessageManager.configueManagerInstance.ClearData();
            }
        }

        /// <summary>
        /// Reports whether the file named by sSearchAssemblyName can be loaded from the folder of
        /// the executing assembly. The folder is cut at the last backslash, which is dropped, so
        /// sSearchAssemblyName must begin with a separator: a location of ...\dir\a.dll gives
        /// ...\dir, and "\b.dll" then loads ...\dir\b.dll. Any load exception yields false.
        /// </summary>
        bool LoadAssemblies(String assemblyName, String sSearchAssemblyName)
        {
            Assembly tempAssem;
            Assembly CurrentAssembly = Assembly.GetExecutingAssembly();
            String AssemblyPath = String.Empty;
            String sRequiredAssemblyName = String.Empty;
            bool bIsSuccess = true;

            CurrentAssembly = Assembly.GetExecutingAssembly();
            AssemblyPath = Assembly.GetExecutingAssembly().Location;
            AssemblyPath = AssemblyPath.Substring(0, AssemblyPath.LastIndexOf(('\\')));
            AssemblyName[] tRefAssembliesrefer = CurrentAssembly.GetReferencedAssemblies();
            try
            {
                // Assembly.LoadFrom throws for a missing or invalid file rather than returning
                // null, so such failures reach the catch below.
                tempAssem = Assembly.LoadFrom(AssemblyPath + sSearchAssemblyName);
                if (tempAssem == null)
                {
                    bIsSuccess = false;
                }
                else
                {
                    bIsSuccess = true;
                }
            }
            catch
            {
                bIsSuccess = false;
            }
            return bIsSuccess;
        }

        /// <summary>
        /// Deletes the selected message from a user-defined database after the user confirms with
        /// OK; only databases whose tag has bIsUDDB set are affected. The message node's parent is
        /// the database node (tagMainBlock), and the Text of its grandparent names the controller.
        /// tMsg.strMsgID is parsed as an integer and passed to the m_Messages indexer, so a
        /// non-numeric ID leaves everything unchanged. On success, the message is removed from the
        /// model, its configured status is set to "0", its tree node is removed and m_bModified is
        /// set.
        /// </summary>
        private void MSGDeleteMessage_Click(Object sender, EventArgs e)
        {
            try
            {
                TreeNode node = m_TreeControl.SelectedNode;
                TreeNode parentNode = node.Parent;
                DsBusManagerWrapper.tagMSG tMsg = (DsBusManagerWrapper.tagMSG)node.Tag;
                DsBusManagerWrapper.tagMainBlock tMainBlock = (DsBusManagerWrapper.tagMainBlock)parentNode.Tag;
                DialogResult YesOrNo = MessageBox.Show("Do you really want to delete the message?", "ControlDesk", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);

                if (YesOrNo == DialogResult.OK && !(tMainBlock.Equals(null)) && tMainBlock.bIsUDDB)
                {
                    DSRTICANMMMainBlock pMainBlock = m_DocumentManager.GetMainBlock(parentNode.Parent.Text, tMainBlock.DBCName, tMainBlock.MainBlockName);
                    int nMessageIndex;
                    if (Int32.TryParse(tMsg.strMsgID, out nMessageIndex))
                    {
                        // If the indexer returns null for this value, nothing is deleted and
                        // nothing is reported.
                        DSRTIMessage pMessage = pMainBlock.m_Settings.m_Messages[nMessageIndex];
                        if (pMessage != null)
                        {
                            m_DocumentManager.DeleteRTIMessage(pMessage, parentNode.Parent.Text, tMainBlock.DBCName);
                            m_DocumentManager.SetConfiguredStatus(pMainBlock.m_DBLink.m_sDBId, pMainBlock.m_DBLink.m_sDBCName, "0", pMessage.m_sName);
                            DeleteMessageNode(parentNode.Parent.Text, tMainBlock.DBCName, pMessage.m_sName);
                            m_bModified = true;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                DsUtils.SetStackTraceMessage("Error:....Error deleting message from UDDB." + ex.StackTrace);
            }
        }



        /// <summary>
        /// Deletes the selected user-defined database after confirmation. CheckActiveDatabase,
        /// given the controller's CAN unique ID and the block name, returns an index. For a
        /// non-negative index, messages are unloaded and the database is removed from the active
        /// list before deletion; for -1 there is nothing to unload. A failed unload shows an error
        /// and keeps the database. An index below -1 matches none of the branches, so nothing
        /// happens.
        /// </summary>
        private void UDDBDelete_Click(Object sender, EventArgs e)
        {
            DialogResult YesOrNo = MessageBox.Show("Do you really want to delete the UDDB?", "ControlDesk", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            if (YesOrNo == DialogResult.OK)
            {
                bool bRet = false;
                try
                {
                    TreeNode node = m_TreeControl.SelectedNode;
                    DsBusManagerWrapper.tagMainBlock tMainBlock = (DsBusManagerWrapper.tagMainBlock)node.Tag;
                    DsBusManagerWrapper.tagCTRL tCtrl = (DsBusManagerWrapper.tagCTRL)node.Parent.Tag;
                    // Here the controller name is the parent node's Name, whereas
                    // UDDBDeactivate_Click uses the parent's Text.
                    string sControllerName = node.Parent.Name;
                    int nIndex = m_DocumentManager.CheckActiveDatabase(tCtrl.sCANUniqueID, tMainBlock.MainBlockName, true);
                    if (nIndex >= 0)
                    {
                        bRet = LoadUnloadMessages(node, sControllerName, false);
                        if (bRet)
                        {
                            m_DocumentManager.RemoveActiveDataBase(sControllerName, tMainBlock.DBCName, tMainBlock.MainBlockName);
                        }
                    }
                    if (!bRet && (nIndex >= 0))
                    {
                        MessageBox.Show("Error while deleting a UDDB", "Control Desk", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // Worked cases: index 2 with a successful unload deletes; index 2 with a
                    // failed unload only shows the error; index -1 deletes without unloading.
                    if (bRet || nIndex == -1)
                    {
                        DeleteDatabaseDetails(sControllerName, tMainBlock);
                    }
                }
                catch (Exception ex)
                {
                    DsUtils.SetStackTraceMessage("Error while deleting a UDDB. " + ex.Message);
                }
            }
        }


        /// <summary>
        /// Removes a database from the tree first and the model second. DeleteAllMessageNodes reads
        /// the message list from m_DocumentManager by controller, database and block name, so it
        /// has to run before DeleteRTICANMMBlock and DeleteDatabase remove that block. The database
        /// node is then removed, the CANMM block and the database entry are deleted, and
        /// m_bModified is set.
        /// </summary>
        private void DeleteDatabaseDetails(string sControllerName, DsBusManagerWrapper.tagMainBlock tMainBlock)
        {
            DeleteAllMessageNodes(sControllerName, tMainBlock.DBCName, tMainBlock.MainBlockName);
            DeleteDatabaseNode(sControllerName, tMainBlock.DBCName);
            // The block is found by controller and DBC name only; MainBlockName is not part of
            // this lookup.
            DSRTICANMMMainBlock MainBlockToDelete = m_DocumentManager.GetRTICANMMMainBlock(sControllerName, tMainBlock.DBCName);
            m_DocumentManager.DeleteRTICANMMBlock(sControllerName, MainBlockToDelete);
            m_DocumentManager.DeleteDatabase(tMainBlock.DBCName,tMainBlock.DBId);
            m_bModified = true;
        }


        /// <summary>
        /// Removes the tree node of every message that the document manager lists for the given
        /// block, matching by message name through DeleteMessageNode. A null array from
        /// GetRTIMessages makes the foreach throw; the exception reaches the catch in
        /// UDDBDelete_Click.
        /// </summary>
        private void DeleteAllMessageNodes(string ContrlName, string DbcName, string sMainBlockName)
        {
            DSRTIMessage[] tMessages = m_DocumentManager.GetRTIMessages(ContrlName, DbcName, sMainBlockName);
            foreach (DSRTIMessage tMsg in tMessages)
            {
                DeleteMessageNode(ContrlName, DbcName, tMsg.m_sName);
            }
        }

        /// <summary>
        /// Creates a message on hardware through CreateMessage and, on success, records the
        /// returned free raw messages path for the controller under the key "DBCName#messageKey".
        /// For example, database Body with key Msg1 is stored as "Body#Msg1". If the outer
        /// dictionary is null, nothing is created and false is returned. A duplicate key makes
        /// Dictionary.Add throw after the message was created, and the catch then returns false.
        /// </summary>
        private Boolean LoadMessageToHW(string sControllerName, string sDBCName, string sMessageNameKey, string bstrStartPathFreeRawMessages,
        string bstrSDFName, bool IsTXMessage)
        {
            Dictionary<string, string> dictDBCMessageVRawOutputPath = null;
            string bstrFreeRawMessagesPath = string.Empty;
            bool bLoadSuccess = false;
            try
            {
                if (m_dictControllerVsdictDBCNameMessageVsRawOutputPath != null)
                {
                    // The inner dictionary is created and stored before CreateMessage runs, so a
                    // controller keeps an empty entry even when the load fails.
                    if (!m_dictControllerVsdictDBCNameMessageVsRawOutputPath.ContainsKey(sControllerName))
                    {
                        dictDBCMessageVRawOutputPath = new Dictionary<string, string>();
                        m_dictControllerVsdictDBCNameMessageVsRawOutputPath.Add(sControllerName, dictDBCMessageVRawOutputPath);
                    }
                    else
                        dictDBCMessageVRawOutputPath = m_dictControllerVsdictDBCNameMessageVsRawOutputPath[sControllerName];

                    bLoadSuccess = CreateMessage(bstrStartPathFreeRawMessages, bstrSDFName, null /* since message to be created with default context */, IsTXMessage, out bstrFreeRawMessagesPath);
                    if (bLoadSuccess)
                    {
                        dictDBCMessageVRawOutputPath.Add(sDBCName + "#" + sMessageNameKey, bstrFreeRawMessagesPath);
                    }
                    else
                    {
                        DsUtils.SetStackTraceMessage("Warning...:Message can not be loaded on HW");
                    }
                }
            }
            catch (System.Exception ex)
            {
                DsUtils.SetStackTraceMessage("Error:....Message Can't be loaded on HW " + ex.StackTrace);
                bLoadSuccess = false;
            }
            return bLoadSuccess;
        }

        /// <summary>
        /// Removes a hardware message that LoadMessageToHW recorded. When the "DBCName#messageKey"
        /// entry exists, its stored path is passed to DeleteMessage, and the entry is dropped only
        /// if that succeeds, so a failed delete keeps the path for a later attempt. A message that
        /// was never recorded counts as success after a warning, so callers can unload without
        /// checking first. Exceptions return false.
        /// </summary>
        private bool DeleteMessageFromHW(string sControllerName, string sSDFName, string sDBCName, string sMessageNameKey, bool IsTXMessage)
        {
            string strReturnMessage = string.Empty;
            bool bLoadSuccess = false;
            try
            {
                // Going through IsMessageLoadedOnHW ensures that both dictionary lookups below
                // find their keys.
                if (IsMessageLoadedOnHW(sControllerName,sDBCName,sMessageNameKey))
                {
                    Dictionary<string, string> dictDBCMessageVRawOutputPath = m_dictControllerVsdictDBCNameMessageVsRawOutputPath[sControllerName];
                    strReturnMessage = Convert.ToString(dictDBCMessageVRawOutputPath[sDBCName + "#" + sMessageNameKey]);
                    bLoadSuccess = DeleteMessage(strReturnMessage, sSDFName,IsTXMessage);
                    if (bLoadSuccess)
                    {
                        dictDBCMessageVRawOutputPath.Remove(sDBCName + "#" + sMessageNameKey);
                        bLoadSuccess = true;
                    }
                }
                else
                {
                    DsUtils.SetStackTraceMessage("Warning:....Selected message is not loaded on hardware.");
                    bLoadSuccess = true;
                }
            }
            catch (System.Exception ex)
            {
                DsUtils.SetStackTraceMessage("Error:....Selecte Message can not be deleted from hardware" + ex.StackTrace);
                bLoadSuccess = false;
            }
            return bLoadSuccess;
        }

        /// <summary>
        /// Returns true only if the controller has a recorded path under "DBCName#messageKey". A
        /// missing controller entry returns false at once. A null outer dictionary leaves the inner
        /// one null, which also gives false. Exceptions are logged and give false.
        /// </summary>
        private bool IsMessageLoadedOnHW(string sControllerName, string sDBCName, string sMessageNameKey)
        {
            Dictionary<string, string> dictDBCMessageVRawOutputPath = null;
            bool bIsLoaded = false;
            try
            {
                if (m_dictControllerVsdictDBCNameMessageVsRawOutputPath != null)
                {
                    if (m_dictControllerVsdictDBCNameMessageVsRawOutputPath.ContainsKey(sControllerName))
                        dictDBCMessageVRawOutputPath = m_dictControllerVsdictDBCNameMessageVsRawOutputPath[sControllerName];
                    else return false;
                }
                if (dictDBCMessageVRawOutputPath != null)
                {
                    bIsLoaded = dictDBCMessageVRawOutputPath.ContainsKey(sDBCName + "#" + sMessageNameKey);
                }
                else
                {
                    bIsLoaded = false;
                }
            }
            catch (System.Exception ex)
            {
                DsUtils.SetStackTraceMessage("Error:...." + ex.StackTrace);
            }
            return bIsLoaded;
        }

        /// <summary>
        /// Passes straight through to DynamicCANMessages.DeleteMessage and throws any exception on
        /// to the caller; DeleteMessageFromHW turns it into false.
        /// </summary>
        public bool DeleteMessage(string bstrFreeRawMessagesPath, string bstrSDFName, bool IsTXMessage)
        {
            bool bRet = false;
            try
            {
                bRet = DynamicCANMessages.DeleteMessage(bstrFreeRawMessagesPath, bstrSDFName, IsTXMessage);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return bRet;
        }

        /// <summary>
        /// Passes straight through to DynamicCANMessages.CreateMessage, with the out path starting
        /// as an empty string. Exceptions are thrown on to the caller, and LoadMessageToHW catches
        /// them and returns false.
        /// </summary>
        public bool CreateMessage(string bstrStartPathFreeRawMessages, string bstrSDFName,
                                                   ICanMessageProperty a_ICanMessageProp, bool IsTXMessage, out string bstrFreeRawMessagesPath)
        {
            bool bRet = false;
            bstrFreeRawMessagesPath = string.Empty;
            try
            {
                bRet = DynamicCANMessages.CreateMessage(bstrStartPathFreeRawMessages, bstrSDFName,
                                                               a_ICanMessageProp, IsTXMessage, out bstrFreeRawMessagesPath);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return bRet;
        }
        
        /// <summary>
        /// Returns the path that LoadMessageToHW recorded for the controller and
        /// "DBCName#messageKey", or an empty string. For a known controller with an unknown key,
        /// the dictionary indexer throws KeyNotFoundException, which is logged and also yields an
        /// empty string.
        /// </summary>
        public string GetFreeRawMessagesPath(string sControllerName, string sDBCName, string sMessageNameKey)
        {
            Dictionary<string, string> dictDBCMessageVRawOutputPath = null;
            string strReturnMessage = string.Empty;
            try
            {
                if (m_dictControllerVsdictDBCNameMessageVsRawOutputPath != null &&
                    m_dictControllerVsdictDBCNameMessageVsRawOutputPath.ContainsKey(sControllerName))
                {
                    dictDBCMessageVRawOutputPath = m_dictControllerVsdictDBCNameMessageVsRawOutputPath[sControllerName];
                }
                if (dictDBCMessageVRawOutputPath != null)
                {
                    strReturnMessage = dictDBCMessageVRawOutputPath[sDBCName + "#" + sMessageNameKey];
                }
            }
            catch (System.Exception ex)
            {
                DsUtils.SetStackTraceMessage("Error:...." + ex.StackTrace);
            }
            return strReturnMessage;
        }

        /// <summary>
        /// Adds one CANMM main block as a database node under the controller node and fills the
        /// lookup tables built on it. For the bus monitor helper, it records the block's CAN unique
        /// ID per controller and, for each ECU name, the message IDs that GetMessagesForECU
        /// returns. It appends the DBC name to the controller's database lists, registers the new
        /// node with its list of message nodes, and builds the message and signal child nodes. Any
        /// exception is logged, which can leave the maps partly filled.
        /// </summary>
        private void AddCANMMBlockToTree(string sControllerName, DSRTICANMMMainBlock tMainBlock)
        {
            Dictionary<uint, uint> m_dictCANUniqueIDs = null;
            Dictionary<string, Dictionary<uint, uint>> m_dictNodeVsdictMsgID = null;
            List<string> tDatabaseList = null;
            string sDBCName = string.Empty;
            // Find matches node Name across all levels, and the first match is used. With no
            // match, indexing element 0 throws IndexOutOfRangeException outside the try, so the
            // exception reaches the caller.
            TreeNode[] strNodeSearchArray = m_TreeControl.Nodes.Find(sControllerName, true);
            TreeNode ctrlNode = strNodeSearchArray[0];
            try
            {
                if (ctrlNode != null)
                {
                    // The helper's maps are created for a controller on first use and reused on
                    // later calls, so several blocks on one controller share one set of CAN unique
                    // IDs and one ECU map.
                    if (!m_BusMonitorHelper.m_dictControllerVsdictCANUniqueIDs.ContainsKey(sControllerName))
                    {
                        m_dictCANUniqueIDs = new Dictionary<uint, uint>();
                        m_BusMonitorHelper.m_dictControllerVsdictCANUniqueIDs.Add(sControllerName, m_dictCANUniqueIDs);
                    }
                    else
                    {
                        m_dictCANUniqueIDs = m_BusMonitorHelper.m_dictControllerVsdictCANUniqueIDs[sControllerName];
                    }
                    if (tMainBlock.m_GeneralInfo.m_sCANUniqueID != null)
                    {
                        // Convert.ToUInt32 parses a decimal string, so "12" gives 12. The value is
                        // stored as both key and value, so the dictionary acts as a set.
                        uint nCanUniqueID = Convert.ToUInt32(tMainBlock.m_GeneralInfo.m_sCANUniqueID); ;
                        if (!m_dictCANUniqueIDs.ContainsKey(nCanUniqueID))
                            m_dictCANUniqueIDs.Add(nCanUniqueID, nCanUniqueID);
                    }
                    if (!m_BusMonitorHelper.m_dictConttrollerVsdictNodeVsdictMsgID.ContainsKey(sControllerName))
                    {
                        m_dictNodeVsdictMsgID = new Dictionary<string, Dictionary<uint, uint>>();
                        m_BusMonitorHelper.m_dictConttrollerVsdictNodeVsdictMsgID.Add(sControllerName, m_dictNodeVsdictMsgID);
                    }
                    else
                    {
                        m_dictNodeVsdictMsgID = m_BusMonitorHelper.m_dictConttrollerVsdictNodeVsdictMsgID[sControllerName];
                    }
                    
                    DSECUData[] ECUData = GetECUList(tMainBlock.m_DBLink.m_sDBCName, tMainBlock.m_DBLink.m_sDBId);
                    // ECUs from two sources feed the same per-ECU ID sets: first the database's
                    // ECU list, then the block's RTI ECU settings. The ContainsKey checks keep
                    // each ID once, so ID 256 returned for ECU A by both passes is stored once.
                    for (int nECU = 0; nECU < ECUData.Length; nECU++)
                    {
                        Dictionary<uint, uint> dictMsgID = null;
                        if (m_dictNodeVsdictMsgID != null)
                        {
                            if (!m_dictNodeVsdictMsgID.ContainsKey(ECUData[nECU].m_sECUName))
                            {
                                dictMsgID = new Dictionary<uint, uint>();
                                m_dictNodeVsdictMsgID.Add(ECUData[nECU].m_sECUName, dictMsgID);
                            }
                            else
                            {
                                dictMsgID = m_dictNodeVsdictMsgID[ECUData[nECU].m_sECUName];
                            }
                        }
                        // A null result skips this ECU, and null entries in the array are skipped
                        // as well; m_sID is parsed as a decimal UInt32.
                        DSRTIMessage[] tECUMessages = GetMessagesForECU(ECUData[nECU].m_sECUName, tMainBlock.m_DBLink.m_sDBCName, sControllerName, tMainBlock.m_sName);
                        if (tECUMessages != null)
                        {
                            foreach (DSRTIMessage tTempMessage in tECUMessages)
                            {
                                if (tTempMessage != null)
                                {
                                    uint nMsgID = Convert.ToUInt32(tTempMessage.m_sID);
                                    if (dictMsgID != null)
                                    {
                                        if (!dictMsgID.ContainsKey(nMsgID))
                                            dictMsgID.Add(nMsgID, nMsgID);
                                    }
                                }
                            }

                        }
                    }
                    // GetRTICANMMECU receives the block's ECU settings together with the database
                    // ECU data; a null result skips this second pass.
                    DSRTIECUSettings[] rtiECUList = GetRTICANMMECU(tMainBlock.m_Settings.m_ECUSettings.ECUList, ECUData);
                    if (rtiECUList != null)
                    {
                        for (int nECU = 0; nECU < rtiECUList.Length; nECU++)
                        {
                            Dictionary<uint, uint> dictMsgID = null;
                            if (m_dictNodeVsdictMsgID != null)
                            {
                                if (!m_dictNodeVsdictMsgID.ContainsKey(rtiECUList[nECU].m_sName))
                                {
                                    dictMsgID = new Dictionary<uint, uint>();
                                    m_dictNodeVsdictMsgID.Add(rtiECUList[nECU].m_sName, dictMsgID);
                                }
                                else
                                {
                                    dictMsgID = m_dictNodeVsdictMsgID[rtiECUList[nECU].m_sName];
                                }
                            }
                            DSRTIMessage[] tECUMessages = GetMessagesForECU(rtiECUList[nECU].m_sName, tMainBlock.m_DBLink.m_sDBCName, sControllerName, tMainBlock.m_sName);
                            if (tECUMessages != null)
                            {
                                foreach (DSRTIMessage tTempMessage in tECUMessages)
                                {
                                    if (tTempMessage != null)
                                    {
                                        uint nMsgID = Convert.ToUInt32(tTempMessage.m_sID);
                                        if (dictMsgID != null)
                                        {
                                            if (!dictMsgID.ContainsKey(nMsgID))
                                                dictMsgID.Add(nMsgID, nMsgID);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The display text combines the CAN name with the DBC file name: CAN name Bus1
                    // and DBC Body give "Bus1 [Body.dbc]". The node Name stays the bare DBC name
                    // so that Find calls in UpdateDatabaseNode and DeleteDatabaseNode can match
                    // it.
                    sDBCName = tMainBlock.m_GeneralInfo.m_sCANName + " [" + tMainBlock.m_DBLink.m_sDBCName + ".dbc]";
                    if (!m_dictControllerNameVsDBNameList.ContainsKey(sControllerName))
                    {
                        tDatabaseList = new List<string>();
                        m_dictControllerNameVsDBNameList.Add(sControllerName, tDatabaseList);
                    }
                    else
                        tDatabaseList = m_dictControllerNameVsDBNameList[sControllerName];
                    // This list gains the DBC name on every call, so adding the same database
                    // twice lists it twice; m_dictControllerVsDatabase below keeps each name only
                    // once.
                    tDatabaseList.Add(tMainBlock.m_DBLink.m_sDBCName);
                    m_dictControllerNameVsDBNameList[sControllerName] = tDatabaseList;

                    List<string> tempDatabase = null;
                    if (!m_dictControllerVsDatabase.ContainsKey(sControllerName))
                    {
                        tempDatabase = new List<string>();
                        tempDatabase.Add(tMainBlock.m_DBLink.m_sDBCName);
                        m_dictControllerVsDatabase.Add(sControllerName, tempDatabase);
                    }
                    else if (!m_dictControllerVsDatabase[sControllerName].Contains(tMainBlock.m_DBLink.m_sDBCName))
                    {
                        m_dictControllerVsDatabase[sControllerName].Add(tMainBlock.m_DBLink.m_sDBCName);
                    }

                    // This map is keyed by the TreeNode object itself. The list stored for the new
                    // node is the same instance that collects the message nodes below.
                    Dictionary<TreeNode, List<TreeNode>> DictDBNodeMsgNodes = null;
                    if (!m_dictControllerVsdictDBNodeVslistMsgNodes.ContainsKey(sControllerName))
                    {
                        DictDBNodeMsgNodes = new Dictionary<TreeNode, List<TreeNode>>();
                        m_dictControllerVsdictDBNodeVslistMsgNodes.Add(sControllerName, DictDBNodeMsgNodes);
                    }
                    else
                    {
                        DictDBNodeMsgNodes = m_dictControllerVsdictDBNodeVslistMsgNodes[sControllerName];
                    }

                    TreeNode tDBNode = new TreeNode(sDBCName);
                    tDBNode.Name = tMainBlock.m_DBLink.m_sDBCName;
                    List<TreeNode> tTreeNodes = new List<TreeNode>();
                    DictDBNodeMsgNodes.Add(tDBNode, tTreeNodes);

                    tDBNode.ContextMenuStrip = m_mnuRTDB;
                    tDBNode.ImageIndex = tDBNode.SelectedImageIndex = 3;
                    ctrlNode.Nodes.Add(tDBNode);

                    if (tMainBlock.m_bHasMessages)
                    {
                        // m_bHasMessages guards access to m_arrMsg. Each message becomes a node
                        // named by its message name, which DeleteMessageNode and Find rely on
                        // later.
                        foreach (DSRTIMessage each in tMainBlock.m_Settings.m_Messages.m_arrMsg)
                        {
                            TreeNode tMsgNode = new TreeNode(each.m_sName);
                            tMsgNode.Name = each.m_sName;
                            tTreeNodes.Add(tMsgNode);
                            DsBusManagerWrapper.tagMSG MsgTag;
                            MsgTag = new DsBusManagerWrapper.tagMSG();
                            // strMsgID keeps m_sID as a string; MSGDeleteMessage_Click later
                            // parses it back to an integer.
                            MsgTag.strMsgID = each.m_sID;
                            MsgTag.m_nMsgDirection = each.m_iDirection;
                            MsgTag.strMsgName = each.m_sName;
                            MsgTag.strRXLayoutName = null;
                            MsgTag.strTXLayoutName = null;
                            MsgTag.sControllerName = sControllerName;
                            MsgTag.sDBCName = tMainBlock.m_DBLink.m_sDBCName;
                            // Each message node gets its own empty ContextMenuStrip, while
                            // database and signal nodes share m_mnuRTDB and m_mnuSignal.
                            tMsgNode.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
                            // The image index follows the message direction: direction 1 gives 5
                            // and direction 2 gives 6.
                            tMsgNode.ImageIndex = tMsgNode.SelectedImageIndex = 5 + each.m_iDirection - 1;
                            m_BusMonitorHelper.AddControllerMsgID(sControllerName, Convert.ToUInt32(each.m_sID), each.m_sName, each.m_iDirection);
                            // ctrlNode.Parent is dereferenced here, so a controller node at the
                            // top level of the tree throws, and the outer catch stops the
                            // remaining messages.
                            TreeNode uddbNode = ctrlNode.Parent;
                            m_BusMonitorHelper.AddControllerMsgID(uddbNode.Text, Convert.ToUInt32(each.m_sID), each.m_sName, each.m_iDirection); // Store In Master Node For Update Map
                            tMsgNode.Tag = MsgTag;

                            #region add Signal Nodes
                            foreach (DSRTISignal eachSignal in each.m_Signals.SignalList)
                            {
                                TreeNode tSgnNode = new TreeNode(eachSignal.m_sName);
                                try
                                {
                                    if (eachSignal.m_DBSignal == null)
                                    {
                                        tSgnNode.ImageIndex = tSgnNode.SelectedImageIndex = 36;
                                    }
                                    else
                                    {
                                        // The signal image comes from the configuration parameter
                                        // named "Type": 0 gives 36, 1 gives 13 and 2 gives 24. Any
                                        // other value leaves the node's index unchanged, and if
                                        // several "Type" parameters exist, the last one wins. A
                                        // signal without database data, or a value that cannot be
                                        // converted, falls back to 36.
                                        for (var indx = 0; indx < eachSignal.m_DBSignal.SignalConfigParameters.Length; indx++)
                                        {
                                            if ((((DSMessageConfigParameter)eachSignal.m_DBSignal.SignalConfigParameters[indx]).m_sParamName) == "Type")
                                            {
                                                int nSgnValType = Convert.ToInt32(((DSMessageConfigParameter)eachSignal.m_DBSignal.SignalConfigParameters[indx]).m_sParamValue);
                                                if (nSgnValType == 0)
                                                {
                                                    tSgnNode.ImageIndex = tSgnNode.SelectedImageIndex = 36;
                                                }
                                                else if (nSgnValType == 1)
                                                {
                                                    tSgnNode.ImageIndex = tSgnNode.SelectedImageIndex = 13;
                                                }
                                                else if (nSgnValType == 2)
                                                {
                                                    tSgnNode.ImageIndex = tSgnNode.SelectedImageIndex = 24;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    tSgnNode.ImageIndex = tSgnNode.SelectedImageIndex = 36;
                                }
                                tSgnNode.ContextMenuStrip = m_mnuSignal;
                                tMsgNode.Nodes.Add(tSgnNode);
                            }
                            #endregion
                            // The message node is collapsed and attached only after all its signal
                            // children exist.
                            tMsgNode.Collapse(false);
                            tDBNode.Nodes.Add(tMsgNode);
                        }
                    }
                    // The database node's tag starts as inactive; UDDBDeactivate_Click and the
                    // other handlers read and update it later. DBId is parsed from the string ID,
                    // so a non-numeric ID throws after the node was already added, and the node is
                    // then left without a tag.
                    DsBusManagerWrapper.tagMainBlock tDBMainBlock;
                    tDBMainBlock = new DsBusManagerWrapper.tagMainBlock();
                    tDBMainBlock.DBCName = tMainBlock.m_DBLink.m_sDBCName;
                    tDBMainBlock.DBId = Convert.ToInt32(tMainBlock.m_DBLink.m_sDBId);
                    tDBMainBlock.MainBlockName = tMainBlock.m_sName;
                    tDBMainBlock.bIsActiveImage = false;
                    tDBNode.Tag = tDBMainBlock;
                    // Expanding comes last, once the tag and all message nodes are in place.
                    tDBNode.Expand();
                }
            }
            catch (System.Exception ex)
            {
                DsUtils.SetStackTraceMessage("Error...." + ex.StackTrace);
            }
        }
        
        /// <summary>
        /// Rewrites the display text of an existing database node in the same "CANName [DBC.dbc]"
        /// format that AddCANMMBlockToTree uses. The controller node is the first match by Name,
        /// and the database node is the first match by DBC name beneath it. If no database node is
        /// found, nothing changes.
        /// </summary>
        private void UpdateDatabaseNode(string sControllerName, DSRTICANMMMainBlock tMainBlock)
        {
            string sDBCName = string.Empty;
            TreeNode[] strNodeSearchArray = m_TreeControl.Nodes.Find(sControllerName, true);
            // Both searches run before the try, so a missing controller node throws to the caller.
            TreeNode[] strDatabaseSearchArray = strNodeSearchArray[0].Nodes.Find(tMainBlock.m_DBLink.m_sDBCName, true);
            TreeNode tDBNode = null;
            try
            {
                if (strDatabaseSearchArray.Length > 0)
                {
                    tDBNode = strDatabaseSearchArray[0];
                }
                if (tDBNode != null)
                {
                    sDBCName = tMainBlock.m_GeneralInfo.m_sCANName + " [" + tMainBlock.m_DBLink.m_sDBCName + ".dbc]";
                    tDBNode.Text = sDBCName;
                }
            }
            catch (System.Exception ex)
            {
                DsUtils.SetStackTraceMessage("Error...." + ex.StackTrace);
            }
        }
        
        /// <summary>
        /// Removes the first node named sDBCName found beneath the first node named
        /// sControllerName. A missing controller or database node is ignored, and exceptions are
        /// only logged.
        /// </summary>
        private void DeleteDatabaseNode(string sControllerName, string sDBCName)
        {
            TreeNode[] strNodeSearchArray = m_TreeControl.Nodes.Find(sControllerName, true);
            TreeNode tCtrlNode = null;
            try
            {
                if (strNodeSearchArray.Length > 0)
                {
                    tCtrlNode = strNodeSearchArray[0];
                }
                if (tCtrlNode != null)
                {
                    TreeNode[] strDatabaseSearchArray = tCtrlNode.Nodes.Find(sDBCName, true);
                    if (strDatabaseSearchArray.Length > 0)
                    {
                        tCtrlNode.Nodes.Remove(strDatabaseSearchArray[0]);
                    }
                }
            }
            catch (System.Exception ex)
            {
                DsUtils.SetStackTraceMessage("Error....." + ex.StackTrace);
            }
        }

    }
}
