// Stand-in for the host application's CAN document manager library: loads the RTI documents
// (.cancfg) an SDF names, answers questions about controllers, databases, messages and signals
// from them, keeps what the plug-in hands it (filters, replay, layouts, view filters, document
// info) and saves/loads all of it as the configuration .xml. Only the members src/ uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using dSPACE.CANMMGUI.DSElements;

namespace dSPACE.CANMMGUI.DSDocumentManager
{
    public static class DSConstants
    {
        public const int DS_MAX_LAYOUT_NAME_LENGTH = 64;
    }

    /// Open views recorded for one main block (or gateway block): the global flag and the message views.
    public class DSOpenViewEntry
    {
        [XmlAttribute] public string Controller, MainBlock, Status;
        [XmlElement("View")] public List<DSOpenViewSettings> Views = new List<DSOpenViewSettings>();
    }

    /// The configuration document (.xml) as it is saved: the RTI model and the plug-in's settings.
    [XmlRoot("CANConfiguration")]
    public class DSCANMMDocument
    {
        [XmlAttribute] public string GUID;
        public string SourceSDF, SourceFileRelativePath, AssignedPlatform, AssignedPlatformType, Author, Description,
            OwningExperiment, OwningOpenStatus, RXLayoutName, TXLayoutName;
        [XmlElement("RTIDocument")] public List<string> RTIDocuments = new List<string>();
        public DSDocumentRoot Model = new DSDocumentRoot();
        [XmlElement("ActiveDatabase")] public List<DSActiveDBSettings> ActiveDatabases = new List<DSActiveDBSettings>();
        [XmlElement("OpenView")] public List<DSOpenViewEntry> OpenViews = new List<DSOpenViewEntry>();
        [XmlElement("ViewFilter")] public List<DSVFSettings> ViewFilters = new List<DSVFSettings>();
        [XmlElement("Filter")] public List<DSBusMonitorFilterSetting> Filters = new List<DSBusMonitorFilterSetting>();
        [XmlElement("Replay")] public List<DSCANReplaySettings> ReplaySettings = new List<DSCANReplaySettings>();
        [XmlElement("UnfilteredMonitorOpen")] public List<string> UnfilteredMonitorOpen = new List<string>();
    }

    public class DSCANMMDocumentManager : IDisposable
    {
        public enum EDOCUMENTTYPE { esdf, EDOCUMENTTYPE_BUSMANGERDOC, DSCANMM_CANCFG_DOC }

        DSCANMMDocument m_Doc = new DSCANMMDocument();
        bool m_bModified;

        public string CANMMDocumentName { get; set; }
        public string AssignedPlatform { get { return m_Doc.AssignedPlatform; } set { Set(ref m_Doc.AssignedPlatform, value); } }
        public string AssignedPlatformType { get { return m_Doc.AssignedPlatformType; } set { Set(ref m_Doc.AssignedPlatformType, value); } }
        public string SourceFileRelativePath { get { return m_Doc.SourceFileRelativePath; } set { Set(ref m_Doc.SourceFileRelativePath, value); } }
        public bool GetModified() { return m_bModified; }

        void Set(ref string field, string value) { if (field != value) { field = value; m_bModified = true; } }
        DSRTICANMMControllerSettings[] Controllers { get { return m_Doc.Model.Controllers ?? new DSRTICANMMControllerSettings[0]; } }
        static bool Same(string a, string b) { return string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }

        // ---- Create, load, save.
        /// esdf: the paths are the RTI documents of an SDF; otherwise path 0 is a saved configuration.
        public bool CreateDocument(EDOCUMENTTYPE a_docType, string[] a_arrPaths, string a_sSourceSDF)
        {
            ResetDocument();
            return LoadDocument(a_docType, a_arrPaths, a_sSourceSDF);
        }

