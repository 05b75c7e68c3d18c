using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SwampUtilities;

using SwampAssembly;
using CANMMMonitorDAQ_4dNET;
using BusMonitorViewHelper;
using BusManagerDynamicalPart;
using dSPACE.CANMMGUI.DSDocumentManager;
using dSPACE.CANMMGUI.GUIComponents;

using ErrorModuleSupporter;
using Microsoft.Win32;
using System.IO;
using CanCodingLib;
using System.Threading;

namespace BusManagerWrapper
{
	/// <summary>
	/// Elements of this enumeration represent possible element types that
	/// must be displayed as a context menu.
	/// </summary>
	public enum MENU_SELECT
	{
		//top-level items of ControlDesk that demand context menues
		// at least one	element is assigned a specific number, otherwise
		//  the ControlDesk wouldn't assigns numbers to the remaining 
		// context menues correctly.
		CAN_MEMORY_MONITORING = 5199,
		/// <summary>Represents the context menu for the controller element</summary>
		CAN_CONTROLLER,
		/// <summary>Represents the context menu for the RTDB element</summary>
		RUNTIME_DATABASEBLOCK,
		/// <summary>Represents the context menu for the UDDB database element</summary>
		USERDEFINED_DATABASEBLOCK,

		//menu items that are not top-level items of ControlDesk and 
		// thus do not demand own context menues
		Message = USERDEFINED_DATABASEBLOCK + 2,
		Signal
	}

	//<summary>
	//This Wrapper Class loads the Bus Manager GUI
	//</summary>
	public partial class DsBusManagerWrapper : IBusManagerWrapper, IDisposable, ICanReplayStatus, IDynamicCanMessage
	{
		/// <summary>
		/// Interval at which the active database is configured on Hardware.
		/// </summary>
		private const double m_IntervalActiveDatabase = 2000; //in milliseconds
		/// <summary>
		/// Index of the CANMM elements in the m_sTreeImages array.
		/// </summary>
		private const short IMGNDX_CANMM_RTI = 0,
			/// <summary>
			/// Index of the Can controller elements in the m_sTreeImages array.
			/// </summary>
			IMGNDX_CAN_CTRL = 1,
			/// <summary>
			/// Index of the Runtime database elements in the m_sTreeImages array.
			/// </summary>
			IMGNDX_RTDB = 2,
			/// <summary>
			/// Index of the User defined database elements in the m_sTreeImages array.
			/// </summary>
			IMGNDX_UDDB = 4,
			/// <summary>
			/// Index of the Message elements in the m_sTreeImages array.
			/// </summary>
			IMGNDX_MSG = 5,
			/// <summary>
			/// Index of the TXMessage elements in the m_sTreeImages array.
			/// </summary>
			IMGNDX_TXMSG = 10,
			/// <summary>
			/// Index of the Signal elements in the m_sTreeImages array.
			/// </summary>
			IMGNDX_SIGNAL = 36,
			/// <summary>
			/// Index of the Signal elements which are managed by the mode manager
			/// in the m_sTreeImages array.
			/// </summary>
			IMGNDX_SIGNAL_MODEMANAGER = 13,
			/// <summary>
			/// Index of the Signal elements which are mode dependent
			/// in the m_sTreeImages array.
			/// </summary>
			IMGNDX_SIGNAL_MODEDEPENDENT = 24,
			/// <summary>
			/// Index of the monitor filter element
			/// in the m_sTreeImages array.
			/// </summary>
			IMGNDX_MONITOR_FILTER = 37,
			/// <summary>
			/// Index of the active monitor filter element
			/// in the m_sTreeImages array.
			/// </summary>
			IMGNDX_MONITOR_FILTER_ACTIVE = 38,
			/// <summary>
			/// Index of the deactivated UDDB element
			/// in the m_sTreeImages array.
			/// </summary>
			IMGNDX_DEACTIVATED_UDDB = 39,
			/*Filters should be displayed with deactivated symbol in bus manager if Gateway is not enabled
			Indexes 38 18 and 15 are used for symbols of Active Filters without transport Layer(CANopen, NMEA,J1939),
			Filter active symbols with transport Layer support and Filter active symbols with symbols of controller*/
			IMGNDX_OPERATIONAL_GATEWAY = 40;
		private System.Windows.Forms.TreeViewCntrl m_TreeControl;
		private System.Windows.Forms.ImageList m_imglstTree;
		private System.Windows.Forms.ContextMenuStrip m_mnuCANMMRTI;
		private System.Windows.Forms.ContextMenuStrip m_mnuController;
		private System.Windows.Forms.ContextMenuStrip m_mnuRTDB;
		private System.Windows.Forms.ContextMenuStrip m_mnuUDDB;
		private System.Windows.Forms.ContextMenuStrip m_mnuMessage;
		private System.Windows.Forms.ContextMenuStrip m_mnuMultipleMessages;
		private System.Windows.Forms.ContextMenuStrip m_mnuSignal;
		private const short LEVEL_CONTROLLER = 1;
		private const short LEVEL_MESSAGE = 3;
		private System.Windows.Forms.ToolStripMenuItem toolStripVFShowAllMessages;
		private System.Windows.Forms.ToolStripMenuItem toolStripVFShowOnlyTXMessages;
		private System.Windows.Forms.ToolStripMenuItem toolStripVFShowOnlyRXMessages;
		private System.Windows.Forms.ToolStripMenuItem toolStripConfigureBMSettings;
		private System.Windows.Forms.ToolStripMenuItem tsConfigureLayoutNames;

