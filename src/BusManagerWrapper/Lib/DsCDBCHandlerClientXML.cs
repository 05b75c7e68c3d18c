/*
 * Turns a parsed CAN database (.dbc) into two outputs: an XML file next to the source, built node
 * by node through the Write*Element helpers, and a set of database, message and signal objects
 * registered with the shared configuration manager. CreateFile must run before the XML helpers,
 * which return null while no document exists. The manager path depends on call order:
 * WriteDatabase builds and stores the database key; WriteMessage records the current message;
 * IntializeSignal starts a signal; exactly nineteen WriteSignalElement calls then complete it.
 * Value tables, comments, attributes, ECU lists and definitions are then attached by looking up
 * that same key.
 */
using System;
using System.IO;
using System.Xml;
using dSPACE.CANMMGUI.DSElements;


namespace BusManagerWrapper.Lib
{
	public class DsCDBCHandlerClientXML
	{
		/// <summary>
		/// Path of the source .dbc file given to the constructor; every derived name and the date
		/// stamp come from it.
		/// </summary>
		private string m_strDBC_File;
		/// <summary>
		/// Path the XML is saved to: the .dbc path with its last four characters replaced by
		/// ".xml". It stays null until CreateFile accepts the input.
		/// </summary>
		private string m_strXmlFile;
		/// <summary>
		/// Document that every XML write helper creates nodes in; null until CreateFile succeeds,
		/// so those helpers return null before then.
		/// </summary>
		private XmlDocument m_xmlDocument;		
		/// <summary>
		/// Signal under construction that is added to the current message's signal list once its
		/// nineteenth parameter arrives.
		/// </summary>
		private DSSignal m_oDsNewSignal;
		/// <summary>
		/// Parallel copy of the same signal, filled with the same parameters and registered
		/// separately as a reference signal, so the two never share one parameter array.
		/// </summary>
		private DSSignal m_odbcDefaultSignal;
        /// <summary>
        /// Composite key of the database inside the configuration manager, set by WriteDatabase;
        /// while it is empty, WriteMessage skips registering messages.
        /// </summary>
        private string m_sDBName = String.Empty;		
		private string m_sCurrentMSGID = String.Empty;
        /// <summary>
        /// Name of the message most recently passed to WriteMessage; signal completion uses it to
        /// find the owning message and to build the reference-signal key.
        /// </summary>
        private string m_sCurrentMSGName = String.Empty;
		/// <summary>
		/// Count of parameters stored so far for the current signal; it is reset by IntializeSignal
		/// and triggers registration when it reaches 19.
		/// </summary>
		private int	   m_iCurretSigConfigIndex;
		private int    m_iCurretDBCSigConfigIndex;
		private DSSignalConfigParameter[] arrCurrentSigConfig;
		private DSSignalConfigParameter[] arrCurrentDBCSigConfig;

		public DsCDBCHandlerClientXML(string strDBC_File)
		{
			this.m_strDBC_File = strDBC_File;
		}

		public XmlDocument CreateFile()
		{
			// A name must end in ".dbc" (EndsWith here is case-sensitive, so ".DBC" is rejected)
			// and be longer than the four-character extension, so a bare ".dbc" yields null.
			if(m_strDBC_File != null && m_strDBC_File.EndsWith(".dbc") && m_strDBC_File.Length > 4)
			{
				// For example "bus.dbc" becomes "bus.xml" in the same folder.
				m_strXmlFile = GeneratePath(m_strDBC_File);

				m_xmlDocument = GenerateDocument();

				return(m_xmlDocument);
			}

			return(null);

		}

