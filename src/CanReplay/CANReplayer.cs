using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using BusManagerWrapper;                

namespace CanReplay
{
    /// <summary>
    /// Class for reading CAN messages from a replay file and passing them to the replay component.
    /// </summary>
    class CANReplayer
    {
        /// <summary>
        /// Member variable for passing the Id of CAN Replay Controller
        /// </summary>
        private CANReplayInfo m_oCANReplayInfo;

        /// <summary>
        ///  Member variable for going back to UI Thread after Run
        /// </summary>
        private DoWorkEventArgs m_DoWorkEventArgs;

        /// <summary>
        ///  Member variable for reporting progress while reading the replay file
        /// </summary>
        private BackgroundWorker m_Worker;

        /// <summary>
        /// Member variable for holding the file read error message
        /// </summary>
        private string m_FileReadErrorMessage;

        /// <summary>
        /// Member variable for the replay file parser
        /// </summary>
        private CanReplayFileParser m_CanReplayFileParser;

        /// <summary>
        /// Constructor for initializing the replay information
        /// </summary>
        /// <param name="oCANReplayInfo"></param>
        public CANReplayer(CANReplayInfo oCANReplayInfo)
        {
            m_oCANReplayInfo = oCANReplayInfo;
        }

		/// <summary>
		/// This function is used to pass the messages list to replay COM class
		/// </summary>
		/// <param name="l_listMessages">List of source application based send messages</param>
		/// <returns></returns>
        private bool SendMessages(List<string> l_listMessages)
        {
            bool bIsSuccess = false;
            try
            {
                // The array and the count both come from the same list, so they always agree.
                bIsSuccess = m_oCANReplayInfo.CANReplay.ReplayMessages(
                    m_oCANReplayInfo.ControllerId,
                    m_oCANReplayInfo.StartPathFreeRawMessages,
                    m_oCANReplayInfo.SDFFilePath,
                    m_oCANReplayInfo.ReplaySettings,
                    l_listMessages.ToArray(),
                    l_listMessages.Count,
                    m_oCANReplayInfo.IsFinished);
            } 
            catch (Exception)
            {
                bIsSuccess = false;
                // Any exception from the replay component is reported with the controller id and
                // turned into false. The exception never reaches Run.
                BusManagerWrapper.DsUtils.ShowError(DSErrorConstants.IDS_REPLAY_UNEXPECTEDERROR, m_oCANReplayInfo.ControllerId);
            }
            return bIsSuccess;
        }

        /// <summary>
		/// This function will start the Complete processing.
		/// It reads the messages from the file and passes them to the replay component.
		/// </summary>
		/// <param name="oWorker">BackgroundWorker</param>
		/// <param name="oDoWorkEventArgs">DoWorkEventArgs</param>
        public void Run(BackgroundWorker oWorker, DoWorkEventArgs oDoWorkEventArgs)
        {
            // Created outside the try so that finally can always send it, even when creating the
            // parser fails.
            List<string> listMessages = new List<string>();
            try
            {
                // Stored before parsing because ReadLine reads both fields from inside the parser
                // callback.
                m_Worker = oWorker;
                m_DoWorkEventArgs = oDoWorkEventArgs;

                //Object to read messages
                m_CanReplayFileParser = CanReplayFileParser.GetParserObject(m_oCANReplayInfo.FileName);
                // Must be attached before ReadMessages. The parser raises it once per message, and
                // it drives the cancel check and the progress reports.
                m_CanReplayFileParser.SingleMessageRead += new delReadMessageStruct(ReadLine);
                m_CanReplayFileParser.ReadMessages(listMessages);
            }
            catch (FileNotFoundException)
            {
                // File errors are reported without a controller id, unlike replay failures.
                BusManagerWrapper.DsUtils.ShowError(DSErrorConstants.IDS_REPLAY_FILENOTFOUND_ERROR, string.Empty);
            }
            catch (System.IO.IOException IOException)
            {
                BusManagerWrapper.DsUtils.ShowError(DSErrorConstants.IDS_IOEXCEPTION, string.Empty);
                // Only IO failures also record the exception text as stack trace detail.
                BusManagerWrapper.DsUtils.SetStackTraceMessage(IOException.Message);
            }
            catch (Exception)
            {
                BusManagerWrapper.DsUtils.ShowError(DSErrorConstants.IDS_REPLAY_UNEXPECTEDERROR, string.Empty);
            }
            finally
            {
                // Runs in finally so that messages read before a cancel or a failure are still
                // passed to the replay component. A partial list is sent as it is, and an empty
                // list is sent with a count of zero.
                SendMessages(listMessages);
                //Make Flag sate as finished.
                if (!m_Worker.CancellationPending)
                {
                    // Set only when no cancel is pending, so the Stopped result written by
                    // ReadLine is kept.
                    m_DoWorkEventArgs.Result = ReplayState.Finished;
                }
            }
        }

        /// <summary>
		/// Process messages file contents single by single
		/// </summary>
        private void ReadLine()
        {
            // Worker should be notified if UI wants to cancel in worker.
            m_DoWorkEventArgs.Cancel = m_Worker.CancellationPending;
            // Tells the parser to stop on the same read that sees the cancel. Setting Cancel on
            // the event args lets the worker's completion handler see the run as cancelled.
            m_CanReplayFileParser.StopRequest = m_DoWorkEventArgs.Cancel;
            if (m_CanReplayFileParser.StopRequest)
            {
                //Make the ouput message as stopped incase of UI cancel.
                m_DoWorkEventArgs.Result = ReplayState.Stopped;
                // No further progress is reported once a stop has been requested.
                return;
            }
            // Notify UI thread of file reading status
            m_Worker.ReportProgress(0);
        }

        /// <summary>
        /// Decalring the property for giving member variable to outside caller
        /// </summary>   
        public CANReplayInfo canReplayInfo
        {            
            get
            {
                return m_oCANReplayInfo;
            }
        }

        /// <summary>
        /// Decalring the property for giving member variable to outside caller
        /// </summary>
        public string FileReadErrorMsg
        {
            get {
                return m_FileReadErrorMessage;
            }
        }

        /// <summary>
        /// Decalring the property for giving member variable to outside caller
        /// </summary>
        public string ControllerId
        {
            get { return m_oCANReplayInfo.ControllerId; }
        }

        /// <summary>
        /// Decalring the property for giving member variable to outside caller
        /// </summary>
        public string FilterId
        {
            get { return m_oCANReplayInfo.FilterId; }
        }

        /// <summary>
        /// Decalring the property for giving member variable to outside caller
        /// </summary>
        public string FileName
        {
            get { return m_oCANReplayInfo.FileName; }
        }
    } /* End of CANReplayer */
} /* End of CanReplay */
