/*
 * Manages the CAN configuration document: it creates or reloads the document manager, queries
 * platforms, saves the document and tears all state down on close. It also rebuilds the filter and
 * message tree nodes. The document manager instance is shared with m_BusMonitorHelper, so every
 * place that creates, disposes or clears it also updates the helper's reference. The save paths
 * first push the current view, layout, unfiltered-window, filter and replay settings into the
 * document manager, and only then write the file. CloseDocument disposes the manager and clears
 * the trees, dictionaries and helper state, so later calls other than CreateDocumentManager expect
 * a new document to be created first.
 */
using System;
using System.Collections.Generic;
 
using System.Windows.Forms;
using DSDocumentManager;
using StaticTextLib;
using CheckButtonLib;
using MultiStateLEDLib;
using InstAutoAssembly;
using ComponentAssembly;
using SwampAssembly;
using BusManagerDynamicalPart;
using dSPACE.CanCodingLib;
using DBCHandlerServerAssembly;
using System.Collections;
using Microsoft.ApplicationBlocks.UIProcess;
using DSParAccessAssembly;
using dSPACE.CANMMGUI.DSDocumentManager;
using ErrorModuleSupporter;





namespace BusManagerWrapper
{
    public partial class DsBusManagerWrapper : IBusManagerWrapper, IDisposable, ICanReplayStatus, BusManagerDynamicalPart.IDynamicCanMessage
    {
     
        /******************** Open Document ***********************/

        public bool CreateDocumentManager(dSPACE.CANMMGUI.DSDocumentManager.DSCANMMDocumentManager.EDOCUMENTTYPE a_docType,
                                                              string[] arrDocumentPaths)
        {
            // The first call creates the manager and the document. Later calls reuse the existing
            // manager and load into it. Both paths pass the current SDF path.
            bool bflag = false;
            if (null == m_DocumentManager)
            {
                m_DocumentManager = new dSPACE.CANMMGUI.DSDocumentManager.DSCANMMDocumentManager();
                // The bus monitor helper gets the same instance, so both objects work on one
                // document.
                m_BusMonitorHelper.m_DocumentManager = m_DocumentManager;
                bflag = m_DocumentManager.CreateDocument(a_docType, arrDocumentPaths, m_strSDFFilePath);

                // The info entry is logged only when a new manager was created successfully. The
                // reload path logs nothing.
                if (bflag == true)
                {
                    long lErrorID = 0;
                    m_ErrorModuleSupporter.CreateLog(
                                    DSErrorConstants.IDS_DOCMGRINST_INFO,
                                    null,
                                    null,
                                    global::ErrorModuleSupporter.DSERRBMW_DialogEnum.STDDIALOG,
                                    ref lErrorID);
                }
            }
            else
            {
                // A reload keeps the existing manager object, so the helper's reference set at
                // creation stays valid.
                bflag = m_DocumentManager.LoadDocument(a_docType, arrDocumentPaths, m_strSDFFilePath);
            }
            return bflag;
        }
        /// <summary>
        /// Always returns a one-element array holding the document's assigned platform. It reads
        /// m_DocumentManager directly, so it throws a NullReferenceException when no document
        /// manager exists.
        /// </summary>
        public string[] GetConfiguredPlatforms()
        {
            List<string> listPlatformName = new List<string>();
            listPlatformName.Add(m_DocumentManager.AssignedPlatform);
          
            return listPlatformName.ToArray();
        }