        public bool LoadDocument(EDOCUMENTTYPE a_docType, string[] a_arrPaths, string a_sSourceSDF)
        {
            if (a_arrPaths == null || a_arrPaths.Length == 0) return false;
            try
            {
                if (a_docType == EDOCUMENTTYPE.esdf)
                {
                    var keep = m_Doc;
                    ReadRTIDocuments(a_arrPaths);
                    if (!string.IsNullOrEmpty(a_sSourceSDF)) m_Doc.SourceSDF = a_sSourceSDF;
                    else if (keep != m_Doc) m_Doc.SourceSDF = keep.SourceSDF;
                }
                else
                {
                    using (var r = new StreamReader(a_arrPaths[0]))
                        m_Doc = (DSCANMMDocument)new XmlSerializer(typeof(DSCANMMDocument)).Deserialize(r);
                    m_Doc.Model = m_Doc.Model ?? new DSDocumentRoot();
                    m_Doc.Model.Link();
                    CANMMDocumentName = a_arrPaths[0];
                }
                m_bModified = false;
                return true;
            }
            catch (Exception) { return false; }
        }

        /// Reads the RTI documents into one model; the GUID is the one of the last document read.
        void ReadRTIDocuments(string[] a_arrPaths)
        {
            var model = new DSDocumentRoot();
            var ser = new XmlSerializer(typeof(DSDocumentRoot));
            foreach (string path in a_arrPaths.Where(p => !string.IsNullOrEmpty(p)))
            {
                DSDocumentRoot root;
                using (var r = new StreamReader(path)) root = (DSDocumentRoot)ser.Deserialize(r);
                model.GUID = root.GUID;
                model.Controllers = Concat(model.Controllers, root.Controllers);
                model.GatewayBlocks = Concat(model.GatewayBlocks, root.GatewayBlocks);
                model.Databases = Concat(model.Databases, root.Databases);
                model.CANMonitoring = Concat(model.CANMonitoring, root.CANMonitoring);
            }
            model.Link();
            m_Doc.Model = model;
            m_Doc.GUID = model.GUID;
            m_Doc.RTIDocuments = a_arrPaths.ToList();
        }

        static T[] Concat<T>(T[] a, T[] b) { return (a ?? new T[0]).Concat(b ?? new T[0]).ToArray(); }

        public void ResetDocument() { m_Doc = new DSCANMMDocument(); CANMMDocumentName = null; m_bModified = false; }
        public void Dispose() { ResetDocument(); }

        public bool SaveDocument(string a_sFileName)
        {
            using (var w = new StreamWriter(a_sFileName)) new XmlSerializer(typeof(DSCANMMDocument)).Serialize(w, m_Doc);
            CANMMDocumentName = a_sFileName;
            m_bModified = false;
            return true;
        }

        public bool SaveDocumentAs(string a_sFileName) { return SaveDocument(a_sFileName); }

        /// True when the file is a saved configuration document.
        public bool IsBusManagerFile(string a_sFileName)
        {
            try
            {
                using (var r = System.Xml.XmlReader.Create(a_sFileName))
                    return new XmlSerializer(typeof(DSCANMMDocument)).CanDeserialize(r);
            }
            catch (Exception) { return false; }
        }

        // ---- SDF, GUID, platforms, owner, document info.
        public string GetSourceSDF() { return m_Doc.SourceSDF; }
        public void SetSourceSDF(string a_sPath) { Set(ref m_Doc.SourceSDF, a_sPath); }
        public void SetGUID(string a_sGUID) { Set(ref m_Doc.GUID, a_sGUID); }
        public bool CheckGUIDComplience(string a_sGUID) { return m_Doc.GUID == a_sGUID; }

        /// Re-reads the RTI documents of the SDF; the settings kept so far stay.
        public void ComplyWithSDF(string[] a_arrRTIDocuments)
        {
            string guid = m_Doc.GUID;
            ReadRTIDocuments(a_arrRTIDocuments);
            if (!string.IsNullOrEmpty(guid)) m_Doc.GUID = guid;
            m_bModified = true;
        }

        public string[] GetConfiguredPlatforms() { return string.IsNullOrEmpty(AssignedPlatform) ? new string[0] : new[] { AssignedPlatform }; }

