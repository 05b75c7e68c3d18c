/*
 * Reads and edits the signal data of a message tree held in an XmlDocument. Msg elements are
 * matched by their attID attribute and their Sgn descendants under Sgns by attName. Each signal's
 * properties are SgnVar children named by attName and holding attVal. Lookups such as GetSgns,
 * GetModes and GetModeSignal build on one another, and the setters find SgnVar nodes and hand them
 * to the DsCDBCHandlerClientXML given at construction to write values. Separately, pure helpers
 * work out a signal's physical range from offset, factor, sign and bit length, and pick the
 * smallest integer data type that holds that range.
 */
using System;

using System.Xml;
using System.Xml.XPath;
using System.Collections;

namespace BusManagerWrapper.Lib
{
    public class DsCDBCHandlerSgn
    {
        #region private members

        DsCDBCHandlerClientXML m_dSCDBC_HandlerXML = null;
        XmlDocument m_xmlDocument = null;

        #endregion

        #region constructor
        /// <summary>
        /// Both references are kept as given; the XML lookups return null when the document is
        /// null, and the setters write through the handler.
        /// </summary>
        public DsCDBCHandlerSgn(XmlDocument xmlDocument, DsCDBCHandlerClientXML dSCDBC_HandlerXML)
        {
            this.m_xmlDocument = xmlDocument;
            this.m_dSCDBC_HandlerXML = dSCDBC_HandlerXML;
        }
        #endregion

        #region methods

        /// <summary>
        /// Joins the names with commas and trims the trailing comma, e.g. {"A","B"} builds "A,B,"
        /// then returns "A,B". An empty array gives an empty string.
        /// </summary>
        public string GetRecus(string [] arrReceiverNames)
        {
            string s= String.Empty;

           for(int i = 0; i<arrReceiverNames.Length; i++)
           {
            s = s +arrReceiverNames[i]+",";
           }
            if(s.Length != 0)
                s = s.Substring(0,s.LastIndexOf(","));

            return s;
        }
        /// <summary>
        /// Largest physical value of a raw field of iLen bits: iSign 0 means unsigned raw
        /// 0..2^len-1, otherwise signed raw -2^(len-1)..2^(len-1)-1, scaled by factor and shifted
        /// by offset. A negative factor swaps which raw end gives the maximum. Example: unsigned, 8
        /// bits, factor 0.5, offset 0 gives 0.5*255 = 127.5; signed, 8 bits, factor -1, offset 0
        /// gives 0 - (-1)*128 = 128.
        /// </summary>
        public double GetAbsMax(double dOffset, double dFactor, int iSign, int iLen)
        {
            double dValue;
            if(iSign == 0)
            {
                if(dFactor>0)
                {
                    dValue = dOffset + dFactor * (Math.Pow(2,iLen)-1);
                }
                else
                {
                    dValue = dOffset;
                }
            }
            else
            {
                if(dFactor>0)
                {
                    dValue = dOffset + dFactor * (( Math.Pow(2,iLen))/2-1);
                }
                else
                {
                    dValue = dOffset - dFactor * ((Math.Pow(2,iLen))/2);
                }
            }
            return dValue;
        }

        /// <summary>
        /// Mirror of GetAbsMax for the smallest physical value. Example: signed, 8 bits, factor 1,
        /// offset 0 gives 0 - 1*128 = -128; unsigned with factor -2 and 4 bits gives 0 + (-2)*15 =
        /// -30.
        /// </summary>
        public double GetAbsMin(double dOffset, double dFactor, int iSign, int iLen)
        {
            double dValue;
            if(iSign == 0)
            {
                if(dFactor>0)
                {
                    dValue = dOffset;
                }
                else
                {
                    dValue = dOffset + dFactor * (Math.Pow(2,iLen)-1);
                }
            }
            else
            {
                if(dFactor>0)
                {
                    dValue = dOffset - dFactor * ((Math.Pow(2,iLen))/2);
                }
                else
                {
                    dValue = dOffset + dFactor * (((Math.Pow(2,iLen))/2)-1);
                }
            }
            return dValue;
        }

