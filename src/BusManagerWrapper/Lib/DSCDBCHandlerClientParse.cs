/*
 * Receives the callbacks of a DBC parser and turns them into an XML database document. The
 * constructor creates the parser and exporter objects and registers itself as the parser's event
 * client. It then creates the document through DsCDBCHandlerClientXML and, when that succeeds,
 * lays down the dSPACE/Databases/CAN skeleton whose GeneralData and ECUs nodes the callbacks write
 * into. Parse creates the signal and message helpers and the attribute lists that the callbacks
 * depend on, runs the parser, and afterwards fills per-message values such as signal counts, modes
 * and receivers. Errors returned by the parser are shown through the owning form, and progress
 * goes to the BackgroundWorker given to Parse.
 */
using System;
using System.Xml;
using System.Collections;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using BusManagerWrapper.Lib;
using DBCHandlerServerAssembly; 

namespace BusManagerWrapper.Lib
{
	#region Class : DsCDBCHandlerClientParse

	/// <summary>
	/// Implements IParseEvents so that the parser object created in IntializeInterfaces can call
	/// back into this instance through the On_..._Found methods.
	/// </summary>
	public class DsCDBCHandlerClientParse : DBCHandlerServerAssembly.IParseEvents
	{
		#region Variable declaration

        /// <summary>
        /// Path of the DBC file; it is passed to the parser both for the row count in the
        /// constructor and for the parse run itself.
        /// </summary>
        private string m_strDBC_File;
        /// <summary>
        /// Document returned by CreateFile; when it is null the base structure is not built and the
        /// node fields below stay null.
        /// </summary>
        private XmlDocument m_xmlDocument;
        /// <summary>
        /// ECUs node under which On_BU_Found adds one ECU element per node name.
        /// </summary>
        private XmlNode m_xmlNodeEcus;
        private XmlNode m_xmlNodeMsgs;
        private XmlNode m_xmlNodeSgns;
        /// <summary>
        /// GeneralData node under which On_BA_Found writes non-zero general attribute values.
        /// </summary>
        private XmlNode m_xmlNodeGenData;
        /// <summary>
        /// Message IDs handed to the post-parse mode, mode-signal and receiver steps; each Parse
        /// call replaces it with a new empty list.
        /// </summary>
        private ArrayList m_arrLstMessageIds;
        /// <summary>
        /// Enum names of the GenMsgSendType definition in the order they arrive, so that an integer
        /// attribute value can be turned back into its name.
        /// </summary>
        private ArrayList m_arrLstGenMsgSendType;
        private IParse m_interfaceParse;
        private IExport m_interfaceExport;
        private DsCDBCHandlerClientXML m_dSCDBC_HandlerXML;
        private DsCDBCHandlerSgn m_dSCDBC_HandlerSgn;
        private DsCDBCHandlerClientMsg m_dSCDBC_HandlerMsg;
        /// <summary>
        /// Set by Parse and used by On_PERCENTAGE_Found to report progress; it stays null until
        /// Parse is called.
        /// </summary>
        private BackgroundWorker worker = null;
        /// <summary>
        /// Form used to display parse errors and warnings.
        /// </summary>
        private frmAddDataBase m_oForm;
        #endregion Variable declaration
      

        #region Constructor

        /// <summary>
        /// The parser must exist before RegisterComClient can register with it, and both
        /// CalculateNumRows and the base structure run only when CreateFile returned a document.
        /// </summary>
        public DsCDBCHandlerClientParse(string strDBC_File,frmAddDataBase frm)
		{
            m_strDBC_File = strDBC_File;
            m_oForm = frm;
            IntializeInterfaces();
            // Registration makes this object the receiver of the parser's On_..._Found calls.
            RegisterComClient();

            m_dSCDBC_HandlerXML = new DsCDBCHandlerClientXML(m_strDBC_File);
            m_xmlDocument = m_dSCDBC_HandlerXML.CreateFile();
    
            string iDontCare;
            iDontCare = m_dSCDBC_HandlerXML.FileName; 
            if (m_xmlDocument != null)
            {
                CalculateNumRows();
                GenerateXmlBaseStructure();   
            }  
        }

        #endregion Constructor


        #region IntializeInterfaces