        /// <summary>
        /// Init runs before either query. Every exception in the block is caught, logged as a
        /// registered-platform error, and turned into a null return.
        /// </summary>
        public string[] GetRegisteredPlatforms(string[] arrConfiguredPlatforms, DIALOGTYPE enumDialogType)
        {
            DSParAccessAssembly.DSPlatformHelper platformHelper = new DSParAccessAssembly.DSPlatformHelperClass();
            object varRegisteredPlatforms;
            string[] arrRegisteredPlatforms = null;
            try
            {
                platformHelper.Init();
                // Both branches end in the same registry query. The non-configure branch first
                // requires at least one configured platform.
                if (enumDialogType == DIALOGTYPE.ConfigurePlatform)
                {
                    platformHelper.GetRegisteredProcessorPlatforms(out varRegisteredPlatforms);
                }
                else
                {
                    // A null arrConfiguredPlatforms throws here, so it takes the catch path, not
                    // the configured-platform error below.
                    int arrConfigPlatformLength = arrConfiguredPlatforms.GetLength(0);
                    string strConfiguredPlatform;
                    if (arrConfigPlatformLength > 0)
                    {
                        strConfiguredPlatform = arrConfiguredPlatforms[0];
                    }
                    else
                    {
                        long lErrorID = 0;
                        m_ErrorModuleSupporter.CreateLog
                        (
                            DSErrorConstants.IDS_CONFIGPLATFORM_ERROR,
                            null,
                            null,
                            global::ErrorModuleSupporter.DSERRBMW_DialogEnum.STDDIALOG,
                            ref lErrorID
                        );
                        // Returns null before the helper is queried, so callers must handle null
                        // as well as an array.
                        return null;
                    }
                    platformHelper.GetRegisteredProcessorPlatforms(out varRegisteredPlatforms);
                }
                
                    
                // The out value arrives as an object. If it is not a string array the cast throws
                // and the method returns null through the catch.
                arrRegisteredPlatforms = (string[])varRegisteredPlatforms;
            }
            catch (Exception ea)
            {
                 long lErrorID = 0;
                 m_ErrorModuleSupporter.CreateLog
                 (
                     DSErrorConstants.IDS_REGPLATFORM_ERROR,
                     null,
                     null,
                     global::ErrorModuleSupporter.DSERRBMW_DialogEnum.STDDIALOG,
                     ref lErrorID
                 );

                 return null;
            }

            return arrRegisteredPlatforms;
        }

        protected void SetFileRelativePath(string strFileName)
        {
            // The path of the source SDF is split into directory and file name below, so it is
            // stored relative to the saved document.
            string strsdfname = GetSourceSDF();
            // The text is split after the last directory separator: "C:\a\b.sdf" gives directory
            // "C:\a\" and file "b.sdf". With no separator, LastIndexOf returns -1, so the directory
            // is empty and the whole string is the file name.
            int strindex = strsdfname.LastIndexOf(System.IO.Path.DirectorySeparatorChar);

            // file name
            string strsdf = strsdfname.Substring(strindex+1);
            // directory path
            strsdfname = strsdfname.Substring(0, strindex+1);


            // document path
            strindex = strFileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            // Keeps the saved document's directory with its trailing separator: "D:\cfg\x.xml"
            // gives "D:\cfg\".
            string strdoc = strFileName.Substring(0, strindex+1);


            // EvaluateRelativePath receives the document directory first and the SDF directory
            // second, both ending in a separator when one was present.
            string strRelativePath = EvaluateRelativePath(strdoc,strsdfname);
            // A separator is added only when the relative path does not already end in one, so the
            // result never has a doubled separator. An empty relative path makes this index throw.
            if (strRelativePath[strRelativePath.Length - 1] != System.IO.Path.DirectorySeparatorChar)
            {
                strsdf = System.IO.Path.DirectorySeparatorChar+strsdf;
            } 
            // Example: relative path "..\sdf" and file "b.sdf" give "..\sdf\b.sdf". A relative
            // path of "..\sdf\" gives the same result with no added separator.
            strRelativePath = strRelativePath +  strsdf;
            // The relative path is stored on the manager before the caller writes the file, so it
            // is saved with the document.
            m_DocumentManager.SourceFileRelativePath = strRelativePath;
            
        }

