/*
 * Holds the numeric ids for the trace and message output of the bus manager wrapper, so callers
 * pass a number rather than text to identify a message. The ids are grouped in blocks of a
 * thousand, from 10000 up to 22000, and counting restarts at 1 within each block. The replay
 * reader in the CanReplay code passes ids from this class to DsUtils.ShowError when reading or
 * sending replay messages fails, so the number is what reaches the message routine.
 */
using Microsoft.ApplicationBlocks.UIProcess;

namespace BusManagerWrapper
{
    /// <summary>
    /// Every member apart from the empty constructor is a static int field, so callers read ids as
    /// DSErrorConstants.IDS_... and need no instance. Because the fields are static rather than
    /// const, each use reads the field when it runs instead of having the number compiled into the
    /// caller.
    /// </summary>
    internal class DSErrorConstants
    {
        /// <summary>
		/// Default constructor of error or information ids
		/// </summary>
		public DSErrorConstants()
        {

        }

        /// <summary>
		/// Defines information ids constants that are output to trace log
		/// </summary>
		public static int IDS_BUSMGRWRAPPERINST_INFO = 10001;
        public static int IDS_DOCMGRINST_INFO = 10002;
        public static int IDS_CANDOCLOADED_INFO = 10003;
        public static int IDS_CANDOCCLOSED_INFO = 10004;
        public static int IDS_CANTREELOADED_INFO = 10005;
        public static int IDS_SDFFILELOADED_INFO = 10006;
        public static int IDS_APPLOADED_INFO = 10007;
        public static int IDS_INANIMATIONMODE_INFO = 10008;
        public static int IDS_BUSMGRRELOAD_INFO = 10009;
        public static int IDS_SDFFILEFOUND_INFO = 10010;
        public static int IDS_SAVEDOCUMENT_CONFIRM = 10011;
        /// <summary>
        /// Numbering in this block jumps from 10011 to 10013, so ids are not always contiguous.
        /// Every value in the class is currently distinct, so a new id should be checked against
        /// all blocks before it is added.
        /// </summary>
        public static int IDS_CONFIGURATION_LOAD_ERROR = 10013;

        /// <summary>
		/// Defines error ids constants that are output to trace log
		/// </summary>
		public static int IDS_FILENOTEXIST_ERROR = 11001;
        public static int IDS_RTIDOCNOTFOUND_ERROR = 11002;
        public static int IDS_SDFSYSTEMTYPE_ERROR = 11003;
        public static int IDS_CANDOC_ERROR = 11004;
        public static int IDS_DOCSAVE_ERROR = 11005; 
        public static int IDS_INVALIDFILE_ERROR = 11006;
        public static int IDS_SDFFILENOTFOUND_ERROR = 11007;
        /// <summary>
        /// A warning id sits in the 11000 block among errors, and the 10000 block holds a
        /// confirmation id. The number range therefore groups ids but does not tell whether a
        /// message is information, warning or error.
        /// </summary>
        public static int IDS_CONF_FILE_MISSING_WARNING = 11008;

        /// <summary>
        /// Each new group starts a new thousand and counts up from 1, as 12001 and 12002 do here.
        /// This leaves room to append ids to any block without reaching the next one.
        /// </summary>
        public static int IDS_FILEEMPTY_ERROR = 12001;
        public static int IDS_PLATFORMEMPTY_ERROR = 12002;

        public static int IDS_DOCMGR_ERROR = 13001;
        public static int IDS_DSPARACCESS_ERROR = 13002;

        public static int IDS_LAYOUT_ERROR = 14001;
        public static int IDS_ACTIVATEDB_ERROR = 14002;
        public static int IDS_READPARAM_ERROR = 14003;
        public static int IDS_WRITEPARAM_ERROR = 14004;
        public static int IDS_REGPLATFORM_ERROR = 14005;
        public static int IDS_CONFIGPLATFORM_ERROR = 14006;
        public static int IDS_LAYOUT_NAME_ERROR = 14007;

        public static int IDS_NOTCONFIGURED_ERROR = 15001;
        public static int IDS_SDFRTPDATA_ERROR = 15002;
        public static int IDS_BOARDNAMEREAD_ERROR = 15003;
        public static int IDS_LAYOUTINFOMISSING_ERROR = 15004;
        public static int IDS_CANTREE_ERROR = 15005;

        public static int IDS_GETVFSETTINGS_ERROR = 16001;
        public static int IDS_APPLYVFSETTINGS_ERROR = 16002;

        public static int IDS_CREATEFILTER_ERROR = 17001;
        public static int IDS_DELETEFILTER_ERROR = 17002;
        public static int IDS_LOADINGSAVEDFILTER_TOXML_ERROR = 17003;
        /// <summary>
        /// These two message box ids share the 17000 run with the filter errors and fall between
        /// them as 17004 and 17005.
        /// </summary>
        public static int IDS_MSGBOX_DELETEFILTER = 17004;
        public static int IDS_MSGBOX_DELETEALLFILTERS = 17005;
        public static int IDS_ERROR_LOADING_MSG_ECU = 17006;
        public static int IDS_LOADINGFILTER_ERROR = 17007;
        public static int IDS_UPDATE_FILTERDATA_ERROR = 17008;
        public static int IDS_ERROR_ECULISTNOTFOUND = 17009;

