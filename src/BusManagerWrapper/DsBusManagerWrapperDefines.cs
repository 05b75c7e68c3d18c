using System;


namespace BusManagerWrapper
{
	public class DsBusManagerWrapperDefines
	{
        //File Seperators
        public const String STR_FILE_COLUMN_SEPERATOR = ",";
        public const String STR_FILE_ROW_SEPERATOR = ";";
        //Separator that is used to represent decimal place.
        public const String STR_DEC_NUMDEC_SEPERATOR = ".";
        public const String STR_COMMA_NUMDEC_SEPERATOR = ",";
        public const string STR_BLANK_NUMGRP_SEPERATOR = "";

        public const char CHR_DASH = '-';
        public const String STR_MACRO_COMMA = ",";
		
		/// <summary>
		/// Resource identifier of the instance information string.
		/// </summary>
		public static int IDS_BUSMGRWRAPPERINST_INFO = 10001;

		#region Internal J1939 Defines

        //USed to calculate j1939 pgn.		
		public static int J1939_PF_MASK = 0x1ff;

		//Used to identify whether it is PDU1 type or POU2 type
		public static int J1939_PDU1_MAX = 0xF0;	

		//PDU1 mask is used to calculate PDU1's PGN.
		public static int J1939_PDU1_MASK = 0x1FF0000;	

		//DPPF = PF&0xFF if PDU1.
		//PDU2 mask is used to calculate PDU2's PGN.
		public static int J1939_PDU2_MASK = 0x1FFFF00;	

		//J1939_PRIO_MASK = bit27,bit28,bit29.
		//J1939_PS_SHIFT + 8
		public static int J1939_PGN_SHIFT = 16;
		/// <summary>
		/// (id &amp; J1939_PRIO_MASK) &gt;&gt; 26 isolates bits 26 to 28, giving a priority from 0
		/// to 7.
		/// </summary>
		public static int J1939_PRIO_SHIFT = 26;
		/// <summary>
		/// (id &amp; J1939_DA_MASK) &gt;&gt; 8 yields the PS byte, for example 0x12AB00 gives 0xAB.
		/// </summary>
		public static int J1939_PS_SHIFT = 8;
		// Used to calculate prio from CanUniqueId
		public static int J1939_PRIO_MASK = 0x1C000000;
		/// <summary>
		/// The source address is the low byte, for example 0x18FEF100 &amp; 0xFF gives 0x00.
		/// </summary>
		public static int J1939_SA_MASK = 0xFF;
		public static int J1939_DA_MASK = 0xFF00;


		#endregion

        //Macros used to filter the formatted data.
        //It represents the message as, LOG:ID:DLC:DIR:DATA1:DTATA2
		public static int LOGDATA = 0;

        public static UInt16 UnFilteredBMWFilterID = 0;

        /// <summary>
        /// Represents the free message id.
        /// </summary>
        public static UInt32 FreeRawMessageID = 0;

        /// <summary>
        /// Represents the default mode.
        /// </summary>
        public static EBMWMode DEFALUT_MODE = EBMWMode.EBMW_Static;

        /// <summary>
        /// Represents the default sorting mode.
        /// </summary>
        public static EBMWSortingMode DEFAULT_SORTING_MODE = EBMWSortingMode.EBMW_Normal;

        /// <summary>
        /// Name of the top-level controller entry.
        /// </summary>
        public static string RootController = "RT-CAN HW";
	}
}