		/// <summary>
		/// Appends an empty element with the given name under the parent and returns it, so calls
		/// can be chained down the tree.
		/// </summary>
		public XmlNode WriteChildNode(XmlNode xmlNodeParent, string strName)
		{
			if(m_xmlDocument != null && xmlNodeParent != null && strName != null)
			{
				XmlNode xmlNode = m_xmlDocument.CreateElement(strName);

				xmlNodeParent.AppendChild(xmlNode);

				return(xmlNode);
			}

			return(null);
		}
		/// <summary>
		/// Appends an element with a single "attName" attribute; the two longer overloads call this
		/// one first, so "attName" is always the first attribute.
		/// </summary>
		public XmlElement WriteChildElement(XmlNode xmlNodeParent, string strName, string strAttName)
		{
			if(m_xmlDocument != null && xmlNodeParent != null && strName != null)
			{
				XmlElement xmlNode = m_xmlDocument.CreateElement(strName);

				xmlNodeParent.AppendChild(xmlNode);

				XmlAttribute xmlAttribute = m_xmlDocument.CreateAttribute("attName");
				xmlAttribute.Value = strAttName;

				xmlNode.SetAttributeNode(xmlAttribute);

				return(xmlNode);
			}

			return(null);
		}

		// also includes attribute value
		public XmlElement WriteChildElement(XmlNode xmlNodeParent, string strName, string strAttName, string strAttVal)
		{
			if(m_xmlDocument != null && xmlNodeParent != null && strName != null)
			{
				XmlElement xmlNode = WriteChildElement(xmlNodeParent, strName, strAttName);

				XmlAttribute xmlAttribute = m_xmlDocument.CreateAttribute("attVal");
				xmlAttribute.Value = strAttVal;

				xmlNode.SetAttributeNode(xmlAttribute);

				return(xmlNode);
			}

			return(null);
		}

		// also includes attribute type
		public XmlElement WriteChildElement(XmlNode xmlNodeParent, string strName, string strAttName, string strAttType, string strAttVal)
		{
			if(m_xmlDocument != null && xmlNodeParent != null && strName != null)
			{
				XmlElement xmlNode = WriteChildElement(xmlNodeParent, strName, strAttName);

				XmlAttribute xmlAttribute = m_xmlDocument.CreateAttribute("attType");
				xmlAttribute.Value = strAttType;

				XmlAttribute xmlAttribute1 = m_xmlDocument.CreateAttribute("attVal");				
				xmlAttribute1.Value = strAttVal;

				xmlNode.SetAttributeNode(xmlAttribute);
				xmlNode.SetAttributeNode(xmlAttribute1);
				return(xmlNode);
			}

			return(null);
		}

		/// <summary>
		/// Overwrites an existing attribute by its position, not by its name, so the index must
		/// match the order in which the attributes were created; an index beyond the count leaves
		/// Attributes[index] null.
		/// </summary>
		public void WriteValue(XmlNode xmlNode, string strAttValue, int iIndex)
		{			
            xmlNode.Attributes[iIndex].Value = strAttValue;			
		}


		/// <summary>
		/// The length check guards the Substring below, which strips the four-character extension.
		/// </summary>
		public XmlElement WriteDatabaseElement(XmlNode xmlNodeParent, int iAttId, string strAttType)
		{
			if(m_xmlDocument != null && m_strDBC_File != null && m_strDBC_File.Length > 4 && xmlNodeParent != null)
			{
				XmlElement xmlNode = m_xmlDocument.CreateElement("Database");

				xmlNodeParent.AppendChild(xmlNode);

				XmlAttribute xmlAttId = m_xmlDocument.CreateAttribute("attId");
				XmlAttribute xmlAttName = m_xmlDocument.CreateAttribute("attName");
				XmlAttribute xmlAttDate = m_xmlDocument.CreateAttribute("attDate");
				XmlAttribute xmlAttType = m_xmlDocument.CreateAttribute("attType");				
				
				xmlAttId.Value = iAttId.ToString();
				// Path.GetFileName then drops the folder, so "data/bus.dbc" gives the name "bus".
				xmlAttName.Value = Path.GetFileName(m_strDBC_File.Substring(0, m_strDBC_File.Length - 4));
				// The stamp is the .dbc file's last write time, written as day, abbreviated month
				// name, four-digit year and 24-hour time; the month name follows the current
				// culture.
				xmlAttDate.Value = File.GetLastWriteTime(m_strDBC_File).ToString("dd-MMM-yyyy HH:mm:ss");
				xmlAttType.Value = strAttType;

				xmlNode.SetAttributeNode(xmlAttId);
				xmlNode.SetAttributeNode(xmlAttName);
				xmlNode.SetAttributeNode(xmlAttDate);
				xmlNode.SetAttributeNode(xmlAttType);				


				return(xmlNode);
			}

			return(null);
		}
		