        public void SetOwningExperiment(string a_sName) { Set(ref m_Doc.OwningExperiment, a_sName); }
        public void GetOwningExperiment(ref string a_sName) { a_sName = m_Doc.OwningExperiment; }
        public void ResetOwningExperiment() { SetOwningExperiment(null); SetOwningOpenStatus(null); }
        public void SetOwningOpenStatus(string a_sStatus) { Set(ref m_Doc.OwningOpenStatus, a_sStatus); }
        public bool GetOwningOpenStatus() { return m_Doc.OwningOpenStatus == "YES"; }

        public bool GetDocumentInfo(out string a_sAuthor, out string a_sDescription, out string a_sFileName, out string a_sFilePath)
        {
            a_sAuthor = m_Doc.Author; a_sDescription = m_Doc.Description;
            a_sFileName = CANMMDocumentName == null ? null : Path.GetFileName(CANMMDocumentName);
            a_sFilePath = CANMMDocumentName == null ? null : Path.GetDirectoryName(CANMMDocumentName);
            return true;
        }

        /// Null file name and path leave the document's name as it is.
        public void SetDocumentInfo(string a_sAuthor, string a_sDescription, string a_sFileName, string a_sFilePath)
        {
            Set(ref m_Doc.Author, a_sAuthor); Set(ref m_Doc.Description, a_sDescription);
            if (a_sFileName != null) CANMMDocumentName = Path.Combine(a_sFilePath ?? "", a_sFileName);
        }

        public bool GetLayoutNameConfig(out string a_sTXLayoutName, out string a_sRXLayoutName)
        {
            a_sTXLayoutName = m_Doc.TXLayoutName; a_sRXLayoutName = m_Doc.RXLayoutName;
            return a_sRXLayoutName != null || a_sTXLayoutName != null;
        }

        public void SetLayoutNameConfig(string a_sTXLayoutName, string a_sRXLayoutName) { Set(ref m_Doc.TXLayoutName, a_sTXLayoutName); Set(ref m_Doc.RXLayoutName, a_sRXLayoutName); }

        // ---- Controllers and main blocks.
        public DSRTICANMMControllerSettings[] GetControllers() { return Controllers; }
        public DSRTICANMMControllerSettings GetController(string a_sName) { return Controllers.FirstOrDefault(c => c.m_sName == a_sName); }

        public DSRTICANMMMainBlock[] GetControllerCANMMMainBlock(string a_sController)
        {
            var c = GetController(a_sController);
            return c == null ? null : c.RTICANMMMainBlock ?? new DSRTICANMMMainBlock[0];
        }

        public DSRTICANMMMainBlock[] GetCANMMMainBlocks(string a_sController) { return GetControllerCANMMMainBlock(a_sController); }

        IEnumerable<DSRTICANMMMainBlock> Blocks(string a_sController) { return GetControllerCANMMMainBlock(a_sController) ?? new DSRTICANMMMainBlock[0]; }

        public DSRTICANMMMainBlock GetMainBlock(string a_sController, string a_sDBCName, string a_sMainBlock)
        {
            return Blocks(a_sController).FirstOrDefault(b => b.m_sName == a_sMainBlock && (b.m_DBLink == null || a_sDBCName == null || b.m_DBLink.m_sDBCName == a_sDBCName));
        }

        public DSRTICANMMMainBlock GetRTICANMMMainBlock(string a_sController, string a_sDBCName)
        {
            return Blocks(a_sController).FirstOrDefault(b => b.m_DBLink != null && b.m_DBLink.m_sDBCName == a_sDBCName);
        }

        /// Hashtable of main block name to its CAN name.
        public Hashtable GetControllerCANNames(string a_sController)
        {
            var ht = new Hashtable();
            foreach (var b in Blocks(a_sController)) ht[b.m_sName] = b.m_GeneralInfo == null ? null : b.m_GeneralInfo.m_sCANName;
            return ht;
        }

        public bool GetVariationBlockSettings(string a_sController, out DSRTICANMMVariationBlockSettings a_Settings)
        {
            var c = GetController(a_sController);
            a_Settings = c == null ? null : c.m_VariationBlock;
            return a_Settings != null;
        }

        public DSRTITRCInfoSettings GetTRCSettings(string a_sController, string a_sDBCName, string a_sMainBlock)
        {
            var b = GetMainBlock(a_sController, a_sDBCName, a_sMainBlock);
            return b == null ? null : b.m_TRCInfo;
        }

