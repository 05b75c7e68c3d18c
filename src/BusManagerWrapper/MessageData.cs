using System;

namespace BusManagerWrapper
{
    /// <summary>
    /// Structure containing all of the informations of a C2M Message
    /// </summary>
    public class MessageData
    {
        // Name of the Layout currently associated to the message
        public String m_sMessageName = string.Empty;

        /// <summary>
        /// Stored as Int16, whereas MessageStruct keeps direction as SByte.
        /// </summary>
        public Int16 m_iMessageDirection; // Message direction -> TX or RX
    }
}
