using System;

namespace BusManagerWrapper
{
    /// <summary>
    /// Holds one monitor filter: its name, ID, state, filter items and log settings. Public
    /// read/write properties and a parameterless constructor keep it XML-serializable.
    /// </summary>
    public class DsFilterSettingsData
    {
        #region Private Variables

        private string m_sControllerName = string.Empty;
        private string m_sFilterName = string.Empty;
        private uint m_ui32FilterID = 0;
        private bool m_bFilterActive = false;
        private bool m_bMonitorWindowOpen = false;
        /// <summary>
        /// A global filter belongs to the root controller; its items name their own controller
        /// and it has no log settings of its own.
        /// </summary>
        private bool m_bIsGlobalFilter = false;
        private EActor m_eDialogActor = EActor.EActor_Invalid;
        private DSFilterItemData[] m_arrFilterItemData = new DSFilterItemData[0];
        private DsFilterLogSettings m_FilterLogSettings = new DsFilterLogSettings();

        #endregion

        #region Constructor

        public DsFilterSettingsData()
        {
        }

        /// <summary>
        /// Creates the settings of a global filter when a_bIsGlobalFilter is true.
        /// </summary>
        public DsFilterSettingsData(bool a_bIsGlobalFilter)
        {
            m_bIsGlobalFilter = a_bIsGlobalFilter;
        }

        #endregion

        #region Public Properties

        public bool IsGlobalFilter
        {
            get { return m_bIsGlobalFilter; }
            set { m_bIsGlobalFilter = value; }
        }

        /// <summary>
        /// Controller the filter belongs to; the root controller for a global filter.
        /// </summary>
        public string ControllerName
        {
            get { return m_sControllerName; }
            set { m_sControllerName = value; }
        }

        /// <summary>
        /// Whether the filter dialog creates this filter or edits it.
        /// </summary>
        public EActor DialogActor
        {
            get { return m_eDialogActor; }
            set { m_eDialogActor = value; }
        }

        public bool FilterActive
        {
            get { return m_bFilterActive; }
            set { m_bFilterActive = value; }
        }

        /// <summary>
        /// ID handed out by DsFilterSettingsDataHandler; the tree node name holds it as text.
        /// </summary>
        public uint FilterID
        {
            get { return m_ui32FilterID; }
            set { m_ui32FilterID = value; }
        }

        public string FilterName
        {
            get { return m_sFilterName; }
            set { m_sFilterName = value; }
        }

        /// <summary>
        /// Whether the filter's monitoring window is open, so it is reopened with the document.
        /// </summary>
        public bool MonitorWindowOpen
        {
            get { return m_bMonitorWindowOpen; }
            set { m_bMonitorWindowOpen = value; }
        }

        /// <summary>
        /// Filter items in priority order; never null.
        /// </summary>
        public DSFilterItemData[] FilterItemData
        {
            get { return m_arrFilterItemData; }
            set { m_arrFilterItemData = (value != null) ? value : new DSFilterItemData[0]; }
        }

        public DsFilterLogSettings FilterLogSettings
        {
            get { return m_FilterLogSettings; }
            set { m_FilterLogSettings = (value != null) ? value : new DsFilterLogSettings(); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Copies every value, items and log settings included, into a_Target, so the copy shares
        /// no object with this one. A null target is created first.
        /// </summary>
        public void CopyTo(ref DsFilterSettingsData a_Target)
        {
            if (a_Target == null)
            {
                a_Target = new DsFilterSettingsData(m_bIsGlobalFilter);
            }
            a_Target.IsGlobalFilter = m_bIsGlobalFilter;
            a_Target.ControllerName = m_sControllerName;
            a_Target.DialogActor = m_eDialogActor;
            a_Target.FilterActive = m_bFilterActive;
            a_Target.FilterID = m_ui32FilterID;
            a_Target.FilterName = m_sFilterName;
            a_Target.MonitorWindowOpen = m_bMonitorWindowOpen;

            DSFilterItemData[] arrItems = new DSFilterItemData[m_arrFilterItemData.Length];
            for (int i = 0; i < arrItems.Length; i++)
            {
                DSFilterItemData source = m_arrFilterItemData[i];
                if (source == null)
                {
                    continue;
                }
                arrItems[i] = new DSFilterItemData();
                arrItems[i].FilterItemName = source.FilterItemName;
                arrItems[i].IdentifierRangeFrom = source.IdentifierRangeFrom;
                arrItems[i].IdentifierRangeTo = source.IdentifierRangeTo;
                arrItems[i].FilterType = source.FilterType;
                arrItems[i].FilterDirection = source.FilterDirection;
                arrItems[i].FilterMode = source.FilterMode;
                arrItems[i].FilterPriority = source.FilterPriority;
                arrItems[i].IsFilterItemDirty = source.IsFilterItemDirty;
                arrItems[i].CANUniqueID = source.CANUniqueID;
                arrItems[i].ControllerName = source.ControllerName;
            }
            a_Target.FilterItemData = arrItems;

            DsFilterLogSettings logSettings = new DsFilterLogSettings();
            logSettings.FilterName = m_FilterLogSettings.FilterName;
            logSettings.FilterLogFileName = m_FilterLogSettings.FilterLogFileName;
            logSettings.LogDuration = m_FilterLogSettings.LogDuration;
            logSettings.ContinuousLogging = m_FilterLogSettings.ContinuousLogging;
            logSettings.ActiveLogging = m_FilterLogSettings.ActiveLogging;
            logSettings.IsLogSettingsChanged = m_FilterLogSettings.IsLogSettingsChanged;
            logSettings.LogMode = m_FilterLogSettings.LogMode;
            a_Target.FilterLogSettings = logSettings;
        }

        #endregion
    }
}