		private System.Timers.Timer m_TimerActiveDatabase;
		private SwampAssembly._Application m_Application;//for logging errors...???
		private DsLayoutManager m_LayoutManager;//to create layout dynamically
		private ApplicationBoardStatus m_AppBoardStatus;
		//take under your wings the parameter editor wrapper for processing through references.
		private DsParameterEditorWrapper m_ParameterEditor;
		public static ErrorModuleSupporter.IErrorModuleSupporter m_ErrorModuleSupporter;
		public static DSCANMMDocumentManager m_DocumentManager;

		//CAN-MemoryMonitoring interfaces and members for connection bus manager to Memory Monitoring
		private ICANMMMonitorDAQ_4dNET m_CANMMMonitorDAQ;
		private IBusMonitorViewHelper m_BusMonitorViewHelper;
		public static DSBusMonitorHelper m_BusMonitorHelper;
		private ContextMenuStrip m_mnuGatewayFilter;
		private ToolStripMenuItem tsGlobalUnfilteredMonitoring;
		private ToolStripMenuItem tsCreateGlobalMonitorFilter;
		private ToolStripMenuItem toolStripGlobalActivateAllFilters;
		private ToolStripMenuItem toolStripGlobalDeactivateAllFilters;
		private ToolStripMenuItem toolStripGlobalDeleteAllFilters;
		private ToolStripMenuItem toolStripFSActivateAllFilters;
		private ToolStripMenuItem toolStripFSDeactivateAllFilters;
		private ToolStripMenuItem toolStripFSDeleteAllFilters;

		private ContextMenuStrip m_mnuGatewayNode;
		private ToolStripMenuItem toolStripBMWOpenUnfilteredCANMonitor;
		private ToolStripMenuItem toolStripFSCreateCANMonitorFilter;
		private ToolStripMenuItem toolStripOpenUnfilteredCANReplay;
		private ToolStripMenuItem toolStripStartUnfilteredCANReplay;



		//CAN-MemoryMonitoring for song calling from Bus Manager.
		private ICanReplay m_CANReplay;
		private IDynamicCanMessage m_oDynamicCANMessage;
		private ContextMenuStrip m_mnuFilterSettings;
		private DsCANReplaySettingsHandler m_CANReplaySettingsHandler;

		private string m_strSDFFilePath;
		private bool m_bModified;
		private string m_sCurrentBoard;
		private bool m_blnAppState;
		private bool m_blnSDFFileState;
		private string m_sAssoExpName;
		private bool m_bIsBusManagerLoaded;
		private Dictionary<string, EMessageDirection> m_dictControllerNameVsEMessageDirection;
		private Dictionary<string, List<string>> m_dictControllerNameVsDBNameList;
		private DsGlobalCANMonitoringData m_GlobalCANMonitoringData;
		private Dictionary<string, TreeNode> m_dictControllerNodes;
		private Dictionary<string, List<TreeNode>> m_dictControllerVslistFilterNodes;
		private Dictionary<string, Dictionary<TreeNode, List<TreeNode>>> m_dictControllerVsdictDBNodeVslistMsgNodes;
		private Dictionary<string, List<string>> m_dictControllerVsDatabase;
		private bool m_bIsIncludeController;
		private ToolStripItem[] arrCANMMRTIMenuItems;
		private ToolStripItem[] arrCntrlMenuItems;
		private ToolStripItem[] arrMessageMenuItems;
		private ToolStripItem[] arrUDDBMenuItems;
		private ToolStripItem[] arrGatewayNodeMenuItems;
		private Dictionary<string, Dictionary<string, string>> m_dictControllerVsdictDBCNameMessageVsRawOutputPath;
		private bool m_bIsSDFReload;

		private List<OpenLayoutDetails> m_listOpenLayouts;
		//All layouts that are opened related to one SystemDecoratorFile(SDF)

		public DsBusManagerWrapper()
		{
			m_dictControllerNameVsEMessageDirection = new Dictionary<string, EMessageDirection>();
			m_dictControllerNameVsDBNameList = new Dictionary<string, List<string>>();
			m_GlobalCANMonitoringData = new DsGlobalCANMonitoringData();
			m_dictControllerNodes = new Dictionary<string, TreeNode>();
			m_dictControllerVslistFilterNodes = new Dictionary<string, List<TreeNode>>();
			m_dictControllerVsdictDBNodeVslistMsgNodes = new Dictionary<string, Dictionary<TreeNode, List<TreeNode>>>();
			m_dictControllerVsDatabase = new Dictionary<string, List<string>>();
			m_CANReplaySettingsHandler = new DsCANReplaySettingsHandler();
			m_dictControllerVsdictDBCNameMessageVsRawOutputPath = new Dictionary<string, Dictionary<string, string>>();
		}

		public string GetCurrentSDFFilePath()
		{
			return m_strSDFFilePath;
		}

		public void AddLayoutDetails(string strLayoutName, string strControllerName, string strMainBlockName, string strMsgName, string strMsgID, string strOpenViewType)
		{
			OpenLayoutDetails oLayoutDetails;
			oLayoutDetails.strLayoutName = strLayoutName;
			oLayoutDetails.strControllerName = strControllerName;
			oLayoutDetails.strMainBlockName = strMainBlockName;
			oLayoutDetails.strMsgName = strMsgName;
			oLayoutDetails.strMsgID = strMsgID;
			oLayoutDetails.strOpenViewType = strOpenViewType;
			m_listOpenLayouts.Add(oLayoutDetails);
		}

