/*
 * Holds one CAN message and converts it to and from comma-separated text. arrCANMessageItems fixes
 * the fields handled: SetMessageData reads them from a 12-column row, using each enum value as the
 * column index, and ToString writes time, ID and length as decimals followed by the data bytes as
 * a tagged hex string. The static helpers turn the two 32-bit data words into hex, cut the result
 * to the data length and wrap it as 0X...L.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace CanReplay
{
    public class CANMessage
    {
        #region Static Varibles

        /// <summary>
        /// The order here sets the ToString output; the enum's integer values are also the column
        /// indexes read by SetMessageData.
        /// </summary>
        private static BusManagerWrapper.ECANMessageField[] arrCANMessageItems =             
                            { BusManagerWrapper.ECANMessageField.Time, 
                              BusManagerWrapper.ECANMessageField.MsgID, 
                              BusManagerWrapper.ECANMessageField.DataLen, 
                              BusManagerWrapper.ECANMessageField.MsgData1, 
                              BusManagerWrapper.ECANMessageField.MsgData2};

        #endregion Static Varibles

        #region Member Variables

        private double m_dTime;
        private uint m_ui32CANUnqiueID;
        private uint m_ui32MsgID; 
        private sbyte m_byDirection; 
        private byte m_byDataLen; 
        private uint m_ui32MsgData1; 
        private uint m_ui32MsgData2; 
        private string m_sRawData;

        #endregion
        #region Public Properties

        public double DTime
        {
            get { return m_dTime; }
            set { m_dTime = value; }
        }

        public uint Ui32CANUnqiueID
        {
            get { return m_ui32CANUnqiueID; }
            set { m_ui32CANUnqiueID = value; }
        }

        public uint Ui32MsgID
        {
            get { return m_ui32MsgID; }
            set { m_ui32MsgID = value; }
        }

        public sbyte ByDirection
        {
            get { return m_byDirection; }
            set { m_byDirection = value; }
        }

        public byte ByDataLen
        {
            get { return m_byDataLen; }
            set { m_byDataLen = value; }
        }

        public uint Ui32MsgData1
        {
            get { return m_ui32MsgData1; }
            set { m_ui32MsgData1 = value; }
        }

        public uint Ui32MsgData2
        {
            get { return m_ui32MsgData2; }
            set { m_ui32MsgData2 = value; }
        }

        public string RawData
        {
            get { return m_sRawData; }
            set { m_sRawData = value; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            string sCANMessageItems = string.Empty;

            try
            {
                // A fixed "." decimal separator with no grouping keeps the text independent of the
                // user's culture.
                NumberFormatInfo objNFO = new NumberFormatInfo();
                objNFO.NumberDecimalSeparator = ".";
                objNFO.NumberGroupSeparator = "";

                foreach (BusManagerWrapper.ECANMessageField eCANMessageField in arrCANMessageItems)
                {
                    switch (eCANMessageField)
                    {
                        case BusManagerWrapper.ECANMessageField.Time:
                            sCANMessageItems += m_dTime.ToString(objNFO) + ",";
                            break;
                        case BusManagerWrapper.ECANMessageField.MsgID:
                            sCANMessageItems += m_ui32MsgID.ToString(objNFO) + ",";
                            break;
                        case BusManagerWrapper.ECANMessageField.DataLen:
                            sCANMessageItems += m_byDataLen.ToString(objNFO) + ",";
                            break;
                        case BusManagerWrapper.ECANMessageField.MsgData1:
                            // Both data words are written under MsgData1, so the MsgData2 entry
                            // falls to default and adds nothing; RawData, when set, is used as-is
                            // in place of the words. Example: time 1.5, ID 256, length 2 and data1
                            // 0x0000BBAA give "1.5,256,2,0XAABBL" on a little-endian machine.
                            sCANMessageItems += (m_sRawData == null) ? GetRawDataString(m_ui32MsgData1, m_ui32MsgData2, m_byDataLen, true) : AppendHexFormatTags(m_sRawData);
                            break;
                        default:
                            break;
                    }
                }

            }
            catch
            {
                // Any exception yields null rather than partial text.
                sCANMessageItems = null;
            }

            return sCANMessageItems;
        }

        /// <summary>
        /// GetRawDataString
        /// </summary>
        /// <param name="a_Data1"></param>
        /// <param name="a_Data2"></param>
        /// <param name="DataLen"></param>
        /// <param name="IsFormatNeeded"></param>
        /// <returns></returns>
        public static string GetRawDataString(uint a_Data1, uint a_Data2, byte DataLen, bool IsFormatNeeded)
        {
            string sRawDataTemp = string.Empty;
            string sRawDataTemp2 = string.Empty;
            string sData = string.Empty;
            string sData1 = string.Empty;
            string sRawData = string.Empty;

            try
            {
                // BitConverter uses machine byte order, so on a little-endian machine the low byte
                // of each word comes first in the hex string.
                byte[] ItemData1 = BitConverter.GetBytes(a_Data1);
                byte[] ItemData2 = BitConverter.GetBytes(a_Data2);

                for (int i = 0; i < (ItemData1.Length); i++)
                {
                    // Each byte becomes two upper-case hex digits, padded with a leading 0 when
                    // needed.
                    sData = ItemData1[i].ToString("X");
                    if (sData.Length == 1)
                        sData = "0" + sData;

                    sRawDataTemp += sData;
                }

                for (int j = 0; j < ItemData2.Length; j++)
                {
                    sData1 = ItemData2[j].ToString("X");
                    if (sData1.Length == 1)
                        sData1 = "0" + sData1;

                    sRawDataTemp2 += sData1;
                }

                // Always 16 characters, that is 8 bytes, before trimming.
                sRawData = sRawDataTemp + sRawDataTemp2;

                int iDataLen = System.Convert.ToInt16(DataLen);
                // Lengths of 0 or above 8 pass through GetRequiredDataBytesString unchanged and
                // keep all 16 characters; without formatting, the full string is returned with no
                // tags.
                if (IsFormatNeeded && iDataLen != 8)
                {
                    sRawData = GetRequiredDataBytesString(sRawData, iDataLen);
                }
            }
            catch
            {
                sRawData = string.Empty;
            }

            if (IsFormatNeeded)
                return AppendHexFormatTags(sRawData);
            else
                return sRawData;
        }

        /// <summary>
        /// AppendHexFormatTags
        /// </summary>
        /// <param name="a_sData"></param>
        /// <returns></returns>
        public static string AppendHexFormatTags(string a_sData)
        {
            string sData = string.Empty;

            try
            {
                // A null input yields "0XL", since concatenation treats null as empty.
                sData = "0X";
                sData += a_sData;
                sData += "L";
            }
            catch
            {
                sData = string.Empty;
            }

            return sData;
        }

        public static string GetRequiredDataBytesString(string DataString, int DataLength)
        {
            string returnString = DataString;

            try
            {
                // Keeps two hex characters per byte; for example, length 3 keeps 6 characters.
                if ((DataLength > 0) && (DataLength <= 8))
                {
                    int noOfCharsToRetain = DataLength * 2;
                    // Remove throws when the string is shorter than the kept count, e.g. "AABBCC"
                    // with length 4; the catch then returns the input unchanged.
                    returnString = returnString.Remove(noOfCharsToRetain);
                }
            }
            catch
            {

            }
            return returnString;
        }

        /// <summary>
        /// SetMessageData
        /// </summary>
        /// <param name="a_ItemData"></param>
        /// <returns></returns>
        public bool SetMessageData(string[] a_ItemData)
        {
            // A row with any other column count is rejected before any field changes.
            if (a_ItemData.Length != 12)
            {
                return false;
            }

            bool bResult = true;
            NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
            numberFormatInfo.NumberDecimalSeparator = ".";
            numberFormatInfo.NumberGroupSeparator = "";

            // Fields assigned before a failing conversion keep their new values even though false
            // is returned.
            try
            {
                string itemData;
                foreach (BusManagerWrapper.ECANMessageField eCANMessageField in arrCANMessageItems)
                {
                    if (eCANMessageField == BusManagerWrapper.ECANMessageField.None || ((int)eCANMessageField) < a_ItemData.Length)
                    {
                        itemData = a_ItemData[(int)eCANMessageField];
                        switch (eCANMessageField)
                        {
                            case BusManagerWrapper.ECANMessageField.Time:
                                // Time is parsed with "." as the decimal separator; the integer
                                // fields use Convert with the current culture and throw on
                                // overflow, e.g. a length above 255.
                                DTime = System.Convert.ToDouble(itemData, numberFormatInfo);
                                break;
                            case BusManagerWrapper.ECANMessageField.MsgID:
                                Ui32MsgID = System.Convert.ToUInt32(itemData);
                                break;
                            case BusManagerWrapper.ECANMessageField.DataLen:
                                ByDataLen = System.Convert.ToByte(itemData);
                                break;
                            case BusManagerWrapper.ECANMessageField.MsgData1:
                                Ui32MsgData1 = System.Convert.ToUInt32(itemData);
                                break;
                            case BusManagerWrapper.ECANMessageField.MsgData2:
                                Ui32MsgData2 = System.Convert.ToUInt32(itemData);
                                break;
                            default:
                                break;
                        }
                    }
                }

            }
            catch (System.InvalidCastException)
            {
                bResult = false;
            }
            catch (System.Exception)
            {
                bResult = false;
            }

            return bResult;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// CANMessage
        /// </summary>
        public CANMessage()
        {

        }

        #endregion

    }
}
