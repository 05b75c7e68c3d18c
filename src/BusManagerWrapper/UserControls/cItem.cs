/*
 * Holds a display name, two integer indices and an arbitrary attached object as a plain settable
 * record. Nothing in the class ties the indices to each other or to the object.
 */
using System;

namespace BusManagerWrapper.UserControls
{
    public class cItem
    {
        private string m_sDisplayName;
        private int m_iLeftIndex;
        private int m_iRightIndex;
        private object m_oObject;

        /// <summary>
        /// A default item displays a single space rather than an empty string, with both indices 0
        /// and no attached object.
        /// </summary>
        public cItem()
        {
            m_sDisplayName = " ";
            m_iLeftIndex = 0;
            m_iRightIndex = 0;
            m_oObject = null;
        }

        public cItem(string a_sDisplayName, int a_iLeftIndex, int a_iRightIndex, object a_oObject)
        {
            m_sDisplayName = a_sDisplayName;
            m_iLeftIndex = a_iLeftIndex;
            m_iRightIndex = a_iRightIndex;
            m_oObject = a_oObject;
        }

        public string DisplayName
        {
            get
            {
                return m_sDisplayName;
            }
            set
            {
                m_sDisplayName = value;
            }
        }

        public int LeftIndex
        {
            get
            {
                return m_iLeftIndex;
            }
            set
            {
                m_iLeftIndex = value;
            }
        }

        public int RightIndex
        {
            get
            {
                return m_iRightIndex;
            }
            set
            {
                m_iRightIndex = value;
            }
        }

        public object Object
        {
            get
            {
                return m_oObject;
            }
            set
            {
                m_oObject = value;
            }
        }
    }
}
