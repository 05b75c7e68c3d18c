/*
 * Holds the settings of one CAN filter item: its name, owning controller, a unique ID, an
 * identifier range, priority, direction, mode and type. Each property reads or writes one private
 * field directly, with no checks and no side effects. Setting a property does not mark the item
 * dirty, so code that edits an item has to set IsFilterItemDirty itself. Dispose frees nothing and
 * only calls GC.SuppressFinalize.
 */
using System;

namespace BusManagerWrapper
{
    /// <summary>
    /// This class holds FilterItem's data.
    /// </summary>
    public class DSFilterItemData : IDisposable
    {
        #region IDispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Private Variables

        /// <summary>
        /// Both strings start as empty rather than null, so callers can read them before any name
        /// is assigned.
        /// </summary>
        private string m_sControllerName = string.Empty;
        private string m_sFilterItemName = string.Empty;
        /// <summary>
        /// Left at the default 0 until a caller assigns an ID.
        /// </summary>
        private uint m_ui32CANUniqueID;
        /// <summary>
        /// The From and To bounds are stored independently; nothing here requires From to be less
        /// than or equal to To.
        /// </summary>
        private uint m_lIdentifierRangeFrom = 0;
        private uint m_lIdentifierRangeTo = 0;
        private ushort m_ui16FilterPriority = 0;
        private EMessageDirection m_EMessageDirection;
        private EFilterMode m_eFilterMode;
        /// <summary>
        /// A new item starts as EFilterType_Invalid until a caller sets a real type, while the
        /// direction and mode fields start at the default value of their enums.
        /// </summary>
        private EFilterType m_eFilterType = EFilterType.EFilterType_Invalid;
        /// <summary>
        /// Starts false and is changed only through the IsFilterItemDirty setter, never by the
        /// other property setters.
        /// </summary>
        private bool m_bIsFilterItemDirty = false;
        #endregion

        #region public properties

        /// <summary>
        /// Name of the Filteritem - user specified
        /// </summary>
        public string FilterItemName
        {
            get
            {
                return m_sFilterItemName ;
            }
            set
            {
                m_sFilterItemName = value;
            }
        }

        /// <summary>
        /// Identifier from value for filteritem
        /// </summary>
        public uint IdentifierRangeFrom       
        {
            get
            {
                return m_lIdentifierRangeFrom;
            }
            set
            {
                m_lIdentifierRangeFrom = value;
            }
        }

        /// <summary>
        /// Identifier to value for filteritem.
        /// </summary>
        public uint IdentifierRangeTo 
        {
            get
            {
                return m_lIdentifierRangeTo ;
            }
            set
            {
                m_lIdentifierRangeTo = value;
            }
        }

        /// <summary>
        /// Reads or writes the filter type, which defaults to EFilterType_Invalid.
        /// </summary>
        public EFilterType FilterType
        {
            get
            {
                return m_eFilterType;
            }
            set
            {
                m_eFilterType = value;
            }
        }

        /// <summary>
        /// Message direction on CAN bus
        /// </summary>
        public EMessageDirection FilterDirection
        {
            get
            {
                return m_EMessageDirection;
            }
            set
            {
                m_EMessageDirection = value;
            }
        }

        /// <summary>
        /// Filter Mode
        /// </summary>
        public EFilterMode FilterMode 
        {
            get
            {
                return m_eFilterMode;
            }
            set
            {
                m_eFilterMode = value;
            }
        }

        /// <summary>
        /// Filter priority
        /// </summary>
        public ushort FilterPriority 
        {
            get
            {
                return m_ui16FilterPriority;
            }
            set
            {
                m_ui16FilterPriority = value;
            }
        }
        /// <summary>
        /// Whether any filteritem property has changed
        /// </summary>
        public bool IsFilterItemDirty
        {
            get
            {
                return m_bIsFilterItemDirty;
            }
            set
            {
                m_bIsFilterItemDirty = value;
            }
        }

        /// <summary>
        /// Reads or writes the unique ID, which stays 0 unless assigned.
        /// </summary>
        public uint CANUniqueID
        {
            get
            {
                return m_ui32CANUniqueID;
            }
            set
            {
                m_ui32CANUniqueID = value;
            }
        }

        /// <summary>
        /// Reads or writes the controller name, which starts as an empty string.
        /// </summary>
        public string ControllerName
        {
            get
            {
                return m_sControllerName;
            }
            set
            {
                m_sControllerName = value;
            }
        }


        #endregion
    }
}
