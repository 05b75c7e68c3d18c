using System;
using System.Collections.Generic;

namespace BusManagerWrapper
{
    /// <summary>
    /// The monitoring store read by DSBusMonitorHelper: the monitoring window threads per
    /// controller and filter ID, the frames received so far per message ID, and whether
    /// monitoring has started.
    /// </summary>
    public class DSBusMonitoringSettingsHandler
    {
        #region Public Variables

        /// <summary>
        /// Outer key is the controller name, inner key the filter ID; UnFilteredBMWFilterID keys
        /// the controller's unfiltered window.
        /// </summary>
        public Dictionary<string, Dictionary<UInt32, DSBusMonitoringWindowThread>> m_dicCIDVsdictFIDVsBusMonitorThread;

        /// <summary>
        /// Every frame received per message ID, oldest first, for the delta times.
        /// </summary>
        public Dictionary<UInt32, List<MessageStruct>> m_MsgIDVsMsgStructList;

        public bool m_bBusMonitoringStarted;

        #endregion

        #region Constructor

        public DSBusMonitoringSettingsHandler()
        {
            m_dicCIDVsdictFIDVsBusMonitorThread = new Dictionary<string, Dictionary<UInt32, DSBusMonitoringWindowThread>>();
            m_MsgIDVsMsgStructList = new Dictionary<UInt32, List<MessageStruct>>();
            m_bBusMonitoringStarted = false;
        }

        #endregion
    }
}
