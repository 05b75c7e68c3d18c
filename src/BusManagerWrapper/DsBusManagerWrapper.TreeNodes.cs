using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.UIProcess;

using DSParAccessAssembly;
using System.Reflection;
using dSPACE.CANMMGUI.DSElements;
using dSPACE.CANMMGUI.DBCManagement;
using BusMonitorViewHelper;
using SwampAssembly;
using dSPACE.CANMMGUI.Core;
using BusManagerDynamicalPart;
using CanReplay;



namespace BusManagerWrapper
{
    /// <summary>
    /// this class handles every action related tochange in CAN navigator tree, including open message view, open replay controll, open start io log option,
    /// processing all kind of events and deleting tree nodes and all data associated with it
    /// </summary>
    public partial class DsBusManagerWrapper : IBusManagerWrapper, IDisposable, ICanReplayStatus, IDynamicCanMessage
    {
        #region Structures

        public struct OpenLayoutDetails
        {
            public string strLayoutName;
            public string strControllerName;
            public string strMainBlockName;
            public string strMsgName;
            public string strMsgID;
            public string strOpenViewType;//String containign OpenRX or OpenTX
        }
        public struct OpenGateWayBlockLayoutDetails
        {
            public string strLayoutName;
            public string sVersionNumber;
            public string sOpenViewType;
        }

        // Structure to store configured controller information
        private struct tagCTRL
        {
            public bool bOK;
            public string strTRC;
            public string strTRCSW;
            public string sCANUniqueID;//fix TP304655 CAN Navigator can't identify CAN-2 in ConfigDesk after samples rename, need improvement. UTF:2375183 7/12/2018
        }
        private struct tagGatewayBlock
        {
            public string sName;
            public string sVersion;
        }
        private struct tagGatewayBlockFilter
        {
            public string sFilterType;
            public string sFilterDirection;
            public string sFilterMessage;
        }
        // Structure to store the Mainblock Information
        private struct tagMainBlock
        {
            public string DBCName;
            public string MainBlockName;
            public bool bIsActiveImage; //set to false by default. UTF: 2244894 Processor Active/Inactive
            public int DBId;
            public bool bIsUDDB;               //UTF Bug#2147944, If true- its UDDB

        }
        // Structure used to store information related to the message.
        // used to open the layout associated with the message.
        private struct tagMSG
        {
            public string strMsgID;
            public string strMsgName;
            public short m_nMsgDirection;
            public string sControllerName;
            public string sDBCName;
            public string strRXLayoutName;
            public string strTXLayoutName;
        }
        private enum NdxAllMessage
        {
            OpenAllRXView,
            CloseAllRXView,
            SEPARATOR,
            OpenAllTXView,
            CloseAllTXView,
        }
        private enum NdxMessage
        {
            OpenRXView,
            CloseRXView,
            OpenTXView = 3,
            CloseTXView,
        }
        private enum NdxRTDB
        {
            TXStatusWindow,
            Separator,
            Activate,
        }
        private enum LayoutType
        {
            RXLayout = 1,
            TXLayout = 2,
        }
        private enum GatewayType
        {
            ERROR,
            CONTROLLER_NODE,
            MAINBLOCK_NODE,
        }
        #endregion

        #region Delete Message Nodes