        /// The block of the database; with a variation index, the block of that variation.
        DSRTICANMMMainBlock Selected(string a_sController, string a_sDBName, string a_sVariationIndex)
        {
            return Blocks(a_sController).FirstOrDefault(b => b.m_DBLink != null && b.m_DBLink.m_sDBCName == a_sDBName
                && (a_sVariationIndex == null || (b.m_GeneralInfo != null && b.m_GeneralInfo.m_sVariation == a_sVariationIndex)));
        }

        public DSRTITRCInfoSettings GetSelectedCANMMBlockTRCInfo(string a_sController, string a_sDBName, string a_sVariationIndex = null)
        {
            var b = Selected(a_sController, a_sDBName, a_sVariationIndex);
            return b == null ? null : b.m_TRCInfo;
        }

        public DSRTIGenericVariableTemplate[] GetSelectedCANMMBlockGlobalVarList(string a_sController, string a_sDBName, string a_sVariationIndex)
        {
            var b = Selected(a_sController, a_sDBName, a_sVariationIndex);
            return b == null || b.m_Settings == null || b.m_Settings.m_GlobalSettings == null || b.m_Settings.m_GlobalSettings.m_GenericContainer == null
                ? null : b.m_Settings.m_GlobalSettings.m_GenericContainer.GlobalVariableList;
        }

        public DSRTICRCSettings[] GetSelectedCANMMBlockCRCInfo(string a_sController, string a_sDBName, string a_sVariationIndex)
        {
            var b = Selected(a_sController, a_sDBName, a_sVariationIndex);
            return b == null || b.m_GeneralInfo == null || b.m_GeneralInfo.m_CRCContainer == null ? null : b.m_GeneralInfo.m_CRCContainer.CRCList;
        }

        public void AddRTICANMMBlock(string a_sController, DSRTICANMMMainBlock a_Block)
        {
            var c = GetController(a_sController);
            if (c == null) return;
            c.RTICANMMMainBlock = (c.RTICANMMMainBlock ?? new DSRTICANMMMainBlock[0]).Concat(new[] { a_Block }).ToArray();
            m_bModified = true;
        }

        /// Removes the block and returns the position it had (-1 if not found).
        public int DeleteRTICANMMBlock(string a_sController, DSRTICANMMMainBlock a_Block)
        {
            var c = GetController(a_sController);
            int index = c == null || c.RTICANMMMainBlock == null ? -1 : Array.IndexOf(c.RTICANMMMainBlock, a_Block);
            if (index >= 0) { c.RTICANMMMainBlock = c.RTICANMMMainBlock.Where((b, i) => i != index).ToArray(); m_bModified = true; }
            return index;
        }

        public void InsertRTICANMMBlock(string a_sController, DSRTICANMMMainBlock a_Block, int a_nIndex)
        {
            var c = GetController(a_sController);
            if (c == null) return;
            var l = (c.RTICANMMMainBlock ?? new DSRTICANMMMainBlock[0]).ToList();
            l.Insert(a_nIndex < 0 || a_nIndex > l.Count ? l.Count : a_nIndex, a_Block);
            c.RTICANMMMainBlock = l.ToArray();
            m_bModified = true;
        }

        // ---- RTI messages.
        DSRTIMessage[] Messages(DSRTICANMMMainBlock b)
        {
            return b == null || b.m_Settings == null || b.m_Settings.m_Messages == null ? new DSRTIMessage[0] : b.m_Settings.m_Messages.m_arrMsg ?? new DSRTIMessage[0];
        }

        public DSRTIMessage[] GetRTIMessages(string a_sController, string a_sDBCName, string a_sMainBlock) { return Messages(GetMainBlock(a_sController, a_sDBCName, a_sMainBlock)); }

        public bool GetRTIMessageByName(string a_sController, string a_sDBCName, string a_sMainBlock, string a_sName, ref DSRTIMessage a_Message)
        {
            a_Message = GetRTIMessages(a_sController, a_sDBCName, a_sMainBlock).FirstOrDefault(m => m.m_sName == a_sName);
            return a_Message != null;
        }

