/*
 * Carries the state of one CAN replay and passes it to the consumers listed in its CANReplayInfo.
 * It holds a BackgroundWorker along with error text, percent progress and a ReplayState, which
 * starts at NotStarted. Consumers see it through the read-only ICanReplayer view, while the
 * underscore properties let code holding the class type change those values. The constructor
 * leaves both the info and the worker null, so callers must set canReplayInfo and Worker before
 * notifying, stopping or reading the identifiers.
 */
using System.ComponentModel;


namespace CanReplay
{
    delegate void delReadMessageStruct();

    internal class CANReplayNotifier : ICanReplayer
    {
        string m_ErrorMsg;
        int m_PercentProgress;
        ReplayState m_ReplayState;
        CANReplayInfo m_CANReplayInfo;
        BackgroundWorker m_Worker;

        public CANReplayNotifier()
        {
            m_ErrorMsg = string.Empty;
            m_PercentProgress = 0;
            m_ReplayState = ReplayState.NotStarted;
            m_CANReplayInfo = null;
            m_Worker = null;
        }


        public void NotifyReplayUpdate()
        {
            // Consumers are visited in index order, and each ReplayUpdate call finishes on the
            // calling thread before the next consumer is called.
            int iConsumerCount = this.canReplayInfo.GetConsumerCount();
            for (int iCount = 0; iCount < iConsumerCount; iCount++)
            {
                IConsumer oConsumer = this.canReplayInfo.GetConsumerAt(iCount);
                if (oConsumer.EnableNotification)
                {
                    oConsumer.ReplayUpdate(this);
                }
            }
        }

        public void Stop()
        {
            if (IsRunning() == true)
            {
                // CancelAsync only requests cancellation and throws InvalidOperationException if
                // WorkerSupportsCancellation is false; the work ends only when the worker's own
                // code checks CancellationPending.
                m_Worker.CancelAsync();
            }
        }

        public bool IsRunning()
        {
            return m_Worker.IsBusy;
        }

        public CANReplayInfo canReplayInfo
        {
            get { return m_CANReplayInfo; }
            set { m_CANReplayInfo = value; }
        }

        public BackgroundWorker Worker
        {
            get { return m_Worker; }
            set { m_Worker = value; }
        }



        public string ControllerId
        {
            get { return m_CANReplayInfo.ControllerId; }
        }

        public string FilterId
        {
            get { return m_CANReplayInfo.FilterId; }
        }

        public int MessageNumber
        {
            get { return 0; }
        }

        public int TotalMessage
        {
            get { return 0; }
        }

        public int PercentageProgress
        {
            get { return m_PercentProgress; }
        }

        public string ErrorMsg
        {
            get { return m_ErrorMsg; }
        }

        public string FilePath
        {
            get { return m_CANReplayInfo.FileName; }
        }

        public ReplayState CANReplayState
        {
            get { return m_ReplayState; }
        }

        /// <summary>
        /// These setters back members that ICanReplayer exposes as read-only, so only code holding
        /// a CANReplayNotifier can change them.
        /// </summary>
        public string _ErrorMsg
	    {
		    set { m_ErrorMsg = value; }
            get { return m_ErrorMsg; }
	    }

        public int _PercentProgress
        {
            set { m_PercentProgress = value; }
            get { return m_PercentProgress; }
        }
        public ReplayState _ReplayStatus
        {
            set { m_ReplayState = value; }
            get { return m_ReplayState; }
        }

        }
    }