		//This function will remove the layout,When user manually closes the particular Layout
		//from ControlDesk.
		public void RemoveLayoutDetails(string strLayoutName)
		{
			if (m_listOpenLayouts.Count < 1)
				return;
			// Removing inside the foreach is allowed only because the loop breaks straight after
			// the Remove. Continuing would make the enumerator throw. Only the first entry with a
			// matching name is removed.
			foreach (OpenLayoutDetails item in m_listOpenLayouts)
			{
				if (item.strLayoutName == strLayoutName)
				{
					m_listOpenLayouts.Remove(item);
					break;
				}
			}
		}

		//This function removes all layouts from ControlDesk when SDF is reloaded.
		private void RemoveLayoutsOnReload()
		{
			// Layouts are only closed here, and the lists themselves are not cleared. Entries stay
			// behind until Remove*LayoutDetails is called for them.
			if ((m_listOpenLayouts != null) && (m_listOpenLayouts.Count > 0))
			{
				for (int i = 0; i < m_listOpenLayouts.Count; i++)
				{
					OpenLayoutDetails item = new OpenLayoutDetails();
					item = m_listOpenLayouts[i];
					if (m_LayoutManager.IsLayoutOpen(item.strLayoutName) == true)
					{
						m_LayoutManager.Close_Layout(item.strLayoutName);
					}
				}
			}

			/*In the SDF reload situation not only close those layouts but also clean the process so that
			the data in the bus manager gets refreshed without going for a control desk restart.*/
			if ((m_listOpenGatewayBlockLayouts != null) && (m_listOpenGatewayBlockLayouts.Count > 0))
			{
				foreach (OpenGateWayBlockLayoutDetails item in m_listOpenGatewayBlockLayouts)
				{
					if (m_LayoutManager.IsLayoutOpen(item.strLayoutName))
					{
						m_LayoutManager.Close_Layout(item.strLayoutName);
					}
				}
			}
		}

		private List<OpenGateWayBlockLayoutDetails> m_listOpenGatewayBlockLayouts;
		private void AddGatewayBlockLayoutDetails(string sLayoutName, string sVersionNumber)
		{
			OpenGateWayBlockLayoutDetails oLayoutDetails;
			oLayoutDetails.strLayoutName = sLayoutName;
			oLayoutDetails.sVersionNumber = sVersionNumber;
			oLayoutDetails.sOpenViewType = "GW";
			m_listOpenGatewayBlockLayouts.Add(oLayoutDetails);
		}

		public void RemoveGatewayBlockLayoutDetails(string strLayoutName, string strVersionNumber)
		{
			if (m_listOpenGatewayBlockLayouts.Count < 1)
				return;
			// The layout name and version are both compared with case ignored, through ToUpper.
			// The loop breaks straight after Remove so that the enumerator is not used after the
			// list changes.
			foreach (OpenGateWayBlockLayoutDetails item in m_listOpenGatewayBlockLayouts)
			{
				if ((item.strLayoutName.ToUpper() == strLayoutName.ToUpper()
					&& item.sVersionNumber.ToUpper() == strVersionNumber.ToUpper()))
				{
					m_listOpenGatewayBlockLayouts.Remove(item);
					break;
				}
			}
		}

		/// <summary>
		/// Initialize the component.
		/// Called by Control Desk to create the component.
		/// </summary>
		/// <param name="theApplication"></param>
		/// <param name="ctrlParent"></param>
		/// <returns>true in case of success otherwise false</returns>
		public bool Create(SwampAssembly._Application theApplication, object ctrlParent)
		{
			// A full garbage collection is forced before the component is built.
			System.GC.Collect();
			if (theApplication != null)
				m_Application = theApplication;
			m_strSDFFilePath = null;
			// Create the TreeView control
			m_TreeControl = new System.Windows.Forms.TreeViewCntrl();
			//set parent for tree control
			SetParent(m_TreeControl.Handle, (System.IntPtr)(int)ctrlParent);
			m_TreeControl.Visible = true;
			InitImageList();
			//set image list for tree control
			m_TreeControl.ImageList = m_imglstTree;

			//initialize all context menus and exploder dialog boxes
			InitContextMenu();

			m_TreeControl.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(m_TreeControl_NodeMouseClick);
			m_TreeControl.KeyDown += new KeyEventHandler(m_TreeControl_KeyDown);
			m_bModified = false;
			m_bIsBusManagerLoaded = false;
			long dErrorHandle = 0;
			// This assumes SetErrorModuleSupporter was called before Create, because the supporter
			// is static and otherwise null here.
			m_ErrorModuleSupporter.CreateLog((long)DSErrorConstants.IDS_BUSMGRWRAPPERINST_INFO, null, null, 0, ref dErrorHandle);
			return true;
		}
		void m_TreeControl_KeyDown(object sender, KeyEventArgs e)
		{
			// Key code 93 is the Apps (context-menu) key. The key opens the multi-selection menu
			// when more than one node is selected, or the message menu when a single message node
			// is selected.
			if (e.KeyValue == 93)
			{
				if (m_TreeControl.SelectedNodes.Count > 1)
				{
					m_mnuMultipleMessages.Show(m_TreeControl.SelectedNode.Bounds.X + 
						m_TreeControl.SelectedNode.Bounds.Width,
						m_TreeControl.SelectedNode.Bounds.Y + m_TreeControl.SelectedNode.Bounds.Height 
						* 2 + m_mnuMultipleMessages.Height);
				}
				else if (m_TreeControl.SelectedNodes.Count == 1 &&  
					m_TreeControl.SelectedNode.Level == LEVEL_MESSAGE)
				{
					m_mnuMessage.Show(m_TreeControl.SelectedNode.Bounds.X + 
						m_TreeControl.SelectedNode.Bounds.Width,
						m_TreeControl.SelectedNode.Bounds.Y + m_TreeControl.SelectedNode.Bounds.Height + 
						m_mnuMessage.Height);
				}
			}
		}