        public bool GetRTIMessage(string a_sController, string a_sDBCName, string a_sMainBlock, string a_sID, ref DSRTIMessage a_Message)
        {
            a_Message = GetRTIMessages(a_sController, a_sDBCName, a_sMainBlock).FirstOrDefault(m => m.m_sID == a_sID);
            return a_Message != null;
        }

        /// Replaces the message of the same name in the block of the database.
        public void UpdateRTIMessage(DSRTIMessage a_Message, string a_sController, string a_sDBCName)
        {
            var b = GetRTICANMMMainBlock(a_sController, a_sDBCName);
            if (b == null || a_Message == null) return;
            var msgs = Messages(b);
            int i = Array.FindIndex(msgs, m => m.m_sName == a_Message.m_sName);
            if (i >= 0) msgs[i] = a_Message;
            else { if (b.m_Settings == null) b.m_Settings = new DSRTISettingsContainer(); if (b.m_Settings.m_Messages == null) b.m_Settings.m_Messages = new DSRTIMessageContainer(); b.m_Settings.m_Messages.AddMessage(a_Message); }
            m_bModified = true;
        }

        public void DeleteRTIMessage(DSRTIMessage a_Message, string a_sController, string a_sDBCName)
        {
            var b = GetRTICANMMMainBlock(a_sController, a_sDBCName);
            if (b == null || b.m_Settings == null || b.m_Settings.m_Messages == null) return;
            int index;
            b.m_Settings.m_Messages.DeleteRTIMessage(Messages(b).FirstOrDefault(m => m == a_Message || m.m_sName == a_Message.m_sName), out index);
            m_bModified = true;
        }

        /// RTI messages of the block that the ECU sends.
        public DSRTIMessage[] GetMessagesForECU(string a_sECU, string a_sDBName, string a_sController, string a_sMainBlock)
        {
            return GetRTIMessages(a_sController, a_sDBName, a_sMainBlock).Where(m => m.m_sECU == a_sECU).ToArray();
        }

        /// Fills the fully qualified trace names of the message's signal variables from the block's TX prefix.
        public void PopulateDynamicFQTraceNames(string a_sController, string a_sDBCName, string a_sMainBlock, string a_sFilePath, string a_sPrefix)
        {
            var b = GetMainBlock(a_sController, a_sDBCName, a_sMainBlock);
            if (b == null) return;
            string global = b.m_TRCInfo == null ? "" : b.m_TRCInfo.m_sTRCGlobalPrefix ?? "";
            foreach (var m in Messages(b))
                foreach (var s in m.m_Signals == null ? new DSRTISignal[0] : m.m_Signals.SignalList ?? new DSRTISignal[0])
                    if (s.m_SignalVarContainer != null)
                        foreach (var v in s.m_SignalVarContainer.GlobalVariableList ?? new DSRTISignalGenericVariableTemplate[0])
                            if (string.IsNullOrEmpty(v.s_FQTracePath) && !string.IsNullOrEmpty(v.m_sVal))
                                v.s_FQTracePath = global + a_sPrefix + v.m_sVal;
        }

        // ---- Databases.
        DSDatabase[] Databases { get { return m_Doc.Model.Databases ?? new DSDatabase[0]; } }
        DSDatabase Database(string a_sName) { return Databases.FirstOrDefault(d => d.m_sDBName == a_sName); }

        public int GetDatabaseCount() { return Databases.Length; }

        public DSMessage GetDBCMessage(string a_sID, string a_sName, string a_sDBCName)
        {
            var db = Database(a_sDBCName);
            return db == null || db.MessageList == null || db.MessageList.m_arrMsg == null ? null
                : db.MessageList.m_arrMsg.FirstOrDefault(m => m.m_sMsgName == a_sName && (a_sID == null || m.m_sMsgID == a_sID));
        }

