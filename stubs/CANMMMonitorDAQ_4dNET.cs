// Stand-in for the bus hardware's data acquisition library (CANMMMonitorDAQ_4dNET): the layer the
// bus monitor reads received and sent frames from. This one is a loopback bus: the frames a
// replay hands to it (ICanReplay) are sent on the replay's controller and come back, in the
// packed arrays the monitor reads, from the next GetNewMessages.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using BusManagerDynamicalPart;

namespace CANMMMonitorDAQ_4dNET
{
    public interface ICANMMMonitorDAQ_4dNET
    {
        bool SetMonitoringOptions(int iBufferSize, bool bSynchronizeToGlobalTime, bool bUseFlexRay, bool bStartCANReplay);
        bool PrepareForMonitoring(string sSDFFilePath, int iSampleTime, string[] arrTraceVarTn,
            string[] arrBusLoadVarTn, string[] arrAlarmsVarTn, string[] arrErrFramesVarTn);
        double SamplingTime { get; }

        /// <summary>
        /// Fetches the frames seen since the last call: ids (uint[]), timestamps in seconds
        /// (double[]), length and direction (uint[]: bit 0 direction, 1 = TX; bits 1-8 data length;
        /// bits 17-24 CAN unique id of the controller), data bytes 0-3 and 4-7 (uint[], byte 0 lowest).
        /// </summary>
        bool GetNewMessages(ref int iNoOfMsgs, ref object objMsgID, ref object objTimestamps,
            ref object objMsgLengthAndDir, ref object objMsgData1, ref object objMsgData2);
    }

    public class LoopbackCanBus : ICANMMMonitorDAQ_4dNET, ICanReplay
    {
        private class Frame
        {
            public uint Id, LengthAndDir, Data1, Data2;
            public double Time;
        }

        private readonly Dictionary<string, Queue<Frame>> m_Queues = new Dictionary<string, Queue<Frame>>();
        private readonly Dictionary<string, bool> m_Active = new Dictionary<string, bool>();
        private readonly Stopwatch m_Clock = Stopwatch.StartNew();

        public int BufferSize { get; private set; }
        public bool SynchronizeToGlobalTime { get; private set; }
        public bool UseFlexRay { get; private set; }
        public bool StartCANReplay { get; private set; }
        public string SDFFilePath { get; private set; }
        public int SampleTime { get; private set; }
        public string[] TraceVariables { get; private set; }
        public string[] BusLoadVariables { get; private set; }
        public string[] AlarmVariables { get; private set; }
        public string[] ErrorFrameVariables { get; private set; }

        /// <summary>Sampling time of the bus in seconds, as the host configures it.</summary>
        public double SamplingTime { get; set; }

        /// <summary>
        /// Gives the CAN unique id of a controller the replay names. Unset, a numeric controller
        /// id is taken as the unique id and any other as 0.
        /// </summary>
        public Func<string, uint> ResolveCANUniqueID { get; set; }

        public bool SetMonitoringOptions(int iBufferSize, bool bSynchronizeToGlobalTime, bool bUseFlexRay, bool bStartCANReplay)
        {
            BufferSize = iBufferSize;
            SynchronizeToGlobalTime = bSynchronizeToGlobalTime;
            UseFlexRay = bUseFlexRay;
            StartCANReplay = bStartCANReplay;
            return true;
        }

        public bool PrepareForMonitoring(string sSDFFilePath, int iSampleTime, string[] arrTraceVarTn,
            string[] arrBusLoadVarTn, string[] arrAlarmsVarTn, string[] arrErrFramesVarTn)
        {
            SDFFilePath = sSDFFilePath;
            SampleTime = iSampleTime;
            TraceVariables = arrTraceVarTn;
            BusLoadVariables = arrBusLoadVarTn;
            AlarmVariables = arrAlarmsVarTn;
            ErrorFrameVariables = arrErrFramesVarTn;
            lock (m_Queues) m_Queues.Clear();
            return true;
        }

        /// <summary>Switches the replay of a controller on or off; frames of a switched off one are dropped.</summary>
        public void Activate(string bstrControllerId, bool bActivate)
        {
            lock (m_Queues) m_Active[bstrControllerId ?? string.Empty] = bActivate;
        }

