/*
 * Stores the logging options for one filter: the target log file, filter name, duration,
 * continuous and active flags, a changed flag and a log mode. The properties are plain accessors
 * over private fields with fixed defaults, and setting them never updates the changed flag, so
 * callers manage IsLogSettingsChanged themselves.
 */
using System;

namespace BusManagerWrapper
{
    public class DsFilterLogSettings : IDisposable
    {
        private string m_sFilterLogFileName = string.Empty;
        private string m_sFilterName = string.Empty;
        /// <summary>
        /// Defaults to 10. The value is never validated, so zero or negative durations are stored
        /// as given.
        /// </summary>
        private double m_dLogDuration = 10;
        private bool m_bContinuousLogging = false;
        /// <summary>
        /// Logging is active by default, while continuous logging is off.
        /// </summary>
        private bool m_bActiveLogging = true;
        private bool m_bIsLogSettingChanged = false;
        /// <summary>
        /// The default mode is taken from a resource string rather than a literal, so it follows
        /// whatever that resource holds.
        /// </summary>
        private string m_sLogMode = GUIResource.STR_FILTERLOGSETTINGS_OVERWRITE;        

        #region GETTER SETTER

        public string FilterName 
        {
            get
            {
                return m_sFilterName;
            }
            set
            {
                m_sFilterName = value;
            }
        }

        public string FilterLogFileName   
        {
            get
            {
                return m_sFilterLogFileName;
            }
            set
            {
                m_sFilterLogFileName = value;
            }
        }
        public double LogDuration 
        {
            get
            {
                return m_dLogDuration;
            }
            set
            {
                m_dLogDuration = value;
            }
        }

        public bool ContinuousLogging 
        {
            get
            {
                return m_bContinuousLogging;
            }
            set
            {
                m_bContinuousLogging = value;
            }
        }
        
        public bool ActiveLogging 
        {
            get
            {
                return m_bActiveLogging;
            }
            set
            {
                m_bActiveLogging = value;
            }
        }

        /// <summary>
        /// Set only by callers; the other setters leave it unchanged.
        /// </summary>
        public bool IsLogSettingsChanged
        {
            get
            {
                return m_bIsLogSettingChanged;
            }
            set
            {
                m_bIsLogSettingChanged = value;
            }
        }

        public string LogMode 
        {
            get
            {
                return m_sLogMode;
            }
            set
            {
                m_sLogMode = value;
            }
        }


        #endregion
        #region IDispose
        #region constructor and Destructor

        public DsFilterLogSettings()
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #endregion
        #endregion
    }
}