        /// <summary>
        /// Returns true only when the user confirms the dialog and the write succeeds. A cancel, a
        /// missing manager or an exception returns false.
        /// </summary>
        public bool SaveDocumentAs(bool bSaveAs)
        {

            bool ret = false;
            try
            {
                if (m_DocumentManager != null)
                {

                    // The settings are copied into the document manager before the dialog opens. A
                    // cancelled dialog therefore leaves them updated in memory, but m_bModified is
                    // left as it was.
                    SaveVFSettings();
                    SaveOpenLayoutSettings();
                    SaveOpenUnfilteredBMWs();
                    SaveOpenGlobalUnfilteredBMWs();
                    SaveFilterList();
                    SaveCANReplaySettings();
                   
                    FileDialog dlg = new SaveFileDialog();

                    // bSaveAs is false when SaveDocument calls in for an unnamed document, so the
                    // dialog is titled "Save". Otherwise the dialog keeps its default title.
                    if(bSaveAs == false)
                    {
                        dlg.Title = "Save";
                    } 
                    
                    // DefaultExt and AddExtension make a name typed without an extension end in
                    // ".xml".
                    dlg.DefaultExt = "xml";
                    dlg.AddExtension = true;
                    dlg.Filter = "CAN Configuration files (*.xml)|*.xml";
                    DialogResult dlgResult = dlg.ShowDialog();

                    if (DialogResult.OK == dlgResult)
                    {
                        // The relative SDF path depends on the chosen file's directory, so it is
                        // computed before the file is written.
                        SetFileRelativePath(dlg.FileName);
                        m_DocumentManager.SaveDocumentAs(dlg.FileName);
                        // Both modified flags are cleared only after SaveDocumentAs returned
                        // without throwing.
                        m_bModified = false;
                        m_BusMonitorHelper.ResetModified();
                        ret = true;
                    }
                }
            }
            catch (System.Exception ef)
            {
                long lErrorID = 0;
                // The log names the current document. A failure before or during the write leaves
                // the modified flags set.
                m_ErrorModuleSupporter.CreateLog
                (DSErrorConstants.IDS_DOCSAVE_ERROR,
                 m_DocumentManager.CANMMDocumentName,
                 null,
                 global::ErrorModuleSupporter.DSERRBMW_DialogEnum.STDDIALOG,
                 ref lErrorID);
                return false;
            }            
        
            return ret;;
        }

        /// <summary>
        /// Writes to the existing document name when there is one, and otherwise falls back to the
        /// Save As dialog. Returns false when there is no manager or when saving throws.
        /// </summary>
        public bool SaveDocument()
        {
            bool ret = false;
            try
            {
                
                if (m_DocumentManager != null)
                {
                   
                    // A document that has never been saved has no name, so the user is asked for
                    // one with the "Save" title.
                    if (m_DocumentManager.CANMMDocumentName == null)
                    {
                        ret = SaveDocumentAs(false);
                    }
                    else
                    {
                       
                        // This path calls the same six settings methods as SaveDocumentAs, with
                        // SaveFilterList before SaveOpenGlobalUnfilteredBMWs.
                        SaveVFSettings();
                        SaveOpenLayoutSettings();
                        SaveOpenUnfilteredBMWs();
                        SaveFilterList();
                        SaveOpenGlobalUnfilteredBMWs();
                        SaveCANReplaySettings();
                        m_DocumentManager.SaveDocument(m_DocumentManager.CANMMDocumentName);
                        ret = true;
                        // ret is always true here. Reaching this line means SaveDocument did not
                        // throw, so the flags are reset only after a completed write.
                        if (ret == true)
                        {
                            m_bModified = false;
                            m_BusMonitorHelper.ResetModified();
                        }
                }
                }
            }
            catch (System.Exception ef)
            {
                long lErrorID = 0;
                m_ErrorModuleSupporter.CreateLog
                (DSErrorConstants.IDS_DOCSAVE_ERROR,
                 m_DocumentManager.CANMMDocumentName,
                 null,
                 global::ErrorModuleSupporter.DSERRBMW_DialogEnum.STDDIALOG,
                 ref lErrorID);

                return false;
            }            
                   return ret ;
        }

