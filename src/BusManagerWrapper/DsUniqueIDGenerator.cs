/*
 * Hands out 16-bit IDs that are not already reserved, keeping every reserved ID in a dictionary
 * used as a set and a counter that points at the last ID issued. GetUniqueID moves the counter
 * forward until it finds a free value, AddID reserves an ID from outside, and RemoveID and
 * RemoveAll release IDs. 0 is never issued except as the signal that no free ID was found.
 */
using System.Collections.Generic;

namespace BusManagerWrapper
{
    public class DsUniqueIDGenerator
    {
        public DsUniqueIDGenerator()
        {
            m_DSUniqueIDs = new Dictionary<ushort, ushort>();
        }

        /// <summary>
        /// The counter is advanced before the first check, so on a new generator the counter goes
        /// from 1 to 2 and the first ID is 2. With 2 and 3 reserved, it tries 2, then 3, then
        /// returns 4.
        /// </summary>
        public ushort GetUniqueID()
        {
            ushort i = 0;
            m_ui16UniqueNoCount++;
            if (0 == m_ui16UniqueNoCount)
            {
                m_ui16UniqueNoCount = UNIQUENO_MIN_VALUE;
            }

            while (m_DSUniqueIDs.ContainsKey(m_ui16UniqueNoCount))
            {
                m_ui16UniqueNoCount++;
                if (65535 == m_ui16UniqueNoCount)
                {
                    m_ui16UniqueNoCount = UNIQUENO_MIN_VALUE;//not using 0
                }
                // After 65535 extra probes without finding a free value, 0 is returned and nothing
                // is reserved.
                if (i == 65535)
                {
                    return 0;
                }
                i++;
            }
            // The ID returned is the free value the loop found.
            m_DSUniqueIDs[m_ui16UniqueNoCount] = m_ui16UniqueNoCount;
            return m_ui16UniqueNoCount;
        }

        /// <summary>
        /// Reserves an ID that was handed out before, so GetUniqueID skips it.
        /// </summary>
        public void AddID(ushort a_ui16UniqueID)
        {
            m_DSUniqueIDs[a_ui16UniqueID] = a_ui16UniqueID;
        }

        /// <summary>
        /// Returns true only when the ID was reserved; unknown IDs leave the set unchanged.
        /// </summary>
        public bool RemoveID(ushort a_ui16UniqueID)
        {
            bool bRemove = false;
            if (m_DSUniqueIDs.ContainsKey(a_ui16UniqueID) == true)
            {
                m_DSUniqueIDs.Remove(a_ui16UniqueID);
                bRemove = true;
            }
            return bRemove;
        }

        /// <summary>
        /// Resets the counter to 1 as well as clearing the set, so the next ID issued is again 2.
        /// </summary>
        public bool RemoveAll()
        {
            m_DSUniqueIDs.Clear();
            m_ui16UniqueNoCount = UNIQUENO_MIN_VALUE;
            return true;
        }

        private Dictionary<ushort, ushort> m_DSUniqueIDs;
        private const ushort UNIQUENO_MIN_VALUE = 1;
        private ushort m_ui16UniqueNoCount = UNIQUENO_MIN_VALUE;
    }
}
