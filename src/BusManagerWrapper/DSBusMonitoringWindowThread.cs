/*
 * Collects CAN messages for one controller, or for all controllers when the name is the root
 * controller, filters them, shows them in a tree list placed inside a native host window, and logs
 * them to CSV. SetCurrentMessageDataList queues batches and TriggerThread wakes the worker. The
 * worker's UpdateUI drains the queue through OperateLatestFilteredData into a session list and
 * per-ID lists, and pushes rows through AddItems, which marshals onto the UI thread. Context-menu
 * mode changes rebuild all rows from those stores. Initialize and DeInitialize bracket a session,
 * and OnOpenBusMonitoringWindow must run before any view method because it creates the tree list
 * and the row maps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using SComponents.Controls;
using System.Runtime.InteropServices;
using BusManagerWrapper.CanCoding;

namespace BusManagerWrapper
{
    /// <summary>
    /// One instance is both the message store and the view controller for a single monitoring
    /// window. The constructor already starts the worker thread, so UpdateUI waits on
    /// m_AutoResetEvent before any window exists. Fields such as m_dictMsgIDs,
    /// m_LatestMessageStructListLocal and m_MessageStructListLocal are touched by three threads:
    /// the caller's thread that queues batches, the worker, and the UI thread that owns the tree
    /// list. Only the incoming queue is guarded by a lock.
    /// </summary>
    public class DSBusMonitoringWindowThread
    {
        /// <summary>
        /// Set of CAN unique IDs this window accepts. A non-global window tests incoming and loaded
        /// messages against it with ContainsKey, and GetCANUniqueID falls back to the value of its
        /// first entry.
        /// </summary>
        private Dictionary<uint, uint> m_dictCANUniqueIDs;

        /// <summary>
        /// Compared with UnFilteredBMWFilterID throughout. When it is equal, every message passes
        /// and the constructor copies no filter settings. Logging then goes to a file named after
        /// the controller instead of the filter's log file.
        /// </summary>
        private uint m_ui32FilterID;

        /// <summary>
        /// Variable to store if Bus monitor window is open.
        /// </summary>
        private Boolean m_bIsMonitoringWindowOpen;

        /// <summary>
        /// Thread instance 
        /// </summary>
        private Thread m_Thread;

        /// <summary>
        /// Variable to store parent window 
        /// </summary>
        private object m_objParent;

        /// <summary>
        /// Autoresetevent to wait and signal the thread.
        /// </summary>
        private AutoResetEvent m_AutoResetEvent;

        /// <summary>
        /// CSV file handler to log filtered data
        /// </summary>
        private DsCSVFileHandler m_CSVFileHandler;

        /// <summary>
        /// Data logger for debugging
        /// </summary>
        private DsDataLogger m_DataLogger;

        /// <summary>
        /// variable to store filter data.
        /// </summary>
        private DsFilterSettingsData m_FilterSettingsData;

        /// <summary>
        /// variable to store filter data.
        /// </summary>
        private DsFilterSettingsData m_RefFilterSettingsData;

        /// <summary>
        /// Helper for timed logging, set in Initialize. It is zero when the whole log duration fits
        /// in one timer interval. Otherwise it holds the configured LogDuration, to which
        /// CSVLoggingTimer_Elapsed adds Int32.MaxValue on each tick before comparing the sum with
        /// LogDuration again.
        /// </summary>
        private double m_dDummyTimer;

        /// <summary>
        /// Created in Initialize only for active, non-continuous logging in a non-global window.
        /// Its Elapsed handler clears m_bCanStartLogging, and OperateLatestFilteredData stops the
        /// timer on its next pass. It is null before that and again after DeInitialize or
        /// OnCloseCANConfiguration.
        /// </summary>
        private System.Timers.Timer m_CSVLoggingTimer;

        /// <summary>
        /// List to store latest messages local list
        /// </summary>
        private List<MessageStruct> m_LatestMessageStructListLocal;
        
        /// <summary>
        /// list to store messages local list.
        /// </summary>
        private List<MessageStruct> m_MessageStructListLocal;

        /// <summary>
        /// Dictionary to store Message IDs local vs Message structure list.
        /// </summary>
        private Dictionary<uint, List<MessageStruct>> m_dictMsgIDVsMsgStructListLocal;

        /// <summary>
        /// Dictionary to store Message IDs.
        /// </summary>
        private Dictionary<uint, MessageData> m_dictMsgIDs;

        /// <summary>
        /// Table from node name to message IDs, used by DoesMessageIDBelongsToNode for node filters
        /// in a non-global window. Only the keys of the inner dictionary are consulted.
        /// </summary>
        private Dictionary<string, Dictionary<uint, uint>> m_dictNodenameVsMsdgIDs;

        /// <summary>
        /// Starts empty in the constructor and is replaced by reference, not copied, in
        /// SetControllerVsCANUniqueIDs.
        /// </summary>
        private Dictionary<string, Dictionary<uint, uint>> m_dictControllerVsCANUniqueIDs;

        /// <summary>
        /// Nested tables: controller name, then node name, then message IDs. In the global window
        /// DoesMessageIDBelongsToNode reads it so that a node filter is resolved against the
        /// controller the message came from.
        /// </summary>
        public Dictionary<string, Dictionary<string, Dictionary<uint, uint>>> m_dictControllerVsNodeVsMsgID;

        /// <summary>
        /// Maps each controller name to its message definitions. In the global window
        /// GetControllerWiseMsgDict points m_dictMsgIDs at one of these inner dictionaries before
        /// each name or direction lookup.
        /// </summary>
        private Dictionary<string, Dictionary<uint, MessageData>> m_dictControllerVsMsgIDs;

        /// <summary>
        /// Maps a message ID to the tree-list row that shows it, for the static and
        /// hierarchical-by-ID views. AddItems uses it to decide whether a message updates an
        /// existing row, extends it, or needs a new row. It is created in
        /// OnOpenBusMonitoringWindow, so it is null before the first open.
        /// </summary>
        private Dictionary<uint, uint> m_dictMsgIDVsRowID;
        
        /// <summary>
        /// Maps a timestamp to its parent row in the hierarchical-by-time view. Keys compare as
        /// exact doubles, so only messages with identical m_dTime share a parent.
        /// </summary>
        private Dictionary<double, uint> m_dictTimeVsRowID;
        
        /// <summary>
        /// Combined with m_CurrEBMWSortingMode by a bitwise OR into an EBMWShowMode value. Every
        /// view method switches on that combined value.
        /// </summary>
        private EBMWMode m_CurrEBMWMode;

        /// <summary>
        /// Set to normal sorting by InitializeBMWContextMenu and to the default by
        /// OnOpenBusMonitoringWindow. StaticMode_Click leaves it unchanged, so the static show mode
        /// depends on the last floating sorting chosen.
        /// </summary>
        private EBMWSortingMode m_CurrEBMWSortingMode;

        /// <summary>
        /// Set by Initialize and cleared by DeInitialize. While it is false,
        /// SetCurrentMessageDataList ignores batches and TriggerThread does not wake the worker.
        /// </summary>
        private bool m_bIsMonitoringStarted;

        /// <summary>
        /// Used for non-continuous logging. It is true from Initialize until the logging timer
        /// expires; once false, OperateLatestFilteredData writes nothing and stops the timer.
        /// </summary>
        private Boolean m_bCanStartLogging;

        /// <summary>
        /// Raises the warning dialogs for invalid filter types and show modes. It is also handed to
        /// the CSV handler.
        /// </summary>
        private ErrorModuleSupporter.IErrorModuleSupporter m_ErrorModuleSupporter;

        
        #region private BMW Members

        /// <summary>
        /// Created anew in InitializeBusMonitorTreeListView on every window open and null until the
        /// first open. View methods therefore rely on m_bIsMonitoringWindowOpen checks, or on being
        /// called after an open.
        /// </summary>
        private STreeListView BMWTreeListView;
        /// <summary>
        /// Container that owns the context menu and the image list; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;        
        private System.Windows.Forms.ContextMenuStrip contextMenuStripBMW;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuStaticMode;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuFloatingMode;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuHierarchical;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuNormal;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuSeparator;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuByMessageID;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuByTime;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuLoad;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuSave;        
        /// <summary>
        /// columnHeader1 and columnHeader3 swap their captions between "ID" and "Time" in
        /// SwapColumnNames. columnHeader8, the Controller column, is only added in the global
        /// window.
        /// </summary>
        private STColumn columnHeader1;
        private STColumn columnHeader2;
        private STColumn columnHeader3;
        private STColumn columnHeader4;
        private STColumn columnHeader5;
        private STColumn columnHeader6;
        private STColumn columnHeader7;
        private STColumn columnHeader8;        
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// Every displayed time is formatted as "000.0000" with the decimal separator chosen in
        /// SetCurrentNumberFormatInfo. The field is null when the culture matched neither branch
        /// there, and ToString then falls back to the current culture.
        /// </summary>
        private System.Globalization.NumberFormatInfo m_customNumberInfo;
        private System.Globalization.CultureInfo m_customCultureInfo;
        /// <summary>
        /// Equals DsBusManagerWrapperDefines.RootController for the global window. It also names
        /// the unfiltered log file: the controller name plus ".csv".
        /// </summary>
        private string m_sControllerName = "";
        #endregion

        /// <summary>
        /// Win32 SetParent. OnOpenBusMonitoringWindow uses it to move the tree list's native window
        /// into the host window whose handle was passed to SetBMWHandle.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        
        /// <summary>
        /// Stores the host window handle for OnOpenBusMonitoringWindow. That method unboxes it as
        /// int, so the object passed here must be a boxed int.
        /// </summary>
        public void SetBMWHandle(object objHWNDParent)
        {
            m_objParent = objHWNDParent;
        }

        /// <summary>
        /// The caller's dictionary is kept by reference, so later changes by the caller are seen
        /// here. The ref modifier does not change that.
        /// </summary>
        public void SetNodenameVsMsdgIDsData(ref Dictionary<string, Dictionary<uint, uint>> a_dictNodenameVsMsdgIDs)
        {
            m_dictNodenameVsMsdgIDs = a_dictNodenameVsMsdgIDs;
        }
        
        
        /// <summary>
        /// After this, SetBMWHandle must be called again before the next OnOpenBusMonitoringWindow,
        /// because that method unboxes the stored handle.
        /// </summary>
        public void ReSetParentWindowHandle()
        {
            m_objParent = null;
        }

        /// <summary>
        /// Get the if the monitor window is open
        /// </summary>
        public bool IsBusMonitoringWindowOpen()
        {
            return m_bIsMonitoringWindowOpen;
        }

        /// <summary>
        /// The reference is kept, not copied. GetControllerWiseMsgDict and
        /// IsMsgForIntendedController read per-controller definitions from it.
        /// </summary>
        public void SetControllerVsMsgID(Dictionary<string, Dictionary<uint, MessageData>> a_dictMsgID)
        {
            m_dictControllerVsMsgIDs = a_dictMsgID;
        }

        /// <summary>
        /// Copies the settings into the private instance, creating one if none exists. It also
        /// keeps the caller's object in m_RefFilterSettingsData, so IsFilterActive reads and
        /// MonitorWindowOpen writes go to that live object. The argument must not be null, since
        /// CopyTo is called on it.
        /// </summary>
        public void SetFilterSettingsData(DsFilterSettingsData a_FilterSettingsData)
        {
            if (m_FilterSettingsData == null)
            {
                m_FilterSettingsData = new DsFilterSettingsData();
            }

            a_FilterSettingsData.CopyTo(ref m_FilterSettingsData);

            m_RefFilterSettingsData = a_FilterSettingsData;
        }
        
        /// <summary>
        /// Get the if the filter is active.
        /// </summary>
        public bool IsFilterActive
        {
            // The unfiltered window always reports itself active. Any other window reads the
            // caller's live settings, so m_RefFilterSettingsData must have been set by the
            // constructor, SetFilterSettingsData or SetFilterData.
            get 
            {
                if (m_ui32FilterID == DsBusManagerWrapperDefines.UnFilteredBMWFilterID)
                {
                    return true;
                }

                return Convert.ToBoolean(m_RefFilterSettingsData.FilterActive);
            }
        }

        /// <summary>
        /// Both file modes start as Create, so the first write of a session replaces the file.
        /// ResetSession turns them to Append after a write, and Initialize sets them again at the
        /// start of each session.
        /// </summary>
        private FileMode m_FileModeUnfiltered = FileMode.Create;

        private FileMode m_FileModeFiltered = FileMode.Create;

        /// <summary>
        /// A window is global when its controller name is the root controller. A global window
        /// accepts messages from every controller, adds the Controller column and resolves names
        /// per controller. It skips log-file setup in the constructor and does no CSV logging in
        /// OperateLatestFilteredData.
        /// </summary>
        public bool IsGlobalFilter
        {
            get
            {
                if (m_sControllerName == DsBusManagerWrapperDefines.RootController)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DSBusMonitoringWindowThread(string a_sControllerName,Dictionary<uint, uint> a_dictCANUniqueIDs, uint a_ui32FilterID, DsFilterSettingsData a_DsFilterSettingsData, ref Dictionary<uint, MessageData> a_dictMsgIDs, ErrorModuleSupporter.IErrorModuleSupporter AErrorModuleSupporter)
        {
            m_dictCANUniqueIDs = a_dictCANUniqueIDs;

            m_sControllerName = a_sControllerName;

            m_ui32FilterID = a_ui32FilterID;

            m_dictMsgIDs = a_dictMsgIDs;

            m_LatestMessageStructListLocal = new List<MessageStruct>();

            m_AutoResetEvent = new AutoResetEvent(false);

            m_MessageStructListLocal = new List<MessageStruct>();

            m_dictMsgIDVsMsgStructListLocal = new Dictionary<uint, List<MessageStruct>>();

            m_ErrorModuleSupporter = AErrorModuleSupporter;

            m_dictControllerVsCANUniqueIDs = new Dictionary<string, Dictionary<uint, uint>>();
            
            m_dictControllerVsNodeVsMsgID = new Dictionary<string, Dictionary<string, Dictionary<uint, uint>>>();
                        
            // Must come before anything that touches the menu items. It also creates the
            // components container and sets the sorting mode to normal. SetCurrentNumberFormatInfo
            // then changes the CurrentUICulture of the constructing thread.
            InitializeBMWContextMenu();

            SetCurrentNumberFormatInfo();

            m_CSVFileHandler = new DsCSVFileHandler(m_ErrorModuleSupporter);

            // The private settings copy is built as a global or per-controller instance, according
            // to the argument. The argument is dereferenced here even for the unfiltered window,
            // so it must not be null.
            if (!a_DsFilterSettingsData.IsGlobalFilter)
            {
                this.m_FilterSettingsData = new DsFilterSettingsData();
            }
            else
            {
                this.m_FilterSettingsData = new DsFilterSettingsData(true);
            }
           
            // In a filtered window the settings are copied and the caller's object is kept. A
            // non-global filtered window also opens its filter log file now and may warn about
            // overwriting it, using the initial Create mode. In the unfiltered window
            // m_RefFilterSettingsData stays null.
            if (DsBusManagerWrapperDefines.UnFilteredBMWFilterID != a_ui32FilterID)
            {
                a_DsFilterSettingsData.CopyTo(ref this.m_FilterSettingsData);

                m_RefFilterSettingsData = a_DsFilterSettingsData;

                if (!m_FilterSettingsData.IsGlobalFilter)
                {
                    m_CSVFileHandler.Initialize(this.m_FilterSettingsData.FilterLogSettings.FilterLogFileName);
                    
                    m_CSVFileHandler.ShowAlertForOverwrite(this.m_FilterSettingsData.FilterLogSettings.FilterLogFileName, m_FileModeFiltered);
                }
            }
            else
            {
                // The unfiltered window logs to the controller name plus ".csv"; for example,
                // "ECU1" gives "ECU1.csv". The global window skips file setup because it never
                // writes CSV here.
                string FileName = m_sControllerName + ".csv";
                
                if (!IsGlobalFilter)
                {
                    m_CSVFileHandler.Initialize(FileName);

                    m_CSVFileHandler.ShowAlertForOverwrite(FileName, m_FileModeUnfiltered);
                }
            }

            // The worker starts before any window exists. It blocks on m_AutoResetEvent until
            // TriggerThread signals.
            m_Thread = new Thread(this.UpdateUI);

            m_Thread.Start();
        }
        /// <summary>
        /// Changing the name changes IsGlobalFilter, which controls columns, filtering and logging.
        /// This method does not rebuild columns that were created earlier.
        /// </summary>
        public void SetControllerName(string a_sControllerName)
        {
            m_sControllerName = a_sControllerName;
        }

        /// <summary>
        /// Unlike SetFilterSettingsData, this always replaces the private instance, choosing a
        /// global or per-controller one from the argument. A null argument takes the else branch
        /// and then throws at CopyTo, so callers pass a non-null object.
        /// </summary>
        public void SetFilterData(DsFilterSettingsData a_FilterSettingsData)
        {
            if (a_FilterSettingsData != null && !a_FilterSettingsData.IsGlobalFilter)
            {
                m_FilterSettingsData = new DsFilterSettingsData();
            }
            else
            {
                m_FilterSettingsData = new DsFilterSettingsData(true);
            }

            a_FilterSettingsData.CopyTo(ref m_FilterSettingsData);

            m_RefFilterSettingsData = a_FilterSettingsData;
        }

        /// <summary>
        /// The reference is kept. In the global window, GetControllerWiseMsgDict replaces
        /// m_dictMsgIDs as soon as a message's controller is found in m_dictControllerVsMsgIDs.
        /// </summary>
        public void SetMsgIDs(ref Dictionary<uint, MessageData> a_dictMsgIDs)
        {
            m_dictMsgIDs = a_dictMsgIDs;
        }

        /// <summary>
        /// Stored by reference. Nothing else in this class reads the dictionary after it is
        /// assigned.
        /// </summary>
        public void SetControllerVsCANUniqueIDs(Dictionary<string, Dictionary<uint, uint>> a_dictControllerVsCANUniqueIDs)
        {
            m_dictControllerVsCANUniqueIDs = a_dictControllerVsCANUniqueIDs;
        }

        /// <summary>
        /// Global node filters look up a controller's node table in this dictionary by controller
        /// name.
        /// </summary>
        public void SetControllerVsNodeNameVsMsgIDs(Dictionary<string, Dictionary<string, Dictionary<uint, uint>>> a_dictControllerVsNodeVsMsgID)
        {
            m_dictControllerVsNodeVsMsgID = a_dictControllerVsNodeVsMsgID;
        }

        /// <summary>
        /// Initialize the Bus Monitoring Window ContextMenu
        /// </summary>
        private void InitializeBMWContextMenu()
        {
            // The container is created here and later also owns the image list built in
            // InitializeBusMonitorTreeListView, so the constructor must build this menu before any
            // window is opened.
            this.components = new System.ComponentModel.Container();

            this.contextMenuStripBMW = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuStaticMode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuFloatingMode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuHierarchical = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuNormal = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuByMessageID = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuByTime = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuLoad = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
            // 
            // contextMenuStripBMW
            // 
            this.contextMenuStripBMW.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuStaticMode,
            this.toolStripMenuFloatingMode,
            this.toolStripMenuSeparator,
            this.toolStripMenuLoad,
            this.toolStripMenuSave});
            // Item order is Static View, Floating View, separator, Load, Save. Initialize and
            // DeInitialize toggle Items[3], which is therefore Load.
            this.contextMenuStripBMW.Name = "contextMenuStripBMW";
            this.contextMenuStripBMW.Size = new System.Drawing.Size(184, 120);
            // 
            // StaticMode
            // 
            this.toolStripMenuStaticMode.Name = "StaticMode";
            this.toolStripMenuStaticMode.Size = new System.Drawing.Size(183, 22);
            this.toolStripMenuStaticMode.Text = "Static View";
            // Only Static View and the leaf items Normal, By Message ID and By Time handle clicks.
            // Floating View and Hierarchical Sorting only open submenus.
            this.toolStripMenuStaticMode.Click += new EventHandler(StaticMode_Click);
            // 
            // FloatingMode
            // 
            this.toolStripMenuFloatingMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuNormal,
            this.toolStripMenuHierarchical});
            this.toolStripMenuFloatingMode.Name = "FloatingMode";
            this.toolStripMenuFloatingMode.Size = new System.Drawing.Size(183, 22);
            this.toolStripMenuFloatingMode.Text = "Floating View";
            // 
            // Hierarchical
            // 
            this.toolStripMenuHierarchical.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuByMessageID,
            this.toolStripMenuByTime});
            this.toolStripMenuHierarchical.Name = "Hierarchical";
            this.toolStripMenuHierarchical.Size = new System.Drawing.Size(183, 22);
            this.toolStripMenuHierarchical.Text = "Hierarchical Sorting";            
            // 
            // Normal
            // 
            this.toolStripMenuNormal.Name = "Normal";
            this.toolStripMenuNormal.Size = new System.Drawing.Size(183, 22);
            this.toolStripMenuNormal.Text = "Normal Sorting";
            this.toolStripMenuNormal.Click += new EventHandler(toolStripMenuNormal_Click);

            // The sorting mode starts as normal here. OnOpenBusMonitoringWindow later overrides it
            // with the default.
            this.m_CurrEBMWSortingMode = EBMWSortingMode.EBMW_Normal;
            // 
            // tooltipsepatator
            // 
            this.toolStripMenuSeparator.Name = "tooltipsepatator";
            this.toolStripMenuSeparator.Size = new System.Drawing.Size(180, 6);

            // 
            // ByMessageID
            // 
            this.toolStripMenuByMessageID.Name = "ByMessageID";
            this.toolStripMenuByMessageID.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuByMessageID.Text = "By Message ID";
            this.toolStripMenuByMessageID.Click += new EventHandler(toolStripMenuByMessageID_Click);
            // 
            // ByTime
            // 
            this.toolStripMenuByTime.Name = "ByTime";
            this.toolStripMenuByTime.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuByTime.Text = "By Time";
            this.toolStripMenuByTime.Click += new EventHandler(toolStripMenuByTime_Click);
            // 
            // Load
            // 
            this.toolStripMenuLoad.Name = "Load";
            this.toolStripMenuLoad.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuLoad.Text = "Load";
            this.toolStripMenuLoad.Click += new EventHandler(toolStripMenuLoad_Click);
           
            // 
            // Save
            // 
            this.toolStripMenuSave.Name = "Save";
            this.toolStripMenuSave.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuSave.Text = "Save";
            this.toolStripMenuSave.Click += new EventHandler(toolStripMenuSave_Click);
        }

        /// <summary>
        /// Initialize the Bus Monitoring TreeListView.
        /// </summary>
        private void InitializeBusMonitorTreeListView()
        {            
            // Every window open calls this and builds new column, image-list and tree-list
            // objects, which replace the ones from the previous open.
            this.columnHeader1 = new STColumn();
            this.columnHeader2 = new STColumn();
            this.columnHeader3 = new STColumn();
            this.columnHeader4 = new STColumn();
            this.columnHeader5 = new STColumn();
            this.columnHeader6 = new STColumn();              
            this.columnHeader7 = new STColumn();
            this.columnHeader8 = new STColumn();

            this.imageList1 = new ImageList(this.components);

            this.BMWTreeListView = new STreeListView();
            //                  
            // BMWTreeListView
            //
            this.BMWTreeListView.EventRowsSwapped += new STreeListView.RowsSwapped(BMWTreeListView_RowsSwapped);
            // Row swaps keep m_dictMsgIDVsRowID in step with the displayed rows. Collapse and
            // expand events drive the on-demand signal decoding in BMWTreeListView_RowCollapsed.
            this.BMWTreeListView.EventRowCollapse += new STreeListView.RowCollapse(BMWTreeListView_RowCollapsed);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Time";
            this.columnHeader1.Width = 77;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "DeltaTime";
            this.columnHeader2.Width = 62;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "ID";
            this.columnHeader3.Width = 58;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Name";
            this.columnHeader4.Width = 54;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Dir";
            this.columnHeader5.Width = 29;
            //
            // columnHeader6
            //             
            this.columnHeader6.Text = "DLC";
            this.columnHeader6.Width = 32;
            //  
            // columnHeader7
            // 
            this.columnHeader7.Text = "Data";
            this.columnHeader7.Width = 155;            
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Controller";
            this.columnHeader8.Width = 65;

            // The global window gets an eighth column, Controller. It matches the extra cell that
            // AddBMWListItem and the hierarchical views add only when IsGlobalFilter is true.
            if (IsGlobalFilter)
            {
                this.BMWTreeListView.Columns.AddRange(new STColumn[] {
                this.columnHeader1,
                this.columnHeader2,
                this.columnHeader3,
                this.columnHeader4,
                this.columnHeader5,
                this.columnHeader6,
                this.columnHeader7,
                this.columnHeader8});
            }
            else
            {
                this.BMWTreeListView.Columns.AddRange(new STColumn[] {
                this.columnHeader1,
                this.columnHeader2,
                this.columnHeader3,
                this.columnHeader4,
                this.columnHeader5,
                this.columnHeader6,
                this.columnHeader7});
            }
            this.BMWTreeListView.AutoHeight = true;
            this.BMWTreeListView.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BMWTreeListView.ContextMenuStrip = contextMenuStripBMW;
            this.BMWTreeListView.ControlStyle = STControlStyles.OwnerDrawVariable;
            this.BMWTreeListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BMWTreeListView.GridColor = System.Drawing.Color.LightGray;
            this.BMWTreeListView.GridLines = STGridLines.Horizontal;
            this.BMWTreeListView.GridLineStyle = STGridLineStyles.Dot;
            this.BMWTreeListView.GridTypes = STGridTypes.DevelopmentMode;
            this.BMWTreeListView.HeaderHeight = 22;
            this.BMWTreeListView.HotItemTracking = true;
            this.BMWTreeListView.HotTrackingColor = System.Drawing.Color.LightGray;
            this.BMWTreeListView.ItemHeight = 17;
            // 
            // BMWTreeListView
            // 
            this.BMWTreeListView.Location = new System.Drawing.Point(0, 0);
            this.BMWTreeListView.Name = "BMWTreeListView";
            this.BMWTreeListView.ShowBorder = true;
            this.BMWTreeListView.ShowFocusRect = false;
            this.BMWTreeListView.Size = new System.Drawing.Size(457, 344);
            this.BMWTreeListView.TabIndex = 0;

            // Column captions depend on the show mode, which OnOpenBusMonitoringWindow sets before
            // calling this method.
            SwapColumnNames();
        }

        /// <summary>
        /// Shows decoded signals on demand. It acts only in static or floating mode and only when
        /// IsMsgSortEnabled, that is, in views with one message per row. Collapsing drops the
        /// signal rows and leaves a single empty child. Expanding rebuilds a MessageStruct from the
        /// row's ID, Controller and Data cells and decodes it with AddSignals. An exception while
        /// reading the cells leaves the row's children unchanged, because the catch is empty.
        /// </summary>
        private void BMWTreeListView_RowCollapsed(int RowIndex, bool IsCollapsed)
        {
            if (m_CurrEBMWMode != EBMWMode.EBMW_Static && m_CurrEBMWMode != EBMWMode.EBMW_Floating)
            {
                return;
            }

            if (!IsMsgSortEnabled)
            {
                return;
            }

            if (IsCollapsed)
            {
                BMWTreeListView.Items[RowIndex].SubItems.Clear();
                BMWTreeListView.Items[RowIndex].SubItems.Add("");
            }
            else
            {
                try
                {
                    var _tlvItem = BMWTreeListView.Items[RowIndex];
                    var _Msg = new MessageStruct();

                    // Cells are looked up by column name through GetColumnValue. A non-global view
                    // has no Controller column, so the controller comes back as an empty string,
                    // which GetCANUniqueID handles.
                    string _sID = GetColumnValue("ID", RowIndex);
                    string _sController = GetColumnValue("Controller", RowIndex);
                    string _sData = GetColumnValue("Data", RowIndex);

                    // Example: an ID cell "0x1A3" gives 419, and a Data cell " 01 02 03 04 05 06
                    // 07 08" gives the raw string "0102030405060708".
                    _Msg.m_ui32MsgID = GetMsgID(_sID);
                    _Msg.m_ui32CANUnqiueID = GetCANUniqueID(_sController);
                    _Msg.m_RawData = GetRawData(_sData);

                    _tlvItem.SubItems.Clear();
                    AddSignals(ref _tlvItem, _Msg);
                }
                catch { }
            }
        }

        /// <summary>
        /// Drops the first two characters whenever "0x" occurs, then parses the rest as
        /// hexadecimal. Both "0x1A3" and "1A3" give 419. An empty or null string reaches
        /// UInt32.Parse and throws, and the caller catches that.
        /// </summary>
        private uint GetMsgID(string MsgID)
        {
            if (!string.IsNullOrEmpty(MsgID) && MsgID.Contains("0x"))
            {
                MsgID = MsgID.Substring(2);
            }
            return UInt32.Parse(MsgID, System.Globalization.NumberStyles.HexNumber);
        }

        /// <summary>
        /// Column 0 is the row's own Text, the tree label. Column n for n ≥ 1 is
        /// m_TreeListItem.SubItems[n - 1], which matches the order in which AddBMWListItem adds
        /// cells. When no column has the given name, for example "Controller" in a non-global view,
        /// it returns an empty string.
        /// </summary>
        private string GetColumnValue(string ColumnName, int RowIdx)
        {
            var ColumnIdx = BMWTreeListView.GetColumnIndex(ColumnName); 
            if (ColumnIdx == -1)
            {
                return String.Empty;
            }

            var ReturnValue = String.Empty;
            var row = BMWTreeListView.Items[RowIdx];
            if (ColumnIdx == 0)
            {
                ReturnValue = row.Text;
            }
            else
            {
                ReturnValue = row.m_TreeListItem.SubItems[ColumnIdx - 1].Text;
            }
            return ReturnValue;
        }

        /// <summary>
        /// In the global window, or whenever a controller name is given, the ID comes from
        /// DsUtils.GetCANUniqueID. Otherwise it is the value of the first entry of
        /// m_dictCANUniqueIDs in enumeration order, or 0 when that dictionary is empty.
        /// </summary>
        private uint GetCANUniqueID(string Controller)
        {
            if (IsGlobalFilter || !String.IsNullOrEmpty(Controller))
            {
                return DsUtils.GetCANUniqueID(Controller); 
            }
            
            uint _CANUniqueID = 0;
            foreach (KeyValuePair<uint, uint> kvp in m_dictCANUniqueIDs)
            {
                _CANUniqueID = kvp.Value;
                break;
            }
            return _CANUniqueID; 
        }

        /// <summary>
        /// Splits on spaces and joins the pieces, turning a Data cell back into one hex string: "
        /// 0A 0B" becomes "0A0B". Empty or null input gives an empty string.
        /// </summary>
        private string GetRawData(string Rawdata)
        {
            if (string.IsNullOrEmpty(Rawdata))
            {
                return string.Empty;
            }
            string[] arr = Rawdata.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string strdata = string.Empty;
            foreach (string item in arr)
            {
                strdata += item;
            }
            return strdata;
        }

        /// <summary>
        /// Keeps m_dictMsgIDVsRowID in step when the tree list swaps two rows: the two message IDs
        /// mapped to those rows exchange row numbers. Example: {0x10→0, 0x20→1} with rows 0 and 1
        /// swapped becomes {0x10→1, 0x20→0}. Nothing changes unless both rows are mapped. If
        /// several IDs share a row number, the last one enumerated is used.
        /// </summary>
        private void BMWTreeListView_RowsSwapped(uint a_ui32PrevRow, uint a_ui32CurrRow)
        {
            if (m_dictMsgIDVsRowID.ContainsValue(a_ui32PrevRow) && m_dictMsgIDVsRowID.ContainsValue(a_ui32CurrRow))
            {
                uint l_ui32PrevMsgID = 0, l_ui32CurrMsgID = 0;

                foreach (KeyValuePair<uint, uint> kvpTemp in m_dictMsgIDVsRowID)
                {
                    if (kvpTemp.Value == a_ui32PrevRow)
                    {
                        l_ui32PrevMsgID = kvpTemp.Key;
                    }

                    else if (kvpTemp.Value == a_ui32CurrRow)
                    {
                        l_ui32CurrMsgID = kvpTemp.Key;
                    }
                }

                m_dictMsgIDVsRowID[l_ui32PrevMsgID] = a_ui32CurrRow;
                m_dictMsgIDVsRowID[l_ui32CurrMsgID] = a_ui32PrevRow;
            }
        }

        #region StaticView

        /// <summary>
        /// Acts only when leaving a floating view, so clicking Static View while already static
        /// does nothing. The sorting mode is kept, and ShowFilteredData rebuilds the view with one
        /// row per message ID.
        /// </summary>
        private void StaticMode_Click(Object sender, EventArgs e)
        {
            if (m_CurrEBMWMode == EBMWMode.EBMW_Floating)
            {
                toolStripMenuStaticMode.Checked = true;
                toolStripMenuNormal.Checked = false;
                toolStripMenuByMessageID.Checked = false;
                toolStripMenuByTime.Checked = false;

                m_CurrEBMWMode = EBMWMode.EBMW_Static;

                ShowFilteredData();
            }
        }
       
        #endregion


        #region FloatingView

        /// <summary>
        /// Does nothing when the view is already floating with normal sorting. Otherwise it updates
        /// the menu checks and rebuilds every row from m_MessageStructListLocal through
        /// ShowFilteredData. The wait cursor covers the rebuild.
        /// </summary>
        private void toolStripMenuNormal_Click(Object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor; 

            if (!(m_CurrEBMWMode == EBMWMode.EBMW_Floating &&
                    m_CurrEBMWSortingMode == EBMWSortingMode.EBMW_Normal))
            {
                toolStripMenuStaticMode.Checked = false;
                toolStripMenuNormal.Checked = true;
                toolStripMenuByMessageID.Checked = false;
                toolStripMenuByTime.Checked = false;

                m_CurrEBMWMode = EBMWMode.EBMW_Floating;
                m_CurrEBMWSortingMode = EBMWSortingMode.EBMW_Normal;

                ShowFilteredData();
            }

            Cursor.Current = Cursors.Arrow; 
        }

        /// <summary>
        /// Same pattern as the Normal handler. It switches to one parent row per message ID, with
        /// each stored message as a child.
        /// </summary>
        private void toolStripMenuByMessageID_Click(Object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor; 

            if (!(m_CurrEBMWMode == EBMWMode.EBMW_Floating &&
                  m_CurrEBMWSortingMode == EBMWSortingMode.EBMW_Hier_MsgID))
            {
                toolStripMenuStaticMode.Checked = false;
                toolStripMenuByMessageID.Checked = true;
                toolStripMenuNormal.Checked = false;
                toolStripMenuByTime.Checked = false;

                m_CurrEBMWMode = EBMWMode.EBMW_Floating;
                m_CurrEBMWSortingMode = EBMWSortingMode.EBMW_Hier_MsgID;

                ShowFilteredData();
            }

            Cursor.Current = Cursors.Arrow; 
        }

        /// <summary>
        /// Same pattern again. It switches to one parent row per distinct timestamp, and
        /// SwapColumnNames moves the Time caption into the first column.
        /// </summary>
        private void toolStripMenuByTime_Click(Object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor; 

            if (!(m_CurrEBMWMode == EBMWMode.EBMW_Floating &&
                   m_CurrEBMWSortingMode == EBMWSortingMode.EBMW_Hier_Time))
            {
                toolStripMenuStaticMode.Checked = false;
                toolStripMenuByTime.Checked = true;
                toolStripMenuNormal.Checked = false;
                toolStripMenuByMessageID.Checked = false;

                m_CurrEBMWMode = EBMWMode.EBMW_Floating;
                m_CurrEBMWSortingMode = EBMWSortingMode.EBMW_Hier_Time;

                ShowFilteredData();
            }

            Cursor.Current = Cursors.Arrow; 
        }

        #endregion

        /// <summary>
        /// Replaces all stored messages with those read from a CSV file. The Load item is disabled
        /// between Initialize and DeInitialize. A non-global window keeps only entries whose CAN
        /// unique ID it accepts; the global window keeps every non-null entry. The kept messages go
        /// through OperateLatestFilteredData with IsSaving false, so they are filtered and shown
        /// but not written to any log, and they stay in m_LatestMessageStructListLocal.
        /// </summary>
        private void toolStripMenuLoad_Click(Object sender, EventArgs e)
        {
            OpenFileDialog l_fileDlg = new OpenFileDialog();

            l_fileDlg.Title = "Open Log Data File";

            l_fileDlg.AddExtension = true;
            l_fileDlg.RestoreDirectory = true;
            l_fileDlg.Filter = "CAN Logging files (*.csv)|*.csv";

            if (System.Windows.Forms.DialogResult.OK == l_fileDlg.ShowDialog())
            {
                Cursor.Current = Cursors.WaitCursor; 

                string l_sLoadLogFileName = l_fileDlg.FileName;

                if (String.IsNullOrEmpty(l_sLoadLogFileName))
                {
                    return;
                }

                try
                {
                    // A null result is reported as an invalid file, and nothing stored or shown is
                    // cleared.
                    MessageStruct[] l_ArrMessageStruct = m_CSVFileHandler.ReadData(l_fileDlg.FileName);

                    if (l_ArrMessageStruct == null)
                    {
                        MessageBox.Show(GUIResource.STR_MSG_BMW_LOG_INVALID_FILE, "CAN Navigator", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Clearing happens only after a successful read, so an unreadable file leaves
                    // the current view untouched. Row maps and rows exist only while the window is
                    // open, hence the guard.
                    m_MessageStructListLocal.Clear();
                    m_LatestMessageStructListLocal.Clear();
                    m_dictMsgIDVsMsgStructListLocal.Clear();

                    if (m_bIsMonitoringWindowOpen)
                    {
                        m_dictMsgIDVsRowID.Clear();
                        m_dictTimeVsRowID.Clear();
                        BMWTreeListView.Items.Clear();
                        BMWTreeListView.Invalidate();
                    }


                    int l_i32Count = l_ArrMessageStruct.Length;

                    if (IsGlobalFilter)
                    {
                        for (int l_i32Index = 0; l_i32Index < l_i32Count; l_i32Index++)
                        {
                            if (l_ArrMessageStruct[l_i32Index] != null)
                            {
                                m_LatestMessageStructListLocal.Add(l_ArrMessageStruct[l_i32Index]);
                            }
                        }
                    }
                    else
                    {
                        for (int l_i32Index = 0; l_i32Index < l_i32Count; l_i32Index++)
                        {
                            if ((l_ArrMessageStruct[l_i32Index] != null)
                                   && m_dictCANUniqueIDs.ContainsKey(l_ArrMessageStruct[l_i32Index].m_ui32CANUnqiueID))
                            {
                                m_LatestMessageStructListLocal.Add(l_ArrMessageStruct[l_i32Index]);
                            }
                        }
                    }

                    // If every entry was filtered out, for example in a file recorded for another
                    // controller, the stores stay empty and the method stops here.
                    if (m_LatestMessageStructListLocal.Count == 0)
                    {
                        MessageBox.Show(GUIResource.STR_MSG_BMW_LOG_INVALID_MESSAGES, "CAN Navigator", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                catch(Exception)
                {
                    // An exception while reading shows the same invalid-file message but does not
                    // return. Captioning, processing and sorting below still run on whatever was
                    // queued.
                    MessageBox.Show(GUIResource.STR_MSG_BMW_LOG_INVALID_FILE, "CAN Navigator", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                SwapColumnNames();

                // With IsSaving false, OperateLatestFilteredData reads the queue by index instead
                // of dequeuing, and skips CSV writing.
                OperateLatestFilteredData(false);

                BMWTreeListView.SortColumn();

                Cursor.Current = Cursors.Arrow; 
            }
        }

        /// <summary>
        /// The dialog's FileOk handler does the writing, so it can cancel the close and keep the
        /// dialog open when the chosen file is read-only.
        /// </summary>
        private void toolStripMenuSave_Click(Object sender, EventArgs e)
        {
            SaveFileDialog l_fileDlg = new SaveFileDialog();
            
            l_fileDlg.FileOk += new System.ComponentModel.CancelEventHandler(SaveToCSVFile);
            
            l_fileDlg.AddExtension = true;
            l_fileDlg.DefaultExt = "csv";
            l_fileDlg.OverwritePrompt = true;
            l_fileDlg.RestoreDirectory = true;
            l_fileDlg.FileName = "LogDataFile1.csv";
            l_fileDlg.Filter = "CAN Logging files (*.csv)|*.csv";
            l_fileDlg.Title = "Save Log Data";

            l_fileDlg.ShowDialog();
        }

        /// <summary>
        /// Save the data in the list 
        /// </summary>
        private void SaveToCSVFile(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Any exception during saving is swallowed by the empty catch, and the dialog then
            // closes normally. e.Cancel is set only for a file that is not writable.
            try
            {
                if (sender is SaveFileDialog)
                {
                    if (IsFileWritable(((SaveFileDialog)sender).FileName))
                    {
                        //Copy data to list
                        MessageStruct[] l_ArrMessageStruct = new MessageStruct[m_MessageStructListLocal.Count];

                        // This is a snapshot of every accepted message of the session, not only
                        // the visible rows, so the saved file is the same whatever view mode is
                        // active.
                        m_MessageStructListLocal.CopyTo(l_ArrMessageStruct);

                        bool l_bInitialized = false;

                        Cursor.Current = Cursors.WaitCursor; 

                        // Re-initializes the shared m_CSVFileHandler with the chosen path. Live
                        // logging in OperateLatestFilteredData passes its own file name to
                        // CheckFileName before each write.
                        l_bInitialized = m_CSVFileHandler.Initialize(((SaveFileDialog)sender).FileName);

                        if (l_bInitialized)
                        {
                            // After a write, ResetSession switches both file modes to Append. A
                            // save always recreates the chosen file.
                            m_CSVFileHandler.WriteData(l_ArrMessageStruct, FileMode.Create);
                            ResetSession();
                        }

                        Cursor.Current = Cursors.Arrow; 
                    }

                    else
                    {
                        MessageBox.Show(GUIResource.STR_MSG_FILTER_WRITEPROTECTED_FILE, "CAN Navigator", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.Cancel = true;//To retain Save As dialog
                        return;
                    }
                }
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Check if the file is writable
        /// </summary>
        private bool IsFileWritable(string FilePath)
        {
            // An existing file counts as writable unless its read-only attribute is set, and a
            // missing file always counts as writable. An exception, such as one thrown by the
            // FileInfo constructor for an invalid path, gives false. Folder permissions are not
            // examined.
            try
            {
                FileInfo fi = new FileInfo(FilePath);

                if (File.Exists(FilePath))
                {
                    return !fi.IsReadOnly;
                }
                else
                {
                    return true;
                }
            }

            catch { }

            return false;
        }

        
        
        /// <summary>
        /// Apply the filter and get an boolean variable to determine the res
        /// </summary>
        public bool ApplyFilterOnMessage(MessageStruct a_MessageStruct)
        {
            // The result starts false, so an empty item list rejects the message. Items are
            // checked in array order. A matching Stop item, or a Pass item that does not match,
            // returns false at once. Nothing sets the result back to false, so once an item passes
            // the message, only a later early return rejects it. Example with one Pass item for
            // 0x100 in both directions: 0x100 passes and 0x200 is rejected. With one Stop item for
            // 0x100: 0x200 passes and 0x100 is rejected.
            bool l_bResult = false;

            try
            {
                if (DsBusManagerWrapperDefines.UnFilteredBMWFilterID == m_ui32FilterID)
                {
                    l_bResult = true;
                }
                else
                {
                    DSFilterItemData[] l_FilterItemData;

                    // The global window filters with the items of the message's own controller
                    // plus every range item. A null array from ControllerSpecificFilterItems
                    // rejects the message below.
                    if (IsGlobalFilter)
                    {
                        l_FilterItemData = ControllerSpecificFilterItems(a_MessageStruct.m_ui32CANUnqiueID, m_FilterSettingsData.FilterItemData);
                    }
                    
                    else
                    {
                        l_FilterItemData = m_FilterSettingsData.FilterItemData;
                    }
                    

                    if(l_FilterItemData == null)
                    {
                        return false;
                    }

                    for (int l_i32Index = 0; l_i32Index < l_FilterItemData.Length; l_i32Index++)
                    {
                        switch (l_FilterItemData[l_i32Index].FilterType)
                        {
                            case EFilterType.EFilterType_Message:
                                {
                                    if (System.Convert.ToUInt32(l_FilterItemData[l_i32Index].IdentifierRangeFrom) == a_MessageStruct.m_ui32MsgID)
                                    {
                                        // The message's m_byDirection plus one is compared with
                                        // the item's EMessageDirection. The views apply the same
                                        // shift, showing m_byDirection 0 as RX and 1 as TX.
                                        // ERXTXMessage items match either direction. A matching ID
                                        // with the wrong direction leaves the result unchanged.
                                        if ((l_FilterItemData[l_i32Index].FilterDirection == (EMessageDirection)(a_MessageStruct.m_byDirection + 1)) ||
                                            (l_FilterItemData[l_i32Index].FilterDirection == EMessageDirection.ERXTXMessage))
                                        {
                                            if (EFilterMode.EFilterMode_Pass == l_FilterItemData[l_i32Index].FilterMode)
                                            {
                                                l_bResult = true;
                                            }
                                            else
                                            {
                                                return false;
                                            }
                                        }
                                    }
                                    else if (EFilterMode.EFilterMode_Pass == l_FilterItemData[l_i32Index].FilterMode)
                                    {
                                        // A Pass item naming another ID rejects the message
                                        // immediately, without looking at later items.
                                        return false;
                                    }
                                    else
                                    {
                                        l_bResult = true;
                                    }
                                }
                                break;

                            case EFilterType.EFilterType_Range:
                                {
                                    // Both ends of the range are included. A range 0x100–0x1FF
                                    // matches 0x100, 0x150 and 0x1FF but not 0x200. Outside the
                                    // range the same Pass and Stop rule as for single-message
                                    // items applies.
                                    if ((System.Convert.ToUInt32(l_FilterItemData[l_i32Index].IdentifierRangeFrom) <= a_MessageStruct.m_ui32MsgID) &&
                                        (System.Convert.ToUInt32(l_FilterItemData[l_i32Index].IdentifierRangeTo) >= a_MessageStruct.m_ui32MsgID)
                                       )
                                    {
                                        if ((l_FilterItemData[l_i32Index].FilterDirection == (EMessageDirection)(a_MessageStruct.m_byDirection + 1)) ||
                                            (l_FilterItemData[l_i32Index].FilterDirection == EMessageDirection.ERXTXMessage))
                                        {

                                            if (EFilterMode.EFilterMode_Pass == l_FilterItemData[l_i32Index].FilterMode)
                                            {
                                                l_bResult = true;
                                            }
                                            else
                                            {
                                                return false;
                                            }
                                        }
                                    }

                                    else if (EFilterMode.EFilterMode_Pass == l_FilterItemData[l_i32Index].FilterMode)
                                    {
                                        return false;
                                    }

                                    else
                                    {
                                        l_bResult = true;
                                    }
                                }
                                break;

                            case EFilterType.EFilterType_Node:
                                {
                                    // In the global window a node item applies only to messages
                                    // from its own controller; items for other controllers are
                                    // skipped and change nothing. A non-global window applies
                                    // every node item.
                                    if (!IsGlobalFilter ||
                                        (l_FilterItemData[l_i32Index].CANUniqueID == a_MessageStruct.m_ui32CANUnqiueID))
                                    {
                                        // Membership comes from the node's message-ID table, which
                                        // the global window selects by the message's controller.
                                        if (DoesMessageIDBelongsToNode(l_FilterItemData[l_i32Index].FilterItemName, a_MessageStruct.m_ui32MsgID, a_MessageStruct.m_ui32CANUnqiueID))
                                        {
                                            if ((l_FilterItemData[l_i32Index].FilterDirection == (EMessageDirection)(a_MessageStruct.m_byDirection + 1)) ||
                                                (l_FilterItemData[l_i32Index].FilterDirection == EMessageDirection.ERXTXMessage))
                                            {
                                                if (EFilterMode.EFilterMode_Pass == l_FilterItemData[l_i32Index].FilterMode)
                                                {
                                                    l_bResult = true;
                                                }
                                                else
                                                {
                                                    return false;
                                                }
                                            }
                                        }
                                        
                                        else if (EFilterMode.EFilterMode_Pass == l_FilterItemData[l_i32Index].FilterMode)
                                        {
                                            return false;
                                        }

                                        else
                                        {
                                            l_bResult = true;
                                        }
                                    }
                                }
                                break;

                            default:
                                {
                                    // An unknown filter type raises a warning dialog for every
                                    // message that reaches it, and that message is rejected.
                                    long DlgResult = 0;
                                    m_ErrorModuleSupporter.CreateWarning((long)(DSErrorConstants.IDS_GETINVALIDFILTERID_ERROR), null, null, ErrorModuleSupporter.DSERRBMW_DialogEnum.ERRBMW_DIALOG_OK, ref DlgResult);
                                }
                                return false;
                        }
                    }
                }
            }

            catch
            {
            }

            // An exception inside the loop is swallowed, and the result built so far is returned.
            // For example, the method returns true if an earlier item had already passed the
            // message.
            return l_bResult;
        }

        /// <summary>
        /// Keeps every range item regardless of controller, plus message and node items whose
        /// CANUniqueID equals the given one, in their original order. A null item array throws
        /// inside the try, and the method returns null.
        /// </summary>
        public DSFilterItemData[] ControllerSpecificFilterItems(uint a_CANUniqueID, DSFilterItemData[] a_FilterItems)
        {
            List<DSFilterItemData> _ListFilterInfo = null;
            try
            {
                _ListFilterInfo = new List<DSFilterItemData>();
                
                foreach (DSFilterItemData item in a_FilterItems)
                {
                    if (item.FilterType == EFilterType.EFilterType_Range)
                    {
                        _ListFilterInfo.Add(item);
                    }
                    else if (item.CANUniqueID == a_CANUniqueID)
                    {
                        _ListFilterInfo.Add(item);
                    }
                }
            }
            catch
            {
                return null;
            }
            return _ListFilterInfo.ToArray();
        }

        /// <summary>
        /// Check Nodename exists
        /// </summary>
        private bool IsMsgIdExists(Dictionary<string, Dictionary<uint, uint>> a_dictNodeVsMsgIDs, string a_sNodeName, uint a_ui32MsgID)
        {
            // Returns true only when the node name is a key and its inner dictionary has the
            // message ID as a key; the inner values are never read. A null dictionary or null node
            // name throws inside the try and gives false.
            bool l_bResult = false;

            try
            {
                if ((a_dictNodeVsMsgIDs.ContainsKey(a_sNodeName)) &&
                    (a_dictNodeVsMsgIDs[a_sNodeName].ContainsKey(a_ui32MsgID)))
                {
                    l_bResult = true;
                }
            }

            catch
            {
                l_bResult = false;
            }

            return l_bResult;
        }

        /// <summary>
        /// Check if the message ID belongs to node.
        /// </summary>
        private bool DoesMessageIDBelongsToNode(string a_sNodeName, uint a_ui32MsgID, uint a_CANUniqueId)
        {
            // In the global window the node table is taken from m_dictControllerVsNodeVsMsgID
            // under the controller name of the message's CAN unique ID. A non-global window uses
            // m_dictNodenameVsMsdgIDs. If there is no table, the message does not belong to the
            // node.
            string CurrentController = string.Empty;
            
            CurrentController = GetControllerName(a_CANUniqueId);
            
            Dictionary<string, Dictionary<uint, uint>> NodeVsDictMsgIDVSRamTblIdx = null;

            if (IsGlobalFilter)
            {
                if (m_dictControllerVsNodeVsMsgID.ContainsKey(CurrentController))
                {
                    NodeVsDictMsgIDVSRamTblIdx = m_dictControllerVsNodeVsMsgID[CurrentController];
                }
            }

            else
            {
                NodeVsDictMsgIDVSRamTblIdx = m_dictNodenameVsMsdgIDs;
            }

            if (NodeVsDictMsgIDVSRamTblIdx == null)
            {
                return false;
            }
            return IsMsgIdExists(NodeVsDictMsgIDVSRamTblIdx, a_sNodeName, a_ui32MsgID);
        }




        /// <summary>
        /// Get the Parent window Handle
        /// </summary>
        public object GetParentWindow()
        {
            return m_objParent;
        }

        /// <summary>
        /// ReSize the Bus Monitor Window
        /// </summary>
        public bool ReSizeBusMonitorWindow(int a_i32Height, int a_i32Width)
        {
            // The arguments arrive as height, then width, and go into Size as width, height. The
            // tree list only exists after OnOpenBusMonitoringWindow. The method always returns
            // true.
            this.BMWTreeListView.Size = new System.Drawing.Size(a_i32Width, a_i32Height);

            return true;
        }

        /// <summary>
        /// Worker loop. Each signal from TriggerThread processes the messages queued at that
        /// moment, with IsSaving true, which dequeues them and writes the logs. An AutoResetEvent
        /// stays set only once, so several signals during one pass lead to a single next pass. The
        /// loop ends only through an exception, such as the ThreadAbortException raised by
        /// Thread.Abort in the open, close and configuration-close methods, which the catch
        /// absorbs.
        /// </summary>
        public void UpdateUI()
        {
            try
            {
                while (true)
                {
                    m_AutoResetEvent.WaitOne();

                    OperateLatestFilteredData(true); 
                }
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Producer side of the queue, active only during a session. A non-global window keeps the
        /// messages whose CAN unique ID is in m_dictCANUniqueIDs; the global window keeps all of
        /// them. Each add takes the same lock that GetMessageToDisplay takes when it dequeues.
        /// Nothing is processed until TriggerThread is called.
        /// </summary>
        public void SetCurrentMessageDataList(MessageStruct[] l_ArrMessageStruct)
        {
            if (m_bIsMonitoringStarted)
            {
                int l_i32Count = l_ArrMessageStruct.Length;
                for (int l_i32Index = 0; l_i32Index < l_i32Count; l_i32Index++)
                {
                    if (!IsGlobalFilter)
                    {
                        if((m_dictCANUniqueIDs.ContainsKey(l_ArrMessageStruct[l_i32Index].m_ui32CANUnqiueID)))
                        {
                            lock (m_LatestMessageStructListLocal)
                            {
                                m_LatestMessageStructListLocal.Add(l_ArrMessageStruct[l_i32Index]);
                            }
                        }
                    }
                    else
                    {
                        lock (m_LatestMessageStructListLocal)
                        {
                            m_LatestMessageStructListLocal.Add(l_ArrMessageStruct[l_i32Index]);
                        }
                    }

                    // The started flag is checked again after every message, so a DeInitialize
                    // from another thread stops a batch partway through.
                    if (!m_bIsMonitoringStarted)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Wakes the worker only during a session. Signals before Initialize or after DeInitialize
        /// are dropped.
        /// </summary>
        public void TriggerThread()
        {
            if (m_bIsMonitoringStarted)
            {
                m_AutoResetEvent.Set();
            }
        }

        /// <summary>
        /// Builds the view from scratch: new row maps, the default mode with matching menu checks,
        /// and a new tree list placed into the host window and shown. Stored messages are not drawn
        /// here; rows appear as new messages are processed or when a view mode is chosen from the
        /// menu.
        /// </summary>
        public void OnOpenBusMonitoringWindow()
        {
            m_dictMsgIDVsRowID = new Dictionary<uint, uint>();
            m_dictTimeVsRowID = new Dictionary<double, uint>();

            m_CurrEBMWMode = DsBusManagerWrapperDefines.DEFALUT_MODE;
            m_CurrEBMWSortingMode = DsBusManagerWrapperDefines.DEFAULT_SORTING_MODE;
            SetContextMenuChecks(m_CurrEBMWMode, m_CurrEBMWSortingMode);

            InitializeBusMonitorTreeListView();
            // The host handle is unboxed as int before it is converted to IntPtr, so SetBMWHandle
            // must have stored a boxed int.
            SetParent(this.BMWTreeListView.Handle, (IntPtr)(int)m_objParent);
            this.BMWTreeListView.Show();

            this.BMWTreeListView.IsMsgSortEnbale = IsMsgSortEnabled;
            
            m_bIsMonitoringWindowOpen = true;

            // Only a filtered window reports its open state back to the caller's settings object.
            if (m_RefFilterSettingsData != null)
            {
                if (m_ui32FilterID != DsBusManagerWrapperDefines.UnFilteredBMWFilterID)
                {
                    m_RefFilterSettingsData.MonitorWindowOpen = true;
                }
            }

            // The worker is replaced. Abort ends the current thread, possibly in the middle of a
            // pass, and the new thread waits for the next signal. Messages still queued stay in
            // m_LatestMessageStructListLocal.
            m_Thread.Abort();
            m_Thread = null;
            m_Thread = new Thread(this.UpdateUI);
            m_Thread.Start();
        }

        /// <summary>
        /// Marks the window closed. Processing then keeps storing and logging messages without
        /// touching the tree list. The worker thread is replaced the same way as in
        /// OnOpenBusMonitoringWindow.
        /// </summary>
        public void OnCloseBusMonitoringWindow()
        {
            m_bIsMonitoringWindowOpen = false;

            if (m_RefFilterSettingsData != null)
            {
                m_RefFilterSettingsData.MonitorWindowOpen = false;
            }

            m_Thread.Abort();
            m_Thread = null;
            m_Thread = new Thread(this.UpdateUI);
            m_Thread.Start();
        }

        /// <summary>
        /// True for the three static modes and for floating normal, the views in which each
        /// top-level row stands for one message. The hierarchical floating views give false. The
        /// value sets the tree list's IsMsgSortEnbale flag and gates signal expansion in
        /// BMWTreeListView_RowCollapsed.
        /// </summary>
        private bool IsMsgSortEnabled
        {
            get
            {
                EBMWShowMode showMode = (EBMWShowMode)((ushort)(m_CurrEBMWMode) | (ushort)(m_CurrEBMWSortingMode));

                return (showMode == EBMWShowMode.EBMW_StaticNormal ||
                        showMode == EBMWShowMode.EBMW_StaticHier_MsgID ||
                        showMode == EBMWShowMode.EBMW_StaticHier_Time ||
                        showMode == EBMWShowMode.EBMW_FloatinNormal);
            }
        }

        /// <summary>
        /// Rebuilds the whole view from the stored messages after a mode change. Whatever the mode,
        /// an open window is shown, cleared and recaptioned before the switch picks a builder.
        /// Hidden adds nothing but still sorts; an invalid mode raises a warning and skips sorting.
        /// It uses BMWTreeListView directly, so it runs on the UI thread after a window has been
        /// opened, as the menu handlers do.
        /// </summary>
        public void ShowFilteredData()
        {
            EBMWShowMode l_BMWShowMode = (EBMWShowMode)((ushort)(m_CurrEBMWMode) | (ushort)(m_CurrEBMWSortingMode));

            BMWTreeListView.IsMsgSortEnbale = IsMsgSortEnabled;

            if (m_bIsMonitoringWindowOpen)
            {
                if ((l_BMWShowMode == EBMWShowMode.EBMW_StaticNormal) ||
                     (l_BMWShowMode == EBMWShowMode.EBMW_StaticHier_MsgID) ||
                     (l_BMWShowMode == EBMWShowMode.EBMW_StaticHier_Time) ||
                     (l_BMWShowMode == EBMWShowMode.EBMW_FloatinNormal))
                {
                    this.BMWTreeListView.Show();
                    this.BMWTreeListView.Items.Clear();
                    SwapColumnNames();
                }
                else
                {
                    this.BMWTreeListView.Show();
                    this.BMWTreeListView.Items.Clear();
                    SwapColumnNames();
                }
            }

            bool IsSort = true;

            switch (l_BMWShowMode)
            {
                case EBMWShowMode.EBMW_StaticNormal:
                case EBMWShowMode.EBMW_StaticHier_MsgID:
                case EBMWShowMode.EBMW_StaticHier_Time:
                    ShowFilteredData_Static();
                    break;

                case EBMWShowMode.EBMW_FloatinNormal:
                    ShowFilteredData_FloatingNormal();
                    break;

                case EBMWShowMode.EBMW_FloatingHier_MsgID:
                    ShowFilteredData_FloatingHier_MsdID();
                    break;

                case EBMWShowMode.EBMW_FloatingHier_Time:
                    ShowFilteredData_FloatingHier_Time();
                    break;

                case EBMWShowMode.EBMW_Hidden:
                    // Do Nothing. Should not come here.
                    break;

                default:
                case EBMWShowMode.EBMW_Invalid:
                    {
                        long DlgResult = 0;
                        m_ErrorModuleSupporter.CreateWarning((long)(DSErrorConstants.IDS_ERROR_INVALID_SHOWSORTING_MODE), null, null, ErrorModuleSupporter.DSERRBMW_DialogEnum.ERRBMW_DIALOG_OK, ref DlgResult);

                        IsSort = false;
                    }
                    break;
            }

            if (IsSort)
            {
                BMWTreeListView.SortColumn();
            }
        }

        /// <summary>
        /// Core processing pass. A message is kept when it passes the filter and, if its ID is
        /// defined, when its direction fits the definition, where a definition direction of 3
        /// accepts either direction. Each kept message is drawn if the window is open, then added
        /// to its per-ID list, the session list and this pass's batch; the batch is then logged for
        /// a non-global window. If m_dictMsgIDs is null, every message is dropped. An exception
        /// ends the pass with an error, and messages already dequeued are not requeued.
        /// </summary>
        public void OperateLatestFilteredData(bool IsSaving)
        {
            try
            {
                MessageStruct l_MessageStruct;

                List<MessageStruct> l_MsgStructListLatest;

                // Snapshot of the count. With IsSaving true each step removes the head, so exactly
                // the messages present now are consumed, and later arrivals wait for the next
                // pass. Example: 5 queued, and 2 more added during the pass: 5 are processed and 2
                // remain.
                int l_i32MaxElemCnt = m_LatestMessageStructListLocal.Count;

                List<MessageStruct> l_MsgStructListUnfilteredTemp = new List<MessageStruct>();

                uint l_ui32UnfilteredKBytes = 0;

                if (m_LatestMessageStructListLocal.Count > 0)
                {
                    for (int l_i32Index = 0; l_i32Index < l_i32MaxElemCnt; l_i32Index++)
                    {
                        l_MessageStruct = GetMessageToDisplay(l_i32Index, IsSaving);

                        if (IsGlobalFilter)
                        {
                            // In the global window, m_dictMsgIDs is pointed at this message's
                            // controller definitions before the name and direction lookups below.
                            GetControllerWiseMsgDict(l_MessageStruct.m_ui32CANUnqiueID);
                        }

                        if (m_dictMsgIDs != null)
                        {
                            if (m_dictMsgIDs.ContainsKey(l_MessageStruct.m_ui32MsgID))
                            {
                                // Example: m_byDirection 0 plus one is 1, which fits a definition
                                // direction of 1 or 3 but not 2. Because of && short-circuiting,
                                // the filter is consulted only after the direction check succeeds,
                                // and never for the unfiltered window.
                                if (((l_MessageStruct.m_byDirection + 1) == (sbyte)m_dictMsgIDs[l_MessageStruct.m_ui32MsgID].m_iMessageDirection ||
                                     3 == m_dictMsgIDs[l_MessageStruct.m_ui32MsgID].m_iMessageDirection) &&
                                    ((DsBusManagerWrapperDefines.UnFilteredBMWFilterID == m_ui32FilterID) ||
                                     (ApplyFilterOnMessage(l_MessageStruct))))
                                {
                                    if (!m_dictMsgIDVsMsgStructListLocal.ContainsKey(l_MessageStruct.m_ui32MsgID))
                                    {
                                        l_MsgStructListLatest = new List<MessageStruct>();
                                        m_dictMsgIDVsMsgStructListLocal[l_MessageStruct.m_ui32MsgID] = l_MsgStructListLatest;
                                    }
                                    else
                                    {
                                        l_MsgStructListLatest = m_dictMsgIDVsMsgStructListLocal[l_MessageStruct.m_ui32MsgID];
                                    }

                                    // RowIndex is the message's position in
                                    // m_MessageStructListLocal, assigned just before the add.
                                    // AddBMWListItem stores it as the row's Tag.
                                    l_MessageStruct.RowIndex = m_MessageStructListLocal.Count;

                                    if (m_bIsMonitoringWindowOpen)
                                    {
                                        ShowLatestFilteredData(l_MessageStruct);
                                    }
                                    l_MsgStructListLatest.Add(l_MessageStruct);
                                    l_MsgStructListUnfilteredTemp.Add(l_MessageStruct);

                                    m_MessageStructListLocal.Add(l_MessageStruct);
                                }
                            }
                            else if ((DsBusManagerWrapperDefines.UnFilteredBMWFilterID == m_ui32FilterID) ||
                                (ApplyFilterOnMessage(l_MessageStruct))
                                )
                            {
                                // Undefined IDs skip the direction check and depend on the filter
                                // alone; the unfiltered window keeps them all.
                                if (!m_dictMsgIDVsMsgStructListLocal.ContainsKey(l_MessageStruct.m_ui32MsgID))
                                {
                                    l_MsgStructListLatest = new List<MessageStruct>();
                                    m_dictMsgIDVsMsgStructListLocal[l_MessageStruct.m_ui32MsgID] = l_MsgStructListLatest;
                                }
                                else
                                {
                                    l_MsgStructListLatest = m_dictMsgIDVsMsgStructListLocal[l_MessageStruct.m_ui32MsgID];
                                }

                                l_MessageStruct.RowIndex = m_MessageStructListLocal.Count;

                                if (m_bIsMonitoringWindowOpen)
                                {
                                    ShowLatestFilteredData(l_MessageStruct);
                                }
                                l_MsgStructListLatest.Add(l_MessageStruct);
                                l_MsgStructListUnfilteredTemp.Add(l_MessageStruct);

                                m_MessageStructListLocal.Add(l_MessageStruct);
                            }
                        }
                    }
                }


                // Only the messages accepted in this pass are logged, so each message is written
                // to the log once.
                MessageStruct[] l_MsgStructUnfiltered = l_MsgStructListUnfilteredTemp.ToArray();

                // A global window logs nothing here. A filtered window with active logging writes
                // every batch when logging is continuous. When logging is timed, it writes while
                // m_bCanStartLogging holds. The unfiltered window writes to the controller's own
                // .csv file. Only passes with IsSaving true, that is the live worker's passes,
                // write anything.
                if (!IsGlobalFilter)
                {                    
                    if ((IsSaving) &&
                    (DsBusManagerWrapperDefines.UnFilteredBMWFilterID != m_ui32FilterID) &&
                    (Convert.ToBoolean(m_FilterSettingsData.FilterLogSettings.ActiveLogging)))
                    {
                        if (m_FilterSettingsData.FilterLogSettings.ContinuousLogging)
                        {
                            m_CSVFileHandler.CheckFileName(m_FilterSettingsData.FilterLogSettings.FilterLogFileName.Trim());

                            l_ui32UnfilteredKBytes = m_CSVFileHandler.WriteData(l_MsgStructUnfiltered, m_FileModeFiltered);
                        }
                        else
                        {
                            if (m_bCanStartLogging)
                            {
                                m_CSVFileHandler.CheckFileName(m_FilterSettingsData.FilterLogSettings.FilterLogFileName.Trim());

                                l_ui32UnfilteredKBytes = m_CSVFileHandler.WriteData(l_MsgStructUnfiltered, m_FileModeFiltered);
                            }
                            else
                            {
                                // Timed logging has expired, so nothing is written. The timer
                                // keeps firing, because the Elapsed handler does not stop it, and
                                // it is stopped here instead.
                                m_CSVLoggingTimer.Stop();
                            }
                        }
                    }
                    
                    else if ((IsSaving) &&
                        (DsBusManagerWrapperDefines.UnFilteredBMWFilterID == m_ui32FilterID))
                    {
                        string FileName = m_sControllerName + ".csv";
                        if (m_sControllerName != DsBusManagerWrapperDefines.RootController)
                        {
                            m_CSVFileHandler.CheckFileName(FileName);

                            l_ui32UnfilteredKBytes = m_CSVFileHandler.WriteData(l_MsgStructUnfiltered, m_FileModeUnfiltered);
                        }
                    }
                    

                    // Debug log controlled by a constant. m_DataLogger exists only after
                    // Initialize has run with LOGDATA equal to 1.
                    if (DsBusManagerWrapperDefines.LOGDATA == 1)
                    {
                        m_DataLogger.WriteData(l_MsgStructUnfiltered);
                    }  
                  
                }

                // A write that reports a non-zero size switches both modes to Append. The first
                // batch of a session therefore replaces the file and later batches extend it.
                // Example: a session starts with Create, and the first batch reports 2 KB, so
                // Append is used from then on. While every write reports 0, the next write still
                // uses Create.
                if (l_ui32UnfilteredKBytes != 0)
                {
                    ResetSession();    // Resetting Session mode to fileappend to continuous log mode for File logging
                }

            }

            catch(Exception)
            {
                // An exception in the pass reports IDS_ERROR_OPERATING_FILTER_DATA instead of
                // ending the worker loop.
                DsUtils.ShowError(DSErrorConstants.IDS_ERROR_OPERATING_FILTER_DATA, string.Empty);
            }
        }

        /// <summary>
        /// Live passes (IsSaving true) dequeue the head under the lock and ignore Index. File loads
        /// read by Index and leave the list intact. Example: for the queue [A, B, C], three calls
        /// with IsSaving true return A, B, C and leave it empty. With IsSaving false, indexes 0–2
        /// return A, B, C, and the queue keeps all three.
        /// </summary>
        private MessageStruct GetMessageToDisplay(int Index, bool IsSaving)
        {
            MessageStruct l_MessageStruct;

            if (IsSaving)
            {
                lock (m_LatestMessageStructListLocal)
                {
                    l_MessageStruct = m_LatestMessageStructListLocal[0];
                    m_LatestMessageStructListLocal.RemoveAt(0);
                }
            }
            else
            {
                l_MessageStruct = m_LatestMessageStructListLocal[Index];
            }

            return l_MessageStruct;
        }

        /// <summary>
        /// Builds one row per message ID, showing the newest message by m_dTime. The row map is
        /// rebuilt from scratch, and each row index is recorded so AddItems can update that row
        /// later.
        /// </summary>
        public void ShowFilteredData_Static()
        {
            m_dictMsgIDVsRowID.Clear();

            foreach (KeyValuePair<uint, List<MessageStruct>> kvp in m_dictMsgIDVsMsgStructListLocal)
            {
                int l_i32Count = kvp.Value.Count;

                double l_dLatestTime = 0;

                int l_i32LatestMsgIndex = 0;

                //Get latest time
                for (int l_i32Index = 0; l_i32Index < l_i32Count; l_i32Index++)
                {
                    // The comparison is strict: on equal times the earlier entry wins, and if no
                    // time is above 0 the first entry is shown. Example: times [1.2, 3.4, 3.4]
                    // select index 1.
                    if (l_dLatestTime < kvp.Value[l_i32Index].m_dTime)
                    {
                        l_dLatestTime = kvp.Value[l_i32Index].m_dTime;
                        l_i32LatestMsgIndex = l_i32Index;
                    }
                }

                if (l_i32Count > 0)
                {
                    string l_sMsgName = String.Empty;
                    string l_sController = String.Empty;

                    // The controller name and definitions are taken from the last message in the
                    // list, while the displayed values come from the newest message by time.
                    l_sController = GetControllerName(kvp.Value[l_i32Count - 1].m_ui32CANUnqiueID);

                    GetControllerWiseMsgDict(kvp.Value[l_i32Count - 1].m_ui32CANUnqiueID);

                    if (m_dictMsgIDs.ContainsKey(kvp.Key))
                    {
                        l_sMsgName = m_dictMsgIDs[kvp.Key].m_sMessageName;
                    }

                    string l_sData = GetDataString(kvp.Value[l_i32LatestMsgIndex].m_ui32MsgData1, kvp.Value[l_i32LatestMsgIndex].m_ui32MsgData2);

                    Int32 l_RowIndex = AddBMWListItem(kvp.Value[l_i32LatestMsgIndex], l_sMsgName, l_sData, l_sController);

                    // With the window closed, AddBMWListItem returns -1, and the ID stays
                    // unmapped.
                    if (-1 != l_RowIndex)
                    {
                        m_dictMsgIDVsRowID.Add(kvp.Key, (uint)l_RowIndex);
                    }

                }
            }
        }

        /// <summary>
        /// Adds one row per accepted message, in arrival order.
        /// </summary>
        public void ShowFilteredData_FloatingNormal()
        {
            int l_i32Count = m_MessageStructListLocal.Count;

            for (int l_i32Index = 0; l_i32Index < l_i32Count; l_i32Index++)
            {
                string l_sController = String.Empty;

                l_sController = GetControllerName(m_MessageStructListLocal[l_i32Index].m_ui32CANUnqiueID);

                string l_sData = GetDataString(m_MessageStructListLocal[l_i32Index].m_ui32MsgData1, m_MessageStructListLocal[l_i32Index].m_ui32MsgData2);

                // Must run before the m_dictMsgIDs lookup, so that the global window resolves the
                // name against the right controller.
                GetControllerWiseMsgDict(m_MessageStructListLocal[l_i32Index].m_ui32CANUnqiueID);

                string l_sMsgName = String.Empty;

                if (m_dictMsgIDs.ContainsKey(m_MessageStructListLocal[l_i32Index].m_ui32MsgID))
                {
                    l_sMsgName = m_dictMsgIDs[m_MessageStructListLocal[l_i32Index].m_ui32MsgID].m_sMessageName;
                }

                AddBMWListItem(m_MessageStructListLocal[l_i32Index], l_sMsgName, l_sData, l_sController);
            }
        }

        /// <summary>
        /// Cells in order: the ID as row text, then delta time, time, name, direction, DLC, data,
        /// and the controller in the global window, matching the column order after
        /// SwapColumnNames. Example: ID 419 becomes "0x1A3", and m_dTime 1.5 becomes "001.5000", or
        /// "001,5000" with the comma separator. The method returns the new row index, or -1 when
        /// the window is closed, in which case no row is added.
        /// </summary>
        private int AddBMWListItem(MessageStruct Msg, string a_sMsgName, string a_sData, string a_sController)
        {
            var node = new STreeItem();

            node.Text = Msg.m_ui32MsgID.ToString("X").Insert(0, "0x");

            node.AddTreeSubItem(Msg.m_dDeltatime.ToString("000.0000", m_customNumberInfo));

            node.AddTreeSubItem(Msg.m_dTime.ToString("000.0000", m_customNumberInfo));

            node.AddTreeSubItem(a_sMsgName);

            node.AddTreeSubItem(DsUtils.GetMsgDirection(Msg));

            node.AddTreeSubItem(Msg.m_byDataLen.ToString());

            node.AddTreeSubItem(a_sData);

            if (IsGlobalFilter)
            {
                node.AddTreeSubItem(a_sController);
            }

            int RowCount = -1;
            if (m_bIsMonitoringWindowOpen)
            {
                // The Tag carries the message's position in m_MessageStructListLocal.
                node.Tag = Msg.RowIndex;
                RowCount = BMWTreeListView.Items.Add(node);

                if (-1 != RowCount)
                {
                    // A row whose Name cell is filled, meaning the ID has a definition, gets one
                    // empty child. BMWTreeListView_RowCollapsed replaces that child with decoded
                    // signals when the row is expanded.
                    var strStaticText = GetColumnValue("Name", RowCount);

                    if (strStaticText != string.Empty)
                    {
                        node.SubItems.Add("");
                    }
                }
            }            
            return RowCount;
        }

        /// <summary>
        /// Decodes the message with CanCodingWrapper.GetSignalsInfo and appends one child per
        /// signal. Each child has the name in its first cell, four empty cells, and the value in
        /// SubItems[5]. A failed decode or a null list adds nothing, and exceptions are swallowed.
        /// </summary>
        private void AddSignals(ref STreeItem tlvItem, MessageStruct Msg)
        {
            try
            {
                List<SignalInfo> SigInfoList;
                var IsSuccess = CanCodingWrapper.GetSignalsInfo(Msg, out SigInfoList);
                if (!IsSuccess || SigInfoList == null)
                {
                    return;
                }

                foreach (var item in SigInfoList)
                {
                    STListItem lstsubItem = new STListItem();

                    lstsubItem.SubItems.Add(item.SignalName);
                    lstsubItem.SubItems.Add(string.Empty);
                    lstsubItem.SubItems.Add(string.Empty);
                    lstsubItem.SubItems.Add(string.Empty);
                    lstsubItem.SubItems.Add(string.Empty);
                    lstsubItem.SubItems.Add(item.SignalValue);

                    tlvItem.SubItems.Add(lstsubItem);
                }
            }
            catch { }
        }

        /// <summary>
        /// Refreshes the values of signal children already shown, using GetSignalsInfoEx. Each
        /// signal is matched to a child by its text, and that child's SubItems[5] is overwritten.
        /// Signals without a matching child are ignored, so no children are added here.
        /// </summary>
        private void UpdateSignals(ref STreeItem tlvItem, MessageStruct Msg)
        {
            try
            {
                var LstItems = tlvItem.SubItems;
                var Count = 0;

                List<SignalInfo> SigInfoList;
                var IsSuccess = CanCodingWrapper.GetSignalsInfoEx(Msg, out SigInfoList);
                if (!IsSuccess || SigInfoList == null)
                {
                    return;
                }

                foreach (SignalInfo item in SigInfoList)
                {
                    if (Count >= LstItems.Count)
                    {
                        break;
                    }

                    var SubLstItemIdx = GetItemIndex(LstItems, item.SignalName);
                    if (SubLstItemIdx != -1)
                    {
                        LstItems[SubLstItemIdx].SubItems[5].Text = item.SignalValue;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Linear search for the first child whose Text equals the signal name. Its index comes
        /// from FindItemIndex, or -1 is returned when nothing matches.
        /// </summary>
        private int GetItemIndex(STListItemCollection ListItems, string SigName)
        {
            int ItemIdx = -1;
            foreach (STListItem item in ListItems)
            {
                if (item.Text == SigName)
                {
                    ItemIdx = ListItems.FindItemIndex(item);
                    break;
                }
            }
            return ItemIdx;  
        }

        /// <summary>
        /// Updates an existing static-view row. The row is found by its "0x"-prefixed hex ID, the
        /// same text AddBMWListItem gave it, so the row must already exist. Cells are overwritten
        /// in the order they were added, starting at the delta time, because the ID stays the row
        /// text. An expanded row refreshes its signals: in place when the first child has text,
        /// otherwise by appending decoded signals. Invalidate repaints the list.
        /// </summary>
        private void UpdateBMWListItem(MessageStruct Msg, string a_sMsgName, string a_sData, string a_sController)
        {
            var key = Msg.m_ui32MsgID.ToString("X").Insert(0, "0x");
            var node = BMWTreeListView.Items.Find(key);

            node.Text = Msg.m_ui32MsgID.ToString("X").Insert(0, "0x");

            var Index = 0;
            node.m_TreeListItem.SubItems[Index].Text = Msg.m_dDeltatime.ToString("000.0000", m_customNumberInfo);

            node.m_TreeListItem.SubItems[++Index].Text = Msg.m_dTime.ToString("000.0000", m_customNumberInfo);

            node.m_TreeListItem.SubItems[++Index].Text = a_sMsgName;

            node.m_TreeListItem.SubItems[++Index].Text = DsUtils.GetMsgDirection(Msg);

            node.m_TreeListItem.SubItems[++Index].Text = Msg.m_byDataLen.ToString();

            node.m_TreeListItem.SubItems[++Index].Text = a_sData;

            if (IsGlobalFilter)
            {
                node.m_TreeListItem.SubItems[++Index].Text = a_sController;
            }

            node.Tag = Msg.RowIndex;

            if (false == node.Collapse)
            {
                if (node.SubItems.Count > 0 && node.SubItems[0].Text != string.Empty)
                {
                    UpdateSignals(ref node, Msg);
                }
                else
                {
                    AddSignals(ref node, Msg);
                }
            }

            BMWTreeListView.Invalidate();
        }

        /// <summary>
        /// Builds one parent row per message ID, labelled "0x" plus the hex ID. Under it is one
        /// child per stored message in arrival order: delta, time, name, direction, DLC, data, and
        /// the controller in the global window. Parents are added only while the window is open,
        /// and their row indices fill m_dictMsgIDVsRowID for AddItems.
        /// </summary>
        public void ShowFilteredData_FloatingHier_MsdID()
        {
            m_dictMsgIDVsRowID.Clear();

            int l_i32Count;

            string l_sController = String.Empty;

            STreeItem BMWStreeItem;

            foreach (KeyValuePair<uint, List<MessageStruct>> kvp in m_dictMsgIDVsMsgStructListLocal)
            {
                l_i32Count = kvp.Value.Count;

                l_sController = String.Empty;

                BMWStreeItem = new STreeItem();

                BMWStreeItem.Text = kvp.Key.ToString("X").Insert(0, "0x");

                for (int l_i32Index = 0; l_i32Index < l_i32Count; l_i32Index++)
                {
                    STListItem l_STListItem = new STListItem();

                    GetControllerWiseMsgDict(kvp.Value[l_i32Index].m_ui32CANUnqiueID);

                    string l_sMsgName = String.Empty;

                    if (m_dictMsgIDs.ContainsKey(kvp.Value[l_i32Index].m_ui32MsgID))
                    {
                        l_sMsgName = m_dictMsgIDs[kvp.Value[l_i32Index].m_ui32MsgID].m_sMessageName;
                    }

                    l_STListItem.SubItems.Add(kvp.Value[l_i32Index].m_dDeltatime.ToString("000.0000", m_customNumberInfo));

                    l_STListItem.SubItems.Add(kvp.Value[l_i32Index].m_dTime.ToString("000.0000", m_customNumberInfo));

                    l_STListItem.SubItems.Add(l_sMsgName);

                    // Direction text: m_byDirection 0 shows as RX, 1 as TX, and any other value as
                    // RXTX.
                    string l_sDirection = (1 == kvp.Value[l_i32Index].m_byDirection + 1) ? "RX" : ((2 == kvp.Value[l_i32Index].m_byDirection + 1) ? "TX" : "RXTX");

                    l_STListItem.SubItems.Add(l_sDirection);

                    l_STListItem.SubItems.Add(kvp.Value[l_i32Index].m_byDataLen.ToString());

                    l_STListItem.SubItems.Add(GetDataString(kvp.Value[l_i32Index].m_ui32MsgData1, kvp.Value[l_i32Index].m_ui32MsgData2));

                    if (IsGlobalFilter)
                    {
                        l_sController = GetControllerName(kvp.Value[l_i32Index].m_ui32CANUnqiueID);

                        l_STListItem.SubItems.Add(l_sController);
                    }

                    BMWStreeItem.SubItems.Add(l_STListItem);
                }

                int l_RowIndex = -1;

                if (m_bIsMonitoringWindowOpen)
                {
                    l_RowIndex = BMWTreeListView.Items.Add(BMWStreeItem);
                }

                if (-1 != l_RowIndex)
                {
                    if (!m_dictMsgIDVsRowID.ContainsKey(kvp.Key))
                    {
                        m_dictMsgIDVsRowID.Add(kvp.Key, (uint)l_RowIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one parent per distinct m_dTime, labelled with the formatted time, with one child
        /// per message carrying that exact time. The child shows the ID where the other views show
        /// the time. Example: times 1.0, 1.0, 2.5 give two parents, the first with two children.
        /// With the window closed, no parent is added and no time is mapped, so nothing is built.
        /// </summary>
        public void ShowFilteredData_FloatingHier_Time()
        {
            m_dictTimeVsRowID.Clear();

            int l_i32Count;

            l_i32Count = m_MessageStructListLocal.Count;

            string l_sController = string.Empty;

            for (int l_i32Index = 0; l_i32Index < l_i32Count; l_i32Index++)
            {
                // For a repeated timestamp, the child is appended to the parent created when that
                // time was first seen, found through its stored row index.
                if (m_dictTimeVsRowID.ContainsKey(m_MessageStructListLocal[l_i32Index].m_dTime))
                {
                    STreeItem BMWStreeItem = BMWTreeListView.Items[(int)m_dictTimeVsRowID[m_MessageStructListLocal[l_i32Index].m_dTime]];
                    STListItem l_STListItem = new STListItem();

                    GetControllerWiseMsgDict(m_MessageStructListLocal[l_i32Index].m_ui32CANUnqiueID);

                    string l_sMsgName = String.Empty;

                    if (m_dictMsgIDs.ContainsKey(m_MessageStructListLocal[l_i32Index].m_ui32MsgID))
                    {
                        l_sMsgName = m_dictMsgIDs[m_MessageStructListLocal[l_i32Index].m_ui32MsgID].m_sMessageName;
                    }

                    l_STListItem.SubItems.Add(m_MessageStructListLocal[l_i32Index].m_dDeltatime.ToString("000.0000", m_customNumberInfo));

                    l_STListItem.SubItems.Add(m_MessageStructListLocal[l_i32Index].m_ui32MsgID.ToString("X").Insert(0, "0x"));

                    l_STListItem.SubItems.Add(l_sMsgName);

                    string l_sDirection = (1 == m_MessageStructListLocal[l_i32Index].m_byDirection + 1) ? "RX" : ((2 == m_MessageStructListLocal[l_i32Index].m_byDirection + 1) ? "TX" : "RXTX");

                    l_STListItem.SubItems.Add(l_sDirection);

                    l_STListItem.SubItems.Add(m_MessageStructListLocal[l_i32Index].m_byDataLen.ToString());

                    l_STListItem.SubItems.Add(GetDataString(m_MessageStructListLocal[l_i32Index].m_ui32MsgData1, m_MessageStructListLocal[l_i32Index].m_ui32MsgData2));

                    if (IsGlobalFilter)
                    {
                        l_sController = GetControllerName(m_MessageStructListLocal[l_i32Index].m_ui32CANUnqiueID);

                        l_STListItem.SubItems.Add(l_sController);
                    }

                    BMWStreeItem.SubItems.Add(l_STListItem);
                }
                else
                {
                    STreeItem BMWStreeItem = new STreeItem();

                    BMWStreeItem.Text = m_MessageStructListLocal[l_i32Index].m_dTime.ToString("000.0000", m_customNumberInfo);

                    int l_RowIndex = -1;

                    if (m_bIsMonitoringWindowOpen)
                    {
                        l_RowIndex = BMWTreeListView.Items.Add(BMWStreeItem);
                    }

                    if (-1 != l_RowIndex)
                    {
                        GetControllerWiseMsgDict(m_MessageStructListLocal[l_i32Index].m_ui32CANUnqiueID);

                        string l_sMsgName = String.Empty;

                        if (m_dictMsgIDs.ContainsKey(m_MessageStructListLocal[l_i32Index].m_ui32MsgID))
                        {
                            l_sMsgName = m_dictMsgIDs[m_MessageStructListLocal[l_i32Index].m_ui32MsgID].m_sMessageName;
                        }

                        STListItem l_STListItem = new STListItem();

                        l_STListItem.SubItems.Add(m_MessageStructListLocal[l_i32Index].m_dDeltatime.ToString("000.0000", m_customNumberInfo));

                        l_STListItem.SubItems.Add(m_MessageStructListLocal[l_i32Index].m_ui32MsgID.ToString("X").Insert(0, "0x"));

                        l_STListItem.SubItems.Add(l_sMsgName);

                        string l_sDirection = (1 == m_MessageStructListLocal[l_i32Index].m_byDirection + 1) ? "RX" : ((2 == m_MessageStructListLocal[l_i32Index].m_byDirection + 1) ? "TX" : "RXTX");

                        l_STListItem.SubItems.Add(l_sDirection);

                        l_STListItem.SubItems.Add(m_MessageStructListLocal[l_i32Index].m_byDataLen.ToString());

                        l_STListItem.SubItems.Add(GetDataString(m_MessageStructListLocal[l_i32Index].m_ui32MsgData1, m_MessageStructListLocal[l_i32Index].m_ui32MsgData2));

                        if (IsGlobalFilter)
                        {
                            l_sController = GetControllerName(m_MessageStructListLocal[l_i32Index].m_ui32CANUnqiueID);

                            l_STListItem.SubItems.Add(l_sController);
                        }

                        BMWStreeItem.SubItems.Add(l_STListItem);

                        m_dictTimeVsRowID[m_MessageStructListLocal[l_i32Index].m_dTime] = (uint)l_RowIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Thin wrapper; AddItems does the work and the UI-thread marshalling.
        /// </summary>
        public void ShowLatestFilteredData(MessageStruct a_MessageStruct)
        {
            AddItems(a_MessageStruct);
        }

        /// <summary>
        /// Delegate type used to run AddItems again on the UI thread through Control.Invoke.
        /// </summary>
        private delegate void SetSTreeItem(MessageStruct msgStruct);

        /// <summary>
        /// Draws one accepted message in the current mode. Display strings are computed first on
        /// the calling thread, then each branch hands the whole call to the UI thread when
        /// required. Static modes update the ID's row, or add and map a new one. Floating normal
        /// adds a row. The hierarchical modes append a child to the existing parent, found by its
        /// label, or create and map a new parent with its first child. The Hidden and invalid modes
        /// both reach the warning.
        /// </summary>
        public void AddItems(MessageStruct a_MessageStruct)
        {
            
            EBMWShowMode l_BMWShowMode = (EBMWShowMode)((ushort)(m_CurrEBMWMode) | (ushort)(m_CurrEBMWSortingMode));

            string l_sDirection = (1 == a_MessageStruct.m_byDirection + 1) ? "RX" : ((2 == a_MessageStruct.m_byDirection + 1) ? "TX" : "RXTX");

            string l_sData = GetDataString(a_MessageStruct.m_ui32MsgData1, a_MessageStruct.m_ui32MsgData2);

            string l_sMsgName = String.Empty;
            
            // Must come before the m_dictMsgIDs lookup; in the global window it switches the
            // shared dictionary to this message's controller. When the call is re-run on the UI
            // thread, the switch happens again there.
            GetControllerWiseMsgDict(a_MessageStruct.m_ui32CANUnqiueID);

            if (m_dictMsgIDs.ContainsKey(a_MessageStruct.m_ui32MsgID))
            {
                l_sMsgName = m_dictMsgIDs[a_MessageStruct.m_ui32MsgID].m_sMessageName;
            }

            string l_sController = GetControllerName(a_MessageStruct.m_ui32CANUnqiueID);

            #region switchcase
            switch (l_BMWShowMode)
            {
                case EBMWShowMode.EBMW_StaticNormal:
                case EBMWShowMode.EBMW_StaticHier_MsgID:
                case EBMWShowMode.EBMW_StaticHier_Time:
                   
                    if (m_dictMsgIDVsRowID.ContainsKey(a_MessageStruct.m_ui32MsgID))
                    {
                        // Called from the worker thread. The call is re-run synchronously on the
                        // UI thread, and this pass only breaks out. The sort at the end runs only
                        // on the UI thread.
                        if (BMWTreeListView.InvokeRequired)
                        {
                            SetSTreeItem objSTreeItem = new SetSTreeItem(AddItems);

                            BMWTreeListView.Invoke(objSTreeItem, new object[] { a_MessageStruct });

                            break;
                        }

                        UpdateBMWListItem(a_MessageStruct, l_sMsgName, l_sData, l_sController);
                    }
                    else
                    {
                        if (BMWTreeListView.InvokeRequired)
                        {
                            SetSTreeItem objSTreeItem = new SetSTreeItem(AddItems);

                            BMWTreeListView.Invoke(objSTreeItem, new object[] { a_MessageStruct });

                            break;
                        }
                        int l_RowIndex = AddBMWListItem(a_MessageStruct, l_sMsgName, l_sData, l_sController);

                        if (-1 != l_RowIndex)
                        {
                            // This branch runs only when the ID is not yet mapped, so Add cannot
                            // meet a duplicate key here.
                            m_dictMsgIDVsRowID.Add(a_MessageStruct.m_ui32MsgID, (uint)l_RowIndex);
                        }
                    }

                    break;

                case EBMWShowMode.EBMW_FloatinNormal:

                    if (BMWTreeListView.InvokeRequired)
                    {
                        SetSTreeItem objSTreeItem = new SetSTreeItem(AddItems);

                        BMWTreeListView.Invoke(objSTreeItem, new object[] { a_MessageStruct });

                        break;
                    }
                     l_sDirection = (1 == a_MessageStruct.m_byDirection + 1) ? "RX" : ((2 == a_MessageStruct.m_byDirection + 1) ? "TX" : "RXTX");
                     l_sData = GetDataString(a_MessageStruct.m_ui32MsgData1, a_MessageStruct.m_ui32MsgData2);

                    AddBMWListItem(a_MessageStruct, l_sMsgName, l_sData, l_sController);

                    break;

                case EBMWShowMode.EBMW_FloatingHier_MsgID:

                    if (m_dictMsgIDVsRowID.ContainsKey(a_MessageStruct.m_ui32MsgID))
                    {
                        if (BMWTreeListView.InvokeRequired)
                        {
                            SetSTreeItem objSTreeItem = new SetSTreeItem(AddItems);

                            BMWTreeListView.Invoke(objSTreeItem, new object[] { a_MessageStruct });

                            break;
                        }
                        string l_sMsgKey;

                        l_sMsgKey = a_MessageStruct.m_ui32MsgID.ToString("X").Insert(0, "0x");

                        // Parent rows in this view are labelled with the hex ID, so the same text
                        // finds the parent created earlier.
                        STreeItem BMWStreeItem = BMWTreeListView.Items.Find(l_sMsgKey);

                        STListItem l_STListItem = new STListItem();

                        l_STListItem.SubItems.Add(a_MessageStruct.m_dDeltatime.ToString("000.0000", m_customNumberInfo));

                        l_STListItem.SubItems.Add(a_MessageStruct.m_dTime.ToString("000.0000", m_customNumberInfo));

                        l_STListItem.SubItems.Add(l_sMsgName);

                        l_STListItem.SubItems.Add(l_sDirection);

                        l_STListItem.SubItems.Add(a_MessageStruct.m_byDataLen.ToString());

                        l_STListItem.SubItems.Add(l_sData);

                        if (IsGlobalFilter)
                        {
                            l_STListItem.SubItems.Add(l_sController);
                        }

                        // The child's cells follow the same order as in
                        // ShowFilteredData_FloatingHier_MsdID, so rebuilt and incrementally added
                        // children look alike.
                        BMWStreeItem.SubItems.Add(l_STListItem);

                    }
                    else
                    {
                        if (BMWTreeListView.InvokeRequired)
                        {
                            SetSTreeItem objSTreeItem = new SetSTreeItem(AddItems);

                            BMWTreeListView.Invoke(objSTreeItem, new object[] { a_MessageStruct });

                            break;
                        }

                        STreeItem BMWStreeItem = new STreeItem();

                        BMWStreeItem.Text = a_MessageStruct.m_ui32MsgID.ToString("X").Insert(0, "0x");

                        int l_RowIndex = -1;

                        // A new parent is added and mapped only while the window is open;
                        // otherwise no child is built.
                        if (m_bIsMonitoringWindowOpen)
                        {
                            l_RowIndex = BMWTreeListView.Items.Add(BMWStreeItem);
                        }

                        if (-1 != l_RowIndex)
                        {
                            STListItem l_STListItem = new STListItem();

                            l_STListItem.SubItems.Add(a_MessageStruct.m_dDeltatime.ToString("000.0000", m_customNumberInfo));

                            l_STListItem.SubItems.Add(a_MessageStruct.m_dTime.ToString("000.0000", m_customNumberInfo));

                            l_STListItem.SubItems.Add(l_sMsgName);

                            l_STListItem.SubItems.Add(l_sDirection);

                            l_STListItem.SubItems.Add(a_MessageStruct.m_byDataLen.ToString());

                            l_STListItem.SubItems.Add(l_sData);

                            if (IsGlobalFilter)
                            {
                                l_STListItem.SubItems.Add(l_sController);
                            }

                            BMWStreeItem.SubItems.Add(l_STListItem);

                            m_dictMsgIDVsRowID.Add(a_MessageStruct.m_ui32MsgID, (uint)l_RowIndex);
                        }
                    }
                    break;

                case EBMWShowMode.EBMW_FloatingHier_Time:
                    if (m_dictTimeVsRowID.ContainsKey(a_MessageStruct.m_dTime))
                    {
                        if (BMWTreeListView.InvokeRequired)
                        {
                            SetSTreeItem objSTreeItem = new SetSTreeItem(AddItems);

                            BMWTreeListView.Invoke(objSTreeItem, new object[] { a_MessageStruct });

                            break;
                        }

                        // The key is formatted exactly as the parent's label was, with "000.0000"
                        // and the same number format.
                        STreeItem BMWStreeItem = BMWTreeListView.Items.Find(a_MessageStruct.m_dTime.ToString("000.0000", m_customNumberInfo));

                        STListItem l_STListItem = new STListItem();

                        l_STListItem.SubItems.Add(a_MessageStruct.m_dDeltatime.ToString("000.0000", m_customNumberInfo));

                        l_STListItem.SubItems.Add(a_MessageStruct.m_ui32MsgID.ToString("X").Insert(0, "0x"));

                        l_STListItem.SubItems.Add(l_sMsgName);

                        l_STListItem.SubItems.Add(l_sDirection);

                        l_STListItem.SubItems.Add(a_MessageStruct.m_byDataLen.ToString());

                        l_STListItem.SubItems.Add(l_sData);

                        if (IsGlobalFilter)
                        {
                            l_STListItem.SubItems.Add(l_sController);
                        }

                        BMWStreeItem.SubItems.Add(l_STListItem);
                    }
                    else
                    {
                        if (BMWTreeListView.InvokeRequired)
                        {
                            SetSTreeItem objSTreeItem = new SetSTreeItem(AddItems);

                            BMWTreeListView.Invoke(objSTreeItem, new object[] { a_MessageStruct });

                            break;
                        }

                        STreeItem BMWStreeItem = new STreeItem();

                        BMWStreeItem.Text = a_MessageStruct.m_dTime.ToString("000.0000", m_customNumberInfo);

                        int l_RowIndex = -1;

                        if (m_bIsMonitoringWindowOpen)
                        {
                            l_RowIndex = BMWTreeListView.Items.Add(BMWStreeItem);
                        }

                        if (-1 != l_RowIndex)
                        {
                            STListItem l_STListItem = new STListItem();

                            l_STListItem.SubItems.Add(a_MessageStruct.m_dDeltatime.ToString("000.0000", m_customNumberInfo));

                            l_STListItem.SubItems.Add(a_MessageStruct.m_ui32MsgID.ToString("X").Insert(0, "0x"));

                            l_STListItem.SubItems.Add(l_sMsgName);

                            l_STListItem.SubItems.Add(l_sDirection);

                            l_STListItem.SubItems.Add(a_MessageStruct.m_byDataLen.ToString());

                            l_STListItem.SubItems.Add(l_sData);

                            if (IsGlobalFilter)
                            {
                                l_STListItem.SubItems.Add(l_sController);
                            }

                            BMWStreeItem.SubItems.Add(l_STListItem);

                            // The indexer is used instead of Add, so a repeated time never throws
                            // here.
                            m_dictTimeVsRowID[a_MessageStruct.m_dTime] = (uint)l_RowIndex;
                        }
                    }

                    break;

                default:
                case EBMWShowMode.EBMW_Invalid:
                    {
                        long DlgResult = 0;
                        m_ErrorModuleSupporter.CreateWarning((long)(DSErrorConstants.IDS_ERROR_INVALID_SHOWSORTING_MODE), null, null, ErrorModuleSupporter.DSERRBMW_DialogEnum.ERRBMW_DIALOG_OK, ref DlgResult);
                    }
                    break;
            }

            #endregion

            // Only the static views are sorted after each message; the floating views are not
            // sorted here.
            if (l_BMWShowMode != EBMWShowMode.EBMW_Invalid && IsStaticView() && !BMWTreeListView.InvokeRequired)
            {
                BMWTreeListView.SortColumn();
            }            
        }

     

        /// <summary>
        /// Get the controller name from CAN unique ID.
        /// </summary>
        public string GetControllerName(uint a_CANUniqueID)
        {
            // Controller names are resolved by DsUtils. GetControllerWiseMsgDict and the
            // Controller cells both depend on this lookup.
            return DsUtils.GetControllerName(a_CANUniqueID);
        }

        /// <summary>
        /// Only the hierarchical-by-time view shows the time in the first column, because its
        /// parent rows are labelled with the time; every other view labels rows with the ID. The
        /// by-time mode gives captions Time, DeltaTime, ID, and all other modes give ID, DeltaTime,
        /// Time. The headers must already exist from InitializeBusMonitorTreeListView.
        /// </summary>
        public void SwapColumnNames()
        {
            string a_sTime = "Time";
            string a_sID = "ID";
            EBMWShowMode l_BMWShowMode = (EBMWShowMode)((ushort)(m_CurrEBMWMode) | (ushort)(m_CurrEBMWSortingMode));

            if (EBMWShowMode.EBMW_FloatingHier_Time == l_BMWShowMode)
            {
                columnHeader1.Text = a_sTime;
                columnHeader3.Text = a_sID;
            }
            else
            {
                columnHeader1.Text = a_sID;
                columnHeader3.Text = a_sTime;
            }
        }

        /// <summary>
        /// Formats the eight payload bytes as two-digit hex, each preceded by a space.
        /// BitConverter.GetBytes uses the machine's byte order, so on a little-endian machine
        /// 0x04030201 and 0x08070605 give " 01 02 03 04 05 06 07 08". All eight bytes appear,
        /// whatever the DLC, and GetRawData later removes the spaces.
        /// </summary>
        public string GetDataString(uint a_ui32Msg1, uint a_ui32Msg2)
        {
            string l_sData1 = "", l_sData2 = "", DataByte = "", DataByte1 = "";

            byte[] l_bytData1 = BitConverter.GetBytes(a_ui32Msg1);
            byte[] l_bytData2 = BitConverter.GetBytes(a_ui32Msg2);

            for (int l_i32Index = 0; l_i32Index < l_bytData1.Length; l_i32Index++)
            {
                DataByte = l_bytData1[l_i32Index].ToString("X");

                // ToString("X") gives a single digit for values below 16, so a leading zero keeps
                // every byte two characters wide: 10 becomes "0A".
                if (DataByte.Length == 1)
                {
                    DataByte = "0" + DataByte;
                }

                l_sData1 = l_sData1 + " " + DataByte;
            }

            for (int l_i32Index = 0; l_i32Index < l_bytData2.Length; l_i32Index++)
            {
                DataByte1 = l_bytData2[l_i32Index].ToString("X");

                if (DataByte1.Length == 1)
                {
                    DataByte1 = "0" + DataByte1;
                }

                l_sData2 = l_sData2 + " " + DataByte1;
            }

            return (l_sData1 + l_sData2);
        }

        /// <summary>
        /// Dispose the components.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            // Releases the container that holds the context menu and the image list.
            if (disposing && components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Starts a monitoring session. It sets the started flag, disables Load, and clears the
        /// rows and row maps of an open window. For a non-global window it also sets up timed
        /// logging and the filtered file mode. It then resets the unfiltered mode to Create and
        /// finally empties the queue, the session list and the per-ID lists.
        /// </summary>
        public void Initialize()
        {
            m_bIsMonitoringStarted = true;

            // Items[3] is Load, given the item order built in InitializeBMWContextMenu. Loading is
            // blocked while a session feeds the queue.
            contextMenuStripBMW.Items[3].Enabled = false;

            if (m_bIsMonitoringWindowOpen)
            {
                m_dictMsgIDVsRowID.Clear();
                m_dictTimeVsRowID.Clear();
                BMWTreeListView.Items.Clear();
            }

            if (!m_FilterSettingsData.IsGlobalFilter)
            {
                // LogDuration is multiplied by 1000 to give the timer interval. If the result
                // fits, m_dDummyTimer is 0 and the first Elapsed ends logging; for example, 60
                // gives an interval of 60000. Otherwise the interval is capped at Int32.MaxValue,
                // and m_dDummyTimer keeps the LogDuration value for CSVLoggingTimer_Elapsed.
                if (m_FilterSettingsData.FilterLogSettings.ActiveLogging &&
                    !m_FilterSettingsData.FilterLogSettings.ContinuousLogging)
                {
                    m_bCanStartLogging = true;

                    double l_dLogDuration = m_FilterSettingsData.FilterLogSettings.LogDuration;

                    m_dDummyTimer = l_dLogDuration;

                    l_dLogDuration = l_dLogDuration * 1000;


                    // System.Timers.Timer.Interval accepts only values above zero and up to
                    // Int32.MaxValue, hence the cap.
                    if (l_dLogDuration > Convert.ToDouble(Int32.MaxValue))
                    {
                        l_dLogDuration = Convert.ToDouble(Int32.MaxValue);
                    }
                    else
                    {
                        m_dDummyTimer = 0;
                    }

                    // AutoReset defaults to true, so the timer keeps firing after every interval
                    // until it is stopped or disposed.
                    m_CSVLoggingTimer = new System.Timers.Timer();
                    m_CSVLoggingTimer.Interval = l_dLogDuration;
                    m_CSVLoggingTimer.Enabled = true;
                    m_CSVLoggingTimer.Elapsed += new System.Timers.ElapsedEventHandler(CSVLoggingTimer_Elapsed);
                }

                // The LogMode caption selects the filtered file mode. A value matching neither
                // caption keeps the mode left by the constructor or an earlier session.
                if (m_FilterSettingsData.FilterLogSettings.LogMode == GUIResource.STR_FILTERLOGSETTINGS_OVERWRITE)
                {
                    m_FileModeFiltered = FileMode.Create;
                }
                else if (m_FilterSettingsData.FilterLogSettings.LogMode == GUIResource.STR_FILTERLOGSETTINGS_APPEND)
                {
                    m_FileModeFiltered = FileMode.Append;
                }
            }

            // Each session's first unfiltered write replaces the controller's file.
            m_FileModeUnfiltered = FileMode.Create;

            if (DsBusManagerWrapperDefines.LOGDATA == 1)
            {
                m_DataLogger = new DsDataLogger();

                m_DataLogger.Initialize(@"C:\" + m_sControllerName + "_" + m_FilterSettingsData.FilterName + ".txt");

                m_DataLogger.WriteData("MsgID\t Dir\t DataLen\t CANUniqueID\t MsgData1\t MsgData2\t Time\t DeltaTime\t Dppf\t Prio\t Source\t Ps \n");
            }

            // Messages loaded from a file or left over from the previous session are dropped here.
            m_LatestMessageStructListLocal.Clear();
            m_MessageStructListLocal.Clear();
            m_dictMsgIDVsMsgStructListLocal.Clear();
        }

        /// <summary>
        /// Runs on a thread-pool thread. A zero m_dDummyTimer means the full duration fitted in one
        /// interval, so the first tick ends logging. Otherwise each tick adds Int32.MaxValue and
        /// ends logging once the sum reaches LogDuration. Example: with LogDuration 3,000,000 the
        /// first tick gives 2,150,483,647, which ends logging. If the remainder is below
        /// Int32.MaxValue, it becomes the next interval.
        /// </summary>
        private void CSVLoggingTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (m_FilterSettingsData.IsGlobalFilter)
            {
                return;
            }

            if (!m_CSVLoggingTimer.Enabled)
            {
                return;
            }

            if (m_dDummyTimer == 0)
            {
                m_bCanStartLogging = false;
            }
            else
            {
                m_dDummyTimer = m_dDummyTimer + 2147483647; // Int32.MaxValue
                
                if (m_dDummyTimer >= m_FilterSettingsData.FilterLogSettings.LogDuration)
                {
                    m_bCanStartLogging = false;
                }
                else
                {
                    if ((m_FilterSettingsData.FilterLogSettings.LogDuration - m_dDummyTimer) < 2147483647)
                    {
                        m_CSVLoggingTimer.Interval = (m_FilterSettingsData.FilterLogSettings.LogDuration - m_dDummyTimer);
                    }
                }
            }
        }


        /// <summary>
        /// Ends a session. It disposes the logging timer and clears the started flag, so no further
        /// batches are queued or signalled. It then repaints an open view and enables Load again.
        /// Stored messages and the worker thread remain.
        /// </summary>
        public void DeInitialize()
        {
            if (m_CSVLoggingTimer != null)
            {
                if (m_CSVLoggingTimer.Enabled)
                {
                    m_CSVLoggingTimer.Enabled = false;
                }

                m_CSVLoggingTimer.Close();

                m_CSVLoggingTimer = null;
            }

            m_bIsMonitoringStarted = false;

            if (m_bIsMonitoringWindowOpen)
            {
                BMWTreeListView.Invalidate();
            }

            contextMenuStripBMW.Items[3].Enabled = true;
        }

        /// <summary>
        /// Disposes the timer as DeInitialize does, then aborts the worker without starting a new
        /// one. Later signals have no thread to process them until OnOpenBusMonitoringWindow or
        /// OnCloseBusMonitoringWindow starts a new worker.
        /// </summary>
        public void OnCloseCANConfiguration()
        {
            if (m_CSVLoggingTimer != null)
            {
                if (m_CSVLoggingTimer.Enabled)
                {
                    m_CSVLoggingTimer.Enabled = false;
                }

                m_CSVLoggingTimer.Close();

                m_CSVLoggingTimer = null;
            }

            m_Thread.Abort();
        }

        /// <summary>
        /// Performs the same row-number exchange as BMWTreeListView_RowsSwapped: {0x10→0, 0x20→1}
        /// with rows 0 and 1 swapped becomes {0x10→1, 0x20→0}, and nothing changes unless both rows
        /// are mapped.
        /// </summary>
        private void OnSwapListRows(uint a_ui32PrevRow, uint a_ui32CurrRow)
        {
            if (m_dictMsgIDVsRowID.ContainsValue(a_ui32PrevRow) && m_dictMsgIDVsRowID.ContainsValue(a_ui32CurrRow))
            {
                uint l_ui32PrevMsgID = 0, l_ui32CurrMsgID = 0;

                foreach (KeyValuePair<uint, uint> kvpTemp in m_dictMsgIDVsRowID)
                {
                    if (kvpTemp.Value == a_ui32PrevRow)
                    {
                        l_ui32PrevMsgID = kvpTemp.Key;
                    }

                    else if (kvpTemp.Value == a_ui32CurrRow)
                    {
                        l_ui32CurrMsgID = kvpTemp.Key;
                    }
                }

                m_dictMsgIDVsRowID[l_ui32PrevMsgID] = a_ui32CurrRow;
                m_dictMsgIDVsRowID[l_ui32CurrMsgID] = a_ui32PrevRow;
            }
        }

        /// <summary>
        /// Chooses the decimal separator for all displayed times. A culture name containing "de"
        /// gives a comma and one containing "en" a period, both with no group separator; 12.5 shows
        /// as "012,5000" or "012.5000". The constructing thread's CurrentUICulture changes too.
        /// Other cultures leave m_customNumberInfo null. Because formatting passes the same
        /// m_customNumberInfo on the worker and UI threads, both threads format times alike.
        /// </summary>
        private void SetCurrentNumberFormatInfo()
        {
            if (System.Globalization.CultureInfo.CurrentCulture.Name.IndexOf("de") > -1)
            {            
                 m_customNumberInfo = new System.Globalization.NumberFormatInfo();
                 
                 m_customNumberInfo.NumberDecimalSeparator = ",";
                 m_customNumberInfo.NumberGroupSeparator = "";
                 
                 m_customCultureInfo = new System.Globalization.CultureInfo("de-DE");                
                 m_customCultureInfo.NumberFormat = m_customNumberInfo;

                 System.Threading.Thread.CurrentThread.CurrentUICulture = m_customCultureInfo;
            }
            else if (System.Globalization.CultureInfo.CurrentCulture.Name.IndexOf("en") > -1)
            {
                m_customNumberInfo = new System.Globalization.NumberFormatInfo();

                m_customNumberInfo.NumberDecimalSeparator = ".";
                m_customNumberInfo.NumberGroupSeparator = "";

                m_customCultureInfo = new System.Globalization.CultureInfo("en-US");
                m_customCultureInfo.NumberFormat = m_customNumberInfo;

                System.Threading.Thread.CurrentThread.CurrentUICulture = m_customCultureInfo;
            }
            
        }

        /// <summary>
        /// True for the three static show modes; AddItems sorts after each message only in these
        /// modes.
        /// </summary>
        private bool IsStaticView()
        {
            EBMWShowMode CurrBMWShowMode = (EBMWShowMode)((ushort)(m_CurrEBMWMode) | (ushort)(m_CurrEBMWSortingMode));

            switch (CurrBMWShowMode)
            { 
                case EBMWShowMode.EBMW_StaticNormal:
                case EBMWShowMode.EBMW_StaticHier_MsgID:
                case EBMWShowMode.EBMW_StaticHier_Time:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Clears every check, then checks the item for the current show mode. That mode comes from
        /// the m_CurrEBMWMode and m_CurrEBMWSortingMode fields, so callers set those first, as
        /// OnOpenBusMonitoringWindow does. The Floating View and Hierarchical Sorting parent items
        /// are never checked.
        /// </summary>
        public void SetContextMenuChecks(EBMWMode a_DefalutMode, EBMWSortingMode a_DefaultSortMode)
        {
            toolStripMenuByMessageID.Checked = false;
            toolStripMenuByTime.Checked = false;

            toolStripMenuFloatingMode.Checked = false;
            toolStripMenuHierarchical.Checked = false;
            toolStripMenuNormal.Checked = false;

            toolStripMenuStaticMode.Checked = false;

            EBMWShowMode CurrBMWShowMode = (EBMWShowMode)((ushort)(m_CurrEBMWMode) | (ushort)(m_CurrEBMWSortingMode));

            switch (CurrBMWShowMode)
            { 
                default:
                case EBMWShowMode.EBMW_Invalid:
                case EBMWShowMode.EBMW_Hidden:
                    break;
                
                case EBMWShowMode.EBMW_StaticNormal:
                case EBMWShowMode.EBMW_StaticHier_MsgID:
                case EBMWShowMode.EBMW_StaticHier_Time:
                    toolStripMenuStaticMode.Checked = true;
                    break;
            
                case EBMWShowMode.EBMW_FloatingHier_MsgID:
                    toolStripMenuByMessageID.Checked = true;
                    break;

                case EBMWShowMode.EBMW_FloatingHier_Time:
                    toolStripMenuByTime.Checked = true;                   
                    break;

                case EBMWShowMode.EBMW_FloatinNormal:
                    toolStripMenuNormal.Checked = true;                   
                    break;
                
            }
            
        }

        /// <summary>
        /// Switches both log files to Append. It is called after a successful write, so later
        /// writes in the session extend the file, and Initialize sets the modes again for the next
        /// session.
        /// </summary>
        public void ResetSession()
        {
            m_FileModeUnfiltered = FileMode.Append;
            m_FileModeFiltered = FileMode.Append;
        }

        /// <summary>
        /// True when the message ID is defined for the controller of the given CAN unique ID. As a
        /// side effect, m_dictMsgIDs is replaced with that controller's dictionary in any window. A
        /// controller name missing from m_dictControllerVsMsgIDs makes the indexer throw
        /// KeyNotFoundException.
        /// </summary>
        private bool IsMsgForIntendedController(uint MsgID, uint CANUniqeID)
        {
            if (null == m_dictControllerVsMsgIDs)
            {
                return false;
            }

            string Controller = GetControllerName(CANUniqeID);

            m_dictMsgIDs = m_dictControllerVsMsgIDs[Controller];

            if (null == m_dictMsgIDs)
            {
                return false;
            }

            return m_dictMsgIDs.ContainsKey(MsgID);
        }

        /// <summary>
        /// Returns the definition's name when the ID belongs to the message's controller, otherwise
        /// an empty string.
        /// </summary>
        private string GetMessageName(uint MsgID, uint CANUniquID)
        {
            string MsgName = string.Empty;
            if (IsMsgForIntendedController(MsgID, CANUniquID))
            {
                Dictionary<uint, MessageData> dictMsgIDs = GetControllerWiseMsgDictEx(CANUniquID);
                if (dictMsgIDs != null)
                {
                    MsgName = dictMsgIDs[MsgID].m_sMessageName;
                }
            }
            return MsgName;
        }

        /// <summary>
        /// Acts only in the global window: it points the shared m_dictMsgIDs at the definitions of
        /// the controller that owns the CAN unique ID. An unknown controller, a missing table or a
        /// non-global window leaves m_dictMsgIDs as it was, so a lookup may then use the previous
        /// controller's definitions. The worker and UI threads both call this, each right before
        /// its own lookup.
        /// </summary>
        private void GetControllerWiseMsgDict(uint CANUinqeID)
        {
            if (null == m_dictControllerVsMsgIDs)
            {
                return;
            }

            if(!IsGlobalFilter)
            {
                return;
            }

            string Controller = GetControllerName(CANUinqeID);
            if (!m_dictControllerVsMsgIDs.ContainsKey(Controller))
            {
                return;
            }

            m_dictMsgIDs = m_dictControllerVsMsgIDs[Controller];
        }

        /// <summary>
        /// Same as GetControllerWiseMsgDict, but returns the resulting m_dictMsgIDs, which is
        /// unchanged when no switch happened.
        /// </summary>
        private Dictionary<uint, MessageData> GetControllerWiseMsgDictEx(uint CANUinqeID)
        {
            GetControllerWiseMsgDict(CANUinqeID);

            return m_dictMsgIDs;
        }
    }
}