		//binding the error module with bus manager.
		public void SetErrorModuleSupporter(ref ErrorModuleSupporter.IErrorModuleSupporter AErrorModuleSupporter)
		{
			m_ErrorModuleSupporter = AErrorModuleSupporter;
		}

		public ICanReplay CANReplay
		{
			get
			{
				return m_CANReplay;
			}
			set
			{
				m_CANReplay = value;
			}
		}

		public IDynamicCanMessage DynamicCANMessages
		{
			get
			{
				return m_oDynamicCANMessage;
			}
			set
			{
				m_oDynamicCANMessage = value;
			}
		}


		//Executes when Start Replay option from Context Menu is pressed.
		public bool PreStartCanReplay()
		{
			bool bIsReplayStartSuccessful = false;
			long dErrorHandle;
			try
			{
				if (CANReplay == null)
				{
					dErrorHandle = 0;
					m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_REPLAY_NOTSUPPORTED_ERROR,
						null, null, DSERRBMW_DialogEnum.DSERRBMW_DIALOG_POPUP, ref dErrorHandle);
					DSERRBMW_UserEnum dUser = default(DSERRBMW_UserEnum);
					m_ErrorModuleSupporter.DisplayLastError(dErrorHandle, true, ref dUser);
					return false;
				}

				bool bIsLastConfiguration = false;
				DsCANReplaySettingsData[] arrValidReplaySettings = GetValidReplaySettings();
				foreach (DsCANReplaySettingsData oValidReplaySettings in arrValidReplaySettings)
				{
					//When multiple start the replay, then we have to decide which instance the last one in the loop to avoid multiple dialog boxes are popping up.
					//For this reason we are passing parameter
					bIsLastConfiguration = (System.Array.IndexOf(arrValidReplaySettings, oValidReplaySettings) == arrValidReplaySettings.Length - 1);//One Dialog Box should be open throught the process
					// The Activate flag is passed on for every entry, although
					// GetValidReplaySettings already keeps only entries with General_Activate set.
					CANReplay.Activate(oValidReplaySettings.ControllerID,
						oValidReplaySettings.General_Activate);
					// The results are OR-ed, so the whole start counts as successful if any single
					// controller or filter started. One failure does not turn the result false.
					bIsReplayStartSuccessful |= StartReplay(oValidReplaySettings.ControllerID,
						oValidReplaySettings.FilterID,
						oValidReplaySettings.CSVFilePath, bIsLastConfiguration);
				}

				// The replay-started flag is set only on success. An empty settings list leaves it
				// unchanged and returns false.
				if (bIsReplayStartSuccessful)
					DsUtils.instance.IsReplayStarted = true;
			}
			catch (System.Exception)
			{
				bIsReplayStartSuccessful = false;
			}
			return bIsReplayStartSuccessful;
		}

		private DsCANReplaySettingsData[] GetValidReplaySettings()
		{
			List<DsCANReplaySettingsData> lstValidReplaySettings = new List<DsCANReplaySettingsData>();
			try
			{
				// A settings entry is kept only if its CSV file exists on disk right now and
				// activation is on. Any exception during enumeration is swallowed and yields the
				// entries collected so far.
				foreach (DsCANReplaySettingsData oCANReplaySettingsData in m_CANReplaySettingsHandler)
				{
					if (System.IO.File.Exists(oCANReplaySettingsData.CSVFilePath))
					{
						if (oCANReplaySettingsData.General_Activate)
							lstValidReplaySettings.Add(oCANReplaySettingsData);
					}
				}
			}
			catch { }
			return lstValidReplaySettings.ToArray();
		}

		//This function is used to properly load the Error Message dll
		public static ErrorModuleSupporter.IErrorModuleSupporter ErrorModuleSupporter
		{
			get
			{
				return m_ErrorModuleSupporter;
			}
		}

		//This function determines whether there are valid settings for the context(Controller/Filter)
		//Valid Settings = .csv associated with context && user wants to activate the replay with those settings

		private bool HasValidReplaySettings(DsCANReplaySettingsData oReplaySettings)
		{
			if (oReplaySettings == null)
				return false;
			// Null settings count as invalid. Otherwise the same rule as GetValidReplaySettings
			// applies: the CSV file must exist and activation must be on.
			return (System.IO.File.Exists(oReplaySettings.CSVFilePath) && oReplaySettings.General_Activate);
		}

