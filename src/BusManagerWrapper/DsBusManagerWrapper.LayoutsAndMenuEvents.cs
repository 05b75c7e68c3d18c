/*
 * Handles layouts, context-menu actions and document loading for the bus manager wrapper. Selected
 * tree nodes are resolved through the document manager into controller, main block and message
 * objects, and those objects drive opening, activating and closing RX and TX layouts.
 * GetLayoutName builds each layout name by expanding a configurable template in
 * GetConfiguredLayoutName; layouts that are opened are recorded with AddLayoutDetails, and closing
 * a layout first removes that record with RemoveLayoutDetails. Other menu handlers edit monitoring
 * settings, layout-name templates, monitor filters and properties, and several of them set
 * m_bModified when they change the document. Loading a document ensures a DSCANMMDocumentManager
 * exists, checks that the source SDF file exists, compares the GUIDs stored in its RTI documents
 * and makes the document comply with the SDF when they differ.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Globalization;
using System.Windows.Forms;

using BusManagerWrapper;
using dSPACE.CANMMGUI.DSDocumentManager;
using CANMMMonitorDAQ_4dNET;
using System.Runtime.InteropServices;
using System.Diagnostics;


namespace BusManagerWrapper
{
    public partial class DsBusManagerWrapper : IBusManagerWrapper, IDisposable, ICanReplayStatus, BusManagerDynamicalPart.IDynamicCanMessage
    {
        #region Layouts

        /// <summary>
        /// For each selected message node, looks up the message and its main block, then scans the
        /// main block's message array for entries with the same name and opens an RX or TX layout
        /// when the entry's direction allows it. The tree is expected to be controller, then main
        /// block, then message: the parent's Tag must be a tagMainBlock and the node's Tag a
        /// tagMSG, otherwise the casts throw InvalidCastException.
        /// </summary>
        private void OpenLayouts(LayoutType oLayoutType)
        {
            List<System.Windows.Forms.TreeNode> treenodes = m_TreeControl.SelectedNodes;
            foreach (System.Windows.Forms.TreeNode node in treenodes)
            {
                tagMainBlock tagmainblock = (tagMainBlock)node.Parent.Tag;
                string strDBCName = tagmainblock.DBCName;
                string strMainBlockName = tagmainblock.MainBlockName;
                string strControllerName = node.Parent.Parent.Text;
                tagMSG tagmsg = (tagMSG)node.Tag;
                dSPACE.CANMMGUI.DSElements.DSRTIMessage msgname = null;

                // When the lookup fails, the node is skipped without any message; msgname is only
                // usable when result is true.
                bool result = m_DocumentManager.GetRTIMessageByName(strControllerName, strDBCName, strMainBlockName, tagmsg.strMsgName, ref msgname);

                if (result)
                {
                    dSPACE.CANMMGUI.DSElements.DSRTICANMMMainBlock mainblock = m_DocumentManager.GetMainBlock(strControllerName, strDBCName, strMainBlockName);
                    dSPACE.CANMMGUI.DSElements.DSRTIMessageContainer Msgcontainer = mainblock.m_Settings.m_Messages;
                    int MsgCount = Msgcontainer.m_arrMsg.Length;
                    // The scan does not stop at the first match, so a name that occurs twice in
                    // m_arrMsg leads to a second open call; that call finds the layout already
                    // open and only activates it.
                    for (int MsgRun = 0; MsgRun < MsgCount; MsgRun++)
                    {
                        // CompareTo is a culture-sensitive comparison that returns 0 for equal
                        // names; a null m_sName in the array throws NullReferenceException.
                        if (Msgcontainer.m_arrMsg[MsgRun].m_sName.CompareTo(msgname.m_sName) == 0)
                        {
                            int Direction = Msgcontainer.m_arrMsg[MsgRun].m_iDirection;

                            // Direction 3 passes both checks, so a message used in both directions
                            // can get an RX and a TX layout. A transmit-only message asked for an
                            // RX layout, or the reverse, is skipped silently.
                            switch (oLayoutType)
                            {
                                case LayoutType.RXLayout:
                                    if (IsRXTXMsg(Direction) || IsRXMsg(Direction))
                                    {
                                        OpenRxLayout(msgname, mainblock, node.Index, strControllerName, tagmsg, result);
                                    }
                                    break;
                                case LayoutType.TXLayout:
                                    if (IsRXTXMsg(Direction) || IsTXMsg(Direction))
                                    {
                                        OpenTxLayout(msgname, mainblock, node.Index, strControllerName, tagmsg, result);
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Direction codes as used in this file: 1 receive, 2 transmit, 3 both. The values 1 and 2
        /// are also passed to GetLayoutName and stored as the view type text in AddLayoutDetails.
        /// </summary>
        private bool IsRXTXMsg(int Direction)
        {
            return 3 == Direction ? true : false;
        }

        private bool IsRXMsg(int Direction)
        {
            return 1 == Direction ? true : false;
        }


        private bool IsTXMsg(int Direction)
        {
            return 2 == Direction ? true : false;
        }

        /// <summary>
        /// Mirrors OpenLayouts for closing: same tree walk and direction filter, but the layout
        /// name is recomputed from the current name template instead of being read from the tagMSG.
        /// If the template changed after the layout was opened, the computed name can differ from
        /// the name of the open layout.
        /// </summary>
        private void CloseLayouts(LayoutType oLayoutType)
        {
            List<System.Windows.Forms.TreeNode> treenodes = m_TreeControl.SelectedNodes;
            foreach (System.Windows.Forms.TreeNode node in treenodes)
            {
                tagMainBlock tagmainblock = (tagMainBlock)node.Parent.Tag;
                string strDBCName = tagmainblock.DBCName;
                string strMainBlockName = tagmainblock.MainBlockName;
                string strControllerName = node.Parent.Parent.Text;
                tagMSG tagmsg = (tagMSG)node.Tag;
                dSPACE.CANMMGUI.DSElements.DSRTIMessage msgname = null;

                bool result = m_DocumentManager.GetRTIMessageByName(strControllerName, strDBCName, strMainBlockName, tagmsg.strMsgName, ref msgname);
                if (result)
                {
                    dSPACE.CANMMGUI.DSElements.DSRTICANMMMainBlock mainblock = m_DocumentManager.GetMainBlock(strControllerName, strDBCName, strMainBlockName);

                    dSPACE.CANMMGUI.DSElements.DSRTIMessageContainer Msgcontainer = mainblock.m_Settings.m_Messages;

                    int MsgCount = mainblock.m_Settings.m_Messages.m_arrMsg.Length;


                    for (int MsgRun = 0; MsgRun < MsgCount; MsgRun++)
                    {
                        if (Msgcontainer.m_arrMsg[MsgRun].m_sName.CompareTo(msgname.m_sName) == 0)
                        {
                            int Direction = Msgcontainer.m_arrMsg[MsgRun].m_iDirection;

                            switch (oLayoutType)
                            {
                                case LayoutType.RXLayout:
                                    if (IsRXTXMsg(Direction) || IsRXMsg(Direction))
                                    {
                                        // Direction 1 selects the RX name; the recomputed name
                                        // overwrites whatever the tag held before.
                                        tagmsg.strRXLayoutName = GetLayoutName(mainblock.m_sName, msgname, 1, strControllerName);


                                        // The order is: drop the recorded details, close the
                                        // layout through the layout manager, then clear the stored
                                        // name on the tag.
                                        RemoveLayoutDetails(tagmsg.strRXLayoutName);

                                        m_LayoutManager.Close_Layout(tagmsg.strRXLayoutName);

                                        tagmsg.strRXLayoutName = null;
                                    }
                                    break;
                                case LayoutType.TXLayout:
                                    if (IsRXTXMsg(Direction) || IsTXMsg(Direction))
                                    {
                                        tagmsg.strTXLayoutName = GetLayoutName(mainblock.m_sName, msgname, 2, strControllerName);
                                            

                                        RemoveLayoutDetails(tagmsg.strTXLayoutName);

                                        m_LayoutManager.Close_Layout(tagmsg.strTXLayoutName);

                                        tagmsg.strTXLayoutName = null;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            // Set even when nothing was selected or nothing matched, so every close request marks
            // the document as changed.
            m_bModified = true;
        }

        /// <summary>
        /// Builds the RX layout name (direction 1); if a layout with that name is already open it
        /// is brought to the front and nothing else changes, m_bModified included. Otherwise the
        /// layout is created, a failure is reported through the error module, and the name is
        /// stored on the tag and recorded with AddLayoutDetails using view type "1".
        /// </summary>
        private void OpenRxLayout(dSPACE.CANMMGUI.DSElements.DSRTIMessage a_msgName, dSPACE.CANMMGUI.DSElements.DSRTICANMMMainBlock a_mainblock, int a_indx, string a_strController, tagMSG a_tagmsg, bool a_result)
        {
            string strLayout = GetLayoutName(a_mainblock.m_sName, a_msgName, 1, a_strController);

            if (m_LayoutManager.IsLayoutOpen(strLayout))
            {
                m_LayoutManager.ActivateLayout(strLayout);
                return;
            }

            // The incoming a_result value is overwritten here; only the return value of
            // createRX_layout decides whether an error is raised.
            a_result = m_LayoutManager.createRX_layout(a_msgName, a_indx, strLayout, a_mainblock, "", 1, false, false, false);
            if (a_result == false)
            {
                long nRetID = 0;
                global::ErrorModuleSupporter.DSERRBMW_UserEnum UsrResult = default(global::ErrorModuleSupporter.DSERRBMW_UserEnum);
                // Error reporting follows the pattern used throughout this file: CreateError fills
                // nRetID, DisplayLastError shows the error with that ID, and CreateLog writes a
                // log entry for the same constant and layout name.
                m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_LAYOUT_ERROR, strLayout, null, (global::ErrorModuleSupporter.DSERRBMW_DialogEnum)1, ref nRetID);
                m_ErrorModuleSupporter.DisplayLastError(nRetID, true, ref UsrResult);
                m_ErrorModuleSupporter.CreateLog((long)DSErrorConstants.IDS_LAYOUT_ERROR, strLayout, null, (global::ErrorModuleSupporter.DSERRBMW_DialogEnum)0, ref nRetID);
            }

            a_tagmsg.strRXLayoutName = strLayout;
            AddLayoutDetails(strLayout, a_strController, a_mainblock.m_sName, a_msgName.m_sName, a_msgName.m_sID, "1");

            m_bModified = true;
        }

        /// <summary>
        /// Transmit counterpart of OpenRxLayout: it uses direction 2 for the name, createTX_layout
        /// to build the layout and view type "2" in the recorded details; an open layout is only
        /// activated.
        /// </summary>
        private void OpenTxLayout(dSPACE.CANMMGUI.DSElements.DSRTIMessage a_msgName, dSPACE.CANMMGUI.DSElements.DSRTICANMMMainBlock a_mainblock, int a_indx, string a_strController, tagMSG a_tagmsg, bool a_result)
        {
            string strLayout = GetLayoutName(a_mainblock.m_sName, a_msgName, 2, a_strController);

            if (m_LayoutManager.IsLayoutOpen(strLayout))
            {
                m_LayoutManager.ActivateLayout(strLayout);
                return;
            }

            a_result = m_LayoutManager.createTX_layout(a_msgName, a_indx, strLayout, a_mainblock, "", 1, false, false, false);
            if (a_result == false)
            {
                long nRetID = 0;
                global::ErrorModuleSupporter.DSERRBMW_UserEnum UsrResult = default(global::ErrorModuleSupporter.DSERRBMW_UserEnum);
                m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_LAYOUT_ERROR, strLayout, null, (global::ErrorModuleSupporter.DSERRBMW_DialogEnum)1, ref nRetID);
                m_ErrorModuleSupporter.DisplayLastError(nRetID, true, ref UsrResult);
                m_ErrorModuleSupporter.CreateLog((long)DSErrorConstants.IDS_LAYOUT_ERROR, strLayout, null, (global::ErrorModuleSupporter.DSERRBMW_DialogEnum)0, ref nRetID);

            }

            a_tagmsg.strRXLayoutName = strLayout;
            AddLayoutDetails(strLayout, a_strController, a_mainblock.m_sName, a_msgName.m_sName, a_msgName.m_sID, "2");

            m_bModified = true;
        }

        /// <summary>
        /// Builds a DSOpenViewSettings from the message ID, the message name and the view type,
        /// then either stores it (ADD_OPEN_DETAILS) or removes it (REVOKE_OPEN_DETAILS) in the
        /// document manager for the given controller and main block. SET_GLOBAL_DETAILS makes no
        /// call at all.
        /// </summary>
        private void AddRevokeOpenViewDetails(string strController, string strViewType, 
            ref dSPACE.CANMMGUI.DSElements.DSRTIMessage message, 
            ref dSPACE.CANMMGUI.DSElements.DSRTICANMMMainBlock mainblock,
            LayoutAction action)
        {
            dSPACE.CANMMGUI.DSElements.DSOpenViewSettings openViewSettings = new dSPACE.CANMMGUI.DSElements.DSOpenViewSettings();
            openViewSettings.m_sMessageID = message.m_sID;
            openViewSettings.m_sMessageName = message.m_sName;
            openViewSettings.m_sViewType = strViewType;

            switch (action)
            {
                case LayoutAction.ADD_OPEN_DETAILS:
                    m_DocumentManager.SetOpenViewDetails(strController, mainblock.m_sName, "NO", openViewSettings);
                    break;
                case LayoutAction.REVOKE_OPEN_DETAILS:
                    m_DocumentManager.RevokeOpenViewDetails(strController, mainblock.m_sName, "NO", openViewSettings);
                    break;
                case LayoutAction.SET_GLOBAL_DETAILS:
                    break;
            }

        }

        /// <summary>
        /// Picks a name template by direction, expands it with GetConfiguredLayoutName and
        /// lowercases the whole result, so every layout name from here is lowercase, the same form
        /// CTRLTXStatusWindow_Click uses for its own layout names.
        /// </summary>
        private string GetLayoutName(string strCANName, dSPACE.CANMMGUI.DSElements.DSRTIMessage message, short iDirection, string sControllerName)
        {
            string LayoutName = string.Empty;
            string sRXLayoutName = string.Empty;
            string sTXLayoutName = string.Empty;
            
            // When the document manager reports a configured pair, direction 2 expands the first
            // value and direction 1 the second; otherwise the TX and RX default templates from
            // GUIResource are used. Any other direction leaves the name empty.
            bool result=m_DocumentManager.GetLayoutNameConfig(out sRXLayoutName, out sTXLayoutName);
            
            if (result)
            {
                if (iDirection == 2)
                {
                    LayoutName = GetConfiguredLayoutName(sRXLayoutName, strCANName, message, sControllerName);
                }
                else if (iDirection == 1)
                {
                    LayoutName = GetConfiguredLayoutName(sTXLayoutName, strCANName, message, sControllerName);
                }
            }
            else
            {
                if (iDirection == 2)
                {
                    LayoutName = GetConfiguredLayoutName(GUIResource.STR_CONFIGURE_TX_DefaultLayoutName, strCANName, message, sControllerName);
                }
                else if (iDirection == 1)
                {
                    LayoutName = GetConfiguredLayoutName(GUIResource.STR_CONFIGURE_RX_DefaultLayoutName, strCANName, message, sControllerName);
                }
            }
            return LayoutName.ToLower();
        }

        /// <summary>
        /// Expands a template by replacing each placeholder with an underscore followed by its
        /// value: %controller, %can, %ecu, %msgname and %msgid. Example: template "RX%can%msgid"
        /// with CAN name "CAN1" and ID "256" becomes "rx_CAN1_0x100", which GetLayoutName then
        /// lowercases to "rx_can1_0x100".
        /// </summary>
        private string GetConfiguredLayoutName(string LayoutName, string CANName, 
                                               dSPACE.CANMMGUI.DSElements.DSRTIMessage message,
                                               string sControllerName)
        {
            // Both detection and replacement work on the lowercased template, so placeholders
            // match in any case, such as "%MsgName". Replace is case-sensitive, and inserted
            // values keep their own case until GetLayoutName lowercases the result.
            string LayoutLowerName = LayoutName.ToLower();
            string ConfiguredLayoutName = LayoutName.ToLower();

            // The replacements run in this order on the growing string, so a value inserted by an
            // earlier step that contains a later placeholder text is expanded as well.
            if (LayoutLowerName.Contains("%controller"))
            {
                ConfiguredLayoutName = ConfiguredLayoutName.Replace("%controller", "_" + sControllerName);
            }
            if (LayoutLowerName.Contains("%can"))
            {
                ConfiguredLayoutName = ConfiguredLayoutName.Replace("%can", "_" +CANName);
            }
            if (LayoutLowerName.Contains("%ecu"))
            {
                ConfiguredLayoutName = ConfiguredLayoutName.Replace("%ecu", "_" + message.m_sECU);
            }
            if (LayoutLowerName.Contains("%msgname"))
            {
                ConfiguredLayoutName = ConfiguredLayoutName.Replace("%msgname", "_" + message.m_sName);
            }
            if (LayoutLowerName.Contains("%msgid"))
            {
                try
                {
                    // A null or empty ID leaves %msgid in the name unchanged.
                    if (!string.IsNullOrEmpty(message.m_sID))
                    {
                        NumberFormatInfo invariantNumberFormat =new CultureInfo("en-US", false).NumberFormat;
                        // Convert.ToInt32 parses a decimal string; a non-numeric or out-of-range
                        // ID throws, and the catch below inserts the raw ID instead of a hex
                        // value. For ID "256" the result is 256, formatted as "0x100".
                        int messageID = Convert.ToInt32(message.m_sID);
                        string messageIDHex = "0x" + messageID.ToString("X", invariantNumberFormat);

                        ConfiguredLayoutName = ConfiguredLayoutName.Replace("%msgid", "_" + messageIDHex);
                    } 
                }
                catch (Exception)
                {
                    ConfiguredLayoutName = ConfiguredLayoutName.Replace("%msgid", "_" + message.m_sID);
                }
            }
            // Strips leading underscores, so a template that starts with a placeholder does not
            // produce a name beginning with "_": "%controller_rx" with controller "DS1" becomes
            // "_DS1_rx" and then "DS1_rx". Underscores written at the start of the template itself
            // are removed as well.
            ConfiguredLayoutName = ConfiguredLayoutName.TrimStart(new char[] { '_' });

            return ConfiguredLayoutName;

        }

        #endregion

        #region eventhandlers

        /// <summary>
        /// Activated the RT-Plattform with selected configuration
        /// </summary>
        private void RTDBActivate_Click(object sender, EventArgs e)
        {
            // Expects the selected node to be a main block node whose Tag is a tagMainBlock and
            // whose parent is a controller node tagged with a tagCTRL. Nothing happens unless the
            // controller is flagged OK and both parameter paths are set.
            System.Windows.Forms.TreeNode selectednode = m_TreeControl.SelectedNode;
            System.Windows.Forms.TreeNode controllernode = selectednode.Parent;
            tagCTRL ctrl = (tagCTRL)controllernode.Tag;
            if (ctrl.bOK && ctrl.strTRCSW != null && ctrl.strTRC != null)
            {
                string strMainBlockName = ((tagMainBlock)selectednode.Tag).MainBlockName;
                string strDBCName = ((tagMainBlock)selectednode.Tag).DBCName;
                dSPACE.CANMMGUI.DSElements.DSRTICANMMMainBlock mainblock = m_DocumentManager.GetMainBlock(controllernode.Text, strDBCName, strMainBlockName);
                string param = null;
                try
                {
                    param = ctrl.strTRCSW;
                    // Quotes each path segment for the parameter editor: a/b/c becomes
                    // "a"/"b"/"c".
                    param = "\"" + param.Replace("/", "\"/\"") + "\"";
                    // The first parameter gets the value "1" and the second gets the main block's
                    // variation. If the first write throws, the second is not attempted and
                    // m_bModified stays unchanged.
                    m_ParameterEditor.WriteParameter(param, "1");
                    param = ctrl.strTRC;
                    param = "\"" + param.Replace("/", "\"/\"") + "\"";
                    m_ParameterEditor.WriteParameter(param, mainblock.m_GeneralInfo.m_sVariation);
                    
                    m_bModified = true;
                }
                catch (Exception)
                {
                    long nRetID = 0;
                    global::ErrorModuleSupporter.DSERRBMW_UserEnum UsrResult = default(global::ErrorModuleSupporter.DSERRBMW_UserEnum);
                    m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_ACTIVATEDB_ERROR, null, null, (global::ErrorModuleSupporter.DSERRBMW_DialogEnum)1, ref nRetID);
                    m_ErrorModuleSupporter.DisplayLastError(nRetID, true, ref UsrResult);
                    // param still holds the last quoted path assigned before the exception, so
                    // this log entry names the parameter that was being written, or null if
                    // quoting itself failed.
                    m_ErrorModuleSupporter.CreateLog((long)DSErrorConstants.IDS_WRITEPARAM_ERROR, param, null, (global::ErrorModuleSupporter.DSERRBMW_DialogEnum)0, ref nRetID);
                    m_ErrorModuleSupporter.CreateLog((long)DSErrorConstants.IDS_ACTIVATEDB_ERROR, null, null, (global::ErrorModuleSupporter.DSERRBMW_DialogEnum)0, ref nRetID);


                }
            }
        }

        /// <summary>
        /// Opens one layout for all messages on the selected main block's CAN, named "_all_msg_"
        /// plus the CAN name in lowercase; CAN name "CAN1" gives "_all_msg_can1". A layout that is
        /// already open is only activated; otherwise it is created with Create_Enable and recorded
        /// in m_listOpenLayouts at most once.
        /// </summary>
        private void CTRLTXStatusWindow_Click(object sender, EventArgs e)
        {

            System.Windows.Forms.TreeNode selectednode = m_TreeControl.SelectedNode;
            System.Windows.Forms.TreeNode ControllerNode = selectednode.Parent;
            string strMainBlockName = ((tagMainBlock)selectednode.Tag).MainBlockName;
            string strDBCName = ((tagMainBlock)selectednode.Tag).DBCName;
            string strControllerName = ControllerNode.Text;
            dSPACE.CANMMGUI.DSElements.DSRTICANMMMainBlock mainblock = m_DocumentManager.GetMainBlock(strControllerName, strDBCName, strMainBlockName);

            string strCANName = mainblock.m_GeneralInfo.m_sCANName;
            string strLayout = "_all_msg_" + strCANName;
            strLayout = strLayout.ToLower();
            if (m_LayoutManager.IsLayoutOpen(strLayout))
            {
                m_LayoutManager.ActivateLayout(strLayout);
                return;
            }

            // A failed Create_Enable is reported, but the steps below still run.
            bool result = m_LayoutManager.Create_Enable(mainblock, strLayout);
            if (result == false)
            {
                long nRetID = 0;
                global::ErrorModuleSupporter.DSERRBMW_UserEnum UsrResult = default(global::ErrorModuleSupporter.DSERRBMW_UserEnum);
                m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_LAYOUT_ERROR, strLayout, null, (global::ErrorModuleSupporter.DSERRBMW_DialogEnum)1, ref nRetID);
                m_ErrorModuleSupporter.DisplayLastError(nRetID, true, ref UsrResult);
                m_ErrorModuleSupporter.CreateLog((long)DSErrorConstants.IDS_LAYOUT_ERROR, strLayout, null, (global::ErrorModuleSupporter.DSERRBMW_DialogEnum)0, ref nRetID);
            }
      
            // Only a name not yet present in m_listOpenLayouts is recorded, and that record
            // carries no message name, ID or view type.
            bool exists = false;
            if (m_listOpenLayouts.Count > 0)
            {
                foreach (OpenLayoutDetails details in m_listOpenLayouts)
                {
                    if (details.strLayoutName.CompareTo(strLayout) == 0)
                    {
                        exists = true;
                        break;
                    }
               }
            }
            if (!exists)
            {
                AddLayoutDetails(strLayout, strControllerName, mainblock.m_sName, null, null, null);
            }
            m_bModified = true;
          }
#endregion
        #region Configuration

        /// <summary>
        /// Event handler for CAN Monitoring Settings...
        /// </summary>
        private void toolStripConfigureBMSettings_Click(object sender, EventArgs e)
        {
            // Refreshes m_GlobalCANMonitoringData before the dialog edits a copy built from it, so
            // cancelling the dialog leaves the stored settings as they were.
            GetGlobalCANMonitoringSettings();

            DsGlobalCANMonitoringData objToBeEdited = new DsGlobalCANMonitoringData(m_GlobalCANMonitoringData);

            DsGlobalCanMonitoringDlg objMonitoringSettingsDlg = new DsGlobalCanMonitoringDlg(ref objToBeEdited, m_ErrorModuleSupporter);

            DialogResult result = objMonitoringSettingsDlg.ShowDialog();

            if (DialogResult.OK == result)
            {
                // Compare returns true for equal data, so only changed settings are stored and
                // passed to the monitor DAQ. The assignment comes before SetMonitoringOptions, so
                // if that call throws, the exception is discarded and the new settings stay
                // stored; m_bModified is not set by this handler.
                if (!m_GlobalCANMonitoringData.Compare(objToBeEdited))
                {
                    try
                    {
                        m_GlobalCANMonitoringData = objToBeEdited;
                        m_CANMMMonitorDAQ.SetMonitoringOptions((Int32)m_GlobalCANMonitoringData.m_ui32BufferSize,
                                                               m_GlobalCANMonitoringData.m_bSynchronizeToGlobalTime,
                                                               m_GlobalCANMonitoringData.m_bUseFlexRay,
                                                               m_GlobalCANMonitoringData.m_bStartCANReplay);
                    }
                    catch (Exception)
                    {
                    }
                }
            } 
        }

        /// <summary>
        /// Shows the layout-name template dialog seeded with the stored templates, falling back to
        /// a default when a stored value is null or empty. The first value pairs with the TX
        /// default and the second with the RX default, the same pairing GetLayoutName uses for
        /// directions 2 and 1.
        /// </summary>
        private void tsConfigureLayoutNames_Click(object sender, EventArgs e)
        {
            string RXLayoutName=string.Empty; 
            string TXLayoutName=string.Empty; 
            m_DocumentManager.GetLayoutNameConfig(out RXLayoutName,out TXLayoutName);
            if (string.IsNullOrEmpty(RXLayoutName))
            {
                RXLayoutName = GUIResource.STR_CONFIGURE_TX_DefaultLayoutName;
            }
            if (string.IsNullOrEmpty(TXLayoutName))
            {
                TXLayoutName = GUIResource.STR_CONFIGURE_RX_DefaultLayoutName;
            }
            DsLayoutNameConfigurationDlg objLayoutNameConfigurationDlg = new
                DsLayoutNameConfigurationDlg(RXLayoutName, TXLayoutName);
            DialogResult result = objLayoutNameConfigurationDlg.ShowDialog();
            if (DialogResult.OK == result)
            {
                // The dialog's TXLayoutName is stored as the first value and its RXLayoutName as
                // the second, the order in which the dialog was seeded. m_bModified is set only
                // when either value differs from what the dialog was shown.
                m_DocumentManager.SetLayoutNameConfig(objLayoutNameConfigurationDlg.TXLayoutName, objLayoutNameConfigurationDlg.RXLayoutName);
                if ((RXLayoutName != objLayoutNameConfigurationDlg.TXLayoutName) || (TXLayoutName != objLayoutNameConfigurationDlg.RXLayoutName))
                {
                    m_bModified = true;
                }
            }
        }
        #endregion

        #region Bus Monitor

        /// <summary>
        /// This eventhandler is called when user clicked on "Bus Monitor" menuitem
        /// </summary>
        private void tsGlobalUnfilteredMonitoring_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.TreeNode selectednode = m_TreeControl.SelectedNode;
            // The selected node's text is taken as the controller name, and the fixed unfiltered
            // filter ID opens a monitoring window without a filter.
            m_BusMonitorHelper.OnOpenNewMonitoringWindow(selectednode.Text, DsBusManagerWrapperDefines.UnFilteredBMWFilterID, "Unfiltered");
        }

        /// <summary>
        /// Creates a new filter with controller name as the root of Menu Item selected...
        /// </summary>
        private void tsCreateGlobalMonitorFilter_Click(object sender, EventArgs e)
        {
            // iIndex stays 0 unless AddNewFilterSetting returns a filter index; 0 is treated as
            // the filter not having been added.
            UInt16 iIndex = 0;

            // Expects a controller node to be selected; its trimmed text is the controller name
            // used as the key for filter settings and for m_dictControllerVslistFilterNodes.
            System.Windows.Forms.TreeNode nodeControllerNode = m_TreeControl.SelectedNode;

            string controllerName = nodeControllerNode.Text.Trim();
            try
            {
                DsFilterSettingsData FilterDataToCreate = new DsFilterSettingsData(true);
                FilterDataToCreate.ControllerName = controllerName;
                FilterDataToCreate.DialogActor = EActor.EActor_Create;
                DsFilterSettingsDlg FilterSettingsDl = new DsFilterSettingsDlg(this, m_ErrorModuleSupporter, ref FilterDataToCreate);
                DialogResult Result = FilterSettingsDl.ShowDialog();
                if (Result == DialogResult.OK)
                {
                    int InsetionStartIndex = 0; //A variable to store where to insert the new node
                    // The controller's filter count before the new filter is added becomes the
                    // insert position among the controller node's children; with two existing
                    // filters the new node goes in at index 2.
                    InsetionStartIndex = m_BusMonitorHelper.m_FilterSettingsDataHandler.GetFilterCountForController(m_TreeControl.SelectedNode.Text.Trim());
                    iIndex = m_BusMonitorHelper.m_FilterSettingsDataHandler.AddNewFilterSetting(controllerName, FilterDataToCreate);
                    if (iIndex != 0)
                    {
                        // While bus monitoring is running, the new filter is also registered with
                        // the running monitor.
                        if (DsUtils.instance.IsBusMonitoringStarted)    //Start monitoring if this is running at the moment
                        {
                            m_BusMonitorHelper.AddFilterSettingsInMonitoringMode(controllerName, iIndex, true);
                        }

                        System.Windows.Forms.TreeNode nodeFilterSettings = new System.Windows.Forms.TreeNode();
                        nodeFilterSettings.Text = FilterSettingsDl.GetDisplayedFilterSettingsName;
                        // The node's Name holds the filter index as text, such as "3", which ties
                        // the tree node to its filter setting.
                        nodeFilterSettings.Name = Convert.ToString(iIndex);
                        if (nodeControllerNode.Nodes.Contains(nodeFilterSettings))
                        {
                             nodeControllerNode.Nodes.Remove(nodeFilterSettings);
                             List<System.Windows.Forms.TreeNode> nodes = null;
                             nodes =m_dictControllerVslistFilterNodes[controllerName];
                             nodes.Remove(nodeFilterSettings);
                        }
                        // The node is added to the controller's list only when the dictionary
                        // already holds an entry for that controller; no entry is created here.
                        if (m_dictControllerVslistFilterNodes.ContainsKey(controllerName))
                        {
                             List<System.Windows.Forms.TreeNode> nodes = null;
                             nodes =m_dictControllerVslistFilterNodes[controllerName];
                             nodes.Add(nodeFilterSettings);
                        }
                        nodeControllerNode.Nodes.Insert(InsetionStartIndex, nodeFilterSettings);
                        nodeFilterSettings.ContextMenuStrip = m_mnuFilterSettings;

                        // The node icon shows whether the filter was created active or inactive.
                        if (FilterDataToCreate.FilterActive)
                        {
                            nodeFilterSettings.ImageIndex = nodeFilterSettings.SelectedImageIndex = (int)BMW_FILTERNODE_IMAGE_INDEX.BMW_FILTERON;
                        }
                        else
                        {
                            nodeFilterSettings.ImageIndex = nodeFilterSettings.SelectedImageIndex = (int)BMW_FILTERNODE_IMAGE_INDEX.BMW_FILTEROFF;
                        }
                        m_bModified = true;
                    }
                }
            }

            catch (Exception)
            {
                // Any exception during creation shows the create-filter error; steps already
                // taken, such as adding the filter setting, are not undone.
                DsUtils.ShowError(DSErrorConstants.IDS_CREATEFILTER_ERROR);
            }
            
        }

        /// <summary>
        /// Collects the non-empty names of all controllers known to the document manager. Returns
        /// null when GetControllers returns null or anything throws, and an empty array when no
        /// controller has a name.
        /// </summary>
        public string[] GetAllControllerNames()
        {
            List<string> listCAN = new List<string>();

            try
            {
                dSPACE.CANMMGUI.DSElements.DSRTICANMMControllerSettings[] arrController = m_DocumentManager.GetControllers();
              
                if (arrController == null)
                {
                    return null;
                }

                foreach (dSPACE.CANMMGUI.DSElements.DSRTICANMMControllerSettings controller in arrController)
                {
                    if (!string.IsNullOrEmpty(controller.m_sName))
                    {
                        listCAN.Add(controller.m_sName);
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return listCAN.ToArray();
        }

        /// <summary>
        /// Delegates to m_BusMonitorHelper, which maps controller names to CAN unique IDs;
        /// GetControllerNameOnCANUniqueID below does the reverse lookup there.
        /// </summary>
        public uint GetCANUniqueIDOnControllerName(string a_Controller)
        {
            return m_BusMonitorHelper.GetCANUniqueID(a_Controller);
        }

        public string GetControllerNameOnCANUniqueID(uint a_CANUniqueID)
        {
            return m_BusMonitorHelper.GetControllerName(a_CANUniqueID);
        }
        #endregion

        #region DocumentManager

        /// <summary>
        /// Eventhandler for Properties Menu item
        /// </summary>
        private void OnProperties_Click(object sender, EventArgs e)
        {

            // The tree depth selects the dialog: level 0 is the document root and level 3 a
            // message under a controller and main block; levels 1 and 2 do nothing.
            int iNodelevel = m_TreeControl.SelectedNode.Level;
            bool bResult = false;
            switch (iNodelevel)
            {
                case 0:
                    //For CAN Monitoring document properties;
                    string Authorname = null;
                    string Descriptionname = null;
                    string strFileName = null;
                    string strFilePath = null;

                    // bResult is not checked; a null author or description becomes an empty string
                    // before it seeds the dialog.
                    bResult = m_DocumentManager.GetDocumentInfo(out Authorname, out Descriptionname, out strFileName, out strFilePath);
                    if (Authorname == null)
                    {
                        Authorname = string.Empty;
                    }
                    if (Descriptionname == null)
                    {
                        Descriptionname = string.Empty;
                    }
                    DsPropPageCAN propdlg = new DsPropPageCAN(Authorname, Descriptionname);
                    DialogResult result = propdlg.ShowDialog();
                    if (DialogResult.OK == result)
                    {
                        // Only author and description are passed; the file name and path arguments
                        // are null. m_bModified is set only when either text changed.
                        m_DocumentManager.SetDocumentInfo(propdlg.Author, propdlg.Description, null, null);
                        if ((Authorname != propdlg.Author) || (Descriptionname != propdlg.Description))
                        {
                            m_bModified = true;
                        }
                    }
                    break;
                case 1:
                    //For Controller properties
                    break;
                case 2:
                    //For Main Block Properties
                    break;
                case 3:
                    //For Message Properties.
                    System.Windows.Forms.TreeNode selectednode = m_TreeControl.SelectedNode;

                    tagMainBlock maintag = (tagMainBlock)selectednode.Parent.Tag;
                    string strDBCName = maintag.DBCName;
                    string strMainBlockName = maintag.MainBlockName;
                    string strControllerName = selectednode.Parent.Parent.Text;
                    tagMSG tagmsg = (tagMSG)selectednode.Tag;

                    m_TreeControl.SelectedNode.Tag = tagmsg;
                    dSPACE.CANMMGUI.DSElements.DSRTIMessage msgName = null;

                    bResult = m_DocumentManager.GetRTIMessageByName(strControllerName, strDBCName, strMainBlockName, tagmsg.strMsgName, ref msgName);
                    if (bResult)
                    {
                        dSPACE.CANMMGUI.DSElements.DSRTICANMMMainBlock mainblock = m_DocumentManager.GetMainBlock(strControllerName, strDBCName, strMainBlockName);

                        DsMessageProperties objMsgPropt = new DsMessageProperties();
                        objMsgPropt.FormBorderStyle = FormBorderStyle.FixedSingle;
                        objMsgPropt.MessageName = msgName.m_sName;
                        objMsgPropt.CANID = msgName.m_sID;
                        // Convert.ToBoolean accepts "True" or "False" in any case, throws
                        // FormatException on other text and returns false for null. A read-only
                        // free raw message is shown as "Dynamic" and editable; a message that is
                        // not read-only is shown as "Static" with ReadOnly set; otherwise
                        // Configuration and ReadOnly keep the dialog's defaults.
                        if ((msgName.m_sIsFreeRawMsg == "ON") && (Convert.ToBoolean(msgName.m_sIsReadOnly)))
                        {
                            objMsgPropt.Configuration = "Dynamic";
                            objMsgPropt.ReadOnly = false;
                        }
                        else if (!Convert.ToBoolean(msgName.m_sIsReadOnly))
                        {
                            objMsgPropt.Configuration = "Static";
                            objMsgPropt.ReadOnly = true;
                        }
                        objMsgPropt.Database = mainblock.m_DBLink.m_sDBCName;

                        DialogResult r = objMsgPropt.ShowDialog();

                        if (r == DialogResult.OK)
                        {
                            // On OK the dialog's ReadOnly flag is written back to the message
                            // object as "True" or "False"; m_bModified is not set here.
                            msgName.m_sIsReadOnly = Convert.ToString(objMsgPropt.ReadOnly);
                        }
                    }
                    break;
            }
        }

        #region Document

        /// <summary>
        /// Load the SDF file and create the DSRTICANMM document 
        /// </summary>
        /// <param name="strDocumentPath">Document path</param>
        public bool LoadCANMMDocument(string strDocumentPath)
        {
            // On first use creates the document manager, shares it with m_BusMonitorHelper and
            // creates a bus manager document from the path; later calls reuse the existing manager
            // and do not create a document from strDocumentPath. Either way the parameterless
            // overload checks the SDF, and PostLoadCANMMDocumentAction runs only when that check
            // succeeds.
            bool bResult = false;
            string[] arrDocPaths = new string[] { strDocumentPath };
            if (m_DocumentManager == null)
            {
                m_DocumentManager = new DSCANMMDocumentManager();

                m_BusMonitorHelper.m_DocumentManager = m_DocumentManager;

                m_DocumentManager.CreateDocument(DSCANMMDocumentManager.EDOCUMENTTYPE.EDOCUMENTTYPE_BUSMANGERDOC, arrDocPaths, null);

                bResult = LoadCANMMDocument();

                if (bResult)
                {
                    //Loading a document...
                    long nRetID = 0;
                    // The info log entry and the CANMMDocumentName assignment happen only on a
                    // first successful load.
                    m_ErrorModuleSupporter.CreateLog((long)DSErrorConstants.IDS_DOCMGRINST_INFO, null, null, global::ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG_NONE, ref nRetID);
                    m_DocumentManager.CANMMDocumentName = strDocumentPath;
                }
            }
            else
            {
                bResult = LoadCANMMDocument();
            }
           
            if (bResult)
            {
                PostLoadCANMMDocumentAction(strDocumentPath);
            }

            return bResult;
        }

        /// <summary>
        /// Checks the source SDF reported by the document manager: a missing file is reported and
        /// the document closed, an SDF without RTI documents fails without a message, and a GUID
        /// mismatch triggers Comply. Returns true once the file exists and lists at least one RTI
        /// document, whether or not compliance was needed.
        /// </summary>
        private bool LoadCANMMDocument()
        {
            bool result = false;

            string[] arrRTIDocPaths = null;

            string strNewGUID = string.Empty;

            string strSDFFilePath = m_DocumentManager.GetSourceSDF();

            result=IsSDFExist(strSDFFilePath);
            
            if (!result)
            {
                DisplaySDFError(strSDFFilePath);

                CloseDocument();

                return result;
            }

            arrRTIDocPaths = GetRTIDocPaths(strSDFFilePath);

            if (arrRTIDocPaths.Length < 1)
            {
                return false;
            }

            // ComplientSDF returns false after a mismatch or an error, and Comply then applies the
            // GUID it reported together with the RTI document paths.
            if (!ComplientSDF(arrRTIDocPaths, out strNewGUID))
            {
                Comply(arrRTIDocPaths, strNewGUID);
            }

            return result;
        }

        private bool IsSDFExist(string sdfFilePath)
        {
            return File.Exists(sdfFilePath);
        }

        /// <summary>
        /// Resolves and stores the source SDF path relative to the document, copies the platform
        /// assigned in the document into m_sCurrentBoard, then loads the VF settings.
        /// </summary>
        private void PostLoadCANMMDocumentAction(string strDocumentPath)
        {
            SetSourceSDFFile(strDocumentPath);

            m_sCurrentBoard = m_DocumentManager.AssignedPlatform;

            GetVFSettings();
        }

        /// <summary>
        /// Reports a missing SDF as a message-box error carrying the path, then logs the same
        /// constant without a dialog.
        /// </summary>
        private void DisplaySDFError(string strSourceSDF)
        {
            long result = 0;
            m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_SDFFILENOTFOUND_ERROR, strSourceSDF, null, global::ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG_MSGBOX, ref result);
            global::ErrorModuleSupporter.DSERRBMW_UserEnum enumUserResult = default(global::ErrorModuleSupporter.DSERRBMW_UserEnum);
                    
            m_ErrorModuleSupporter.DisplayLastError(result, true, ref enumUserResult);
            m_ErrorModuleSupporter.CreateLog((long)DSErrorConstants.IDS_SDFFILENOTFOUND_ERROR, strSourceSDF, null, global::ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG_NONE, ref result);
        }

        /// <summary>
        /// For documents ending in .cancfg or .xml in any case, the SDF path stored in the document
        /// is resolved against the document's folder when it is relative, used as is when rooted,
        /// and written back to the document manager. Example: document C:\proj\doc.xml with
        /// relative path ..\sdf\a.sdf gives C:\proj\..\sdf\a.sdf, which GetFullPath normalises to
        /// C:\sdf\a.sdf. Other extensions keep the current source SDF, which is returned in either
        /// case.
        /// </summary>
        private string SetSourceSDFFile(string strDocumentPath)
        {

            if (m_DocumentManager == null)
            {
                return string.Empty;
            }
            string SourceSDFFile = m_DocumentManager.GetSourceSDF();
            // A path with no dot gives pos -1, so the whole path is taken as the extension and
            // matches neither type.
            int pos = strDocumentPath.LastIndexOf(@".");
            string strExtn = strDocumentPath.Substring(pos+1);
            if ((strExtn.ToUpper() == @"CANCFG") || (strExtn.ToUpper() == @"XML"))
            {
                string strRelSourcePath = m_DocumentManager.SourceFileRelativePath;

                // If the path has no directory separator, pos is -1 and the folder prefix is
                // empty, so GetFullPath resolves a relative SDF path from the current directory.
                pos = strDocumentPath.LastIndexOf(Path.DirectorySeparatorChar);
                string strCG3CanMonitorPath = strDocumentPath.Substring(0,pos+1);

                if (System.IO.Path.IsPathRooted(strRelSourcePath) == false)
                {
                    SourceSDFFile = strCG3CanMonitorPath + strRelSourcePath;
                    SourceSDFFile = System.IO.Path.GetFullPath(SourceSDFFile);
                }
                else
                {
                    SourceSDFFile = strRelSourcePath;
                }
                m_DocumentManager.SetSourceSDF(SourceSDFFile);
            }
            return SourceSDFFile;
        }

        /// <summary>
        /// Returns true only when every readable RTI document's GUID passes the document manager's
        /// check. On a mismatch during an SDF reload the user is asked first; Yes saves the
        /// document and applies compliance at once. The result is false after any mismatch or
        /// exception whatever the answer, so LoadCANMMDocument also calls Comply.
        /// </summary>
        private bool ComplientSDF(string[] arrRTIDocPaths, out string newGuid)
        {
            newGuid = string.Empty;
            bool bMatched = true;
            try
            {
                if (!CheckSDFComplience(arrRTIDocPaths, out newGuid))
                {
                    if (m_bIsSDFReload)
                    {
                        global::ErrorModuleSupporter.DSERRBMW_UserEnum enumUsrResult = DisplayYesNoDLG(DSErrorConstants.IDS_BUSMGRRELOAD_INFO);
                        if (enumUsrResult == global::ErrorModuleSupporter.DSERRBMW_UserEnum.DSERRBMW_USER_YES)
                        {
                            SaveDocument();
                            Comply(arrRTIDocPaths, newGuid);
                        }
                    }
                    bMatched = false;
                }
            }
            catch (Exception ex)
            {
                DsUtils.SetStackTraceMessage("Error....: Error while doing SDF compliance. " + ex.StackTrace);
                bMatched = false;//set bMatched to false in order to trigger compliance...
            }
            return bMatched;
        }

        private void Comply(string[] arrRTIDocPaths, string newGuid)
        {
            // The GUID is set on the document before ComplyWithSDF runs with the RTI document
            // paths.
            m_DocumentManager.SetGUID(newGuid);
            m_DocumentManager.ComplyWithSDF(arrRTIDocPaths);
        }

        private void SetReloadSDFStatus(bool status)
        {
            // Controls whether ComplientSDF asks the user before complying when a mismatch is
            // found.
            m_bIsSDFReload = status;
        }

        /// <summary>
        /// Reads each RTI document's root and ANDs the GUID check results, so one mismatch makes
        /// the whole result false. newGUID ends as the GUID of the last document that could be
        /// read. Empty paths and unreadable files are skipped and do not change the result; an
        /// exception makes it false.
        /// </summary>
        private bool CheckSDFComplience(string[] arrRTIDocPaths, out string newGUID)
        {
            newGUID = string.Empty;
            bool bMatched = true;
            dSPACE.CANMMGUI.DSElements.DSDocumentRoot docroot = null;
            try
            {
                //Loop for each RTIDoc...
                foreach (string docPath in arrRTIDocPaths)
                {
                    if (!string.IsNullOrEmpty(docPath)) //Ignore empty strings...
                    {
                        //Get the document root...
                       
                        docroot = GetTemproryDocumentRoot(docPath);
                        if (docroot != null)
                        {
                             bMatched &= m_DocumentManager.CheckGUIDComplience(docroot.GUID);
                            
                                newGUID = docroot.GUID;
                            
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                DsUtils.SetStackTraceMessage("Error....: Error while doing SDF compliance. " + ex.StackTrace);
                bMatched = false;//set bMatched to false in order to trigger compliance...
            }
            finally
            {
                docroot = null;

            }
            return bMatched;
        }

        /// <summary>
        /// Returns null instead of throwing, which CheckSDFComplience treats as a document to skip.
        /// </summary>
        private dSPACE.CANMMGUI.DSElements.DSDocumentRoot GetTemproryDocumentRoot(string rtiDocPaths)
        {
            dSPACE.CANMMGUI.DSElements.DSDocumentRoot docRoot = null;
            TextReader objTextReader = null;
            XmlSerializer objXmlSerializer = null;

            try
            {
                // Deserializes the whole file as a DSDocumentRoot, of which the callers here use
                // only the GUID; any failure, such as a missing file or invalid XML, is logged and
                // yields null.
                objXmlSerializer = new XmlSerializer(typeof(dSPACE.CANMMGUI.DSElements.DSDocumentRoot));
                objTextReader = new StreamReader(rtiDocPaths);
                docRoot = (dSPACE.CANMMGUI.DSElements.DSDocumentRoot)objXmlSerializer.Deserialize(objTextReader);
             }
            catch (Exception ex)
            {
                DsUtils.SetStackTraceMessage("Error....: Error creating temp docRoot while doing SDF compliance. " + ex.StackTrace);
                docRoot = null;
            }
            finally
            {
                // The reader is closed in finally on both the success and failure paths, releasing
                // the file handle.
                if (objTextReader != null)
                {
                    objTextReader.Close();
                    objTextReader = null;
                }
            }
            return docRoot;
        }


        /// <summary>
        /// Raises the given constant as a warning with a Yes/No dialog, displays it, and returns
        /// the user's choice as filled in by DisplayLastError.
        /// </summary>
        private global::ErrorModuleSupporter.DSERRBMW_UserEnum DisplayYesNoDLG(int errorConstant)
        {
            long result = 0;
            m_ErrorModuleSupporter.CreateWarning((long)errorConstant, null, null, global::ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG_YESNO, ref result);
            
            global::ErrorModuleSupporter.DSERRBMW_UserEnum enumUserResult = default(global::ErrorModuleSupporter.DSERRBMW_UserEnum);
            m_ErrorModuleSupporter.DisplayLastError(result, true, ref enumUserResult);

            return enumUserResult;
        }

        /// <summary>
        /// Returns an array of File names that are CAN ECU documents (*.rti)
        /// </summary>
        /// <returns>array of rti files</returns>
        private string[] GetRTIDocPaths(string sdfPath)
        {
            // Only the paths are returned; the file name array from GetRTIDocuments is dropped.
            string[] rtiDocPaths = null;
            string[] rtiDocFiles = null;
            GetRTIDocuments(sdfPath, out  rtiDocPaths, out  rtiDocFiles);
            return rtiDocPaths;
        }

        #endregion Document
        #endregion DocumentManager

        /// <summary>
        /// This API will check whether the Bus Manager library has been loaded or not
        /// </summary>
        public bool BusManagerExists()
        {
            // True only when the document manager exists and m_bIsBusManagerLoaded is set; either
            // condition alone returns false.
            return ((m_DocumentManager != null) && (m_bIsBusManagerLoaded == true));
        }

        /// <summary>
        /// This API will give the BusMAnagerDocument Name
        /// </summary>
        /// <returns></returns>
        public string GetBusManagerDocumentName()
        {
            return m_sBusManagerDocumentName;
        }

        /// <summary>
        /// This function sets the source sdf file which will be used while loading the busmanager document
        /// </summary>
        /// <param name="a_sSDFFilePath">contains Absolute path of sdf file to be set</param>
        public void SetSourceSDF(string a_sSDFFilePath)
        {
            // Only stores the path in m_strSDFFilePath; the loading code in this file reads the
            // SDF location from the document manager instead.
            m_strSDFFilePath = a_sSDFFilePath;
        }

    }
}