        /// <summary>
        /// Old open-view entries are cleaned up first, then each layout that is still open is
        /// recorded again. Entries for layouts the layout manager reports as closed are collected
        /// and removed at the end.
        /// </summary>
        private void SaveOpenLayoutSettings()
        {
            m_DocumentManager.CleanupOpenViewDatabases();
                      
            ArrayList removedLayouts = null;
            ArrayList removedGatewayLayouts = null;
            // sGlobalFlag stays an empty string unless the first loop queries IsGlobalOpen. The
            // gateway loop below reuses whatever value it holds.
            string sGlobalFlag = "";
            if ((null != m_listOpenLayouts) && (m_listOpenLayouts.Count > 0))
            {
                // Closed layouts are only gathered here, so any change RemoveLayoutDetails makes
                // to the lists happens after their enumeration ends.
                removedLayouts = new ArrayList();
                foreach (OpenLayoutDetails openLayoutDetails in m_listOpenLayouts)
                {
                    if (true == m_LayoutManager.IsLayoutOpen(openLayoutDetails.strLayoutName))
                    {
                        // A layout with no message ID, no message name and no view type is
                        // recorded with the global flag "YES" and no view settings. Any other
                        // layout gets its message and view data plus the flag read back from the
                        // document.
                        if ((null == openLayoutDetails.strMsgID) &&
                            (null == openLayoutDetails.strMsgName) &&
                            (null == openLayoutDetails.strOpenViewType))
                        {
                            m_DocumentManager.SetOpenViewDetails(openLayoutDetails.strControllerName,
                                                                                                    openLayoutDetails.strMainBlockName,
                                                                                                    "YES",
                                                                                                    null);
                        }
                        else
                        {
                            dSPACE.CANMMGUI.DSElements.DSOpenViewSettings sOpenViewSettings = new
                             dSPACE.CANMMGUI.DSElements.DSOpenViewSettings();
                            sOpenViewSettings.m_sMessageID = openLayoutDetails.strMsgID;
                            sOpenViewSettings.m_sMessageName = openLayoutDetails.strMsgName;
                            sOpenViewSettings.m_sViewType = openLayoutDetails.strOpenViewType;
                            // The global flag is read from the document for this controller and
                            // block and written back unchanged with the new view settings.
                            m_DocumentManager.IsGlobalOpen(openLayoutDetails.strControllerName,
                                                                                            openLayoutDetails.strMainBlockName, 
                                                                                            out  sGlobalFlag);
                            m_DocumentManager.SetOpenViewDetails(openLayoutDetails.strControllerName,
                                                                                                    openLayoutDetails.strMainBlockName,
                                                                                                    sGlobalFlag,
                                                                                                    sOpenViewSettings);
                        }
                    }
                    else
                    {
                        removedLayouts.Add(openLayoutDetails.strLayoutName);
                    }
                }
            }

            if ((null != m_listOpenGatewayBlockLayouts) && (m_listOpenGatewayBlockLayouts.Count > 0))
            {
                removedGatewayLayouts = new ArrayList();
                dSPACE.CANMMGUI.DSElements.DSOpenViewSettings openViewSettings;
                foreach (OpenGateWayBlockLayoutDetails GatewayBlockLayoutDetails in m_listOpenGatewayBlockLayouts)
                {
                    // Each gateway layout is recorded with a fresh, unfilled settings object. Its
                    // layout name is passed as both the first and second argument.
                    openViewSettings = new dSPACE.CANMMGUI.DSElements.DSOpenViewSettings();
                    if (true == m_LayoutManager.IsLayoutOpen(GatewayBlockLayoutDetails.strLayoutName))
                    {
                          m_DocumentManager.SetOpenViewDetails(GatewayBlockLayoutDetails.strLayoutName,
                                                                                                    GatewayBlockLayoutDetails.strLayoutName,
                                                                                                    sGlobalFlag,
                                                                                                   openViewSettings);
                    }
                    else
                    {
                        // The whole details object is kept because the removal below needs both
                        // its layout name and its version number.
                        removedGatewayLayouts.Add(GatewayBlockLayoutDetails);
                    }
                }
            }

            // Removal runs only after both loops, and only when at least one layout was found
            // closed.
            if ((null != removedLayouts) && (removedLayouts.Count > 0))
            {
                foreach (string strLayoutName in removedLayouts)
                {
                    RemoveLayoutDetails(strLayoutName);
                }
            }
            if ((null != removedGatewayLayouts) && (removedGatewayLayouts.Count > 0))
            {
                foreach (OpenGateWayBlockLayoutDetails openLayoutDetails in removedGatewayLayouts)
                {
                    RemoveGatewayBlockLayoutDetails(openLayoutDetails.strLayoutName, openLayoutDetails.sVersionNumber);
                }
            }
        }

        
        public void CloseDocument()
        {
            // The timer is stopped and released first, so it cannot fire while the document and
            // helpers are torn down below.
            if (m_TimerActiveDatabase != null)
            {
                m_TimerActiveDatabase.Enabled = false;
                m_TimerActiveDatabase.Close();
                m_TimerActiveDatabase = null;
            }
           
            // Layouts are closed while m_LayoutManager is still set. It is cleared a few lines
            // later, and the lists are dropped so a later save sees none of them.
            if ((null != m_listOpenLayouts) && (m_listOpenLayouts.Count > 0) && (null != m_LayoutManager))
            {
                foreach (OpenLayoutDetails openLayoutDetails in m_listOpenLayouts )
                {
                    m_LayoutManager.Close_Layout(openLayoutDetails.strLayoutName);

                }

                m_listOpenLayouts = null;
            }

            if ((null != m_listOpenGatewayBlockLayouts) && (m_listOpenGatewayBlockLayouts.Count > 0) && (null != m_LayoutManager))
            {
                foreach (OpenGateWayBlockLayoutDetails openLayoutDetails in m_listOpenGatewayBlockLayouts)
                {
                     m_LayoutManager.Close_Layout(openLayoutDetails.strLayoutName);
                }

                m_listOpenGatewayBlockLayouts = null;
            }

            if (m_ParameterEditor != null)
            {
                m_ParameterEditor = null;
                m_BusMonitorHelper.m_ParameterEditor = null;
            }
            if (m_LayoutManager != null)
            { 
                m_LayoutManager = null;
            }

            
            // The close entry is logged before Dispose, while the document name can still be read.
            if (null != m_DocumentManager)
            {
                long lStatus = 0;
               
                m_ErrorModuleSupporter.CreateLog
                            (DSErrorConstants.IDS_CANDOCCLOSED_INFO,
                             m_DocumentManager.CANMMDocumentName,
                             null,
                             global::ErrorModuleSupporter.DSERRBMW_DialogEnum.STDDIALOG,
                             ref lStatus);
                m_DocumentManager.Dispose();
                m_DocumentManager = null;
                // The helper's copy of the reference is cleared as well, so it does not keep the
                // disposed manager.
                m_BusMonitorHelper.m_DocumentManager = null;

            }
            // The resets from here on run even when no document was loaded, so each collection
            // they use must already exist.
            m_MissingConfigFiles.Clear();

            m_BusMonitorHelper.OnCloseAllBMWs();
            m_BusMonitorHelper.Reset();

            m_strSDFFilePath = null;
            m_bModified = false;
            m_BusMonitorHelper.ResetModified();
            
            m_bIsBusManagerLoaded = false;
              
            // The tree is emptied along with every dictionary that maps controllers to its nodes,
            // so no entry points at a removed node.
            m_TreeControl.Nodes.Clear();
            m_dictControllerNodes.Clear();
            m_dictControllerVslistFilterNodes.Clear();
            m_dictControllerVsdictDBNodeVslistMsgNodes.Clear();
            m_dictControllerNameVsEMessageDirection.Clear();
            
            // All three message-direction buttons are unchecked, so no view filter appears
            // selected for the next document.
            toolStripVFShowAllMessages.Checked = false;  
            toolStripVFShowOnlyRXMessages.Checked = false;
            toolStripVFShowOnlyTXMessages.Checked = false;
           

            // Filter settings are removed before the controllers, and monitoring threads are
            // removed after them.
            m_BusMonitorHelper.m_FilterSettingsDataHandler.RemoveAllFilterSettings();
            m_BusMonitorHelper.RemoveAllControllers();
            
            m_dictControllerNameVsDBNameList.Clear();
            
            m_BusMonitorHelper.RemoveAllMonitoringThreads();
            
            m_BusMonitorHelper.m_dictConttrollerVsdictNodeVsdictMsgID.Clear(); ;
            m_CANReplaySettingsHandler.RemoveAllCANReplaySettings();
            m_dictControllerVsdictDBCNameMessageVsRawOutputPath.Clear();
            // A full garbage collection is forced once the document and its node and settings
            // collections have been released.
            GC.Collect();
            

        }
       

