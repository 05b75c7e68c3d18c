/*
 * Coordinates CAN bus monitoring windows by keeping per-controller message tables, CAN unique IDs
 * and node maps, plus one DSBusMonitoringWindowThread per controller and filter ID in the settings
 * handler's nested dictionary. Monitoring runs in phases: AddController and AddControllerMsgID
 * fill the tables, OnEventPreStartCANMonitoring builds and initializes the threads, each
 * OnEventCompleteDAQDataFetch parses a DAQ batch, stamps delta times and triggers the active
 * threads, and OnEventStopBusMonitoring deinitializes them. Opening, closing, resizing and
 * renaming windows go through the view helper, keyed by the parent window handle each thread
 * stores. A per-controller open-window count and a list of open handles track what is shown, and a
 * shared monitoring parameter is raised by one per controller on start and lowered on stop.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using dSPACE.CANMMGUI.ComponentAssembly;

using System.Windows.Forms;
using DBCHandlerServer;

namespace BusManagerWrapper
{
    /// <summary>
    /// Uses no locks of its own; every method works on the same dictionaries, and the
    /// controller-to-filter-to-thread map lives in m_BusMonitoringSettingsHandler rather than in
    /// this class.
    /// </summary>
    public class DSBusMonitorHelper
    {
        /// <summary>
        /// Source of message batches: OnEventCompleteDAQDataFetch pulls all new messages from it as
        /// parallel arrays, each boxed in an object.
        /// </summary>
        private CANMMMonitorDAQ_4dNET.ICANMMMonitorDAQ_4dNET m_CANMMMonitorDAQ;

        /// <summary>
        /// Creates, activates, renames and closes the window views. Each call to it sits in a
        /// try/catch, so a view failure is reported as an error or, when renaming, ignored.
        /// </summary>
        private BusMonitorViewHelper.IBusMonitorViewHelper m_BusMonitorViewHelper;

        private IBusManagerWrapper m_BusManagerWrapper;

        /// <summary>
        /// Creates and displays error dialogs when parsing, opening or closing fails, and is also
        /// handed to every window thread this class constructs.
        /// </summary>
        private ErrorModuleSupporter.IErrorModuleSupporter m_ErrorModuleSupporter;

        /// <summary>
        /// Owns the state the event methods share: the controller-to-filter-ID-to-thread map, the
        /// per-message-ID history used for delta times, and the monitoring-started flag.
        /// </summary>
        private DSBusMonitoringSettingsHandler m_BusMonitoringSettingsHandler;

        /// <summary>
        /// Public so callers can store filter settings. Its GetStartPosition/GetNextAssoc cursor
        /// and GetFilterSetting supply the filter IDs and filter data for the threads.
        /// </summary>
        public DsFilterSettingsDataHandler m_FilterSettingsDataHandler;

        /// <summary>
        /// Written to only when DsBusManagerWrapperDefines.LOGDATA equals 1. Initialize runs in the
        /// pre-start event, before any batch is appended.
        /// </summary>
        private DsDataLogger m_DataLogger;
        //message data i.e. Message ID and its corresponding properties is
        //required in BusMonitorThread, but thta data has to be created after dynamic object
        // is initialized. For apply settings this data has to be changed frequently after
        //dynamic object is initialized. So we are passing message data.
        private Dictionary<string, Dictionary<UInt32, MessageData>> m_dictControllerNamesVsMsgIDs;

        /// <summary>
        /// Parent window handles of windows opened or activated here. OnCloseAllBMWs walks it, and
        /// OnEventCloseBusMonitorWindow removes one handle from it.
        /// </summary>
        private List<Object> m_listOpenBMWs;

        /// <summary>
        /// Set when a view is created, closed or renamed. It is read through IsModified and cleared
        /// only by ResetModified.
        /// </summary>
        private bool m_bModified;

        /// <summary>
        /// Maps controller name to node name to message ID. It is public and filled from outside,
        /// and a thread receives its controller's part through SetNodenameVsMsdgIDsData only when
        /// an entry exists.
        /// </summary>
        public Dictionary<string, Dictionary<string, Dictionary<UInt32, UInt32>>> m_dictConttrollerVsdictNodeVsdictMsgID;

        /// <summary>
        /// Maps controller name to CAN unique IDs and is seeded by AddCANUniqueID. GetCANUniqueID
        /// and GetControllerName search it in opposite directions, and each new thread gets its
        /// controller's inner dictionary, or null if there is none.
        /// </summary>
        public Dictionary<string, Dictionary<UInt32, UInt32>> m_dictControllerVsdictCANUniqueIDs;

        /// <summary>
        /// Open-window count per controller. OnOpenNewMonitoringWindow increments it when a view is
        /// created, and the close paths decrement it through the indexer, so the controller key
        /// must still exist then.
        /// </summary>
        public Dictionary<string, UInt32> m_dictControllerVsOpenBMWCount;

        /// <summary>
        /// May stay null; UpdateMonitoringVariable does nothing while it is null.
        /// </summary>
        public DsParameterEditorWrapper m_ParameterEditor;

        /// <summary>
        /// Must be set before monitoring starts with a parameter editor present, because
        /// UpdateMonitoringVariable looks up the monitoring variable name through it.
        /// </summary>
        public dSPACE.CANMMGUI.DSDocumentManager.DSCANMMDocumentManager m_DocumentManager;

        /// <summary>
        /// Last height passed to OnEventReSizeBusMonitorWindow, and 0 until a resize arrives. Newly
        /// created windows are sized to it.
        /// </summary>
        private int m_i32PrevBMWHeight;

        private int m_i32PrevBMWWidth;

        /// <summary>
        /// Stores the injected collaborators and creates every dictionary and list empty, so the
        /// public maps are never null unless a caller replaces them.
        /// </summary>
        public DSBusMonitorHelper(IBusManagerWrapper objBusManagerWrapper,
            CANMMMonitorDAQ_4dNET.ICANMMMonitorDAQ_4dNET a_CANMMMonitorDAQ,
            BusMonitorViewHelper.IBusMonitorViewHelper a_BusMonitorViewHelper,
            ErrorModuleSupporter.IErrorModuleSupporter AErrorModuleSupporter)
        {
            m_BusManagerWrapper = objBusManagerWrapper;
            m_ErrorModuleSupporter = AErrorModuleSupporter;
            m_CANMMMonitorDAQ = a_CANMMMonitorDAQ;
            m_BusMonitorViewHelper = a_BusMonitorViewHelper;
            m_DataLogger = new DsDataLogger();
            m_BusMonitoringSettingsHandler = new DSBusMonitoringSettingsHandler();
            m_FilterSettingsDataHandler = new DsFilterSettingsDataHandler(AErrorModuleSupporter);
            m_dictControllerNamesVsMsgIDs = new Dictionary<string, Dictionary<UInt32, MessageData>>();
            m_listOpenBMWs = new List<Object>();
            m_dictConttrollerVsdictNodeVsdictMsgID = new Dictionary<string, Dictionary<string, Dictionary<UInt32, UInt32>>>();
            m_dictControllerVsdictCANUniqueIDs = new Dictionary<string, Dictionary<UInt32, UInt32>>();
            m_dictControllerVsOpenBMWCount = new Dictionary<string, UInt32>();
        }

        /// <summary>
        /// Called from WrapperStateCreateDAQObjects state
        /// on validate of custom state
        /// </summary>
        /// <param name="a_sControllerName"></param>
        public void AddController(string a_sControllerName)
        {
            // A repeated call for the same name does nothing, so an existing message table and
            // open-window count survive. A new name gets an empty table and a count of 0.
            if (!m_dictControllerNamesVsMsgIDs.ContainsKey(a_sControllerName))
            {
                Dictionary<UInt32, MessageData> msgData = new Dictionary<UInt32, MessageData>();
                m_dictControllerNamesVsMsgIDs.Add(a_sControllerName, msgData);
                m_dictControllerVsOpenBMWCount[a_sControllerName] = 0;
            }
        }

        /// <summary>
        /// Creates the controller's message table on demand but, unlike AddController, seeds no
        /// open-window count. It then adds the ID once, so a duplicate ID keeps its first name and
        /// direction. The free raw message ID is stored with an empty name whatever name is passed.
        /// </summary>
        public void AddControllerMsgID(string a_sControllerName, UInt32 a_ui32MsgID, string a_sMsgName, Int16 a_nMsgDirection)
        {
            Dictionary<UInt32, MessageData> msgData = null;
            if (!m_dictControllerNamesVsMsgIDs.ContainsKey(a_sControllerName))
            {
                msgData = new Dictionary<UInt32, MessageData>();
                m_dictControllerNamesVsMsgIDs.Add(a_sControllerName, msgData);

            }
            else
            {
                msgData = m_dictControllerNamesVsMsgIDs[a_sControllerName];
            }
            if (!msgData.ContainsKey(a_ui32MsgID))
            {
                MessageData msgDataForMsgId = new MessageData();
                if (DsBusManagerWrapperDefines.FreeRawMessageID != a_ui32MsgID)
                {
                    msgDataForMsgId.m_sMessageName = a_sMsgName;
                }
                else
                {
                    msgDataForMsgId.m_sMessageName = string.Empty;
                }
                msgDataForMsgId.m_iMessageDirection = a_nMsgDirection;
                msgData.Add(a_ui32MsgID, msgDataForMsgId);
            }

        }

        /// <summary>
        /// Clears only the message tables and open-window counts. CAN unique IDs, node maps, filter
        /// settings and existing threads are kept.
        /// </summary>
        public void RemoveAllControllers()
        {
            m_dictControllerNamesVsMsgIDs.Clear();
            m_dictControllerVsOpenBMWCount.Clear();
        }

        /// <summary>
        /// Builds the thread map for every controller in the message tables and readies all threads
        /// for a run. For each controller it makes sure an unfiltered thread exists, then walks the
        /// stored filter settings, creating a thread for each new filter ID and refreshing existing
        /// ones. After that every thread is initialized, logging is optionally opened, the started
        /// flag is set and each controller's monitoring parameter is raised. It returns true in
        /// every case.
        /// </summary>
        public bool OnEventPreStartCANMonitoring()
        {
            bool bReturn = true;
            if (bReturn == true)
            {
                foreach (KeyValuePair<string, Dictionary<UInt32, MessageData>> oEntry in m_dictControllerNamesVsMsgIDs)
                {
                    string controllerName = oEntry.Key;
                    DSBusMonitoringWindowThread oBusMontiorWindowThread = null;
                    Dictionary<uint, DSBusMonitoringWindowThread> oDictFilterIDVSBusMonitoringThread = null;
                    Dictionary<uint, MessageData> oDictMsgDataList = null;
                    oDictMsgDataList = m_dictControllerNamesVsMsgIDs[controllerName];
                    // A controller already in the map keeps its existing threads. Only a
                    // controller seen for the first time gets a new filter-ID dictionary holding
                    // an unfiltered thread.
                    if (m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread.ContainsKey(controllerName))
                    {
                        oDictFilterIDVSBusMonitoringThread = m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[controllerName];
                    }
                    else
                    {
                        //if it doesnt
                        // contain controllerName, add the entry to the dictionsary
                        Dictionary<UInt32, UInt32> DicCANUniqueID = null;
                        if (m_dictControllerVsdictCANUniqueIDs.ContainsKey(controllerName))
                        {
                            DicCANUniqueID = m_dictControllerVsdictCANUniqueIDs[controllerName];
                        }
                        oDictFilterIDVSBusMonitoringThread = new Dictionary<uint, DSBusMonitoringWindowThread>();
                        DsFilterSettingsData filterSetting = new DsFilterSettingsData();
                        // The unfiltered thread gets a fresh default DsFilterSettingsData and the
                        // controller's CAN unique IDs, which are null if AddCANUniqueID never ran
                        // for it.
                        oBusMontiorWindowThread = new DSBusMonitoringWindowThread(controllerName, DicCANUniqueID, DsBusManagerWrapperDefines.UnFilteredBMWFilterID, filterSetting, ref oDictMsgDataList, m_ErrorModuleSupporter);
                        // Only the root controller's thread also receives the whole
                        // controller-to-node map. SetControllerVsMsgID and
                        // SetControllerVsCANUniqueIDs are then called for every thread whatever
                        // its controller.
                        if (controllerName == DsBusManagerWrapperDefines.RootController)
                        {
                            oBusMontiorWindowThread.SetControllerVsCANUniqueIDs(m_dictControllerVsdictCANUniqueIDs);
                            oBusMontiorWindowThread.SetControllerVsNodeNameVsMsgIDs(m_dictConttrollerVsdictNodeVsdictMsgID);
                            oBusMontiorWindowThread.SetControllerVsMsgID(m_dictControllerNamesVsMsgIDs);
                        }
                        oBusMontiorWindowThread.SetControllerVsMsgID(m_dictControllerNamesVsMsgIDs);

                        oBusMontiorWindowThread.SetControllerVsCANUniqueIDs(m_dictControllerVsdictCANUniqueIDs);
                        // Add the the CAN Monitoring filter for the Monitroing
                        oDictFilterIDVSBusMonitoringThread.Add(DsBusManagerWrapperDefines.UnFilteredBMWFilterID, oBusMontiorWindowThread);
                        // add the controller vs filter ID dicitonary
                        m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread.Add(controllerName, oDictFilterIDVSBusMonitoringThread);

                    }
                    bool bIsFilterPresent = false;
                    // The loop body handles the entry GetNextAssoc delivers even on the call that
                    // returns false, and the loop ends only after that entry is processed.
                    bIsFilterPresent = m_FilterSettingsDataHandler.GetStartPosition(controllerName);
                    if (bIsFilterPresent)
                    {
                        while (bIsFilterPresent)
                        {
                            UInt16 ui16FilterID = 0;
                            DsFilterSettingsData filterData = new DsFilterSettingsData();
                            bIsFilterPresent = m_FilterSettingsDataHandler.GetNextAssoc(ref ui16FilterID, ref filterData);
                            // Filter ID 0 is skipped. It is also the value left in ui16FilterID if
                            // GetNextAssoc does not assign it.
                            if (ui16FilterID > 0)
                            {
                                if (!oDictFilterIDVSBusMonitoringThread.ContainsKey(ui16FilterID))
                                {
                                    Dictionary<UInt32, UInt32> DicCANUniqueID = null;
                                    if (m_dictControllerVsdictCANUniqueIDs.ContainsKey(filterData.ControllerName))
                                    {
                                        DicCANUniqueID = m_dictControllerVsdictCANUniqueIDs[filterData.ControllerName];
                                    }
                                    // The new thread takes its controller name and CAN unique IDs
                                    // from the filter data, while its message table and node map
                                    // come from the controller being iterated.
                                    oBusMontiorWindowThread = new DSBusMonitoringWindowThread(filterData.ControllerName, DicCANUniqueID, ui16FilterID, filterData, ref oDictMsgDataList, m_ErrorModuleSupporter);
                                    if (filterData.ControllerName == DsBusManagerWrapperDefines.RootController)
                                    {
                                        oBusMontiorWindowThread.SetControllerVsCANUniqueIDs(m_dictControllerVsdictCANUniqueIDs);
                                        oBusMontiorWindowThread.SetControllerVsNodeNameVsMsgIDs(m_dictConttrollerVsdictNodeVsdictMsgID);
                                        oBusMontiorWindowThread.SetControllerVsMsgID(m_dictControllerNamesVsMsgIDs);
                                    }

                                    // Node data is passed only when the iterated controller has a
                                    // node-map entry; otherwise the thread gets none.
                                    if (m_dictConttrollerVsdictNodeVsdictMsgID.ContainsKey(controllerName))
                                    {
                                        Dictionary<string, Dictionary<UInt32, UInt32>> dictNodeVSdictMsgId = null;
                                        dictNodeVSdictMsgId = m_dictConttrollerVsdictNodeVsdictMsgID[controllerName];
                                        oBusMontiorWindowThread.SetNodenameVsMsdgIDsData(ref dictNodeVSdictMsgId);
                                    }
                                    oBusMontiorWindowThread.SetControllerVsMsgID(m_dictControllerNamesVsMsgIDs);

                                    oBusMontiorWindowThread.SetControllerVsCANUniqueIDs(m_dictControllerVsdictCANUniqueIDs);
                                    oDictFilterIDVSBusMonitoringThread.Add(ui16FilterID, oBusMontiorWindowThread);
                                }
                                else
                                {
                                    // An existing thread for this filter ID is updated in place
                                    // with the current controller name, filter data and message
                                    // table instead of being rebuilt, so the thread object and any
                                    // handle it holds stay in the map.
                                    oBusMontiorWindowThread = oDictFilterIDVSBusMonitoringThread[ui16FilterID];
                                    if (m_dictConttrollerVsdictNodeVsdictMsgID.ContainsKey(controllerName))
                                    {
                                        Dictionary<string, Dictionary<UInt32, UInt32>> dictNodeVSdictMsgId = null;
                                        dictNodeVSdictMsgId = m_dictConttrollerVsdictNodeVsdictMsgID[controllerName];
                                        oBusMontiorWindowThread.SetNodenameVsMsdgIDsData(ref dictNodeVSdictMsgId);
                                    }
                                    oBusMontiorWindowThread.SetControllerName(filterData.ControllerName);
                                    oBusMontiorWindowThread.SetFilterData(filterData);
                                    oBusMontiorWindowThread.SetMsgIDs(ref oDictMsgDataList);

                                    oBusMontiorWindowThread.SetControllerVsMsgID(m_dictControllerNamesVsMsgIDs);

                                    oBusMontiorWindowThread.SetControllerVsCANUniqueIDs(m_dictControllerVsdictCANUniqueIDs);
                                }
                            }

                        }
                    }

                }

                //Register the events and filter data with daq
                foreach (KeyValuePair<string, Dictionary<UInt32, DSBusMonitoringWindowThread>> oDictFIDVsBMWThread in m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread)
                {
                    // Initialization runs only after every controller's threads exist. It covers
                    // the threads built above as well as those created earlier through
                    // OnOpenNewMonitoringWindow or AddFilterSettingsInMonitoringMode.
                    foreach (KeyValuePair<UInt32, DSBusMonitoringWindowThread> oBMWThread in oDictFIDVsBMWThread.Value)
                    {
                        oBMWThread.Value.Initialize();// to initialize and create event pool objects

                    }

                }
                // With logging enabled, the log file is opened and a tab-separated header is
                // written. Each fetched batch is appended later in OnEventCompleteDAQDataFetch.
                if (1 == DsBusManagerWrapperDefines.LOGDATA)
                {
                    m_DataLogger.Initialize("C:\\UnFilteredData.txt");
                    m_DataLogger.WriteData("MsgID\t Dir\t DataLen\t CANUniqueID\t MsgData1\t MsgData2\t Time\t DeltaTime\t Dppf\t Prio\t Source\t Ps \n");
                }
                // The flag must be set before the loop below, because UpdateMonitoringVariable
                // does nothing while monitoring is not marked as started.
                m_BusMonitoringSettingsHandler.m_bBusMonitoringStarted = true;
                foreach (string controller in m_dictControllerNamesVsMsgIDs.Keys)
                {
                    UpdateMonitoringVariable(controller, 1); // adds 1 to the total number of users
                }
            }
            return bReturn;
        }

        /// <summary>
        /// Adds or refreshes the thread for one filter ID while monitoring runs, then initializes
        /// it. The message-table lookup comes first, so an unknown controller throws
        /// KeyNotFoundException even when monitoring is off. A controller without a thread map
        /// returns without changes.
        /// </summary>
        public void AddFilterSettingsInMonitoringMode(string a_sControllerName, UInt16 a_ui16FilterID, bool a_bIsGlobalFilter)
        {
            DSBusMonitoringWindowThread oDsBusMonitoringWindowThread = null;
            Dictionary<uint, DSBusMonitoringWindowThread> oDictFIDVsBusMonitoringThread = null;
            Dictionary<uint, MessageData> oDictMsgIDVsData = null;
            oDictMsgIDVsData = m_dictControllerNamesVsMsgIDs[a_sControllerName];
            DsFilterSettingsData oDsFilterSettingsData = null;
            // A filter ID above 0 replaces this default with the stored setting below, so the
            // global flag matters only for filter ID 0.
            if (!a_bIsGlobalFilter)
            {
                oDsFilterSettingsData = new DsFilterSettingsData();
            }
            else
            {
                oDsFilterSettingsData = new DsFilterSettingsData(true);
            }
            //Check if monitoring is running
            if (!m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread.ContainsKey(a_sControllerName))
            {
                return;
            }
            oDictFIDVsBusMonitoringThread = m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName];
            //Get the filter details from data structure
            if (a_ui16FilterID > 0)
            {
                oDsFilterSettingsData = m_FilterSettingsDataHandler.GetFilterSetting(a_sControllerName, a_ui16FilterID);
            }
            //is filter id already present
            if (!oDictFIDVsBusMonitoringThread.ContainsKey(a_ui16FilterID))
            {
                //add a new filter
                Dictionary<UInt32, UInt32> DicCANUniqueID = null;
                if (m_dictControllerVsdictCANUniqueIDs.ContainsKey(a_sControllerName))
                {
                    DicCANUniqueID = m_dictControllerVsdictCANUniqueIDs[a_sControllerName];
                }
                // A new thread gets the controller's CAN unique IDs, null when absent, and the
                // controller's node map when one exists.
                oDsBusMonitoringWindowThread = new DSBusMonitoringWindowThread(a_sControllerName, DicCANUniqueID, a_ui16FilterID, oDsFilterSettingsData, ref oDictMsgIDVsData, m_ErrorModuleSupporter);
                if (a_sControllerName == DsBusManagerWrapperDefines.RootController)
                {
                    oDsBusMonitoringWindowThread.SetControllerVsCANUniqueIDs(m_dictControllerVsdictCANUniqueIDs);
                    oDsBusMonitoringWindowThread.SetControllerVsNodeNameVsMsgIDs(m_dictConttrollerVsdictNodeVsdictMsgID);
                    oDsBusMonitoringWindowThread.SetControllerVsMsgID(m_dictControllerNamesVsMsgIDs);
                }
                oDsBusMonitoringWindowThread.SetControllerVsCANUniqueIDs(m_dictControllerVsdictCANUniqueIDs);
                if (m_dictConttrollerVsdictNodeVsdictMsgID.ContainsKey(a_sControllerName))
                {
                    Dictionary<string, Dictionary<UInt32, UInt32>> dictNodeVSdictMsgId = null;
                    dictNodeVSdictMsgId = m_dictConttrollerVsdictNodeVsdictMsgID[a_sControllerName];
                    oDsBusMonitoringWindowThread.SetNodenameVsMsdgIDsData(ref dictNodeVSdictMsgId);
                }
                oDictFIDVsBusMonitoringThread.Add(a_ui16FilterID, oDsBusMonitoringWindowThread);
            }
            else
            {
                // An existing thread keeps its window and is updated in place with the controller
                // name, filter data and message table.
                oDsBusMonitoringWindowThread = oDictFIDVsBusMonitoringThread[a_ui16FilterID];
                if (m_dictConttrollerVsdictNodeVsdictMsgID.ContainsKey(a_sControllerName))
                {
                    Dictionary<string, Dictionary<UInt32, UInt32>> dictNodeVSdictMsgId = null;
                    dictNodeVSdictMsgId = m_dictConttrollerVsdictNodeVsdictMsgID[a_sControllerName];
                    oDsBusMonitoringWindowThread.SetNodenameVsMsdgIDsData(ref dictNodeVSdictMsgId);
                }

                oDsBusMonitoringWindowThread.SetControllerName(a_sControllerName);
                oDsBusMonitoringWindowThread.SetFilterData(oDsFilterSettingsData);
                oDsBusMonitoringWindowThread.SetMsgIDs(ref oDictMsgIDVsData);
            }
            // Initialize runs for both new and updated threads, so adding an existing filter ID
            // again initializes that thread again.
            oDsBusMonitoringWindowThread.Initialize();//Initialize event pool objects, monitor filters
        }

        /// <summary>
        /// Start event hook that does nothing and returns true.
        /// </summary>
        public bool OnEventStartCANMonitoring()
        {
            bool bReturnValue = true;
            return bReturnValue;
        }

        /// <summary>
        /// Post-start event hook that does nothing and returns true.
        /// </summary>
        public bool OnEventPostStartCANMonitoring()
        {
            bool bReturnValue = true;
            return bReturnValue;
        }

        /// <summary>
        /// Pre-fetch event hook that does nothing and returns true.
        /// </summary>
        public bool OnEventPrepareDAQDataFetch()
        {
            bool bReturnValue = true;
            return bReturnValue;
        }
        /// <summary>
        /// Called from StateReadData event CBOnEventDAQData
        /// Reads data from the data acquisition layer
        /// and sorts the structure based on the messageID
        /// </summary>
        /// <returns></returns>
        public bool OnEventCompleteDAQDataFetch()
        {
            bool bReturnValue = true;
            int l_iNoOfMsgs = 0;
            Object l_objMsgID = null, l_objTimestamps = null, l_objMsgLengthAndDir = null, l_objMsgData1 = null, l_objMsgData2 = null;
            // GetNewMessages fills the count and five parallel arrays boxed as objects. A false
            // return or an empty batch skips all processing, and the method returns the DAQ
            // result.
            bReturnValue = m_CANMMMonitorDAQ.GetNewMessages(ref l_iNoOfMsgs, ref l_objMsgID, ref l_objTimestamps, ref l_objMsgLengthAndDir, ref l_objMsgData1, ref l_objMsgData2);
            if (bReturnValue && l_iNoOfMsgs != 0)
            {
                // ParseDAQData fills this array, and the same array object is then handed to every
                // active thread below.
                MessageStruct[] l_ArrMessageStruct = new MessageStruct[l_iNoOfMsgs];
                ParseDAQData(l_iNoOfMsgs, l_objMsgID, l_objTimestamps, l_objMsgLengthAndDir, l_objMsgData1, l_objMsgData2, ref l_ArrMessageStruct);

                //Write messageID, direction, time and message data bytes into file
                if (1 == DsBusManagerWrapperDefines.LOGDATA)
                {
                    m_DataLogger.WriteData(l_ArrMessageStruct);
                }
                List<MessageStruct> listOfMsgData = null;
                //Each message start read functionality
                for (int iRowNo = 0; iRowNo < l_iNoOfMsgs; iRowNo++)
                {
                    //check if messageid is found in the dictionary
                    // the complexity now is the problem with timestamps
                    // compare and add
                    if (m_BusMonitoringSettingsHandler.m_MsgIDVsMsgStructList.ContainsKey(l_ArrMessageStruct[iRowNo].m_ui32MsgID))
                    {
                        listOfMsgData = m_BusMonitoringSettingsHandler.m_MsgIDVsMsgStructList[l_ArrMessageStruct[iRowNo].m_ui32MsgID];
                        int j;
                        for (j = listOfMsgData.Count - 1; j >= 0; j--)
                        {
                            if (l_ArrMessageStruct[iRowNo].m_ui32CANUnqiueID == listOfMsgData[j].m_ui32CANUnqiueID)
                            {
                                break;
                            }
                        }
                        //found for that CAN unique ID
                        if (j >= 0)
                        {
                            l_ArrMessageStruct[iRowNo].m_dDeltatime = l_ArrMessageStruct[iRowNo].m_dTime - listOfMsgData[j].m_dTime;
                        }
                    }
                    else
                    {
                        // A message ID seen for the first time starts a history list. The list is
                        // stored before the message is appended, so later rows of the same batch
                        // find it.
                        listOfMsgData = new List<MessageStruct>();
                        m_BusMonitoringSettingsHandler.m_MsgIDVsMsgStructList.Add(l_ArrMessageStruct[iRowNo].m_ui32MsgID, listOfMsgData);
                    }
                    // Every message is appended, so the histories grow with each batch until
                    // OnEventStopBusMonitoring or Reset clears them.
                    listOfMsgData.Add(l_ArrMessageStruct[iRowNo]);
                }

                //Iterator over the monitoring store
                //and call the OnMessage method for TRcParserBusMonitorThread class
                foreach (KeyValuePair<string, Dictionary<UInt32, DSBusMonitoringWindowThread>> oDictFIDVsBMWThread in m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread)
                {
                    // Only threads whose filter is active get the batch. Each receives the full
                    // array and is then triggered.
                    foreach (KeyValuePair<UInt32, DSBusMonitoringWindowThread> oBMWThread in oDictFIDVsBMWThread.Value)
                    {
                        if (oBMWThread.Value.IsFilterActive)
                        {
                            oBMWThread.Value.SetCurrentMessageDataList(l_ArrMessageStruct);
                            oBMWThread.Value.TriggerThread();
                        }
                    }
                }
            }


            return bReturnValue;
        }

        /// <summary>
        /// Parses the data from the DAQ layer in to MessageStuct []
        /// </summary>
        /// <param name="a_iNoOfMsgs"></param>
        /// <param name="l_objMsgID"></param>
        /// <param name="l_objTimestamps"></param>
        /// <param name="l_objMsgLengthAndDir"></param>
        /// <param name="l_objMsgData1"></param>
        /// <param name="l_objMsgData2"></param>
        /// <param name="l_ArrMessageStruct"></param>
        public void ParseDAQData(int a_iNoOfMsgs, Object l_objMsgID, Object l_objTimestamps, Object l_objMsgLengthAndDir,
            Object l_objMsgData1, Object l_objMsgData2, ref MessageStruct[] l_ArrMessageStruct)
        {
            //Gets the new message from DAQ layer
            // and parses it into MessageStruct[]
            Int64 l_lErrorMsgNum = 0;
            ErrorModuleSupporter.DSERRBMW_UserEnum l_QuestResult = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
            try
            {
                // Each boxed object must really be an array of the cast type, uint[] or double[],
                // and hold at least a_iNoOfMsgs entries. Otherwise the cast or the indexing throws
                // and the catch reports a parsing error.
                uint[] l_aMsgID = (uint[])l_objMsgID;
                uint[] l_aMsgLengthAndDir = (uint[])l_objMsgLengthAndDir;
                uint[] l_aMsgData1 = (uint[])l_objMsgData1;
                uint[] l_aMsgData2 = (uint[])l_objMsgData2;
                double[] l_adTimestamps = (double[])l_objTimestamps;
                //Fill the message structure with updated information from CM objects
                for (int iRowNo = 0; iRowNo < a_iNoOfMsgs; iRowNo++)
                {
                    l_ArrMessageStruct[iRowNo] = new MessageStruct();
                    l_ArrMessageStruct[iRowNo].m_ui32MsgID = l_aMsgID[iRowNo];
                    l_ArrMessageStruct[iRowNo].m_ui32MsgData1 = l_aMsgData1[iRowNo];
                    l_ArrMessageStruct[iRowNo].m_ui32MsgData2 = l_aMsgData2[iRowNo];
                    l_ArrMessageStruct[iRowNo].m_dTime = l_adTimestamps[iRowNo];
                    // The length-and-direction word packs three fields: bit 0 is the direction,
                    // bits 1 to 8 become the data length and bits 17 to 24 the CAN unique ID, each
                    // cut to 8 bits by the byte cast. Example: 0x00060011 gives direction 1,
                    // 0x30008 cut to length 8, and CAN unique ID 3.
                    l_ArrMessageStruct[iRowNo].m_byDirection = (sbyte)(l_aMsgLengthAndDir[iRowNo] & 0x01);
                    l_ArrMessageStruct[iRowNo].m_byDataLen = (byte)(l_aMsgLengthAndDir[iRowNo] >> 1);
                    l_ArrMessageStruct[iRowNo].m_ui32CANUnqiueID = (byte)(l_aMsgLengthAndDir[iRowNo] >> 17);
                    // The J1939 fields are sliced from the message ID with the shift and mask
                    // constants in DsBusManagerWrapperDefines. Dppf is the PF-masked value after
                    // the PGN shift, and priority, PS and source address are masked from the ID
                    // and narrowed to sbyte.
                    l_ArrMessageStruct[iRowNo].m_ui32Dppf = (uint)((Int64)(l_ArrMessageStruct[iRowNo].m_ui32MsgID >> DsBusManagerWrapperDefines.J1939_PGN_SHIFT) & DsBusManagerWrapperDefines.J1939_PF_MASK);
                    l_ArrMessageStruct[iRowNo].m_byPrio = (sbyte)(((int)l_ArrMessageStruct[iRowNo].m_ui32MsgID & (int)DsBusManagerWrapperDefines.J1939_PRIO_MASK) >> DsBusManagerWrapperDefines.J1939_PRIO_SHIFT);
                    l_ArrMessageStruct[iRowNo].m_byPs = (sbyte)(((int)l_ArrMessageStruct[iRowNo].m_ui32MsgID & (int)DsBusManagerWrapperDefines.J1939_DA_MASK) >> DsBusManagerWrapperDefines.J1939_PS_SHIFT);
                    l_ArrMessageStruct[iRowNo].m_bySource = (sbyte)((int)l_ArrMessageStruct[iRowNo].m_ui32MsgID & (int)DsBusManagerWrapperDefines.J1939_SA_MASK);
                }
            }
            catch (Exception)
            {
                // An exception stops parsing at the failing row. Rows filled before it remain,
                // later rows are left unset, and the error is shown as a dialog.
                m_ErrorModuleSupporter.CreateError((Int64)(DSErrorConstants.IDS_ERROR_PARSING_MESSAGEDATA), null, null, ErrorModuleSupporter.DSERRBMW_DialogEnum.UIDLG_II, ref l_lErrorMsgNum);
                m_ErrorModuleSupporter.DisplayLastError(l_lErrorMsgNum, true, ref l_QuestResult);
            }
        }

        /// <summary>
        /// Reverses the pre-start event: each controller's monitoring parameter is lowered by one,
        /// every thread is deinitialized and the message history is cleared. Threads stay in the
        /// map, so a later start or open reuses them. The initiator argument is not used.
        /// </summary>
        public bool OnEventStopBusMonitoring(EInitiator a_EInitiator)
        {
            bool bReturn = true;
            //Close Can Communication
            foreach (string controller in m_dictControllerNamesVsMsgIDs.Keys)
            {
                // This must run while the started flag is still true, since
                // UpdateMonitoringVariable does nothing once the flag is cleared below.
                UpdateMonitoringVariable(controller, -1);
            }
            m_BusMonitoringSettingsHandler.m_bBusMonitoringStarted = false;
            foreach (KeyValuePair<string, Dictionary<UInt32, DSBusMonitoringWindowThread>> oDictFIDVsBMWThread in m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread)
            {
                foreach (KeyValuePair<UInt32, DSBusMonitoringWindowThread> oBMWThread in oDictFIDVsBMWThread.Value)
                {
                    oBMWThread.Value.DeInitialize();
                }
            }
            m_BusMonitoringSettingsHandler.m_MsgIDVsMsgStructList.Clear();
            return bReturn;

        }

        /// <summary>
        /// Resizes the first window whose thread's parent handle equals a_hwndParent, compared with
        /// Equals, and returns whether one matched. The size is stored even without a match, so the
        /// next window created in OnOpenNewMonitoringWindow opens at that size.
        /// </summary>
        public bool OnEventReSizeBusMonitorWindow(object a_hwndParent, Int32 a_i32NewHeight, Int32 a_i32NewWidth)
        {
            bool bReturnValue = false;

            foreach (KeyValuePair<string, Dictionary<UInt32, DSBusMonitoringWindowThread>> oDictFIDVsBMWThread in m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread)
            {
                foreach (KeyValuePair<UInt32, DSBusMonitoringWindowThread> oBMWThread in oDictFIDVsBMWThread.Value)
                {
                    if (a_hwndParent.Equals(oBMWThread.Value.GetParentWindow()))
                    {
                        oBMWThread.Value.ReSizeBusMonitorWindow(a_i32NewHeight, a_i32NewWidth);
                        bReturnValue = true;
                        break;
                    }
                }
                if (bReturnValue)
                {
                    break;
                }
            }
            m_i32PrevBMWHeight = a_i32NewHeight;
            m_i32PrevBMWWidth = a_i32NewWidth;
            return bReturnValue;

        }
        /// <summary>
        /// Tears down the thread of a deleted filter. It reads the handle before DeInitialize and
        /// OnCloseCANConfiguration, closes the window through OnEventCloseBusMonitorWindow and the
        /// view helper, then drops the map entry. Unknown controller or filter IDs do nothing.
        /// </summary>
        public void CloseBMWOnDeleteFilter(string a_sControllerName, UInt16 a_ui16FilterID)
        {
            object l_objParentwindowHandle = null;
            bool bReturnValue = false;
            Int64 lErrorNumber = 0;
            ErrorModuleSupporter.DSERRBMW_UserEnum l_QuestResult = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
            if (m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread.ContainsKey(a_sControllerName) && m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName].ContainsKey(a_ui16FilterID))
            {
                l_objParentwindowHandle = m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName][a_ui16FilterID].GetParentWindow();
                m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName][a_ui16FilterID].DeInitialize();
                m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName][a_ui16FilterID].OnCloseCANConfiguration();
                // When GetParentWindow returns null, no view is closed and only the thread's map
                // entry is removed.
                if (l_objParentwindowHandle != null)
                {
                    // The view is closed only if OnEventCloseBusMonitorWindow found a thread with
                    // this handle, and that call also lowers the controller's open count.
                    bReturnValue = OnEventCloseBusMonitorWindow(l_objParentwindowHandle);
                    if (bReturnValue == true)
                    {
                        try
                        {
                            m_BusMonitorViewHelper.CloseBusMonitorView(l_objParentwindowHandle);
                            m_bModified = true;
                        }
                        catch (Exception)
                        {
                            m_ErrorModuleSupporter.CreateError((Int64)(DSErrorConstants.IDS_ERROR_CLOSING_BMV), null, null, ErrorModuleSupporter.DSERRBMW_DialogEnum.UIDLG_II, ref lErrorNumber);
                            m_ErrorModuleSupporter.DisplayLastError(lErrorNumber, true, ref l_QuestResult);
                        }
                    }
                }
                m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName][a_ui16FilterID] = null;
                m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName].Remove(a_ui16FilterID);
            }
        }

        /// <summary>
        /// Deinitializes every thread of every controller and closes the windows that have a
        /// handle. Removal is deferred: keys are collected as controller#filterID strings while
        /// enumerating and removed afterwards, because changing a Dictionary during its enumeration
        /// throws InvalidOperationException. Any exception ends the method and only records its
        /// stack trace.
        /// </summary>
        public void CloseBMWs()
        {
            object l_objParentwindowHandle = null;
            bool bReturnValue = false;
            Int64 lErrorNumber = 0;
            List<string> lstControllerName = null;
            Dictionary<UInt32, DSBusMonitoringWindowThread> oDictFIDVSBMWThread = null;
            ErrorModuleSupporter.DSERRBMW_UserEnum l_QuestResult = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
            try
            {
                if (m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread != null && m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread.Count > 0)
                {
                    lstControllerName = new List<string>();
                    foreach (string controllerName in m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread.Keys)
                    {
                        oDictFIDVSBMWThread = m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[controllerName];
                        if (oDictFIDVSBMWThread != null || oDictFIDVSBMWThread.Count >= 1)
                        {
                            foreach (uint fid in oDictFIDVSBMWThread.Keys)
                            {
                                l_objParentwindowHandle = oDictFIDVSBMWThread[fid].GetParentWindow();
                                oDictFIDVSBMWThread[fid].DeInitialize();
                                oDictFIDVSBMWThread[fid].OnCloseCANConfiguration();
                                // Threads with a null handle are deinitialized but stay in the
                                // map, because only handled entries are recorded for removal.
                                if (l_objParentwindowHandle != null)
                                {
                                    // Example: controller CAN1 with filter 3 is recorded as
                                    // "CAN1#3". The list check keeps each key once.
                                    string sControllerFilByCONEctorNAme = controllerName + "#" + Convert.ToString(fid);
                                    if (!lstControllerName.Contains(sControllerFilByCONEctorNAme))
                                    {
                                        lstControllerName.Add(sControllerFilByCONEctorNAme);
                                    }
                                    bReturnValue = OnEventCloseBusMonitorWindow(l_objParentwindowHandle);
                                    if (bReturnValue == true)
                                    {
                                        try
                                        {
                                            m_BusMonitorViewHelper.CloseBusMonitorView(l_objParentwindowHandle);
                                            m_bModified = true;
                                        }
                                        catch (Exception)
                                        {
                                            m_ErrorModuleSupporter.CreateError((Int64)(DSErrorConstants.IDS_ERROR_CLOSING_BMV), null, null, ErrorModuleSupporter.DSERRBMW_DialogEnum.UIDLG_II, ref lErrorNumber);
                                            m_ErrorModuleSupporter.DisplayLastError(lErrorNumber, true, ref l_QuestResult);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (lstControllerName.Count > 0)
                    {
                        foreach (string sVal in lstControllerName)
                        {
                            string[] sControllerName = sVal.Split('#');
                            if (sControllerName != null || sControllerName.Length >= 2)
                            {
                                // Each recorded key is split on '#' into the controller name and
                                // the filter ID text, which Convert.ToUInt32 parses back. The
                                // entry is set to null and then removed.
                                m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[sControllerName[0]][Convert.ToUInt32(sControllerName[1])] = null;
                                m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[sControllerName[0]].Remove(Convert.ToUInt32(sControllerName[1]));
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                DsUtils.SetStackTraceMessage("Error....: Error deleting monitor windows on reload SDF. " + exc.StackTrace);
            }
        }
        /// <summary>
        /// This function in a loop makes call to branch functions,when CAN monitoring is on
        /// </summary>
        /// <returns></returns>
        public bool OnEventCloseBusMonitorWindow(object a_hwndParent)
        {
            bool bReturnValue = false;

            foreach (KeyValuePair<string, Dictionary<UInt32, DSBusMonitoringWindowThread>> oDictFIDVsBMWThread in m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread)
            {
                foreach (KeyValuePair<UInt32, DSBusMonitoringWindowThread> oBMWThread in oDictFIDVsBMWThread.Value)
                {
                    // Handles are compared after Convert.ToUInt32, so both the stored and the
                    // passed handle must be convertible, and a null stored handle converts to 0.
                    // Only the first match is closed, its controller's open count lowered by one
                    // and its handle reset.
                    if (Convert.ToUInt32(oBMWThread.Value.GetParentWindow()) == Convert.ToUInt32(a_hwndParent))
                    {
                        oBMWThread.Value.OnCloseBusMonitoringWindow();
                        // The indexer throws KeyNotFoundException if the controller has no count
                        // entry, for example after RemoveAllControllers, and nothing here catches
                        // it.
                        m_dictControllerVsOpenBMWCount[oDictFIDVsBMWThread.Key] -= 1;
                        oBMWThread.Value.ReSetParentWindowHandle();
                        bReturnValue = true;
                        break;
                    }
                }
                if (bReturnValue)
                {
                    break;
                }
            }
            // The handle is removed from the open list whether or not a thread matched.
            m_listOpenBMWs.Remove(a_hwndParent);
            return bReturnValue;
        }

        /// <summary>
        /// Shows the window for a controller and filter ID, creating threads as needed, and returns
        /// false only when CreateBusMonitorView returns false. The message table is looked up
        /// first, so AddController or AddControllerMsgID must already have run for this controller.
        /// The filter's thread is then created or refreshed, and an open window is activated while
        /// a closed one is created, sized and counted.
        /// </summary>
        public bool OnOpenNewMonitoringWindow(string a_sControllerName, UInt16 a_ui16FilterID, string a_sFilterName)
        {
            bool bReturnValue = true;
            DSBusMonitoringWindowThread oDSBusMonitoringWindowThread = null;
            Dictionary<uint, DSBusMonitoringWindowThread> oDictFIDVsBusMonitoringThread = null;
            Dictionary<uint, MessageData> oDictMsgIDVsData = null;
            oDictMsgIDVsData = m_dictControllerNamesVsMsgIDs[a_sControllerName];
            DsFilterSettingsData oDsFilterSettingsData = new DsFilterSettingsData();
            long lErrorNumber = 0;
            // A controller without a thread map gets its unfiltered thread first, so asking for a
            // filtered window also creates the UnFilteredBMWFilterID thread.
            if (!m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread.ContainsKey(a_sControllerName))
            {
                // add unfiltered thread for this bmw first
                Dictionary<UInt32, UInt32> DicCANUniqueID = null;
                if (m_dictControllerVsdictCANUniqueIDs.ContainsKey(a_sControllerName))
                {
                    DicCANUniqueID = m_dictControllerVsdictCANUniqueIDs[a_sControllerName];
                }
                oDictFIDVsBusMonitoringThread = new Dictionary<uint, DSBusMonitoringWindowThread>();
                oDSBusMonitoringWindowThread = new DSBusMonitoringWindowThread(a_sControllerName, DicCANUniqueID, DsBusManagerWrapperDefines.UnFilteredBMWFilterID, oDsFilterSettingsData, ref oDictMsgIDVsData, m_ErrorModuleSupporter);
                if (a_sControllerName == DsBusManagerWrapperDefines.RootController)
                {
                    oDSBusMonitoringWindowThread.SetControllerVsCANUniqueIDs(m_dictControllerVsdictCANUniqueIDs);
                    oDSBusMonitoringWindowThread.SetControllerVsNodeNameVsMsgIDs(m_dictConttrollerVsdictNodeVsdictMsgID);
                    oDSBusMonitoringWindowThread.SetControllerVsMsgID(m_dictControllerNamesVsMsgIDs);
                }
                oDSBusMonitoringWindowThread.SetControllerVsMsgID(m_dictControllerNamesVsMsgIDs);
                oDSBusMonitoringWindowThread.SetControllerVsCANUniqueIDs(m_dictControllerVsdictCANUniqueIDs);
                oDictFIDVsBusMonitoringThread.Add(DsBusManagerWrapperDefines.UnFilteredBMWFilterID, oDSBusMonitoringWindowThread);
                m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread.Add(a_sControllerName, oDictFIDVsBusMonitoringThread);
            }
            else
            {
                oDictFIDVsBusMonitoringThread = m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName];
            }

            // Filter ID 0 keeps the default settings created above; higher IDs load the stored
            // setting.
            if (a_ui16FilterID > 0)
            {
                oDsFilterSettingsData = m_FilterSettingsDataHandler.GetFilterSetting(a_sControllerName, a_ui16FilterID);
            }
            //add filter id thread if not there
            //else ignore
            if (!m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName].ContainsKey(a_ui16FilterID))
            {
                //add a new filter
                Dictionary<UInt32, UInt32> DicCANUniqueID = null;
                if (m_dictControllerVsdictCANUniqueIDs.ContainsKey(a_sControllerName))
                {
                    DicCANUniqueID = m_dictControllerVsdictCANUniqueIDs[a_sControllerName];
                }
                oDSBusMonitoringWindowThread = new DSBusMonitoringWindowThread(a_sControllerName, DicCANUniqueID, a_ui16FilterID, oDsFilterSettingsData, ref oDictMsgIDVsData, m_ErrorModuleSupporter);
                if (a_sControllerName == DsBusManagerWrapperDefines.RootController)
                {
                    oDSBusMonitoringWindowThread.SetControllerVsCANUniqueIDs(m_dictControllerVsdictCANUniqueIDs);
                    oDSBusMonitoringWindowThread.SetControllerVsNodeNameVsMsgIDs(m_dictConttrollerVsdictNodeVsdictMsgID);
                    oDSBusMonitoringWindowThread.SetControllerVsMsgID(m_dictControllerNamesVsMsgIDs);
                }

                oDSBusMonitoringWindowThread.SetControllerVsMsgID(m_dictControllerNamesVsMsgIDs);
                oDSBusMonitoringWindowThread.SetControllerVsCANUniqueIDs(m_dictControllerVsdictCANUniqueIDs);
                if (m_dictConttrollerVsdictNodeVsdictMsgID.ContainsKey(a_sControllerName))
                {
                    Dictionary<string, Dictionary<UInt32, UInt32>> dictNodeVSdictMsgId = null;
                    dictNodeVSdictMsgId = m_dictConttrollerVsdictNodeVsdictMsgID[a_sControllerName];
                    oDSBusMonitoringWindowThread.SetNodenameVsMsdgIDsData(ref dictNodeVSdictMsgId);
                }
                oDictFIDVsBusMonitoringThread.Add(a_ui16FilterID, oDSBusMonitoringWindowThread);
            }
            else
            {
                // An existing thread is refreshed in place, and unlike the pre-start path it is
                // not given the node map again.
                oDSBusMonitoringWindowThread = oDictFIDVsBusMonitoringThread[a_ui16FilterID];
                oDSBusMonitoringWindowThread.SetControllerName(a_sControllerName);
                oDSBusMonitoringWindowThread.SetFilterData(oDsFilterSettingsData);
                oDSBusMonitoringWindowThread.SetMsgIDs(ref oDictMsgIDVsData);
                oDSBusMonitoringWindowThread.SetControllerVsCANUniqueIDs(m_dictControllerVsdictCANUniqueIDs);
            }
            // An open window is activated, and its handle is added to the open list if missing.
            // The comparison converts both handles to UInt32.
            if (m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName][a_ui16FilterID].IsBusMonitoringWindowOpen())
            {
                object l_objParentwindowHandle = m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName][a_ui16FilterID].GetParentWindow();
                //Bring window on top i.e. activate
                try
                {
                    m_BusMonitorViewHelper.ActivateBusMonitorView(l_objParentwindowHandle);
                    bool l_IsBMWExists = false;
                    for (int i = 0; i < m_listOpenBMWs.Count; i++)
                    {
                        if (System.Convert.ToUInt32(l_objParentwindowHandle) == Convert.ToUInt32(m_listOpenBMWs[i]))
                        {
                            l_IsBMWExists = true;
                            break;
                        }
                    }
                    if (!l_IsBMWExists)
                    {
                        m_listOpenBMWs.Add(l_objParentwindowHandle);
                    }
                }
                catch (Exception)
                {
                    m_ErrorModuleSupporter.CreateError((Int64)(DSErrorConstants.IDS_ERROR_OPENING_NEW_VIEW), null, null, ErrorModuleSupporter.DSERRBMW_DialogEnum.UIDLG_II, ref lErrorNumber);
                    ErrorModuleSupporter.DSERRBMW_UserEnum l_QuestResult = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
                    m_ErrorModuleSupporter.DisplayLastError(lErrorNumber, true, ref l_QuestResult);
                }
            }
            else
            {
                //In case monitoring has been stopped... m_bBusMonitoringStarted will be false , then windows handle is destroyed 
                //so we need to create the Window again.
                string sBMWTitle = a_sControllerName + "_" + a_sFilterName;
                try
                {
                    object l_hwndParent;
                    // m_bModified is set even when creation returns false. On success the thread
                    // gets the new handle before OnOpenBusMonitoringWindow, the window takes the
                    // last resize dimensions, and the controller's open count is created if needed
                    // and incremented.
                    bReturnValue = m_BusMonitorViewHelper.CreateBusMonitorView(out l_hwndParent, sBMWTitle);
                    m_bModified = true;
                    if (bReturnValue)
                    {
                        m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName][a_ui16FilterID].SetBMWHandle(l_hwndParent);
                        m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName][a_ui16FilterID].OnOpenBusMonitoringWindow();
                        m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName][a_ui16FilterID].ReSizeBusMonitorWindow(m_i32PrevBMWHeight, m_i32PrevBMWWidth);
                        if (!m_dictControllerVsOpenBMWCount.ContainsKey(a_sControllerName))
                        {
                            m_dictControllerVsOpenBMWCount.Add(a_sControllerName, 0);
                        }
                        m_dictControllerVsOpenBMWCount[a_sControllerName] += 1;
                        m_listOpenBMWs.Add(l_hwndParent);
                    }
                }
                catch (Exception)
                {
                    m_ErrorModuleSupporter.CreateError((Int64)(DSErrorConstants.IDS_ERROR_OPENING_NEW_VIEW), null, null, ErrorModuleSupporter.DSERRBMW_DialogEnum.UIDLG_II, ref lErrorNumber);
                    ErrorModuleSupporter.DSERRBMW_UserEnum l_QuestResult = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
                    m_ErrorModuleSupporter.DisplayLastError(lErrorNumber, true, ref l_QuestResult);
                }
            }

            return bReturnValue;
        }

        /// <summary>
        /// Registers a controller with a one-entry CAN unique ID dictionary whose key and value are
        /// both 65535. A controller already present keeps its dictionary unchanged.
        /// </summary>
        public void AddCANUniqueID(string RootNode)
        {
            Dictionary<UInt32, UInt32> DicCANUniqueIDDics = null;
            if (!m_dictControllerVsdictCANUniqueIDs.ContainsKey(RootNode))
            {
                DicCANUniqueIDDics = new Dictionary<uint, uint>();
                DicCANUniqueIDDics.Add(65535, 65535);
                m_dictControllerVsdictCANUniqueIDs.Add(RootNode, DicCANUniqueIDDics);
            }

        }

        /// <summary>
        /// Returns the first key the controller's dictionary enumerates, which is 65535 for a
        /// controller registered by AddCANUniqueID. It returns 0 when the controller is unknown or
        /// its dictionary is null or empty.
        /// </summary>
        public UInt32 GetCANUniqueID(string Controller)
        {
            UInt32 CanUniqeID = 0;
            Dictionary<UInt32, UInt32> DicCANUniqueIDDics = null;
            if (m_dictControllerVsdictCANUniqueIDs.ContainsKey(Controller))
            {
                DicCANUniqueIDDics = m_dictControllerVsdictCANUniqueIDs[Controller];

                if (DicCANUniqueIDDics != null)
                {
                    foreach (KeyValuePair<uint, uint> CanDics in DicCANUniqueIDDics) //this foreach for getting single CanUniqueID
                    {
                        CanUniqeID = CanDics.Key;
                        break;
                    }
                }
            }
            return CanUniqeID;
        }
        /// <summary>
        /// Linear search that returns the first controller whose CAN unique ID dictionary contains
        /// the ID, or an empty string if none does. AddCANUniqueID uses the same key for every
        /// controller it registers, so 65535 matches whichever such controller enumerates first.
        /// </summary>
        public string GetControllerName(UInt32 a_CANUniqeID)
        {
            string controllerName = string.Empty;
            foreach (KeyValuePair<string, Dictionary<UInt32, UInt32>> oDictCTRVsCANUniqueID in m_dictControllerVsdictCANUniqueIDs)
            {
                if (oDictCTRVsCANUniqueID.Value.ContainsKey(a_CANUniqeID))
                {
                    controllerName = oDictCTRVsCANUniqueID.Key;
                    break;
                }
            }
            return controllerName;
        }

        /// <summary>
        /// Closes every window in the open list. For each handle it finds the matching thread,
        /// closes it, lowers its controller's count and resets its handle, then closes the view.
        /// Indexes stay valid because the list is cleared only after the loop, and a handle with no
        /// matching thread still has its view closed.
        /// </summary>
        public void OnCloseAllBMWs()
        {
            if (m_listOpenBMWs.Count > 0)
            {
                int l_iNoOfBMWs = m_listOpenBMWs.Count;
                for (int i = 0; i < l_iNoOfBMWs; i++)
                {
                    bool flag = false;
                    foreach (KeyValuePair<string, Dictionary<UInt32, DSBusMonitoringWindowThread>> oDictFIDVsBMWThread in m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread)
                    {
                        foreach (KeyValuePair<UInt32, DSBusMonitoringWindowThread> oBMWThread in oDictFIDVsBMWThread.Value)
                        {
                            if (Convert.ToUInt32(oBMWThread.Value.GetParentWindow()) == Convert.ToUInt32(m_listOpenBMWs[i]))
                            {
                                oBMWThread.Value.OnCloseBusMonitoringWindow();
                                m_dictControllerVsOpenBMWCount[oDictFIDVsBMWThread.Key] -= 1;
                                oBMWThread.Value.ReSetParentWindowHandle();
                                flag = true;
                                break;
                            }
                        }
                        if (flag)
                        {
                            break;
                        }
                    }
                    try
                    {
                        m_BusMonitorViewHelper.CloseBusMonitorView(m_listOpenBMWs[i]);
                        m_bModified = true;
                    }
                    catch (Exception)
                    {
                        Int64 lErrorNumber = 0;
                        m_ErrorModuleSupporter.CreateError((Int64)(DSErrorConstants.IDS_ERROR_CLOSING_BMV), null, null, ErrorModuleSupporter.DSERRBMW_DialogEnum.UIDLG_II, ref lErrorNumber);
                        ErrorModuleSupporter.DSERRBMW_UserEnum l_QuestResult = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
                        m_ErrorModuleSupporter.DisplayLastError(lErrorNumber, true, ref l_QuestResult);
                    }
                }
                m_listOpenBMWs.Clear();
            }
        }

        /// <summary>
        /// Closes every thread's window and discards the run's state: message tables, filter
        /// settings, thread map and history are cleared and the started flag is dropped. CAN unique
        /// IDs, node maps, open counts and the open-handle list are kept, no view is closed through
        /// the view helper, and the monitoring parameter is not lowered.
        /// </summary>
        public void Reset()
        {
            foreach (KeyValuePair<string, Dictionary<UInt32, DSBusMonitoringWindowThread>> oDictFIDVsBMWThread in m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread)
            {
                foreach (KeyValuePair<UInt32, DSBusMonitoringWindowThread> oBMWThread in oDictFIDVsBMWThread.Value)
                {
                    bool bWasOpen = oBMWThread.Value.IsBusMonitoringWindowOpen();
                    oBMWThread.Value.OnCloseBusMonitoringWindow();
                    // Only a thread whose window was open lowers its controller's count.
                    if (bWasOpen)
                    {
                        m_dictControllerVsOpenBMWCount[oDictFIDVsBMWThread.Key] -= 1;
                    }
                    oBMWThread.Value.ReSetParentWindowHandle();
                }
            }
            m_BusMonitoringSettingsHandler.m_bBusMonitoringStarted = false;
            m_dictControllerNamesVsMsgIDs.Clear();
            m_FilterSettingsDataHandler.RemoveAllFilterSettings();
            m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread.Clear();
            m_BusMonitoringSettingsHandler.m_MsgIDVsMsgStructList.Clear();
        }

        /// <summary>
        /// Calls OnCloseCANConfiguration only on threads with an active filter; the thread map
        /// itself is left unchanged.
        /// </summary>
        public void RemoveAllMonitoringThreads()
        {
            foreach (KeyValuePair<string, Dictionary<UInt32, DSBusMonitoringWindowThread>> oDictFIDVsBMWThread in m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread)
            {
                foreach (KeyValuePair<UInt32, DSBusMonitoringWindowThread> oBMWThread in oDictFIDVsBMWThread.Value)
                {
                    if (oBMWThread.Value.IsFilterActive)
                    {
                        oBMWThread.Value.OnCloseCANConfiguration();
                    }
                }
            }
        }
        /// <param name="a_sControllerName">Name of the monitored CAN controller</param>
        /// <param name="a_iValue">Contains the changing value</param>
        private void UpdateMonitoringVariable(string a_sControllerName, int a_iValue)
        {
            try
            {
                // Runs only while monitoring is marked as started and a parameter editor is set;
                // otherwise the call does nothing.
                if (m_BusMonitoringSettingsHandler.m_bBusMonitoringStarted && m_ParameterEditor != null)
                {
                    string l_sMonitoringParameterName = string.Empty;
                    // The parameter name is the first monitor variable in the controller's CAN
                    // monitoring data. A missing document manager or entry throws, and the catch
                    // below records it.
                    l_sMonitoringParameterName = m_DocumentManager.GetCANMonitoringData(a_sControllerName).m_oCanMonnitorGeneric.MonitorVarData[0].m_sMonitorVarTN;
                    // Each path segment is wrapped in double quotes. Example: A/B/C becomes
                    // "A"/"B"/"C".
                    l_sMonitoringParameterName = "\"" + l_sMonitoringParameterName.Replace("/", "\"/\"") + "\"";
                    bool bResult = false;
                    object l_sRead;
                    byte l_biValue;
                    int l_sNewMonitoringValue = 0;
                    bResult = m_ParameterEditor.ReadParameter(l_sMonitoringParameterName, out l_sRead);
                    if (!bResult) throw new Exception("ParameterEditor failed to read the following parameter\n" + l_sMonitoringParameterName);

                    // The value read is unboxed as a byte, so it must arrive boxed as a byte.
                    // Example: 2 with a_iValue -1 gives 1, which is written back as "1". 0 with -1
                    // gives -1, which is not written, so this method never stores a value below 0.
                    l_biValue = (byte)l_sRead;
                    l_sNewMonitoringValue = l_biValue;
                    l_sNewMonitoringValue += a_iValue;
                    l_biValue = (byte)l_sNewMonitoringValue;

                    if (l_sNewMonitoringValue >= 0)// This if loop is required when some one adds a new controller after reseting
                        m_ParameterEditor.WriteParameter(l_sMonitoringParameterName, Convert.ToString(l_sNewMonitoringValue));
                }
            }
            catch (Exception exc)
            {
                // Every failure, a failed read included, is reduced to its message and recorded,
                // and nothing reaches the caller.
                DsUtils.SetStackTraceMessage(exc.Message);

            }

        }
        /// <summary>
        /// Returns false when the controller has no thread map or no unfiltered thread; otherwise
        /// returns that thread's window state.
        /// </summary>
        public bool IsUnfilteredBMWOpen(string a_sControllerName)
        {
            bool isunfilteredbmwopen = false;
            if (m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread.ContainsKey(a_sControllerName) && m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName].ContainsKey(DsBusManagerWrapperDefines.UnFilteredBMWFilterID))
            {
                isunfilteredbmwopen = m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName][DsBusManagerWrapperDefines.UnFilteredBMWFilterID].IsBusMonitoringWindowOpen();

            }
            return isunfilteredbmwopen;
        }
        public bool IsModified()
        {
            return m_bModified;
        }

        public void ResetModified()
        {
            m_bModified = false;
        }

        /// <summary>
        /// Retitles an open window in the controller_filter format used at creation. Closed windows
        /// and unknown IDs are ignored, and an exception from the view helper is swallowed, which
        /// leaves m_bModified unchanged.
        /// </summary>
        public void RenameCANMonitoringWindow(string a_sControllerName, UInt16 a_ui16FilterID, string a_sFilterName)
        {
            DSBusMonitoringWindowThread busMonitoringWindowThread = null;
            if (m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread.ContainsKey(a_sControllerName) && m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName].ContainsKey(a_ui16FilterID))
            {
                busMonitoringWindowThread = m_BusMonitoringSettingsHandler.m_dicCIDVsdictFIDVsBusMonitorThread[a_sControllerName][a_ui16FilterID];
                if (busMonitoringWindowThread.IsBusMonitoringWindowOpen())
                {
                    object l_objParentwindowHandle;
                    string sBMWTitle = a_sControllerName + "_" + a_sFilterName;
                    l_objParentwindowHandle = busMonitoringWindowThread.GetParentWindow();
                    try
                    {
                        m_BusMonitorViewHelper.SetBusMonitorViewName(l_objParentwindowHandle, sBMWTitle);
                        m_bModified = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }


    }
}
