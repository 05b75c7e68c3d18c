/*
 * Holds one CAN message record as public fields: message ID, direction, data length, unique CAN
 * ID, two 32-bit data words, absolute and delta time, and the Dppf, priority, source and PS
 * values, plus a row index.
 */
using System;


namespace BusManagerWrapper
{
    public class MessageStruct
    {
        /// <summary>
        /// Stays -1 until a row index is assigned through RowIndex.
        /// </summary>
        private Int32 m_RowIndex = -1;

        public string m_RawData = string.Empty;

        public UInt32 m_ui32MsgID;      // MessageID
        public SByte m_byDirection;   // TX/RX
        public byte m_byDataLen;      // DLC Length
        public UInt32 m_ui32CANUnqiueID;// CANId
        public UInt32 m_ui32MsgData1;   // Message Data1
        public UInt32 m_ui32MsgData2;    // Message Data2
        public double m_dTime;           // Message Time
        public double m_dDeltatime;      // Delta time
        public UInt32 m_ui32Dppf;      // Destination address
        public SByte m_byPrio;         // priority
        public SByte m_bySource;       // source address
        public SByte m_byPs;           // PS address

        public int RowIndex
        {
            get { return m_RowIndex; }
            set { m_RowIndex = value; }
        }

        /// <summary>
        /// Concatenates each field's decimal text with no separator, so different records can give
        /// the same string: ID 12 with direction 3 and ID 1 with direction 23 both start '123'. The
        /// doubles use current culture formatting.
        /// </summary>
        public override string ToString()
        {
            string retVal = string.Empty;

            retVal += m_ui32MsgID.ToString();
            retVal += m_byDirection.ToString();
            retVal += m_byDataLen.ToString();
            retVal += m_ui32CANUnqiueID.ToString();
            retVal += m_ui32MsgData1.ToString();
            retVal += m_ui32MsgData2.ToString();
            retVal += m_dTime.ToString();
            retVal += m_dDeltatime.ToString();
            retVal += m_ui32Dppf.ToString();
            retVal += m_byPrio.ToString();
            retVal += m_bySource.ToString();
            retVal += m_byPs.ToString();
            return retVal;
        }


    }
}
