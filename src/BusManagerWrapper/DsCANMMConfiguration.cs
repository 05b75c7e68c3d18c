/*
 * Holds several data-access helpers that work independently of each other. A layout-manager method
 * picks one segment out of a slash-separated trace name. An export serializer wraps a database and
 * a main block in one root object and writes it to a file as XML. A data logger must get a file
 * through Initialize, then writes tab-delimited message rows or raw text, closing its writer after
 * each write and reopening the file in append mode on the next one. A replay-settings handler
 * stores settings in a hashtable keyed by the hash code of controller ID plus filter ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;


using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Schema;

using TraceConfigurationStructures ;

using dSPACE.CANMMGUI.DSElements;

using BusMonitorViewHelper;

namespace BusManagerWrapper
{
    #region New CanMonitor DataAccessLayer Class
    
    #region DsLayoutManager
    internal partial class DsLayoutManager : IDisposable
    {
        #region Methods (GetInstrumentID)
        /// <summary>
        /// Returns the third segment of the name split at '/', e.g. "a/b/c/d" gives "c"; a name
        /// with fewer than two slashes throws IndexOutOfRangeException.
        /// </summary>
        private string GetInstrumentID(string sTRCName)
        {
            string[] sTRCArray = new string[3];
            // Split returns a new array of its own length, so the three-element array created
            // above is discarded.
            sTRCArray = sTRCName.Split('/');
            return sTRCArray[2];
        }
        #endregion Methods (GetInstrumentID)
    }

    #endregion DsLayoutManager

    #region DsExportDBSerializerManager

    /// <summary>
    /// Summary description for ExportDBSerializerManager.
    /// </summary>
    public class DsExportDBSerializerManager
    {
        /// <summary>
        /// Root object for serialization, rebuilt on every SaveDocument call.
        /// </summary>
        DsExportDBElements m_ExportDocumentRoot;

        /// <summary>
        /// Save Database to the specified File
        /// </summary>
        /// <param name="sFileName">File name in which the Database has to be saved.</param>
        /// <param name="dsDb">The Database that has to be serialised</param>
        public void SaveDocument(string sFileName, DSDatabase dsDb, DSRTICANMMMainBlock dsRTICANBlock)
        {
            // A fresh root for each save keeps a database and block from an earlier call out of
            // this file.
            m_ExportDocumentRoot = new DsExportDBElements();
            m_ExportDocumentRoot.m_oDsDatabase = dsDb;
            m_ExportDocumentRoot.m_odsRTICANMMMainblock = dsRTICANBlock;

            // The serializer is built for the root type, so the file's top element is that type
            // and holds both assigned members.
            XmlSerializer s = new XmlSerializer(typeof(DsExportDBElements));
            // This StreamWriter constructor creates the file or overwrites an existing one.
            TextWriter w = new StreamWriter(sFileName);
            s.Serialize(w, m_ExportDocumentRoot);
            w.Close();
        }
    }

    #endregion DsExportDBSerializerManager

    #region New Data Access For Data Logging

    internal class DsDataLogger : IDisposable
    {
        #region Member Variables

        /// <summary>
        /// Separates the fields inside one logged message row.
        /// </summary>
        private const string STR_FILE_COLUMN_SEPERATOR = "\t" ;
        /// <summary>
        /// Ends each logged row just before the newline, so every line of the log ends in ';'.
        /// </summary>
        private const string STR_FILE_ROW_SEPERATOR = ";" ;
        /// <summary>
        /// Writer over m_fstream; it is closed after every write, which also closes the stream
        /// underneath.
        /// </summary>
        System.IO.StreamWriter m_swLogWriter;
        /// <summary>
        /// Log file stream; its Name is reused to reopen the same file after the writer has closed
        /// it.
        /// </summary>
        System.IO.FileStream m_fstream;

        #endregion Member Variables

        #region Ctor and Dtor

        public DsDataLogger()
        {

        }

        #region IDisposable Members

        /// <summary>
        /// Closes the writer before the stream, since the writer may still hold buffered text for
        /// it.
        /// </summary>
        public void Dispose()
        {
            // Closing the Log file stream            
            if (null != m_swLogWriter)
            {
                m_swLogWriter.Close();
                m_swLogWriter.Dispose();
            }
            if (null != m_fstream)
            {
                m_fstream.Close();
                m_fstream.Dispose();
            }
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion Ctor and Dtor

        #region Methods
        
        /// <summary>
        /// Writes Messages Data to Log File in tab delimited format.
        /// </summary>
        /// <param name="a_ArrMessageStruct">Array of MessageStruct Object to be written.</param>
        /// <returns>Uint: Number of messages written to the file.</returns>
        public uint WriteData(MessageStruct[] a_ArrMessageStruct)
        {
            uint uiMessageCount = 0;
            try
            {
                // Each earlier write closed the writer and with it this stream, so CanWrite is
                // false from the second write on and the file is reopened in append mode. If
                // Initialize was never called, m_fstream is null and the NullReferenceException is
                // caught below, giving 0.
                if (false == m_fstream.CanWrite)
                {
                    IntializeStream();
                }
                // Building the whole text first means one Write call per batch; a null array
                // throws here and is caught as a general exception.
                string sFileLoggingString = GetFileLoggingString(a_ArrMessageStruct, out uiMessageCount);
                m_swLogWriter.Write(sFileLoggingString);
                // Close flushes the text to disk and releases the file between writes.
                m_swLogWriter.Close();
            }
            catch (System.IO.IOException)
            {
                // On any failure the caller sees 0 even if some text was already written.
                uiMessageCount = 0;
            }
            catch (System.Exception)
            {
                uiMessageCount = 0;
            }
            return (uiMessageCount);
        }

        /// <summary>
        /// Writes the text unchanged with the same reopen, write and close cycle as the message
        /// overload.
        /// </summary>
        public uint WriteData(string a_DataToWrite)
        {
            uint uiMessageCount = 0;
            try
            {
                if (false == m_fstream.CanWrite)
                {
                    IntializeStream();
                }
                m_swLogWriter.Write(a_DataToWrite);
                m_swLogWriter.Close();
            }
            catch (System.IO.IOException)
            {
                uiMessageCount = 0;
            }
            catch (System.Exception)
            {
                uiMessageCount = 0;
            }
            return (uiMessageCount);
        }

        /*Get all data in tab seperated format
         * Format of the tab seperate log file - 
         * msgId <tab> Dir <tab> data length <tab> CanUniqueId <tab> msgdata1 <tab> msgdata2 
         * <tab> timestamp <tab> deltatimestamp <tab> dppf <tab> prio <tab> source <tab> PS<?;>
         */

        /// <summary>
        /// Method to get Logging String
        /// </summary>
        /// <param name="a_ArrMessageStruct">Array of MessageStruct Object to be written</param>
        /// <param name="a_iMessageStructWritten">output number of MessageStruct Objects written</param>
        /// <returns>string: Returns concatenated String</returns>
        public string GetFileLoggingString(MessageStruct[] a_ArrMessageStruct, out uint a_iMessageStructWritten)
        {
            String sTxTmessage = String.Empty;
            a_iMessageStructWritten = 0;

            // Null entries add neither a row nor a count, e.g. three entries with one null give
            // two rows and a count of 2.
            foreach (MessageStruct loMessageStruct in a_ArrMessageStruct)
            {
                if (null != loMessageStruct)
                {
                    // Each row has twelve fields in the order of the format comment above, joined
                    // by tabs and ending in ';' plus a newline.
                    sTxTmessage = sTxTmessage + loMessageStruct.m_ui32MsgID.ToString() + STR_FILE_COLUMN_SEPERATOR
                        + loMessageStruct.m_byDirection.ToString() + STR_FILE_COLUMN_SEPERATOR
                        + loMessageStruct.m_byDataLen.ToString() + STR_FILE_COLUMN_SEPERATOR
                        + loMessageStruct.m_ui32CANUnqiueID.ToString() + STR_FILE_COLUMN_SEPERATOR
                        + loMessageStruct.m_ui32MsgData1.ToString() + STR_FILE_COLUMN_SEPERATOR
                        + loMessageStruct.m_ui32MsgData2.ToString() + STR_FILE_COLUMN_SEPERATOR
                        + loMessageStruct.m_dTime.ToString() + STR_FILE_COLUMN_SEPERATOR
                        + loMessageStruct.m_dDeltatime.ToString() + STR_FILE_COLUMN_SEPERATOR
                        + loMessageStruct.m_ui32Dppf.ToString() + STR_FILE_COLUMN_SEPERATOR
                        + loMessageStruct.m_byPrio.ToString() + STR_FILE_COLUMN_SEPERATOR
                        + loMessageStruct.m_bySource.ToString() + STR_FILE_COLUMN_SEPERATOR
                        + loMessageStruct.m_byPs.ToString() + STR_FILE_ROW_SEPERATOR + System.Environment.NewLine;                    
                    a_iMessageStructWritten++;
                }
            }
            return sTxTmessage;
        }

        /// <summary>
        /// Method to Initialize log file streams
        /// </summary>
        /// <param name="a_sFileName">log file name</param>
        /// <returns>bool: Returns true if Initialize succeeds otherwise return false</returns>
        public bool Initialize(string a_sFileName)
        {
            // Only an IOException turns into false; other exceptions from opening the file reach
            // the caller.
            bool bRetVal = true;
            try
            {
                // Create truncates an existing file, so the new log replaces its whole content.
                m_fstream = new System.IO.FileStream(a_sFileName, System.IO.FileMode.Create);
                // ASCII encoding writes any non-ASCII character as '?'.
                m_swLogWriter = new System.IO.StreamWriter(m_fstream, System.Text.Encoding.ASCII);
            }
            catch (System.IO.IOException)
            {
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Reopens the log file after an earlier write closed it.
        /// </summary>
        public void IntializeStream()
        {
            if (true == System.IO.File.Exists(m_fstream.Name.Trim()))
            {
                // Append mode keeps the rows already written and adds new ones at the end.
                m_fstream = new System.IO.FileStream(m_fstream.Name, System.IO.FileMode.Append);
                m_swLogWriter = new System.IO.StreamWriter(m_fstream, System.Text.Encoding.ASCII);
            }
            else
            {
                // this will happen when log file is deleted while implace log is still ongoing
                if (m_fstream.Name != String.Empty)
                    Initialize(m_fstream.Name.Trim());
            }
        }
        #endregion Methods
    }

    #endregion New Data Access For Data Logging

    #region DsCANReplaySettingsHandler

    /// <summary>
    /// Maps a controller and filter pair to its replay settings; enumeration yields the stored
    /// settings in hashtable order.
    /// </summary>
    public class DsCANReplaySettingsHandler : IEnumerable
    {
        #region Member Variables
        /// <summary>
        /// Keys are the int values from GenerateKey, values are DsCANReplaySettingsData objects.
        /// </summary>
        private Hashtable m_htReplayInfo;
        #endregion

        #region Ctor

        public DsCANReplaySettingsHandler()
        {
            m_htReplayInfo = new Hashtable();
        }

        #endregion

        #region Public methods

        // all arguments can not be null or empty.
        public void AddCANReplaySettings(string a_ControllerID, string a_FilterID, DsCANReplaySettingsData a_CANReplaySettingsData)
        {
            // An empty or null controller or filter ID gives -1, and then nothing is stored.
            int sKey = GenerateKey(a_ControllerID, a_FilterID);

            if (-1 != sKey)
            {
                if (false == m_htReplayInfo.Contains(sKey))
                {
                    m_htReplayInfo.Add(sKey, a_CANReplaySettingsData);
                }
                else
                {
                    // An existing entry for the same pair is replaced, so the latest call wins.
                    m_htReplayInfo[sKey] = a_CANReplaySettingsData;
                }
            }
        }

        public DsCANReplaySettingsData GetCANReplaySettings(string a_ControllerID, string a_FiletrID)
        {
            int Key = GenerateKey(a_ControllerID, a_FiletrID);
            DsCANReplaySettingsData CANReplaySettings = null;

            // Returns null both for an invalid pair and for a pair with no stored settings.
            if (-1 != Key && m_htReplayInfo.Contains(Key))
            {
               CANReplaySettings = (DsCANReplaySettingsData) m_htReplayInfo[Key];
            }
            return CANReplaySettings;
        }

        public DsCANReplaySettingsData[] GetAllCANReplaySettings()
        {
            // The array is sized from the current count; CopyTo fills it in hashtable order, not
            // in insertion order.
            DsCANReplaySettingsData[] DsCANReplayArray = new DsCANReplaySettingsData[m_htReplayInfo.Count];

            if (null != m_htReplayInfo)
            {
                m_htReplayInfo.Values.CopyTo(DsCANReplayArray, 0);
            }
            return DsCANReplayArray;
        }

        /// <summary>
        /// Returns ReplaySettings enumerator.
        /// </summary>
        /// <returns>IEnumerator object</returns>
        public IEnumerator GetEnumerator()
        {
            // The cast in foreach holds because the add and load methods store only
            // DsCANReplaySettingsData values.
            foreach (DsCANReplaySettingsData CANReplay in m_htReplayInfo.Values)
            {
                yield return CANReplay;
            }
        }

        #region public properties

        public int ReplaySettingsCount
        {
            get
            {
                return m_htReplayInfo.Count;
            }
        }

        #endregion

        /// <summary>
        /// Returns -1 unless both IDs are non-empty; otherwise hashes their concatenation, so "A1"
        /// with "2" and "A" with "12" give the same key.
        /// </summary>
        public int GenerateKey(string a_ControllerID, string a_FiletrID)
        {
            int nKey = -1;
            if (String.IsNullOrEmpty(a_ControllerID) == false && String.IsNullOrEmpty(a_FiletrID) == false)
            {
                string sKey = a_ControllerID + a_FiletrID;
                nKey = sKey.GetHashCode();
            }
            return nKey;
        }

        public bool IsReplaySettingPresent(string a_ControllerID, string a_FiletrID)
        {
            int sKey = GenerateKey(a_ControllerID, a_FiletrID);
            return ((-1 != sKey) && m_htReplayInfo.Contains(sKey));
        }

        public void RemoveAllCANReplaySettings()
        {
            if (null != m_htReplayInfo)
            {
                m_htReplayInfo.Clear();
            }
        }

        /// <summary>
        /// Takes the filter ID from the settings themselves and adds them only if the pair is not
        /// stored yet, so loaded settings never replace ones already present.
        /// </summary>
        public void LoadSavedCANReplaySettings(string a_sControllerName, DsCANReplaySettingsData a_DsCANReplaySettingsData)
        {
            if (null != a_DsCANReplaySettingsData)
            {
                string sFilterID = a_DsCANReplaySettingsData.FilterID;
                int key = GenerateKey(a_sControllerName, sFilterID);

                if (-1 != key)
                {
                    if (m_htReplayInfo.ContainsKey(key) == false)
                    {
                        m_htReplayInfo[key] = a_DsCANReplaySettingsData;
                    }
                }
            }
        }
        
        #endregion

        /// <summary>
        /// Holds trigger and general replay options, each kept as a string.
        /// </summary>
        public struct CANReplaySettings
        {
            public string TriggerOnSignal;
            public string TriggerWholeVarPath;            
            public string TriggerType;
            public string TriggerValue;
            public string TriggerEdge;
            public string TriggerLevel;

            public string GeneralInterval;
            public string GeneralAutoRepeat;
            public string GeneralPasses;
            public string GeneralStopEvent;
            public string GeneralLevel;
            public string GeneralActivate;
        }
    }

    #endregion DsCANReplaySettingsHandler
    #endregion New CanMonitor DataAccessLayer Class
}