		/// <summary>
		/// The message id is written in decimal under "attID", spelled differently from the
		/// database's "attId".
		/// </summary>
		public XmlElement WriteMessageElement(XmlNode xmlNodeParent, string strAttName, int iAttId)
		{
			if(m_xmlDocument != null && xmlNodeParent != null)
			{
				XmlElement xmlNode = m_xmlDocument.CreateElement("Msg");

				xmlNodeParent.AppendChild(xmlNode);

				XmlAttribute xmlAttName = m_xmlDocument.CreateAttribute("attName");
				XmlAttribute xmlAttMsgId = m_xmlDocument.CreateAttribute("attID");

				xmlAttName.Value = strAttName;
				xmlAttMsgId.Value = iAttId.ToString();

				xmlNode.SetAttributeNode(xmlAttName);
				xmlNode.SetAttributeNode(xmlAttMsgId);

				return(xmlNode);
			}

			return(null);
		}

		/// <summary>
		/// Start bit is written in decimal as "attStartBit" next to the signal name.
		/// </summary>
		public XmlElement WriteSignalElement(XmlNode xmlNodeParent, string strAttName, uint uiAttBitStart)
		{
			if(m_xmlDocument != null && xmlNodeParent != null)
			{
				XmlElement xmlNode = m_xmlDocument.CreateElement("Sgn");

				xmlNodeParent.AppendChild(xmlNode);

				XmlAttribute xmlAttName = m_xmlDocument.CreateAttribute("attName");
				XmlAttribute xmlAttBitStart = m_xmlDocument.CreateAttribute("attStartBit");
				xmlAttName.Value = strAttName;
				xmlAttBitStart.Value = uiAttBitStart.ToString();

				xmlNode.SetAttributeNode(xmlAttName);
				xmlNode.SetAttributeNode(xmlAttBitStart);

				return(xmlNode);
			}

			return(null);
		}

		public void SaveDocument()
		{
			// Only XmlException is caught and printed to the console; file-system errors raised by
			// Save still reach the caller.
			try
			{

				// Without a successful CreateFile there is no document or target path, and nothing
				// is written.
				if(m_xmlDocument != null && m_strXmlFile != null)
				{

					m_xmlDocument.Save(m_strXmlFile);

				}


			}
			catch (XmlException e)
			{

				Console.WriteLine(e.Message);

			}
		}

		private static string GeneratePath(string strDBC_File)
		{
			string strXmlFile = strDBC_File.Substring(0, strDBC_File.Length - 4);
			strXmlFile += ".xml";

			return(strXmlFile);
		}

		/// <summary>
		/// Builds a document holding only an XML declaration (version 1.0, utf-8) and a fixed
		/// comment; callers add the root element with WriteChildNode.
		/// </summary>
		private static XmlDocument GenerateDocument()
		{
			XmlDocument xmlDocument = new XmlDocument();

			XmlDeclaration xmlDeclaration = xmlDocument.CreateXmlDeclaration("1.0", "utf-8", null);
			xmlDocument.AppendChild(xmlDeclaration);

			XmlNode xmlComment = xmlDocument.CreateComment("XML file generated by DBCHandler");
			xmlDocument.AppendChild(xmlComment);

			return(xmlDocument);
		}

		//All functions for retrieving data from database file
		#region Functions for DatabaseHandlerServer 

		public string FileName
		{
			// Null until CreateFile has accepted a .dbc path.
			get
			{
				return m_strXmlFile;
			}
		}