        /// <summary>
        /// Creates the parser and exporter implementations from DBCHandlerServerAssembly and keeps
        /// them behind their interfaces.
        /// </summary>
        private void IntializeInterfaces()
        {
            IParse ifParse = new DsCDBCHandlerServerParserClass();
            m_interfaceParse = ifParse;
            IExport ifExport = new DsCDBCHandlerServerExporterClass();
            m_interfaceExport = ifExport;
        }

        #endregion IntializeInterfaces


        #region RegisterComClient

        /// <summary>
        /// Any exception from RegisterClient is written to the console and swallowed, so
        /// construction continues whether or not registration succeeded.
        /// </summary>
        private void RegisterComClient()
        {
            if (m_interfaceParse != null)
            {
                try
                {
                    m_interfaceParse.RegisterClient(this);
                }
                catch (System.Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }

        #endregion RegisterComClient


        #region CalculateNumRows

        /// <summary>
        /// Asks the parser for the row count of the DBC file; the code written into hrReturnCode is
        /// not read here, and exceptions are only written to the console.
        /// </summary>
        private void CalculateNumRows()
        {
            if (m_interfaceParse != null && m_strDBC_File != null)
            {
                try
                {
                    int hrReturnCode = 0;
                    m_interfaceParse.NumRows(m_strDBC_File, ref hrReturnCode);
                }
                catch (System.Exception e)
                {
                    Console.WriteLine(e.Message);
                }
                
            }
        }

        #endregion CalculateNumRows


        #region Parse

        /// <summary>
        /// Runs one parse of the DBC file. The lists and the signal and message helpers must be
        /// created before m_interfaceParse.Parse, because the callbacks write through them; a
        /// second call replaces them with fresh instances over the same document.
        /// </summary>
        public void Parse(BackgroundWorker worker)
        {
            this.worker = worker;
            if (m_interfaceParse != null)
            {

                try
                {
                    string startTime = DateTime.Now.ToString("HH:mm:ss");

                    m_arrLstMessageIds = new ArrayList();
                    m_arrLstGenMsgSendType = new ArrayList();
                    // The message helper receives the signal helper, so mode and receiver data
                    // collected for signals can later be read per message.
                    m_dSCDBC_HandlerSgn = new DsCDBCHandlerSgn(m_xmlDocument, m_dSCDBC_HandlerXML);
                    m_dSCDBC_HandlerMsg = new DsCDBCHandlerClientMsg(m_xmlDocument, m_dSCDBC_HandlerXML, m_dSCDBC_HandlerSgn);

                    int hrReturnCode = 0;
                    m_interfaceParse.Parse(m_strDBC_File, ref hrReturnCode);

                    // Signal counts are read from the finished document and written back into each
                    // message's NumSig entry; both passes walk the Msg elements in the same order.
                    int[] arrNumberOfSignals = m_dSCDBC_HandlerMsg.GetNumberOfSignals();
                    m_dSCDBC_HandlerMsg.SetNumberOfSignals(arrNumberOfSignals);

                    // These three steps only touch the messages whose IDs are in
                    // m_arrLstMessageIds.
                    m_dSCDBC_HandlerMsg.SetModes(m_arrLstMessageIds);
                    m_dSCDBC_HandlerMsg.SetModeSignal(m_arrLstMessageIds);
                    m_dSCDBC_HandlerMsg.SetMsgRecus(m_arrLstMessageIds);

                    // A non-zero return code is reported; if the database holds no message
                    // containers, code 1 is shown instead of the returned one.
                    if (hrReturnCode != 0)
                    {
                        if (ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList.MessageContainerCount == 0)
                        {
                            ShowParseError(1);
                        }
                        else
                        {
                            ShowParseError(hrReturnCode);
                        }
                    }
                    string endTime = DateTime.Now.ToString("HH:mm:ss");
                }
                catch (Exception exc)
                {
                    throw exc;
                }
            }
        }

        #endregion Parse


        #region ShowParseError

        /// <summary>
        /// Casts the code to DsEParseErrorCodes and shows a matching message through the form.
        /// Warning and break use an exclamation icon and pass false as the last argument; the other
        /// cases use an error icon and pass true. A code N with no matching member gives "Unknown
        /// error! ErrorCode: N".
        /// </summary>
        public void ShowParseError(int iErrorCode)
        {
            string strError = string.Empty;
            switch ((DBCHandlerServerAssembly.DsEParseErrorCodes)iErrorCode)
            {
                case DsEParseErrorCodes.DSPCPARSE_ERROR_CRITICAL:
                    {
                        strError = "Critical Error or warning while parsing!\nMay be DBC-File is not parsed correctly!";
                         m_oForm.ShowStatusMessage(strError,"Info: Error!!!", MessageBoxButtons.OK, MessageBoxIcon.Error, true);
                        break;
                    }
                case DsEParseErrorCodes.DSPCPARSE_ERROR_MEMORY:
                    {
                        strError = "Memory could not be allocated!";
                        m_oForm.ShowStatusMessage(strError,"Info: Memory Error!!!", MessageBoxButtons.OK, MessageBoxIcon.Error, true);
                        break;
                    }
                case DsEParseErrorCodes.DSPCPARSE_ERROR_FILE:
                    {
                        strError = "File could not be accessed!";
                        m_oForm.ShowStatusMessage(strError,"Info: File Error!!!", MessageBoxButtons.OK, MessageBoxIcon.Error, true);
                        break;
                    }
                case DsEParseErrorCodes.DSPCPARSE_ERROR_WARNING:
                    {
                        strError = "Unknown-Keyword Error or \nmaybe no CR-LF at end of file\nor incomplete val statement" +
                            "\n\nSee logfile for further infos.\n\nParsing went OK! (with warnings)";
                        m_oForm.ShowStatusMessage(strError,"Info: Warning!!!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, false);
                        break;
                    }
                case DsEParseErrorCodes.DSPCPARSE_ERROR_BREAK:
                    {
                        strError = "Break by User!";
                        m_oForm.ShowStatusMessage(strError,"Info: Break by User!!!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, false);
                        break;
                    }
                default:
                    {
                        strError = "Unknown error! ErrorCode: " + iErrorCode;
                        m_oForm.ShowStatusMessage(strError,"Info: Unknown error!!!", MessageBoxButtons.OK, MessageBoxIcon.Error, true);
                        break;
                    }
            }
        }
        #endregion ShowParseError
      

        #region GenerateXmlBaseStructure

        /// <summary>
        /// Builds dSPACE/Databases/CAN with a database entry, then the GeneralData, ECUs and Msgs
        /// child nodes, keeping those three for the callbacks; it does nothing without a document
        /// or file path.
        /// </summary>
        public void GenerateXmlBaseStructure()
        {
            if ( m_xmlDocument != null && m_strDBC_File != null )
            {
                XmlNode xmlNodeDSpace = m_dSCDBC_HandlerXML.WriteChildNode(m_xmlDocument,"dSPACE");
                XmlNode xmlNodeDatabases = m_dSCDBC_HandlerXML.WriteChildNode(xmlNodeDSpace,"Databases");
                XmlNode xmlNodeCan = m_dSCDBC_HandlerXML.WriteChildNode(xmlNodeDatabases,"CAN");
                m_dSCDBC_HandlerXML.WriteDatabaseElement(xmlNodeCan,1,"standard");
                m_xmlNodeGenData = m_dSCDBC_HandlerXML.WriteChildNode(xmlNodeCan,"GeneralData");
                m_xmlNodeEcus = m_dSCDBC_HandlerXML.WriteChildNode(xmlNodeCan,"ECUs");
                m_xmlNodeMsgs = m_dSCDBC_HandlerXML.WriteChildNode(xmlNodeCan,"Msgs");
                m_dSCDBC_HandlerXML.WriteDatabase(1,"standard");
            }
        }

        #endregion GenerateXmlBaseStructure


        #region INTERFACE METHODS

        /// <summary>
        /// A default-value definition is applied to every message currently in the document through
        /// SetAttributes; this needs the message helper, which exists only after Parse has created
        /// it.
        /// </summary>
        public void On_BA_DEF_DEF_Found(int lDBC_VarType,string bstrAttrName,string bstrDefaultValString,int iDefaultValInt,double dDefaultValDouble)
        {
            m_dSCDBC_HandlerMsg.SetAttributes(bstrAttrName,bstrDefaultValString,iDefaultValInt,dDefaultValDouble,lDBC_VarType);
        }

        /// <summary>
        /// Collects the GenMsgSendType enum names for later index lookups, and writes a definition
        /// entry for the seven GenMsg/GenSig attributes listed below; other attribute definitions
        /// are not written.
        /// </summary>
        public void On_BA_DEF_Found(int lDBC_Type,string bstrAttrName,string bstrAttrType,string[] arrEnumList,int iNumberOfEnums,double dAttrMin,double dAttrMax)
        {
            if ( bstrAttrName.CompareTo("GenMsgSendType") == 0 )
            {
                for ( int i = 0; i < arrEnumList.Length; i++ )
                {
                    m_arrLstGenMsgSendType.Add(arrEnumList[i]);
                }
            }

            if ( bstrAttrName.CompareTo("GenMsgDelayTime") == 0 || bstrAttrName.CompareTo("GenMsgCycleTime") == 0 ||
                 bstrAttrName.CompareTo("GenMsgBaseTime") == 0 || bstrAttrName.CompareTo("GenMsgUpdateTime") == 0 || 
                 bstrAttrName.CompareTo("GenMsgSendType") == 0 || bstrAttrName.CompareTo("GenMsgStartValue") == 0 ||
                 bstrAttrName.CompareTo("GenSigStartValue") == 0 )
            {
                // The definition type is written as the name of the DsEParseTypes member that the
                // integer maps to.
                m_dSCDBC_HandlerXML.WriteDefDataElement(bstrAttrName,((DBCHandlerServerAssembly.DsEParseTypes)lDBC_Type).ToString(),0);
                m_dSCDBC_HandlerXML.WriteDefVarElements(bstrAttrName,"DataType","str",bstrAttrType);

                // Min and Max are left empty for ENUM and STRING attributes and otherwise written
                // with the invariant culture, so a point is the decimal separator.
                if ( bstrAttrType.CompareTo("ENUM") == 0 || bstrAttrType.CompareTo("STRING") == 0 )
                {
                    m_dSCDBC_HandlerXML.WriteDefVarElements(bstrAttrName,"Min","num","");
                    m_dSCDBC_HandlerXML.WriteDefVarElements(bstrAttrName,"Max","num","");
                }
                else
                {
                    m_dSCDBC_HandlerXML.WriteDefVarElements(bstrAttrName,"Min","num",Convert.ToString(dAttrMin, System.Globalization.CultureInfo.InvariantCulture));
                    m_dSCDBC_HandlerXML.WriteDefVarElements(bstrAttrName,"Max","num",Convert.ToString(dAttrMax, System.Globalization.CultureInfo.InvariantCulture));
                }

                // Joins the enum names with commas and drops the trailing one, e.g. {"A","B"}
                // gives "A,B"; an empty enum array gives an empty value.
                string strVal = string.Empty;
                for ( int i = 0; i < arrEnumList.Length; i++ )
                {
                    strVal += arrEnumList[i] + ",";
                }
                if ( strVal != string.Empty )
                    strVal = strVal.Substring(0,strVal.Length-1);
                m_dSCDBC_HandlerXML.WriteDefVarElements(bstrAttrName,"Values","list",strVal);
            }
        }

        /// <summary>
        /// Dispatches on lDBC_Type: 2 sets a message attribute, 0 writes a general value and 3
        /// stores a GenSigStartValue initial value for a signal; other types are ignored.
        /// </summary>
        public void On_BA_Found(int lDBC_Type,int lDBC_VarType,string bstrAttrName,string bstrNodeName,int lMessageID,int lMessageType,
                                                        string bstrSignalName,string bstrEnvVarName,string bstrDefaultValString,int iDefaultValInt,double dDefaultValDouble)
        {
            if ( lDBC_Type == 2 )
            {
                if ( bstrAttrName.CompareTo("GenMsgSendType") == 0 )
                {
                    // When the string value is empty, iDefaultValInt is used as an index into the
                    // names collected by On_BA_DEF_Found, so that definition must have arrived
                    // first and the index must lie within the list.
                    if ( bstrDefaultValString.Length == 0 )
                    {
                        for ( int i = 0; i < m_arrLstGenMsgSendType.Count; i++ )
                        {
                            m_dSCDBC_HandlerMsg.SetMsgAttributes(bstrAttrName,m_arrLstGenMsgSendType[iDefaultValInt].ToString(),
                                                                iDefaultValInt,dDefaultValDouble,lMessageID.ToString(),lDBC_VarType);
                        }
                    }    
                    else
                    {
                        m_dSCDBC_HandlerMsg.SetMsgAttributes(bstrAttrName,bstrDefaultValString,iDefaultValInt,dDefaultValDouble,
                                                            lMessageID.ToString(),lDBC_VarType);
                    }	
                }
                else
                {
                    m_dSCDBC_HandlerMsg.SetMsgAttributes(bstrAttrName,bstrDefaultValString,iDefaultValInt,dDefaultValDouble,
                                                                lMessageID.ToString(),lDBC_VarType);
                }
            }
            // General values are written only when non-zero, for integer (var type 0) and double
            // (var type 1) values; other var types write nothing.
            if ( lDBC_Type == 0 )
            {
                if ( lDBC_VarType == 0 )
                {
                    if ( iDefaultValInt != 0 )
                    {
                        m_dSCDBC_HandlerXML.WriteChildElement(m_xmlNodeGenData,"GenVar",bstrAttrName,"num",iDefaultValInt.ToString());
                        m_dSCDBC_HandlerXML.WriteGeneralDataElement(bstrAttrName,"num",iDefaultValInt.ToString());
                    }
                }
                else if ( lDBC_VarType == 1 )
                {
                    if ( dDefaultValDouble != 0 )
                    {
                        // The value is converted with the invariant culture, like the signal
                        // values, so the decimal separator does not depend on the system settings.
                        m_dSCDBC_HandlerXML.WriteChildElement(m_xmlNodeGenData,"GenVar",bstrAttrName,"num",Convert.ToString(dDefaultValDouble, System.Globalization.CultureInfo.InvariantCulture));
                        m_dSCDBC_HandlerXML.WriteGeneralDataElement(bstrAttrName,"num",Convert.ToString(dDefaultValDouble, System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
            if ( lDBC_Type == 3 )
            {
                if ( bstrAttrName.CompareTo("GenSigStartValue") == 0 )
                {
                    string strIniVal = string.Empty;
                    // The initial value is formatted by var type; any other var type leaves it
                    // empty, and it is still stored and written.
                    if ( lDBC_VarType == 0 )
                    {
                        strIniVal = iDefaultValInt.ToString();
                    }
                    else if ( lDBC_VarType == 1 )
                    {
                        strIniVal = Convert.ToString(dDefaultValDouble, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    // The value goes both to the signal helper and directly into the XML.
                    m_dSCDBC_HandlerSgn.SetIniVal(lMessageID.ToString(), bstrSignalName,strIniVal);
                    m_dSCDBC_HandlerXML.WriteInitValue(lMessageID, bstrSignalName, strIniVal);

                }
            }

        }

        /// <summary>
        /// Only message types 0 and 1 produce a type string; any other type passes an empty one to
        /// WriteMessage together with the raw number.
        /// </summary>
        public void On_BO_Found(int lMessageID,int lMessageType,string bstrMessageName,int iByteCount,string bstrNodeName)
        {
            string strMsgType = string.Empty;
            if ( lMessageType == 0 )
            {
                strMsgType = "0";
            }
            else if ( lMessageType == 1 )
            {
                strMsgType = "1";
            }

            m_dSCDBC_HandlerXML.WriteMessage(lMessageID,lMessageType,strMsgType,bstrMessageName,iByteCount,bstrNodeName);
        }

        public void On_BS_Found(string bstrString)
        {
        }

        /// <summary>
        /// Adds one ECU element per node name with an Adr of "0x0"; the loop runs over the array
        /// length rather than iNumberOfNodes, and WriteECUVarList receives the full name list on
        /// each iteration.
        /// </summary>
        public void On_BU_Found(string[] arrNodeNames,int iNumberOfNodes)
        {
            for ( int i = 0; i < arrNodeNames.Length; i++ )
            {
                XmlNode xmlECUs = m_dSCDBC_HandlerXML.WriteChildElement(m_xmlNodeEcus,"ECU",arrNodeNames[i]);
                m_dSCDBC_HandlerXML.WriteChildElement(xmlECUs,"ECUVar","Adr","str","0x0");
                m_dSCDBC_HandlerXML.WriteECUVarList(arrNodeNames,iNumberOfNodes);
            }

        }

        public void On_CAT_DEF_Found(uint uiCatID,string bstrCatName,int iSecLevel)
        {
        }

        public void On_CAT_Found(int lDBC_Type,string bstrNodeName,int lMessageID,int lMessageType,string bstrEnvVarName,uint uiCatID)
        {
        }

        /// <summary>
        /// Type 3 comments belong to a signal identified by message ID and signal name, type 2 to a
        /// message; both are stored in the helper and written to the XML, and other types are
        /// ignored.
        /// </summary>
        public void On_CM_Found(int lDBC_Type,string bstrNodeName, int lMessageID,int lMessageType, string bstrSignalName, string bstrEnvVarName, string bstrString )
        {
            if ( lDBC_Type == 3 )
            {
                m_dSCDBC_HandlerSgn.SetCommentary(lMessageID.ToString(),bstrSignalName,bstrString);
                m_dSCDBC_HandlerXML.WriteCommentryElement(lMessageID,bstrSignalName,bstrString);
            }
            if ( lDBC_Type == 2 )
            {
                m_dSCDBC_HandlerMsg.SetCommentary(lMessageID.ToString(),bstrString);
                m_dSCDBC_HandlerXML.WriteCommentryElement(lMessageID,bstrString);
            }
        }

        public void On_ENVVAR_DATA_Found(string bstrEnvVarName, uint uiEnvVarID)
        {
        }

        public void On_ERROR_Found(int iCode, string bstrString, int iLine, int lKeyword)
        {
        }

        public void On_EV_Found(string bstrEnvVarName, int iDigit, double dMin, double dMax, string bstrUnit, double dStart, uint uiEnvVarID,
                                            string bstrDummyNode, string[] arrNodeNameList, int iNumberOfNodeNames)
        {
        }

        public void On_FILTER_Found(uint iFilterID, int[] arrCatIDs,int iNumberOfCatIDs, string[] arrNodeNameList, int iNumberOfNodeNames)
        {
        }

        public void On_NS_Found(string bstrString)
        {
        }

        /// <summary>
        /// Forwards the parser's percentage to the worker given to Parse;
        /// BackgroundWorker.ReportProgress throws if the worker does not report progress.
        /// </summary>
        public void On_PERCENTAGE_Found(uint uiPercentage, int iLine)
        {
            worker.ReportProgress ( (int)uiPercentage );
        }

        /// <summary>
        /// Writes one signal's elements in a fixed order. Only IntializeSignal takes the signal
        /// name and start bit; the WriteSignalElement calls after it carry no name, and
        /// IntializeSignal runs before all of them.
        /// </summary>
        public void On_SG_Found(string bstrSignalName,int iSignalType, int iModeID, uint uiBitStart, int iBitCount, int iType,
									int iSign, double dFactor, double dOffset, double dMin, double dMax, string bstrUnit,
									string[] arrReceiverNames, int iNumberOfReceivers)
        {
            m_dSCDBC_HandlerXML.IntializeSignal(bstrSignalName,uiBitStart.ToString());
            m_dSCDBC_HandlerXML.WriteSignalElement("Len","num",iBitCount.ToString());
            m_dSCDBC_HandlerXML.WriteSignalElement("Fac","num",Convert.ToString(dFactor, System.Globalization.CultureInfo.InvariantCulture));
            m_dSCDBC_HandlerXML.WriteSignalElement("Offs","num",Convert.ToString(dOffset, System.Globalization.CultureInfo.InvariantCulture));
            // Com and IniVal start as empty and "0" here; On_CM_Found and the GenSigStartValue
            // branch of On_BA_Found supply comments and start values through separate calls.
            m_dSCDBC_HandlerXML.WriteSignalElement("Com","str","");
            m_dSCDBC_HandlerXML.WriteSignalElement("Unit","str",bstrUnit);
            m_dSCDBC_HandlerXML.WriteSignalElement("Min","num",Convert.ToString(dMin, System.Globalization.CultureInfo.InvariantCulture));
            m_dSCDBC_HandlerXML.WriteSignalElement("Max","num",Convert.ToString(dMax, System.Globalization.CultureInfo.InvariantCulture));
            string strRecus = m_dSCDBC_HandlerSgn.GetRecus(arrReceiverNames);
            m_dSCDBC_HandlerXML.WriteSignalElement("RECUs","list",strRecus);
            m_dSCDBC_HandlerXML.WriteSignalElement("Type","num",iSignalType.ToString());
            // A sign of -1 marks the signal as DataType 1, anything else as 0; this flag also
            // feeds the range and data type calculations below.
            int iDatatype = ( iSign == -1 ) ? 1 : 0;
            m_dSCDBC_HandlerXML.WriteSignalElement("DataType","num",iDatatype.ToString());
            m_dSCDBC_HandlerXML.WriteSignalElement("ModeVal","num",iModeID.ToString());
            m_dSCDBC_HandlerXML.WriteSignalElement("IniVal","num","0");
            m_dSCDBC_HandlerXML.WriteSignalElement("MultiMsgNum","num",1.ToString());// for later changes
            // The absolute range comes from offset, factor, data type flag and bit length; both
            // limits then feed GetDataType and GetErrorValue.
            double dAbsMax = m_dSCDBC_HandlerSgn.GetAbsMax(dOffset,dFactor,iDatatype,iBitCount);
            m_dSCDBC_HandlerXML.WriteSignalElement("absMax","num",Convert.ToString(dAbsMax, System.Globalization.CultureInfo.InvariantCulture));
            double dAbsMin = m_dSCDBC_HandlerSgn.GetAbsMin(dOffset,dFactor,iDatatype,iBitCount);
            m_dSCDBC_HandlerXML.WriteSignalElement("absMin","num",Convert.ToString(dAbsMin, System.Globalization.CultureInfo.InvariantCulture));
            m_dSCDBC_HandlerXML.WriteSignalElement("SgnStartBit","num",uiBitStart.ToString());
            int iByteLayout = ( iType == 0 ) ? 2 : 0; // Intel - 0, Motorola - 2 
            m_dSCDBC_HandlerXML.WriteSignalElement("ByteLayout","num",iByteLayout.ToString());
            string strDataType = m_dSCDBC_HandlerSgn.GetDataType(dAbsMax,dAbsMin,iDatatype,iBitCount,dFactor,dOffset);
            m_dSCDBC_HandlerXML.WriteSignalElement("SgnDataType","str",strDataType);
            double dErrVal = m_dSCDBC_HandlerSgn.GetErrorValue(dAbsMax,dMax);
            // A zero error value is written as an empty element rather than "0".
            if ( dErrVal != 0 )
            {
                m_dSCDBC_HandlerXML.WriteSignalElement("SgnErrorValue","num",Convert.ToString(dErrVal, System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                m_dSCDBC_HandlerXML.WriteSignalElement("SgnErrorValue","num","");
            }
        }

        public void On_SIG_GROUP_Found(int lMessageID, int lMessageType, string bstrSignalGroupName, uint uiSignalGroupID, string[] arrSignalNames, int iNumberOfSignalNames)
        {
        }

        public void On_SIG_VALTYPE_Found(int lMessageID, int lMessageTye, int iIEEEFloatFlag, string bstrSignalName)
        {
        }

        public void On_VAL_TABLE_Found(string bstrName, ref int ipValueList, string[] arrNameList, int iNumberOfValuesAndNames)
        {
        }

        public void On_VERSION_Found(string bstrString)
        {
        }

        public void On_VAL_TABLE_Found(string bstrName,int[] arrValueList,string[] arrNameList,int iNumberOfValuesAndNames)
        {
        }

        public void On_VAL_Found(int lDBC_Type,int lMessageID,int lMessageType, string bstrSignalName,
                                    string bstrEnvVarName,int[] arrValueList, string[] arrNameList,int iNumberOfValuesAndNames)
        {
            // Value tables are passed straight to the XML handler without any change.
            m_dSCDBC_HandlerXML.WriteValueNamePair(lDBC_Type,lMessageID,lMessageType,bstrSignalName,
                                                    bstrEnvVarName,arrValueList,arrNameList,iNumberOfValuesAndNames);
        }


        #endregion INTERFACE METHODS

	}

	#endregion Class : DsCDBCHandlerClientParse

}
