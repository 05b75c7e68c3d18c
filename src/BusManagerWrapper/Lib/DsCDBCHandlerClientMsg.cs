using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections;

namespace BusManagerWrapper.Lib
{
	/// <summary>
	/// Keeps no state besides the document and the two helpers passed in, so each call sees
	/// whatever the parse callbacks have written so far.
	/// </summary>
	public class DsCDBCHandlerClientMsg
	{
		#region Variable declaration

        private XmlDocument m_xmlDocument;
        private DsCDBCHandlerClientXML m_dSCDBC_HandlerXML;
        private DsCDBCHandlerSgn m_dSCDBC_HandlerSgn;

		#endregion Variable declaration

		#region Constructor

		public DsCDBCHandlerClientMsg(XmlDocument xmlDocument,DsCDBCHandlerClientXML dSCDBC_HandlerXML, DsCDBCHandlerSgn dSCDBC_HandlerSgn)
		{
            m_xmlDocument = xmlDocument;
            m_dSCDBC_HandlerXML = dSCDBC_HandlerXML;
            m_dSCDBC_HandlerSgn = dSCDBC_HandlerSgn;
		}

		#endregion Constructor

        #region GetNumberOfSignals

        /// <summary>
        /// Returns one count per Msg element in document order, counting Sgn elements under its
        /// Sgns child; e.g. two messages with three and zero signals give {3, 0}. Returns null
        /// without a document.
        /// </summary>
        public int[] GetNumberOfSignals()
        {
            if ( m_xmlDocument != null )
            {
                XPathNavigator xmlNavi = m_xmlDocument.CreateNavigator();
                XPathNodeIterator xmlNodeIter = xmlNavi.Select("*//Msg");
                // The array is sized from the iterator's Count, which covers the full node set
                // before MoveNext starts.
                int[] iArray = new int[xmlNodeIter.Count];
                int iCounter = 0;
                if ( xmlNodeIter != null )
                {
                    while ( xmlNodeIter.MoveNext()) 
                    {
                        int iSgnCount = 0;
                        xmlNavi = xmlNodeIter.Current;
                        XPathNodeIterator xmlNodeSgnIter = xmlNavi.Select("Sgns//Sgn");
                        while ( xmlNodeSgnIter.MoveNext() )
                        {
                            iSgnCount++;
                        }
                        iArray[iCounter] = iSgnCount;
                        iCounter++;
                    }
                }
                return iArray;
            }
            return null;
        }

        #endregion GetNumberOfSignals


        #region SetNumberOfSignals

        /// <summary>
        /// Writes each count into the Msg's NumSig MsgVar, pairing by position, so the document
        /// must hold the same Msg elements in the same order as when the counts were taken. An
        /// empty array writes nothing.
        /// </summary>
        public void SetNumberOfSignals(int[] arrNumberOfSignals)
        {
            if ( m_xmlDocument != null && arrNumberOfSignals.Length > 0 && arrNumberOfSignals != null)
            {
                int iCounter = 0;
                XPathNavigator xmlNavi = m_xmlDocument.CreateNavigator();
                XPathNodeIterator xmlNodeIter = xmlNavi.Select("*//Msg");
                if ( xmlNodeIter != null )
                {
                    while ( xmlNodeIter.MoveNext() )
                    { 
                        xmlNavi = xmlNodeIter.Current;
                        XPathNodeIterator xmlNodeMsgVar = xmlNavi.Select("MsgVar");
                        while ( xmlNodeMsgVar.MoveNext() )
                        {
                            if ( xmlNodeMsgVar.Current.GetAttribute("attName","").CompareTo("NumSig") == 0 )
                            {
                                xmlNavi = xmlNodeMsgVar.Current;
                                m_dSCDBC_HandlerXML.WriteValue(xmlNavi.UnderlyingObject as XmlNode,arrNumberOfSignals[iCounter].ToString(),2);
                            }
                        }
                        // The counter advances for every Msg, even one without a NumSig entry, so
                        // later messages stay aligned with their counts.
                        iCounter++;
                    }
                }
            }
        }

        #endregion SetNumberOfSignals


        #region SetMsgVarVal

        /// <summary>
        /// Writes strVal into every MsgVar named strMsgVar of every Msg whose attID equals
        /// strMessageId, and also records it through WriteMessageAttributeValue; no match writes
        /// nothing. The ID must be integer text, since Convert.ToInt32 parses it.
        /// </summary>
        public void SetMsgVarVal(string strMessageId,string strMsgVar,string strVal)
        {
            if ( m_xmlDocument != null && strMsgVar != null && strMessageId != null )
            {
                XPathNavigator xmlNavi = m_xmlDocument.CreateNavigator();
                XPathNodeIterator xmlNodeIter = xmlNavi.Select("*//Msg");
                while ( xmlNodeIter.MoveNext() )
                { 
                    xmlNavi = xmlNodeIter.Current;
                    XPathNodeIterator xmlNodeMsgVar = xmlNavi.Select("MsgVar");
                    if ( xmlNodeIter.Current.GetAttribute("attID","").CompareTo(strMessageId) == 0 )
                    {
                        while ( xmlNodeMsgVar.MoveNext() )
                        {
                            if ( xmlNodeMsgVar.Current.GetAttribute("attName","") .CompareTo(strMsgVar) == 0 )
                            {                          
                                xmlNavi = xmlNodeMsgVar.Current;
                                m_dSCDBC_HandlerXML.WriteValue(xmlNavi.UnderlyingObject as XmlNode,strVal,2);
                                m_dSCDBC_HandlerXML.WriteMessageAttributeValue(Convert.ToInt32(strMessageId),strMsgVar,strVal);
                            }
                        }
                    }
                }
            }
        }

