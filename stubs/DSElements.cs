// Stand-in for the host application's CAN document model library (the elements of an RTI CAN
// document and of the CAN databases it links to). Plain classes that XmlSerializer reads and
// writes; string-keyed indexers look items up by name. Only the members src/ uses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace dSPACE.CANMMGUI.DSElements
{
    /// <summary>
    /// Models a CAN configuration document as plain public-field classes that XmlSerializer reads
    /// and writes. The collections are arrays, and the Arr helpers grow, insert into and search
    /// them. Each add or insert copies the array into a List, changes it and stores the result back
    /// as a new array, so a null array turns into a one-item array. Insert clamps its index into
    /// range. The string indexers return the first item whose name matches, skipping null items, or
    /// null if nothing matches. The database references on messages and signals are marked
    /// XmlIgnore, so after reading a document, Link fills them in by name: a main block's database
    /// link finds a database by name, then each RTI message and its signals are matched by name,
    /// and anything unmatched gets null.
    /// </summary>
    static class Arr
    {
        public static T[] Add<T>(T[] a, T item) { var l = new List<T>(a ?? new T[0]); l.Add(item); return l.ToArray(); }
        public static T[] Insert<T>(T[] a, T item, int i) { var l = new List<T>(a ?? new T[0]); l.Insert(Math.Max(0, Math.Min(i, l.Count)), item); return l.ToArray(); }
        public static T Find<T>(T[] a, Func<T, bool> f) where T : class { return a == null ? null : a.FirstOrDefault(x => x != null && f(x)); }
    }

    // ---- One RTI document (.cancfg): its identifier, its controllers and the databases they link to.
    [XmlRoot("DSDocumentRoot")]
    public class DSDocumentRoot
    {
        [XmlAttribute] public string GUID;
        public DSRTICANMMControllerSettings[] Controllers;
        public DSCANMMGatewayBlockSettings[] GatewayBlocks;
        public DSDatabase[] Databases;
        public CANMonitoring[] CANMonitoring;

        /// Points each message and signal at its database entry (kept once in Databases).
        public void Link()
        {
            foreach (var c in Controllers ?? new DSRTICANMMControllerSettings[0])
                foreach (var mb in c.RTICANMMMainBlock ?? new DSRTICANMMMainBlock[0])
                {
                    var db = mb.m_DBLink == null ? null : Arr.Find(Databases, d => d.m_sDBName == mb.m_DBLink.m_sDBCName);
                    if (db == null || mb.m_Settings == null || mb.m_Settings.m_Messages == null) continue;
                    foreach (var m in mb.m_Settings.m_Messages.m_arrMsg ?? new DSRTIMessage[0])
                    {
                        m.m_DBMessage = db.MessageList == null ? null : db.MessageList[m.m_sName];
                        if (m.m_DBMessage == null || m.m_Signals == null) continue;
                        foreach (var s in m.m_Signals.SignalList ?? new DSRTISignal[0])
                            s.m_DBSignal = m.m_DBMessage.SignalList == null ? null : m.m_DBMessage.SignalList[s.m_sName];
                    }
                }
        }
    }

    public class DSRTICANMM { public DSDocumentRoot m_Root; }

    public class DSRTICANMMControllerSettings
    {
        [XmlAttribute] public string m_sName;
        [XmlAttribute] public string m_sCount;
        public DSRTICANMMVariationBlockSettings m_VariationBlock;
        public DSRTICANMMMainBlock[] RTICANMMMainBlock;
    }

    public class DSRTICANMMVariationBlockSettings
    {
        public string m_sFQTraceName, m_sSWFQTraceName, m_sIsOK;
    }

    public class DSRTICANMMMainBlock
    {
        [XmlAttribute] public string m_sName;
        public string m_sIndex, m_sType, m_sUDBB, m_UDDBName, m_IsDBCFixConnection;
        public bool m_bHasMessages;
        public DSRTIDataBaseLink m_DBLink;
        public DSRTIGeneralInfoSettings m_GeneralInfo;
        public DSRTITRCInfoSettings m_TRCInfo;
        public DSRTISettingsContainer m_Settings;
    }

    public class DSRTIDataBaseLink { public string m_sDBCName, m_sDBId, m_sdbcDate, m_sIsActive; }

    public class DSRTIGeneralInfoSettings
    {
        public string m_sCANName, m_sCANUniqueID, m_sVariation, m_sGateway, m_sIsJ1939;
        public DSRTICRCContainer m_CRCContainer;
    }

    public class DSRTICRCContainer
    {
        public int m_iCRCCount;
        public DSRTICRCSettings[] CRCList;
        public void AddCRCElement(DSRTICRCSettings crc) { CRCList = Arr.Add(CRCList, crc); m_iCRCCount = CRCList.Length; }
    }

    public class DSRTICRCSettings { public string m_sName; }

    public class DSRTITRCInfoSettings
    {
        public string m_sTRCGlobalPrefix;
        public DSRTITRCMsgPrefixSettings m_trcMsgPrefixSettings;
    }

    public class DSRTITRCMsgPrefixSettings { public string m_sTRCTXMsgPrefix, m_sTRCRXMsgPrefix; }

    public class DSRTISettingsContainer
    {
        public DSRTIGlobalSettingsContainer m_GlobalSettings;
        public DSRTIECUContainer m_ECUSettings;
        public DSRTIMessageContainer m_Messages;
    }

    public class DSRTIGlobalSettingsContainer { public DSRTIGenericSettingsContainer m_GenericContainer; }

    // ---- Generic variables: a name (m_svariableName) and the trace variable it stands for.
    [XmlInclude(typeof(DSRTIGlobalEnableSettings))]
    public class DSRTIGenericVariableTemplate
    {
        public string m_svariableName, m_sDisplayName, m_sTRCVarName, m_sFQVariableName;
    }

    public class DSRTIGlobalEnableSettings : DSRTIGenericVariableTemplate
    {
        public string m_sIsActive, m_instrumentType;
    }

    public class DSRTIGenericSettingsContainer
    {
        [XmlElement("Var")] public DSRTIGenericVariableTemplate[] GlobalVariableList;
        public DSRTIGenericVariableTemplate this[string name] { get { return Arr.Find(GlobalVariableList, v => v.m_svariableName == name); } }
        public void AddVariable(DSRTIGenericVariableTemplate v) { GlobalVariableList = Arr.Add(GlobalVariableList, v); }
        public void DeleteVariable(string name) { GlobalVariableList = (GlobalVariableList ?? new DSRTIGenericVariableTemplate[0]).Where(v => v.m_svariableName != name).ToArray(); }
    }

    public class DSRTIECUGenericSettingsContainer : DSRTIGenericSettingsContainer { }
    public class DSRTIRXGenericSettingsContainer : DSRTIGenericSettingsContainer { public void AddRxVar(DSRTIGenericVariableTemplate v) { AddVariable(v); } }

    public class DSRTITXGenericSettingsContainer : DSRTIGenericSettingsContainer
    {
        public void AddTXVar(DSRTIGenericVariableTemplate v) { AddVariable(v); }
        public void DeleteTXVar(string name) { DeleteVariable(name); }
        /// Adds (or replaces) the TX variable: the trace name is the prefix, the message name and the suffix.
        public void CreateTXVar(string name, string displayName, string trcSuffix, string msgName, string trcPrefix)
        {
            DeleteVariable(name);
            string trc = msgName + trcSuffix;
            AddVariable(new DSRTIGenericVariableTemplate { m_svariableName = name, m_sDisplayName = displayName, m_sTRCVarName = trc, m_sFQVariableName = trcPrefix + trc });
        }
    }

    public class DSRTIECUContainer
    {
        public int m_iECUCount;
        public DSRTIECUSettings[] ECUList = new DSRTIECUSettings[0];
        public DSRTIECUSettings this[string name] { get { return Arr.Find(ECUList, e => e.m_sName == name); } }
    }

    public class DSRTIECUSettings
    {
        [XmlAttribute] public string m_sName;
        public DSRTIECUGenericSettingsContainer m_GenericContainer;
    }

    // ---- RTI messages and signals.
    public class DSRTIMessageContainer
    {
        [XmlElement("Message")] public DSRTIMessage[] m_arrMsg;
        public DSRTIMessage this[string name] { get { return Arr.Find(m_arrMsg, m => m.m_sName == name); } }
        public DSRTIMessage this[int index] { get { return m_arrMsg != null && index >= 0 && index < m_arrMsg.Length ? m_arrMsg[index] : null; } }
        public void AddMessage(DSRTIMessage m) { m_arrMsg = Arr.Add(m_arrMsg, m); }
        public void InsertMessage(DSRTIMessage m, int index) { m_arrMsg = Arr.Insert(m_arrMsg, m, index); }
        public void DeleteRTIMessage(DSRTIMessage m, out int index)
        {
            int at = m_arrMsg == null ? -1 : Array.IndexOf(m_arrMsg, m);
            if (at >= 0) m_arrMsg = m_arrMsg.Where((x, i) => i != at).ToArray();
            index = at;
        }
    }

    public class DSRTIMessage
    {
        [XmlAttribute] public string m_sName;
        [XmlAttribute] public string m_sID;
        public short m_iDirection;
        public int m_iLen;
        public string m_sECU, m_sRecECU, m_sDBCID, m_sDBCName, m_sActivated, m_sConfigured, m_sCRCCase,
            m_sDynamicMessage, m_sIsCaptureMsg, m_sIsFreeRawMsg, m_sIsReadOnly;
        [XmlIgnore] public DSMessage m_DBMessage;
        public DSRTIJ1939Settings m_J1939Settings = new DSRTIJ1939Settings();
        public DSRTIMessageTXSettings m_TXSettings;
        public DSRTIMessageRXSettings m_RXSettings;
        public DSRTIVariationSettings m_Vars;
        public DSRTISignalContainer m_Signals;
    }

    public class DSRTIJ1939Settings { public string m_sSource, m_sDest, m_sPDU; }

    public class DSRTIMessageTXSettings
    {
        public DSRTITXGenericSettingsContainer m_GenericContainer;
        public DSRTIEditRawDataSettings m_EditRawDataSettings;
        public DSRTIMessageVariable m_RawDataDisplay, m_UserSignalManip;
    }

    public class DSRTIMessageRXSettings
    {
        public DSRTIRXGenericSettingsContainer m_GenericContainer;
        public DSRTIRawDataSettings m_RawDataSettings;
    }

    public class DSRTIEditRawDataSettings
    {
        public string m_sIsActive;
        public DSRTIMessageVariable m_Switch;
        public DSRTIRawDataTRCSettings m_RawDataSettings;
    }

    public class DSRTIRawDataSettings { public string m_sIsActive; public DSRTIRawDataTRCSettings m_RawDataTRCSettings; }

    public class DSRTIRawDataTRCSettings
    {
        public string m_sIsActive;
        public DSRTIRawDataByteMap[] ByteMap;
    }

    public class DSRTIRawDataByteMap
    {
        public int m_iIndex;
        public string m_sDisplayName, m_sTRCVarName, m_sFQVariableName;
    }

    public class DSRTIMessageVariable : DSRTIGlobalEnableSettings { }

    public class DSRTIVariationSettings
    {
        public string m_sCount;
        public DSRTIGenericVariableTemplate[] VariationIndexSettings;
    }

    public class DSRTISignalContainer
    {
        public string m_sCount;
        [XmlElement("Signal")] public DSRTISignal[] SignalList;
        public DSRTISignal this[string name] { get { return Arr.Find(SignalList, s => s.m_sName == name); } }
        public void AddSignal(DSRTISignal s) { SignalList = Arr.Add(SignalList, s); m_sCount = SignalList.Length.ToString(); }
    }

    public class DSRTISignal
    {
        [XmlAttribute] public string m_sName;
        public int m_iStartBit;
        [XmlIgnore] public DSSignal m_DBSignal;
        public DSRTISignalGenericSettingsContainer m_SignalVarContainer;
        public DSRTISignalTRCContainer m_TRCContainer;
    }

    // Signal variables: TRCPath is a trace path; the templates add a name and a value.
    [XmlInclude(typeof(DSRTISignalGenericVariableTemplate)), XmlInclude(typeof(DSRTISignalGenericVariableNumericTemplate))]
    public class TRCPath { public string s_FQTracePath; }

    public class DSRTISignalGenericVariableTemplate : TRCPath { public string m_svariableName, m_sVal; }

    public class DSRTISignalGenericVariableNumericTemplate : DSRTISignalGenericVariableTemplate
    {
        public string m_svariableType, m_sMultipleValues;
    }

    public class DSRTISignalGenericSettingsContainer
    {
        DSRTISignalGenericVariableTemplate[] m_arrVars;
        // An empty container (<m_SignalVarContainer />) reads as an empty list, not null.
        [XmlElement("Var")] public DSRTISignalGenericVariableTemplate[] GlobalVariableList { get { return m_arrVars ?? new DSRTISignalGenericVariableTemplate[0]; } set { m_arrVars = value; } }
        public DSRTISignalGenericVariableTemplate this[string name] { get { return Arr.Find(GlobalVariableList, v => v.m_svariableName == name); } }
        public DSRTISignalGenericVariableNumericTemplate this[string name, string type]
        {
            get { return Arr.Find(GlobalVariableList, v => v.m_svariableName == name && v is DSRTISignalGenericVariableNumericTemplate && ((DSRTISignalGenericVariableNumericTemplate)v).m_svariableType == type) as DSRTISignalGenericVariableNumericTemplate; }
        }
        public void AddSgnTxOptVar(DSRTISignalGenericVariableTemplate v) { GlobalVariableList = Arr.Add(GlobalVariableList, v); }
        public void AddSgnTxVar(DSRTISignalGenericVariableTemplate v) { GlobalVariableList = Arr.Add(GlobalVariableList, v); }
        public void AddSgnTXNVar(DSRTISignalGenericVariableNumericTemplate v) { GlobalVariableList = Arr.Add(GlobalVariableList, v); }
        void Delete(string name, bool numeric) { GlobalVariableList = (GlobalVariableList ?? new DSRTISignalGenericVariableTemplate[0]).Where(v => v.m_svariableName != name || (v is DSRTISignalGenericVariableNumericTemplate) != numeric).ToArray(); }
        public void DeleteSgnTXOptVar(string name) { Delete(name, false); }
        public void DeleteSgnTXVar(string name) { Delete(name, false); }
        public void DeleteSgnTXNVar(string name) { Delete(name, true); }
    }

    public class DSRTISignalTXGenericSettingsContainer : DSRTISignalGenericSettingsContainer { }
    public class DSRTISignalRXGenericSettingsContainer : DSRTISignalGenericSettingsContainer { }

    public class DSRTISignalTRCContainer
    {
        public RTISignalRXSettings m_SignalRXSettings;
        public DSRTISignalTXSettings m_SignalTXSettings;
    }

    public class RTISignalRXSettings { public DSRTISignalRXGenericSettingsContainer m_Container; }
    public class DSRTISignalTXSettings { public DSRTISignalTXGenericSettingsContainer m_GenericContainer; }

    // ---- CAN databases: messages, signals and their named parameters.
    public class DSDatabase
    {
        public DSDatabase() { }
        public DSDatabase(int id, string name, string date, string type) { m_iDBID = id; m_sDBName = name; m_sDBDate = date; m_sDBType = type; }
        [XmlAttribute] public int m_iDBID;
        [XmlAttribute] public string m_sDBName;
        public string m_sDBDate, m_sDBType;
        public DSMessageContainer MessageList = new DSMessageContainer();
        public DSECUContainer ECUList;
        public DSGeneralDataContainer m_GeneralDataContainer;
        public DSDefContainer DefList;
    }

    public class DSMessageContainer
    {
        [XmlElement("Message")] public DSMessage[] m_arrMsg;
        [XmlIgnore] public int MessageContainerCount { get { return m_arrMsg == null ? 0 : m_arrMsg.Length; } }
        public DSMessage this[string name] { get { return Arr.Find(m_arrMsg, m => m.m_sMsgName == name); } }
        public DSMessage this[int id] { get { return Arr.Find(m_arrMsg, m => m.m_sMsgID == id.ToString()); } }
        public void AddMessage(DSMessage m) { m_arrMsg = Arr.Add(m_arrMsg, m); }
    }

    public class DSMessageConfigParameter
    {
        [XmlAttribute] public string m_sParamName;
        [XmlAttribute] public string m_sParamType;
        [XmlAttribute] public string m_sParamValue;
    }

    public class DSSignalConfigParameter : DSMessageConfigParameter { }

    public class DSMessage
    {
        [XmlAttribute] public string m_sMsgName;
        [XmlAttribute] public string m_sMsgID;
        public string m_sConfigured;
        [XmlElement("Param")] public DSMessageConfigParameter[] MessageConfigParameters;
        public DSSignalContainer SignalList = new DSSignalContainer();
        public DSMessageConfigParameter this[string name] { get { return Arr.Find(MessageConfigParameters, p => p.m_sParamName == name); } }
        public void AddMessageConfigParams(DSMessageConfigParameter p) { MessageConfigParameters = Arr.Add(MessageConfigParameters, p); }
    }

    public class DSSignalContainer
    {
        [XmlElement("Signal")] public DSSignal[] m_arrSig;
        public DSSignal this[string name] { get { return Arr.Find(m_arrSig, s => s.m_sSigName == name); } }
        public void AddSignal(DSSignal s) { m_arrSig = Arr.Add(m_arrSig, s); }
    }

    public class DSSignal
    {
        [XmlAttribute] public string m_sSigName;
        [XmlAttribute] public int m_iStartBit;
        [XmlElement("Param")] public DSSignalConfigParameter[] SignalConfigParameters;
        public DSSignalVNPContainer m_VNPContainer;
        public DSMessageConfigParameter this[string name] { get { return Arr.Find(SignalConfigParameters, p => p.m_sParamName == name); } }
    }

    public class DSSignalVNPContainer { public DSSignalValueNamePair[] VNPList; }
    public class DSSignalValueNamePair { [XmlAttribute] public string m_sAttName; [XmlAttribute] public string m_sAttVal; }

    public class DSECUContainer { public DSECUData[] ECUList; }
    public class DSECUData { [XmlAttribute] public string m_sECUName; public DSMessageConfigParameter m_ECUVar; }

    public class DSGeneralDataContainer
    {
        public DSMessageConfigParameter[] GeneralVars;
        public void AddGeneralVars(DSMessageConfigParameter p) { GeneralVars = Arr.Add(GeneralVars, p); }
    }

    public class DSDefContainer
    {
        public DSDefData[] DefDataList;
        public DSDefData this[string name] { get { return Arr.Find(DefDataList, d => d.m_DefName == name); } }
        public void AddDefDataList(DSDefData d) { DefDataList = Arr.Add(DefDataList, d); }
    }

    public class DSDefData
    {
        public string m_DefName, m_attType;
        public DSDefVarData[] DefVarList;
        public void AddDefVarList(DSDefVarData v) { DefVarList = Arr.Add(DefVarList, v); }
    }

    public class DSDefVarData { public string m_DefVarName, m_DefVarType, m_DefVarValue; }

    // ---- Gateway blocks.
    public class DSCANMMGatewayBlockSettings
    {
        [XmlAttribute] public string m_sName;
        [XmlAttribute] public string m_sVersion;
        public DSGatewayTRCInfo m_GatewayTRCInfo;
        public DsGateWayCANMMController[] CANMMController;
        public DsGateWayCANMMMainBlock[] CANMMMainBlock;
        public DsGateWayFilter[] Filter;
        public DsECUList[] ECUList;
        public bool IsMainBlockType() { return CANMMMainBlock != null && CANMMMainBlock.Length > 0; }
        public List<DsECUList> GetEcuList(int direction) { return (ECUList ?? new DsECUList[0]).Where(e => e.m_iDirection == direction).ToList(); }
    }

    public class DSGatewayTRCInfo { public string m_sTRCPrefixGlobal; }
    public class DsGateWayCANMMController { public string m_snameref, m_sgwbus; }
    public class DsGateWayCANMMMainBlock { public string m_snameref, m_sgwbus; }

    public class DsGateWayFilter
    {
        public string m_sType, m_sDirection, m_PDUFormat;
        public DsGateWayMessage m_Message;
        [XmlElement("Var")] public DsGateWayFilterVar[] Variables;
        public DsGateWayFilterVar this[string name] { get { return Arr.Find(Variables, v => v.m_sName == name); } }
    }

    public class DsGateWayFilterVar { [XmlAttribute] public string m_sName; [XmlAttribute] public string m_sTRC; }

    public class DsGateWayMessage { public string m_sName, m_sTxECU; }
    public class DsECUList { [XmlAttribute] public int m_iDirection; public DsECU[] ECU; }
    public class DsECU { public string m_sName, m_sAddress; }

    // ---- Settings the configuration document keeps besides the RTI documents.
    public class DSActiveDBSettings { public string m_sControllerName, m_sDBCName, m_sMainBlockName, m_sCANUniqueID; public bool m_bIsUDDB; }

    public class DSOpenViewSettings { public string m_sMessageID, m_sMessageName, m_sViewType; }

    public class DSVFSettings
    {
        public string m_sControllerName, m_sAllMsgs, m_sAllTXMsgs, m_sAllRXMsgs, m_sAllConfigMsgs, m_sAllDynMsgs;
    }

    public class DSBusMonitorFilterSetting
    {
        public string m_ControllerID, m_FilterID, m_FilterName, m_FilterActive, m_MonitorWindowOpen;
        public DsFilterLogSetting m_FilterLogData = new DsFilterLogSetting();
        public DsFilterItemData[] FilterItemData;
    }

    public class DsFilterLogSetting
    {
        public string m_sFilterActiveLogging, m_sFilterContinuousLogging, m_sFilterLogDuration, m_sFilterLogFileName, m_sFilterLogMode;
    }

    public class DsFilterItemData
    {
        public string m_sFilterDirection, m_sFilterItemName, m_sFilterMode, m_sFilterType, m_sFilterIdentifierRangeFrom,
            m_sFilterIdentifierRangeTo, m_sFilterItemPriority, m_sCANUniqueUD, m_sControllerName;
    }

    public class DSCANReplaySettings
    {
        public string ControllerID, FilterID;
        public DSCANReplayGeneralSettings m_GeneralSettings = new DSCANReplayGeneralSettings();
    }

    public class DSCANReplayGeneralSettings { public string Activate, Interval, LogFilePath, Passes, StopType; }

    // ---- CAN monitoring variables of a controller.
    public enum EParameters { ECMDTRACE, ECMDTRACEBUSLOAD, ECMDERROR, ECMDERRORFRAMES }

    public class CANMonitoring
    {
        [XmlAttribute] public string m_sControllerName;
        public string m_sHostService;
        public CANMonitorGeneric m_oCanMonnitorGeneric = new CANMonitorGeneric();
    }

    public class CANMonitorGeneric { public CANMonitorVarData[] MonitorVarData; }
    public class CANMonitorVarData { public string m_sMonitorVarName, m_sMonitorVarTN; }
}