        public static int IDS_GETINVALIDFILTERID_ERROR = 18001;
        public static int IDS_FILTERID_NOTFOUND_ERROR = 18002;
        public static int IDS_DBLIST_NOTFOUND_ERROR = 18003;

        public static int IDS_ERROR_INTIALIZING_LOGFILE = 19001;
        public static int IDS_ERROR_WRITING_DATA_LOGFILE = 19002;
        public static int IDS_ERROR_READING_DATA_LOGFILE = 19003;
        public static int IDS_ERROR_FILE_NOTFOUND = 19004;

        public static int IDS_ERROR_LOADING_CANMONITORDATAXML = 20001;
        public static int IDS_ERROR_PREPARE_FOR_MONITORING = 20002;
        public static int IDS_ERROR_GETTING_WINDOWHANDLE = 20003;
        public static int IDS_ERROR_GETTING_MESSAGES = 20004;
        public static int IDS_ERROR_INTIALIZING_THREAD = 20005;
        public static int IDS_ERROR_OPENING_NEW_VIEW = 20006;
        public static int IDS_ERROR_PARSING_MESSAGEDATA = 20007;
        public static int IDS_ERROR_OPERATING_FILTER_DATA = 20008;
        public static int IDS_ERROR_SETTING_PARENT = 20009;
        public static int IDS_ERROR_CLOSING_BMV = 20010;
        public static int IDS_ERROR_INVALID_SHOWSORTING_MODE = 20011;
        public static int IDS_ERROR_INVALID_FILTERTYPE = 20012;
        public static int IDS_CSVLOGFILE_OVERWRITE_ALERT = 20013;
        public static int IDS_XSD_NOTVALIDSCHEMA = 20014;
        public static int IDS_XSD_FILEWITHINVALIDCONTENTS = 20015;

        /// <summary>
        /// The replay ids do not open a new thousand; they continue the 20000 run from 20016, so
        /// that block ends at 20024. The replayer uses IDS_REPLAY_FILENOTFOUND_ERROR when the
        /// replay file is missing. It uses IDS_REPLAY_UNEXPECTEDERROR for any other failure while
        /// reading the file or sending the messages.
        /// </summary>
        public static int IDS_REPLAY_FILENOTFOUND_ERROR = 20016;
        public static int IDS_REPLAY_UNEXPECTEDERROR = 20017;
        public static int IDS_REPLAY_SETTINGSNOTFOUND_ERROR = 20018;
        /// <summary>
        /// Despite its LOG suffix, this id takes the next number in the same sequence as the replay
        /// errors around it.
        /// </summary>
        public static int IDS_REPLAY_CANREPLAYSTARTED_LOG = 20019;
        public static int IDS_REPLAY_FREERAWMESSAGES_ERROR = 20020;
        public static int IDS_REPLAY_SDFFILEPATH_ERROR = 20021;
        public static int IDS_REPLAY_CANREPLAYALREADYSTARTED_ERROR = 20022;
        public static int IDS_REPLAY_NOTSUPPORTED_ERROR = 20023;
        public static int IDS_REPLAY_MESSAGEPARSE_ERROR = 20024;

        public static int IDS_UDDB_ADDMESSAGETOUDDB_ERROR = 21001;
        public static int IDS_UDDB_ADDUDDB_ERROR = 21002;
        public static int IDS_UDDB_VARINDEX_ERROR = 21003;
        public static int IDS_UDDB_NODELETE_MSGLOAD_WARNING = 21004;
        public static int IDS_UDDB_DELETEMESSAGE_ERROR = 21005;
        public static int IDS_UDDB_UNLOADMESSAGEFROMHW_ERROR = 21006;
        public static int IDS_UDDB_LOADMSGHW_ERROR = 21007;
        public static int IDS_UDDB_NOCONFIGURE_MSGLOAD_WARNING = 21008;
        public static int IDS_UDDB_CONFIGURETXMSG_ERROR = 21009;
        public static int IDS_EXPORT_DATABASE_ERROR = 21010;
        public static int IDS_UDDB_UPDATEUDDBTOTREE_ERROR = 21011;
        public static int IDS_UDDB_MSGLOADONHW_WARNING = 21012;
        public static int IDS_UDDB_MSGNOTLOADED_ONHW = 21013;
        public static int IDS_UDDB_MSGNOTDELETED_ERROR = 21014;

        /// <summary>
        /// These ids continue the 21000 run at 21015 instead of opening a new thousand.
        /// </summary>
        public static int IDS_UDDB_INTIALIZEWIZARD_ERROR = 21015;
        public static int IDS_UDDB_PARSINGDBC_ERROR = 21016;
        public static int IDS_UDDB_PARSINGDBC_INCORRECTFORMAT_ERROR = 21017;
        public static int IDS_UDDB_PARSINGDBC_WARNING = 21018;
        public static int IDS_UDDB_DELETEUDDB_ERROR = 21019;

        public static int IDS_INVALID_GATEWAY = 22001;
        public static int IDS_GATEWAY_CREATION_ERROR = 22002;
        /// <summary>
        /// The replayer shows this id when reading the replay file throws an IOException other than
        /// FileNotFoundException, which is caught first. It then passes the exception message to
        /// DsUtils.SetStackTraceMessage.
        /// </summary>
        public static int IDS_IOEXCEPTION = 22003;
        public static int IDS_MESSAGE_LOAD_ERROR = 22004;
        public static int IDS_MESSAGE_UNLOAD_ERROR = 22005;
    }
}