        /// <summary>
        /// Each call discards the previous status object and fills a new one from the given arrays.
        /// The method always returns true.
        /// </summary>
        public bool SetCurrentAppBoardStatus(  int ApplCount, 
                                               string[] arrSDFFiles, 
                                               string[] arrSDFPlatforms,
                                               int[] arrRunningState )
        {
            if (m_AppBoardStatus !=null)
            {
                m_AppBoardStatus = null;
            }
            m_AppBoardStatus = new ApplicationBoardStatus();
            m_AppBoardStatus.Add( ApplCount, 
                                  arrSDFFiles, 
                                  arrSDFPlatforms,
                                  arrRunningState );
            return true;
        }

        

        /// <summary>
        /// Builds one tree node per saved filter of the controller and keeps the nodes in a
        /// per-controller list. It then passes the raw settings on through
        /// SetFilterSettingDataArray.
        /// </summary>
        private void LoadSavedFilterSettings(string a_sControllerName)
        {
            dSPACE.CANMMGUI.DSElements.DSBusMonitorFilterSetting[] arrFilterSettings = m_DocumentManager.GetBusMonitorFilterSettings(true, a_sControllerName);
            List<TreeNode> listControllerFilterNodes = null;
            // The controller's node list is created on first use and reused afterwards, so
            // repeated loads append to the same list.
            if(false == m_dictControllerVslistFilterNodes.ContainsKey(a_sControllerName))
            {
                listControllerFilterNodes = new List<TreeNode>();
                m_dictControllerVslistFilterNodes.Add(a_sControllerName, listControllerFilterNodes);
            }
            else
            {
                listControllerFilterNodes = m_dictControllerVslistFilterNodes[a_sControllerName];
            }
            if (null != arrFilterSettings)
            {
                int count = 0;

                foreach (dSPACE.CANMMGUI.DSElements.DSBusMonitorFilterSetting sBusMonitorFilterSetting in arrFilterSettings)
                {
                    if (null != sBusMonitorFilterSetting)
                    {
                        TreeNode Filter1 = new TreeNode(sBusMonitorFilterSetting.m_FilterName);
                        listControllerFilterNodes.Add(Filter1);
                        // The node's Name holds the filter ID and its text holds the filter name.
                        Filter1.Name = sBusMonitorFilterSetting.m_FilterID;
                        Filter1.ContextMenuStrip = m_mnuFilterSettings;
                        // The exact string "True" selects image index 38. Any other value,
                        // including "true" or null, selects 37.
                        if (sBusMonitorFilterSetting.m_FilterActive == "True")
                            Filter1.ImageIndex = Filter1.SelectedImageIndex = 38;
                        else
                            Filter1.ImageIndex = Filter1.SelectedImageIndex = 37;
                        // The node is always added to the list, but it is inserted into the tree
                        // only when the setting's m_ControllerID is a key of
                        // m_dictControllerNodes.
                        if (m_dictControllerNodes.ContainsKey(sBusMonitorFilterSetting.m_ControllerID))
                        {
                            // Nodes are inserted at increasing positions, so filters keep their
                            // saved order ahead of existing children: the first at 0, the second
                            // at 1.
                            m_dictControllerNodes[a_sControllerName].Nodes.Insert(count, Filter1);
                            count++;
                        }
                    }
                }
            }

            // The data array is stored only when it is non-empty and its first entry is non-null.
            // Null entries after the first are still passed on.
            if ((null != arrFilterSettings) && (arrFilterSettings.Length > 0))
            {
                if (null != arrFilterSettings[0])
                {
                    SetFilterSettingDataArray(a_sControllerName, arrFilterSettings);
                }

            }

        }
        /// <summary>
        /// Global filter settings use the same loading path, keyed by the given root node
        /// controller name.
        /// </summary>
        public void LoadSavedGlobalFilterSettings(string RootNodeController)
        {
            LoadSavedFilterSettings(RootNodeController);
        }

