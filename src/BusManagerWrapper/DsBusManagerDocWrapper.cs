/*
 * Routes a host's document commands (new, open, save, save as, close) to an IBusManagerWrapper,
 * adding a file dialog and a save prompt where needed. SetBusManagerWrapper must run first,
 * because every other method uses the wrapper and the error supporter it stores. New, open and
 * close first ask ConfirmSaveDocument, which can stop them before anything is closed. These
 * commands report success by asking the wrapper whether a bus manager exists afterwards, not by
 * the dialog result. Dispose releases the wrapper and clears the field.
 */
using System;
using System.Windows.Forms;
using dSPACE.CANMMGUI.DSElements;
using dSPACE.CANMMGUI.DSDocumentManager;
using dSPACE.CANMMGUI;

using ErrorModuleSupporter;

namespace BusManagerWrapper
{
    public class DsBusManagerDocWrapper : IBusManagerDocWrapper, IDisposable
    {
        IBusManagerWrapper m_BusManagerWrapper = null;
        ErrorModuleSupporter.IErrorModuleSupporter m_ErrorModuleSupporter = null;

        #region Interface Implementation
        /// <summary>
        /// Only a call made while no wrapper is held stores and configures the arguments; later
        /// calls leave the held wrapper, error supporter and settings as they are, ignore their
        /// arguments and return true.
        /// </summary>
        public bool SetBusManagerWrapper(IBusManagerWrapper BusManagerWrapper,
                                         ErrorModuleSupporter.IErrorModuleSupporter AErrorModuleSupporter,
                                         CANMMMonitorDAQ_4dNET.ICANMMMonitorDAQ_4dNET a_CANMMMonitorDAQ,
                                         BusMonitorViewHelper.IBusMonitorViewHelper a_BusMonitorViewHelper,
                                         BusManagerDynamicalPart.ICanReplay a_ICanReplay,
                                         BusManagerDynamicalPart.IDynamicCanMessage a_IDynamicCanMessage)
        {
            if (m_BusManagerWrapper == null)
            {

                m_BusManagerWrapper = BusManagerWrapper;
                m_ErrorModuleSupporter = AErrorModuleSupporter;
                // The error supporter goes by ref, so the wrapper is able to replace the
                // m_ErrorModuleSupporter field through this call.
                m_BusManagerWrapper.SetErrorModuleSupporter(ref m_ErrorModuleSupporter);
                m_BusManagerWrapper.SetCANNavigatorSettings(ref a_CANMMMonitorDAQ, ref a_BusMonitorViewHelper);
                m_BusManagerWrapper.CANReplay = a_ICanReplay;
                m_BusManagerWrapper.DynamicCANMessages = a_IDynamicCanMessage;
                // Add debug trace listener
                DsUtils.IntializeTraceListner();

            }

            return (null != m_BusManagerWrapper);
        }

        public bool GetRTIDocuments(string strSDFDocPath, out string[] arrRTIDocPaths, out string[] arrConfiguredPlatforms)
        {
            // Passes the request straight through; the out arrays are whatever the wrapper fills
            // in.
            bool bResult = m_BusManagerWrapper.GetRTIDocuments(strSDFDocPath, out arrRTIDocPaths, out arrConfiguredPlatforms);
            return bResult;

        }

        /// <summary>
        /// Sequence: confirm save, pick an SDF file, close the current document, look up the RTI
        /// documents for that SDF, remember the SDF path, create an esdf document manager, then set
        /// the board and app status and load the tree. A cancel at the prompt or dialog leaves the
        /// old document in place, so the return value can still be true.
        /// </summary>
        public bool OnNewDocument(int ApplCount, string[] arrSDFFiles, string[] arrSDFPlatforms, int[] arrRunningState, int iMode)
        {
            bool bResult = false;
            if (ConfirmSaveDocument())
            {
                DsSDFFileDialog dsNewFileDialog = new DsSDFFileDialog(DIALOGTYPE.ESDFDialog, this,
                                                                      m_ErrorModuleSupporter);

                DialogResult DialogResult;
                DialogResult = dsNewFileDialog.ShowDialog();
                if (DialogResult.OK == DialogResult)
                {
                    // The current document is closed before the RTI lookup, so if the lookup or
                    // CreateDocumentManager fails, no document is left open and the method returns
                    // whatever BusManagerExists then reports.
                    m_BusManagerWrapper.CloseDocument();

                    string[] arrRTIPaths;
                    string[] arrPlatformNames = null;
                    if (m_BusManagerWrapper.GetRTIDocuments(dsNewFileDialog.PathName, out arrRTIPaths, out arrPlatformNames))
                    {
                        //Store selected SDF document path for further calls like addressing in etc.
                        m_BusManagerWrapper.SetSourceSDF(dsNewFileDialog.PathName);

                        bResult = m_BusManagerWrapper.CreateDocumentManager(
                            DSCANMMDocumentManager.EDOCUMENTTYPE.esdf, arrRTIPaths);
                    }
                    if (bResult)
                    {
                        m_BusManagerWrapper.SetCurrentBoard(dsNewFileDialog.SelectedPlatform);
                        m_BusManagerWrapper.SetCurrentAppBoardStatus(ApplCount, arrSDFFiles, arrSDFPlatforms, arrRunningState);
                        // The true argument is what sets this path apart from OnOpenDocument,
                        // which loads the tree with false.
                        m_BusManagerWrapper.LoadTree(dsNewFileDialog.PathName,true,iMode);
                    }
                }

            }
            return m_BusManagerWrapper.BusManagerExists();
        }