        /// <summary>
        /// Removes one message node from the tree and from the per-controller message list; any
        /// name that is not found makes this a silent no-op.
        /// </summary>
        private void DeleteMessageNode(string sControllerName, string sDBCName, string sMessageName)
        {
            // find controller node
            TreeNode[]      controllerNode = m_TreeControl.Nodes.Find(sControllerName, true);
            TreeNode        DBCnode = null;
            TreeNode[]      DBCnodeArray = null;
            TreeNode[]      MessagesNodeArray = null;
            List<TreeNode>  listMsgNodes = null;
            try
            {
                TreeNode ControllerNode = null;
                if (controllerNode.Length > 0)
                {
                    ControllerNode = controllerNode[0];
                }

                if (ControllerNode != null)
                {
                    // find node <Name>.dct
                    DBCnodeArray = ControllerNode.Nodes.Find(sDBCName, true);
                    if (DBCnodeArray.Length > 0)
                    {
                        DBCnode = DBCnodeArray[0];
                    }

                    if (DBCnode != null)
                    {
                        // find the message node
                        MessagesNodeArray = DBCnode.Nodes.Find(sMessageName, true);
                        if ((MessagesNodeArray != null) && (MessagesNodeArray.Length > 0))
                        {
                            Dictionary<TreeNode, List<TreeNode>> dictDBnodeVsMsgNodes = null;
                            // The node must leave the cached list as well as the tree, or the list
                            // would keep a reference to a node no longer shown.
                            if (m_dictControllerVsdictDBNodeVslistMsgNodes.ContainsKey(sControllerName))
                            {
                                // get <DbName, List<Nodes>> dictionary for the specific controller
                                dictDBnodeVsMsgNodes = m_dictControllerVsdictDBNodeVslistMsgNodes[sControllerName];
                            }
                            if ((dictDBnodeVsMsgNodes != null) && dictDBnodeVsMsgNodes.ContainsKey(DBCnode))
                            {
                                listMsgNodes = dictDBnodeVsMsgNodes[DBCnode];
                                if ((listMsgNodes != null) && (listMsgNodes.Count > 0))
                                {
                                    listMsgNodes.Remove(MessagesNodeArray[0]);
                                }
                            }

                            // Removed from the tree even when no cached list exists for the
                            // controller, so the tree and the cache never disagree in the tree's
                            // favour.
                            DBCnode.Nodes.Remove(MessagesNodeArray[0]);
                        }
                    }
                }
            }
            catch (Exception oEx)
            {
                DsUtils.SetStackTraceMessage("Error....." + oEx.StackTrace);
            }
        }

        #endregion Delete Message Nodes

        #region CreateMessageView

        /// <summary>
        /// Adds a message node, with its signal children, under the controller's DBC node unless a
        /// node of that name already exists there.
        /// </summary>
        private void UpdateMessageNode(string sControllerName, string sDBCName, DSRTIMessage dsRTIMessage)
        {
            // find controller node
            TreeNode[]      controllerNode = m_TreeControl.Nodes.Find(sControllerName, true);
            TreeNode        DBCnode = null;
            TreeNode[]      DBCnodeArray = null;
            TreeNode[]      MessageNodeArray = null;

            // create a treenode for the message
            TreeNode        MessagesNode = null;
            List<TreeNode>  listMsgNodes = null;

            try
            {
                TreeNode ControllerNode = null;
                if (controllerNode.Length > 0)
                {
                    ControllerNode = controllerNode[0];
                }
                if (ControllerNode != null)
                {
                    // find node <Name>.dct
                    DBCnodeArray = ControllerNode.Nodes.Find(sDBCName, true);

                    if ((DBCnodeArray != null) && (DBCnodeArray.Length > 0))
                    {
                        DBCnode = DBCnodeArray[0];
                    }

                    if (DBCnode != null)
                    {
                        MessageNodeArray = DBCnode.Nodes.Find(dsRTIMessage.m_sName, true);
                    }

                    // create only when there is no message with the same name
                    if ((MessageNodeArray != null) && (MessageNodeArray.Length <= 0))
                    {
                        // message node
                        MessagesNode = new TreeNode(dsRTIMessage.m_sName);
                        MessagesNode.Name = dsRTIMessage.m_sName;
                        MessagesNode.ContextMenuStrip = new ContextMenuStrip();

                        // this dictionary is used to store the message nodes in the related DBC nodes
                        Dictionary<TreeNode, List<TreeNode>> dictDBnodeVsMsgNodes = null;
                        // The cache is keyed by controller name, then by DBC tree node; both
                        // levels are created on first use so later deletes can find the node.
                        if (!m_dictControllerVsdictDBNodeVslistMsgNodes.ContainsKey(sControllerName))
                        { // add new dct node - message node list pair
                            dictDBnodeVsMsgNodes = new Dictionary<TreeNode, List<TreeNode>>();
                            m_dictControllerVsdictDBNodeVslistMsgNodes.Add(sControllerName, dictDBnodeVsMsgNodes);
                        }
                        else
                        { // get message node list
                            dictDBnodeVsMsgNodes = m_dictControllerVsdictDBNodeVslistMsgNodes[sControllerName];
                        }

                        if (dictDBnodeVsMsgNodes.ContainsKey(DBCnode))
                        { // get the message node list but dont add again
                            listMsgNodes = dictDBnodeVsMsgNodes[DBCnode];
                        }
                        else
                        {  // create a new message node list
                            listMsgNodes = new List<TreeNode>();
                            dictDBnodeVsMsgNodes.Add(DBCnode, listMsgNodes);
                        }

                        // add new message node
                        listMsgNodes.Add(MessagesNode);

                        // attach the tag....
                        tagMSG mgs;
                        mgs.strMsgID = dsRTIMessage.m_sID;
                        mgs.m_nMsgDirection = dsRTIMessage.m_iDirection;
                        mgs.strMsgName = dsRTIMessage.m_sName;
                        mgs.strRXLayoutName = null;
                        mgs.strTXLayoutName = null;
                        mgs.sControllerName = sControllerName;
                        mgs.sDBCName = sDBCName;
                        MessagesNode.Tag = mgs;
                        // set tree view icons
                        MessagesNode.ImageIndex = MessagesNode.SelectedImageIndex = 10;

                        //Adding Signal Information
                        AddSignalNodes(MessagesNode, dsRTIMessage);
                        // add the message node finally
                        DBCnode.Nodes.Add(MessagesNode);
                    }
                }// if  control not null
            }
            catch (Exception oEx)
            {
                DsUtils.SetStackTraceMessage("Error......" + oEx.StackTrace);
            }
        }

