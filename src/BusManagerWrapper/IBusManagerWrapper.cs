/*
 * Declares the main COM dual interface of the bus manager. It covers window creation and sizing,
 * loading, saving and closing documents, SDF file and board state, experiment ownership, platform
 * lookup, and bus monitoring from preparation through DAQ data fetch to stop. It also has settable
 * properties for the CAN replay and dynamic message objects. The same Guid and member-order
 * stability rule applies as for the document interface.
 */
using System;
using ErrorModuleSupporter;
using ESDBusManager;
using ESDBusMonitor;
using System.Runtime.InteropServices;
using SwampAssembly;
using torneTec.CANMMErrorHandler;
using dSPACE.CANMMGUI.DSDocumentManager;
using MessageBox = System.Windows.Forms.MessageBox;
using System.Windows.Forms;
using CANMMMonitorDAQ_4dNET;
using BusMonitorViewHelper;
using BusManagerDynamicalPart;

namespace BusManagerWrapper
{
    #region Interface
    // Interface to be given to user of Bus Manager
    [Guid("EDB1F5AE-4140-43ca-AF21-1325EF8AC7BE")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBusManagerWrapper
    {
        bool Create(_Application theApplication, Object ctrlParent);
        void SetContentSize(int cx, int cy);
        bool SetWindowPos(int x, int y, int cx, int cy);
        bool LoadCANMMDocument(string strDocumentPath);
        string GetCurrentSDFFilePath();
        bool SaveDocument();
        bool SaveDocumentAs(bool bSaveAs);
        void CloseDocument();
        /// <summary>
        /// Taking the interface by ref lets the implementation replace the caller's reference, not
        /// just use it.
        /// </summary>
        void SetErrorModuleSupporter(ref IErrorModuleSupporter AErrorModuleSupporter);
        bool LoadTree(string a_SDFFileName, bool bIsNewDocument, int iMode);
        bool CreateDocumentManager(DSCANMMDocumentManager.EDOCUMENTTYPE a_docType, string[] arrDocumentPaths);
        string[] GetConfiguredPlatforms();
        int SetCurrentBoard(string a_sBoardName);
        string GetCurrentBoard();
        int SetApplicationRunning(bool a_blnAppState);
        int SetSDFFilePresent(bool a_blnSDFFileState);
        bool GetSDFFilePresent();
        int OnSDFFileReloaded(int iMode);
        /// <summary>
        /// Whether the file is a bus manager file comes back through the ref flag, separately from
        /// the int return value.
        /// </summary>
        int CheckWhetherBusManagerFile(string a_sFileName, ref bool a_blnIsBusManagerFile);
        int OnNewBoardAssigned(string a_sBoardName);
        bool BusManagerExists();
        string GetBusManagerDocumentName();
        string GetSourceSDF();
        
        void SetSourceSDF(string a_sSDFFilePath);
        string AlignBusManagerToSDF(ref string[] a_arrRTIDocuments);
        bool  GetModified();
        /// <summary>
        /// An implementation must assign both out values before returning, so callers need not
        /// initialise them.
        /// </summary>
        void GetBusManagerFile(out bool bBusManagerFileExists, out string strFileName);
        bool IsBusManagerFile(string strFileName);

        void LoadBusManager(string strFileName, int iMode);

        int LoadBusManagerFromExperiment(string a_sExpName, string a_sBusManagerFileName, int iMode);
        
        void GetOwningExperiment(ref string a_rExpName);
        void GetOwningOpenStatus(ref bool bStatus);
        void SetOwningExperiment(string strExpName);
        void SetOwningOpenStatus(bool bStatus);
        void RemoveFromExperiment();

        bool GetRTIDocuments(string strSDFDocPath, out string[] arrRTIDocPaths, out string[] arrConfiguredPlatforms);
        string[] GetRegisteredPlatforms(string[] arrConfiguredPlatforms, DIALOGTYPE enumDialogType);

        /// <summary>
        /// This count and the arrays of SDF files, platforms and running states form the same
        /// parameter set that OnNewDocument, OnOpenDocument, LoadBusManagerFromExperiment2 and
        /// OnSDFFileReloaded2 receive.
        /// </summary>
        bool SetCurrentAppBoardStatus(int ApplCount, string[] arrSDFFiles, string[] arrSDFPlatforms, int[] arrRunningState);
        bool OnPreStartCANMonitoring();
        bool OnStartCANMonitoring();
        bool OnPostStartCANMonitoring();


        bool OnPrepareDAQDataFetch();
        bool OnCompleteDAQDataFetch();

        bool OnStopBusMonitoring(EInitiator a_EInitiator);
         
        bool OnReSizeBusMonitorWindow(Object a_hwndParent, int a_iNewHeight, int a_iNewWidth);
        bool OnCloseBusMonitorWindow(Object a_hwndParent);
        void SetCANNavigatorSettings(ref ICANMMMonitorDAQ_4dNET a_ICANMMMonitorDAQ_4dNET,
                                    ref IBusMonitorViewHelper a_IBusMonitorViewHelper);
        /// <summary>
        /// IBusManagerDocWrapper.SetBusManagerWrapper also receives objects of the ICanReplay and
        /// IDynamicCanMessage types exposed by these properties.
        /// </summary>
        ICanReplay CANReplay { get; set; }

        int LoadBusManagerFromExperiment2(string a_sExpName, string a_sBusManagerFileName, int ApplCount,
                                string[] arrSDFFiles, string[] arrSDFPlatforms, int[] arrRunningState, int iMode);

        int OnSDFFileReloaded2(int ApplCount, string[] arrSDFFiles, string[] arrSDFPlatforms, int[] arrRunningState, int iMode);

        IDynamicCanMessage DynamicCANMessages { get; set; }
        /// <summary>
        /// Dispose is declared here because the interface does not derive from IDisposable, so a
        /// using statement on this interface type does not compile.
        /// </summary>
        void Dispose();
    }
    #endregion
}
