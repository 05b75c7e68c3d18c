/*
 * Declares the dialog kinds used in platform queries and the COM-visible document interface of the
 * bus manager. Its members take in the wrapper and its supporting services, create, open, save and
 * close documents, and list registered platforms for a given dialog kind.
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
using CustomControls;
using CANMMMonitorDAQ_4dNET;
using BusMonitorViewHelper;
using BusManagerDynamicalPart;

namespace BusManagerWrapper
{
    public enum DIALOGTYPE
    {
        ESDFDialog,
        EBusManagerDialog,
        ConfigurePlatform,
        // The new-document dialog opened with ESDFDialog asks for an SDF file.
        CREATE_NEW_CAN_CONFIGURATION = ESDFDialog,
    }
    #region Interface
    // Interface to be given to user of Bus Manager
    [Guid("795DD3F5-C25D-4235-9884-86B51F3C7BF4")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBusManagerDocWrapper
    {
        bool SetBusManagerWrapper(IBusManagerWrapper BusManagerWrapper,
                        IErrorModuleSupporter AErrorModuleSupporter,
                        ICANMMMonitorDAQ_4dNET a_ICANMMMonitorDAQ_4dNET,
                        IBusMonitorViewHelper a_IBusMonitorViewHelper,
                        ICanReplay a_ICanReplay,
                        IDynamicCanMessage a_IDynamicCanMessage);
        bool OnSaveDocument();
        bool OnSaveDocumentAs();
        bool OnCloseDocument();
        string[] GetRegisteredPlatforms(string[] arrConfiguredPlatforms, DIALOGTYPE enumDialogType);
        bool OnNewDocument(int ApplCount, string[] arrSDFFiles, string[] arrSDFPlatforms, int[] arrRunningState, int iMode);
        bool OnOpenDocument(int ApplCount, string[] arrSDFFiles, string[] arrSDFPlatforms, int[] arrRunningState, int iMode);

        void Dispose();
    }
    #endregion
}