        #endregion SetMsgVarVal


        #region SetModes

        /// <summary>
        /// For each ID sets ModeMsg to 1 when the signal helper reports any modes and 0 otherwise,
        /// then writes the distinct modes in first-seen order as a comma list, e.g. [2, 1, 2] gives
        /// "2,1"; with no modes the Modes entry is left untouched.
        /// </summary>
        public void SetModes(ArrayList arrLstMessageIds)
        {
            if ( arrLstMessageIds != null )
            {
                for ( int i = 0; i < arrLstMessageIds.Count; i++ )
                {
                    ArrayList arrLstModes = m_dSCDBC_HandlerSgn.GetModes(arrLstMessageIds[i].ToString());
                    int iModeMsg = arrLstModes.Count == 0 ? 0 : 1;
                    SetMsgVarVal(arrLstMessageIds[i].ToString(),"ModeMsg", iModeMsg.ToString());
                    ArrayList arrLstUniModes = new ArrayList();
                    // Duplicates are detected by comparing string forms, and the inner loop scans
                    // the whole list of modes kept so far.
                    for ( int j = 0; j < arrLstModes.Count; j++ )
                    {
                        bool bFound = false;
                        for ( int k = 0; k < arrLstUniModes.Count; k++ )
                        {
                            if ( arrLstModes[j].ToString().CompareTo(arrLstUniModes[k].ToString()) == 0 )
                            {
                                bFound = true;
                            }
                        }
                        if ( !bFound )
                        {
                            arrLstUniModes.Add(arrLstModes[j]);
                        }
                    }
                    string strMsgModes = string.Empty;
                    for (int l = 0; l < arrLstUniModes.Count;l++ )
                    {
                        strMsgModes += arrLstUniModes[l] + ",";
                    }
                    if ( strMsgModes.Length != 0)
                        SetMsgVarVal(arrLstMessageIds[i].ToString(),"Modes", strMsgModes.Substring(0,strMsgModes.Length-1));
                }
            }
        }

        #endregion SetModes

        #region SetModeSignal

        /// <summary>
        /// Writes the helper's mode signal for each ID exactly as returned.
        /// </summary>
        public void SetModeSignal(ArrayList arrLstMessageIds)
        {
            if ( arrLstMessageIds != null )
            {
                for ( int i = 0; i < arrLstMessageIds.Count; i++ )
                {
                    string strModeSignal = m_dSCDBC_HandlerSgn.GetModeSignal(arrLstMessageIds[i].ToString());
                    SetMsgVarVal(arrLstMessageIds[i].ToString(),"ModeSignal", strModeSignal);
                }
            }
        }

        #endregion SetModeSignal


        #region SetMsgRecus

        /// <summary>
        /// Takes the comma-separated receiver list the signal helper gives for each message, drops
        /// repeated names keeping first-seen order and writes the result to RECUs, e.g. "A,B,A"
        /// becomes "A,B"; an empty list leaves RECUs untouched.
        /// </summary>
        public void SetMsgRecus(ArrayList arrLstMessageIds)
        {
            if ( m_xmlDocument != null && arrLstMessageIds != null )
            {
                string strMsgRecus = string.Empty;
                for ( int i = 0; i < arrLstMessageIds.Count; i++ )
                {
                    strMsgRecus = m_dSCDBC_HandlerSgn.GetRecus(arrLstMessageIds[i].ToString());
                    if ( strMsgRecus != string.Empty )
                    {
                        StringTools.StringTokenizer stStringTokenizer = new StringTools.StringTokenizer(strMsgRecus,",");
                        ArrayList arrLstMsgGroup = new ArrayList();
                        while ( stStringTokenizer.HasMoreTokens )
                        {
                            bool bFound = false;
                            string strVal = stStringTokenizer.NextToken;
                            for ( int j = 0; j < arrLstMsgGroup.Count; j++ )
                            {
                                if ( strVal.CompareTo(arrLstMsgGroup[j].ToString()) == 0 )
                                {
                                    bFound = true;
                                }
                            }
                            if ( !bFound )
                            {
                                arrLstMsgGroup.Add(strVal);
                            }
                        }
                        // The receiver string is rebuilt from the distinct names only, each
                        // followed by a comma.
                        strMsgRecus = string.Empty;
                        for ( int i1 = 0; i1 < arrLstMsgGroup.Count; i1++)
                            strMsgRecus += arrLstMsgGroup[i1] + ",";
                        if ( strMsgRecus.Length != 0 )
                        {
                            // Cuts at the last comma to remove the separator appended after the
                            // final name.
                            strMsgRecus = strMsgRecus.Substring(0,strMsgRecus.LastIndexOf(","));
                            SetMsgVarVal(arrLstMessageIds[i].ToString(),"RECUs",strMsgRecus);
                        }
                    }
                }
            }
        }