        /// Database messages the ECU sends (by the message's "ECU"/"SendECU" parameter); all when no ECU is named.
        public DSMessage[] GetDBCMessages(DSRTICANMMMainBlock a_Block, string a_sECU, string a_sDBName)
        {
            var db = Database(a_sDBName ?? (a_Block == null || a_Block.m_DBLink == null ? null : a_Block.m_DBLink.m_sDBCName));
            var msgs = db == null || db.MessageList == null ? new DSMessage[0] : db.MessageList.m_arrMsg ?? new DSMessage[0];
            return string.IsNullOrEmpty(a_sECU) ? msgs
                : msgs.Where(m => (m["ECU"] != null && m["ECU"].m_sParamValue == a_sECU) || (m["SendECU"] != null && m["SendECU"].m_sParamValue == a_sECU)).ToArray();
        }

        public DSDatabase GetExportDataBase(string a_sDBCName, int a_nDBId)
        {
            return Databases.FirstOrDefault(d => d.m_sDBName == a_sDBCName && d.m_iDBID == a_nDBId) ?? Database(a_sDBCName);
        }

        public DSECUData[] GetFilterSettingECUList(string a_sDBName, string a_sDBID)
        {
            var db = Databases.FirstOrDefault(d => d.m_sDBName == a_sDBName && (a_sDBID == null || d.m_iDBID.ToString() == a_sDBID)) ?? Database(a_sDBName);
            return db == null || db.ECUList == null ? null : db.ECUList.ECUList;
        }

        /// The database of the block with the messages not yet configured ("m_sConfigured" "0" or empty).
        public DSDatabase GetNonConfiguredMessagesDatabase(string a_sController, string a_sDBCName, out DSRTICANMMMainBlock a_Block)
        {
            a_Block = GetRTICANMMMainBlock(a_sController, a_sDBCName);
            var db = Database(a_sDBCName);
            if (db == null) return null;
            var copy = new DSDatabase(db.m_iDBID, db.m_sDBName, db.m_sDBDate, db.m_sDBType) { ECUList = db.ECUList, DefList = db.DefList, m_GeneralDataContainer = db.m_GeneralDataContainer };
            foreach (var m in db.MessageList == null ? new DSMessage[0] : db.MessageList.m_arrMsg ?? new DSMessage[0])
                if (string.IsNullOrEmpty(m.m_sConfigured) || m.m_sConfigured == "0") copy.MessageList.AddMessage(m);
            return copy;
        }

        public void SetConfiguredStatus(string a_sDBId, string a_sDBCName, string a_sStatus, string a_sMsgName)
        {
            var db = Database(a_sDBCName);
            var m = db == null || db.MessageList == null ? null : db.MessageList[a_sMsgName];
            if (m != null) { m.m_sConfigured = a_sStatus; m_bModified = true; }
        }

        /// Adds a user-defined database (replacing one of the same name).
        public void AddUDDB(DSDatabase a_Database)
        {
            m_Doc.Model.Databases = Databases.Where(d => d.m_sDBName != a_Database.m_sDBName).Concat(new[] { a_Database }).ToArray();
            m_bModified = true;
        }

        /// Adds the messages to the database; ones of the same name are replaced.
        public void AddMessage(DSMessage[] a_arrMessages, string a_sDBCName)
        {
            var db = Database(a_sDBCName);
            if (db == null || a_arrMessages == null) return;
            if (db.MessageList == null) db.MessageList = new DSMessageContainer();
            var names = a_arrMessages.Select(m => m.m_sMsgName).ToList();
            db.MessageList.m_arrMsg = (db.MessageList.m_arrMsg ?? new DSMessage[0]).Where(m => !names.Contains(m.m_sMsgName)).Concat(a_arrMessages).ToArray();
            m_bModified = true;
        }

        public void DeleteDatabase(string a_sDBCName, int a_nDBId)
        {
            m_Doc.Model.Databases = Databases.Where(d => !(d.m_sDBName == a_sDBCName && d.m_iDBID == a_nDBId)).ToArray();
            m_bModified = true;
        }