		/// <summary>
		/// The iAttId argument is replaced by the manager's own id before use, so the caller's
		/// value has no effect.
		/// </summary>
		public void WriteDatabase(int iAttId, string strAttType)
		{
			if(m_strDBC_File != null && m_strDBC_File.Length > 4)
			{
                string strTempDBName = string.Empty;
                string sDBName = Path.GetFileName(m_strDBC_File.Substring(0, m_strDBC_File.Length - 4));
                // In import mode, the manager supplies the database name instead of the file name.
                if(!ConfigureMessageManager.configueManagerInstance.IsImportDatabase)
                {
                    strTempDBName = sDBName;
                }
                else
                {
                    strTempDBName = ConfigureMessageManager.configueManagerInstance.ImportDatabaseName;                    
                }

                string strattDate;
				strattDate = File.GetLastWriteTime(m_strDBC_File).ToString("dd-MMM-yyyy HH:mm:ss");

                // The fresh id serves both as the database id and as the suffix that tells a
                // duplicate name apart.
                iAttId = ConfigureMessageManager.configueManagerInstance.GetDatabaseAttributeID();

                //if database name exists then change database name by appending "_" and the attribute id
                if (ConfigureMessageManager.configueManagerInstance.BusManagerContainsDBName(strTempDBName))
                {
                    // For example a second "bus" with id 3 becomes "bus_3".
                    strTempDBName = strTempDBName + "_" + Convert.ToString(iAttId);
                }

                DSDatabase oNewDB = new DSDatabase(iAttId, strTempDBName, strattDate, strAttType);
                // The key joins controller name, database name with date stamp, and full .dbc path
                // using '#', e.g. "CAN1#bus_<stamp>#bus.dbc"; later methods look up the database
                // by this exact string.
                m_sDBName = ConfigureTXMsgController.SelectedControllerName + "#" + strTempDBName + "_" + strattDate + "#" +
                    m_strDBC_File;
				ConfigureMessageManager.configueManagerInstance.AddDatabase(m_sDBName, oNewDB);
                // The key is also published through a static property, which the reference-signal
                // key in WriteSignalElement is built from.
                Utilities.DatabaseKey = m_sDBName;

                ConfigureMessageManager.configueManagerInstance.AddFilePathDatabaseKey(m_strDBC_File, Utilities.DatabaseKey);
                //fill DBCName & DBCFilePath in properties of ConfigureTXMessageController
                ConfigureTXMsgController.DBCName = sDBName;
                ConfigureTXMsgController.DBCFilePath = Path.GetFullPath(m_strDBC_File);
			}
		}

