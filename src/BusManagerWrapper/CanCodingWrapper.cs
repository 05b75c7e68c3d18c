using System;
using System.Collections.Generic;
using System.Globalization;
using dSPACE.CANMMGUI.DSElements;

namespace BusManagerWrapper.CanCoding
{
    /// <summary>
    /// Name and physical value of one signal of a monitored frame.
    /// </summary>
    public class SignalInfo
    {
        public string SignalName;
        public string SignalValue;
    }

    /// <summary>
    /// Decodes monitored frames into their signals, and encodes a message from its signals'
    /// initial values, after the signal definitions of the open document (start bit, length, byte
    /// order, factor, offset).
    /// </summary>
    public static class CanCodingWrapper
    {
        /// <summary>
        /// Decodes the frame's data bytes (its data words, or its raw hex text when it has one) into
        /// the values of the signals its message defines; false when the document has no such message.
        /// </summary>
        public static bool GetSignalsInfo(MessageStruct a_Msg, out List<SignalInfo> a_SignalInfoList)
        {
            a_SignalInfoList = null;
            DSRTIMessage oMessage = DsUtils.GetRTIMessage(a_Msg.m_ui32CANUnqiueID, a_Msg.m_ui32MsgID);
            if (oMessage == null || oMessage.m_Signals == null || oMessage.m_Signals.SignalList == null)
            {
                return false;
            }
            byte[] arrData = new byte[8];
            BitConverter.GetBytes(a_Msg.m_ui32MsgData1).CopyTo(arrData, 0);
            BitConverter.GetBytes(a_Msg.m_ui32MsgData2).CopyTo(arrData, 4);
            // A row being expanded passes its shown data as hex text ("0132") instead of the words.
            for (int i = 0; i < 8 && 2 * i + 2 <= a_Msg.m_RawData.Length; i++)
                arrData[i] = Convert.ToByte(a_Msg.m_RawData.Substring(2 * i, 2), 16);
            a_SignalInfoList = new List<SignalInfo>();
            foreach (DSRTISignal oSignal in oMessage.m_Signals.SignalList)
            {
                SignalInfo oInfo = new SignalInfo();
                oInfo.SignalName = oSignal.m_sName;
                double dValue = GetRawValue(arrData, oSignal) * GetParam(oSignal, "Fac", 1) + GetParam(oSignal, "Offs", 0);
                oInfo.SignalValue = dValue.ToString(CultureInfo.InvariantCulture);
                a_SignalInfoList.Add(oInfo);
            }
            return true;
        }

        /// <summary>
        /// The values of a frame whose signal rows already exist; decoded as GetSignalsInfo does.
        /// </summary>
        public static bool GetSignalsInfoEx(MessageStruct a_Msg, out List<SignalInfo> a_SignalInfoList)
        {
            return GetSignalsInfo(a_Msg, out a_SignalInfoList);
        }

        /// <summary>
        /// The data bytes of the message with each signal at its initial value.
        /// </summary>
        public static byte[] GetEncodedMessage(DSRTIMessage a_Message)
        {
            byte[] arrData = new byte[8];
            if (a_Message == null || a_Message.m_Signals == null || a_Message.m_Signals.SignalList == null)
            {
                return arrData;
            }
            foreach (DSRTISignal oSignal in a_Message.m_Signals.SignalList)
            {
                double dRaw = (GetParam(oSignal, "IniVal", 0) - GetParam(oSignal, "Offs", 0)) / GetParam(oSignal, "Fac", 1);
                ulong ulRaw = (ulong)(long)Math.Round(dRaw);
                int[] arrBits = GetBitPositions(oSignal);
                // The bit positions run from the most significant bit of the value to the least.
                for (int i = 0; i < arrBits.Length; i++)
                {
                    if (((ulRaw >> (arrBits.Length - 1 - i)) & 1) != 0 && arrBits[i] >= 0 && arrBits[i] < 64)
                    {
                        arrData[arrBits[i] / 8] |= (byte)(1 << (arrBits[i] % 8));
                    }
                }
            }
            return arrData;
        }

        private static ulong GetRawValue(byte[] a_arrData, DSRTISignal a_Signal)
        {
            ulong ulRaw = 0;
            foreach (int iBit in GetBitPositions(a_Signal))
            {
                ulRaw <<= 1;
                if (iBit >= 0 && iBit < 64 && (a_arrData[iBit / 8] & (1 << (iBit % 8))) != 0)
                {
                    ulRaw |= 1;
                }
            }
            return ulRaw;
        }

        /// <summary>
        /// Bit positions of the signal, most significant first. Intel signals start at their least
        /// significant bit and run upwards; Motorola signals start at their most significant bit
        /// and run down through each byte into the next.
        /// </summary>
        private static int[] GetBitPositions(DSRTISignal a_Signal)
        {
            int iLength = (int)GetParam(a_Signal, "Len", 0);
            int iStartBit = a_Signal.m_DBSignal != null ? a_Signal.m_DBSignal.m_iStartBit : a_Signal.m_iStartBit;
            int[] arrBits = new int[Math.Max(0, Math.Min(iLength, 64))];
            bool bMotorola = a_Signal.m_DBSignal != null && a_Signal.m_DBSignal["ByteOrder"] != null
                && a_Signal.m_DBSignal["ByteOrder"].m_sParamValue.StartsWith("M", StringComparison.OrdinalIgnoreCase);
            int iBit = iStartBit;
            for (int i = 0; i < arrBits.Length; i++)
            {
                if (bMotorola)
                {
                    arrBits[i] = iBit;
                    iBit = (iBit % 8 == 0) ? iBit + 15 : iBit - 1;
                }
                else
                {
                    arrBits[arrBits.Length - 1 - i] = iStartBit + i;
                }
            }
            return arrBits;
        }

        private static double GetParam(DSRTISignal a_Signal, string a_sName, double a_dDefault)
        {
            double dValue;
            if (a_Signal.m_DBSignal == null || a_Signal.m_DBSignal[a_sName] == null
                || !double.TryParse(a_Signal.m_DBSignal[a_sName].m_sParamValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue))
            {
                return a_dDefault;
            }
            return dValue;
        }
    }
}