        // ---- Active databases.
        public void SetActiveDatabase(string a_sController, string a_sDBCName, string a_sMainBlock, bool a_bIsUDDB)
        {
            // A controller has one active RTI database; user-defined ones come on top of it.
            m_Doc.ActiveDatabases.RemoveAll(a => a.m_sControllerName == a_sController && (a.m_sMainBlockName == a_sMainBlock || (!a_bIsUDDB && !a.m_bIsUDDB)));
            var b = GetMainBlock(a_sController, a_sDBCName, a_sMainBlock);
            m_Doc.ActiveDatabases.Add(new DSActiveDBSettings { m_sControllerName = a_sController, m_sDBCName = a_sDBCName, m_sMainBlockName = a_sMainBlock, m_bIsUDDB = a_bIsUDDB,
                m_sCANUniqueID = b == null || b.m_GeneralInfo == null ? null : b.m_GeneralInfo.m_sCANUniqueID });
        }

        public void RemoveActiveDataBase(string a_sController, string a_sDBCName, string a_sMainBlock)
        {
            m_Doc.ActiveDatabases.RemoveAll(a => a.m_sControllerName == a_sController && a.m_sDBCName == a_sDBCName && a.m_sMainBlockName == a_sMainBlock);
        }

        /// Index of the active entry of the block (controller name or CAN unique ID), -1 if it is not active.
        public int CheckActiveDatabase(string a_sControllerOrCANID, string a_sMainBlock, bool a_bIsUDDB)
        {
            return m_Doc.ActiveDatabases.FindIndex(a => (a.m_sControllerName == a_sControllerOrCANID || a.m_sCANUniqueID == a_sControllerOrCANID)
                && a.m_sMainBlockName == a_sMainBlock && a.m_bIsUDDB == a_bIsUDDB);
        }

        public DSActiveDBSettings[] GetActiveDatabases() { return m_Doc.ActiveDatabases.ToArray(); }

        /// The active RTI database of the controller; empty strings when none is active.
        public void GetActiveDatabase(string a_sController, out string a_sDBCName, out string a_sMainBlock)
        {
            var a = m_Doc.ActiveDatabases.FirstOrDefault(x => x.m_sControllerName == a_sController && !x.m_bIsUDDB);
            a_sDBCName = a == null ? string.Empty : a.m_sDBCName;
            a_sMainBlock = a == null ? string.Empty : a.m_sMainBlockName;
        }

        // ---- Gateway blocks and CAN monitoring.
        DSCANMMGatewayBlockSettings[] Gateways { get { return m_Doc.Model.GatewayBlocks ?? new DSCANMMGatewayBlockSettings[0]; } }
        public bool IsGatewayBlockPresent() { return Gateways.Length > 0; }
        public DSCANMMGatewayBlockSettings[] GetCANMMGateWayBlocks() { return Gateways; }
        public DSCANMMGatewayBlockSettings GetCANMMGateWayBlock(string a_sName, string a_sVersion) { return Gateways.FirstOrDefault(g => g.m_sName == a_sName && (a_sVersion == null || g.m_sVersion == a_sVersion)); }

        public CANMonitoring[] GetCANMonitoringData() { return m_Doc.Model.CANMonitoring ?? new CANMonitoring[0]; }
        public CANMonitoring GetCANMonitoringData(string a_sController) { return GetCANMonitoringData().FirstOrDefault(c => c.m_sControllerName == a_sController); }

        public bool GetUnFilteredCANMonitorWindowStatus(string a_sController) { return m_Doc.UnfilteredMonitorOpen.Contains(a_sController); }

        public void UpdateUnFilteredCANMonitorWindowStatus(string a_sController, bool a_bOpen)
        {
            if (a_bOpen == GetUnFilteredCANMonitorWindowStatus(a_sController)) return;
            if (a_bOpen) m_Doc.UnfilteredMonitorOpen.Add(a_sController); else m_Doc.UnfilteredMonitorOpen.Remove(a_sController);
            m_bModified = true;
        }

        // ---- Open views (layouts).
        DSOpenViewEntry View(string a_sController, string a_sMainBlock, bool a_bCreate)
        {
            var e = m_Doc.OpenViews.FirstOrDefault(v => v.Controller == a_sController && v.MainBlock == a_sMainBlock);
            if (e == null && a_bCreate) m_Doc.OpenViews.Add(e = new DSOpenViewEntry { Controller = a_sController, MainBlock = a_sMainBlock, Status = "NO" });
            return e;
        }

