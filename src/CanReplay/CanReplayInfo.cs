/*
 * Bundles the state of one CAN replay: controller and filter identifiers, file names, settings,
 * the replay object and the consumers to notify. The consumer list is created only on the first
 * AddConsumer, so each consumer method allows it to be null. In that case counts report 0 and
 * lookups return null rather than throwing.
 */
using System;
using System.Collections.Generic;

using BusManagerDynamicalPart;

namespace CanReplay
{
    internal class CANReplayInfo
    { 
        private List<IConsumer> m_listConsumer;
        private string m_ControllerId;
        private string m_FilterId;
        private string m_FileName;
        private string m_SettingXml;
        private IReplaySettings m_ReplaySettings;
        private ICanReplay m_CANReplay;
        private string m_StartPathFreeRawMessages;
        /// <summary>
        /// Unlike the other string fields, which start as null, this one starts as an empty string.
        /// </summary>
        private string m_SDFFilePath = String.Empty;
        //UTF: 2419073 Userstory 3125210 CAN FD Logging Feature in CAN Navigator
        private bool m_bIsFinished;

        /// <summary>
        /// Duplicates are not checked, so adding the same consumer twice stores it twice.
        /// </summary>
        public void AddConsumer(IConsumer oConsumer)
        {
            if(m_listConsumer == null)
            {
                m_listConsumer = new List<IConsumer>(2);
            }

            m_listConsumer.Add(oConsumer);
        }

        /// <summary>
        /// List.Remove deletes only the first match, so a consumer added twice needs two calls.
        /// </summary>
        public void RemoveConsumer(IConsumer oConsumer)
        {
            if(m_listConsumer != null
                    && m_listConsumer.Contains(oConsumer))
            {
                m_listConsumer.Remove(oConsumer);
            }
        }

        /// <summary>
        /// Clear keeps the list object, so later AddConsumer calls reuse it instead of creating a
        /// new one.
        /// </summary>
        public void RemoveAllConsumer()
        {
            if (m_listConsumer != null)
                m_listConsumer.Clear();
        }

        public int GetConsumerCount()
        {
            int iCount = 0;
            if(m_listConsumer != null)
            {
                iCount = m_listConsumer.Count;
            }
            return iCount;
        }

        /// <summary>
        /// Any index outside 0..Count-1 returns null. For example, with two consumers both Index 2
        /// and Index -1 give null.
        /// </summary>
        public IConsumer GetConsumerAt(int Index)
        {
            if(m_listConsumer == null || m_listConsumer.Count == 0)
            {
                return null;
            }

            if ((Index >= 0) && (Index < m_listConsumer.Count))
            {
                return ((IConsumer)m_listConsumer[Index]);
            }
            return null;
        }

        public string ControllerId
        {
            get
            {
                return m_ControllerId;
            }
            set
            {
                m_ControllerId = value;
            }
        }

        public string FilterId
        {
            get
            {
                return m_FilterId;
            }
            set
            {
                m_FilterId = value;
            }
        }

        public string FileName
        {
            get
            {
                return m_FileName;
            }
            set
            {
                m_FileName = value;
            }
        }

        public string SettingXml
        {
            get
            {
                return m_SettingXml;
            }
            set
            {
                m_SettingXml = value;
            }
        }


        public string StartPathFreeRawMessages
        {
            get
            {
                return m_StartPathFreeRawMessages;
            }
            set
            {
                m_StartPathFreeRawMessages = value;
            }
        }

        public IReplaySettings ReplaySettings
        {
            get
            {
                return m_ReplaySettings;
            }
            set
            {
                m_ReplaySettings = value;
            }
        }
        public ICanReplay CANReplay
        {
            get
            {
                return m_CANReplay;
            }
            set
            {
                m_CANReplay = value;
            }
        }

        public String SDFFilePath
        {
            get
            {
                return m_SDFFilePath;
            }
            set
            {
                m_SDFFilePath = value;
            }
        }

        /// <summary>
        /// Plain flag that starts false; this class never changes it, so callers alone set it.
        /// </summary>
        public bool IsFinished
        {
      
            get
            {
                return m_bIsFinished;
            }
            set
            {
                m_bIsFinished = value;
            }
        }
    }
}