		private DsCANReplaySettingsData GetValidReplaySetting(string ControllerID, string FilterID)
		{
			//Look for Settings
			DsCANReplaySettingsData oReplaySettings = null;
			DsCANReplayDlg oCanReplayDlg = new DsCANReplayDlg(ControllerID, FilterID, EActor.EActor_Create);
			// Settings are stored only when the dialog is confirmed with OK. On cancel this
			// returns null and nothing is added to the handler.
			if (DialogResult.OK == oCanReplayDlg.ShowDialog())
			{
				oReplaySettings = oCanReplayDlg.ReplaySettingsData;
			}

			if (oReplaySettings != null)
			{
				m_CANReplaySettingsHandler.AddCANReplaySettings(ControllerID, FilterID, oCanReplayDlg.ReplaySettingsData);
			}
			return oReplaySettings;
		}

		public bool StartCanReplay()
		{
			return true;
		}

		//Executes when Stop Replay option from Context Menu is pressed.
		public bool StopCanReplay()
		{
			bool bIsReplayStopSuccessful = false;
			try
			{
				CanReplay.ReplayManager oReplayManager = CanReplay.ReplayManager.instance;
				oReplayManager.StopAllReplay();
				DsUtils.instance.IsReplayStarted = false;

				bIsReplayStopSuccessful = true;
			}
			catch (System.Exception)
			{
				bIsReplayStopSuccessful = false;
			}
			return bIsReplayStopSuccessful;
		}

		#region IDynamicCanMessage implementation
		/// <summary>
		/// This function returns the start path of free raw messages defined in the TRC->
		///(Distributed Coupling and Integration Library for CAN) file for a specific controller.
		/// </summary>
		/// <param name="a_ControllerName">Controller in the Bus Manager.</param>
		public string GetStartPathFreeRawMessages(string a_ControllerName)
		{
			// propose empty string in case of an error
			string sGlobalPrefix = String.Empty;

			String sDatabasePath = String.Empty;
			String sDatabaseName = String.Empty;
			m_DocumentManager.GetController(a_ControllerName);
			// Both out values start out empty, so the empty prefix is returned only if the manager
			// reports a database. The null check guards against the manager setting them to null.
			m_DocumentManager.GetActiveDatabase(a_ControllerName,
				out sDatabasePath, out sDatabaseName);
			if (sDatabasePath != null && sDatabaseName != null)
			{
				dSPACE.CANMMGUI.DSElements.DSRTITRCInfoSettings oTRCData =
					m_DocumentManager.GetTRCSettings(a_ControllerName,
					sDatabasePath, sDatabaseName);
				sGlobalPrefix = oTRCData.m_sTRCGlobalPrefix;
			}
			return sGlobalPrefix;
		}
		#endregion


		#region IBusManager Member functions

		/// <summary>
		/// Implementation for IBusManager*.OnPreStartCANMonitoring
		/// </summary>
		/// <returns></returns>
		public bool OnPreStartCANMonitoring()
		{
			bool bRetValue = true;
			// Pre-start and complete-fetch are handed on to the monitor helper. This requires
			// SetCANNavigatorSettings to have run first, because the helper is created there.
			m_BusMonitorHelper.OnEventPreStartCANMonitoring();
			return bRetValue;
		}

		/// <summary>
		/// Implementation for IBusManager*.OnStartCANMonitoring
		/// </summary>
		/// <returns></returns>
		public bool OnStartCANMonitoring()
		{
			bool bRetValue = true;
			// The monitoring flag must be set before the menus are refreshed, because the menu
			// enabling reads it, for example through IsMonitoringOrReplayStarted.
			DsUtils.instance.IsBusMonitoringStarted = true;
			UpdateContextMenus();//needs refresh to Start Replay option
			return bRetValue;
		}

		/// <summary>
		/// Implementation for IBusManager*.OnPostStartCANMonitoring
		/// </summary>
		/// <returns></returns>
		public bool OnPostStartCANMonitoring()
		{
			bool bRetValue = true;
			return bRetValue;
		}

		/// <summary>
		/// Implementation for IBusManager*.OnPrepareDAQDataFetch
		/// </summary>
		/// <returns></returns>
		public bool OnPrepareDAQDataFetch()
		{
			bool bRetValue = true;
			return bRetValue;
		}

		/// <summary>
		/// Implementation for IBusManager*.OnCompleteDAQDataFetch
		/// </summary>
		/// <returns></returns>
		public bool OnCompleteDAQDataFetch()
		{
			bool bRetValue = true;

			bRetValue = m_BusMonitorHelper.OnEventCompleteDAQDataFetch();

			return bRetValue;
		}

		/// <summary>
		/// Implementation for IBusManager*.OnStopBusMonitoring
		/// </summary>
		/// <param name="a_EInitiator"> Initiator</param>
		/// <returns></returns>
		public bool OnStopBusMonitoring(EInitiator a_EInitiator)
		{
			bool bRetValue = true;
			// The flag is cleared and the menus are refreshed before the helper is told about the
			// stop, so the menus reflect the stopped state even if the helper throws.
			DsUtils.instance.IsBusMonitoringStarted = false;
			UpdateContextMenus();//needs refresh to Start Replay option

			m_BusMonitorHelper.OnEventStopBusMonitoring(a_EInitiator);
			return bRetValue;
		}


