/*
 * Holds CAN replay settings as plain values behind the IReplaySettings interface. Each property
 * returns its own backing field and its setter stores the given value unchanged, with no
 * validation, conversion or change notification. The settings fall into three groups: controller
 * and filter selection, the signal trigger, and general replay control such as interval, passes,
 * stop event and auto-repeat.
 */
#region Using directives

using System.Windows.Forms;

using BusManagerDynamicalPart;

#endregion

namespace BusManagerWrapper
{
	public class DsCANReplaySettingsData : IReplaySettings
	{
		#region Private member variables

		/// <summary>
		/// Text settings start as empty strings, so they read as "" until a setter assigns
		/// something else.
		/// </summary>
		private string m_ControllerID = string.Empty;
		private string m_FilterID = string.Empty;
		private bool m_TriggerOnSignal = false;
		private string m_TriggerWholeVarPath = string.Empty;
		private string m_TriggerType = string.Empty;
		private double m_TriggerValue = 0;
		/// <summary>
		/// A new instance has TriggerEdge set to true while the other trigger flags and numbers
		/// start at false or 0.
		/// </summary>
		private bool m_TriggerEdge = true;
		private double m_TriggerLevel = 0;
		/// <summary>
		/// GeneralInterval and GeneralPasses default to 1, not 0, so a fresh instance already
		/// describes one pass at interval 1.
		/// </summary>
		private double m_GeneralInterval = 1;

		private string m_CSVFilePath = string.Empty;

		/// <summary>
		/// This field is exposed through General_RepeatType; there is no property named StopType.
		/// </summary>
		private string m_StopType = string.Empty;
		private int m_GeneralPassesValue = 1;
		private string m_GeneralStopEventValue = string.Empty;
		private double m_GeneralLevel = 0;
		private bool m_GeneralActivate = false;

		private bool m_GeneralAutoRepeat = false;

		#endregion


		#region IReplaySettings Members

		public string ControllerID
		{
			get
			{
				return m_ControllerID;
			}

			set
			{
				m_ControllerID = value;				
			}
		}

		public string FilterID
		{
			get
			{
				return m_FilterID;
			}

			set
			{
				m_FilterID = value;				
			}
		}

		public bool TriggerOnSignal
		{
			get
			{
				return m_TriggerOnSignal;
			}

			set
			{
				m_TriggerOnSignal = value;				
			}
		}

		public string TriggerWholeVarPath
		{
			get
			{
				return m_TriggerWholeVarPath;
			}

			set
			{				
				m_TriggerWholeVarPath = value;
			}
		}

		public string TriggerType
		{
			get
			{
				return m_TriggerType;
			}

			set
			{
				m_TriggerType = value;				
			}
		}

		public double TriggerValue
		{
			get
			{			
				return m_TriggerValue;
			}

			set
			{				
				m_TriggerValue = value;
			}
		}

		public bool TriggerEdge
		{
			get
			{				
				return m_TriggerEdge;
			}

			set
			{
        m_TriggerEdge = value;				
			}
		}

		public double TriggerLevel
		{
			get
			{
				return m_TriggerLevel;
			}

			set
			{				
				m_TriggerLevel = value;
			}
		}

		public string CSVFilePath
		{
			get
			{				
				return m_CSVFilePath;
			}

			set
			{
				m_CSVFilePath = value;				
			}
		}

		public double GeneralInterval
		{
			get
			{
				return m_GeneralInterval;
			}

			set
			{				
				m_GeneralInterval = value;
			}
		}

		public bool GeneralAutoRepeat
		{
			get
			{
				return m_GeneralAutoRepeat;
			}

			set
			{
				m_GeneralAutoRepeat = value;
			}
		}

		/// <summary>
		/// Reads and writes m_StopType, so a search for the repeat-type field must look under that
		/// name.
		/// </summary>
		public string General_RepeatType
		{
			get
			{
				return m_StopType;
			}

			set
			{
				m_StopType = value;
			}
		}

		/// <summary>
		/// Zero or negative pass counts are stored as given, since the setter has no range check.
		/// </summary>
		public int GeneralPasses
		{
			get
			{
				return m_GeneralPassesValue;
			}

			set
			{				
				m_GeneralPassesValue = value;
			}
		}

		public string GeneralStopEvent
		{
			get
			{
				return m_GeneralStopEventValue;
			}

			set
			{
				m_GeneralStopEventValue = value;
			}
		}

		public double GeneralLevel
		{
			get
			{				
				return m_GeneralLevel;
			}

			set
			{				
				m_GeneralLevel = value;
			}
		}

		public bool General_Activate
		{
			get
			{				
				return m_GeneralActivate;
			}

			set
			{
				m_GeneralActivate = value;				
			}
		}

		#endregion
	}
}
