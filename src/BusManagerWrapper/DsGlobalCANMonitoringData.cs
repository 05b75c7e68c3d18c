/*
 * Holds one set of global CAN monitoring settings (buffer sizes, global-time sync, FlexRay use and
 * replay start) as public fields, with a copy constructor that duplicates every field and a
 * Compare method that checks only some of them.
 */
using System;


namespace BusManagerWrapper
{
    public class DsGlobalCANMonitoringData
    {

        #region variable Declaration

        public UInt32 m_ui32BufferSize;
        public double m_dMinTimeBufferSize;
        public UInt32 m_ui32MinRecordSizeBuffer;
        public bool m_bSynchronizeToGlobalTime;
        public bool m_bUseFlexRay;
        public bool m_bStartCANReplay;

        #endregion

        /// <summary>
        /// Leaves every field at its default value: zero sizes and false flags.
        /// </summary>
        public DsGlobalCANMonitoringData()
        {

        }
         /// <summary>
         /// Copies all six fields from the given instance; a null argument throws
         /// NullReferenceException.
         /// </summary>
         public DsGlobalCANMonitoringData(DsGlobalCANMonitoringData a_DsGlobalCANMonitoringData)
        {
            m_ui32BufferSize = a_DsGlobalCANMonitoringData.m_ui32BufferSize;
            m_dMinTimeBufferSize = a_DsGlobalCANMonitoringData.m_dMinTimeBufferSize;
            m_ui32MinRecordSizeBuffer = a_DsGlobalCANMonitoringData.m_ui32MinRecordSizeBuffer;
            m_bSynchronizeToGlobalTime = a_DsGlobalCANMonitoringData.m_bSynchronizeToGlobalTime;
            m_bUseFlexRay = a_DsGlobalCANMonitoringData.m_bUseFlexRay;
            m_bStartCANReplay = a_DsGlobalCANMonitoringData.m_bStartCANReplay;
        }


         /// <summary>
         /// Returns true only when the buffer size and the three flags all match; the minimum time
         /// buffer size and minimum record size are not compared, so instances that differ only
         /// there count as equal.
         /// </summary>
         public bool Compare(DsGlobalCANMonitoringData a_DsGlobalCANMonitoringData)
         {
             if (m_ui32BufferSize == a_DsGlobalCANMonitoringData.m_ui32BufferSize)
             {
                 if (m_bSynchronizeToGlobalTime == a_DsGlobalCANMonitoringData.m_bSynchronizeToGlobalTime)
                 {
                     if (m_bUseFlexRay == a_DsGlobalCANMonitoringData.m_bUseFlexRay)
                     {
                         if (m_bStartCANReplay == a_DsGlobalCANMonitoringData.m_bStartCANReplay)
                         {
                             return true;
                         }
                     }
                 }
             }

             return false;
         }

    }
}