		/// <summary>
		/// lMessageType is not read; the message is described only by the 24 parameters below.
		/// </summary>
		public void WriteMessage(int lMessageID, int lMessageType, string idFormat, string bstrMessageName, int iByteCount, string bstrNodeName)
		{
			DSMessage oMessage = new DSMessage();
            // The id and name are stored both on the message and in the handler, so later signal
            // calls know which message they belong to.
            oMessage.m_sMsgID = m_sCurrentMSGID = Convert.ToString(lMessageID);
            oMessage.m_sMsgName = m_sCurrentMSGName = bstrMessageName;

			// Parameter positions are fixed: index 0 is the id format, 1 the length in bytes, 2
			// and 18 the sending node, 4 the comment ("Com"). Everything else gets a neutral
			// default, and later setters overwrite by name.
			DSMessageConfigParameter[] arrMessageConfigs = new DSMessageConfigParameter[24];
			try
			{
                arrMessageConfigs[0] = new DSMessageConfigParameter();
                arrMessageConfigs[0].m_sParamName = "IDFormat";
                arrMessageConfigs[0].m_sParamType = "num";
                // A null idFormat throws here, the catch below swallows it, and the message is not
                // registered.
                arrMessageConfigs[0].m_sParamValue = idFormat.ToString();

                arrMessageConfigs[1] = new DSMessageConfigParameter();
                arrMessageConfigs[1].m_sParamName = "Len";
                arrMessageConfigs[1].m_sParamType = "num";
                arrMessageConfigs[1].m_sParamValue = iByteCount.ToString();

                arrMessageConfigs[2] = new DSMessageConfigParameter();
                arrMessageConfigs[2].m_sParamName = "ECU";
                arrMessageConfigs[2].m_sParamType = "str";
                arrMessageConfigs[2].m_sParamValue = bstrNodeName;

                arrMessageConfigs[3] = new DSMessageConfigParameter();
                arrMessageConfigs[3].m_sParamName = "NumSig";
                arrMessageConfigs[3].m_sParamType = "num";
                arrMessageConfigs[3].m_sParamValue = "0";

                arrMessageConfigs[4] = new DSMessageConfigParameter();
                arrMessageConfigs[4].m_sParamName = "Com";
                arrMessageConfigs[4].m_sParamType = "str";
                arrMessageConfigs[4].m_sParamValue = "";


                arrMessageConfigs[5] = new DSMessageConfigParameter();
                arrMessageConfigs[5].m_sParamName = "CycleT";
                arrMessageConfigs[5].m_sParamType = "num";
                arrMessageConfigs[5].m_sParamValue = "0";

                arrMessageConfigs[6] = new DSMessageConfigParameter();
                arrMessageConfigs[6].m_sParamName = "DelayT";
                arrMessageConfigs[6].m_sParamType = "num";
                arrMessageConfigs[6].m_sParamValue = "0";

                arrMessageConfigs[7] = new DSMessageConfigParameter();
                arrMessageConfigs[7].m_sParamName = "BTime";
                arrMessageConfigs[7].m_sParamType = "num";
                arrMessageConfigs[7].m_sParamValue = "0";

                arrMessageConfigs[8] = new DSMessageConfigParameter();
                arrMessageConfigs[8].m_sParamName = "UTime";
                arrMessageConfigs[8].m_sParamType = "num";
                arrMessageConfigs[8].m_sParamValue = "0";

                arrMessageConfigs[9] = new DSMessageConfigParameter();
                arrMessageConfigs[9].m_sParamName = "SendType";
                arrMessageConfigs[9].m_sParamType = "str";
                arrMessageConfigs[9].m_sParamValue = "";

                arrMessageConfigs[10] = new DSMessageConfigParameter();
                arrMessageConfigs[10].m_sParamName = "Prio";
                arrMessageConfigs[10].m_sParamType = "num";
                arrMessageConfigs[10].m_sParamValue = "0";

                arrMessageConfigs[11] = new DSMessageConfigParameter();
                arrMessageConfigs[11].m_sParamName = "Dest";
                arrMessageConfigs[11].m_sParamType = "num";
                arrMessageConfigs[11].m_sParamValue = "0";

                arrMessageConfigs[12] = new DSMessageConfigParameter();
                arrMessageConfigs[12].m_sParamName = "Source";
                arrMessageConfigs[12].m_sParamType = "num";
                arrMessageConfigs[12].m_sParamValue = "0";

                arrMessageConfigs[13] = new DSMessageConfigParameter();
                arrMessageConfigs[13].m_sParamName = "RECUs";
                arrMessageConfigs[13].m_sParamType = "list";
                arrMessageConfigs[13].m_sParamValue = "";


                arrMessageConfigs[14] = new DSMessageConfigParameter();
                arrMessageConfigs[14].m_sParamName = "MsgIdNumFormat";
                arrMessageConfigs[14].m_sParamType = "num";
                arrMessageConfigs[14].m_sParamValue = "0";

                arrMessageConfigs[15] = new DSMessageConfigParameter();
                arrMessageConfigs[15].m_sParamName = "Variations";
                arrMessageConfigs[15].m_sParamType = "num";
                arrMessageConfigs[15].m_sParamValue = "0";

                arrMessageConfigs[16] = new DSMessageConfigParameter();
                arrMessageConfigs[16].m_sParamName = "MsgStartValue";
                arrMessageConfigs[16].m_sParamType = "num";
                arrMessageConfigs[16].m_sParamValue = "0000000000000000h";

                arrMessageConfigs[17] = new DSMessageConfigParameter();
                arrMessageConfigs[17].m_sParamName = "J1939Mapping";
                arrMessageConfigs[17].m_sParamType = "str";
                arrMessageConfigs[17].m_sParamValue = "";

                arrMessageConfigs[18] = new DSMessageConfigParameter();
                arrMessageConfigs[18].m_sParamName = "SendECU";
                arrMessageConfigs[18].m_sParamType = "list";
                arrMessageConfigs[18].m_sParamValue = bstrNodeName;

                arrMessageConfigs[19] = new DSMessageConfigParameter();
                arrMessageConfigs[19].m_sParamName = "ModeMsg";
                arrMessageConfigs[19].m_sParamType = "num";
                arrMessageConfigs[19].m_sParamValue = "0";

                arrMessageConfigs[20] = new DSMessageConfigParameter();
                arrMessageConfigs[20].m_sParamName = "ModeMsgData";
                arrMessageConfigs[20].m_sParamType = "num";
                arrMessageConfigs[20].m_sParamValue = "";

                arrMessageConfigs[21] = new DSMessageConfigParameter();
                arrMessageConfigs[21].m_sParamName = "ModeSignal";
                arrMessageConfigs[21].m_sParamType = "num";
                arrMessageConfigs[21].m_sParamValue = "";

                arrMessageConfigs[22] = new DSMessageConfigParameter();
                arrMessageConfigs[22].m_sParamName = "Modes";
                arrMessageConfigs[22].m_sParamType = "list";
                arrMessageConfigs[22].m_sParamValue = "";

                arrMessageConfigs[23] = new DSMessageConfigParameter();
                arrMessageConfigs[23].m_sParamName = "Tout";
                arrMessageConfigs[23].m_sParamType = "num";
                arrMessageConfigs[23].m_sParamValue = "";

				oMessage.MessageConfigParameters = arrMessageConfigs;

				

				// Messages are only registered once WriteDatabase has set the key; otherwise the
				// built message is dropped.
				if(m_sDBName != String.Empty)
				{
					oMessage.m_sConfigured = "0";
					ConfigureMessageManager.configueManagerInstance[m_sDBName].MessageList.AddMessage(oMessage);					
				}
			}

			catch(Exception e)
			{
				string m_strMsgTemp = e.Message;
			}
		}