		/// <summary>
		/// Implementation for IBusManager*.OnReSizeBusMonitorWindow
		/// </summary>
		/// <param name="a_hwndParent">Window handle</param>
		/// <param name="a_i32NewHeight">Height</param>
		/// <param name="a_i32NewWidth">Width</param>
		/// <returns></returns>
		public bool OnReSizeBusMonitorWindow(object a_hwndParent, int a_i32NewHeight, int a_i32NewWidth)
		{
			bool bRetValue = true;

			m_BusMonitorHelper.OnEventReSizeBusMonitorWindow(a_hwndParent, a_i32NewHeight, a_i32NewWidth);

			return bRetValue;
		}

		/// <summary>
		/// Implementation for IBusManager*.OnCloseBusMonitorWindow
		/// </summary>
		/// <param name="a_hwndParent">Window Handle</param>
		/// <returns></returns>
		public bool OnCloseBusMonitorWindow(object a_hwndParent)
		{
			bool bRetValue = true;

			m_BusMonitorHelper.OnEventCloseBusMonitorWindow(a_hwndParent);

			// Closing the monitor view marks the document as modified.
			m_bModified = true;//User has closed the Monitor View termminal
			return bRetValue;
		}
		#endregion


		/// <summary>
		/// CAN Navigator related. 
		/// Function to set references.
		/// </summary>
		/// <param name="a_CANMMMonitorDAQ"></param>
		/// <param name="a_BusMonitorViewHelper"></param>
		public void SetCANNavigatorSettings(ref ICANMMMonitorDAQ_4dNET a_CANMMMonitorDAQ,
			ref IBusMonitorViewHelper a_BusMonitorViewHelper)
		{
			m_CANMMMonitorDAQ = a_CANMMMonitorDAQ;
			m_BusMonitorViewHelper = a_BusMonitorViewHelper;
			// The helper is static and created again on every call, so the last wrapper to call
			// this owns it. It takes the error supporter as it is at this moment.
			m_BusMonitorHelper = new DSBusMonitorHelper(this, m_CANMMMonitorDAQ,
				m_BusMonitorViewHelper, m_ErrorModuleSupporter);
		}

		/// <summary>Implementation for IComponent.SetContentSize</summary>
		public void SetContentSize(int cx, int cy)
		{
			m_TreeControl.Size = new System.Drawing.Size(cx, cy);
		}

		/// <summary>Implementation for IComponent.SetWindowPos</summary>
		public bool SetWindowPos(int x, int y, int cx, int cy)
		{
			m_TreeControl.Location = new System.Drawing.Point(x, y);
			m_TreeControl.Size = new System.Drawing.Size(cx, cy);
			return true;
		}


		[DllImport("user32.dll")]
		static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern int GetPrivateProfileString(string lpAppName,
						string lpKeyName, string lpDefault,
						System.Text.StringBuilder lpReturnedString, int nSize,
						string lpFileName);

		private List<string> m_MissingConfigFiles = new List<string>();
		private string m_sBusManagerDocumentName = "";

		/// <summary>
		/// Fill the enable property of the msg menu items
		/// according to context of the node
		/// </summary>
		/// <param name="item"></param>
		private bool IsMsgMenuItemEnable(ToolStripItem item)
		{
			bool bEnabled = false;
			switch (item.Name)
			{
				case "tsDeleteMessage":
					bEnabled = IsDeleteMessageEnabled();
					break;
				case "tsLoadTXMessage":
					bEnabled = IsLoadTXMessageEnabled();
					break;
				case "tsUnloadTXMessage":
					bEnabled = IsUnloadTXMessageEnabled();
					break;
				case "tsConfigureTXMessage":
					bEnabled = IsConfigureTXMessageEnabled();
					break;
				case "tsEditMessageLayout":
					bEnabled = IsEditMessageLayoutEnabled();
					break;
				default:
					break;
			}
			return bEnabled;
		}

		private bool IsEditMessageLayoutEnabled()
		{
			bool bResult = false;
			return bResult;
		}

		private bool IsDeleteMessageEnabled()
		{
			bool bResult = false;
			TreeNode MessageNode = m_TreeControl.SelectedNode;
			TreeNode DBNode = MessageNode.Parent;
			// These checks assume the selected node is a message whose parent's Tag holds a
			// tagMainBlock. Any other node makes the cast throw.
			tagMainBlock oBlock = (tagMainBlock)DBNode.Tag;
			tagMSG oMsgTag = (tagMSG)MessageNode.Tag;
			// A message can be deleted only from a user-defined database, and only while it is not
			// loaded on hardware.
			if (oBlock.bIsUDDB == true && IsMessageLoadedOnHW(oMsgTag.sControllerName,
				oMsgTag.sDBCName, oMsgTag.strMsgName) == false)
			{
				bResult = true;
			}

			return bResult;
		}

		private bool IsLoadTXMessageEnabled()
		{
			bool bResult = false;
			TreeNode MessageNode = null;
			TreeNode DBNode = null;
			MessageNode = m_TreeControl.SelectedNode;
			tagMSG oMsgTag = (tagMSG)MessageNode.Tag;
			DBNode = MessageNode.Parent;
			tagMainBlock oBlock = (tagMainBlock)DBNode.Tag;
			dSPACE.CANMMGUI.DSElements.DSRTIMessage oRTIMsg = null;

			bool bResult1 = m_DocumentManager.GetRTIMessage(oMsgTag.sControllerName, oMsgTag.sDBCName,
				oBlock.MainBlockName, oMsgTag.strMsgID, ref oRTIMsg);

			// Loading needs a dynamic message that is not yet loaded and whose database is the
			// active one. m_sDynamicMessage must be text that Convert.ToBoolean can parse.
			if (bResult1 == true && System.Convert.ToBoolean(oRTIMsg.m_sDynamicMessage) == true &&
				IsMessageLoadedOnHW(oMsgTag.sControllerName, oMsgTag.sDBCName,
				oMsgTag.strMsgName) == false && IsParentDBActive(DBNode) == true)
			{
				bResult = true;
			}
			return bResult;
		}