        /// <summary>
        /// Same steps as OnOpenDocument's counterpart for new files, but it loads an existing CANMM
        /// document directly, with no RTI lookup and no source SDF stored.
        /// </summary>
        public bool OnOpenDocument(int ApplCount, string[] arrSDFFiles, string[] arrSDFPlatforms, int[] arrRunningState, int iMode)
        {
            if (ConfirmSaveDocument())
            {
                DsSDFFileDialog dsOpenDocumentDialog = new DsSDFFileDialog(DIALOGTYPE.EBusManagerDialog, this,
                                                                           m_ErrorModuleSupporter);

                DialogResult DialogResult;
                DialogResult = dsOpenDocumentDialog.ShowDialog();
                if (DialogResult.OK == DialogResult)
                {
                    // As in OnNewDocument, the old document is closed before the load, so a failed
                    // LoadCANMMDocument leaves nothing open.
                    m_BusManagerWrapper.CloseDocument();
                    //call below function to open existing CANMM document;
                    if (m_BusManagerWrapper.LoadCANMMDocument(dsOpenDocumentDialog.PathName))
                    {
                        m_BusManagerWrapper.SetCurrentBoard(dsOpenDocumentDialog.SelectedPlatform);
                        //Updates Application's board running state and created file list
                        m_BusManagerWrapper.SetCurrentAppBoardStatus(ApplCount, arrSDFFiles, arrSDFPlatforms,
                                                                     arrRunningState);

                        m_BusManagerWrapper.LoadTree(dsOpenDocumentDialog.PathName,false,iMode);
                    }
                }

            }

            return m_BusManagerWrapper.BusManagerExists();
        }

        public string[] GetConfiguredPlatforms()
        {
            return m_BusManagerWrapper.GetConfiguredPlatforms();
        }

        public string[] GetRegisteredPlatforms(string[] arrConfiguredPlatforms, DIALOGTYPE enumDialogType)
        {
            return m_BusManagerWrapper.GetRegisteredPlatforms(arrConfiguredPlatforms, enumDialogType);
        }

        /// <summary>
        /// Returns false when the user chose Cancel, or chose Yes and the save failed. No
        /// returns true, so the caller goes on and the changes are dropped.
        /// </summary>
        private bool ConfirmSaveDocument()
        {
            // Starts as true so that an unmodified document goes ahead with no prompt.
            bool bResult = true;
            //In case document modified show the save document confirmation dialog
            if (m_BusManagerWrapper.GetModified())
            {
                Int64 ErrorHandle;
                // Preset to Cancel, so if DisplayLastError leaves the selection unchanged, the
                // caller is stopped.
                DSERRBMW_UserEnum enumSelection = DSERRBMW_UserEnum.DSERRBMW_UE_Cancel;

                ErrorHandle = 0;
                // The handle starts at 0 and is filled by CreateWarning through ref, then passed
                // on so DisplayLastError shows that warning.
                m_ErrorModuleSupporter.CreateWarning((long)DSErrorConstants.IDS_SAVEDOCUMENT_CONFIRM,
                                                     null, null, DSERRBMW_DialogEnum.DSERRBMW_DE_YesNoCancel, ref ErrorHandle);
                m_ErrorModuleSupporter.DisplayLastError(ErrorHandle,true, ref enumSelection);

                if (DSERRBMW_UserEnum.DSERRBMW_UE_Yes == enumSelection)
                {
                    bResult = m_BusManagerWrapper.SaveDocument();
                }
                else if (DSERRBMW_UserEnum.DSERRBMW_UE_Cancel == enumSelection)
                {
                    bResult = false;
                }
            }
            return bResult;
        }

        /// <summary>
        /// Returns true whatever SaveDocument reports.
        /// </summary>
        public bool OnSaveDocument()
        {
            m_BusManagerWrapper.SaveDocument();
            return true;
        }

        public bool OnSaveDocumentAs()
        {
            // Returns true whatever SaveDocumentAs does.
            m_BusManagerWrapper.SaveDocumentAs(true);
            return true;
        }

        /// <summary>
        /// Returns true only when no bus manager remains afterwards; if the user cancels the
        /// prompt, the document stays open and the result is false.
        /// </summary>
        public bool OnCloseDocument()
        {
            if (ConfirmSaveDocument())
            {
                m_BusManagerWrapper.CloseDocument();
            }
            return (!m_BusManagerWrapper.BusManagerExists());
        }
        #endregion

        #region Dispose
        ~DsBusManagerDocWrapper()
        {
        }

        public void Dispose()
        {
            // The null check plus clearing the field makes a second Dispose call skip the wrapper.
            if (m_BusManagerWrapper != null)
            {
                m_BusManagerWrapper.Dispose();
                m_BusManagerWrapper = null;
            }

            GC.Collect();
        }
        #endregion
    }
}
