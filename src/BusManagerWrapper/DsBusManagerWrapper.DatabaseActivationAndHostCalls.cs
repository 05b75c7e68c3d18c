/*
 * Tracks which database (main block) is live in the running application and shows it through the
 * tree view's node icons, and handles host calls about board assignment, application state, SDF
 * reloads and document loading. On each timer tick, every main block's variation variable is read
 * through the parameter editor, and the block whose stored variation matches becomes its
 * controller's active database; gateway block icons are updated after that. Database nodes hold
 * tagMainBlock values in their Tag, and m_dictControllerVsdictDBNodeVslistMsgNodes maps each
 * controller name to its database nodes; the activation methods change the icon index and the
 * tag's active flag together. Starting the application enables the timer, while stopping it
 * disables the timer before icons are restored. Document loads first offer to save unsaved
 * changes, then close the current document and rebuild the tree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Timers;
using System.Diagnostics;
using DBCHandlerServerAssembly;
using ErrorModuleSupporter;
using DSLayoutManager;
using DSLayoutManager.MessageLayout;
using DSLayoutManager.DataObjects;
using GeneralDialogWrapper;
using DSParameterEditorTypes;
using DSParameterEditorWrapper;
using dSPACE.CANMMGUI.DSDocumentManager;
using dSPACE.CANMMGUI.DSElements;
using BusManagerDynamicalPart;
using dSPACE.CANMMGUI.UIProcess.DocVerification;
using dSPACE.CanCodingLib;
using System.Runtime.InteropServices;
using DSProgressBar;

namespace BusManagerWrapper
{
    /// <summary>
    /// Kinds of gateway block returned by GetGatewayType. Only MAINBLOCK_NODE and CONTROLLER_NODE
    /// gateways can be shown as operational, and only MAINBLOCK_NODE gateways are reset when
    /// monitoring stops.
    /// </summary>
    enum GatewayType
    {
        MAINBLOCK_NODE,
        CONTROLLER_NODE,
        LAYOUT_NODE
    }

    public partial class DsBusManagerWrapper : IBusManagerWrapper, IDisposable, ICanReplayStatus, IDynamicCanMessage
    {
        #region Active Database Monitoring

        /// <summary>
        /// Timer handler that walks each controller's main blocks in order and reads each block's
        /// variation variable from the running application. A failed read deactivates that block.
        /// The first block whose configured variation equals the value read becomes the
        /// controller's active database, and this ends the scan for that controller. Any exception
        /// ends the whole tick silently, which also skips the gateway update at the end.
        /// </summary>
        void TimerActiveDatabase_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // A tick can still arrive after monitoring was stopped. Checking Enabled here
                // keeps such a tick from re-marking icons that StopBusMonitoring has just reset.
                if (!m_TimerActiveDatabase.Enabled)
                    return;

                DSRTICANMMControllerSettings[] arrControllers = m_DocumentManager.GetControllers();
                string strVariableName = "";
                bool bReadSuccess;
                object objValue;
                byte byCurrentVariation, byBlockVariation;

                foreach (DSRTICANMMControllerSettings Controller in arrControllers)
                {
                    foreach (DSRTICANMMMainBlock MainBlock in Controller.RTICANMMMainBlock)
                    {
                        strVariableName = MainBlock.m_Settings.m_GlobalSettings.m_GenericContainer["Var"].m_sFQVariableName;
                        // Each path segment is quoted for the parameter editor, including the
                        // outer quotes. For example, a/b/c becomes "a"/"b"/"c".
                        strVariableName = "\"" + strVariableName.Replace("/", "\"/\"") + "\"";

                        bReadSuccess = IsReadParameterSuccess(strVariableName, out objValue);
                        if (!bReadSuccess)
                        {
                            // When a block's variable can't be read, that block is deactivated and
                            // the scan moves on to the controller's next block.
                            DeActivateDataBaseAndMsgs(MainBlock, Controller.m_sName);
                        }
                        else
                        {
                            // The unboxing cast only works if the read value is a boxed byte. Any
                            // other type throws, and the outer catch swallows it, ending the tick.
                            byCurrentVariation = (byte)objValue;
                            // Convert.ToByte parses the stored variation text. Non-numeric text,
                            // or a value above 255, throws with the same effect.
                            byBlockVariation = Convert.ToByte(MainBlock.m_GeneralInfo.m_sVariation);
                            if (byBlockVariation == byCurrentVariation)
                            {
                                // The document manager is updated first, then ActivateDatabase
                                // swaps the tree icons. This call passes false as the last
                                // argument, whereas ActivateUDDBs passes true.
                                m_DocumentManager.SetActiveDatabase(Controller.m_sName, MainBlock.m_DBLink.m_sDBCName, MainBlock.m_sName, false);
                                ActivateDatabase(Controller.m_sName, MainBlock.m_DBLink.m_sDBCName, MainBlock.m_sName);
                                // Leaves the inner loop, so blocks after the match are neither
                                // checked nor deactivated on this tick.
                                break;
                            }
                        }
                    }
                }

                // Gateway icons are refreshed once per tick, after all databases have been
                // handled.
                ActivateGatewayBlock();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Does nothing when the document has no gateway block. Otherwise it sets each gateway's
        /// icon from IsGatewayBlockOperational; a failure on one gateway is ignored so the others
        /// still update.
        /// </summary>
        void ActivateGatewayBlock()
        {
            if (!m_DocumentManager.IsGatewayBlockPresent())
                return;

            DSCANMMGatewayBlockSettings[] CANMMGateWayBlocks = m_DocumentManager.GetCANMMGateWayBlocks();

            foreach (DSCANMMGatewayBlockSettings gateWayBlock in CANMMGateWayBlocks)
            {
                try
                {
                    SetActiveGatewayBlock(gateWayBlock, IsGatewayBlockOperational(gateWayBlock));
                }
                catch { }
            }
        }

        bool IsGatewayBlockOperational(DSCANMMGatewayBlockSettings gateWayBlock)
        {
            // Controller-node gateways always count as operational, main-block gateways only when
            // IsGatewayOperational agrees, and layout-node gateways never do. GetGatewayType is
            // called a second time when the first operand is false.
            return (GetGatewayType(gateWayBlock) == GatewayType.MAINBLOCK_NODE && IsGatewayOperational(gateWayBlock))
                || GetGatewayType(gateWayBlock) == GatewayType.CONTROLLER_NODE;
        }

        /// <summary>
        /// Nodes.Find with true searches the whole tree by node Name key, not by displayed text.
        /// Only the first match is changed: index 40 when isActive is true, otherwise 41. If
        /// nothing matches, the tree is left unchanged.
        /// </summary>
        void SetActiveGatewayBlock(DSCANMMGatewayBlockSettings gBlock, bool isActive)
        {
            TreeNode[] arrNodes = m_TreeControl.Nodes.Find(gBlock.m_sName, true);
            if (arrNodes != null && arrNodes.Length > 0)
            {
                if (isActive)
                {
                    arrNodes[0].ImageIndex = arrNodes[0].SelectedImageIndex = 40;
                    return;
                }
                arrNodes[0].ImageIndex = arrNodes[0].SelectedImageIndex = 41;
            }
        }

        /// <summary>
        /// Wraps ReadParameter so that any exception becomes a plain false with obj left null. On
        /// success, obj holds whatever the editor returned.
        /// </summary>
        bool IsReadParameterSuccess(string strParameter, out object obj)
        {
            bool bResult = false;
            obj = null;
            try
            {
                bResult = m_ParameterEditor.ReadParameter(strParameter, out obj);
            }
            catch
            {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Clears the active state of one database node. The first node under the controller whose
        /// tag names this main block gets image index 3, is removed from the document manager's
        /// active databases and has its flag cleared. Matching uses the main block name only. An
        /// unknown controller returns at once, and message nodes are not touched.
        /// </summary>
        public void DeActivateDataBaseAndMsgs(DSRTICANMMMainBlock MainBlock, string Controller)
        {
            if (!m_dictControllerVsdictDBNodeVslistMsgNodes.ContainsKey(Controller))
                return;

            TreeNode DBNode;
            tagMainBlock MainBlockInformation;

            foreach (KeyValuePair<TreeNode, List<TreeNode>> pair in m_dictControllerVsdictDBNodeVslistMsgNodes[Controller])
            {
                DBNode = pair.Key;
                // The flag is changed on the local tagMainBlock, which is written back to
                // DBNode.Tag below so that later reads of the tag see the change.
                MainBlockInformation = (tagMainBlock)DBNode.Tag;
                if (MainBlockInformation.MainBlockName == MainBlock.m_sName)
                {
                    DBNode.ImageIndex = DBNode.SelectedImageIndex = 3;
                    m_DocumentManager.RemoveActiveDataBase(Controller, MainBlockInformation.DBCName, MainBlock.m_sName);
                    MainBlockInformation.bIsActiveImage = false;
                    DBNode.Tag = MainBlockInformation;
                    break;
                }
            }
        }

        /// <summary>
        /// Resets message icons without any hardware call: every dynamic message of the database
        /// gets the unloaded icon. The controller name comes from the parent node's text, so DBNode
        /// must sit directly under a controller node. A null message list returns early.
        /// </summary>
        public void DeActivateMsgs(TreeNode DBNode)
        {
            string strController = DBNode.Parent.Text;
            tagMainBlock MainBlockInformation = (tagMainBlock)DBNode.Tag;
            DSRTIMessage[] arrMessages = GetRTIMessages(strController, MainBlockInformation.MainBlockName, MainBlockInformation.DBCName);

            if (arrMessages == null)
                return;

            foreach (DSRTIMessage RTIMessage in arrMessages)
            {
                if (IsDynamicMessage(RTIMessage))
                    SetMessageLoadedUnLoadedIcon(DBNode, RTIMessage.m_sName, false);
            }
        }

        /// <summary>
        /// On right-click, selects the node under the cursor. If more than one node is selected,
        /// the multi-message menu is shown; otherwise the single-message menu appears for a level 3
        /// node (root 0, controller 1, database 2), that is, a child of a database node. Nodes at
        /// other levels get no menu.
        /// </summary>
        void m_TreeControl_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                m_TreeControl.SelectedNode = m_TreeControl.GetNodeAt(e.X, e.Y);
                if (m_TreeControl.SelectedNodes.Count > 1)
                {
                    m_mnuMultipleMessages.Show(Cursor.Position);
                    return;
                }
                if (m_TreeControl.SelectedNode.Level == 3)
                    m_mnuMessage.Show(Cursor.Position);
            }
        }

        /// <summary>
        /// Makes one database node the active one for a controller, in two passes. The first pass
        /// finds the first node flagged active, gives it index 3 and clears its flag. The second
        /// pass marks the node matching both DBC and main block name with index 2 and sets its
        /// flag. Only an exception returns false; an unknown controller or no matching database
        /// still returns true.
        /// </summary>
        protected bool ActivateDatabase(string strController, string strDatabase, string strMainBlockName)
        {
            // This line runs outside the try block, so an empty tree throws to the caller instead
            // of returning false.
            TreeNode RootNode = m_TreeControl.Nodes[0];

            try
            {
                foreach (TreeNode ControllerNode in RootNode.Nodes)
                {
                    if (strController == ControllerNode.Text)
                    {
                        // A controller that is in the tree but missing from the dictionary keeps
                        // all its icons unchanged.
                        if (!m_dictControllerVsdictDBNodeVslistMsgNodes.ContainsKey(ControllerNode.Text))
                            break;

                        // Reset the previously active database
                        foreach (KeyValuePair<TreeNode, List<TreeNode>> pair in m_dictControllerVsdictDBNodeVslistMsgNodes[ControllerNode.Text])
                        {
                            TreeNode DBNode = pair.Key;
                            // The reset pass runs before the marking pass. If the same node is
                            // both the old and the new active database, it is first reset and then
                            // marked again, so it ends up active.
                            if (((tagMainBlock)DBNode.Tag).bIsActiveImage)
                            {
                                DBNode.ImageIndex = DBNode.SelectedImageIndex = 3;
                                tagMainBlock MainBlockInformation = (tagMainBlock)DBNode.Tag;
                                MainBlockInformation.bIsActiveImage = false;
                                DBNode.Tag = MainBlockInformation;
                                break;
                            }
                        }

                        // Mark the new active database
                        foreach (KeyValuePair<TreeNode, List<TreeNode>> pair in m_dictControllerVsdictDBNodeVslistMsgNodes[ControllerNode.Text])
                        {
                            TreeNode DBNode = pair.Key;
                            if (strDatabase == ((tagMainBlock)DBNode.Tag).DBCName && strMainBlockName == ((tagMainBlock)DBNode.Tag).MainBlockName)
                            {
                                DBNode.ImageIndex = 2;
                                DBNode.SelectedImageIndex = 2;
                                tagMainBlock MainBlockInformation = (tagMainBlock)DBNode.Tag;
                                MainBlockInformation.bIsActiveImage = true;
                                DBNode.Tag = MainBlockInformation;
                                break;
                            }
                        }
                        // Controller names are treated as unique: the outer loop stops after the
                        // first controller node whose text matches.
                        break;
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Marks a user database node active (index 4, flag set) for the given controller, DBC and
        /// main block. Only the tree is changed; the document manager is not told. Errors are
        /// ignored.
        /// </summary>
        public void ActivateUDDB(string Controller, string DBCName, string MainBlockName)
        {
            TreeNode RootNode = m_TreeControl.Nodes[0];
            try
            {
                foreach (TreeNode ControllerNode in RootNode.Nodes)
                {
                    if (Controller == ControllerNode.Text && m_dictControllerVsdictDBNodeVslistMsgNodes.ContainsKey(ControllerNode.Text))
                    {
                        foreach (KeyValuePair<TreeNode, List<TreeNode>> pair in m_dictControllerVsdictDBNodeVslistMsgNodes[ControllerNode.Text])
                        {
                            TreeNode DBNode = pair.Key;
                            tagMainBlock MainBlockInformation = (tagMainBlock)DBNode.Tag;
                            if (MainBlockInformation.bIsUDDB && MainBlockInformation.DBCName == DBCName && MainBlockInformation.MainBlockName == MainBlockName)
                            {
                                DBNode.ImageIndex = DBNode.SelectedImageIndex = 4;
                                MainBlockInformation.bIsActiveImage = true;
                                DBNode.Tag = MainBlockInformation;
                                break;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Unloads the hardware messages of every user database that refers to the given parent
        /// database, meaning it has the same TRC global prefix. Only if all of a node's messages
        /// unload does it get index 39 and leave the document manager's active list. The
        /// bIsActiveImage flag stays set, and ActivateUDDBs relies on that to restore the node
        /// later.
        /// </summary>
        public void DeActivateUDDBs(string Controller, string ParentDBCName, string ParentMainBlockName)
        {
            if (!m_dictControllerVsdictDBNodeVslistMsgNodes.ContainsKey(Controller))
                return;

            Dictionary<TreeNode, List<TreeNode>> dictDBNodes = m_dictControllerVsdictDBNodeVslistMsgNodes[Controller];
            try
            {
                tagMainBlock MainBlockInformation;
                bool bResult;
                foreach (KeyValuePair<TreeNode, List<TreeNode>> pair in dictDBNodes)
                {
                    MainBlockInformation = (tagMainBlock)pair.Key.Tag;
                    if (IsUDDBNode(pair.Key) && IsUDDBDependentonRTDB(Controller, MainBlockInformation, ParentDBCName, ParentMainBlockName))
                    {
                        // Passing false selects deletion: dynamic, activated messages that are
                        // currently on the hardware are removed.
                        bResult = LoadUnloadMessages(pair.Key, Controller, false);
                        if (bResult)
                        {
                            pair.Key.ImageIndex = pair.Key.SelectedImageIndex = 39;
                            m_DocumentManager.RemoveActiveDataBase(Controller, MainBlockInformation.DBCName, MainBlockInformation.MainBlockName);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Reverse of DeActivateUDDBs: reloads the messages of dependent user databases. Index 4
        /// and the document manager entry are restored only for nodes that DeActivateUDDBs left at
        /// index 39 with the active flag still set. A user database that was never active keeps its
        /// icon, even though its messages get loaded.
        /// </summary>
        public void ActivateUDDBs(string Controller, string ParentDBCName, string ParentMainBlockName)
        {
            if (!m_dictControllerVsdictDBNodeVslistMsgNodes.ContainsKey(Controller))
                return;

            Dictionary<TreeNode, List<TreeNode>> dictDBNodes = m_dictControllerVsdictDBNodeVslistMsgNodes[Controller];
            try
            {
                tagMainBlock MainBlockInformation;
                bool bResult;
                foreach (KeyValuePair<TreeNode, List<TreeNode>> pair in dictDBNodes)
                {
                    MainBlockInformation = (tagMainBlock)pair.Key.Tag;
                    if (IsUDDBNode(pair.Key) && IsUDDBDependentonRTDB(Controller, MainBlockInformation, ParentDBCName, ParentMainBlockName))
                    {
                        bResult = LoadUnloadMessages(pair.Key, Controller, true);
                        if (bResult && pair.Key.ImageIndex == 39 && MainBlockInformation.bIsActiveImage)
                        {
                            pair.Key.ImageIndex = pair.Key.SelectedImageIndex = 4;
                            m_DocumentManager.SetActiveDatabase(Controller, MainBlockInformation.DBCName, MainBlockInformation.MainBlockName, true);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Looks up both main blocks in the document. If either is missing the answer is false;
        /// otherwise IsUDDBReferringCurrentRTDB decides.
        /// </summary>
        bool IsUDDBDependentonRTDB(string Controller, tagMainBlock UDDBMainBlock, string ParentDBCName, string ParentMainBlock)
        {
            DSRTICANMMMainBlock UDDBBlock = m_DocumentManager.GetMainBlock(Controller, UDDBMainBlock.DBCName, UDDBMainBlock.MainBlockName);
            DSRTICANMMMainBlock ParentBlock = m_DocumentManager.GetMainBlock(Controller, ParentDBCName, ParentMainBlock);
            bool bResult = false;

            if (UDDBBlock != null && ParentBlock != null)
                bResult = IsUDDBReferringCurrentRTDB(UDDBBlock, ParentBlock);

            return bResult;
        }

        bool IsUDDBNode(TreeNode DBNode)
        {
            return ((tagMainBlock)DBNode.Tag).bIsUDDB;
        }

        /// <summary>
        /// Two blocks count as related when their TRC global prefixes are equal strings. Any
        /// exception while reading them, such as missing TRC info, gives false.
        /// </summary>
        public bool IsUDDBReferringCurrentRTDB(DSRTICANMMMainBlock UDDB_Block, DSRTICANMMMainBlock TestRTDB)
        {
            try
            {
                return UDDB_Block.m_TRCInfo.m_sTRCGlobalPrefix == TestRTDB.m_TRCInfo.m_sTRCGlobalPrefix;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The parameter order differs from the document manager's. This method takes the main
        /// block name before the DBC name and swaps them on the call, so callers must follow this
        /// method's order.
        /// </summary>
        DSRTIMessage[] GetRTIMessages(string Controller, string MainBlockName, string DBCName)
        {
            return m_DocumentManager.GetRTIMessages(Controller, DBCName, MainBlockName);
        }

        /// <summary>
        /// Loads (IsActivation true) or deletes (false) every dynamic, activated message of a
        /// database node on the hardware, and updates each message icon on success. The result
        /// starts as true and is ANDed with each operation. A database with no eligible messages
        /// therefore returns true, and a single failure makes it false while the other messages are
        /// still processed. A null message list throws inside the try and yields false.
        /// </summary>
        bool LoadUnloadMessages(TreeNode DBNode, string Controller, bool IsActivation)
        {
            bool bResult = true;
            tagMainBlock MainBlockInformation = (tagMainBlock)DBNode.Tag;
            DSRTIMessage[] arrMessages = GetRTIMessages(Controller, MainBlockInformation.MainBlockName, MainBlockInformation.DBCName);

            try
            {
                bool bIsTXMessage;
                DSRTITRCInfoSettings TRCInfo;
                bool bLoaded, bDeleted;

                foreach (DSRTIMessage RTIMessage in arrMessages)
                {
                    if (IsDynamicMessage(RTIMessage) && IsMessageActivated(RTIMessage))
                    {
                        bIsTXMessage = IsTXMessage(RTIMessage);
                        // TRC info is fetched once per message, and its global prefix is only used
                        // when loading.
                        TRCInfo = m_DocumentManager.GetSelectedCANMMBlockTRCInfo(DBNode.Parent.Text, MainBlockInformation.DBCName);

                        if (IsActivation)
                        {
                            // A message is loaded only when IsMessageLoadedOnHW reports it absent,
                            // and deleted only when it reports it present.
                            if (!IsMessageLoadedOnHW(DBNode.Parent.Text.Trim(), MainBlockInformation.DBCName, RTIMessage.m_sName))
                            {
                                bLoaded = LoadMessageToHW(DBNode.Parent.Text, MainBlockInformation.DBCName, RTIMessage.m_sName, TRCInfo.m_sTRCGlobalPrefix, GetSourceSDF(), bIsTXMessage);
                                if (bLoaded)
                                    SetMessageLoadedUnLoadedIcon(DBNode, RTIMessage.m_sName, true);
                                bResult &= bLoaded;
                            }
                        }
                        else if (IsMessageLoadedOnHW(DBNode.Parent.Text.Trim(), MainBlockInformation.DBCName, RTIMessage.m_sName))
                        {
                            bDeleted = DeleteMessageFromHW(DBNode.Parent.Text, GetSourceSDF(), MainBlockInformation.DBCName, RTIMessage.m_sName, bIsTXMessage);
                            if (bDeleted)
                                SetMessageLoadedUnLoadedIcon(DBNode, RTIMessage.m_sName, false);
                            bResult &= bDeleted;
                        }
                    }
                }
            }
            catch
            {
                bResult = false;
            }

            return bResult;
        }

        bool IsTXMessage(DSRTIMessage RTIMessage)
        {
            // The direction value is turned into text and parsed as a 16-bit integer. Only the
            // value 3 counts as a transmit message, and non-numeric text throws.
            return Convert.ToInt16(RTIMessage.m_iDirection.ToString()) == 3;
        }

        static bool IsDynamicMessage(DSRTIMessage RTIMessage)
        {
            // The flag is stored as text. Null or empty means not dynamic; otherwise
            // Convert.ToBoolean parses "True" or "False" regardless of case and throws on any
            // other text.
            bool bIsDynamic = !string.IsNullOrEmpty(RTIMessage.m_sDynamicMessage) && Convert.ToBoolean(RTIMessage.m_sDynamicMessage);
            return bIsDynamic;
        }

        static bool IsMessageActivated(DSRTIMessage RTIMessage)
        {
            // Convert.ToBoolean returns false for null and throws on text other than true or
            // false.
            return Convert.ToBoolean(RTIMessage.m_sActivated);
        }

        /// <summary>
        /// Sets the icon of the first node below DBNode, at any depth, whose Name equals
        /// MessageName: index 11 when loading, 10 when unloading. If no such node exists, an
        /// IndexOutOfRangeException is thrown, which LoadUnloadMessages catches.
        /// </summary>
        void SetMessageLoadedUnLoadedIcon(TreeNode DBNode, string MessageName, bool IsActivating)
        {
            TreeNode[] arrNodes = DBNode.Nodes.Find(MessageName, true);
            arrNodes[0].ImageIndex = IsActivating ? 11 : 10;
            arrNodes[0].SelectedImageIndex = arrNodes[0].ImageIndex;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Accepts a board only if it matches what the parameter editor reports; a mismatch returns
        /// 0 and changes nothing. If the editor can't report a board, the method returns 1 but
        /// stores nothing. Without an editor, the board is stored unconditionally.
        /// </summary>
        public int SetCurrentBoard(string a_sBoardName)
        {
            if (m_ParameterEditor != null)
            {
                string sBoardName = "";
                if (!m_ParameterEditor.GetCurrentBoard(out sBoardName))
                    return 1;
                if (a_sBoardName != sBoardName)
                    return 0;
            }

            // Stores the board and takes the platform type from the text before the first
            // underscore, so "ABC_2" gives "ABC". A name with no underscore, or one that starts
            // with an underscore (index 0), is used whole.
            this.m_sCurrentBoard = a_sBoardName;
            if (m_DocumentManager != null)
            {
                m_DocumentManager.AssignedPlatform = m_sCurrentBoard;
                int nPos = m_sCurrentBoard.IndexOf('_');
                if (nPos > 0)
                    m_DocumentManager.AssignedPlatformType = m_sCurrentBoard.Substring(0, nPos);
                else
                    m_DocumentManager.AssignedPlatformType = m_sCurrentBoard;
            }

            return 1;
        }

        public string GetCurrentBoard()
        {
            return m_sCurrentBoard;
        }

        /// <summary>
        /// Passes the running state to the editor, remembers it and starts or stops monitoring.
        /// Always returns 1.
        /// </summary>
        public int SetApplicationRunning(bool a_blnAppState)
        {
            if (m_ParameterEditor != null)
            {
                m_ParameterEditor.IsApplicationRunning = a_blnAppState;
            }
            m_blnAppState = a_blnAppState;

            ProcessAppStatechange(a_blnAppState);
            return 1;
        }

        int ProcessAppStatechange(bool a_blnAppState)
        {
            // Enabling the timer starts TimerActiveDatabase_Elapsed ticks. Disabling it makes any
            // later tick return at its first check.
            m_TimerActiveDatabase.Enabled = a_blnAppState;

            /// If the Application is stopped bring the active database image to normal image.
            if (!a_blnAppState)
            {
                StopBusMonitoring();
            }

            return 1;
        }

        /// <summary>
        /// The timer is disabled before icons are reset, so a tick can't re-mark a node just after
        /// it was reset.
        /// </summary>
        int StopBusMonitoring()
        {
            m_TimerActiveDatabase.Enabled = false;
            HideActiveDatabase();

            ResetGatewayNodeIcons();
            
            return 1;
        }

        /// <summary>
        /// For each controller, the first node flagged active is restored to index 39 if it is a
        /// user database, or to 3 otherwise. The flag itself stays set, so ActivateDatabase's reset
        /// pass still finds that node later.
        /// </summary>
        void HideActiveDatabase()
        {
            TreeNode RootNode = m_TreeControl.Nodes[0];

            foreach (TreeNode ControllerNode in RootNode.Nodes)
            {
                foreach (TreeNode DBNode in ControllerNode.Nodes)
                {
                    // Every direct child of a controller node must hold a tagMainBlock in its Tag;
                    // otherwise this cast throws.
                    tagMainBlock MainBlockInformation = (tagMainBlock)DBNode.Tag;
                    if (MainBlockInformation.bIsActiveImage)
                    {
                        if (MainBlockInformation.bIsUDDB)
                            DBNode.ImageIndex = DBNode.SelectedImageIndex = 39;
                        else
                            DBNode.ImageIndex = DBNode.SelectedImageIndex = 3;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Resets only main-block gateways to inactive; controller-node and layout-node gateways
        /// keep their icons. A failure on one gateway, or a null gateway list, is ignored.
        /// </summary>
        void ResetGatewayNodeIcons()
        {
            try
            {
                DSCANMMGatewayBlockSettings[] CANMMGateWayBlocks = m_DocumentManager.GetCANMMGateWayBlocks();

                GatewayType gwType;

                foreach (DSCANMMGatewayBlockSettings gateWayBlock in CANMMGateWayBlocks)
                {
                    try
                    {
                        gwType = GetGatewayType(gateWayBlock);
                        if (gwType == GatewayType.MAINBLOCK_NODE)
                            SetActiveGatewayBlock(gateWayBlock, false);
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Accepts the new board only if it equals, ignoring case, the board the parameter editor
        /// reports. Otherwise, or if the editor can't report one, it returns 0. "Simulink" in any
        /// case is treated as "NoBoard". Example: the editor reports "NoBoard" and the argument is
        /// "simulink"; sNewBoard becomes "NOBOARD", the boards match, "NoBoard" is stored and
        /// monitoring stops.
        /// </summary>
        public int OnNewBoardAssigned(string a_sBoardName)
        {
            string sBoardName = "";

            if (!m_ParameterEditor.GetCurrentBoard(out sBoardName))
                return 0;

            sBoardName = sBoardName.ToUpper();

            string sNewBoard = a_sBoardName.ToUpper();

            // Check if Simulink is opened
            if("SIMULINK" == sNewBoard)
            {
                a_sBoardName = "NoBoard";

                sNewBoard = a_sBoardName.ToUpper();
            }

            if (sNewBoard != sBoardName)
            {
                return 0;
            }

            SetCurrentBoard(a_sBoardName);

            // For "NoBoard", the application is marked stopped, which disables the timer and
            // resets icons.
            if ("NOBOARD" == sNewBoard)
            {
                SetApplicationRunning(false);
                StopBusMonitoring();           
            }

            return 1;
        }

        public bool GetSDFFilePresent()
        {
            return m_blnSDFFileState;
        }

        /// <summary>
        /// Also enables or disables the whole tree control, so without an SDF file the tree takes
        /// no input.
        /// </summary>
        public int SetSDFFilePresent(bool a_blnSDFFileState)
        {
            m_blnSDFFileState = m_TreeControl.Enabled = a_blnSDFFileState;
            return 1;

        }

        /// <summary>
        /// Turns the reload result into 1 or 0.
        /// </summary>
        public int OnSDFFileReloaded(int iMode)
        {
            bool bResult = false;

            bResult = ProcessSDFFileReload(iMode);

            if (bResult == false)
                return 0;

            return 1;
        }

        /// <summary>
        /// Records each application's file, platform and running state before the reload, so the
        /// reload sees the current status.
        /// </summary>
        public int OnSDFFileReloaded2(int ApplCount, string[] arrSDFFiles, string[] arrSDFPlatforms, int[] arrRunningState, int iMode)
        {
            SetCurrentAppBoardStatus(ApplCount, arrSDFFiles, arrSDFPlatforms, arrRunningState);

            return OnSDFFileReloaded(iMode);            
        }

        /// <summary>
        /// Always returns 1; the answer is returned through the ref flag.
        /// </summary>
        public int CheckWhetherBusManagerFile(string a_sFileName, ref bool a_blnIsBusManagerFile)
        {
            a_blnIsBusManagerFile = m_DocumentManager.IsBusManagerFile(a_sFileName);
            return 1;

        }

        /// <summary>
        /// Offers to save unsaved changes, then closes the current document and loads the given
        /// file. Choosing OK saves, and a failed save stops here with the current document still
        /// open. Choosing Cancel leaves bSave true, so the document is closed without saving. After
        /// a successful load, the board is taken from the document's assigned platform, the tree is
        /// built and the experiment is recorded as owner. Always returns 1.
        /// </summary>
        public int LoadBusManagerFromExperiment(string a_sExpName, string a_sBusManagerFileName, int iMode)
        {
            // Stored before anything else, so it changes even when the load is skipped.
            m_sAssoExpName = a_sExpName;

            bool bSave = true;

            if (GetModified())
            {
                long lnSaveErrKey = 0;
                m_ErrorModuleSupporter.CreateWarning((long)DSErrorConstants.IDS_SAVEDOCUMENT_CONFIRM, null, null, DSERRBMW_DialogEnum.DSERRBMW_DIALOG_OKCANCEL, ref lnSaveErrKey);
                DSERRBMW_UserEnum eUserResponse = new DSERRBMW_UserEnum();
                m_ErrorModuleSupporter.DisplayLastError(lnSaveErrKey, true, ref eUserResponse);

                if ((DSERRBMW_UserEnum.DSERRBMW_USER_OK == eUserResponse))
                {
                    bSave = SaveDocument();
                }
            }

            if (bSave)
            {
                // CloseDocument runs before the load, so a failed load leaves no document open.
                CloseDocument();

                if (LoadCANMMDocument(a_sBusManagerFileName))
                {
                    SetCurrentBoard(m_DocumentManager.AssignedPlatform);
                    LoadTree(a_sBusManagerFileName, false, iMode);
                    m_DocumentManager.SetOwningExperiment(a_sExpName);
                }
            }

            return 1;
        }

        /// <summary>
        /// Same sequence as LoadBusManagerFromExperiment. The applications' board status is applied
        /// after the board is set and before the tree is built.
        /// </summary>
        public int LoadBusManagerFromExperiment2(string a_sExpName, string a_sBusManagerFileName, int ApplCount, string[] arrSDFFiles, string[] arrSDFPlatforms, int[] arrRunningState, int iMode)
        {
            m_sAssoExpName = a_sExpName;

            bool bSave = true;

            if (GetModified())
            {
                long lnSaveErrKey = 0;
                m_ErrorModuleSupporter.CreateWarning((long)DSErrorConstants.IDS_SAVEDOCUMENT_CONFIRM, null, null, DSERRBMW_DialogEnum.DSERRBMW_DIALOG_OKCANCEL, ref lnSaveErrKey);
                DSERRBMW_UserEnum eUserResponse = new DSERRBMW_UserEnum();
                m_ErrorModuleSupporter.DisplayLastError(lnSaveErrKey, true, ref eUserResponse);

                if ((DSERRBMW_UserEnum.DSERRBMW_USER_OK == eUserResponse))
                {
                    bSave = SaveDocument();
                }
            }

            if (bSave)
            {
                CloseDocument();

                if (LoadCANMMDocument(a_sBusManagerFileName))
                {
                    SetCurrentBoard(m_DocumentManager.AssignedPlatform);
                    SetCurrentAppBoardStatus(ApplCount, arrSDFFiles, arrSDFPlatforms, arrRunningState);
                    LoadTree(a_sBusManagerFileName, false, iMode);
                    m_DocumentManager.SetOwningExperiment(a_sExpName);
                }
            }

            return 1;
        }

        /// <summary>
        /// Reloads the document against the current SDF. If no document name is known, it is
        /// treated as a new document. On success, PostLoadCANMMDocumentAction runs with that name.
        /// Exceptions are logged with their stack trace and give false.
        /// </summary>
        bool ProcessSDFFileReload(int iMode)
        {
            bool bResult = false;

            if (m_DocumentManager == null)
                return bResult;

            try
            {
                // The reload flag stays set for the whole operation and is cleared in the finally
                // block.
                SetReloadSDFStatus(true);

                // Captured before the reload so it can be reapplied once the document has been
                // aligned with the SDF.
                string strAssignedPlatform = m_DocumentManager.AssignedPlatform;

                bool bBusManagerFileExists = false;
                string strFileName = null;

                GetBusManagerFile(out bBusManagerFileExists, out strFileName);

                string strSDFFileToLoad = GetSourceSDF();



                // GetBusManagerFile sets an empty string rather than null when no document name
                // exists, so in practice the exists flag decides which branch runs.
                if (!bBusManagerFileExists || (strFileName == null))
                {
                    bResult = ProcessSDFFileReload(iMode, strSDFFileToLoad, strAssignedPlatform, true);
                }
                else
                {           
                    bResult = ProcessSDFFileReload(iMode, strSDFFileToLoad, strAssignedPlatform, false);      
                }

                if (bResult)
                {
                    PostLoadCANMMDocumentAction(strFileName);
                }
            }
            catch (Exception exp)
            {
                DsUtils.SetStackTraceMessage("Error...: Error While SDF Reload" + exp.StackTrace);
            }
            finally
            {
                // Runs whether the reload succeeded, failed or threw. The SDF is marked present,
                // which re-enables the tree; the reload flag is cleared; and the modified state is
                // reset.
                SetSDFFilePresent(true);
                SetReloadSDFStatus(false);
                m_bModified = false;
            }

            return bResult;
        }


        /// <summary>
        /// If the SDF is missing, shows an error, closes the document and returns false. If the
        /// referenced documents are already compliant, returns true without rebuilding anything.
        /// Otherwise it aligns the document, reapplies the captured platform, removes layouts,
        /// calls m_BusMonitorHelper.CloseBMWs and rebuilds the tree, returning LoadTree's result.
        /// </summary>
        bool ProcessSDFFileReload(int iMode, string sdfFilePath, string strAssignedPlatform, bool isNewDocument)
        {
            string[] arrLoadedSDFReferences = null;
            string sNoncompliantDataSource;

            bool bResult = true;

            bResult = this.IsSDFExist(sdfFilePath);

            if (bResult == false)
            {
                this.DisplaySDFError(sdfFilePath);
                this.CloseDocument();
                return bResult;
            }

            arrLoadedSDFReferences = this.GetRTIDocPaths(sdfFilePath);

            if (ComplientSDF(arrLoadedSDFReferences, out sNoncompliantDataSource) == false)
            {
                // Compliance is applied before the tree is rebuilt, so LoadTree reads the aligned
                // document.
                Comply(arrLoadedSDFReferences, sNoncompliantDataSource);
                this.SetCurrentBoard(strAssignedPlatform);
                RemoveLayoutsOnReload();
                m_BusMonitorHelper.CloseBMWs();
                bResult = LoadTree(sdfFilePath, isNewDocument, iMode);
            }

            return bResult;
        }

        public string GetSourceSDF()
        {
            return m_DocumentManager.GetSourceSDF();
        }

        /// <summary>
        /// Always returns an empty string. The array is passed to ComplyWithSDF and is not
        /// reassigned here.
        /// </summary>
        public string AlignBusManagerToSDF(ref string[] a_arrRTIDocuments)
        {
            m_DocumentManager.ComplyWithSDF(a_arrRTIDocuments);
            return "";
        }



        /// <summary>
        /// Reports unsaved changes, and once found they stay recorded: m_bModified remains true
        /// until code such as ProcessSDFFileReload clears it. A layout in either open list that the
        /// layout manager no longer reports as open counts as a change, and so does a modified bus
        /// monitor helper.
        /// </summary>
        public bool GetModified()
        {
            if (!m_bModified)
            {
                if (m_listOpenLayouts != null && m_listOpenLayouts.Count > 0)
                {
                    foreach (OpenLayoutDetails o in m_listOpenLayouts)
                    {
                        if (!m_LayoutManager.IsLayoutOpen(o.strLayoutName))
                        {
                            // The Layout is not open, this means, modifications are done and not saved.
                            // Mark the experiment as Modified.
                            m_bModified = true;
                            break;
                        }
                    }
                }
            }

            // Gateway layouts are checked only when the normal layouts found no change.
            if (!m_bModified)
            {
                if (m_listOpenGatewayBlockLayouts != null && m_listOpenGatewayBlockLayouts.Count > 0)
                {
                    foreach (OpenGateWayBlockLayoutDetails o in m_listOpenGatewayBlockLayouts)
                    {
                        if (!m_LayoutManager.IsLayoutOpen(o.strLayoutName))
                        {
                            // The Layout is not open, this means, modifications are done and not saved.
                            // Mark the experiment as Modified.
                            m_bModified = true;
                            break;
                        }
                    }
                }
            }

            // The bus monitor helper is asked even when m_bModified is already true.
            if (m_BusMonitorHelper.IsModified())
                m_bModified = true;


            return m_bModified;
        }

        /// <summary>
        /// With no document manager or no document name, this reports false and an empty string.
        /// </summary>
        public void GetBusManagerFile(out bool bBusManagerFileExists, out string strFileName)
        {
            if ((m_DocumentManager != null) && (m_DocumentManager.CANMMDocumentName != null))
            {
                bBusManagerFileExists = true;
                strFileName = m_DocumentManager.CANMMDocumentName;
            }
            else
            {
                bBusManagerFileExists = false;
                strFileName = "";
            }
        }

        /// <summary>
        /// Accepts any file name, so the guard in LoadBusManager never returns early.
        /// </summary>
        public bool IsBusManagerFile(string strFileName)
        {
            return true;
        }

        /// <summary>
        /// Works like LoadBusManagerFromExperiment, except that no board, application status or
        /// owning experiment is set, and the save result doesn't stop the close and reload.
        /// </summary>
        public void LoadBusManager(string strFileName, int iMode)
        {
            if (!IsBusManagerFile(strFileName))
                return;

            // The prompt happens only when there are unsaved changes; the close and reload
            // always follow. If the user cancels, the changes are discarded without saving.
            bool bSave = GetModified();

            if (bSave)
            {
                long lnSaveErrKey = 0;
                m_ErrorModuleSupporter.CreateWarning((long)DSErrorConstants.IDS_SAVEDOCUMENT_CONFIRM, null, null, DSERRBMW_DialogEnum.DSERRBMW_DIALOG_OKCANCEL, ref lnSaveErrKey);
                DSERRBMW_UserEnum eUserResponse = new DSERRBMW_UserEnum();
                m_ErrorModuleSupporter.DisplayLastError(lnSaveErrKey, true, ref eUserResponse);

                if ((DSERRBMW_UserEnum.DSERRBMW_USER_OK == eUserResponse))
                {
                    SaveDocument();
                }
            }

            CloseDocument();

            LoadCANMMDocument(strFileName);
            LoadTree(strFileName, false, iMode);
        }

        /// <summary>
        /// The ref value is left unchanged when there is no document manager.
        /// </summary>
        public void GetOwningExperiment(ref string a_rExpName)
        {
            if (m_DocumentManager != null)
                m_DocumentManager.GetOwningExperiment(ref a_rExpName);
        }

        /// <summary>
        /// bStatus is left unchanged when there is no document manager.
        /// </summary>
        public void GetOwningOpenStatus(ref bool bStatus)
        {
            if (m_DocumentManager != null)
                bStatus = m_DocumentManager.GetOwningOpenStatus();
        }

        /// <summary>
        /// These setters change the document only when a document manager exists. They then mark it
        /// modified, so the change is offered for saving.
        /// </summary>
        public void SetOwningExperiment(string strExpName)
        {
            if (m_DocumentManager != null)
            {
                m_DocumentManager.SetOwningExperiment(strExpName);
                m_bModified = true;
            }
        }

        public void SetOwningOpenStatus(bool bStatus)
        {
            if (m_DocumentManager != null)
            {
                // The open status is stored as the text "YES" or "NO".
                if (bStatus == true)
                    m_DocumentManager.SetOwningOpenStatus("YES");
                else
                    m_DocumentManager.SetOwningOpenStatus("NO");
                m_bModified = true;
            }
        }

        public void RemoveFromExperiment()
        {
            if (m_DocumentManager != null)
            {
                m_DocumentManager.ResetOwningExperiment();
                m_bModified = true;
            }
        }

        #endregion
    }
}