		private bool IsParentDBActive(TreeNode DBNode)
		{
			tagMainBlock oDBBlock = (tagMainBlock)DBNode.Tag;
			int sActiveDBIndex = m_DocumentManager.CheckActiveDatabase(
				DBNode.Parent.Text, oDBBlock.MainBlockName, oDBBlock.bIsUDDB);

			if (sActiveDBIndex != -1)
				return true;
			return false;
		}

		private bool IsUnloadTXMessageEnabled()
		{
			bool bResult = false;
			TreeNode MessageNode = m_TreeControl.SelectedNode;
			tagMSG oMsgTag = (tagMSG)MessageNode.Tag;
			TreeNode DBNode = MessageNode.Parent;
			tagMainBlock oBlock = (tagMainBlock)DBNode.Tag;
			bResult = IsMessageLoadedOnHW(oMsgTag.sControllerName, oMsgTag.sDBCName, oMsgTag.strMsgName);
			return bResult;
		}

		private bool IsConfigureTXMessageEnabled()
		{
			bool bResult = false;
			TreeNode MessageNode = m_TreeControl.SelectedNode;
			tagMSG oMsgTag = (tagMSG)MessageNode.Tag;
			tagMainBlock oBlock = (tagMainBlock)m_TreeControl.SelectedNode.Parent.Tag;
			dSPACE.CANMMGUI.DSElements.DSRTIMessage oRTIMsg = null;
			bool bResult1 = m_DocumentManager.GetRTIMessage(oMsgTag.sControllerName, oMsgTag.sDBCName,
				oBlock.MainBlockName, oMsgTag.strMsgID, ref oRTIMsg);

			if (bResult1 == true && System.Convert.ToBoolean(oRTIMsg.m_sDynamicMessage) == true &&
				IsMessageLoadedOnHW(oMsgTag.sControllerName, oMsgTag.sDBCName,
				oMsgTag.strMsgName) == false)
			{
				// Configuring is allowed only for directions 2 (TX) and 3 (both), and never for
				// RX-only messages.
				if (oMsgTag.m_nMsgDirection == 2 || oMsgTag.m_nMsgDirection == 3)
				{
					bResult = true;
				}
			}
			return bResult;
		}

		/// <summary>
		/// Fill the enable property of the controller menu items
		/// according to context of the node
		/// </summary>
		/// <param name="item"></param>
		private bool IsCntrlMenuItemEnabled(ToolStripItem item)
		{
			bool bEnabled = false;
			switch (item.Name)
			{
				case "tsAddDatabase":
					bEnabled = IsAddDatabaseEnabled();
					break;
				default:
					break;
			}
			return bEnabled;
		}

		private bool IsAddDatabaseEnabled()
		{
			bool bResult = true;
			// The controller is looked up by the node Name, on the assumption that it matches the
			// controller name. A count of "0" disables Add Database, and text that is not a number
			// makes Convert throw.
			string strControllerName = m_TreeControl.SelectedNode.Name;
			dSPACE.CANMMGUI.DSElements.DSRTICANMMControllerSettings Settings =
				m_DocumentManager.GetController(strControllerName); // node text is same like controller name..
			if (System.Convert.ToInt32(Settings.m_sCount) == 0)
			{
				bResult = false;
			}
			return bResult;
		}

		/// <summary>
		/// Fill the enabled flag of the user database menu items
		/// according to context of the node
		/// </summary>
		/// <param name="item"></param>
		private bool IsUDDBMenuItemEnable(ToolStripItem item)
		{
			bool bEnabled = false;
			switch (item.Name)
			{
				case "tsActivateUDDB":
					bEnabled = IsActivateUDDBEnabled();
					break;
				case "tsDeactivateUDDB":
					bEnabled = IsDeactivateUDDBEnabled();
					break;
				case "tsAddUDDBMessage":
					bEnabled = IsAddUDDBMessageEnabled();
					break;
				case "tsDeleteUDDB":
					bEnabled = IsDeleteUDDBEnabled();
					break;
				default:
					break;
			}
			return bEnabled;
		}

		private bool IsDeleteUDDBEnabled()
		{
			bool bResult = true;
			// Delete, Activate and Deactivate of a user-defined database are all blocked while
			// monitoring or replay is running.
			if (DsUtils.instance.IsMonitoringOrReplayStarted == true)
			{
				bResult = false;
			}
			return bResult;
		}

		private bool IsAddUDDBMessageEnabled()
		{
			bool bResult = true;
			return bResult;
		}