        static bool SameView(DSOpenViewSettings a, DSOpenViewSettings b) { return a.m_sMessageID == b.m_sMessageID && a.m_sMessageName == b.m_sMessageName && a.m_sViewType == b.m_sViewType; }

        public void SetOpenViewDetails(string a_sController, string a_sMainBlock, string a_sGlobalStatus, DSOpenViewSettings a_View)
        {
            var e = View(a_sController, a_sMainBlock, true);
            e.Status = a_sGlobalStatus;
            if (a_View != null && !e.Views.Any(v => SameView(v, a_View))) e.Views.Add(a_View);
            m_bModified = true;
        }

        public void RevokeOpenViewDetails(string a_sController, string a_sMainBlock, string a_sGlobalStatus, DSOpenViewSettings a_View)
        {
            var e = View(a_sController, a_sMainBlock, false);
            if (e == null) return;
            if (a_View != null) e.Views.RemoveAll(v => SameView(v, a_View));
            if (e.Views.Count == 0 && e.Status != "YES") m_Doc.OpenViews.Remove(e);
            m_bModified = true;
        }

        /// True when views are recorded for the block; status is "YES" when its all-messages layout was open.
        public bool GetOpenViewDetails(string a_sController, string a_sMainBlock, ref string a_sStatus, ref DSOpenViewSettings[] a_arrViews)
        {
            var e = View(a_sController, a_sMainBlock, false);
            a_sStatus = e == null ? "NO" : e.Status ?? "NO";
            a_arrViews = e == null ? new DSOpenViewSettings[0] : e.Views.ToArray();
            return e != null;
        }

        public void IsGlobalOpen(string a_sController, string a_sMainBlock, out string a_sGlobalStatus)
        {
            var e = View(a_sController, a_sMainBlock, false);
            a_sGlobalStatus = e == null || e.Status == null ? "NO" : e.Status;
        }

        public void CleanupOpenViewDatabases() { if (m_Doc.OpenViews.Count > 0) { m_Doc.OpenViews.Clear(); m_bModified = true; } }

        // ---- View filters, monitor filters, replay settings.
        public void SetVFSetting(DSVFSettings a_Settings)
        {
            m_Doc.ViewFilters.RemoveAll(v => v.m_sControllerName == a_Settings.m_sControllerName);
            m_Doc.ViewFilters.Add(a_Settings);
            m_bModified = true;
        }

        /// Fills the caller's array (one slot per controller) with the kept view filters.
        public void GetVFSettings(ref DSVFSettings[] a_arrSettings)
        {
            if (a_arrSettings == null || a_arrSettings.Length < m_Doc.ViewFilters.Count) a_arrSettings = new DSVFSettings[m_Doc.ViewFilters.Count];
            for (int i = 0; i < m_Doc.ViewFilters.Count; i++) a_arrSettings[i] = m_Doc.ViewFilters[i];
        }

        /// Keeps the filters; with replace, they take the place of all filters kept so far.
        public void SetBusMonitorFilterSettings(DSBusMonitorFilterSetting[] a_arrFilters, bool a_bReplace)
        {
            if (a_bReplace) m_Doc.Filters.Clear();
            if (a_arrFilters != null) m_Doc.Filters.AddRange(a_arrFilters.Where(f => f != null));
            m_bModified = true;
        }

        /// With a_bOfController, only the filters of that controller; otherwise all.
        public DSBusMonitorFilterSetting[] GetBusMonitorFilterSettings(bool a_bOfController, string a_sController)
        {
            return m_Doc.Filters.Where(f => !a_bOfController || f.m_ControllerID == a_sController).ToArray();
        }

        public void SetCANReplaySettings(DSCANReplaySettings[] a_arrSettings)
        {
            m_Doc.ReplaySettings = (a_arrSettings ?? new DSCANReplaySettings[0]).Where(s => s != null).ToList();
            m_bModified = true;
        }

        public DSCANReplaySettings[] GetCANReplaySettings(string a_sController) { return m_Doc.ReplaySettings.Where(s => s.ControllerID == a_sController).ToArray(); }
    }
}
