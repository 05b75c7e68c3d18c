/*
 * Reads a replay file whose first line is a header, splits each later line at ';' into messages
 * and each message at ',' into fields, and appends the string form of each valid message to the
 * caller's list. A message that CANMessage rejects, or whose string form is empty, raises a
 * warning and adds nothing. SingleMessageRead fires once for each accepted message, and
 * StopRequest is checked only between lines.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CanReplay
{
    class CsvParser : CanReplayFileParser
    {
        readonly char[] CHRARR_FILE_COLUMN_SEPERATOR = {','};
        readonly char[] CHRARR_FILE_ROW_SEPERATOR = {';'};

        public override void ReadMessages(List<string> MessageStructList)
        {
            // A null list returns at once, before the file is validated or opened.
            if (MessageStructList == null)
                return;

            ValidateFile(FileName);
            StreamReader StreamReader = null;
            try
            {                
                // Passing true lets the reader detect the text encoding from a byte order mark.
                StreamReader = new StreamReader(FileName.Trim().ToString(), true);
                PositionToFirstMessage(StreamReader);
                BusManagerWrapper.DsCSVFileHandler DsCSVFileHandler = new BusManagerWrapper.DsCSVFileHandler();

                // Every message on the current line is finished before a stop request is seen.
                while (!StopRequest && !StreamReader.EndOfStream)
                {
                    //Row contain messages seperated by ';'
                    string csvRow = StreamReader.ReadLine();
                    if(! string.IsNullOrEmpty(csvRow))
                    {
                        // Empty pieces are dropped, so "m1;;m2;" yields two messages.
                        string[] csvMessages = csvRow.Split(CHRARR_FILE_ROW_SEPERATOR, StringSplitOptions.RemoveEmptyEntries);
                        
                        foreach(string csvMessage in csvMessages)
                        {
                            //message contains syntax seperated by ','
                            string[] csvMessageElements = csvMessage.Split(CHRARR_FILE_COLUMN_SEPERATOR, StringSplitOptions.RemoveEmptyEntries);
                            CANMessage canMessage = new CANMessage();
                            bool isValidCsvRow = canMessage.SetMessageData(csvMessageElements);
                            if( ! isValidCsvRow)
                            {
                                BusManagerWrapper.DsUtils.CreateWarning(BusManagerWrapper.DSErrorConstants.IDS_REPLAY_MESSAGEPARSE_ERROR);
                                BusManagerWrapper.DsUtils.SetStackTraceMessage("Skipping line : " + csvMessage);
                                continue;
                            }
                            
                            if (SingleMessageRead != null)
                            {
                                SingleMessageRead();
                            }
                        
                            string message = canMessage.ToString();
                            if (!string.IsNullOrEmpty(message))
                            {
                                MessageStructList.Add(message);
                            }
                            else
                            {
                                BusManagerWrapper.DsUtils.CreateWarning(BusManagerWrapper.DSErrorConstants.IDS_REPLAY_MESSAGEPARSE_ERROR);
                            }
                        }
                    }
                }                
            }
            catch (FileNotFoundException)
            {
                // The original exception is replaced by one carrying the localized file-not-found
                // message.
                throw new FileNotFoundException(BusManagerWrapper.GUIResource.STR_CANREPLAY_FILEPARSER_FileNotExists);
            }
            finally
            {
                // Closing in finally releases the file on a stop request, a normal end or an
                // exception.
                if (StreamReader != null)
                    StreamReader.Close();
            }
        }

        private void PositionToFirstMessage(StreamReader oStreamReader)
        {
            // On a freshly opened reader this is already the start; the header line is then read
            // and discarded, and on an empty file ReadLine just returns null.
            oStreamReader.BaseStream.Position = 0;
            //header is read , but not added to table because of its irregularity from row format
            oStreamReader.ReadLine();
        }

        public override event delReadMessageStruct SingleMessageRead;
    }
}