        /// <summary>
        /// Adds one child node per signal, choosing the icon from the signal's "Type" parameter;
        /// does nothing if either argument is null.
        /// </summary>
        private void AddSignalNodes(TreeNode nodeMessage, DSRTIMessage tMsg)
        {
            if ((nodeMessage != null) && (tMsg != null))
            {
                int i;
                TreeNode subNode;

                // Create icons for the signals
                foreach (DSRTISignal sig in tMsg.m_Signals.SignalList)
                {
                    subNode = new TreeNode(sig.m_sName);
                    try
                    {
                        // Signals without database information get the physical icon, 36.
                        if (sig.m_DBSignal == null)
                        {
                            subNode.ImageIndex = subNode.SelectedImageIndex = 36;
                        }
                        else
                        {
                            //UTF Bug# 2133370 & 2133431
                            //There may be more than one values directly. So, need to check for signal type...
                            for (i = 0; i < sig.m_DBSignal.SignalConfigParameters.Length; i++)
                            {
                                if (((DSMessageConfigParameter)(sig.m_DBSignal.SignalConfigParameters[i])).m_sParamName == "Type")
                                {
                                    // A non-numeric value throws here and falls through to the
                                    // catch, which also uses icon 36; a type other than 0, 1 or 2
                                    // keeps the default icon.
                                    int              iSigType = Convert.ToInt32(((DSMessageConfigParameter)(sig.m_DBSignal.SignalConfigParameters[i])).m_sParamValue);
                                    if (iSigType == 0)
                                    { // physical
                                        subNode.ImageIndex = subNode.SelectedImageIndex = 36;
                                    }
                                    else if (iSigType == 1)
                                    { // raw
                                        subNode.ImageIndex = subNode.SelectedImageIndex = 13;
                                    }
                                    else if (iSigType == 2)
                                    { // logical
                                        subNode.ImageIndex = subNode.SelectedImageIndex = 24;
                                    }
                                }
                            }
                         }                           
                    }
                    catch (Exception er)
                    {
                        DsUtils.SetStackTraceMessage("Error....." + er.StackTrace);
                        // Any failure still yields a node, so the signal is never dropped from the
                        // tree.
                        subNode.ImageIndex = subNode.SelectedImageIndex = 36;
                    }

                    // add context menu
                    subNode.ContextMenuStrip = m_mnuSignal;

                    nodeMessage.Nodes.Add(subNode);
                }//  foreach
            }
        }
        #endregion

        #region Missing config file for processor.

        /// <summary>
        /// Utility method to display missing configuration files for a processor.
        /// </summary>
        private void ShowMissingConfigFileInfo()
        {
            // Shows one warning listing every missing file, then clears the list so the same files
            // are not reported again.
            if (m_MissingConfigFiles.Count > 0)
            {
                string strMsg = string.Empty;
                //Now prepare the message.
                foreach (string sFileName in m_MissingConfigFiles)
                {
                    // Each file name goes on its own line; for "a.cfg" and "b.cfg" the text is
                    // "a.cfg\nb.cfg\n".
                    strMsg = strMsg + sFileName + "\n";
                }
                MessageBox.Show("Configuration file is missing for following processor(s):\n" + strMsg, "CAN Navigator", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                m_MissingConfigFiles.Clear();
            }
        }
        #endregion //Missing config file for processor.
    }
}