		/// <summary>
		/// Starts a new signal and resets both parameter counters; it must come after WriteMessage
		/// for the message the signal belongs to. A start bit that is not a number in Int16 range
		/// makes Convert.ToInt16 throw.
		/// </summary>
		public void IntializeSignal(string bstrSignalName, string uiBitStart)
		{
			this.m_oDsNewSignal = new DSSignal();
			m_oDsNewSignal.m_sSigName = bstrSignalName;
			m_oDsNewSignal.m_iStartBit = Convert.ToInt16(uiBitStart);				
			// Room for exactly 19 parameters; the completion checks in WriteSignalElement compare
			// against this same count.
			arrCurrentSigConfig = new DSSignalConfigParameter[19];
			m_iCurretSigConfigIndex = 0;

			m_odbcDefaultSignal = new DSSignal();
			m_odbcDefaultSignal.m_sSigName = bstrSignalName;
			m_odbcDefaultSignal.m_iStartBit = Convert.ToInt16(uiBitStart);
			arrCurrentDBCSigConfig = new DSSignalConfigParameter[19];
			m_iCurretDBCSigConfigIndex = 0;

		}

		/// <summary>
		/// Each call stores one parameter in both signal copies. When the 19th arrives, the signal
		/// is attached to the current message and the reference copy is registered.
		/// </summary>
		public void WriteSignalElement(string sParamName, string sParamType, string sParamValue)
		{
			if(m_oDsNewSignal != null)
			{				
				arrCurrentSigConfig[m_iCurretSigConfigIndex] = new DSSignalConfigParameter();
				arrCurrentSigConfig[m_iCurretSigConfigIndex].m_sParamName = sParamName;
				arrCurrentSigConfig[m_iCurretSigConfigIndex].m_sParamType = sParamType;
				arrCurrentSigConfig[m_iCurretSigConfigIndex].m_sParamValue = sParamValue;

				m_iCurretSigConfigIndex++;
			}

			if(m_odbcDefaultSignal != null)
			{				
				arrCurrentDBCSigConfig[m_iCurretDBCSigConfigIndex] = new DSSignalConfigParameter();
				arrCurrentDBCSigConfig[m_iCurretDBCSigConfigIndex].m_sParamName = sParamName;
				arrCurrentDBCSigConfig[m_iCurretDBCSigConfigIndex].m_sParamType = sParamType;
				arrCurrentDBCSigConfig[m_iCurretDBCSigConfigIndex].m_sParamValue = sParamValue;

				m_iCurretDBCSigConfigIndex++;
			}

			if(m_iCurretSigConfigIndex == 19)
			{					
				m_oDsNewSignal.SignalConfigParameters = arrCurrentSigConfig;				
				// The message is found by m_sCurrentMSGName, so WriteMessage must have registered
				// a message with that name under m_sDBName.
				ConfigureMessageManager.configueManagerInstance[m_sDBName].MessageList[m_sCurrentMSGName].SignalList.AddSignal(m_oDsNewSignal);
				
			}
				
			if(m_iCurretDBCSigConfigIndex == 19)
			{
				m_odbcDefaultSignal.SignalConfigParameters = arrCurrentDBCSigConfig;					
				// The reference key is the database key plus "#" plus the message name, e.g.
				// "<key>#EngineData".
				ConfigureMessageManager.configueManagerInstance.AddReferenceDBCSignal(Utilities.DatabaseKey + "#" + m_sCurrentMSGName,m_odbcDefaultSignal);
			}

						
		}

		
		/// <summary>
		/// Only lMessageID, bstrSignalName and the two arrays are used; the signal must already be
		/// registered under that message.
		/// </summary>
		public void WriteValueNamePair(int lDBC_Type, int lMessageID, int lMessageType, string bstrSignalName, string bstrEnvVarName, int[] arrValueList, string[] arrNameList, int iNumberOfValuesAndNames)
		{
			if(ConfigureMessageManager.configueManagerInstance[m_sDBName].MessageList[lMessageID].SignalList[bstrSignalName].m_VNPContainer == null)
			{
				ConfigureMessageManager.configueManagerInstance[m_sDBName].MessageList[lMessageID].SignalList[bstrSignalName].m_VNPContainer = new DSSignalVNPContainer();
			}
			
			// The pair count follows arrNameList.Length, so arrValueList needs at least as many
			// entries. For names {"Off","On"} and values {0,1}, the pairs are Off=0 and On=1.
			DSSignalValueNamePair[] oPairList = new DSSignalValueNamePair[arrNameList.Length];
			for(int i = 0; i < arrNameList.Length; i++)
			{
				oPairList[i] = new DSSignalValueNamePair();
				oPairList[i].m_sAttName = arrNameList[i];
				oPairList[i].m_sAttVal = Convert.ToString(arrValueList[i]);
			}

			// The whole list is replaced, so a second call for the same signal discards the
			// earlier pairs.
			ConfigureMessageManager.configueManagerInstance[m_sDBName].MessageList[lMessageID].SignalList[bstrSignalName].m_VNPContainer.VNPList = oPairList;
		}