		private bool IsDeactivateUDDBEnabled()
		{
			bool bResult = false;
			if (!DsUtils.instance.IsMonitoringOrReplayStarted)
			{
				// Activate and Deactivate exclude each other, because each depends on whether this
				// database node is the active one for its controller.
				if (IsParentDBActive(m_TreeControl.SelectedNode) == true)
				{
					bResult = true;
				}
			}
			return bResult;
		}
		private bool IsActivateUDDBEnabled()
		{
			bool bResult = false;
			if (!DsUtils.instance.IsMonitoringOrReplayStarted)
			{
				if (IsParentDBActive(m_TreeControl.SelectedNode) == false)
				{
					bResult = true;
				}
			}
			return bResult;
		}

		#region Context menu related

		protected void m_mnuMessage_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// n.s.
			ContextMenuStrip menu = (ContextMenuStrip)sender;

			TreeNode MsgNode = m_TreeControl.SelectedNode;
			TreeNode DbNode = MsgNode.Parent;
			TreeNode CtrlNode = DbNode.Parent;
			tagMSG oMsgTag = (tagMSG)MsgNode.Tag;
			dSPACE.CANMMGUI.DSElements.DSRTIMessage MMMessage = null;
			string sDatabase = ((tagMainBlock)DbNode.Tag).DBCName;
			string sMainBlock = ((tagMainBlock)DbNode.Tag).MainBlockName;

			// get specific message
			bool bRes = m_DocumentManager.GetRTIMessageByName(CtrlNode.Text, sDatabase, sMainBlock, oMsgTag.strMsgName, ref MMMessage);
			if (!bRes)
				return;

			dSPACE.CANMMGUI.DSElements.DSRTICANMMMainBlock oBlock =
				m_DocumentManager.GetMainBlock(CtrlNode.Text, sDatabase, sMainBlock);
			
			// The direction is copied into the tag before the layout names are worked out and
			// again afterwards. Either assignment alone leaves the tag holding the same value.
			oMsgTag.m_nMsgDirection = MMMessage.m_iDirection;

			if (MMMessage.m_iDirection == 1)
			{
				oMsgTag.strRXLayoutName = GetLayoutName(oBlock.m_sName, MMMessage,
					1, CtrlNode.Text.Trim());
			}
			else if (MMMessage.m_iDirection == 2)
			{
				oMsgTag.strTXLayoutName = GetLayoutName(oBlock.m_sName, MMMessage,
					2, CtrlNode.Text.Trim());
			}
			else
			{
				oMsgTag.strRXLayoutName = GetLayoutName(oBlock.m_sName, MMMessage,
					1, CtrlNode.Text.Trim());
				oMsgTag.strTXLayoutName = GetLayoutName(oBlock.m_sName, MMMessage,
					2, CtrlNode.Text.Trim());
			}

			oMsgTag.m_nMsgDirection = MMMessage.m_iDirection;

			// Direction is a bit set: bit 1 means RX, bit 2 means TX and 3 means both. A direction
			// of 3 enters both blocks, so the RX and TX items stay enabled together.
			if (1 == (MMMessage.m_iDirection & 1))
			{
				menu.Items[0].Enabled = true;
				//skip show view if direction is BOTH
				if (3 != MMMessage.m_iDirection)
				{
					// For a pure RX message the TX items at indexes 3 and 4 are turned off. This
					// relies on the menu keeping its item order, with 0 and 1 for RX and 3 and 4
					// for TX.
					menu.Items[3].Enabled = menu.Items[4].Enabled = false;
				}
				// A layout the user closed in the host is still named in the tag. Here the stale
				// name is dropped and the tag written back, so the "show view" item is enabled
				// only while the layout is really open.
				if (oMsgTag.strRXLayoutName != null && !m_LayoutManager.IsLayoutOpen(oMsgTag.strRXLayoutName))
				{						
					RemoveLayoutDetails(oMsgTag.strRXLayoutName);
					oMsgTag.strRXLayoutName = null;
					m_TreeControl.SelectedNode.Tag = oMsgTag;
				}
				menu.Items[1].Enabled = !(null == oMsgTag.strRXLayoutName);
			}
			if (2 == (MMMessage.m_iDirection & 2))
			{
				menu.Items[3].Enabled = true;
				//skip show view if direction is BOTH
				if (3 != MMMessage.m_iDirection)
				{
					// For a pure TX message the RX items at indexes 0 and 1 are turned off. The RX
					// block runs first, so for a direction of 2 this overrides nothing it has set.
					menu.Items[0].Enabled = menu.Items[1].Enabled = false;
				}
				if (oMsgTag.strTXLayoutName != null && !m_LayoutManager.IsLayoutOpen(oMsgTag.strTXLayoutName))
				{		
					RemoveLayoutDetails(oMsgTag.strTXLayoutName);
					oMsgTag.strTXLayoutName = null;
					m_TreeControl.SelectedNode.Tag = oMsgTag;
				}
				menu.Items[4].Enabled = !(null == oMsgTag.strTXLayoutName);
			}

			// Only the named items are evaluated. Any other item keeps whatever Enabled state the
			// index-based code above or the designer gave it.
			foreach (ToolStripItem item in arrMessageMenuItems)
			{
				switch (item.Name)
				{
					case "tsDeleteMessage":
					case "tsLoadTXMessage":
					case "tsUnloadTXMessage":
					case "tsConfigureTXMessage":
					case "tsEditMessageLayout":
						item.Enabled = IsMsgMenuItemEnable(item);
						break;
					default:
						break;
				}
			}
		}

		protected void m_mnuSignal_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}
		#endregion Context menu related

		#region Multi core approach common functions

		#endregion Multi core approach common functions
	}
}
