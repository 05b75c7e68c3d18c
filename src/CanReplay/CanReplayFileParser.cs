using System;
using System.IO;
using System.Collections.Generic;

namespace CanReplay
{
    /// <summary>
    /// Defines the shared shape of a CAN replay file reader and a factory that picks the concrete
    /// reader by file extension. A caller gets a parser from GetParserObject, which validates the
    /// path and sets FileName. The caller then calls ReadMessages, subscribes to SingleMessageRead
    /// for per-message callbacks, and can set StopRequest to end reading early.
    /// </summary>
    internal abstract class CanReplayFileParser
    {
        public CanReplayFileParser()
        {
            m_bStopRequest = false;
            m_strFileName = string.Empty;
        }

        public bool StopRequest
        {
            set
            {
                m_bStopRequest = value;
            }
            get
            {
                return m_bStopRequest;
            }
        }

        public string FileName
        {
            set
            {
                m_strFileName = value;
            }
            get
            {
                return m_strFileName;
            }
        }

        /// <summary>
        /// The extension is lowercased and trimmed, so ".CSV" and ".Asc" are matched too. Any other
        /// extension, or no extension, throws.
        /// </summary>
        public static CanReplayFileParser GetParserObject(string FilePath)
        {
            CanReplayFileParser oParser = null;

            ValidateFile(FilePath);
            string sExtension = (System.IO.Path.GetExtension(FilePath).ToLower().Trim());
            if (sExtension == STR_FILE_EXTENSION_CSV)
            {
                oParser = new CsvParser();
                oParser.FileName = FilePath;
            }
            else if (sExtension == STR_FILE_EXTENSION_ASC)
            {
                oParser = new BusManagerWrapper.VectorParser();
                oParser.FileName = FilePath;
            }
            else
            {
                throw new Exception(BusManagerWrapper.GUIResource.STR_CANREPLAY_FILEPARSER_InvalidExtension);
            }
            return oParser;
        }

        public abstract void ReadMessages(List<string> oMessageStructList);
        public abstract event delReadMessageStruct SingleMessageRead;

        /// <summary>
        /// An empty or null path throws a plain Exception, while a path that does not exist throws
        /// FileNotFoundException. Both use resource messages.
        /// </summary>
        public static void ValidateFile(string FileName)
        {
            if (string.IsNullOrEmpty(FileName))
            {
                throw new Exception(BusManagerWrapper.GUIResource.STR_CANREPLAY_FILEPARSER_FilePathEmpty);
            }

            if (false == System.IO.File.Exists(FileName))
            {
                throw new FileNotFoundException(BusManagerWrapper.GUIResource.STR_CANREPLAY_FILEPARSER_FileNotExists);
            }
        }

        /// <summary>
        /// Reads to the end, counting each ReadLine, so "a\nb\nc" and "a\nb\nc\n" both count 3. The
        /// base stream position is set to 0 both before and after counting.
        /// </summary>
        public static int GetLineCount(StreamReader oStreamReader)
        {
            int TotalLines = 0;

            oStreamReader.BaseStream.Position = 0;
            while (false == oStreamReader.EndOfStream)
            {
                oStreamReader.ReadLine();
                TotalLines++;
            }
            oStreamReader.BaseStream.Position = 0;
            return TotalLines;
        }
        private const string STR_FILE_EXTENSION_CSV = ".csv";
        private const string STR_FILE_EXTENSION_ASC = ".asc";

        private bool m_bStopRequest;
        private string m_strFileName;
    }
}