        /// <summary>
        /// Rebuilds the message nodes of every controller that has database nodes registered.
        /// </summary>
        private void UpdateTreeNodes()
        {
            foreach (KeyValuePair<string, Dictionary<TreeNode, List<TreeNode>>> kvVsdictDBNodeVslistMsgNodes in m_dictControllerVsdictDBNodeVslistMsgNodes)
            {
                UpdateTreeNodes(kvVsdictDBNodeVslistMsgNodes.Key);
            }
        }

        /// <summary>
        /// Each database node's children are cleared and refilled from its stored message list.
        /// Because the full list stays in the dictionary, changing the direction filter can show
        /// hidden messages again.
        /// </summary>
        private void UpdateTreeNodes(string a_sControllerName)
        {
            Dictionary<TreeNode, List<TreeNode>> dictControllerVsdictDBNodeVslistMsgNodes = null;
            if (m_dictControllerVsdictDBNodeVslistMsgNodes.ContainsKey(a_sControllerName))
            {
                dictControllerVsdictDBNodeVslistMsgNodes = m_dictControllerVsdictDBNodeVslistMsgNodes[a_sControllerName];
                foreach (KeyValuePair<TreeNode, List<TreeNode>> kvNodeVslistMsgNodes in dictControllerVsdictDBNodeVslistMsgNodes)
                {
                    kvNodeVslistMsgNodes.Key.Nodes.Clear();
                    // With no direction stored for the controller, all messages are shown.
                    if (true == m_dictControllerNameVsEMessageDirection.ContainsKey(a_sControllerName))
                    {
                        foreach (TreeNode MsgNode in kvNodeVslistMsgNodes.Value)
                        {
                            // Every message node's Tag must hold a tagMSG, or this cast throws an
                            // InvalidCastException.
                            tagMSG currMSGProp = (tagMSG)MsgNode.Tag;
                            // The stored direction is compared to m_nMsgDirection as an int. If
                            // they differ, the node is still shown when the stored direction is
                            // EAllMessages.
                            if ((((int)m_dictControllerNameVsEMessageDirection[a_sControllerName] == currMSGProp.m_nMsgDirection)))
                            {
                                // The Contains check keeps a message node that appears twice in
                                // the stored list from being added twice.
                                if (false == kvNodeVslistMsgNodes.Key.Nodes.Contains(MsgNode))
                                {
                                    kvNodeVslistMsgNodes.Key.Nodes.Add(MsgNode);
                                }
                            }
                            else if (m_dictControllerNameVsEMessageDirection[a_sControllerName] == EMessageDirection.EAllMessages)
                            {
                                if (false == kvNodeVslistMsgNodes.Key.Nodes.Contains(MsgNode))
                                {
                                    kvNodeVslistMsgNodes.Key.Nodes.Add(MsgNode);
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (TreeNode MsgNode in kvNodeVslistMsgNodes.Value)
                        {
                            if (false == kvNodeVslistMsgNodes.Key.Nodes.Contains(MsgNode))
                            {
                                kvNodeVslistMsgNodes.Key.Nodes.Add(MsgNode);
                            }
                        }
                    }
                    // Each database node is expanded after its rebuild, so the refreshed messages
                    // are visible at once.
                    kvNodeVslistMsgNodes.Key.Expand();
                }
            }
        }
    }
}
