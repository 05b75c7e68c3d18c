namespace BusManagerWrapper
{
    #region NameSpaces

    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;
    using BusManagerDynamicalPart;
    using System.Runtime.InteropServices;
    using torneTec.CANMMConfigDoc;
    using dSPACE.CANMMGUI.DSDocumentManager;
    using torneTec.CANMMGUI.CustomDialogs;
    using dSPACE.CANMMGUI.DSElements;
    using SwampAssembly;
    using CANMMMonitorDAQ_4dNET;
    using ErrorModuleSupporter;
    using BusMonitorViewHelper;
    using System.Timers;
    using torneTec.CANMMGUI.StaticTextMessageBox;
    using torneTec.CANMMGUI.DSBusMonitorGUI;
    using System.ComponentModel;
    using System.IO;
    using System.Text.RegularExpressions;
    #endregion

    #region public class

    /// <summary>
    /// Summary Description of torneTec BusManager UI
    /// </summary>
    public partial class DsBusManagerWrapper : IBusManagerWrapper, IDisposable, ICanReplayStatus, IDynamicCanMessage
    {
        #region Interface Implementations

        #region IBusManagerWrapper Members

        /// <summary>
        /// To get the RTI Document path based on the SLaunch file
        /// </summary>
        /// <param name="strSDFDocPath">Actual SDF Doc Path</param>
        /// <param name="arrRTIDocPaths">Out parameter to provide the RTI path based on the platform configuration in src file</param>
        /// <param name="arrConfiguredPlatforms">Out parameter to provide the configured CPU in SDF</param>
        /// <returns>returns a bool value to denote whether the RTI doc paths are to be loaded</returns>
        public bool GetRTIDocuments(string strSDFDocPath, out string[] arrRTIDocPaths, out string[] arrConfiguredPlatforms)
        {
            // Both out arrays start as null, so every early return leaves the caller with null
            // rather than a partly filled result. lErrorId is passed by reference to the error
            // module and carries the id from CreateError into DisplayLastError.
            arrRTIDocPaths = null;
            arrConfiguredPlatforms = null;
            bool bRetVal = false;
            long lErrorId = 0;

            // Any exception in the body is swallowed by the catch below and turned into a false
            // result with no message. This includes exceptions from the multi-processor path and
            // from reading the SDF.
            try
            {
                // check whether the SDF Doc path is existing
                if (System.IO.File.Exists(strSDFDocPath) == false)
                {
                    // A missing SDF returns false silently, without the error dialog that the
                    // other failures show.
                    return false;
                }

                // The SDF is read with the Win32 GetPrivateProfileString. It copies a key's value
                // from a section into the 255-character buffer and returns the number of
                // characters copied. Because the default is an empty string, that count is 0 when
                // the key is absent or empty.
                StringBuilder sbSystemType = new StringBuilder(255);
                int intReadBytes = GetPrivateProfileString("System", "SystemType", string.Empty, sbSystemType, 255, strSDFDocPath);
                string strSystemtype = sbSystemType.ToString();
                if (intReadBytes == 0)
                {
                    // Each read failure follows the same three steps: create the error for a
                    // message box, show it by the id returned through lErrorId, then record the
                    // same constant in the log file.
                    m_ErrorModuleSupporter.CreateError(
                        (long)DSErrorConstants.IDS_SDFSYSTEMTYPE_ERROR,
                        null,
                        null,
                        DSERRBMW_DialogEnum.DSERRBMW_DialogEnum_MessageBox,
                        ref lErrorId);


                    DSERRBMW_UserEnum error = default(DSERRBMW_UserEnum);
                    m_ErrorModuleSupporter.DisplayLastError(
                        lErrorId,
                        true,
                        ref error);


                    m_ErrorModuleSupporter.CreateLog(
                        (long)DSErrorConstants.IDS_SDFSYSTEMTYPE_ERROR,
                        null,
                        null,
                        DSERRBMW_DialogEnum.DSERRBMW_DialogEnum_LogFile,
                        ref lErrorId);
                    // Returning here skips the not-found error further down, so each failure
                    // produces only one message.
                    return false;
                }

                // The comparison is case-insensitive through ToLower. Any other SystemType value,
                // not only a multi-processor one, goes to the multi-processor branch.
                if (strSystemtype.ToLower().Equals("singleprocessorsystem"))
                {
                    // Extracting RTP Tag for RTI Doc path extraction
                    StringBuilder sbRTPValue = new StringBuilder(255);
                    // In a single-processor system, the RTP key of the System section holds the
                    // name of another section, and that section holds the BoardName read next.
                    intReadBytes = GetPrivateProfileString("System", "RTP", string.Empty, sbRTPValue, 255, strSDFDocPath);
                    if (intReadBytes == 0)
                    {
                        m_ErrorModuleSupporter.CreateError(
                            (long)DSErrorConstants.IDS_SDFRTPDATA_ERROR,
                            null,
                            null,
                            DSERRBMW_DialogEnum.DSERRBMW_DialogEnum_MessageBox,
                            ref lErrorId);


                        DSERRBMW_UserEnum error = default(DSERRBMW_UserEnum);
                        m_ErrorModuleSupporter.DisplayLastError(
                            lErrorId,
                            true,
                            ref error);


                        m_ErrorModuleSupporter.CreateLog(
                            (long)DSErrorConstants.IDS_SDFRTPDATA_ERROR,
                            null,
                            null,
                            DSERRBMW_DialogEnum.DSERRBMW_DialogEnum_LogFile,
                            ref lErrorId);
                        return false;
                    }
                    StringBuilder sbBoardName = new StringBuilder(255);
                    // The RTP value is used as the section name here, so an SDF with RTP=X must
                    // contain an [X] section with a BoardName key.
                    intReadBytes = GetPrivateProfileString(sbRTPValue.ToString(), "BoardName", string.Empty, sbBoardName, 255, strSDFDocPath);
                    if (intReadBytes == 0)
                    {
                        m_ErrorModuleSupporter.CreateError(
                            (long)DSErrorConstants.IDS_BOARDNAMEREAD_ERROR,
                            null,
                            null,
                            DSERRBMW_DialogEnum.DSERRBMW_DialogEnum_MessageBox,
                            ref lErrorId);


                        DSERRBMW_UserEnum error = default(DSERRBMW_UserEnum);
                        m_ErrorModuleSupporter.DisplayLastError(
                            lErrorId,
                            true,
                            ref error);


                        m_ErrorModuleSupporter.CreateLog(
                            (long)DSErrorConstants.IDS_BOARDNAMEREAD_ERROR,
                            null,
                            null,
                            DSERRBMW_DialogEnum.DSERRBMW_DialogEnum_LogFile,
                            ref lErrorId);
                        return false;
                    }

                    // The board name is reported as the only configured platform even when the
                    // config file below does not exist. In that case arrRTIDocPaths stays null,
                    // and the check after the branches reports the error.
                    var pName = sbBoardName.ToString();
                    arrConfiguredPlatforms = new string[1];
                    arrConfiguredPlatforms[0] = pName;
                    // The config path is the SDF path with its last extension replaced, for
                    // example C:\proj\sys.sdf becomes C:\proj\sys_RTICANMM.cancfg. A path without
                    // any dot makes Remove throw, and the outer catch turns that into false.
                    int lastIndex = strSDFDocPath.LastIndexOf(".");
                    string strRTICANMMDocPath = strSDFDocPath.Remove(lastIndex);
                    strRTICANMMDocPath += "_RTICANMM.cancfg";
                    if (System.IO.File.Exists(strRTICANMMDocPath))
                    {
                        arrRTIDocPaths = new string[1];
                        arrRTIDocPaths[0] = strRTICANMMDocPath;
                        bRetVal = true;
                    }
                }
                else
                {
                    // The multi-processor lookup fills both out arrays itself. It returns false
                    // when no config file was found for any RTP entry.
                    bRetVal = GetMultiProcessorRTIDocuments(strSDFDocPath,
                                                             out arrRTIDocPaths,
                                                             out arrConfiguredPlatforms);
                }

                // Even if one RTI Document is available, Valid flag is set with true  
                if ((bRetVal == false) || (arrRTIDocPaths == null) || (0 >= arrRTIDocPaths.GetLength(0)))
                {
                    // This error receives the SDF path as its second argument, unlike the other
                    // errors here, which pass null. The log entry that follows still passes null.
                    m_ErrorModuleSupporter.CreateError(
                                    (long)DSErrorConstants.IDS_RTIDOCNOTFOUND_ERROR,
                                    strSDFDocPath,
                                    null,
                                    DSERRBMW_DialogEnum.DSERRBMW_DialogEnum_MessageBox,
                                    ref lErrorId);


                    DSERRBMW_UserEnum error = default(DSERRBMW_UserEnum);
                    m_ErrorModuleSupporter.DisplayLastError(
                        lErrorId,
                        true,
                        ref error);


                    m_ErrorModuleSupporter.CreateLog(
                        (long)DSErrorConstants.IDS_RTIDOCNOTFOUND_ERROR,
                        null,
                        null,
                        DSERRBMW_DialogEnum.DSERRBMW_DialogEnum_LogFile,
                        ref lErrorId);
                    bRetVal = false;
                }
            }
            catch (Exception)
            {
                bRetVal = false;
            }
            return bRetVal;
        }
        /// <summary>
        /// Every RTP entry in the SDF names a section. Its BoardName adds a platform, and its File
        /// entry, taken relative to the SDF's folder, gives the database whose config is looked up.
        /// The method returns true, and fills both arrays, only when at least one config file
        /// exists.
        /// </summary>
        private bool GetMultiProcessorRTIDocuments(string a_strSDFDocPath,
                                                out string[] a_arrRTIDocPaths,
                                                out string[] a_arrConfiguredPlatforms)
        {
            bool bRetVal = false;
            a_arrRTIDocPaths = null;
            a_arrConfiguredPlatforms = null;
            int intReadBytes = 1;

            // Collecting the RTP tags
            List<string> allRTPtag = new List<string>();
            List<string> rtiPathlist = new List<string>();
            // lstConfigPlatforms keeps one entry per distinct board name in first-seen order.
            // rtiPathlist keeps every existing config found, without a duplicate check.
            List<string> lstConfigPlatforms = new List<string>();

            // The working directory keeps its trailing separator so the relative File entries can
            // be appended directly. The SDF path must contain a separator, otherwise Remove throws,
            // and this method has no catch of its own.
            string workingDir = a_strSDFDocPath.Remove(a_strSDFDocPath.LastIndexOf(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar;

            // GetRTPTags scans the raw file text rather than INI sections, so it finds RTP lines
            // in any section of the SDF.
            bRetVal = GetRTPTags(a_strSDFDocPath, allRTPtag);

            if (bRetVal)
            {
                // The missing-file list is cleared only when RTP entries were found. A call on an
                // SDF without RTP entries leaves the previous call's list in place.
                m_MissingConfigFiles.Clear();

                foreach (string rtptag in allRTPtag)
                {

                    // reading the platform name
                    StringBuilder sbBoardName = new StringBuilder(255);
                    // A section without a BoardName is skipped entirely, so its File entry is
                    // never read.
                    intReadBytes = GetPrivateProfileString(rtptag.ToString(), "BoardName", string.Empty, sbBoardName, 255, a_strSDFDocPath);
                    string strBoardName = sbBoardName.ToString();
                    if (intReadBytes != 0)
                    {
                        // If more platforms point to the same board, it is added only once
                        if (!lstConfigPlatforms.Contains(strBoardName))
                        {
                            lstConfigPlatforms.Add(strBoardName);
                        }

                        // getting the DBC for the platform
                        StringBuilder sbDbc = new StringBuilder(255);
                        intReadBytes = GetPrivateProfileString(rtptag.ToString(), "File", string.Empty, sbDbc, 255, a_strSDFDocPath);
                        if (intReadBytes != 0)
                        {
                            string strDBCPath = sbDbc.ToString();
                            // Worked example: with the SDF at C:\proj\sys.sdf and
                            // File=can\net.dbc, workingDir is C:\proj\ and the checked path is
                            // C:\proj\can\net_RTICANMM.cancfg. A File value without a dot makes
                            // Remove throw, and that exception reaches the caller.
                            int lastIndex = strDBCPath.LastIndexOf(".");
                            strDBCPath = strDBCPath.Remove(lastIndex);
                            string strAbsConfigPath = workingDir + strDBCPath + "_RTICANMM.cancfg";
                            if (System.IO.File.Exists(strAbsConfigPath))
                            {
                                // Two sections with the same File entry add the same config path
                                // twice.
                                rtiPathlist.Add(strAbsConfigPath);
                            }
                            else
                            {
                                // A missing config is recorded by the File value without its
                                // extension, for example can\net. It is recorded only once, even
                                // when several RTP sections reference it.
                                if (!m_MissingConfigFiles.Contains(strDBCPath))
                                {
                                    m_MissingConfigFiles.Add(strDBCPath);
                                }
                            }
                        }
                    }
                }
            }

            if (rtiPathlist.Count >= 1)
            {
                a_arrRTIDocPaths = new string[rtiPathlist.Count];
                a_arrRTIDocPaths = rtiPathlist.ToArray();
                // Platforms come from every section with a BoardName, including those whose config
                // file was missing, so the two returned arrays need not line up by index.
                a_arrConfiguredPlatforms = new string[lstConfigPlatforms.Count];
                a_arrConfiguredPlatforms = lstConfigPlatforms.ToArray();
                bRetVal = true;
            }
            else
            {
                bRetVal = false;
            }
            return bRetVal;
        }

        private bool GetRTPTags(string a_SDFPath, List<string> lstRTPtag)
        {
            // Adds, for each line beginning with RTP, the text after the last '=' in that line, in
            // file order and with duplicates kept; for example RTP1=CPU_A adds CPU_A. Returns true
            // when at least one such line was found. The prefix test is case-sensitive and does
            // not skip leading whitespace.
            StreamReader sr = System.IO.File.OpenText(a_SDFPath);
            string strLine = null;
            bool bRetVal = false;

            while ((strLine = sr.ReadLine()) != null)
            {
                if (strLine.StartsWith("RTP"))
                {
                    string rtptag = strLine.Substring((strLine.LastIndexOf('=') + 1));
                    lstRTPtag.Add(rtptag);
                    bRetVal = true;
                }
            }
            sr.Close();
            return bRetVal;
        }
        #region IDisposable Members

        /// <summary>
        /// Destructor
        /// </summary>
        ~DsBusManagerWrapper()
        {
        }

        /// <summary>
        /// Used to cleanup all the memory.
        /// </summary>
        public void Dispose()
        {
            // Disabling the timer first stops further Elapsed events before the objects below are
            // torn down.
            if (m_TimerActiveDatabase != null)
            {
                m_TimerActiveDatabase.Enabled = false;
                m_TimerActiveDatabase.Close();
                m_TimerActiveDatabase = null;
            }

            // Each managed object is disposed and its field nulled, so a second Dispose call skips
            // it.
            if (m_TreeControl != null)
            {
                m_TreeControl.Dispose();
                m_TreeControl = null;
            }

            if (m_LayoutManager != null)
            {
                m_LayoutManager.Dispose();
                m_LayoutManager = null;
            }

            if (m_ParameterEditor != null)
            {
                m_ParameterEditor.Dispose();
                m_ParameterEditor = null;
                // The bus monitor helper holds its own references to the editor and the document
                // manager. Those are cleared too, so the helper cannot reach the disposed objects
                // through them.
                m_BusMonitorHelper.m_ParameterEditor = null;
            }

            if (m_DocumentManager != null)
            {
                m_DocumentManager.Dispose();
                m_DocumentManager = null;
                m_BusMonitorHelper.m_DocumentManager = null;
            }

            // COM wrappers are released with Marshal.ReleaseComObject, which decrements the
            // runtime callable wrapper's reference count. A field holding a non-COM object is
            // neither released nor cleared by these blocks.
            if (m_CANReplay != null && Marshal.IsComObject(m_CANReplay))
            {
                Marshal.ReleaseComObject(m_CANReplay);
                m_CANReplay = null;
            }

            if (m_BusMonitorViewHelper != null && Marshal.IsComObject(m_BusMonitorViewHelper))
            {
                Marshal.ReleaseComObject(m_BusMonitorViewHelper);
                m_BusMonitorViewHelper = null;
            }

            if (m_ErrorModuleSupporter != null && Marshal.IsComObject(m_ErrorModuleSupporter))
            {
                Marshal.ReleaseComObject(m_ErrorModuleSupporter);
                m_ErrorModuleSupporter = null;
            }

            if (m_CANMMMonitorDAQ != null && Marshal.IsComObject(m_CANMMMonitorDAQ))
            {
                Marshal.ReleaseComObject(m_CANMMMonitorDAQ);
                m_CANMMMonitorDAQ = null;
            }


            if (m_oDynamicCANMessage != null && Marshal.IsComObject(m_oDynamicCANMessage))
            {
                Marshal.ReleaseComObject(m_oDynamicCANMessage);
                m_oDynamicCANMessage = null;
            }

            if (m_Application != null && Marshal.IsComObject(m_Application))
            {
                Marshal.ReleaseComObject(m_Application);
                m_Application = null;
            }

            // The image list is only dereferenced, not disposed. GC.Collect then forces a
            // collection of all generations.
            m_imglstTree = null;
            GC.Collect();
        }

        #endregion
        #endregion
        #endregion
        #region BusManager Helper Functions

        /// <summary>
        /// To set the relative file path of a file with respect to the maindirectory
        /// </summary>
        /// <param name="mainDirPath">RTI doc path where relaitve path needs to be written</param>
        /// <param name="absoluteFilePath">DBC doc path where relaitve path needs to be written</param>
        /// <returns></returns>
        private string EvaluateRelativePath(string mainDirPath, string absoluteFilePath)
        {
            // Both paths are trimmed of separators at either end and split at the platform
            // separator. The method counts the leading segments that match case-insensitively,
            // emits one ".." for each remaining segment of mainDirPath, and then appends the
            // remaining segments of the file path.
            string mainDirectory = mainDirPath;
            string[] mainDirUri = mainDirectory.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);
            string absoluteCompleteFilePath = absoluteFilePath;
            string[] absoluteFileUri = absoluteCompleteFilePath.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);

            int numCommonNodeFound = 0;
            int maxCommonNode = Math.Min(mainDirUri.Length, absoluteFileUri.Length);
            for (int i = 0; i < maxCommonNode; i++)
            {
                if (!mainDirUri[i].ToLower().Equals(absoluteFileUri[i].ToLower()))
                {
                    break;
                }
                numCommonNodeFound++;
            }

            // When the paths share no first segment, for example on different drives, the absolute
            // file path is kept.
            if (numCommonNodeFound == 0)
            {
                // no relative path could be determined, return absolutePath
                return absoluteFilePath;
            }

            string relativePath = string.Empty;
            for (int i = numCommonNodeFound; i < mainDirUri.Length; i++)
            {
                // The ".." steps and the file segments below are joined with the platform separator.
                if (i > numCommonNodeFound)
                {
                    relativePath += Path.DirectorySeparatorChar;
                }
                relativePath += "..";
            }

            // Worked example: C:\proj\rti and C:\proj\dbc\net.dbc give segments [C:, proj, rti]
            // and [C:, proj, dbc, net.dbc], two common nodes, one "..", then \dbc\net.dbc, so the
            // result is ..\dbc\net.dbc. With mainDirPath C:\proj no ".." is emitted, so the result
            // is .\dbc\net.dbc.
            if (relativePath.Length == 0)
            {
                relativePath = ".";
            }

            for (int i = numCommonNodeFound; i < absoluteFileUri.Length; i++)
            {
                relativePath += Path.DirectorySeparatorChar;
                relativePath += absoluteFileUri[i];
            }

            return relativePath;
        }

        //To support exporting DB from GUI
        private void saveFileDlg_FileOk(object sender, CancelEventArgs e)
        {
            // This runs when the user confirms the save dialog. Setting e.Cancel keeps the dialog
            // open after a failed name check or export so the user can pick another name.
            try
            {
                // The selected tree node must carry a tagMainBlock in its Tag and must have a
                // parent. Any other node makes the cast or the parent access throw, which the
                // catch reports as an export error while keeping the dialog open.
                tagMainBlock oSelectedMBData = ((tagMainBlock)m_TreeControl.SelectedNode.Tag);
                TreeNode parentNode = m_TreeControl.SelectedNode.Parent;


                DSDatabase oSelectedDb = m_DocumentManager.GetExportDataBase(oSelectedMBData.DBCName,
                                                                                  oSelectedMBData.DBId);

                // The parent node's text and the database's DBC name select the RTI main block
                // that is passed to SaveDocument along with the database.
                DSRTICANMMMainBlock oRelatedRTIINfo =
                    m_DocumentManager.GetRTICANMMMainBlock(parentNode.Text, oSelectedMBData.DBCName);

                DsExportDBSerializerManager exportDB = new DsExportDBSerializerManager();

                // Only a SaveFileDialog sender leads to an export. Any other sender leaves
                // e.Cancel untouched, so the dialog closes.
                if (sender is SaveFileDialog)
                {
                    SaveFileDialog dlg = (SaveFileDialog)sender;
                    if (ValidateFilename(dlg.FileName))
                    {
                        exportDB.SaveDocument(dlg.FileName, oSelectedDb, oRelatedRTIINfo);
                    }
                    else
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
            catch (Exception exception)
            {
                DsUtils.SetStackTraceMessage("Error....:Error exporting database to XML " + exception.StackTrace);
                DsUtils.ShowError(DSErrorConstants.IDS_EXPORT_DATABASE_ERROR, exception.Message);
                e.Cancel = true;
            }
        }

        private bool ValidateFilename(string sFilePath)
        {
            // The name is cut from between the last backslash and the last dot, so
            // C:\out\net_1.xml yields net_1. The separator searched for is the literal backslash,
            // not Path.DirectorySeparatorChar.
            int startIndex = sFilePath.LastIndexOf(@"\");
            int endIndex = sFilePath.LastIndexOf(".");
            int LengthDBName = endIndex - startIndex - 1;
            string DBName = sFilePath.Substring(startIndex + 1, LengthDBName);

            // The pattern accepts letters and digits, with underscores allowed only inside the
            // name: a, net_1 and a_b_c pass, while _net, net_ and net-1 fail.
            Regex DBNameRegEx = new Regex(@"^[a-zA-Z0-9]([_a-zA-Z0-9]*[a-zA-Z0-9])?$");

            if (DBNameRegEx.IsMatch(DBName))
            {
                FileInfo OFileInfo = new FileInfo(sFilePath);
                // The extension check is case-insensitive through ToUpper on both sides, so .XML
                // is accepted. The warning boxes are shown here, so the caller only has to cancel
                // the dialog.
                if (OFileInfo.Extension.ToUpper() == (".xml").ToUpper())
                {
                    return true;
                }
                else
                {
                    MessageBox.Show("Please select a xml file", "Invalid file selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            else
            {
                MessageBox.Show("Invalid file name", "Invalid file selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }


        #endregion

        #region Context Menu

        /// <summary>
        /// Handles the Click event for all simple menu entries.
        /// </summary>
        private void toolStripVFShowOnlyTXMessages_Click(object sender, EventArgs e)
        {
            // All three handlers use the selected node's text as the controller name and differ
            // only in the direction they pass.
            TreeNode selectedNode = m_TreeControl.SelectedNode;
            SetVFDetails(selectedNode.Text, EMessageDirection.ETXMessage);
        }

        private void toolStripVFShowOnlyRXMessages_Click(object sender, EventArgs e)
        {
            TreeNode selectedNode = m_TreeControl.SelectedNode;
            SetVFDetails(selectedNode.Text, EMessageDirection.ERXmessage);
        }

        private void toolStripVFShowAllMessages_Click(object sender, EventArgs e)
        {
            TreeNode selectedNode = m_TreeControl.SelectedNode;
            SetVFDetails(selectedNode.Text, EMessageDirection.EAllMessages);
        }


        /// <summary>
        /// Records the direction chosen for a controller in the dictionary that SaveVFSettings
        /// writes out and ShowVFContextMenuChecks reads to tick the menu items.
        /// </summary>
        private void SetVFDetails(string a_sControllerName, EMessageDirection a_EMessageDirection)
        {
            long lErrorId = 0;
            const DSERRBMW_DialogEnum IDS_DISPLAY_DB_ERROR =
                DSERRBMW_DialogEnum.DSERRBMW_DialogEnum_MessageBox;
            try
            {
                if (m_dictControllerNameVsEMessageDirection.ContainsKey(a_sControllerName) == false)
                {
                    m_dictControllerNameVsEMessageDirection.Add(a_sControllerName, a_EMessageDirection);
                    // m_bModified is set on a new or changed entry and is not cleared in this
                    // method. Once it has been set by any earlier change, it also triggers
                    // UpdateTreeNodes for a click that changed nothing.
                    m_bModified = true;
                }
                else if (m_dictControllerNameVsEMessageDirection[a_sControllerName] != a_EMessageDirection)
                {
                    // If the message configuration is changed
                    m_dictControllerNameVsEMessageDirection[a_sControllerName] = a_EMessageDirection;
                    m_bModified = true;
                }

                if (m_bModified == true)
                {
                    UpdateTreeNodes(a_sControllerName);
                }
            }
            catch (Exception)
            {
                // Failures, including those from UpdateTreeNodes, are shown in a message box but
                // not logged, and the dictionary keeps the new value.
                m_ErrorModuleSupporter.CreateError(
                                 (long)DSErrorConstants.IDS_APPLYVFSETTINGS_ERROR,
                                 null,
                                 null,
                                 IDS_DISPLAY_DB_ERROR,
                                 ref lErrorId);

                DSERRBMW_UserEnum Userenum = default(DSERRBMW_UserEnum);
                m_ErrorModuleSupporter.DisplayLastError(lErrorId, true, ref Userenum);
            }
        }

        /// <summary>
        /// Save all the VF Settings
        /// </summary>
        private void SaveVFSettings()
        {
            // Writes one DSVFSettings per dictionary entry through SetVFSetting. Every flag is
            // first set to the string "False" that bool.ToString produces, then at most one is set
            // to "True". EInvalidMessage leaves all five false, and this method never sets the
            // dynamic or configured message flags.
            foreach (KeyValuePair<string, EMessageDirection> controllerName_EMessageDirection in m_dictControllerNameVsEMessageDirection)
            {
                DSVFSettings VFSettings = new DSVFSettings();
                VFSettings.m_sControllerName = controllerName_EMessageDirection.Key;
                VFSettings.m_sAllDynMsgs = false.ToString();
                VFSettings.m_sAllConfigMsgs = false.ToString();
                VFSettings.m_sAllMsgs = false.ToString();
                VFSettings.m_sAllRXMsgs = false.ToString();
                VFSettings.m_sAllTXMsgs = false.ToString();

                switch (controllerName_EMessageDirection.Value)
                {
                    case (EMessageDirection.EAllMessages):
                        VFSettings.m_sAllMsgs = true.ToString();
                        break;
                    case (EMessageDirection.ERXmessage):
                        VFSettings.m_sAllRXMsgs = true.ToString();
                        break;
                    case (EMessageDirection.ETXMessage):
                        VFSettings.m_sAllTXMsgs = true.ToString();
                        break;
                    case (EMessageDirection.EInvalidMessage):
                        break;
                }
                m_DocumentManager.SetVFSetting(VFSettings);
            }
        }

        #endregion

        #region Data methods for BM OCX
        /// <summary>
        /// Exposes the handler held by m_BusMonitorHelper, the same one GetFilterSettingsArray
        /// reads and SetFilterSettingDataArray loads into.
        /// </summary>
        public DsFilterSettingsDataHandler FilterSettingDataHandler { get { return m_BusMonitorHelper.m_FilterSettingsDataHandler; } }

        /// <summary>
        /// Get the VF Settings from the xml
        /// </summary>
        private void GetVFSettings()
        {
            // The array is sized by the number of controllers and handed to the document manager
            // by reference. If that call throws, the error is shown and the loop below still runs
            // over whatever VFSettings then holds.
            DSRTICANMMControllerSettings[] controllerNames = m_DocumentManager.GetControllers();
            DSVFSettings[] VFSettings = new DSVFSettings[controllerNames.Length];
            long lErrorId = 0;
            const DSERRBMW_DialogEnum IDS_DISPLAY_DB_ERROR =
                DSERRBMW_DialogEnum.DSERRBMW_DialogEnum_MessageBox;
            try
            {
                m_DocumentManager.GetVFSettings(ref VFSettings);
            }

            catch (Exception)
            {
                m_ErrorModuleSupporter.CreateError(
                                (long)DSErrorConstants.IDS_GETVFSETTINGS_ERROR,
                                null,
                                null,
                                IDS_DISPLAY_DB_ERROR,
                                ref lErrorId);

                DSERRBMW_UserEnum Userenum = default(DSERRBMW_UserEnum);
                m_ErrorModuleSupporter.DisplayLastError(lErrorId, true, ref Userenum);
            }
            foreach (DSVFSettings VFSettingsPerController in VFSettings)
            {
                // The first null entry ends the whole method, so entries after it are not read.
                if (VFSettingsPerController == null)
                {
                    // Not Configured anything in .mdf
                    // Do nothing
                    return;
                }
                EMessageDirection ControllerMessageDirection = EMessageDirection.EInvalidMessage;
                // Flags are compared with the exact string "True", checking all messages before RX
                // before TX. An entry with none of these set maps to EInvalidMessage. A loaded
                // entry replaces any existing choice for the same controller.
                if (VFSettingsPerController.m_sAllMsgs == true.ToString())
                {
                    ControllerMessageDirection = EMessageDirection.EAllMessages;
                }
                else if (VFSettingsPerController.m_sAllRXMsgs == true.ToString())
                {
                    ControllerMessageDirection = EMessageDirection.ERXmessage;
                }
                else if (VFSettingsPerController.m_sAllTXMsgs == true.ToString())
                {
                    ControllerMessageDirection = EMessageDirection.ETXMessage;
                }

                if (m_dictControllerNameVsEMessageDirection.ContainsKey(VFSettingsPerController.m_sControllerName) == false)
                {
                    m_dictControllerNameVsEMessageDirection.Add(VFSettingsPerController.m_sControllerName, ControllerMessageDirection);
                }
                else
                {
                    // If the message configuration is changed
                    m_dictControllerNameVsEMessageDirection[VFSettingsPerController.m_sControllerName] = ControllerMessageDirection;
                }
            }

        }

        /// <summary>
        /// Clearing all three checks first means at most one item is ever checked. A controller
        /// with no entry, or with EInvalidMessage, shows none checked.
        /// </summary>
        private void ShowVFContextMenuChecks(string a_sControllerName)
        {
            toolStripVFShowAllMessages.Checked = false;
            toolStripVFShowOnlyRXMessages.Checked = false;
            toolStripVFShowOnlyTXMessages.Checked = false;

            if (m_dictControllerNameVsEMessageDirection.ContainsKey(a_sControllerName) == true)
            {
                switch (m_dictControllerNameVsEMessageDirection[a_sControllerName])
                {
                    case (EMessageDirection.EAllMessages):
                        toolStripVFShowAllMessages.Checked = true;
                        break;
                    case (EMessageDirection.ERXmessage):
                        toolStripVFShowOnlyRXMessages.Checked = true;
                        break;
                    case (EMessageDirection.ETXMessage):
                        toolStripVFShowOnlyTXMessages.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Converts the handler's typed filter data into the string-based form passed to
        /// SetBusMonitorFilterSettings, one element per filter in the handler's order. If any
        /// conversion throws, the method shows an error and returns null. The handler call happens
        /// before the try, so a failure there is not caught here.
        /// </summary>
        private DSBusMonitorFilterSetting[] GetFilterSettingsArray()
        {
            long lErrorId = 0;
            const DSERRBMW_DialogEnum IDS_DISPLAY_DB_ERROR =
                DSERRBMW_DialogEnum.DSERRBMW_DialogEnum_MessageBox;
            DSBusMonitorFilterSetting[] dsBusMonitorFilterSettingArray = null;
            // Get the Data Setting array from the filter setting data handler.
            DsFilterSettingsData[] dsFilterSettingsArray = m_BusMonitorHelper.m_FilterSettingsDataHandler.GetFilterSettingData();
            dsBusMonitorFilterSettingArray = new DSBusMonitorFilterSetting[dsFilterSettingsArray.Length];
            int iIndex = 0;
            try
            {
                foreach (DsFilterSettingsData dsFilterSettingsData in dsFilterSettingsArray)
                {
                    dsBusMonitorFilterSettingArray[iIndex] = new DSBusMonitorFilterSetting();
                    dsBusMonitorFilterSettingArray[iIndex].FilterItemData = new DsFilterItemData[dsFilterSettingsData.FilterItemData.Length];
                    DsFilterItemData[] filterItemData = new DsFilterItemData[dsFilterSettingsData.FilterItemData.Length];

                    int iIndexNum = 0;
                    foreach (DSFilterItemData dsFilterItemData in dsFilterSettingsData.FilterItemData)
                    {
                        // Slot layout of the nine strings: 0 direction, 1 item name, 2 mode, 3
                        // type, 4 and 5 the identifier range, 6 priority, 7 CAN unique id, 8
                        // controller name.
                        string[] strFilterItemDataArray = GetFilterItemDataStringArrary(dsFilterItemData);
                        filterItemData[iIndexNum] = new DsFilterItemData();
                        filterItemData[iIndexNum].m_sFilterDirection = strFilterItemDataArray[0];
                        filterItemData[iIndexNum].m_sFilterItemName = strFilterItemDataArray[1];
                        filterItemData[iIndexNum].m_sFilterMode = strFilterItemDataArray[2];
                        filterItemData[iIndexNum].m_sFilterType = strFilterItemDataArray[3];
                        filterItemData[iIndexNum].m_sFilterIdentifierRangeFrom = strFilterItemDataArray[4];
                        filterItemData[iIndexNum].m_sFilterIdentifierRangeTo = strFilterItemDataArray[5];
                        filterItemData[iIndexNum].m_sFilterItemPriority = strFilterItemDataArray[6];

                        // Only global filters copy the unique id and the controller per item. For
                        // other filters those two fields stay unset.
                        if (dsFilterSettingsData.IsGlobalFilter == true)
                        {
                            filterItemData[iIndexNum].m_sCANUniqueUD = strFilterItemDataArray[7];
                            filterItemData[iIndexNum].m_sControllerName = strFilterItemDataArray[8];
                        }
                        iIndexNum++;
                    }
                    dsBusMonitorFilterSettingArray[iIndex] = new DSBusMonitorFilterSetting();
                    dsBusMonitorFilterSettingArray[iIndex].FilterItemData = new DsFilterItemData[filterItemData.Length];
                    dsBusMonitorFilterSettingArray[iIndex].FilterItemData = filterItemData;

                    dsBusMonitorFilterSettingArray[iIndex].m_ControllerID = dsFilterSettingsData.ControllerName;
                    // Booleans and ids are stored as strings via Convert.ToString, for example
                    // true becomes "True". SetFilterSettingDataArray turns them back with
                    // Convert.ToBoolean and Convert.ToUInt32.
                    dsBusMonitorFilterSettingArray[iIndex].m_FilterActive = Convert.ToString(dsFilterSettingsData.FilterActive);
                    dsBusMonitorFilterSettingArray[iIndex].m_FilterID = Convert.ToString(dsFilterSettingsData.FilterID);
                    dsBusMonitorFilterSettingArray[iIndex].m_FilterName = dsFilterSettingsData.FilterName;
                    dsBusMonitorFilterSettingArray[iIndex].m_MonitorWindowOpen = Convert.ToString(dsFilterSettingsData.MonitorWindowOpen);

                    // Log settings are copied only for non-global filters. When the array is read
                    // back, SetFilterSettingDataArray uses IsFilterLogSettingsPresent on these
                    // fields to choose between a normal and a global filter.
                    if (dsFilterSettingsData.IsGlobalFilter == false)
                    {
                        dsBusMonitorFilterSettingArray[iIndex].m_FilterLogData.m_sFilterActiveLogging = Convert.ToString(dsFilterSettingsData.FilterLogSettings.ActiveLogging);
                        dsBusMonitorFilterSettingArray[iIndex].m_FilterLogData.m_sFilterContinuousLogging = Convert.ToString(dsFilterSettingsData.FilterLogSettings.ContinuousLogging);
                        dsBusMonitorFilterSettingArray[iIndex].m_FilterLogData.m_sFilterLogFileName = dsFilterSettingsData.FilterLogSettings.FilterLogFileName;
                        dsBusMonitorFilterSettingArray[iIndex].m_FilterLogData.m_sFilterLogDuration = Convert.ToString(dsFilterSettingsData.FilterLogSettings.LogDuration);
                        dsBusMonitorFilterSettingArray[iIndex].m_FilterLogData.m_sFilterLogMode = dsFilterSettingsData.FilterLogSettings.LogMode;
                    }

                    iIndex++;
                }
            }
            catch (Exception)
            {
                m_ErrorModuleSupporter.CreateError(
                                (long)DSErrorConstants.IDS_LOADINGFILTER_ERROR,
                                null,
                                null,
                                IDS_DISPLAY_DB_ERROR,
                                ref lErrorId);


                DSERRBMW_UserEnum Userenum = default(DSERRBMW_UserEnum);
                m_ErrorModuleSupporter.DisplayLastError(lErrorId, true, ref Userenum);
                return null;
            }

            return dsBusMonitorFilterSettingArray;
        }

        /// <summary>
        /// Sets the filter setting data for the dialog
        /// </summary>
        /// <param name="a_sControllerName">Controller who called the filter dialog</param>
        /// <param name="dsBusMonitorFilterSettingArray">The filter settings data which has to be updated in the filter setting data handler in case of editing.</param>
        /// <returns></returns>
        public bool SetFilterSettingDataArray(string a_sControllerName, DSBusMonitorFilterSetting[] dsBusMonitorFilterSettingArray)
        {
            long lErrorId = 0;
            const DSERRBMW_DialogEnum IDS_DISPLAY_DB_ERROR =
                DSERRBMW_DialogEnum.DSERRBMW_DialogEnum_MessageBox;
            // The result has one slot per input element. A null input gives an empty array, so the
            // method then loads nothing and returns true.
            DsFilterSettingsData[] dsFilterSettingsDataArray = new DsFilterSettingsData[dsBusMonitorFilterSettingArray != null ? dsBusMonitorFilterSettingArray.Length : 0];
            try
            {
                if (dsBusMonitorFilterSettingArray != null)
                {
                    int iIndex = 0;
                    foreach (DSBusMonitorFilterSetting dsBusMonitorFilterSetting in dsBusMonitorFilterSettingArray)
                    {
                        if (dsBusMonitorFilterSetting != null)
                        {
                            // A setting with all five log strings present becomes a normal filter.
                            // Otherwise it is built with the global-filter constructor.
                            if (IsFilterLogSettingsPresent(dsBusMonitorFilterSetting.m_FilterLogData) == true)
                            {
                                dsFilterSettingsDataArray[iIndex] = new DsFilterSettingsData();
                            }
                            else
                            {
                                dsFilterSettingsDataArray[iIndex] = new DsFilterSettingsData(true);// Initialize as global filter
                            }
                            dsFilterSettingsDataArray[iIndex].FilterItemData = new DSFilterItemData[dsBusMonitorFilterSetting.FilterItemData.Length];
                            DSFilterItemData[] dsFilterItemdata = new DSFilterItemData[dsBusMonitorFilterSetting.FilterItemData.Length];

                            int iIndex1 = 0;

                            foreach (DsFilterItemData filterItemData in dsBusMonitorFilterSetting.FilterItemData)
                            {
                                dsFilterItemdata[iIndex1] = new DSFilterItemData();
                                SetDataSettingEnumValues(ref dsFilterItemdata[iIndex1], filterItemData);
                                dsFilterItemdata[iIndex1].FilterItemName = filterItemData.m_sFilterItemName;
                                // An empty string leaves the numeric field at its default. A null
                                // string passes this test and Convert turns it into 0. Non-numeric
                                // or out-of-range text, such as 70000 for the UInt16 priority,
                                // throws and aborts the whole call.
                                if (filterItemData.m_sFilterIdentifierRangeFrom != string.Empty)
                                {
                                    dsFilterItemdata[iIndex1].IdentifierRangeFrom = Convert.ToUInt32(filterItemData.m_sFilterIdentifierRangeFrom);
                                }

                                if (filterItemData.m_sFilterIdentifierRangeTo != string.Empty)
                                {
                                    dsFilterItemdata[iIndex1].IdentifierRangeTo = Convert.ToUInt32(filterItemData.m_sFilterIdentifierRangeTo);
                                }

                                if (filterItemData.m_sFilterItemPriority != string.Empty)
                                {
                                    dsFilterItemdata[iIndex1].FilterPriority = Convert.ToUInt16(filterItemData.m_sFilterItemPriority);
                                }

                                if (filterItemData.m_sCANUniqueUD != string.Empty)
                                {
                                    dsFilterItemdata[iIndex1].CANUniqueID = Convert.ToUInt32(filterItemData.m_sCANUniqueUD);
                                }

                                if (filterItemData.m_sControllerName != string.Empty)
                                {
                                    dsFilterItemdata[iIndex1].ControllerName = filterItemData.m_sControllerName;
                                }

                                iIndex1++;
                            }

                            dsFilterSettingsDataArray[iIndex].FilterItemData = dsFilterItemdata;

                            // Every loaded filter is marked as an edit. The ControllerName taken
                            // from m_ControllerID is also the key passed to LoadSavedFilterSetting
                            // below.
                            dsFilterSettingsDataArray[iIndex].DialogActor = EActor.EActor_Edit;
                            dsFilterSettingsDataArray[iIndex].ControllerName = dsBusMonitorFilterSetting.m_ControllerID;
                            dsFilterSettingsDataArray[iIndex].FilterID = Convert.ToUInt32(dsBusMonitorFilterSetting.m_FilterID);
                            dsFilterSettingsDataArray[iIndex].FilterActive = Convert.ToBoolean(dsBusMonitorFilterSetting.m_FilterActive);
                            dsFilterSettingsDataArray[iIndex].FilterName = dsBusMonitorFilterSetting.m_FilterName;
                            dsFilterSettingsDataArray[iIndex].MonitorWindowOpen = Convert.ToBoolean(dsBusMonitorFilterSetting.m_MonitorWindowOpen);

                            if (IsFilterLogSettingsPresent(dsBusMonitorFilterSetting.m_FilterLogData) == true)
                            {
                                dsFilterSettingsDataArray[iIndex].FilterLogSettings.ActiveLogging = Convert.ToBoolean(dsBusMonitorFilterSetting.m_FilterLogData.m_sFilterActiveLogging);
                                dsFilterSettingsDataArray[iIndex].FilterLogSettings.ContinuousLogging = Convert.ToBoolean(dsBusMonitorFilterSetting.m_FilterLogData.m_sFilterContinuousLogging);
                                dsFilterSettingsDataArray[iIndex].FilterLogSettings.FilterLogFileName = dsBusMonitorFilterSetting.m_FilterLogData.m_sFilterLogFileName;
                                dsFilterSettingsDataArray[iIndex].FilterLogSettings.LogDuration = Convert.ToDouble(dsBusMonitorFilterSetting.m_FilterLogData.m_sFilterLogDuration);
                                dsFilterSettingsDataArray[iIndex].FilterLogSettings.LogMode = dsBusMonitorFilterSetting.m_FilterLogData.m_sFilterLogMode;
                            }
                            // iIndex advances only for non-null inputs, so null inputs leave null
                            // slots at the end of the array, and the loading loop skips them.
                            iIndex++;
                        }
                    }
                }

                // Update data handler
                if (m_BusMonitorHelper.m_FilterSettingsDataHandler != null)
                {
                    // Loading starts only after every setting has been converted, so a conversion
                    // failure loads nothing. When the handler is null, the converted data is
                    // dropped and the method still returns true.
                    foreach (DsFilterSettingsData dsFilterSettingsData in dsFilterSettingsDataArray)
                    {
                        if (dsFilterSettingsData != null)
                        {
                            m_BusMonitorHelper.m_FilterSettingsDataHandler.LoadSavedFilterSetting(dsFilterSettingsData.ControllerName, dsFilterSettingsData);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The error is shown in a message box but not logged, and the caller gets false.
                m_ErrorModuleSupporter.CreateError(
                            (long)DSErrorConstants.IDS_LOADINGSAVEDFILTER_TOXML_ERROR,
                            null,
                            null,
                            IDS_DISPLAY_DB_ERROR,
                            ref lErrorId);


                DSERRBMW_UserEnum Userenum = default(DSERRBMW_UserEnum);
                m_ErrorModuleSupporter.DisplayLastError(lErrorId, true, ref Userenum);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Check whether file logging settings are present.
        /// </summary>
        /// <param name="a_FilterLogSetting">Log setting.</param>
        /// <returns></returns>
        public bool IsFilterLogSettingsPresent(DsFilterLogSetting a_FilterLogSetting)
        {
            // Empty strings count as present. Only a null object or a null field gives false.
            bool bSettingsArePresent = true;

            if (a_FilterLogSetting == null)
            {
                return false;
            }

            if (a_FilterLogSetting.m_sFilterActiveLogging == null ||
                a_FilterLogSetting.m_sFilterContinuousLogging == null ||
                a_FilterLogSetting.m_sFilterLogDuration == null ||
                a_FilterLogSetting.m_sFilterLogFileName == null ||
                a_FilterLogSetting.m_sFilterLogMode == null)
            {
                bSettingsArePresent = false;
            }

            return bSettingsArePresent;
        }


        /// <summary>
        /// To get the list of ECU involved for database
        /// </summary>
        /// <param name="a_sDBName">db name</param>
        /// <returns>DSECUData</returns>
        public DSECUData[] GetECUList(string a_sDBName, string sDBID)
        {
            // The result starts as an empty array, but an empty database name returns null
            // instead. A null name is not caught by this check and goes to the document manager. A
            // failure shows an error and also yields null.
            DSECUData[] arrECUData = new DSECUData[0];
            long lErrorId = 0;
            const DSERRBMW_DialogEnum IDS_DISPLAY_DB_ERROR =
                DSERRBMW_DialogEnum.DSERRBMW_DialogEnum_MessageBox;
            try
            {
                if (a_sDBName != string.Empty)
                {
                    arrECUData = m_DocumentManager.GetFilterSettingECUList(a_sDBName, sDBID);
                }
                else
                {
                    return null;
                }
            }

            catch (Exception)
            {
                m_ErrorModuleSupporter.CreateError(
                                (long)DSErrorConstants.IDS_ERROR_ECULISTNOTFOUND,
                                null,
                                null,
                                IDS_DISPLAY_DB_ERROR,
                                ref lErrorId);


                DSERRBMW_UserEnum Userenum = default(DSERRBMW_UserEnum);
                m_ErrorModuleSupporter.DisplayLastError(lErrorId, true, ref Userenum);
                arrECUData = null;
            }
            return arrECUData;
        }

        /// <summary>
        /// To get the Msg list for the selected controller and selected ECU from GUI
        /// </summary>
        /// <param name="a_sECUName">Selected Ecu Name</param>
        /// <param name="a_sDBName">Selected Db name </param>
        /// <param name="a_sControllerName">Selected Controller Name </param>
        /// <returns>DSRTIMessage</returns>
        public DSRTIMessage[] GetMessagesForECU(string a_sECUName, string a_sDBName, string a_sControllerName, string a_sMainBlockName)
        {
            DSRTIMessage[] messages = null;
            long lErrorId = 0;
            const DSERRBMW_DialogEnum IDS_DISPLAY_DB_ERROR =
                DSERRBMW_DialogEnum.DSERRBMW_DialogEnum_MessageBox;
            try
            {
                // If this call throws, messages stays null and the error is shown before null is
                // returned.
                messages = m_DocumentManager.GetMessagesForECU(a_sECUName, a_sDBName, a_sControllerName, a_sMainBlockName);
            }

            catch (Exception)
            {
                m_ErrorModuleSupporter.CreateError(
                                (long)DSErrorConstants.IDS_ERROR_LOADING_MSG_ECU,
                                null,
                                null,
                                IDS_DISPLAY_DB_ERROR,
                                ref lErrorId);


                DSERRBMW_UserEnum Userenum = default(DSERRBMW_UserEnum);
                m_ErrorModuleSupporter.DisplayLastError(lErrorId, true, ref Userenum);
            }

            return messages;
        }

        /// <summary>
        /// Save the filter list to persist the data setting
        /// </summary>
        public void SaveFilterList()
        {
            // GetFilterSettingsArray returns null after a conversion error, and that null is still
            // passed to SetBusMonitorFilterSettings. The write is skipped when m_DocumentManager
            // is null, as it is after Dispose.
            DSBusMonitorFilterSetting[] dsBusMonitorFilterSettingArray = GetFilterSettingsArray();

            if (m_DocumentManager != null)
            {
                m_DocumentManager.SetBusMonitorFilterSettings(dsBusMonitorFilterSettingArray, true);
            }
            dsBusMonitorFilterSettingArray = null;
        }

        /// <summary>
        /// Function to get string from enum
        /// </summary>
        /// <param name="dsFilterItemData">DSFilterItemData as Input</param>
        /// <returns>string array </returns>
        public string[] GetFilterItemDataStringArrary(DSFilterItemData dsFilterItemData)
        {
            // Always returns nine strings in the fixed slot order that GetFilterSettingsArray
            // relies on. A direction other than TX or RX becomes "RX/TX", and a type other than
            // Message or Node becomes "Range". A mode other than blocking or pass leaves slot 2
            // null.
            string[] strFilterItemDataArray = new string[9];
            if (dsFilterItemData.FilterDirection == EMessageDirection.ETXMessage)
            {
                strFilterItemDataArray[0] = "TX";
            }
            else if (dsFilterItemData.FilterDirection == EMessageDirection.ERXmessage)
            {
                strFilterItemDataArray[0] = "RX";
            }
            else
            {
                strFilterItemDataArray[0] = "RX/TX";
            }

            // Filter Item Name
            strFilterItemDataArray[1] = dsFilterItemData.FilterItemName;
            // Filter Mode
            if (dsFilterItemData.FilterMode == EFilterMode.EFilterMode_Blocking)
            {
                strFilterItemDataArray[2] = "blocking";
            }
            else if (dsFilterItemData.FilterMode == EFilterMode.EFilterMode_Pass)
            {
                strFilterItemDataArray[2] = "pass";
            }

            // Filter Type
            if (dsFilterItemData.FilterType == EFilterType.EFilterType_Message)
            {
                strFilterItemDataArray[3] = "Message";
            }
            else if (dsFilterItemData.FilterType == EFilterType.EFilterType_Node)
            {
                strFilterItemDataArray[3] = "Node";
            }
            else
            {
                strFilterItemDataArray[3] = "Range";
            }

            // FilterItemRangeFrom
            strFilterItemDataArray[4] = dsFilterItemData.IdentifierRangeFrom.ToString();

            // FilterItemRangeTo
            strFilterItemDataArray[5] = dsFilterItemData.IdentifierRangeTo.ToString();

            // Priority
            strFilterItemDataArray[6] = dsFilterItemData.FilterPriority.ToString();

            // For global filters.
            // Unique ID
            strFilterItemDataArray[7] = dsFilterItemData.CANUniqueID.ToString();

            // Controller Name
            strFilterItemDataArray[8] = dsFilterItemData.ControllerName;

            return strFilterItemDataArray;
        }

        #endregion
    }
    #endregion
}
