using System.Collections.Specialized;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using BusManagerWrapper;

namespace BusManagerWrapper
{
	public class Utilities
	{
		/// <summary>
		/// Static, so one key is shared by every caller in the process; it stays empty until set.
		/// </summary>
		private static string m_sDatabaseKey = string.Empty;
		public const string STR_UDDB_NAVIGATION_GRAPH = "NewConfigureTXMessageWizard";
		public const string STR_CONFIGURETXMESSAGE_NAVIGATION_GRAPH = "ConfigureTXMessage";
		public const string STR_ADDTXMESSAGE_NAVIGATION_GRAPH = "AddTXMessage";
		public const string DATATYPE_INT32 = "INT32";
		public const string DATATYPE_UINT32 = "UINT32";
		public const string DATATYPE_DOUBLE = "DOUBLE";

		public Utilities()
		{
		}

		public static string DatabaseKey
		{
			get
			{
				return m_sDatabaseKey;
			}
			set
			{
				m_sDatabaseKey = value;
			}
		}

		/// <summary>
		/// Returns a new empty array on each call, never null.
		/// </summary>
		public static string[] GetSignalNames()
		{
			string[] SignalNames = new string[0];
			return SignalNames;
		}

		/// <summary>
		/// Each call returns a new empty collection, never null.
		/// </summary>
		public static NameValueCollection GetSignalDefaultValuesDBC()
		{
			NameValueCollection theSignalDefaultValues = new NameValueCollection();

			return theSignalDefaultValues;
		}

		public static NameValueCollection GetSignalErrorValuesFromDBC()
		{
			NameValueCollection theSignalErrorValues = new NameValueCollection();
			return theSignalErrorValues;
		}

		public void GetMessageValues()
		{
		}

		/// <summary>
		/// Method to check if a string contains only alphanumeric chars and underscores, with no underscore at the beginning or end
		/// <param name="strToCheck">string to check</param>
		/// </summary>
		/// <returns>true if string matches the pattern else false</returns>
		/// <devdoc>
		/// Regular expression to match strings which contain atleast one character.
		/// And the string should begin with an alphanumeric
		/// And the string should end with a alphanumeric
		/// We also allow underscores in the intermediate of the string
		/// </devdoc>
		public static bool IsAlphaNumeric(string strToCheck)
		{
			// Accepts "a", "Can_1" and "a__b"; rejects "", "_a", "a_", spaces and non-ASCII
			// letters.
			Regex objAlphaNumericPattern = new Regex("^[a-zA-Z0-9]([_a-zA-Z0-9]*[a-zA-Z0-9])?$");
			// A null argument makes IsMatch throw ArgumentNullException rather than return false.
			if(!objAlphaNumericPattern.IsMatch(strToCheck))
			{
				return false;
			}
			return true;
		}
	}
}