        #endregion SetMsgRecus


        #region SetCommentary

        /// <summary>
        /// Writes the comment into the Com MsgVar of each Msg whose attID matches; unlike
        /// SetMsgVarVal it does not call WriteMessageAttributeValue.
        /// </summary>
        public void SetCommentary(string strMessageId,string strCommentary)
        {
            if ( m_xmlDocument != null && strMessageId != null )
            {
                XPathNavigator xmlNavi = m_xmlDocument.CreateNavigator();
                XPathNodeIterator xmlNodeIter = xmlNavi.Select("*//Msg");
                while ( xmlNodeIter.MoveNext() )
                {
                    if ( xmlNodeIter.Current.GetAttribute("attID","").CompareTo(strMessageId) == 0 )
                    {
                        xmlNavi = xmlNodeIter.Current; 
                        XPathNodeIterator xmlNodeMsgVarIter = xmlNavi.Select("MsgVar");
                        while ( xmlNodeMsgVarIter.MoveNext() )
                        {
                            if ( xmlNodeMsgVarIter.Current.GetAttribute("attName","").CompareTo("Com") == 0 )
                            {                                
                                xmlNavi = xmlNodeMsgVarIter.Current;
                
                                m_dSCDBC_HandlerXML.WriteValue(xmlNavi.UnderlyingObject as XmlNode,strCommentary,2);
                            }
                        }
                    }
                }
            }
            
        }

        #endregion SetCommentary
        

        #region SetAttributes for Message

        /// <summary>
        /// Applies an attribute default to every Msg present in the document at the time of the
        /// call, using each one's attID; messages added afterwards are not touched by this call.
        /// </summary>
        public void SetAttributes(string strAttrName,string strDefaultValString,int iDefaultValInt,double dDefaultValDouble,int lDBC_VarType)
        {
            if ( m_xmlDocument != null )
            {
                XPathNavigator xmlNavi = m_xmlDocument.CreateNavigator();
                XPathNodeIterator xmlNodeIter = xmlNavi.Select("*//Msg");
                while ( xmlNodeIter.MoveNext() )
                {
                    xmlNavi = xmlNodeIter.Current; 
                    SetMsgAttributes(strAttrName,strDefaultValString,iDefaultValInt,dDefaultValDouble,xmlNodeIter.Current.GetAttribute("attID",""),lDBC_VarType);
                }
            }
        }

        #endregion SetAttributes


        #region SetMsgAttributes for certain Message

        /// <summary>
        /// Maps a message attribute to its MsgVar: GenMsgSendType goes to SendType with the string
        /// value, while the cycle, delay, start value, base and update times go to CycleT, DelayT,
        /// MsgStartValue, BTime and UTime with the integer (var type 0) or double (var type 1)
        /// value. Other names are ignored, and other var types write an empty string.
        /// </summary>
        public void SetMsgAttributes(string strAttrName,string strDefaultValString,int iDefaultValInt,double dDefaultValDouble,string strMessageId,int lDBC_VarType)
        {
            if ( strAttrName != null && strMessageId != null )
            {
                if ( strAttrName.CompareTo("GenMsgSendType") == 0 )
                {
                    SetMsgVarVal(strMessageId,"SendType",strDefaultValString);
                }
                else
                {
                    string strVal = string.Empty;
                    if ( lDBC_VarType == 0 )
                    {
                        strVal = iDefaultValInt.ToString();
                    }
                    else if ( lDBC_VarType == 1 )
                    {
                        strVal = dDefaultValDouble.ToString();
                    }
                    
                    if ( strAttrName.CompareTo("GenMsgCycleTime") == 0 )
                    {
                        SetMsgVarVal(strMessageId,"CycleT",strVal);
                    }
                    else if ( strAttrName.CompareTo("GenMsgDelayTime") == 0 )
                    {
                        SetMsgVarVal(strMessageId,"DelayT",strVal);
                    }
                    else if ( strAttrName.CompareTo("GenMsgStartValue") == 0 )
                    {
                        SetMsgVarVal(strMessageId,"MsgStartValue",strVal);
                    }
                    else if ( strAttrName.CompareTo("GenMsgBaseTime") == 0 )
                    {
                        SetMsgVarVal(strMessageId,"BTime",strVal);
                    }
                    else if ( strAttrName.CompareTo("GenMsgUpdateTime") == 0 )
                    {
                        SetMsgVarVal(strMessageId,"UTime",strVal);
                    }
                }
            }
        }

        #endregion SetMsgAttributes
    }
}
