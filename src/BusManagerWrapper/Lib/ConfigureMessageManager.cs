/*
 * Holds the shared state for assembling a DSRTICANMMMainBlock from loaded database messages: the
 * databases, the chosen RTI messages, variation index entries, CRC and TRC settings, and
 * per-screen load flags, all in one instance created at type initialization. Databases are stored
 * by key, and most block-building methods read the one stored under Utilities.DatabaseKey.
 * SetBusManagerInstance must supply the wrapper before GetMainBlockSettings or
 * BusManagerContainsDBName, which dereference it. A typical flow adds databases and variation
 * entries, sets SelectedVariationIndex, loads TRC and CRC settings, adds RTI messages, then calls
 * GetMainBlockSettings. A separate add-message path uses AddTXMessageCANMMBlock to list messages
 * not yet configured, and the ClearData overloads reset the state between runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using dSPACE.CANMMGUI.DSElements;
using dSPACE.CANMMGUI.GUIAssemblyReference;

namespace BusManagerWrapper.Lib
{
    /// <summary>
	/// This class provides the configure messages manager
	/// object.It will perform all the quick configure messages 
	/// management operations on RTI elements.
	/// </summary>
   
    internal sealed class ConfigureMessageManager : IEnumerable
    {
        #region static ConfigureMessageManager instance
        /// <summary>
        /// The single shared instance is created at type initialization and the constructor is
        /// private. Every caller therefore works on one set of the collections and flags below, and
        /// state from one run persists until a ClearData overload resets it.
        /// </summary>
        public static readonly ConfigureMessageManager configueManagerInstance = new ConfigureMessageManager();
        #endregion

        #region ConfigureMessageManager class private member variables
        /// <summary>
        /// Maps a database key string to its DSDatabase. The indexer, the enumerator, GetMessages
        /// and GetSignals all read from it, and the block-building methods look up the entry stored
        /// under Utilities.DatabaseKey.
        /// </summary>
        private Hashtable m_htDatabasecontainer = null;
        private Hashtable m_htSelectedMessages = null;
        /// <summary>
        /// Maps a screen name to a bool load flag. GetScreenLoadStatus reads a missing name as
        /// false.
        /// </summary>
        private Hashtable m_htMsgVsScreenLoadStatus = null;
        /// <summary>
        /// Maps a file path to its parse flag. Only the first status set for a path is kept,
        /// because SetFileParseStatus never overwrites an entry.
        /// </summary>
        private Hashtable m_htFilePathVsParseStatus = null;
        /// <summary>
        /// Holds DSRTIMessage entries keyed by their m_sName, so adding a second message with the
        /// same name replaces the first. GetMainBlockSettings copies all values into the generated
        /// block.
        /// </summary>
        private Hashtable m_htRITMessageContiner = null;

        /// <summary>
        /// Maps a file path to a database key string. GetFilePathDatabaseKey reads it forwards and
        /// GetDBCTreeNodeName searches it backwards by value.
        /// </summary>
        private Hashtable m_htFilePathVsDatabaseKey = null;

        /// <summary>
        /// Assigned only by the first SetBusManagerInstance call made while it is still null.
        /// GetMainBlockSettings, BusManagerContainsDBName and GetSelectedCANMMBlockGlobalVarList
        /// dereference it without a null check.
        /// </summary>
        private DsBusManagerWrapper m_oBusManagerWrapper = null;
        private bool m_bIsIntialized = false;

        /// <summary>
        /// Holds distinct CRC names. GetMainBlockSettings casts every entry to string, so only
        /// strings should be added through AddToCRCList.
        /// </summary>
        private ArrayList m_oCRCList = null;
        /// <summary>
        /// Entries are compared by struct value equality. The Add methods therefore skip an entry
        /// only when all six of its fields match an existing one.
        /// </summary>
        private List<RTDBVariationIndexSettings> m_listVarIndexSettings = null;
        private List<RTDBVariationIndexSettings> m_listUDDBVarIndexSettings = null;
        /// <summary>
        /// Holds the variation index chosen by the caller. A value of 0 or less makes
        /// GetSelectedVarIndexSettings and IsVarIndexPresent ignore m_listVarIndexSettings.
        /// </summary>
        private int m_iSelectedVariationIndex = 0;

        // TRC info
        private DSRTITRCInfoSettings m_oTRCInfoSettings = null;

        /// <summary>
        /// When true, GetMainBlockSettings uses m_sImportDatabaseName as the block's UDDB name
        /// instead of the name of the database itself.
        /// </summary>
        private bool m_bIsImportDatabase = false;
        private string m_sImportDatabaseName = string.Empty;

        // CRC Info
        private DSRTICRCSettings[] m_arrCRCInfo = null;

        /// <summary>
        /// Structure to store variation index settings 
        /// </summary>
        public struct RTDBVariationIndexSettings
        {
            /// <summary>
            /// All six fields are strings. sVariationIndex is compared with Convert.ToString of an
            /// int, so it matches only when it holds plain decimal text such as "3".
            /// </summary>
            public string sControllerName;
            public string sVariationIndex;
            public string attCANMMIndex;
            public string attCANMMName;
            public string dbcName;
            public string dbcID;
        }

        /// <summary>
        /// Dictionary containing database key vs list of signal
        /// </summary>
        Dictionary<string, List<DSSignal>> m_dictDatabaseVsDsSignal;


        // Configure TX Message
        private bool m_bIsConfigureTXMessage = false;
        /// <summary>
        /// Keyed by "controller#messageID#messageName", as built in AddConfigureTXMessage.
        /// </summary>
        private Hashtable m_htConfigureTXMessageContainer = null;
        private DSRTICANMMMainBlock m_oConfigureTXMessageCANMMBlock = null;
        private bool m_bIsConfigureTXMessageIntialized = false;

        private DSMessage _selecteConfigureTXMessage = null;

        // Add TX Message
        private Hashtable m_htAddMessagePresent = null;

        /// <summary>
        /// Backs the IsAddMessage property. ClearData resets it to false for the
        /// NewConfigureTXMessageWizard and AddTXMessage graphs.
        /// </summary>
        private bool m_bIsAddMessageUDDB = false;
        private string m_sAddMessageDBCName = string.Empty;
        /// <summary>
        /// Its m_sUDBB value selects between the UDDB and RTDB paths in GetNonConfiguredMessages.
        /// Its messages are the ones GetNonConfiguredMessagesForRTDB excludes from the result.
        /// </summary>
        private DSRTICANMMMainBlock m_oAddTXMessageCANMMBlock = null;

        #endregion

        #region ConfigureMessageManager object constructor
        /// <summary>
        /// Creates every collection up front, so the members that read them find an empty
        /// collection rather than null on first use.
        /// </summary>
        private ConfigureMessageManager()
        {
            m_htDatabasecontainer = new Hashtable();
            m_htSelectedMessages = new Hashtable();
            m_htMsgVsScreenLoadStatus = new Hashtable();
            m_htFilePathVsParseStatus = new Hashtable();
            m_htRITMessageContiner = new Hashtable();
            m_htFilePathVsDatabaseKey = new Hashtable();
            m_oCRCList = new ArrayList();
            m_listVarIndexSettings = new List<RTDBVariationIndexSettings>();
            m_listUDDBVarIndexSettings = new List<RTDBVariationIndexSettings>();
            // Maps a database key to its reference signals. AddReferenceDBCSignal creates a list
            // on demand for a key it has not seen.
            m_dictDatabaseVsDsSignal = new Dictionary<string, List<DSSignal>>();
            m_htConfigureTXMessageContainer = new Hashtable();
            m_htAddMessagePresent = new Hashtable();
        }
        #endregion

        #region ConfigureMessageManager properties
        /// <summary>
        /// Get DSDatabase instance by key value.
        /// </summary>
         internal DSDatabase this[string dbKey]
        {
            get
            {
                // A missing key yields null rather than throwing, so callers such as
                // GetNonConfiguredMessagesForUDDB can test the result.
                if (m_htDatabasecontainer.ContainsKey(dbKey))
                {
                    return (DSDatabase)m_htDatabasecontainer[dbKey];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Removes an existing entry and adds the new value, so the setter works as
                // add-or-update. A null key makes Hashtable throw ArgumentNullException.
                if (m_htDatabasecontainer.ContainsKey(dbKey))
                {
                    m_htDatabasecontainer.Remove(dbKey);
                    m_htDatabasecontainer.Add(dbKey, value);
                }
                else
                {
                    m_htDatabasecontainer.Add(dbKey, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected messages.
        /// </summary>
        
        internal Hashtable SelectedMessages
        {
            get
            {
                return m_htSelectedMessages;
            }
            set
            {
                m_htSelectedMessages = value;
            }
        }

        /// <summary>
        /// Gets or sets to intialized or not.
        /// </summary>
        
        internal bool IsIntialized
        {
            get
            {
                return m_bIsIntialized;
            }
            set
            {
                m_bIsIntialized = value;
            }
        }

        /// <summary>
        /// Setting IsConfigureTXMessageIntialized
        /// </summary>
        
        internal bool IsConfigureTXMessageIntialized
        {
            get
            {
                return m_bIsConfigureTXMessageIntialized;
            }
            set
            {
                m_bIsConfigureTXMessageIntialized = value;
            }
        }

        /// <summary>
        /// AddToCRCList
        /// </summary>
        
        internal void AddToCRCList(object value)
        {
            // Ignores null values and values already present by Equals, keeping the list distinct
            // for the CRC container built in GetMainBlockSettings.
            if (value != null)
            {
                if (!m_oCRCList.Contains(value))
                {
                    m_oCRCList.Add(value);
                }
            }
        }

        /// <summary>
        /// Getting or setting IsConfigureTxMessage.
        /// </summary>
        
        internal bool IsConfigureTxMessage
        {
            get
            {
                return m_bIsConfigureTXMessage;
            }
            set
            {
                // Also sets IsConfigureTXMessageIntialized to the same value, so turning configure
                // mode off clears the initialized flag as well.
                m_bIsConfigureTXMessage = m_bIsConfigureTXMessageIntialized = value;
            }
        }

        /// <summary>
        /// Getting or setting ConfigureTXCANMMBlock.
        /// </summary>
        
        internal DSRTICANMMMainBlock ConfigureTXCANMMBlock
        {
            get
            {
                return m_oConfigureTXMessageCANMMBlock;
            }
            set
            {
                m_oConfigureTXMessageCANMMBlock = value;
            }
        }

        /// <summary>
        /// Get list of variation index settings.
        /// </summary>
        
        internal List<RTDBVariationIndexSettings> GetVariationIndexSettings
        {
            get
            {
                return m_listVarIndexSettings;
            }
        }

        /// <summary>
        /// Getting or Setting SelectedVariationIndex.
        /// </summary>
        
        internal int SelectedVariationIndex
        {
            get
            {
                return m_iSelectedVariationIndex;
            }
            set
            {
                m_iSelectedVariationIndex = value;
            }
        }

        /// <summary>
        /// Getting or setting SelectedConfigureTXMessage.
        /// </summary>
        
        internal DSMessage SelectedConfigureTXMessage
        {
            get
            {
                return _selecteConfigureTXMessage;
            }
            set
            {
                _selecteConfigureTXMessage = value;
            }
        }

        /// <summary>
        /// Getting or setting IsImportDatabase.
        /// </summary>
        
        internal bool IsImportDatabase
        {
            get
            {
                return m_bIsImportDatabase;
            }
            set
            {
                m_bIsImportDatabase = value;
            }
        }

        /// <summary>
        /// Getting or setting the Import DatabaseName.
        /// </summary>
        
        internal string ImportDatabaseName
        {
            get
            {
                return m_sImportDatabaseName;
            }
            set
            {
                m_sImportDatabaseName = value;
            }
        }

        /// <summary>
        /// Gets the CRC names as a string array.
        /// </summary>
        
        internal string[] GetCRCInfoString
        {
            get
            {
                string[] sStringArr = null;
                // Returns null, not an empty array, when no CRC info has been loaded by
                // SetCRCInfoSettings or its add-message variant. Otherwise the names keep the
                // array's order.
                if (m_arrCRCInfo != null)
                {
                    sStringArr = new string[m_arrCRCInfo.Length];
                    int iCount = 0;

                    foreach (DSRTICRCSettings dsCRC in m_arrCRCInfo)
                    {
                        sStringArr[iCount] = dsCRC.m_sName;
                        iCount++;
                    }
                }

                return sStringArr;

            }
        }

        /// <summary>
        /// Getting or setting IsAddMessage.
        /// </summary>
        
        internal bool IsAddMessage
        {
            get
            {
                return m_bIsAddMessageUDDB;
            }
            set
            {
                m_bIsAddMessageUDDB = value;
            }
        }

        /// <summary>
        /// Getting or setting AddMessageDBCName.
        /// </summary>
        internal string AddMessageDBCName
        {
            get
            {
                return m_sAddMessageDBCName;
            }
            set
            {
                m_sAddMessageDBCName = value;
            }
        }

        /// <summary>
        /// Getting or Setting AddTXMessageCANMMBlock.
        /// </summary>
        
        internal DSRTICANMMMainBlock AddTXMessageCANMMBlock
        {
            get
            {
                return m_oAddTXMessageCANMMBlock;
            }
            set
            {
                m_oAddTXMessageCANMMBlock = value;
            }
        }

        /// <summary>
        /// Implementing IEnumerable.GetEnumerator() method
        /// </summary>
        

        public IEnumerator GetEnumerator()
        {
            // iterate through the hashtable and return the DSDatabase object
            foreach (object objInstance in this.m_htDatabasecontainer.Values)
            {
                // Yields the databases in Hashtable enumeration order, which does not follow
                // insertion order.
                yield return (DSDatabase)objInstance;
            }
        }

        #endregion

        #region MetaData Handling

        /// <summary>
        /// Use to add database instance in database container.
        /// </summary>
        /// <param name="dbkey">database key</param>
        /// <param name="dbValue">DSDatabase object instance</param>
         internal bool AddDatabase(string dbkey, DSDatabase dbValue)
        {
            // An existing key is left untouched and false is returned. The indexer setter, by
            // contrast, replaces the stored value.
            if (!m_htDatabasecontainer.ContainsKey(dbkey))
            {
                // Add DB to container
                m_htDatabasecontainer.Add(dbkey, dbValue);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes DSDatabase instance from the database container
        /// </summary>
        /// <param name="dbKey">database key</param>
         internal bool RemoveDatabase(string dbKey)
        {
            if (m_htDatabasecontainer.ContainsKey(dbKey))
            {
                m_htDatabasecontainer.Remove(dbKey);
                return true;
            }

            return false;

        }

        /// <summary>
        /// This method check to see whether Database object present
        /// or not based on the given dbKey.
        /// </summary>
        /// <param name="dbKey">database key</param>
         internal bool ContainsData(string dbKey)
        {
            if (m_htDatabasecontainer.ContainsKey(dbKey))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method check to see whether Database objects avilable or not
        /// </summary>
        
        internal bool ContainsData()
        {
            // Returns true when at least one database is stored.
            if (m_htDatabasecontainer.Count > 0)
            {
                return true;
            }

            return false;
        }
        

        /// <summary>
        /// Use to clear database instances in database container.
        /// </summary>
        internal void ClearData()
        {
            // Resets the data collections only. The mode flags, the import name, the TRC and CRC
            // settings, and the configure-TX and add-message containers are left as they are;
            // ClearData(string) resets several of those per graph.
            m_htDatabasecontainer.Clear();
            m_htMsgVsScreenLoadStatus.Clear();
            m_htFilePathVsParseStatus.Clear();
            m_htRITMessageContiner.Clear();
            m_listVarIndexSettings.Clear();
            m_listUDDBVarIndexSettings.Clear();
            m_htFilePathVsDatabaseKey.Clear();
            SelectedMessages.Clear();
            m_oCRCList.Clear();
            m_dictDatabaseVsDsSignal.Clear();
        }
         /// <summary>
        /// Used to clear the data in ConfigureMessageManager.
        /// </summary>
        
        internal void ClearData(string sNavigationGraphName)
        {
            // These two graph names share one reset. It also clears the add-message cache, the add
            // and import settings and the shared Utilities.DatabaseKey, and it marks the manager
            // uninitialized until SetBusManagerInstance runs again.
            if (sNavigationGraphName == "NewConfigureTXMessageWizard" || sNavigationGraphName == "AddTXMessage")
            {
                m_htDatabasecontainer.Clear();
                m_htFilePathVsParseStatus.Clear();
                m_htRITMessageContiner.Clear();
                m_listVarIndexSettings.Clear();
                m_listUDDBVarIndexSettings.Clear();
                m_htFilePathVsDatabaseKey.Clear();
                SelectedMessages.Clear();
                m_htAddMessagePresent.Clear();
                m_oCRCList.Clear();
                m_dictDatabaseVsDsSignal.Clear();
                IsAddMessage = false;
                AddMessageDBCName = string.Empty;
                IsIntialized = false;
                IsImportDatabase = false;
                ImportDatabaseName = string.Empty;
                Utilities.DatabaseKey = string.Empty;
            }
            else if (sNavigationGraphName == "ConfigureTXMessage")
            {
                // Performs the same data reset but keeps the add-message and import settings, and
                // clears only the configure-TX initialized flag. Any other graph name clears
                // nothing but the screen load status below.
                m_htDatabasecontainer.Clear();
                m_htFilePathVsParseStatus.Clear();
                m_htRITMessageContiner.Clear();
                m_listVarIndexSettings.Clear();
                m_listUDDBVarIndexSettings.Clear();
                m_htFilePathVsDatabaseKey.Clear();
                SelectedMessages.Clear();
                m_htAddMessagePresent.Clear();
                m_dictDatabaseVsDsSignal.Clear();
                m_oCRCList.Clear();
                IsConfigureTXMessageIntialized = false;
            }

            // Runs for every graph name, including names that match neither branch.
            ClearScreenLoadStatus(sNavigationGraphName);
        }

        /// <summary>
        /// Use to get DSMessage array instance from database object.
        /// </summary>
        /// <param name="dbKey">database key</param>
        internal DSMessage[] GetMessages(string dbKey)
        {
            if (m_htDatabasecontainer.ContainsKey(dbKey))
            {
                // Null is returned both for an unknown key and for a database with zero messages,
                // so callers cannot tell the two cases apart.
                if (((DSDatabase)m_htDatabasecontainer[dbKey]).MessageList.m_arrMsg.Length > 0)
                {
                    return (((DSDatabase)m_htDatabasecontainer[dbKey]).MessageList.m_arrMsg);
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Use to get DSSignal array instance
        /// </summary>
        internal DSSignal[] GetSignals(string dbKey, string msgName)
        {
            DSSignal[] arrObj = null;
            if (m_htDatabasecontainer.ContainsKey(dbKey))
            {

                // The message is looked up by name through the MessageList indexer only when the
                // container holds at least one message. An unknown key, an empty list or an
                // unknown name all leave the result null.
                if (((DSDatabase)m_htDatabasecontainer[dbKey]).MessageList.MessageContainerCount > 0)
                {
                    DSMessage objDbMsg = ((DSDatabase)m_htDatabasecontainer[dbKey]).MessageList[msgName];
                    if (objDbMsg != null)
                    {
                        arrObj = objDbMsg.SignalList.m_arrSig;

                    }
                }
            }

            return arrObj;
        }

        /// <summary>
        /// Use to get signal name array instance
        /// </summary>
        
        internal ArrayList GetSignalList(string dbKey, string msgName)
        {
            ArrayList arrList = null;

            DSSignal[] arrObj = GetSignals(dbKey, msgName);

            // Returns null rather than an empty list when no signals are found. Otherwise the
            // names follow the order of the signal array.
            if (arrObj != null && arrObj.Length > 0)
            {
                arrList = new ArrayList();

                for (int i = 0; i < arrObj.Length; i++)
                {
                    arrList.Add(arrObj[i].m_sSigName);
                }
            }

            return arrList;

        }


        /// <summary>
        /// contains database object in database container.
        /// </summary>
        /// <param name="dbKey">database key</param>
         internal bool ContainsDBName(string dbKey)
        {
            if (m_htDatabasecontainer.ContainsKey(dbKey))
            {
                return true;

            }
            return false;
        }

        #endregion

        #region ScreenLoadStatus
        /// <summary>
        /// Clear method to Clear ScreenLoadStatus
        /// </summary>
         internal void ClearScreenLoadStatus()
        {
            if (m_htMsgVsScreenLoadStatus.Count > 0)
            {
                // Clears every flag, so afterwards every screen reads as not loaded.
                m_htMsgVsScreenLoadStatus.Clear();

            }

        }

        /// <summary>
        /// Clear method to Clear ScreenLoadStatus
        /// </summary>
        
        private void ClearScreenLoadStatus(string sNavigationGraphName)
        {
            if (m_htMsgVsScreenLoadStatus.Count > 0)
                {
                    m_htMsgVsScreenLoadStatus.Clear();
                }
        }

        /// <summary>
        /// SetScreenLoadStatus method is used to Set ScreenLoadStatus based on the screen name.
        /// </summary>
         internal void SetScreenLoadStatus(string sScreenName, bool loadStatus)
        {
            // Works as add-or-replace: an existing screen entry is removed and re-added with the
            // new flag.
            if (!m_htMsgVsScreenLoadStatus.ContainsKey(sScreenName))
            {
                m_htMsgVsScreenLoadStatus.Add(sScreenName, loadStatus);
            }
            else
            {
                m_htMsgVsScreenLoadStatus.Remove(sScreenName);
                m_htMsgVsScreenLoadStatus.Add(sScreenName, loadStatus);
            }
        }


        /// <summary>
        /// GetScreenLoadStatus method to Get ScreenLoadStatus
        /// </summary>
        internal bool GetScreenLoadStatus(string sScreenName)
        {
            // An unknown screen name and an empty table both read as false. A screen therefore
            // counts as loaded only after SetScreenLoadStatus(name, true).
            if (m_htMsgVsScreenLoadStatus.Count > 0)
            {
                if (m_htMsgVsScreenLoadStatus.ContainsKey(sScreenName))
                {
                    return ((bool)m_htMsgVsScreenLoadStatus[sScreenName]);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;

            }
        }
        /// <summary>
        /// SetFileParseStatus method is used to Set Parse Status based on the given file name.
        /// </summary>
        internal void SetFileParseStatus(string sFilePathName, bool parseStatus)
        {
            // The first write wins. A later call for the same path is ignored, even with a
            // different status, until ClearFileParseStatus or ClearData empties the table.
            if (!m_htFilePathVsParseStatus.ContainsKey(sFilePathName))
            {
                m_htFilePathVsParseStatus.Add(sFilePathName, parseStatus);
            }

        }
        /// <summary>
        /// Clear method to clear the FilePath and Parse status 
        /// </summary>
        

        internal void ClearFileParseStatus()
        {
            m_htFilePathVsParseStatus.Clear();
        }
        /// <summary>
        /// HasFilePathParseStatus to check whether the file name present or not.
        /// </summary>
        
        internal bool HasFilePathParseStatus(string sFilePathName)
        {
            if (m_htFilePathVsParseStatus.ContainsKey(sFilePathName))
            {
                return true;
            }
            return false;
        }

        #endregion        

        #region MMI RTI configuration

        /// <summary>
        /// Set the bus manager wrapper instance - this is required to 
        /// update the CAN navigator tree
        /// </summary>
        /// <param name="busManagerWrapper"></param>
        
        internal void SetBusManagerInstance(DsBusManagerWrapper busManagerWrapper, string sNavigationGraphName)
        {
            // The wrapper is captured only once. A later call with a different instance keeps the
            // first one but still sets the initialized flag for the given graph.
            if (m_oBusManagerWrapper == null)
            {
                m_oBusManagerWrapper = busManagerWrapper;
            }

            // Only these two graph names set a flag. Any other name only stores the wrapper, and
            // only if none was stored before.
            if (sNavigationGraphName == "NewConfigureTXMessageWizard")
            {
                IsIntialized = true;
            }
            else if (sNavigationGraphName == "ConfigureTXMessage")
            {
                IsConfigureTXMessageIntialized = true;
            }
        }

        /// <summary>
        /// Call the base managers method to update the CAN node
        /// </summary>
        
        internal void UpdateCANNavigatorTree(string sNavigationGraphName)
        {
            // Does nothing until SetBusManagerInstance has supplied a wrapper.
            if (m_oBusManagerWrapper != null)
            {
                m_oBusManagerWrapper.UpdateUDDBTree(sNavigationGraphName);
            }
        }

        /// <summary>
        /// Checks whether there is any RTI Message added
        /// </summary>
        
        internal bool HasRTIData()
        {
            if (m_htRITMessageContiner.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the database ID for the RTI to be generated based on the controller selected
        /// </summary>
        
        internal int GetDatabaseAttributeID()
        {
            // Returns 0 when no wrapper is set. Otherwise it returns one more than the configured
            // database count, so with 3 databases already configured the new ID is 4.
            int iDBId = 0;

            if (m_oBusManagerWrapper != null)
            {
                // configured database count to be considered,order starts from 1 
                iDBId = m_oBusManagerWrapper.GetDatabaseCount() + 1;
            }

            return iDBId;
        }

        /// <summary>
        /// Checks if the database is already present in the controller or not
        /// </summary>
        
        internal bool BusManagerContainsDBName(string sDBName)
        {
            bool bDBPresent = false;
            // Takes the controller from ConfigureTXMsgController.SelectedControllerName.
            // m_oBusManagerWrapper must already be set, because it is dereferenced here.
            List<string> objDBHashtable = m_oBusManagerWrapper.GetControllerDatabaseName(ConfigureTXMsgController.SelectedControllerName);

            if (objDBHashtable == null)
            {
                bDBPresent = false;
            }
            else if (objDBHashtable.Count == 0)
            {
                bDBPresent = false;
            }
            else
            {
                foreach (string sName in objDBHashtable)
                {
                    // Lowercases both names before comparing, so "Body.DBC" matches "body.dbc".
                    if (sName.ToLower() == sDBName.ToLower())
                    {
                        bDBPresent = true;
                        break;
                    }
                }
            }

            return bDBPresent;
        }

        /// <summary>
        /// Add FilePath and Database key
        /// </summary>
        
        internal void AddFilePathDatabaseKey(string sFilePathKey, string sDatabaseKeyValue)
        {
            if (m_htFilePathVsDatabaseKey != null)
            {
                // Works as add-or-replace for the file path key.
                if (m_htFilePathVsDatabaseKey.ContainsKey(sFilePathKey))
                {
                    m_htFilePathVsDatabaseKey.Remove(sFilePathKey);
                }

                m_htFilePathVsDatabaseKey.Add(sFilePathKey, sDatabaseKeyValue);
            }
        }

        /// <summary>
        /// Gets the DBC Tree Node Name
        /// </summary>
        
        internal string GetDBCTreeNodeName(string sDatabaseKeyValue)
        {
            string sFilePath = string.Empty;

            foreach (string sKey in m_htFilePathVsDatabaseKey.Keys)
            {
                // Looks up the path by its value, ignoring case. If several paths map to the same
                // key, the first one found in Hashtable enumeration order wins.
                if (System.Convert.ToString(m_htFilePathVsDatabaseKey[sKey]).ToUpper() == sDatabaseKeyValue.ToUpper())
                {
                    sFilePath = sKey;
                    break;
                }
            }

            if (sFilePath != string.Empty)
            {
                // Drops the last four characters before taking the file name, so
                // C:\data\Powertrain.dbc gives "Powertrain". This relies on a three-letter
                // extension with its dot. An empty result means no path matched.
                sFilePath = System.IO.Path.GetFileName(sFilePath.Substring(0, sFilePath.Length - 4));
            }

            return sFilePath;
        }

        /// <summary>
        /// Gets filepath and database key
        /// </summary>
        
        internal string GetFilePathDatabaseKey(string sFilePathKey)
        {
            if (m_htFilePathVsDatabaseKey.ContainsKey(sFilePathKey))
            {
                // A missing key gives an empty string rather than null.
                return System.Convert.ToString(m_htFilePathVsDatabaseKey[sFilePathKey]);
                
            }

            return string.Empty;
        }

        #endregion 

        #region ReferenceDBC
        /// <summary>
        /// Initializes the reference dbc signal list
        /// </summary>
        
        internal void IntializeReferenceDBCSignalList(string sDatabaseKey)
        {
            List<DSSignal> lstDBSignal = null;

            if (m_dictDatabaseVsDsSignal != null)
            {
                // Creates an empty list only when none exists yet, so repeated calls keep the
                // signals already added.
                if (!m_dictDatabaseVsDsSignal.ContainsKey(sDatabaseKey))
                {
                    lstDBSignal = new List<DSSignal>();
                    m_dictDatabaseVsDsSignal.Add(sDatabaseKey, lstDBSignal);
                }
            }
        }

        /// <summary>
        /// Adds the database signal.
        /// </summary>
        /// <param name="sDatabaseKey">The s database key.</param>
        /// <param name="dsSignal">The ds signal.</param>
        
        internal void AddReferenceDBCSignal(string sDatabaseKey, DSSignal dsSignal)
        {
            List<DSSignal> lstDBSignal = null;

            if (m_dictDatabaseVsDsSignal != null)
            {
                if (m_dictDatabaseVsDsSignal.ContainsKey(sDatabaseKey))
                {
                    lstDBSignal = m_dictDatabaseVsDsSignal[sDatabaseKey];
                }
                else
                {
                    // Creates the list on first use, so callers need not call
                    // IntializeReferenceDBCSignalList beforehand.
                    IntializeReferenceDBCSignalList(sDatabaseKey);
                    lstDBSignal = m_dictDatabaseVsDsSignal[sDatabaseKey];
                }

                if (lstDBSignal != null)
                {
                    // Skips a signal already in the list by DSSignal's equality, keeping each list
                    // distinct.
                    if (!lstDBSignal.Contains(dsSignal))
                    {
                        lstDBSignal.Add(dsSignal);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the reference DBC signals list.
        /// </summary>
        /// <param name="sDatabaseKey">The s database key.</param>
        /// <returns>DSSignal array list</returns>
        
        internal DSSignal[] GetReferenceDBCSignal(string sDatabaseKey)
        {
           List<DSSignal> lstDBSignal = null;
           DSSignal[]  dsSignalArr=null;

           if (m_dictDatabaseVsDsSignal != null)
           {
               if (m_dictDatabaseVsDsSignal.ContainsKey(sDatabaseKey))
               {
                   lstDBSignal = m_dictDatabaseVsDsSignal[sDatabaseKey];
               }
           }

           if (lstDBSignal != null)
           {
               if (lstDBSignal.Count > 0)
               {
                   // Returns a new array filled from the list, so replacing its slots does not
                   // change the stored list. Null is returned for an unknown key or an empty list.
                   dsSignalArr = new DSSignal[lstDBSignal.Count];
                   lstDBSignal.CopyTo(dsSignalArr);
               }
           }

           return dsSignalArr;
        }


        #endregion
        #region RTIMessages

        /// <summary>
        /// Addes the new RTI messages.
        /// </summary>
        /// <param name="dsRITMessage">The ds RIT message.</param>
        
        internal void AddNewRTIMessages(DSRTIMessage dsRITMessage)
        {
            // Keyed by m_sName, so a message with an existing name replaces the stored one.
            // UpdateRTIMessage performs the same replacement.
            string sMSGNameKey = dsRITMessage.m_sName;

            if (m_htRITMessageContiner.ContainsKey(sMSGNameKey))
            {
                m_htRITMessageContiner.Remove(sMSGNameKey);
            }

            m_htRITMessageContiner.Add(sMSGNameKey, dsRITMessage);
        }

        /// <summary>
        /// Gets the RTI message by key value.
        /// </summary>
        /// <param name="msgKey">The MSG key.</param>
        
        internal DSRTIMessage GetRTIMessage(string msgKey)
        {

            if (m_htRITMessageContiner.ContainsKey(msgKey))
            {
                return (DSRTIMessage)m_htRITMessageContiner[msgKey];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Get DSRTIMessage array instance from message container.
        /// </summary>
        internal DSRTIMessage[] GetRTIMessages()
        {
            DSRTIMessage[] dsRTIMessageArr = null;

            // Returns null when the container is empty. Otherwise the array is filled in Hashtable
            // enumeration order.
            if (m_htRITMessageContiner.Count > 0)
            {
                dsRTIMessageArr = new DSRTIMessage[m_htRITMessageContiner.Count];
                int sCount = 0;

                foreach (DSRTIMessage item in m_htRITMessageContiner.Values)
                {
                    dsRTIMessageArr[sCount] = item;
                    sCount++;
                }
            }

            return dsRTIMessageArr;
        }

         /// <summary>
        /// Update the added rti message
        /// </summary>
        
        internal void UpdateRTIMessage(DSRTIMessage dsRTIMessage)
        {
            string sMSGNameKey = dsRTIMessage.m_sName;

            if (m_htRITMessageContiner.ContainsKey(sMSGNameKey))
            {
                m_htRITMessageContiner.Remove(sMSGNameKey);
            }

            m_htRITMessageContiner.Add(sMSGNameKey, dsRTIMessage);
        }

        /// <summary>
        /// Gets the RITContainerCount property to provide
        /// the current container instance count
        /// </summary>
        internal int RITContainerCount
        {
            get
            {
                return m_htRITMessageContiner.Count;
            }
        }

        /// <summary>
        /// Gets all the RTI configured RTI messages
        /// </summary>
        /// <returns></returns>
        
        internal StringBuilder GetConfiguredRTIMessageNames()
        {
            StringBuilder sb = new StringBuilder();

            foreach (DSRTIMessage item in m_htRITMessageContiner.Values)
            {
                // Uses each item's m_DBMessage name rather than the container key. One name is
                // written per line, with a newline after the last name too.
                sb.Append(item.m_DBMessage.m_sMsgName + Environment.NewLine);
            }

            return sb;
        }

        #endregion

        #region CANMMBlock Generation Methods

        /// <summary>
        /// Gets the entire settings for the main block
        /// </summary>
        internal DSRTICANMMMainBlock GetMainBlockSettings()
        {
            DSRTICANMMMainBlock mainBlock = new DSRTICANMMMainBlock();

            // DBLink
            mainBlock.m_DBLink = new DSRTIDataBaseLink();
            // A database must be stored under Utilities.DatabaseKey before this is called. The
            // indexer returns null for a missing key, and these reads dereference the result.
            mainBlock.m_DBLink.m_sdbcDate = this[Utilities.DatabaseKey].m_sDBDate;
            mainBlock.m_DBLink.m_sDBCName = this[Utilities.DatabaseKey].m_sDBName;
            mainBlock.m_DBLink.m_sDBId = Convert.ToString(this[Utilities.DatabaseKey].m_iDBID);
            mainBlock.m_DBLink.m_sIsActive = "ON";

            mainBlock.m_sType = "MainBlock";
            mainBlock.m_sUDBB = bool.TrueString;

            // UDDBName
            if (IsImportDatabase)
            {
                mainBlock.m_UDDBName = ImportDatabaseName;
            }
            else
            {
                mainBlock.m_UDDBName = this[Utilities.DatabaseKey].m_sDBName;
            }

            // General Info
            mainBlock.m_GeneralInfo = new DSRTIGeneralInfoSettings();
            // Takes the block's CAN unique ID from the controller currently selected in
            // ConfigureTXMsgController.
            mainBlock.m_GeneralInfo.m_sCANUniqueID = ConfigureTXMsgController.SelectedControllerCANUniqueID;

            // Searches upward from SelectedVariationIndex for the first index that neither
            // variation list uses. For example, with selected index 2, "2" in the RTDB list and
            // "3" in the UDDB list, it tries 2, then 3, and picks 4. The loop ends because both
            // lists are finite.
            int iVarCount = 0;
            // Need to loop through to get unique Variation count(say 1, 2, 3, 4, ..n)
            while (true)
            {
                // IsVarIndexPresent returns false whenever SelectedVariationIndex is 0 or less. In
                // that case only the UDDB list can cause an index to be skipped.
                if (!IsVarIndexPresent(SelectedVariationIndex + iVarCount) &&
                        !IsUDDBVarIndexPresent(SelectedVariationIndex + iVarCount))
                {
                    mainBlock.m_GeneralInfo.m_sVariation =
                            Convert.ToString(SelectedVariationIndex + iVarCount);
                    break;
                }

                iVarCount++;
            }
            
            
            // Gets the existing CAN names of the selected controller, keyed by name. The wrapper
            // must already be set, because it is dereferenced here.
            Hashtable ht =
                m_oBusManagerWrapper.GetControllerCANNames(ConfigureTXMsgController.SelectedControllerName);

            string sUniqueCANName = string.Empty;

            // With no existing names, m_sIndex and both CAN name fields stay unset on the block.
            // Otherwise the new block's index is one past the existing count, so 2 names give
            // index "3".
            if (ht.Count > 0)
            {
                sUniqueCANName = GetUniqueCANNames(ht);
                mainBlock.m_sIndex = Convert.ToString(ht.Count + 1);
            }

            if (sUniqueCANName != string.Empty)
            {
                mainBlock.m_GeneralInfo.m_sCANName = sUniqueCANName;
                mainBlock.m_sName = sUniqueCANName;
            }

            mainBlock.m_GeneralInfo.m_sGateway = "OFF";
            mainBlock.m_GeneralInfo.m_sIsJ1939 = "OFF";
            // Fill CRC Container
            mainBlock.m_GeneralInfo.m_CRCContainer = new DSRTICRCContainer();

            // Each stored CRC name becomes a DSRTICRCSettings entry, in list order.
            // Convert.ToInt16 throws OverflowException for a count above 32767.
            if (m_oCRCList.Count > 0)
            {
                DSRTICRCSettings[] objCRCList = new DSRTICRCSettings[m_oCRCList.Count];
                int iCount = 0;

                foreach (object objCRCNames in m_oCRCList)
                {
                    objCRCList[iCount] = new DSRTICRCSettings();
                    objCRCList[iCount].m_sName = (string)objCRCNames;
                    iCount++;
                }

                mainBlock.m_GeneralInfo.m_CRCContainer.CRCList = objCRCList;
                mainBlock.m_GeneralInfo.m_CRCContainer.m_iCRCCount =
                        Convert.ToInt16(m_oCRCList.Count);
            }

            // TRC Info
            mainBlock.m_TRCInfo = new DSRTITRCInfoSettings();

            // TRC settings stored by SetTRCInfoSettings or its add-message variant replace the
            // empty default when present.
            if (m_oTRCInfoSettings != null)
            {
                mainBlock.m_TRCInfo = m_oTRCInfoSettings;
            }

            mainBlock.m_Settings = new DSRTISettingsContainer();

            // Global Settings
            mainBlock.m_Settings.m_GlobalSettings =
                    new DSRTIGlobalSettingsContainer();
            mainBlock.m_Settings.m_GlobalSettings.m_GenericContainer =
                                    new DSRTIGenericSettingsContainer();

            // Get the varaiable list associated with the CANMM Block selected.
            DSRTIGenericVariableTemplate[] variableList =
                   GetSelectedCANMMBlockGlobalVarList();

            // When the wrapper returns null, the generic container is kept without a variable
            // list.
            if (variableList != null)
            {
                mainBlock.m_Settings.m_GlobalSettings.m_GenericContainer.
                                                GlobalVariableList = variableList;
            }

            // ECU Settings For Each ECU in the database
            mainBlock.m_Settings.m_ECUSettings = new DSRTIECUContainer();
            DSRTIECUSettings[] ecuSettings = GetRTIECUSettings();

            // The ECU container stays without a list or count when the database has no ECUs.
            if (ecuSettings != null)
            {
                mainBlock.m_Settings.m_ECUSettings.m_iECUCount =
                        Convert.ToInt16(ecuSettings.Length);
                mainBlock.m_Settings.m_ECUSettings.ECUList = ecuSettings;
            }

            // Messages added for rti generation
            if (m_htRITMessageContiner.Values.Count > 0)
            {
                // m_Messages is created, and m_bHasMessages set, only when at least one RTI
                // message has been added. Null values are skipped when messages are copied in.
                mainBlock.m_Settings.m_Messages = new DSRTIMessageContainer();
                mainBlock.m_bHasMessages = true;

                foreach (DSRTIMessage msg in m_htRITMessageContiner.Values)
                {
                    if (msg != null)
                        mainBlock.m_Settings.m_Messages.AddMessage(msg);
                }
            }

            // Marks the block's database connection as fixed for every block built here.
            mainBlock.m_IsDBCFixConnection = true.ToString();

            return mainBlock;
        }

        /// <summary>
        /// Gets the unique CAN names for the CAN block to be generated.
        /// </summary>
        /// <param name="ht"></param>
        internal string GetUniqueCANNames(Hashtable ht)
        {
            // For example, existing names "CAN" and "CAN1" (count 2) make the loop try CAN1 and
            // then CAN2, so it returns "CAN2".
            string sName = "CAN";

            if (!ht.ContainsKey(sName))
            {
                return sName;
            }
            else
            {
                // With n existing names of which one is "CAN", at most n-1 of the n candidates
                // CAN1 to CANn can be taken. The loop therefore finds a free name before it ends.
                for (int iCount = 1; iCount <= ht.Count; iCount++)
                {
                    sName = "CAN";
                    sName = sName + iCount.ToString();

                    if (!ht.ContainsKey(sName))
                    {
                        break;
                    }
                }

                return sName;
            }
        }

        /// <summary>
        /// Get the ECU settings for each ECU present in the database to be stored in the RTI
        /// </summary>
        /// <returns></returns>
        
        private DSRTIECUSettings[] GetRTIECUSettings()
        {
            DSRTIECUSettings[] objECUSettings = null;
            // Reads the ECU list of the database stored under Utilities.DatabaseKey. A missing
            // database entry throws here.
            DSECUData[] objDBECUList = this[Utilities.DatabaseKey].ECUList.ECUList;

            if (objDBECUList != null)
            {
                if (objDBECUList.Length > 0)
                {
                    objECUSettings = new DSRTIECUSettings[objDBECUList.Length];

                    int iCount = 0;

                    foreach (DSECUData dsECU in objDBECUList)
                    {
                        // Null ECU entries are skipped without advancing iCount. The array keeps
                        // its full length, and any slots left unused stay null at the end.
                        if (dsECU != null)
                        {
                            objECUSettings[iCount] = new DSRTIECUSettings();

                            objECUSettings[iCount].m_sName = dsECU.m_sECUName;

                            objECUSettings[iCount].m_GenericContainer = new DSRTIECUGenericSettingsContainer();

                            iCount++;          
                            
                        }
                    }
                }
            }

            return objECUSettings;
        }

        #endregion

        /// <summary>
        /// Adds the variation index settings.
        /// </summary>
        /// <param name="rtdbVarIndex">The RTDB var index.</param>
        
        internal void AddVariationIndexSettings(RTDBVariationIndexSettings rtdbVarIndex)
        {
            if (m_listVarIndexSettings != null)
            {
                // The duplicate check is struct value equality over all six string fields.
                if (!m_listVarIndexSettings.Contains(rtdbVarIndex))
                {
                    m_listVarIndexSettings.Add(rtdbVarIndex);
                }
            }
        }
        
        /// <summary>
        /// Adding into the UDDB variation index list
        /// </summary>
        
        internal void AddUDBBVariationIndexSettings(RTDBVariationIndexSettings rtdbVarIndex)
        {
            if (m_listUDDBVarIndexSettings != null)
            {
                if (!m_listUDDBVarIndexSettings.Contains(rtdbVarIndex))
                {
                    m_listUDDBVarIndexSettings.Add(rtdbVarIndex);
                }
            }
        }

        /// <summary>
        /// Gets the selected CANMM block global var list settings.
        /// </summary>
        
        private DSRTIGenericVariableTemplate[] GetSelectedCANMMBlockGlobalVarList()
        {
            RTDBVariationIndexSettings rtdbVarIndex = GetSelectedVarIndexSettings();

            DSRTIGenericVariableTemplate[] variableList = null;

            // When no variation entry matches, the default struct passes null controller, database
            // and index strings to the wrapper.
            variableList =
                    m_oBusManagerWrapper.GetSelectedCANMMBlockGlobalVarList(rtdbVarIndex.sControllerName,
                    rtdbVarIndex.dbcName,
                    rtdbVarIndex.sVariationIndex);

            return variableList;
        }

        /// <summary>
        /// Gets the selected var index settings.
        /// </summary>
        /// <returns></returns>
        private RTDBVariationIndexSettings GetSelectedVarIndexSettings()
        {
            // Starts from the default struct, so a struct is always returned. Its fields stay null
            // when nothing matches.
            RTDBVariationIndexSettings rtdbVarIndex = new RTDBVariationIndexSettings();

            if (m_listVarIndexSettings != null)
            {
                // An index of 0 or less skips the search and returns the default struct with all
                // string fields null.
                if (SelectedVariationIndex > 0)
                {
                    foreach (RTDBVariationIndexSettings rtdbVarIndexTemp in m_listVarIndexSettings)
                    {
                        // Compares the stored string with the decimal text of
                        // SelectedVariationIndex, so 3 matches "3" but not "03".
                        if (rtdbVarIndexTemp.sVariationIndex == Convert.ToString(SelectedVariationIndex))
                        {
                            rtdbVarIndex = rtdbVarIndexTemp;
                            break;
                        }
                    }
                }
            }

            return rtdbVarIndex;
        }

        /// <summary>
        /// Check whether variation index is present or not.
        /// </summary>
        /// <param name="vIndx">The variation index.</param>
        /// <returns></returns>
        
        private bool IsVarIndexPresent(int vIndx)
        {
            bool bVarIndex = false;

            if (m_listVarIndexSettings != null)
            {
                if (SelectedVariationIndex > 0)
                {
                    foreach (RTDBVariationIndexSettings rtdbVarIndexTemp in m_listVarIndexSettings)
                    {
                        if (rtdbVarIndexTemp.sVariationIndex == Convert.ToString(vIndx))
                        {
                            bVarIndex = true;
                            break;
                        }
                    }
                }
            }

            return bVarIndex;
        }

        /// <summary>
        /// Check whether variation index is present or not.
        /// </summary>
        /// <param name="vIndx">The variation index.</param>
        /// <returns></returns>
        
        private bool IsUDDBVarIndexPresent(int vIndx)
        {
            bool bVarIndex = false;

            if (m_listUDDBVarIndexSettings != null)
            {
                // Unlike IsVarIndexPresent, this check does not depend on SelectedVariationIndex.
                foreach (RTDBVariationIndexSettings rtdbVarIndexTemp in m_listUDDBVarIndexSettings)
                {
                    if (rtdbVarIndexTemp.sVariationIndex == Convert.ToString(vIndx))
                    {
                        bVarIndex = true;
                        break;
                    }
                }
            }

            return bVarIndex;
        }

        /// <summary>
        /// Sets the TRC info settings.
        /// </summary>
        /// <param name="iSelectedVarIndex">Index of the i selected var.</param>
        /// <returns></returns>
        
        internal bool SetTRCInfoSettings(int iSelectedVarIndex)
        {
            RTDBVariationIndexSettings rtdbVarIndex = GetSelectedVarIndexSettings();

            // Convert.ToInt32 returns 0 for a null string, so the condition fails when no
            // variation entry matched, and m_oTRCInfoSettings then keeps its earlier value. The
            // fetch happens only when iSelectedVarIndex equals the matched entry's index.
            if (m_oBusManagerWrapper != null &&
                                Convert.ToInt32(rtdbVarIndex.sVariationIndex) > 0 &&
                                                iSelectedVarIndex == Convert.ToInt32(rtdbVarIndex.sVariationIndex))
            {
                m_oTRCInfoSettings = m_oBusManagerWrapper.GetSelectedCANMMBlockTRCInfo(rtdbVarIndex.sControllerName,
                            rtdbVarIndex.dbcName,
                            rtdbVarIndex.sVariationIndex);
            }

            // Returns true whenever any TRC settings are held, including settings stored by an
            // earlier call.
            if (m_oTRCInfoSettings != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the CRC info settings.
        /// </summary>
        /// <param name="iSelectedVarIndex">Index of the i selected var.</param>
        /// <returns></returns>
        
        internal bool SetCRCInfoSettings(int iSelectedVarIndex)
        {
            RTDBVariationIndexSettings rtdbVarIndex = GetSelectedVarIndexSettings();
            bool bHasCRC = false;

            // Uses the same guard as SetTRCInfoSettings. When the guard fails, m_arrCRCInfo keeps
            // its earlier value.
            if (m_oBusManagerWrapper != null &&
                                Convert.ToInt32(rtdbVarIndex.sVariationIndex) > 0 &&
                                            iSelectedVarIndex == Convert.ToInt32(rtdbVarIndex.sVariationIndex))
            {
                m_arrCRCInfo = m_oBusManagerWrapper.GetSelectedCANMMBlockCRCInfo(rtdbVarIndex.sControllerName,
                               rtdbVarIndex.dbcName,
                               rtdbVarIndex.sVariationIndex);
            }

            // Returns true only for a non-null, non-empty CRC array.
            if (m_arrCRCInfo != null)
            {
                if (m_arrCRCInfo.Length > 0)
                {
                    bHasCRC = true;
                }
            }
            else
            {
                bHasCRC = false;
            }

            return bHasCRC;
        }
        
        //****************************AddMesage******************************//

        /// <summary>
        /// Sets the TRC info settings for add message.
        /// </summary>
        /// <param name="sSelectedVarIndex">The selected variation index.</param>
        /// <returns></returns>
        
        internal bool SetTRCInfoSettingsForAddMessage(string sControllerName, string sDBCName, string sSelectedVarIndex)
        {
            // Fetches with the caller's names, without consulting the variation lists. A null
            // result from the wrapper replaces any earlier settings.
            if (m_oBusManagerWrapper != null)
            {
                m_oTRCInfoSettings = m_oBusManagerWrapper.GetSelectedCANMMBlockTRCInfo(sControllerName, sDBCName, sSelectedVarIndex);
            }

            if (m_oTRCInfoSettings != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the CRC info settings for add message.
        /// </summary>
        /// <param name="sSelectedVarIndex">The selected variation index.</param>
        /// <returns></returns>
        
        internal bool SetCRCInfoSettingsForAddMessage(string sControllerName, string sDBCName, string sSelectedVarIndex)
        {
            RTDBVariationIndexSettings rtdbVarIndex = GetSelectedVarIndexSettings();
            bool bHasCRC = false;

            if (m_oBusManagerWrapper != null)
            {
                // Overwrites m_arrCRCInfo with whatever the wrapper returns, null included.
                m_arrCRCInfo = m_oBusManagerWrapper.GetSelectedCANMMBlockCRCInfo(sControllerName, sDBCName, sSelectedVarIndex);
            }

            if (m_arrCRCInfo != null)
            {
                if (m_arrCRCInfo.Length > 0)
                {
                    bHasCRC = true;
                }
            }
            else
            {
                bHasCRC = false;
            }

            return bHasCRC;
        }
        

        /// <summary>
        /// Gets the TXTRC for configure TXMessage
        /// </summary>
        
        internal string GetMessageTXTRCElement(string sMessageName)
        {
            string messageName = string.Empty;

            if (m_oTRCInfoSettings != null)
            {
                // Substitutes the message name into the TX prefix template, replacing every
                // occurrence of the placeholder. For example, "TX_%MsgName%" with "EngineData"
                // gives "TX_EngineData". Returns an empty string when no TRC settings are loaded.
                StringBuilder txMsgPrefixSB = new StringBuilder(m_oTRCInfoSettings.m_trcMsgPrefixSettings.m_sTRCTXMsgPrefix);
                txMsgPrefixSB.Replace("%MsgName%", sMessageName);
                messageName = txMsgPrefixSB.ToString();
            }

            return messageName;
        }

        /// <summary>
        /// Gets the RXTRC for configure TXMessage
        /// </summary>
        
        internal string GetMessageRXTRCElement(string sMessageName)
        {
            string messageName = string.Empty;

            if (m_oTRCInfoSettings != null)
            {
                // Performs the same substitution using the RX prefix template.
                StringBuilder rxMsgPrefixSB = new StringBuilder(m_oTRCInfoSettings.m_trcMsgPrefixSettings.m_sTRCRXMsgPrefix);
                rxMsgPrefixSB.Replace("%MsgName%", sMessageName);
                messageName = rxMsgPrefixSB.ToString();
            }

            return messageName;
        }

        /// <summary>
        /// Function to add Configured RTI messages
        /// </summary>
        
        internal void AddConfigureTXMessage(DSMessage dsMessage, string sControllerName)
        {
            // Builds the key from the controller, the message ID and the name joined with "#",
            // such as "Ctrl1#0x100#Speed". Callers of GetConfigureTXMessage must build the same
            // format.
            string sMsgKey = sControllerName + "#" + dsMessage.m_sMsgID + "#" + dsMessage.m_sMsgName;

            if (m_htConfigureTXMessageContainer != null)
            {

                // Works as add-or-replace: a message with the same key replaces the stored one.
                if (!m_htConfigureTXMessageContainer.ContainsKey(sMsgKey))
                {
                    m_htConfigureTXMessageContainer.Add(sMsgKey, dsMessage);
                }
                else
                {
                    m_htConfigureTXMessageContainer.Remove(sMsgKey);
                    m_htConfigureTXMessageContainer.Add(sMsgKey, dsMessage);
                }
            }
        }

        /// <summary>
        /// Function getting the RTIMessage value based on key
        /// </summary>
        
        internal DSMessage GetConfigureTXMessage(string msgKey)
        {
            if (m_htConfigureTXMessageContainer != null)
            {
                if (m_htConfigureTXMessageContainer.ContainsKey(msgKey))
                {
                    return (DSMessage)m_htConfigureTXMessageContainer[msgKey];
                }
            }

            return null;
        }

        /// <summary>
        /// Function to add present RTI messages
        /// </summary>
        
        internal void AddPresentMessages(DSRTIMessage dsRTIMessage)
        {
            if (m_htAddMessagePresent != null)
            {

                // Uses a name#ID key. The first message stored for a key is kept and later ones
                // are ignored, until ClearAddedMessages or ClearData empties the cache.
                if (!m_htAddMessagePresent.Contains(dsRTIMessage.m_sName + "#" + dsRTIMessage.m_sID))
                {
                    m_htAddMessagePresent.Add((dsRTIMessage.m_sName + "#" + dsRTIMessage.m_sID), dsRTIMessage);
                }
            }
        }

        /// <summary>
        /// Function to check whether the message is added
        /// </summary>
        
        internal bool HasAddedMessage(string sMSGKey)
        {
            bool bPresent = false;

            // sMSGKey must use the name#ID format built by AddPresentMessages.
            if (m_htAddMessagePresent.ContainsKey(sMSGKey))
            {
                bPresent = true;
            }

            return bPresent;
        }

        /// <summary>
        /// Function to get DSRTIMessage
        /// </summary>
        
        internal DSRTIMessage GetPresentRTIMessage(string sMSGKey)
        {
            DSRTIMessage dsRTIMessage = null;

            if (m_htAddMessagePresent.ContainsKey(sMSGKey))
            {
                dsRTIMessage = (DSRTIMessage)m_htAddMessagePresent[sMSGKey];
            }

            return dsRTIMessage;
        }

        /// <summary>
        /// Getting NonConfigured Messages
        /// </summary>
        
        internal DSMessage[] GetNonConfiguredMessages()
        {
            DSMessage[] dsMessageArr = null;

            // Returns null when no add-TX block has been set.
            if(AddTXMessageCANMMBlock != null)
            {
                // Branches on the block's m_sUDBB string. Null selects the RTDB path, and text
                // that Convert.ToBoolean reads as true selects the UDDB path. "False" leaves the
                // result null, and any other text makes Convert.ToBoolean throw FormatException.
                if (AddTXMessageCANMMBlock.m_sUDBB != null)
                {
                    if (Convert.ToBoolean(AddTXMessageCANMMBlock.m_sUDBB))
                    {
                        dsMessageArr = GetNonConfiguredMessagesForUDDB();
                    }
                }
                else
                {
                    dsMessageArr = GetNonConfiguredMessagesForRTDB();
                }
            }

            return dsMessageArr;
        }

        /// <summary>
        /// Getting NonConfigured Messages For UDDB
        /// </summary>
        
        private DSMessage[] GetNonConfiguredMessagesForUDDB()
        {
            DSMessage[] dsNonConfiguredArr = null;

            if (this[Utilities.DatabaseKey] != null)
            {
                if (this[Utilities.DatabaseKey].MessageList.m_arrMsg != null)
                {
                    DSMessage[] dsMessageArr = this[Utilities.DatabaseKey].MessageList.m_arrMsg;
                    List<DSMessage> lstDSMessage = new List<DSMessage>();

                    for (int i = 0; i < dsMessageArr.Length; i++)
                    {
                        // A message whose m_sConfigured parses to 0 counts as non-configured, and
                        // a null string also converts to 0. Non-numeric text throws
                        // FormatException.
                        if (Convert.ToInt16(dsMessageArr[i].m_sConfigured) == 0)
                        {
                            if (!lstDSMessage.Contains(dsMessageArr[i]))
                            {
                                lstDSMessage.Add(dsMessageArr[i]);
                            }
                        }
                    }

                    // Returns an empty array, not null, when every message is configured.
                    dsNonConfiguredArr = new DSMessage[lstDSMessage.Count];
                    lstDSMessage.CopyTo(dsNonConfiguredArr);
                }
            }

            return dsNonConfiguredArr;
        }

        /// <summary>
        /// Getting NonConfigured Messages For RTDB
        /// </summary>
        
        private DSMessage[] GetNonConfiguredMessagesForRTDB()
        {
            DSMessage[] dsNonConfiguredArr = null;
            DSMessage[] dsAllMessageArr = null;
            // Reads AddTXMessageCANMMBlock's message settings before anything else, so the block
            // and its m_Settings.m_Messages must already be set.
            DSRTIMessage[] dsRTIMessages = AddTXMessageCANMMBlock.m_Settings.m_Messages.m_arrMsg;

            if (this[Utilities.DatabaseKey] != null)
            {
                if (this[Utilities.DatabaseKey].MessageList.m_arrMsg != null)
                {
                    dsAllMessageArr = this[Utilities.DatabaseKey].MessageList.m_arrMsg;
                }
            }

            // The result stays null when either the database messages or the block messages are
            // missing.
            if (dsAllMessageArr != null && dsRTIMessages != null)
            {
                List<DSMessage> lstDSMessage = new List<DSMessage>();

                for (int i = 0; i < dsAllMessageArr.Length; i++)
                {
                    bool bPresent = false;

                    foreach (DSRTIMessage dsRTIMessage in dsRTIMessages)
                    {
                        // A database message counts as configured when any block message has the
                        // same name, ignoring case. Message IDs are not compared.
                        if (dsRTIMessage.m_sName.ToUpper() == dsAllMessageArr[i].m_sMsgName.ToUpper())
                        {
                            bPresent = true;
                            break;
                        }
                    }

                    if (bPresent == false)
                    {
                        if (!lstDSMessage.Contains(dsAllMessageArr[i]))
                        {
                            lstDSMessage.Add(dsAllMessageArr[i]);
                        }
                    }
                }

                // Returns null rather than an empty array when every database message is already
                // in the block.
                if (lstDSMessage.Count > 0)
                {
                    dsNonConfiguredArr = new DSMessage[lstDSMessage.Count];
                    lstDSMessage.CopyTo(dsNonConfiguredArr);
                }
            }

            return dsNonConfiguredArr;
        }

        /// <summary>
        /// Function to check whether messages can be added in RTDB file
        /// </summary>
        
        internal bool CanAddMessagetoRTDB()
        {
            bool bAddMessage = false;
            // Has the same requirement as the RTDB path: AddTXMessageCANMMBlock must be set.
            DSMessage[] dsMessageArr = GetNonConfiguredMessagesForRTDB();

            if (dsMessageArr != null && dsMessageArr.Length > 0)
            {
                return true;
            }

            return bAddMessage;
        }

        /// <summary>
        /// Function to check whether messages can be added in UDDB file
        /// </summary>
        
        internal bool CanAddMessagetoUDDB()
        {
            bool bAddMessage = false;
            DSMessage[] dsMessageArr = GetNonConfiguredMessagesForUDDB();

            // A null result and an empty result both give false.
            if (dsMessageArr != null && dsMessageArr.Length > 0)
            {
                return true;
            }

            return bAddMessage;
        }

        /// <summary>
        /// Clears AddMessage Cache
        /// </summary>
        
        internal void ClearAddedMessages()
        {
            // Empties only the present-message cache that HasAddedMessage and GetPresentRTIMessage
            // read.
            if (m_htAddMessagePresent != null)
            {
                m_htAddMessagePresent.Clear();
            }
        }
    }
}