		/// <summary>
		/// Gives every node an "Adr" string parameter of "0x0". The count comes from the array
		/// length, not from iNumberOfNodes.
		/// </summary>
		public void WriteECUVarList(string[] arrNodeNames, int iNumberOfNodes)
		{
			DSECUContainer oNewContainer = new DSECUContainer();
			DSECUData[] oDataList = new DSECUData[arrNodeNames.Length];

			for(int i = 0; i < arrNodeNames.Length; i++)
			{
				oDataList[i] = new DSECUData();
                oDataList[i].m_ECUVar = new DSMessageConfigParameter();
				oDataList[i].m_sECUName = arrNodeNames[i];
				oDataList[i].m_ECUVar.m_sParamName = "Adr";
				oDataList[i].m_ECUVar.m_sParamValue = "0x0";  
				oDataList[i].m_ECUVar.m_sParamType = "str";   
			}

			oNewContainer.ECUList = oDataList;

			// The database's ECU container is replaced as a whole on each call.
			ConfigureMessageManager.configueManagerInstance[m_sDBName].ECUList = oNewContainer;
		}

		/// <summary>
		/// Sets the signal's "Com" parameter; the overload without a signal name sets the message's
		/// "Com" parameter instead.
		/// </summary>
		public void WriteCommentryElement(int lMessageID, string bstrSignalName, string bstrString)
		{
			ConfigureMessageManager.configueManagerInstance[m_sDBName].MessageList[lMessageID].SignalList[bstrSignalName]["Com"].m_sParamValue = bstrString;
		}