        public string GetDataType(double dAbsMax,double dAbsMin, int iSign, int iLen, double dFactor, double dOffset)
        {
            int [] arrSByte = {-128,127};
            int [] arrByte  = { 0 , 255};

            int [] arrSWord = { -32768, 32767};
            int [] arrWord  = { 0 , 65535};

            int [] arrSLong = {  int.MinValue, int.MaxValue};
            long [] arrLong =  {0, 4294967295};
            string strValue;

            // An integer type is only chosen when factor and offset are both whole numbers
            // (Ceiling leaves them unchanged); any fractional scaling gives DOUBLE.
            if(Math.Ceiling(dFactor)==dFactor && Math.Ceiling(dOffset)==dOffset)
            {
                // A 1-bit field whose range is exactly 0..1 is reported as BOOLEAN before any
                // range test.
                if(iLen == 1 && dAbsMax ==1.0 && dAbsMin == 0.0)
                {
                    strValue = "BOOLEAN";
                }
                else if(dAbsMin>=arrByte[0] && dAbsMax <= arrByte[1])
                {
                    strValue = "UINT8";
                }
                else if(dAbsMin>=arrSByte[0] && dAbsMax <= arrSByte[1])
                {
                    strValue = "INT8";
                }
                else if(dAbsMin>=arrWord[0] && dAbsMax <= arrWord[1])
                {
                    strValue = "UINT16";
                }
                else if(dAbsMin>=arrSWord[0] && dAbsMax <= arrSWord[1])
                {
                    strValue = "INT16";
                }
                else if(dAbsMin>=arrLong[0] && dAbsMax <= arrLong[1])
                {
                    strValue = "UINT32";
                }
                else if(dAbsMin>=arrSLong[0] && dAbsMax <= arrSLong[1])
                {
                    strValue = "INT32";
                }
                else
                {
                    // A range beyond 32 bits in both directions falls back to DOUBLE even with
                    // whole factor and offset.
                    strValue = "DOUBLE";
                }
            }
            else
            {
                strValue = "DOUBLE";
            }
            return strValue;
        }

        /// <summary>
        /// Returns dAbsMax only when it exceeds a positive dMax, else 0.0. Example: dAbsMax 255,
        /// dMax 100 gives 255; dMax 0 gives 0.0 whatever dAbsMax is.
        /// </summary>
        public double GetErrorValue(double dAbsMax, double dMax)
        {
            double dValue = 0.0;
            if(dAbsMax > dMax && dMax>0.0)
                dValue = dAbsMax;

            return dValue;
        }

        /// <summary>
        /// Returns the first Sgn whose attName equals strSignalName inside the first Msg whose
        /// attID equals strMessageId that holds such a signal; both tests use string CompareTo ==
        /// 0. Returns null when the document or either argument is null or nothing matches.
        /// </summary>
        public XmlNode GetSgn(string strMessageId, string strSignalName)
        {
            if( (m_xmlDocument != null)
                && (strMessageId!=null)
                && (strSignalName != null) )
            {
                XPathNavigator xmlNodeList = m_xmlDocument.CreateNavigator();
                XPathNodeIterator xmlNodeIterator = xmlNodeList.Select("*//Msg");

                while (xmlNodeIterator.MoveNext())
                {
                    xmlNodeList = xmlNodeIterator.Current;

                    if (xmlNodeIterator.Current.GetAttribute("attID", "").CompareTo(strMessageId) == 0)
                    {
                        XPathNodeIterator xmlNodeIterator1 = xmlNodeList.Select("Sgns//Sgn");
                        while (xmlNodeIterator1.MoveNext())
                        {
                            xmlNodeList = xmlNodeIterator1.Current;
                            if (xmlNodeIterator1.Current.GetAttribute("attName", "").CompareTo(strSignalName) == 0)
                            {
                                // The cast to IHasXmlNode works because the navigator was made
                                // from an XmlDocument, so the matching XmlNode itself is returned
                                // and edits to it change the document.
                                return ((IHasXmlNode)xmlNodeList).GetNode();
                            }
                        }

                    }

                }
            }
            return null;
        }