        /// <summary>
        /// Sends the replay frames ("time,id,length,0X&lt;data bytes in hex&gt;L") on the controller.
        /// They keep their spacing in time, starting now. False if a frame could not be read.
        /// </summary>
        public bool ReplayMessages(string bstrControllerId, string bstrStartPathFreeRawMessages, string bstrSDFFilePath,
            IReplaySettings a_IReplaySettings, string[] arrMessages, int nMessageCount, bool bIsFinished)
        {
            bool allRead = true;
            uint uniqueId = UniqueIdOf(bstrControllerId);
            double start = m_Clock.Elapsed.TotalSeconds, first = double.NaN;
            int count = arrMessages == null ? 0 : Math.Min(nMessageCount, arrMessages.Length);
            lock (m_Queues)
            {
                bool active;
                if (m_Active.TryGetValue(bstrControllerId ?? string.Empty, out active) && !active) return true;
                Queue<Frame> queue;
                if (!m_Queues.TryGetValue(bstrControllerId ?? string.Empty, out queue))
                    m_Queues[bstrControllerId ?? string.Empty] = queue = new Queue<Frame>();
                for (int i = 0; i < count; i++)
                {
                    Frame frame = Parse(arrMessages[i], uniqueId);
                    if (frame == null) { allRead = false; continue; }
                    if (double.IsNaN(first)) first = frame.Time;
                    frame.Time = start + (frame.Time - first);
                    queue.Enqueue(frame);
                    if (BufferSize > 0 && queue.Count > BufferSize) queue.Dequeue();
                }
            }
            return allRead;
        }

        public bool GetNewMessages(ref int iNoOfMsgs, ref object objMsgID, ref object objTimestamps,
            ref object objMsgLengthAndDir, ref object objMsgData1, ref object objMsgData2)
        {
            List<Frame> frames = new List<Frame>();
            lock (m_Queues)
            {
                foreach (Queue<Frame> queue in m_Queues.Values)
                {
                    frames.AddRange(queue);
                    queue.Clear();
                }
            }
            // Frames of all controllers in the order of their time stamps (OrderBy is stable).
            Frame[] sorted = frames.OrderBy(f => f.Time).ToArray();
            uint[] ids = new uint[sorted.Length], lengthAndDir = new uint[sorted.Length];
            uint[] data1 = new uint[sorted.Length], data2 = new uint[sorted.Length];
            double[] times = new double[sorted.Length];
            for (int i = 0; i < sorted.Length; i++)
            {
                Frame f = sorted[i];
                ids[i] = f.Id; times[i] = f.Time; lengthAndDir[i] = f.LengthAndDir; data1[i] = f.Data1; data2[i] = f.Data2;
            }
            iNoOfMsgs = sorted.Length;
            objMsgID = ids;
            objTimestamps = times;
            objMsgLengthAndDir = lengthAndDir;
            objMsgData1 = data1;
            objMsgData2 = data2;
            return true;
        }

        private uint UniqueIdOf(string controllerId)
        {
            if (ResolveCANUniqueID != null) return ResolveCANUniqueID(controllerId);
            uint id;
            return uint.TryParse(controllerId, NumberStyles.None, CultureInfo.InvariantCulture, out id) ? id : 0;
        }

        private static Frame Parse(string text, uint uniqueId)
        {
            string[] parts = (text ?? string.Empty).Split(',');
            double time;
            uint id;
            byte length;
            if (parts.Length < 4
                || !double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out time)
                || !uint.TryParse(parts[1].Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out id)
                || !byte.TryParse(parts[2].Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out length))
                return null;
            string hex = parts[3].Trim();
            if (hex.StartsWith("0X", StringComparison.OrdinalIgnoreCase)) hex = hex.Substring(2);
            if (hex.EndsWith("L", StringComparison.OrdinalIgnoreCase)) hex = hex.Substring(0, hex.Length - 1);
            if (hex.Length % 2 != 0) return null;

            Frame frame = new Frame { Id = id, Time = time };
            for (int i = 0; i < hex.Length / 2 && i < 8; i++)
            {
                byte value;
                if (!byte.TryParse(hex.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                    return null;
                if (i < 4) frame.Data1 |= (uint)value << (8 * i);
                else frame.Data2 |= (uint)value << (8 * (i - 4));
            }
            // Bit 0: direction (1 = sent, as a replayed frame is); bits 1-8: length; bits 17-24: unique id.
            frame.LengthAndDir = 1u | ((uint)length << 1) | ((uniqueId & 0xFF) << 17);
            return frame;
        }
    }
}
