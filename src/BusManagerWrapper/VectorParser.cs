/*
 * Reads a space-separated CAN log file line by line and turns each valid line into a CANMessage.
 * Each message is reported through SingleMessageRead, then added to the caller's list as its
 * string form. ReadMessages drives the loop and stops early when StopRequest is set.
 * ParseMsgAndGetMsgStructure checks each line with IsValidCANMessage, then converts its columns.
 * Lines that fail the check or fail to convert are skipped instead of ending the read. The
 * expected layout is time, unique ID, hex message ID, direction, a type token ending in "d", data
 * length, and then exactly that many data tokens.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BusManagerWrapper
{
    internal class VectorParser : CanReplay.CanReplayFileParser
    {
        /// <summary>
        /// The list may be null, in which case lines are still parsed and SingleMessageRead still
        /// fires, but nothing is collected. StopRequest is checked before each line, so setting it
        /// ends the read after the current line.
        /// </summary>
        public override void ReadMessages(List<string> MessageStructList)
        {
            StreamReader oStreamReader = null;
            CanReplay.CANMessage oCANMessageStruct;

            CanReplay.CanReplayFileParser.ValidateFile(FileName);
            try
            {
                oStreamReader = new StreamReader(this.FileName.Trim());
                oStreamReader.BaseStream.Position = 0;
                while ((false == StopRequest) && (false == oStreamReader.EndOfStream))
                {
                    string sMessage = oStreamReader.ReadLine();

                    if (false == string.IsNullOrEmpty(sMessage))
                    {
                        oCANMessageStruct = ParseMsgAndGetMsgStructure(sMessage);
                        if (null == oCANMessageStruct)
                        {
                            //skipping the message
                            DsUtils.SetStackTraceMessage("Skipping the line : " + sMessage);                       
                            continue;
                        }
                        // The event fires before the string conversion, so a message whose string
                        // form is empty is still reported even though it is left out of the list.
                        if (null != SingleMessageRead)
                        {
                            SingleMessageRead();
                        }
                        if (null != MessageStructList)
                        {
                            string SingleMessageString = oCANMessageStruct.ToString();
                            if (string.IsNullOrEmpty(SingleMessageString))
                            {
                                DsUtils.CreateWarning(DSErrorConstants.IDS_REPLAY_MESSAGEPARSE_ERROR);
                                continue;
                            }
                            MessageStructList.Add(SingleMessageString);                            
                        }
                    }
                }                
            }
            catch (System.IO.FileNotFoundException ex)
            {
                // A missing file found at open time is rethrown with the resource message, which
                // matches the message ValidateFile uses.
                throw new FileNotFoundException(BusManagerWrapper.GUIResource.STR_CANREPLAY_FILEPARSER_FileNotExists);
            }
            finally
            {
                if (null!= oStreamReader)
                {
                    oStreamReader.Close();
                }
            }
        }      

        /// <summary>
        /// Returns null for any line that fails validation or conversion. For example, "0.0123 1
        /// 1A3x Rx d 2 01 FF" splits into 8 tokens, which equals 6 plus the length 2. It gives time
        /// 0.0123, unique ID 1, message ID 0x1A3 with the trailing x trimmed, direction 0, length 2
        /// and raw data "01FF".
        /// </summary>
        private CanReplay.CANMessage ParseMsgAndGetMsgStructure(string sMessage)
        {
            string[] arrMessage;
            CanReplay.CANMessage oCANMsgStruct;

            // RemoveEmptyEntries makes runs of spaces act as a single separator, so column
            // positions do not depend on alignment padding.
            arrMessage = sMessage.Split(STR_FILE_COLUMN_SEPERATOR.ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
            oCANMsgStruct = new CanReplay.CANMessage();
            if (true == IsValidCANMessage(arrMessage))
            {
                // A fixed "." decimal separator makes the timestamp parse the same way under any
                // current culture.
                System.Globalization.NumberFormatInfo oNFI = new System.Globalization.NumberFormatInfo();
                oNFI.NumberDecimalSeparator = ".";
                oNFI.NumberGroupSeparator = "";
                string Direction;

                try
                {
                    Direction = arrMessage[3].ToLower();               
                    oCANMsgStruct.DTime = Convert.ToDouble(arrMessage[0],oNFI);
                    oCANMsgStruct.Ui32CANUnqiueID = Convert.ToUInt32(arrMessage[1]);
                    if (arrMessage[2].Contains(STR_MSG_TYPE_CANEXTENDED_MESSAGE.ToString()) )
                    {
                        oCANMsgStruct.Ui32MsgID =  uint.Parse(arrMessage[2].TrimEnd(STR_MSG_TYPE_CANEXTENDED_MESSAGE), System.Globalization.NumberStyles.HexNumber);
                    }
                    else
                    {
                        oCANMsgStruct.Ui32MsgID =  uint.Parse(arrMessage[2], System.Globalization.NumberStyles.HexNumber);
                    }
                    // Only an exact lowercase "rx" maps to 0. Every other direction that passed
                    // IsValidDirection, such as "tx", maps to 1.
                    oCANMsgStruct.ByDirection = Convert.ToSByte((Direction == STR_MSG_DIRECTION_RX) ? 0x00 : 0x01);//0x01 for tx                 
                    oCANMsgStruct.ByDataLen = Convert.ToByte(arrMessage[5]);
                    oCANMsgStruct.RawData = GetRawData(RawDataStartIndex, arrMessage.Length, arrMessage);
                }
                catch (System.FormatException ex)
				{
                    DsUtils.CreateWarning(DSErrorConstants.IDS_REPLAY_MESSAGEPARSE_ERROR);
                    oCANMsgStruct = null;
                }
                catch (System.OverflowException ex)
				{
                    DsUtils.CreateWarning(DSErrorConstants.IDS_REPLAY_MESSAGEPARSE_ERROR);
                    oCANMsgStruct = null;
                }
                catch(Exception ex)
				{
                    DsUtils.CreateWarning(DSErrorConstants.IDS_REPLAY_MESSAGEPARSE_ERROR);
                    oCANMsgStruct = null;
                }
            }
            else
            {
                oCANMsgStruct = null;
            }
            return oCANMsgStruct;
        }

        /// <summary>
        /// Concatenates the data tokens with no separator, so "01" and "FF" become "01FF". The
        /// empty catch means any failure returns whatever was built so far.
        /// </summary>
        private string GetRawData(int StartIndex, int ArrLen, string[] arrMessage)
        {
            string RawData = string.Empty;

            try
            {
                for (int Index = StartIndex ; Index < ArrLen ; Index++)
                {
                    RawData += arrMessage[Index];
                }
            }
            catch
            {
            }
            return RawData;
        }

        /// <summary>
        /// The token count must equal 6 plus the declared length, so a line with missing or extra
        /// data bytes is rejected. A line with fewer than 6 tokens, or a non-numeric length, throws
        /// inside the check and returns false.
        /// </summary>
        private bool IsValidCANMessage(string[] arrMessage)
        {
            try
            {
                if (arrMessage.Length == (RawDataStartIndex + Convert.ToInt32(arrMessage[5])) && arrMessage[0].Contains(".") && 
                    arrMessage[4].EndsWith(STR_MSG_TYPE_CAN_MESSAGE) && IsValidDirection(arrMessage[3]))
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// The check ignores case and accepts any token that contains an X and starts with R or T,
        /// such as "Rx" or "TX".
        /// </summary>
        private bool IsValidDirection(string Direction)
        {
            string TempDirection = Direction.ToUpper();
            bool blnFlag = TempDirection.Contains("X");
            if (blnFlag == true)
            {
               
                blnFlag = (TempDirection.StartsWith("R",true,null) || TempDirection.StartsWith("T",true,null)) ? true : false ;
            }

            return blnFlag;            
        }

        private const string STR_FILE_COLUMN_SEPERATOR = " ";
        private const string STR_MSG_TYPE_CAN_MESSAGE = "d";
        private const string STR_MSG_DIRECTION_TX = "tx";
        private const string STR_MSG_DIRECTION_RX = "rx";
        private const string STR_FILE_EXTENSION_TXT = ".txt";
        private const char STR_MSG_TYPE_CANEXTENDED_MESSAGE = 'x';
        private const int RawDataStartIndex = 6;

        public override event CanReplay.delReadMessageStruct SingleMessageRead;
    }
}
