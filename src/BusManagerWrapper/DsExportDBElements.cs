using System.Xml.Serialization;
using dSPACE.CANMMGUI.DSElements;

namespace BusManagerWrapper
{
	/// <summary>
	/// Summary description for DsExportDBElements.
	/// </summary>
	[XmlRoot("dSPACE")]
	public class DsExportDBElements
	{
		/// <summary>
		/// Database
		/// </summary>
		[XmlElement("Database")]
		public DSDatabase m_oDsDatabase;
		/// <summary>
		/// CAN MM RTIblock
		/// </summary>
		[XmlElement("CANMMMainBlock")]
		public DSRTICANMMMainBlock m_odsRTICANMMMainblock;

		/// <summary>
		/// XmlSerializer requires a public parameterless constructor, so serializing this root
		/// fails without it.
		/// </summary>
		public DsExportDBElements()
		{
		}
	}
}