		public void WriteCommentryElement(int lMessageID, string bstrString)
		{
			ConfigureMessageManager.configueManagerInstance[m_sDBName].MessageList[lMessageID]["Com"].m_sParamValue = bstrString;
		}

        /// <summary>
		/// Added the value of new message attribute to the database
		/// </summary>
		public void WriteMessageAttributeValue(int messageId, string strMsgVar, string strVal)
		{
			// The message must already have a parameter named strMsgVar, such as one of the 24
			// names created in WriteMessage.
			ConfigureMessageManager.configueManagerInstance[m_sDBName].MessageList[messageId][strMsgVar].m_sParamValue = strVal;
		}
        /// <summary>
		///  Sets the IniVal value of the signal
		/// </summary>
		/// <param name="lMessageID">Message ID</param>
		/// <param name="bstrSignalName">Signal Name</param>
		/// <param name="strValue">Value</param>
		public void WriteInitValue(int lMessageID, string bstrSignalName, string strValue)
		{
			ConfigureMessageManager.configueManagerInstance[m_sDBName].MessageList[lMessageID].SignalList[bstrSignalName]["IniVal"].m_sParamValue = strValue;
		}

		/// <summary>
		/// Creates the database's general-data container on first use, then appends one
		/// name/type/value parameter per call.
		/// </summary>
		public void WriteGeneralDataElement(string sParamName, string sParamType, string sParamValue)
		{
			if(ConfigureMessageManager.configueManagerInstance[m_sDBName].m_GeneralDataContainer == null)
			{
				ConfigureMessageManager.configueManagerInstance[m_sDBName].m_GeneralDataContainer = new DSGeneralDataContainer();
			}

			DSMessageConfigParameter oMessageConfig = new DSMessageConfigParameter();
			oMessageConfig.m_sParamName = sParamName;
			oMessageConfig.m_sParamType = sParamType;
			oMessageConfig.m_sParamValue = sParamValue;

			ConfigureMessageManager.configueManagerInstance[m_sDBName].m_GeneralDataContainer.AddGeneralVars(oMessageConfig);
		}

		/// <summary>
		/// The third argument is not stored; the definition keeps only the attribute name and its
		/// type.
		/// </summary>
		public void WriteDefDataElement(string bstrAttrName, string ldbctype, int att)
		{
			if(ConfigureMessageManager.configueManagerInstance[m_sDBName].DefList == null)
			{
				ConfigureMessageManager.configueManagerInstance[m_sDBName].DefList = new DSDefContainer();
			}

			DSDefData oDefData = new DSDefData();
			oDefData.m_DefName = bstrAttrName;
			oDefData.m_attType = ldbctype;
			ConfigureMessageManager.configueManagerInstance[m_sDBName].DefList.AddDefDataList(oDefData);
		}

		/// <summary>
		/// The variable is added only if WriteDefDataElement has already created a definition named
		/// bstrAttrName; otherwise it is silently dropped.
		/// </summary>
		public void WriteDefVarElements(string bstrAttrName, string attName, string attType, string attVal)
		{
			DSDefVarData oDefVarData = new DSDefVarData();
			oDefVarData.m_DefVarName = attName;
			oDefVarData.m_DefVarType = attType;
			oDefVarData.m_DefVarValue = attVal;

			if(ConfigureMessageManager.configueManagerInstance[m_sDBName].DefList[bstrAttrName] != null)
			{
				ConfigureMessageManager.configueManagerInstance[m_sDBName].DefList[bstrAttrName].AddDefVarList(oDefVarData);
			}
		}
		#endregion
	}
}
