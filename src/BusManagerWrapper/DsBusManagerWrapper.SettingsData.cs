/*
 * Bridges the CAN navigator's tree, context menus and message wizards to the document manager and
 * the monitoring DAQ object. Document data such as filter strings, replay settings and ECU lists
 * is translated into the wrapper's own types. Tree click handlers read the selected node's Tag and
 * its parents to find the controller, database and main block, then update the document and set
 * m_bModified. Monitoring setup runs in a fixed order: GetGlobalCANMonitoringSettings loads
 * registry defaults and then user values into m_GlobalCANMonitoringData, and
 * PrepareForBusMonitoring passes that data to SetMonitoringOptions before it calls
 * PrepareForMonitoring. The message wizards share state through the ConfigureMessageManager
 * singleton and the static ConfigureTXMsgController fields, which the click handlers fill before a
 * navigation task starts and UpdateUDDBTree reads back, keyed by the navigation graph name.
 */
namespace BusManagerWrapper
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Linq;
    using System.Xml.Serialization;
    using Microsoft.ApplicationBlocks.UIProcess;
    using BusManagerDynamicalPart;
    using ErrorModuleSupporter;
    using dSPACE.CANMMGUI.DSDocumentManager;
    using dSPACE.CANMMGUI.DSElements;
    using CANMMMonitorDAQ_4dNET;
    using DBCHandlerServerAssembly;
    using DSParAccessAssembly;
    using BusManagerWrapper.Lib;

    /// <summary>
    /// Main Class of this Assembly. Used to build up the GUI structure of the CAN MM,
    /// providing functionalities for all COntrols in this GUI
    /// </summary>
    public partial class DsBusManagerWrapper : IBusManagerWrapper, IDisposable, ICanReplayStatus, IDynamicCanMessage
    {
        /// <summary>
        /// Sets Filter properties values (from Enum) from the filter item data.
        /// </summary>
        /// <param name="a_FilterItemData">Filter Item Data</param>
        /// <param name="a_DSDocFilterItemData">Filter item data read from the document</param>
        public void SetDataSettingEnumValues(ref DSFilterItemData a_FilterItemData, DsFilterItemData a_DSDocFilterItemData)
        {
            // Comparisons are exact and case-sensitive. Any other direction string, including
            // "tx", "Both" or null, falls through to the combined RX/TX direction.
            if(a_DSDocFilterItemData.m_sFilterDirection == "TX")
            {
                // The target is passed by ref, so the caller's copy receives the three enum fields
                // written here.
                a_FilterItemData.FilterDirection = EMessageDirection.ETXMessage;
            }
            else if(a_DSDocFilterItemData.m_sFilterDirection == "RX")
            {
                a_FilterItemData.FilterDirection = EMessageDirection.ERXmessage;
            }
            else
            {
                a_FilterItemData.FilterDirection = EMessageDirection.ERXTXMessage;
            }

            // Only the literal "blocking" selects blocking mode; every other value, null included,
            // yields pass mode.
            if (a_DSDocFilterItemData.m_sFilterMode == "blocking")
            {
                a_FilterItemData.FilterMode = EFilterMode.EFilterMode_Blocking;
            }
            else
            {
                a_FilterItemData.FilterMode = EFilterMode.EFilterMode_Pass;
            }

            // Any type other than "Message" or "Node" is treated as a range filter, so an
            // unrecognised or null string quietly becomes a range filter rather than raising an
            // error.
            if (a_DSDocFilterItemData.m_sFilterType == "Message")
            {
                a_FilterItemData.FilterType = EFilterType.EFilterType_Message;
            }
            else if (a_DSDocFilterItemData.m_sFilterType == "Node")
            {
                a_FilterItemData.FilterType = EFilterType.EFilterType_Node;
            }
            else
            {
                a_FilterItemData.FilterType = EFilterType.EFilterType_Range;
            }
        }

        /// <summary>
        /// This function gets RTI CANMM blocks of specified Controller.
        /// </summary>
        /// <param name="sControllerName"></param>
        /// <returns></returns>
        public DSRTICANMMMainBlock[] GetControllerCANMMBlocks(string sControllerName)
        {
            // Passes straight through to the document manager; no null check is made on
            // m_DocumentManager here.
            return m_DocumentManager.GetCANMMMainBlocks(sControllerName);
        }

        /// <summary>
        /// This function gets DBC messages of specified RTICANMM block, Controller name and Database
        /// </summary>
        /// <param name="tRTICANMMBlock"></param>
        /// <param name="ecuName"></param>
        /// <param name="sDbName"></param>
        /// <returns></returns>
        public DSMessage[] GetDBCMessages(DSRTICANMMMainBlock tRTICANMMBlock, string ecuName, string sDbName)
        {
            DSMessage[] tMessages = null;
            // When no document manager is set, the method returns null instead of throwing, so
            // callers must handle a null array.
            if (m_DocumentManager != null)
            {
                tMessages = m_DocumentManager.GetDBCMessages(tRTICANMMBlock, ecuName, sDbName);
                return tMessages;
            }
            return null;
        }

        /// <summary>
        /// Gets the list of settings of RTICANMM ECUs which are not present in the DBC
        /// files selected for configuring CANMM.
        /// </summary>
        /// <param name="arrRTIECU"></param>
        /// <param name="arrECUData"></param>
        /// <returns></returns>
        public DSRTIECUSettings[] GetRTICANMMECU(DSRTIECUSettings[] arrRTIECU, DSECUData[] arrECUData)
        {
            // Stays null unless at least one unmatched setting is found, so the caller receives
            // null rather than an empty array when every RTI ECU is covered.
            DSRTIECUSettings[] tRet = null;
            ArrayList arl = new ArrayList();
            bool valid;
            int i;
            foreach(DSRTIECUSettings rtiSetting in arrRTIECU)
            {
                valid = false;
                // The scan continues after a match; this does not change the result because valid
                // only ever goes from false to true.
                for (i = 0; i < arrECUData.Length; i++)
                {
                    // Matching ignores case and surrounding spaces, so an RTI setting named "
                    // engine " matches ECU data named "ENGINE" and is excluded from the result.
                    if (arrECUData[i].m_sECUName.ToUpper().Trim() == rtiSetting.m_sName.ToUpper().Trim())
                    {
                        valid = true;
                    }
                }
                
                if (!valid)
                {
                    // Only settings that match no ECU name are collected, which gives the list of
                    // RTI ECUs absent from the selected DBC data.
                    arl.Add(rtiSetting);
                }
            }
            
            if (arl.Count > 0)
            {
                tRet = new DSRTIECUSettings[arl.Count];
                arl.CopyTo(tRet);
            }
            return tRet;
        }

        /// <summary>
        /// Method to update the context menus
        /// </summary>
        private void UpdateContextMenus()
        {
            // Monitoring counts as supported only when the first monitoring entry has a non-null
            // host service string; later entries are not consulted.
            CANMonitoring[] aCANMonitor = m_DocumentManager.GetCANMonitoringData();
            bool bCMSupported = false;
            if (aCANMonitor.Length > 0)
            {
                if (aCANMonitor[0] != null)
                {
                    if (aCANMonitor[0].m_sHostService != null)
                        bCMSupported = true;
                }
            }
            // Controller menu item 4 is not part of this group, so its enabled state is left as it
            // is.
            m_mnuController.Items[0].Enabled = bCMSupported;
            m_mnuController.Items[1].Enabled = bCMSupported;
            m_mnuController.Items[2].Enabled = bCMSupported;
            m_mnuController.Items[3].Enabled = bCMSupported;
            m_mnuController.Items[5].Enabled = bCMSupported;
            m_mnuController.Items[6].Enabled = bCMSupported;
            // The filter settings entry follows the same support flag as the controller menu
            // items.
            m_mnuFilterSettings.Enabled = bCMSupported;
            m_mnuCANMMRTI.Items[3].Enabled = bCMSupported;
            m_mnuCANMMRTI.Items[4].Enabled = bCMSupported;
            m_mnuCANMMRTI.Items[5].Enabled = bCMSupported;
            m_mnuCANMMRTI.Items[6].Enabled = bCMSupported;
            m_mnuCANMMRTI.Items[7].Enabled = bCMSupported;

            // While bus monitoring runs, RTI menu item 2 stays disabled even when monitoring is
            // supported; otherwise it follows the support flag.
            if (DsUtils.instance.IsBusMonitoringStarted == true)
            {
                m_mnuCANMMRTI.Items[2].Enabled = false;
            }
            else
            {
                m_mnuCANMMRTI.Items[2].Enabled = bCMSupported;
            }
        }

        /// <summary>
        /// Function to determine if CM is supported.
        /// </summary>
        private bool ModelSupportsMonitoring
        {
            get
            {
                bool bCMSupported = false;
                // Any exception from the document manager is treated as "not supported", so the
                // property itself never throws.
                try
                {
                    CANMonitoring[] aCANMonitor = m_DocumentManager.GetCANMonitoringData();
                    // A null or empty monitoring array leaves the flag false.
                    if ((null != aCANMonitor) && (aCANMonitor.Length > 0))
                    {
                        if (aCANMonitor[0] != null)
                        {
                            if (aCANMonitor[0].m_sHostService != null)
                                bCMSupported = true;
                        }
                    }
                }
                catch (Exception)
                {
					return false;
                }
                return bCMSupported;
            }
        }

        /// <summary>
        /// Method to initializes the HCP processor for bus monitoring.
        /// </summary>
        private void PrepareForBusMonitoring()
        {
            bool bRetVal = false;
            // Registry settings must be loaded first, because SetMonitoringOptions reads the
            // buffer size and flags straight from m_GlobalCANMonitoringData.
            GetGlobalCANMonitoringSettings();
            long uiError = 0;
            try
            {
                // The 32-bit unsigned buffer size is cast to int for the DAQ call. When this call
                // returns false, preparation is skipped and no error is shown.
                bRetVal = m_CANMMMonitorDAQ.SetMonitoringOptions((int)m_GlobalCANMonitoringData.m_ui32BufferSize,
                                                      m_GlobalCANMonitoringData.m_bSynchronizeToGlobalTime,
                                                      m_GlobalCANMonitoringData.m_bUseFlexRay,
                                                      m_GlobalCANMonitoringData.m_bStartCANReplay);
                if (bRetVal)
                {
                    string sTraceVarTN = String.Empty, sBusLoadVarTN = String.Empty,
                        sAlarmsVarTN = String.Empty, sErrFramesVarTN = String.Empty;
                    CANMonitoring[] aCANMonitor = m_DocumentManager.GetCANMonitoringData();

                    int iSampleTime = 0;
                    // At least one slot is allocated, so the four name arrays passed to
                    // PrepareForMonitoring are never empty; with no monitoring entries each holds
                    // a single empty string.
                    int iCMDataLen = ((aCANMonitor.Length == 0) ? 1 : aCANMonitor.Length);

                    string[] arrTraceVarTn = new string[iCMDataLen];
                    string[] arrBusLoadVarTn = new string[iCMDataLen];
                    string[] arrAlarmsVarTn = new string[iCMDataLen];
                    string[] arrErrFramesVarTn = new string[iCMDataLen];
                    if (aCANMonitor.Length > 0)
                    {
                        // The sample time comes from the first entry's host service string; a
                        // non-numeric string throws and leads to the error dialog in the catch
                        // block.
                        iSampleTime = Convert.ToInt32(aCANMonitor[0].m_sHostService);
                        for (int ii = 0; ii < aCANMonitor.Length; ii++)
                        {
                            // Each path segment is wrapped in double quotes, for example
                            // Model/Trace becomes "Model"/"Trace", so segments containing spaces
                            // or special characters stay intact.
                            arrTraceVarTn[ii] = "\"" + aCANMonitor[ii].m_oCanMonnitorGeneric.MonitorVarData[(int)EParameters.ECMDTRACE].m_sMonitorVarTN.Replace("/", "\"/\"") + "\"";
                            arrBusLoadVarTn[ii] = "\"" + aCANMonitor[ii].m_oCanMonnitorGeneric.MonitorVarData[(int)EParameters.ECMDTRACEBUSLOAD].m_sMonitorVarTN.Replace("/", "\"/\"") + "\"";
                            arrAlarmsVarTn[ii] = "\"" + aCANMonitor[ii].m_oCanMonnitorGeneric.MonitorVarData[(int)EParameters.ECMDERROR].m_sMonitorVarTN.Replace("/", "\"/\"") + "\"";
                            arrErrFramesVarTn[ii] = "\"" + aCANMonitor[ii].m_oCanMonnitorGeneric.MonitorVarData[(int)EParameters.ECMDERRORFRAMES].m_sMonitorVarTN.Replace("/", "\"/\"") + "\"";
                        }
                    }
                    else
                    {
                        arrTraceVarTn[0] = "";
                        arrBusLoadVarTn[0] = "";
                        arrAlarmsVarTn[0] = "";
                        arrErrFramesVarTn[0] = "";
                    }

                    // The same SDF path field and sample time serve every monitoring entry; the
                    // four arrays run in parallel, one index per entry.
                    bRetVal = m_CANMMMonitorDAQ.PrepareForMonitoring(m_strSDFFilePath, iSampleTime, arrTraceVarTn,
                                                          arrBusLoadVarTn, arrAlarmsVarTn, arrErrFramesVarTn);
                }
            }
            catch(Exception)
            {
                // Any failure in option setting or preparation is reported through the error
                // module and shown to the user immediately, with IDS_ERROR_PREPARE_FOR_MONITORING
                // as the message id.
                m_ErrorModuleSupporter.CreateError(
                    (uint)DSErrorConstants.IDS_ERROR_PREPARE_FOR_MONITORING,
                    null,
                    null, DSERRBMW_DialogEnum.eDlgERROR,
                    ref uiError);
                DSERRBMW_UserEnum eUserResponse = DSERRBMW_UserEnum.eNothing;
                m_ErrorModuleSupporter.DisplayLastError(uiError, true, ref eUserResponse);
            }
        }

        /// <summary>
        /// Method to get Global CAN Monitoring Settings
        /// </summary>
        private void GetGlobalCANMonitoringSettings()
        {
            // Defaults are read before user values so that user values written under the same key
            // can override them.
            try
            {
                //Get the Default Values
                GetDefaultGlobalCANMonitoringSettings();
                //read the global CAN monitoring settings
                Microsoft.Win32.RegistryKey objGlobalSettingsKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(GUIResource.STR_GLOBALCAN_RegistrySubKeyPath);
                // When the subkey is missing, the fields keep the defaults loaded just before.
                if (objGlobalSettingsKey != null)
                {
                    string[] arrSubChild = objGlobalSettingsKey.GetValueNames();
                    foreach (string subChild in arrSubChild)
                    {
                        // Both the record-size and the time buffer values write m_ui32BufferSize,
                        // so if both names exist the one enumerated later determines the stored
                        // size.
                        if (GUIResource.STR_GLOBALCAN_RecordSizeBuffer == subChild)
                        {
                            m_GlobalCANMonitoringData.m_ui32BufferSize = Convert.ToUInt32(objGlobalSettingsKey.GetValue(GUIResource.STR_GLOBALCAN_RecordSizeBuffer));
                        }
                        else if (GUIResource.STR_GLOBALCAN_TimeBuffer == subChild)
                        {
                            m_GlobalCANMonitoringData.m_ui32BufferSize = Convert.ToUInt32(objGlobalSettingsKey.GetValue(GUIResource.STR_GLOBALCAN_TimeBuffer));
                        }
                        
                        if (GUIResource.STR_GLOBALCAN_SynchToGlobalTime == subChild)
                        {
                            m_GlobalCANMonitoringData.m_bSynchronizeToGlobalTime = Convert.ToBoolean(objGlobalSettingsKey.GetValue(GUIResource.STR_GLOBALCAN_SynchToGlobalTime));
                        }

                        if (GUIResource.STR_GLOBALCAN_FlexRay == subChild)
                        {
                            m_GlobalCANMonitoringData.m_bUseFlexRay = Convert.ToBoolean(objGlobalSettingsKey.GetValue(GUIResource.STR_GLOBALCAN_FlexRay));
                        }
                        // Values are read only when their names appear in the key, so absent
                        // settings keep their default or earlier value.
                        if (GUIResource.STR_GLOBALCAN_StartCANReplay == subChild)
                        {
                            m_GlobalCANMonitoringData.m_bStartCANReplay = Convert.ToBoolean(objGlobalSettingsKey.GetValue(GUIResource.STR_GLOBALCAN_StartCANReplay));
                        }
                    }
                    // The key is closed only on the normal path; every exception, including a bad
                    // conversion of a registry value, is swallowed by the empty catch and the
                    // fields keep whatever was assigned before the failure.
                    objGlobalSettingsKey.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Method to get Default Global CAN Monitoring Settings
        /// </summary>
        private void GetDefaultGlobalCANMonitoringSettings()
        {
            //read the global CAN monitoring settings
            Microsoft.Win32.RegistryKey objGlobalSettingsKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(GUIResource.STR_GLOBALCAN_RegistrySubKeyPath);
            // The default values live in the same registry subkey as the user values, under
            // separate value names.
            if (objGlobalSettingsKey != null)
            {
                string[] arrSubChild = objGlobalSettingsKey.GetValueNames();
                foreach (string subChild in arrSubChild)
                {
                    // As in the user-settings reader, the record and time buffer defaults share
                    // the single buffer-size field.
                    if (subChild == GUIResource.STR_GLOBALCAN_Default_RecordBuffer)
                    {
                        m_GlobalCANMonitoringData.m_ui32BufferSize = Convert.ToUInt32(objGlobalSettingsKey.GetValue(GUIResource.STR_GLOBALCAN_Default_RecordBuffer));
                    }

                    if (subChild == GUIResource.STR_GLOBALCAN_Default_TimeBuffer)
                    {
                        m_GlobalCANMonitoringData.m_ui32BufferSize = Convert.ToUInt32(objGlobalSettingsKey.GetValue(GUIResource.STR_GLOBALCAN_Default_TimeBuffer));
                    }
                    
                    if (subChild == GUIResource.STR_GLOBALCAN_Default_FlexRay)
                    {
                        m_GlobalCANMonitoringData.m_bUseFlexRay = Convert.ToBoolean(objGlobalSettingsKey.GetValue(GUIResource.STR_GLOBALCAN_Default_FlexRay));
                    }

                    if (subChild == GUIResource.STR_GLOBALCAN_Default_SynchToGlobalTime)
                    {
                        m_GlobalCANMonitoringData.m_bSynchronizeToGlobalTime = Convert.ToBoolean(objGlobalSettingsKey.GetValue(GUIResource.STR_GLOBALCAN_Default_SynchToGlobalTime));
                    }

                    if (subChild == GUIResource.STR_GLOBALCAN_Default_StartCanReplay)
                    {
                        m_GlobalCANMonitoringData.m_bStartCANReplay = Convert.ToBoolean(objGlobalSettingsKey.GetValue(GUIResource.STR_GLOBALCAN_Default_StartCanReplay));
                    }

                    //Minumum Settings from CANMMMonitorDAQ
                    m_GlobalCANMonitoringData.m_ui32MinRecordSizeBuffer = 200;
                    try
                    {
                        // SamplingTime is scaled by 1000 to get milliseconds, so a sampling time
                        // of 0.005 gives a 5 ms minimum time buffer; when the DAQ object throws,
                        // the minimum falls back to 0.
                        m_GlobalCANMonitoringData.m_dMinTimeBufferSize = m_CANMMMonitorDAQ.SamplingTime * 1000; // in ms
                    }
                    catch (System.Exception)
                    {
                        m_GlobalCANMonitoringData.m_dMinTimeBufferSize = 0;
                    }
                }
                objGlobalSettingsKey.Close();
            }
        }

        /// <summary>
        /// Copies the controller's persisted replay settings from the document into
        /// DsCANReplaySettingsData objects and hands each one to the replay settings handler. The
        /// string fields for interval, passes and activation are converted with Convert, so
        /// malformed text throws out of this method.
        /// </summary>
        private void LoadSavedCANReplaySettings(string a_sControllerName)
        {
            DSCANReplaySettings[] tSavedReplaySettings;
            tSavedReplaySettings = m_DocumentManager.GetCANReplaySettings(a_sControllerName);
            
            if(tSavedReplaySettings != null)
            {
                // The array is sized for every saved entry, but null entries are skipped and
                // iIndex only advances on real ones, so the valid items sit at the front and any
                // trailing slots stay null.
                DsCANReplaySettingsData[] tReplayData = new DsCANReplaySettingsData[tSavedReplaySettings.Length];
                int iIndex = 0;
                foreach(DSCANReplaySettings tReplayDataSettings in tSavedReplaySettings)
                {
                    if(tReplayDataSettings != null)
                    {
                        tReplayData[iIndex] = new DsCANReplaySettingsData();
                        tReplayData[iIndex].ControllerID = tReplayDataSettings.ControllerID;
                        tReplayData[iIndex].FilterID = tReplayDataSettings.FilterID;
                        tReplayData[iIndex].CSVFilePath = tReplayDataSettings.m_GeneralSettings.LogFilePath;
                        tReplayData[iIndex].GeneralInterval = Convert.ToDouble(tReplayDataSettings.m_GeneralSettings.Interval);
                        tReplayData[iIndex].General_RepeatType = tReplayDataSettings.m_GeneralSettings.StopType;
                        tReplayData[iIndex].GeneralPasses = Convert.ToInt32(tReplayDataSettings.m_GeneralSettings.Passes);
                        tReplayData[iIndex].General_Activate = Convert.ToBoolean(tReplayDataSettings.m_GeneralSettings.Activate);

                        iIndex++;
                    }
                }

                // The null check skips the unused trailing slots left by null source entries.
                foreach(DsCANReplaySettingsData tReplaySettings in tReplayData)
                {
                    if(tReplaySettings != null)
                    {
                        m_CANReplaySettingsHandler.LoadSavedCANReplaySettings(a_sControllerName, tReplaySettings);
                    }
                }
            }            
        }

        /// <summary>
        /// Maps one persisted replay setting to a DsCANReplaySettingsData with the same field
        /// conversions as LoadSavedCANReplaySettings, returning null for a null input.
        /// </summary>
        private DsCANReplaySettingsData GetReplaySettingsData(DSCANReplaySettings a_ReplaySettings)
        {
            if(a_ReplaySettings != null)
            {                
                DsCANReplaySettingsData tReplayDataSettings = new DsCANReplaySettingsData();
                tReplayDataSettings.ControllerID = a_ReplaySettings.ControllerID;
                tReplayDataSettings.FilterID = a_ReplaySettings.FilterID;
                tReplayDataSettings.CSVFilePath = a_ReplaySettings.m_GeneralSettings.LogFilePath;
                tReplayDataSettings.GeneralInterval = Convert.ToDouble(a_ReplaySettings.m_GeneralSettings.Interval);
                tReplayDataSettings.General_RepeatType = a_ReplaySettings.m_GeneralSettings.StopType;
                tReplayDataSettings.GeneralPasses = Convert.ToInt32(a_ReplaySettings.m_GeneralSettings.Passes);
                tReplayDataSettings.General_Activate = Convert.ToBoolean(a_ReplaySettings.m_GeneralSettings.Activate);

                return tReplayDataSettings;
            }

            return null;
            
        }
        #region Tree control events
        /// <summary>
        /// This Method updates UDDB to RTICANMM Tree
        /// </summary> 
        /// <param name="sNavigationGraphName"></param>
        public void UpdateUDDBTree(string sNavigationGraphName)
        {
            DSRTICANMMMainBlock tMainBlock = null;
            try
            {
                // After the new-TX-message wizard, the built main block is added to the selected
                // controller together with its user database, then a tree node is created for it.
                if (sNavigationGraphName == "NewConfigureTXMessageWizard")
                {
                    tMainBlock = ConfigureMessageManager.configueManagerInstance.GetMainBlockSettings();
                    m_DocumentManager.AddRTICANMMBlock(ConfigureTXMsgController.SelectedControllerName, tMainBlock);
                    // The database is looked up in the configure manager under
                    // Utilities.DatabaseKey, the key set when the wizard's database was
                    // registered.
                    m_DocumentManager.AddUDDB(ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey]);
                    AddCANMMBlockToTree(ConfigureTXMsgController.SelectedControllerName, tMainBlock);
                    m_bModified = true;
                }
                else if(sNavigationGraphName == "AddTXMessage")
                {
                    // Nothing changes unless the add-message flow was actually started, which
                    // RTDBAddMessage_Click signals by setting IsAddMessage.
                    if(ConfigureMessageManager.configueManagerInstance.IsAddMessage)
                    {
                        // New DBC messages are added to the document first, then each RTI message
                        // is updated and its tree node refreshed.
                        DSMessage[] tMsg = ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList.m_arrMsg;
                        if(tMsg != null)
                        {
                            m_DocumentManager.AddMessage(tMsg, ConfigureMessageManager.configueManagerInstance.AddMessageDBCName);
                        }
                        DSRTIMessage[] tRTIMsg = ConfigureMessageManager.configueManagerInstance.GetRTIMessages();
                        foreach(DSRTIMessage rtiMsg in tRTIMsg)
                        {
                            m_DocumentManager.UpdateRTIMessage(rtiMsg, ConfigureTXMsgController.SelectedControllerName, ConfigureMessageManager.configueManagerInstance.AddMessageDBCName);
                            UpdateMessageNode(ConfigureTXMsgController.SelectedControllerName, ConfigureMessageManager.configueManagerInstance.AddMessageDBCName, rtiMsg);
                        }
                        tMainBlock = m_DocumentManager.GetRTICANMMMainBlock(ConfigureTXMsgController.SelectedControllerName, ConfigureMessageManager.configueManagerInstance.AddMessageDBCName);
                        // Adding messages marks the block's DBC connection as not fixed before the
                        // database node is redrawn.
                        tMainBlock.m_IsDBCFixConnection = false.ToString();
                        UpdateDatabaseNode(ConfigureTXMsgController.SelectedControllerName, tMainBlock);
                        m_bModified = true;
                    }
                }
                else if(sNavigationGraphName == "ConfigureTXMessage")
                {
                    // The controller and DBC names come from the Tag of the currently selected
                    // node, so that node must carry a tagMSG.
                    string sControllerName = ((tagMSG)m_TreeControl.SelectedNode.Tag).sControllerName;
                    string sDBCName = ((tagMSG)m_TreeControl.SelectedNode.Tag).sDBCName;
                    DSRTICANMMMainBlock tConfiguredTXBlock = m_DocumentManager.GetRTICANMMMainBlock(sControllerName, sDBCName);
                    // The old block is deleted and the reconfigured one inserted at the returned
                    // variation index, which keeps the block at its previous position.
                    int iVariationIndex = m_DocumentManager.DeleteRTICANMMBlock(sControllerName, tConfiguredTXBlock);
                    ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_IsDBCFixConnection = false.ToString();
                    m_DocumentManager.InsertRTICANMMBlock(sControllerName, ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock, iVariationIndex);                    
                    UpdateDatabaseNode(sControllerName, ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock);
                    m_bModified = true;
                }
            }
            catch (Exception exp)
            {
                // Failures in any branch are only logged with the stack trace; the document may be
                // partly updated when a later step throws.
                DsUtils.SetStackTraceMessage("Error....: Error While updating UDDB to CANNavigator tree" + exp.StackTrace);
            }
        }

        /// <summary>
        /// This method returns Controller CAN names
        /// </summary>
        /// <param name="sControllerName"></param>
        /// <returns></returns>
        public Hashtable GetControllerCANNames(string sControllerName)
        {
            // Thin pass-through to the document manager.
            return m_DocumentManager.GetControllerCANNames(sControllerName);
        }

        /// <summary>
        /// This method returns the  databases count
        /// </summary>
        /// <returns></returns>
        public int GetDatabaseCount()
        {
            // Thin pass-through to the document manager.
            return m_DocumentManager.GetDatabaseCount();
        }

        /// <summary>
        /// This method returns controller database links
        /// </summary>
        /// <param name="sControllerName"></param>
        /// <returns></returns>
        public List<string> GetControllerDatabaseName(string sControllerName)
        {
            List<string> sCtrlDatabaseName = null;
            // Returns null, not an empty list, when the map is missing or has no entry for the
            // controller. The list returned is the one stored in the map.
            if (null != m_dictControllerVsDatabase && m_dictControllerVsDatabase.ContainsKey(sControllerName))
            {
                sCtrlDatabaseName = m_dictControllerVsDatabase[sControllerName];
            }
            return sCtrlDatabaseName;
        }

        /// <summary>
        /// This method gets RTI CANMM Block global variables
        /// </summary>
        /// <param name="a_sControllerName"></param>
        /// <param name="a_sDBName"></param>
        /// <param name="a_sVariationIndex"></param>
        /// <returns></returns>
        public DSRTIGenericVariableTemplate[] GetSelectedCANMMBlockGlobalVarList(string a_sControllerName, string a_sDBName, string a_sVariationIndex)
        {
            // Thin pass-through; the variation index is passed on as a string.
            return m_DocumentManager.GetSelectedCANMMBlockGlobalVarList(a_sControllerName, a_sDBName, a_sVariationIndex);
        }

        /// <summary>
        /// This method gets RTI CANMM Block TRC Information
        /// </summary>
        /// <param name="a_sControllerName"></param>
        /// <param name="a_sDBName"></param>
        /// <param name="a_sVariationIndex"></param>
        /// <returns></returns>
        public DSRTITRCInfoSettings GetSelectedCANMMBlockTRCInfo(string a_sControllerName, string a_sDBName, string a_sVariationIndex)
        {
            // Thin pass-through; the variation index is passed on as a string.
            return m_DocumentManager.GetSelectedCANMMBlockTRCInfo(a_sControllerName, a_sDBName, a_sVariationIndex);
        }

        public DSRTICRCSettings[] GetSelectedCANMMBlockCRCInfo(string a_sControllerName, string a_sDBName, string a_sVariationIndex)
        {
            // Thin pass-through returning the CRC settings of the block found by controller,
            // database and variation index.
            return m_DocumentManager.GetSelectedCANMMBlockCRCInfo(a_sControllerName, a_sDBName, a_sVariationIndex);
        }

      
        /// <summary>
        /// This method sets control transfer non configured message information.
        /// </summary>
        /// <param name="sControllerName"></param>
        /// <param name="sDBCName"></param>
        /// <returns></returns>
        private bool SetNonConfiguredMessagesInfo(string sControllerName, string sDBCName)
        {
            // Starts true, so the result is false only when one of the CanAddMessage checks says
            // no; a missing database, a thrown exception or an m_sUDBB of "False" all return true.
            bool bRetVal = true;
            DSDatabase tDatabase = null;
            DSRTICANMMMainBlock tMainBlock = null;
            try
            {
                if (m_DocumentManager != null)
                {
                    tDatabase = m_DocumentManager.GetNonConfiguredMessagesDatabase(sControllerName, sDBCName, out tMainBlock);
                    // Wizard data is cleared before the lookup, so earlier data is discarded even
                    // when no database is found.
                    ConfigureMessageManager.configueManagerInstance.ClearData();
                    if (tDatabase != null && tMainBlock != null)
                    {
                        // The database key has the form name#date and is stored in
                        // Utilities.DatabaseKey, where UpdateUDDBTree later reads it back.
                        Utilities.DatabaseKey = tDatabase.m_sDBName + "#" + tDatabase.m_sDBDate;
                        ConfigureMessageManager.configueManagerInstance.AddDatabase(Utilities.DatabaseKey, tDatabase);
                        ConfigureMessageManager.configueManagerInstance.AddTXMessageCANMMBlock = tMainBlock;

                        // A null m_sUDBB marks a real-time database block, whose check is
                        // CanAddMessagetoRTDB; a true value uses the user-defined database check
                        // instead.
                        if (tMainBlock.m_sUDBB == null)
                        {
                            bRetVal = ConfigureMessageManager.configueManagerInstance.CanAddMessagetoRTDB();
                        }
                        else if (Convert.ToBoolean(tMainBlock.m_sUDBB))
                        {
                            bRetVal = ConfigureMessageManager.configueManagerInstance.CanAddMessagetoUDDB();
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                DsUtils.SetStackTraceMessage("Error.....:Setting Add Message Information " + exp.StackTrace);
            }
            return bRetVal;
        }

        /// <summary>
        /// Event that is called when adding new message to RTDB
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RTDBAddMessage_Click(object sender, EventArgs e)
        {
            // The selected node must be a main-block node whose parent carries a tagCTRL; the
            // parent's Name is used as the controller name.
            tagMainBlock tMainBlock = (tagMainBlock)m_TreeControl.SelectedNode.Tag;
            TreeNode tParent = m_TreeControl.SelectedNode.Parent;
            tagCTRL tControler = (tagCTRL)tParent.Tag;
            DSRTIMessage[] tRTIMessage = null;
            try
            {
                // Messages already configured in the block are registered with the manager before
                // the flow starts, so the wizard can tell them apart from new ones.
                tRTIMessage = m_DocumentManager.GetRTIMessages(tParent.Name, tMainBlock.DBCName, tMainBlock.MainBlockName);
                foreach (DSRTIMessage rtiMessage in tRTIMessage)
                {
                    if (rtiMessage != null)
                    {
                        ConfigureMessageManager.configueManagerInstance.AddPresentMessages(rtiMessage);
                    }
                }
                // When an add-message flow is already running, this click only registers the
                // present messages and starts no second task.
                if (!ConfigureMessageManager.configueManagerInstance.IsAddMessage)
                {
                    ConfigureMessageManager.configueManagerInstance.IsAddMessage = true;
                    ConfigureMessageManager.configueManagerInstance.AddMessageDBCName = tMainBlock.DBCName;
                    ConfigureTXMsgController.SelectedControllerName = tParent.Name;
                    ConfigureTXMsgController.SelectedControllerCANUniqueID = tControler.sCANUniqueID;
                    ConfigureMessageManager.configueManagerInstance.SetBusManagerInstance(this, "AddTXMessage");
                    // The navigation task starts only when unconfigured messages remain; otherwise
                    // the user is told and the add-message data is cleared.
                    if (SetNonConfiguredMessagesInfo(ConfigureTXMsgController.SelectedControllerName, tMainBlock.DBCName))
                    {
                        UIPManager.StartNavigationTask("AddTXMessage");
                    }
                    else
                    {
                        MessageBox.Show("All the messages are already configured.", "ControlDesk", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        ConfigureMessageManager.configueManagerInstance.ClearData("AddTXMessage");
                    }
                }
            }
            catch (Exception exp)
            {
                // On failure the flow is reset so a later click can start again.
                ConfigureMessageManager.configueManagerInstance.IsAddMessage = false;
                ConfigureMessageManager.configueManagerInstance.ClearAddedMessages();
                DsUtils.SetStackTraceMessage("Error....:Error adding message to selected UDDB " + exp.StackTrace);
            }
        }

        /// <summary>
        /// Event that is called when unloading message from Tx Block
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MSGUnloadTXMessage_Click(object sender, EventArgs e)
        {
            TreeNode tCurrentNode = null, tParent = null;
            bool bRetVal = false;
            bool bMsgIsTransmit = false;

            try
            {
                tCurrentNode = m_TreeControl.SelectedNode;
                tagMSG tdataMSG = (tagMSG)tCurrentNode.Tag;
                tParent = tCurrentNode.Parent;
                tagMainBlock tHeadData = (tagMainBlock)tParent.Tag;
                string dbcName = tHeadData.DBCName;
                DSRTIMessage tRTIMessageData = null;
                // The RTI message is looked up with the grandparent node's text as controller
                // name; it may remain null, in which case only the hardware step and the icon
                // change apply.
                m_DocumentManager.GetRTIMessage(tParent.Parent.Text, dbcName, tHeadData.MainBlockName, tdataMSG.strMsgID, ref tRTIMessageData);

                // A direction value of 2 is passed on as a transmit message; every other value is
                // passed as receive.
                if (tdataMSG.m_nMsgDirection == 2)
                {
                    bMsgIsTransmit = true;
                }

                bRetVal = DeleteMessageFromHW(tdataMSG.sControllerName, m_DocumentManager.GetSourceSDF(), dbcName, tdataMSG.strMsgName,
                    bMsgIsTransmit);

                if (bRetVal == true)
                {
                    // Image index 10 marks the node as unloaded; the icon and the document's
                    // activation flag change only when the hardware delete succeeded.
                    tCurrentNode.ImageIndex = tCurrentNode.SelectedImageIndex = 10;

                    if (tRTIMessageData != null)
                    {
                        tRTIMessageData.m_sActivated = Boolean.FalseString;
                        m_DocumentManager.UpdateRTIMessage(tRTIMessageData, tParent.Parent.Text, dbcName);
                        m_bModified = true;
                    }
                    m_bModified = true;
                }
            }
            catch (Exception ess)
            {
                DsUtils.SetStackTraceMessage("Error:.....Error unloading message from Hardware." + ess.StackTrace);
            }
        }

        /// <summary>
        /// Event that is called when loading a TX message to the hardware
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MSGLoadTXMessage_Click(object sender, EventArgs e)
        {
            TreeNode tCurrentNode = null, tParent = null;
            bool bRetVal = false;
            bool bMsgIsTransmit = false;

            try
            {
                tCurrentNode = m_TreeControl.SelectedNode;
                tagMSG tdataMSG = (tagMSG)tCurrentNode.Tag;
                tParent = tCurrentNode.Parent;
                tagMainBlock tHeadData = (tagMainBlock)tParent.Tag;
                string dbcName = tHeadData.DBCName;
                DSRTIMessage tRTIMessageData = null;
                m_DocumentManager.GetRTIMessage(tParent.Parent.Text, dbcName, tHeadData.MainBlockName, tdataMSG.strMsgID, ref tRTIMessageData);

                // Without TRC information for the block the method returns silently, since the TRC
                // global prefix is needed to load the message.
                DSRTITRCInfoSettings tDSRTiRCData = m_DocumentManager.GetSelectedCANMMBlockTRCInfo(tdataMSG.sControllerName, dbcName);
                if (null == tDSRTiRCData)
                    return;

                if (tdataMSG.m_nMsgDirection == 2)
                {
                    bMsgIsTransmit = true;
                }

                bRetVal = LoadMessageToHW(tdataMSG.sControllerName, dbcName, tdataMSG.strMsgName, tDSRTiRCData.m_sTRCGlobalPrefix, m_DocumentManager.GetSourceSDF(),
                    bMsgIsTransmit);

                if (bRetVal == true)
                {
                    // Image index 11 marks the node as loaded, and the RTI message is stored as
                    // activated in the document.
                    tCurrentNode.ImageIndex = tCurrentNode.SelectedImageIndex = 11;

                    if (tRTIMessageData != null)
                    {
                        tRTIMessageData.m_sActivated = Boolean.TrueString;
                        m_DocumentManager.UpdateRTIMessage(tRTIMessageData, tParent.Parent.Text, dbcName);
                        m_bModified = true;
                    }
                    m_bModified = true;
                }
            }
            catch (Exception ess)
            {
                DsUtils.SetStackTraceMessage("Error:.....Error loading message to Hardware." + ess.StackTrace);
            }
        }

        /// <summary>
        /// Called when configuring the selected TX message
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MSGConfigureTXMessage_Click(object sender, EventArgs e)
        {
            try
            {
                // When the configure-TX task is already initialised the click does nothing, which
                // prevents a second parallel task.
                if (!ConfigureMessageManager.configueManagerInstance.IsConfigureTXMessageIntialized)
                {
                    tagMSG tMessageData = (tagMSG)m_TreeControl.SelectedNode.Tag;
                    string sTreeControllerName = tMessageData.sControllerName;
                    string sTreeDBCName = tMessageData.sDBCName;

                    ConfigureTXMsgController.ConfigureTXMSGControllerName = sTreeControllerName;
                    ConfigureTXMsgController.ConfigureTXMSGDBCName = sTreeDBCName;
                    DSRTICANMMMainBlock tMainBlock = m_DocumentManager.GetRTICANMMMainBlock(sTreeControllerName, sTreeDBCName);
                    if (tMainBlock != null)
                    {
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock = tMainBlock;
                        DSMessage tConfiguredTXMessage = m_DocumentManager.GetDBCMessage(tMessageData.strMsgID, tMessageData.strMsgName, tMainBlock.m_DBLink.m_sDBCName);
                        if (tConfiguredTXMessage != null)
                        {
                            ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage = tConfiguredTXMessage;
                        }
                        else
                        {
                            // A block whose DBC has no matching message throws here; the catch
                            // only logs it, so the navigation task is not started.
                            throw new Exception("Message Not Found");
                        }
                    }
                    // When no main block is found, the task still starts without a block or
                    // message set on the manager.
                    ConfigureMessageManager.configueManagerInstance.SetBusManagerInstance(this, "ConfigureTXMessage");
                    UIPManager.StartNavigationTask("ConfigureTXMessage");
                }
            }
            catch (Exception exp)
            {
                DsUtils.SetStackTraceMessage("Error....:Error Configuring TX Message " + exp.StackTrace);
            }
        }

        /// <summary>
        /// Called when exporting UDDB to XML
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UDDBExport_Click(object sender, EventArgs e)
        {
            // Export from a user-defined database node reuses the real-time database export path.
            RTDBExport_Click(sender, e);
        }

        /// <summary>
        /// Exports the RTDB settings to XML file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RTDBExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            // The actual XML writing happens in saveFileDlg_FileOk, which WinForms raises only
            // when the user confirms a file name; the dialog's return value is not used.
            saveFileDlg.FileOk += new System.ComponentModel.CancelEventHandler(saveFileDlg_FileOk);
            saveFileDlg.Title = "Save xml file";
            saveFileDlg.Filter = "Xml Files (*.xml)|*.xml";
            saveFileDlg.DefaultExt = "xml";
            saveFileDlg.RestoreDirectory = true;
            saveFileDlg.SupportMultiDottedExtensions = false;
            saveFileDlg.ShowDialog();
        }

        /// <summary>
        /// Determines whether the model file contains multiple variation indexes
        /// </summary>
        /// <param name="refControllerName"></param>
        /// <param name="refMainBlockName"></param>
        /// <returns></returns>
        private bool CheckForVariationIndex(string refControllerName, string refMainBlockName)
        {
            bool bVariationIndex = false;
            DSRTICANMMMainBlock[] tControllerCANMMBlocks = null;

            tControllerCANMMBlocks = m_DocumentManager.GetControllerCANMMMainBlock(refControllerName);
            string sActiveDBCName = string.Empty;
            string sActiveBlockName = string.Empty;
            // Reads the controller's active database and block names, which the loop compares
            // against each block.
            m_DocumentManager.GetActiveDatabase(refControllerName,out sActiveDBCName,out sActiveBlockName);

            if (tControllerCANMMBlocks != null)
            {
                foreach (DSRTICANMMMainBlock tControllerCANMMBlock in tControllerCANMMBlocks)
                {
                    // The block name must match exactly, while the active database and block
                    // comparisons ignore case; true means the named block is the controller's
                    // active one.
                    if (tControllerCANMMBlock.m_sName == refMainBlockName && sActiveDBCName.ToUpper() == tControllerCANMMBlock.m_DBLink.m_sDBCName.ToUpper()
                        && sActiveBlockName.ToUpper() == tControllerCANMMBlock.m_sName.ToUpper())
                    {                        
                        bVariationIndex = true;
                        break;
                    }
                }
            }
            return bVariationIndex;
        }

        /// <summary>
        /// Event handler for Activating Database
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UDDBActivate_Click(object sender, EventArgs e)
        {
            TreeNode tCurrentNode = m_TreeControl.SelectedNode;
            TreeNode tParent = tCurrentNode.Parent;
            try
            {                
                tagMainBlock tMainBlockData = (tagMainBlock)tCurrentNode.Tag;
                string sMainBlockName = tMainBlockData.MainBlockName;
                string sDBCName = tMainBlockData.DBCName;
                string sConflictingDBCName = string.Empty;
                string sConflictingBlockName = string.Empty;
                bool bConflictingDBCActive = false;

                DSRTICANMMMainBlock tMainBlockActivate = m_DocumentManager.GetMainBlock(tParent.Text, sDBCName, sMainBlockName);
                DSRTICANMMMainBlock[] tCANMMBlocks = GetControllerCANMMBlocks(tParent.Text);

                // Finds the first real-time database block, with m_sUDBB null or false, that
                // shares the TRC global prefix of the block being activated.
                foreach (DSRTICANMMMainBlock tMainBlockDeactivate in tCANMMBlocks)
                {
                    if (tMainBlockDeactivate.m_sUDBB == null || System.Convert.ToBoolean(tMainBlockDeactivate.m_sUDBB) == false)
                    {
                        if (tMainBlockDeactivate.m_TRCInfo.m_sTRCGlobalPrefix == tMainBlockActivate.m_TRCInfo.m_sTRCGlobalPrefix)
                        {
                            sConflictingDBCName = tMainBlockDeactivate.m_DBLink.m_sDBCName;
                            sConflictingBlockName = tMainBlockDeactivate.m_sName;
                            break;
                        }
                    }
                }
                // When no such block exists, bConflictingDBCActive stays false and nothing is
                // activated.
                if(sConflictingDBCName != String.Empty)
                {
                    DSActiveDBSettings[] activeDBSettings = m_DocumentManager.GetActiveDatabases();
                    foreach (DSActiveDBSettings databaseSetting in activeDBSettings)
                    {
                        if (databaseSetting.m_sDBCName == sConflictingDBCName && databaseSetting.m_sMainBlockName == sConflictingBlockName)
                        {
                            bConflictingDBCActive = true;
                            // Image index 4 is set and the flag written back into the node's Tag
                            // as soon as the matching real-time database is found active, before
                            // the messages are loaded.
                            tCurrentNode.ImageIndex = tCurrentNode.SelectedImageIndex = 4;
                            tMainBlockData.bIsActiveImage = true;
                            tCurrentNode.Tag = tMainBlockData;
                            break;
                        }
                    }
                }                
                // With its real-time database active, the user-defined database's messages are
                // loaded and it is registered active in the document.
                if (bConflictingDBCActive && LoadUnloadMessages(tCurrentNode, tParent.Text, true))
                {
                    m_DocumentManager.SetActiveDatabase(tParent.Text, sDBCName, sMainBlockName, true);
                }
            }
            catch (Exception)
            {
                // Any exception during activation is reported to the user through the
                // IDS_ACTIVATEDB_ERROR message.
                DsUtils.ShowError(DSErrorConstants.IDS_ACTIVATEDB_ERROR);
            }
        }
        #endregion
    }
}
