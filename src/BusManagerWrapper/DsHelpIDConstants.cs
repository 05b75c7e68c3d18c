namespace BusManagerWrapper
{
    /// <summary>
    /// Holds the help topic ids that the dialogs hand to DisplayHelp or DsUtils.ShowHelp. Each
    /// dialog has its own id, so each value must stay distinct.
    /// </summary>
    internal class DsHelpIDConstants
    {
        /// <summary>
        /// Default constructor of help ids
        /// </summary>
        public DsHelpIDConstants()
        {

        }

        /// <summary>
        /// Dialog help ids start at 0x20001, one per dialog.
        /// </summary>
        public static int HIDD_SELECTOPEN_CAN_CONFIGURATION_DIALOG = 0x20001;
        public static int HIDD_SELECTOPEN_SAVED_CAN_CONFIGURATION_DIALOG = 0x20002;
        public static int HIDD_PLATFORM_SELECTION_DIALOG = 0x20003;
        public static int HIDD_GLOBAL_CANMONITORINGDATA_DIALOG = 0x20004;
        public static int HIDD_CANREPLAYSETTINGS_DIALOG = 0x20005;
    }
}
