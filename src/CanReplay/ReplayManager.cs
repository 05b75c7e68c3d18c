/*
 * Keeps a registry of CAN replays, each running on its own BackgroundWorker and tracked by a
 * CANReplayNotifier held in a Hashtable keyed by that worker. Callers address a replay by
 * controller and filter id, and those lookups scan the table's values and take the first match;
 * worker events find their entry by the worker key instead. StartReplay registers the notifier
 * before starting the worker so the DoWork, ProgressChanged and RunWorkerCompleted handlers can
 * find it. Those handlers move the replay state through Ready and Running to Stopped, Finished or
 * the worker's result. One static instance serves every caller, and enumerating it yields each
 * replay's CANReplayInfo.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using PDU;
using MAX;
using BusEmulatorServiceSupportLib;

namespace CanReplay
{
    internal sealed class ReplayManager : System.Collections.IEnumerable
    {

        public static readonly ReplayManager instance = new ReplayManager();

        /// <summary>
        /// Only SaveCANReplayNotifier adds entries, and it first removes any entry for the same
        /// controller and filter id, so each pair has at most one entry.
        /// </summary>
        private Hashtable m_htCANReplayNotifier;


        private System.Collections.IEnumerator m_Enumerator;

        private ReplayManager()
        {
            m_htCANReplayNotifier = new Hashtable();
            m_Enumerator = m_htCANReplayNotifier.Values.GetEnumerator();

        }

        /// <summary>
        /// Replaces any existing entry for the pair with a new notifier keyed by the new worker.
        /// StartReplay calls this only when the pair is not running, and the old worker is dropped
        /// from the table, not stopped.
        /// </summary>
        private void SaveCANReplayNotifier(CANReplayInfo oCANReplayInfo, BackgroundWorker oWorker, ReplayState oReplayState)
        {
            CANReplayNotifier oCANReplayNotifier = GetCANReplayNotifier(oCANReplayInfo.ControllerId, oCANReplayInfo.FilterId);
            if (oCANReplayNotifier != null)
            {
                m_htCANReplayNotifier.Remove(oCANReplayNotifier.Worker);
            }
            oCANReplayNotifier = new CANReplayNotifier();
            oCANReplayNotifier.canReplayInfo = oCANReplayInfo;
            oCANReplayNotifier._ReplayStatus = oReplayState;
            oCANReplayNotifier.Worker = oWorker;
            m_htCANReplayNotifier[oWorker] = oCANReplayNotifier;
        }


        /// <summary>
        /// Returns null for a worker with no entry, for example one removed by RemoveReplay or
        /// replaced by a later start.
        /// </summary>
        private CANReplayNotifier GetCANReplayNotifier(BackgroundWorker oWorker)
        {
            CANReplayNotifier oCANReplayNotifier = null;
            if (m_htCANReplayNotifier.ContainsKey(oWorker))
            {
                oCANReplayNotifier = m_htCANReplayNotifier[oWorker] as CANReplayNotifier;
            }
            return oCANReplayNotifier;
        }

        /// <summary>
        /// The ids are compared with string ==, so matching is exact and case-sensitive. Each call
        /// scans every entry.
        /// </summary>
        private CANReplayNotifier GetCANReplayNotifier(string ControllerId, string FilterId)
        {
            CANReplayNotifier oCANReplayNotifier = null;
            foreach (CANReplayNotifier oCANReplayNotifierValue in m_htCANReplayNotifier.Values)
            {
                if (oCANReplayNotifierValue != null && oCANReplayNotifierValue.canReplayInfo.ControllerId == ControllerId
                    && oCANReplayNotifierValue.canReplayInfo.FilterId == FilterId)
                {
                    oCANReplayNotifier = oCANReplayNotifierValue;
                    break;
                }
            }
            return oCANReplayNotifier;
        }


        private void RemoveRelayerInfo(BackgroundWorker oWorker)
        {
            if (m_htCANReplayNotifier.ContainsKey(oWorker))
            {
                m_htCANReplayNotifier.Remove(oWorker);
            }
        }


        /// <summary>
        /// A cancelled worker is marked Stopped; otherwise e.Result is unboxed to ReplayState.
        /// Reading Result throws when DoWork threw, and unboxing throws when Result is null or
        /// another type, so the catch marks those runs Finished.
        /// </summary>
        private void oWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker oWorker = sender as BackgroundWorker;
            CANReplayNotifier oCANReplayNotifier = null;

            try
            {
                oCANReplayNotifier = GetCANReplayNotifier(oWorker);
                if (oCANReplayNotifier != null)
                {
                    oCANReplayNotifier._ReplayStatus = e.Cancelled ? ReplayState.Stopped : (ReplayState)e.Result;
                }
            }
            catch
            {
                if (oCANReplayNotifier != null)
                    oCANReplayNotifier._ReplayStatus = ReplayState.Finished;
            }
        }

        /// <summary>
        /// Any progress report marks the replay Running; the percentage itself is not used.
        /// </summary>
        private void oWorker_ProgressChanged(object sender, ProgressChangedEventArgs oProgressChangedEventArgs)
        {
            BackgroundWorker oWorker = sender as BackgroundWorker;
            CANReplayNotifier oCANReplayNotifier = GetCANReplayNotifier(oWorker);
            if (oCANReplayNotifier != null)
            {
                oCANReplayNotifier._ReplayStatus = ReplayState.Running;
            }
        }

        /// <summary>
        /// Runs on the worker thread. It sets Ready before the replay runs and copies the
        /// replayer's read-error message after Run returns.
        /// </summary>
        private void oWorker_DoWork(object sender, DoWorkEventArgs oDoWorkEventArgs)
        {
            BackgroundWorker oWorker = sender as BackgroundWorker;
            CANReplayer oCANReplayer = oDoWorkEventArgs.Argument as CANReplayer;
            CANReplayNotifier oCANReplayNotifier = GetCANReplayNotifier(oWorker);
            oCANReplayNotifier._ReplayStatus = ReplayState.Ready;
            oCANReplayer.Run(oWorker, oDoWorkEventArgs);
            if (oCANReplayNotifier != null)
                oCANReplayNotifier._ErrorMsg = oCANReplayer.FileReadErrorMsg;
        }

        /// <summary>
        /// This and the other consumer calls do nothing when no replay is registered for the pair.
        /// </summary>
        public void AddConsumer(string ControllerId, string FilterId, IConsumer oConsumer)
        {
            CANReplayNotifier oCANReplayNotifier = GetCANReplayNotifier(ControllerId, FilterId);
            if (oCANReplayNotifier != null)
            {
                oCANReplayNotifier.canReplayInfo.AddConsumer(oConsumer);
            }
        }

        public void RemoveConsumer(string ControllerId, string FilterId, IConsumer oConsumer)
        {
            CANReplayNotifier oCANReplayNotifier = GetCANReplayNotifier(ControllerId, FilterId);
            if (oCANReplayNotifier != null)
            {
                oCANReplayNotifier.canReplayInfo.RemoveConsumer(oConsumer);
            }
        }

        public void RemoveAllConsumer(string ControllerId, string FilterId, IConsumer oConsumer)
        {
            CANReplayNotifier oCANReplayNotifier = GetCANReplayNotifier(ControllerId, FilterId);
            if (oCANReplayNotifier != null)
            {
                oCANReplayNotifier.canReplayInfo.RemoveAllConsumer();
            }
        }

        /// <summary>
        /// Calls Stop on every registered notifier, running or not.
        /// </summary>
        public void StopAllReplay()
        {
            IEnumerator oEnumerator = m_htCANReplayNotifier.Values.GetEnumerator();
            while (oEnumerator.MoveNext())
            {
                CANReplayNotifier oCANReplayNotifier = (CANReplayNotifier)oEnumerator.Current;
                if (oCANReplayNotifier != null)
                {
                    oCANReplayNotifier.Stop();
                }
            }
        }

        public void StopReplay(string ControllerId, string FilterId)
        {
            CANReplayNotifier oCANReplayNotifier = GetCANReplayNotifier(ControllerId, FilterId);
            if (oCANReplayNotifier != null)
            {
                oCANReplayNotifier.Stop();
            }
        }

        /// <summary>
        /// Starts a registered replay again from its stored info; the overload below ignores the
        /// call while that pair is running.
        /// </summary>
        public void StartReplay(string ControllerId, string FilterId)
        {
            CANReplayNotifier oCANReplayNotifier = GetCANReplayNotifier(ControllerId, FilterId);
            if (oCANReplayNotifier != null)
            {
                StartReplay(oCANReplayNotifier.canReplayInfo);
            }
        }

        /// <summary>
        /// Each start gets a fresh replayer and worker. SaveCANReplayNotifier must run before
        /// RunWorkerAsync, or DoWork would find no notifier for its worker.
        /// </summary>
        public void StartReplay(CANReplayInfo oCANReplayInfo)
        {
            if (oCANReplayInfo != null && !IsRunning(oCANReplayInfo.ControllerId, oCANReplayInfo.FilterId))
            {
                CANReplayer oCANReplayer = new CANReplayer(oCANReplayInfo);
                BackgroundWorker oWorker = new System.ComponentModel.BackgroundWorker();
                oWorker.WorkerSupportsCancellation = true;
                oWorker.WorkerReportsProgress = true;
                oWorker.DoWork += new DoWorkEventHandler(oWorker_DoWork);
                oWorker.ProgressChanged += new ProgressChangedEventHandler(oWorker_ProgressChanged);
                oWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(oWorker_RunWorkerCompleted);
                SaveCANReplayNotifier(oCANReplayInfo, oWorker, ReplayState.Running);

                oWorker.RunWorkerAsync(oCANReplayer);
            }
        }

        /// <summary>
        /// False when the pair is not registered.
        /// </summary>
        public bool IsRunning(string ControllerId, string FilterId)
        {
            CANReplayNotifier oCANReplayNotifier = GetCANReplayNotifier(ControllerId, FilterId);
            return (oCANReplayNotifier != null && oCANReplayNotifier.IsRunning());
        }

        /// <summary>
        /// Removes only a registered replay that is not running, so a running replay must first
        /// stop and finish before this returns true.
        /// </summary>
        public bool RemoveReplay(string ControllerId, string FilterId)
        {
            bool bRetVal = false;
            CANReplayNotifier oCANReplayNotifier = GetCANReplayNotifier(ControllerId, FilterId);
            if (oCANReplayNotifier != null && !oCANReplayNotifier.IsRunning())
            {
                m_htCANReplayNotifier.Remove(oCANReplayNotifier.Worker);
                bRetVal = true;
            }
            return bRetVal;
        }

        /// <summary>
        /// Iterates the live table. A Hashtable enumerator throws if the table changes
        /// mid-iteration, for example through a StartReplay or RemoveReplay during the loop.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (CANReplayNotifier oCANReplayNotifier in m_htCANReplayNotifier.Values)
            {
                yield return oCANReplayNotifier.canReplayInfo;
            }
        }

        /// <summary>
        /// Counts registered replays, whether running or finished.
        /// </summary>
        public int ReplayCount
        {
            get
            {
                return m_htCANReplayNotifier.Values.Count;
            }
        }

        /// <summary>
        /// Null when no replay is registered for the pair.
        /// </summary>
        public CANReplayInfo GetCanReplayInfo(string ControllerId, string FilterId)
        {
            CANReplayNotifier oCANReplayNotifier = GetCANReplayNotifier(ControllerId, FilterId);
            if (oCANReplayNotifier != null)
            {
                return oCANReplayNotifier.canReplayInfo;
            }
            else
                return null;
        }
    }
}