        /// <summary>
        /// Gives the last child of the signal found by GetSgn, cast to XmlElement.
        /// </summary>
        public XmlElement GetLastSgnVar(string strMessageId, string strSignalName)
        {
            if( (strMessageId!=null) && (strSignalName != null))
            {
                XmlElement xmlElemntSgnVar = (XmlElement)(GetSgn(strMessageId,strSignalName)).LastChild;
                return xmlElemntSgnVar;
            }

            return null;
        }

        /// <summary>
        /// Every SgnVar child named "Com" of the matched signal gets strCommentary through the
        /// handler's WriteValue.
        /// </summary>
        public void SetCommentary(string strMessageId, string strSignalName, string strCommentary)
        {
            if( (strMessageId!=null) && (strSignalName != null) && (strCommentary != null))
            {
                XmlNode xmlNodeName = GetSgn(strMessageId,strSignalName);
                XPathNavigator xmlNodeList1 = xmlNodeName.CreateNavigator();
                XPathNodeIterator xmlNodeIterator1 = xmlNodeList1.Select("SgnVar");

                while (xmlNodeIterator1.MoveNext())
                {
                    xmlNodeList1 = xmlNodeIterator1.Current;
                    if (xmlNodeIterator1.Current.GetAttribute("attName", "").CompareTo("Com") == 0)
                    {
                        m_dSCDBC_HandlerXML.WriteValue(((IHasXmlNode)xmlNodeList1).GetNode(), strCommentary, 2);
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Returns a fresh iterator over the Sgns//Sgn descendants of the first Msg with matching
        /// attID, positioned before its first item, so callers must call MoveNext before reading
        /// Current. Null when the document or id is null or no message matches.
        /// </summary>
        public XPathNodeIterator GetSgns(string strMessageId)
        {
            if( (m_xmlDocument != null) && (strMessageId!=null) )
            {
                XPathNavigator xmlNodeList = m_xmlDocument.CreateNavigator();
                XPathNodeIterator xmlNodeIterator = xmlNodeList.Select("*//Msg");

                while(xmlNodeIterator.MoveNext())
                {
                    if(xmlNodeIterator.Current.GetAttribute("attID","").CompareTo(strMessageId)==0)
                    {
                        xmlNodeList = xmlNodeIterator.Current;
                        XPathNodeIterator xmlNodeIterator1 = xmlNodeList.Select("Sgns//Sgn");
                        return xmlNodeIterator1;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Collects the attVal text of every ModeVal SgnVar of the message whose value is 0 or
        /// more, keeping the text as strings. The &amp;&amp; means int.Parse only runs on SgnVars
        /// named ModeVal, and their attVal must parse as an integer.
        /// </summary>
        public ArrayList GetModes(string strMessageId)
        {
            if( (m_xmlDocument != null) && (strMessageId!=null))
            {
                XPathNodeIterator xmlNodeIterator = GetSgns(strMessageId);
                XPathNavigator xmlNodeList = m_xmlDocument.CreateNavigator();
                ArrayList arModeValue = new ArrayList();
                while(xmlNodeIterator.MoveNext())
                {
                    xmlNodeList = xmlNodeIterator.Current;
                    XPathNodeIterator xmlNodeItr = xmlNodeList.Select("SgnVar");

                    while(xmlNodeItr.MoveNext())
                    {
                        if(xmlNodeItr.Current.GetAttribute("attName","").CompareTo("ModeVal") == 0 && int.Parse(xmlNodeItr.Current.GetAttribute("attVal",""))>-1)
                        {
                            arModeValue.Add(xmlNodeItr.Current.GetAttribute("attVal",""));
                        }
                    }
                }
                return arModeValue;
            }
            return null;
        }

        /// <summary>
        /// Returns the attName of the first signal that has a SgnVar "Type" with attVal 1, an empty
        /// string if none does, or null when the document or id is null. As in GetModes, only
        /// "Type" values are parsed.
        /// </summary>
        public string GetModeSignal(string strMessageId)
        {
            if( (m_xmlDocument != null) && (strMessageId!=null))
            {
                XPathNodeIterator xmlNodeIterator = GetSgns(strMessageId);
                XPathNavigator xmlNodeList = m_xmlDocument.CreateNavigator();
                string strModeSignal = string.Empty;
                while(xmlNodeIterator.MoveNext())
                {
                    xmlNodeList = xmlNodeIterator.Current;
                    XPathNodeIterator xmlNodeItr = xmlNodeList.Select("SgnVar");
                    while(xmlNodeItr.MoveNext())
                    {
                        xmlNodeList = xmlNodeItr.Current;
                        if(xmlNodeItr.Current.GetAttribute("attName","").CompareTo("Type") == 0 && int.Parse(xmlNodeItr.Current.GetAttribute("attVal",""))==1)
                        {
                            strModeSignal = xmlNodeIterator.Current.GetAttribute("attName","");
                            return strModeSignal;
                        }
                    }
                }
                return strModeSignal;
            }
            return null;
        }

        /// <summary>
        /// Joins the RECUs values of all signals of a matching message with commas, e.g. two
        /// signals with "A" and "B" give "A,B". A matching message with no RECUs does not end the
        /// search, so a later Msg with the same attID is scanned too; an empty string comes back if
        /// none has any.
        /// </summary>
        public string GetRecus(string strMessageId)
        {
            if ((m_xmlDocument != null) && (strMessageId != null))
            {
                XPathNavigator xmlNodeList = m_xmlDocument.CreateNavigator();
                XPathNodeIterator xmlNodeIterator = xmlNodeList.Select("*//Msg");

                string strRecieverValue = string.Empty;
                while (xmlNodeIterator.MoveNext())
                {
                    if (xmlNodeIterator.Current.GetAttribute("attID", "").CompareTo(strMessageId) == 0)
                    {
                        xmlNodeList = xmlNodeIterator.Current;
                        XPathNodeIterator xmlNodeIterator1 = xmlNodeList.Select("Sgns//Sgn");
                        while (xmlNodeIterator1.MoveNext())
                        {
                            xmlNodeList = xmlNodeIterator1.Current;
                            XPathNodeIterator xmlNodeItr = xmlNodeList.Select("SgnVar");

                            while (xmlNodeItr.MoveNext())
                            {
                                if (xmlNodeItr.Current.GetAttribute("attName", "").CompareTo("RECUs") == 0)
                                {
                                    strRecieverValue = strRecieverValue + xmlNodeItr.Current.GetAttribute("attVal", "") + ",";
                                }
                            }
                        }
                        if (strRecieverValue.Length != 0)
                            return strRecieverValue = strRecieverValue.Substring(0, strRecieverValue.LastIndexOf(","));
                    }
                }
                return strRecieverValue;
            }
            return null;
        }

        /// <summary>
        /// Writes strIniVal into every SgnVar named "IniVal" of the matched signal; unlike
        /// SetCommentary, a null value is not filtered out here.
        /// </summary>
        public void SetIniVal(string strMessageId, string strSignalName, string strIniVal)
        {
            if( (strMessageId!=null) && (strSignalName != null) )
            {
                XmlElement xmlElementSgn = (XmlElement)GetSgn(strMessageId,strSignalName);
                XPathNavigator xmlNodeList = xmlElementSgn.CreateNavigator();
                XPathNodeIterator xmlNodeItr = xmlNodeList.Select("SgnVar");

                while(xmlNodeItr.MoveNext())
                {
                    if(xmlNodeItr.Current.GetAttribute("attName","").CompareTo("IniVal")==0)
                    {
                        xmlNodeList = xmlNodeItr.Current;
                        m_dSCDBC_HandlerXML.WriteValue(((IHasXmlNode)xmlNodeList).GetNode(), strIniVal, 2);
                    }
                }
            }
        }

        #endregion

    }
}
