/*
 * Builds an instrumentation layout for one transmitted bus message and saves its place next to the
 * current SDF file. createTX_layout fills the layout from top to bottom using a running x and y
 * cursor. It places enable switches, CRC controls, timing and kickout controls, ID or J1939 header
 * fields, length fields, raw data bytes, variations and RX times. Last comes a table with one row
 * per signal, whose columns depend on what the signals offer. Every instrument goes through the
 * add_* helpers, which take the layout, the SDF path, a variable path, a position and a size. The
 * widest row is remembered and later sizes the headline strip and the layout window.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.Remoting.Messaging;
using System.Collections.Generic;

using dSPACE.Swamp;
using dSPACE.Swamp.Primitive;
using dSPACE.Swamp.Parameterizable;
using dSPACE.CTImplementerService;
using dSPACE.Model;
using dSPACE.ProgressDisplay;
using dSPACE.CANMMInterface;
using dSPACE.CANMMGUI;
using dSPACE.CANMMGUI.DSElements;
using dSPACE.CANMMGUI.DSElements.Managers;
using dSPACE.CANMMMonitorDAQ;
using dSPACE.CANMMMonitorModel;
using dSPACE.CANMMExceptions;
using dSPACE.CANMMTraceAccess;
using Microsoft.ApplicationBlocks.UIProcess;
using ErrorModuleSupporter;
using DSCSharpTypes.EnumConverter;
using dSPACE.CANMMTraceAccess.CTImpl;
using dSPACE.ComponentMgmt.Instrumentation;
using dSPACE.ComponentMgmt.Docking;
using dSPACE.ComponentMgmt;
using InstAutomationBase;
using InstAutomationTrc;
using InstAutoAssembly;

namespace BusManagerWrapper
{
	internal partial class DsLayoutManager : System.IDisposable
	{
		/// <summary>
		/// Returns true once the layout is filled and sized. It returns false in three cases: the
		/// layout name has 128 or more characters; a signal has no database info outside free raw
		/// mode, after an error dialog is shown; or any exception is thrown. LayoutNr prefixes most
		/// instrument names. SignalLimits selects how the ranges of the signal table's inputs and
		/// displays are bounded.
		/// </summary>
		public bool createTX_layout(DSRTIMessage message,int LayoutNr, string MAKRO, DSRTICANMMMainBlock mainblock, string createValueTable, int SignalLimits, bool closelaysaftercreate, bool sortsignals, bool createconfiles)
		{
            // These are out-values for the error module. nError receives the id of the created
            // error, and the two responses receive the user's dialog answer. They are only read in
            // the two paths that show the missing-info error.
            ErrorModuleSupporter.DSERRBMW_UserEnum sUserResponse = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
            ErrorModuleSupporter.DSERRBMW_UserEnum sUserResponse2 = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
            long nError = 0;

            try
            {
            // Grid constants. gap is the left margin and the point every row returns to. gap2 is
            // the top margin of the headline. lineheight is the height of each instrument. Rows
            // usually advance by 35, or by lineheight plus 10.
            short gap = 10;
            short gap2 = 10;
            short lineheight = 25;
            // extra_linegap is added after each signal row and subtracted once after the loop.
            // With its value of 0, table rows sit exactly lineheight apart.
            short extra_linegap = 0;
            // Column widths by index: 3 is the signal name, 4 the constant, 5 the source, 6 plus
            // 50 the value, 7 the gateway and gateway source, 8 the error, 9 the countdown and 10
            // the dynamic value.
            short[] column_width = new short[] { 50, 60, 50, 250, 100, 120, 150, 120, 40, 90, 120 };

            // This array drives both the column scan and the per-signal rows. Its length sets how
            // many table rows are drawn.
            DSRTISignal[] signals = message.m_Signals.SignalList;
            string layoutname = MAKRO;
            string sdfFilePath = m_BusManagerWrapper.GetCurrentSDFFilePath();
            // The .lay file goes next to the current SDF file. The substring keeps the trailing
            // backslash.
            string FileDirectory = sdfFilePath.Substring(0, 1 + sdfFilePath.LastIndexOf("\\"));
            // Example: an SDF path x\a.sdf with MAKRO "TX1" gives x\TX1.lay.
            string layoutFullFilePath = FileDirectory + layoutname + ".lay";
            // The instrumentation's layout collection is used both to remove a previous layout of
            // the same file and to add the new one.
            InstAutoAssembly.Layouts layouts = this.instrumentation.Layouts;

            // Any layout whose name equals the target .lay path, compared without case, is removed
            // before the new one is added under the same name.
            foreach (InstAutoAssembly.Layout test in layouts)
            {
                if (test.Name.ToUpper() == layoutFullFilePath.ToUpper())
                {
                    layouts.Remove(layoutFullFilePath);
                }
            }

            // en-US number formatting is used for the hex ID and later for parsing database
            // values, so results do not depend on the system culture.
            System.Globalization.NumberFormatInfo provider2 = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
            // The message ID is stored as decimal text. For example, "291" becomes 0x123 in the
            // headline text, which the headline LED shows at the end.
            int value2 = Convert.ToInt32(message.m_sID);
            string temp2 = "0x" + value2.ToString("X", provider2);
            string headline = "MESSAGE : " + message.m_sName + "    ID : " + temp2;

            int tmplength;
            tmplength = layoutname.Length;
            // A name of 128 or more characters ends the method with false before any layout is
            // added.
            if (tmplength >= 128) return false;
            
            // The new layout starts with zero size. Height and Width are set only at the end, from
            // the collected extent.
            InstAutoAssembly.Layout lay = layouts.Add(layoutname);
            lay.Height = 0;
            lay.Width = 0;
            lay.Left = 0;
            lay.Top = 0;
            lay.GridHeight = 5;
            lay.GridWidth = 5;
            lay.AmbientBackColor = Layoutcolor;
            
            // yh is the vertical cursor. The first row starts at 10 + 35 = 45, which leaves room
            // for the headline LED that is placed at gap2 at the end.
            short yh = (short)(gap2 + 35);
            short xposition = gap;


            // These strings are reused for every instrument as variable path and label. Each block
            // overwrites them before it calls a helper.
            string receiver = "";
            string sw_config = "";
            string enableName = "";
            string enableDisplayName = "";
            short iButtonSize = 0;

			// Each enable setting that is present adds a check button on the first row, sized from
			// its label. A 6-character label gives 6 * 8 + 20 = 68 pixels, and xposition moves
			// right by that width. Absent settings leave no gap.
			if (mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["En"] != null)
			{
				enableName = mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["En"].m_sFQVariableName;
				enableDisplayName = ((DSRTIGlobalEnableSettings)mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["En"]).m_sDisplayName;
				iButtonSize = (short)(enableDisplayName.Length * 8 + 20);
				add_checkbutton(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, iButtonSize, lineheight, Instrumentcolor, LayoutNr + "_Enable_A", enableDisplayName, 8, false);
				xposition += iButtonSize;
			}

			if (mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["EnTx"] != null)
			{
				enableName = mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["EnTx"].m_sFQVariableName;
				enableDisplayName = ((DSRTIGlobalEnableSettings)mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["EnTx"]).m_sDisplayName;
				iButtonSize = (short)(enableDisplayName.Length * 8 + 20);
				add_checkbutton(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, iButtonSize, lineheight, Instrumentcolor, LayoutNr + "_Enable_B", enableDisplayName, 8, false);
				xposition += iButtonSize;
			}

			// The ECU-level enable uses a margin of 30 instead of 20, so its button is 10 pixels
			// wider than the others for the same label length. The ECU is looked up by the
			// message's ECU name.
			string ecuName = message.m_sECU;
			if ((mainblock.m_Settings.m_ECUSettings[ecuName] != null) && (mainblock.m_Settings.m_ECUSettings[ecuName].m_GenericContainer["En"] != null))
			{
				enableName = mainblock.m_Settings.m_ECUSettings[ecuName].m_GenericContainer["En"].m_sFQVariableName;
				enableDisplayName = ((DSRTIGlobalEnableSettings)mainblock.m_Settings.m_ECUSettings[ecuName].m_GenericContainer["En"]).m_sDisplayName;
				iButtonSize = (short)(enableDisplayName.Length * 8 + 30);
				add_checkbutton(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, iButtonSize, lineheight, Instrumentcolor, LayoutNr + "_Enable_C", enableDisplayName, 8, false);
				xposition += (short)(iButtonSize);
			}

			if (message.m_TXSettings.m_GenericContainer["En"] != null)
			{
				enableName = message.m_TXSettings.m_GenericContainer["En"].m_sFQVariableName;
				enableDisplayName = ((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["En"]).m_sDisplayName;
				iButtonSize = (short)(enableDisplayName.Length * 8 + 20);
				add_checkbutton(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, iButtonSize, lineheight, Instrumentcolor, LayoutNr + "_Enable_D", enableDisplayName, 8, false);
				xposition += iButtonSize;
			}
		
			// The cyclic switch gets the fixed label "Cyclic", 6 * 8 + 20 = 68 pixels wide,
			// instead of a configured display name.
			if (message.m_TXSettings.m_GenericContainer["Cyclic"] != null)
			{
				enableName = message.m_TXSettings.m_GenericContainer["Cyclic"].m_sFQVariableName;
				enableDisplayName = "Cyclic";
				iButtonSize = (short)(enableDisplayName.Length * 8 + 20);
				add_checkbutton(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, iButtonSize, lineheight, Instrumentcolor, LayoutNr + "_Enable_E", enableDisplayName, 8, false);
				xposition += iButtonSize;
			}

			if (message.m_TXSettings.m_GenericContainer["CCp"] != null)
			{
				enableName = message.m_TXSettings.m_GenericContainer["CCp"].m_sFQVariableName;
				enableDisplayName = ((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["CCp"]).m_sDisplayName;
				iButtonSize = (short)(enableDisplayName.Length * 8 + 20);
				add_checkbutton(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, iButtonSize, lineheight, Instrumentcolor, LayoutNr + "_Enable_F", enableDisplayName, 8, false);
				xposition += iButtonSize;
			}

			if (message.m_TXSettings.m_GenericContainer["CCa"] != null)
			{
				enableName = message.m_TXSettings.m_GenericContainer["CCa"].m_sFQVariableName;
				enableDisplayName = ((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["CCa"]).m_sDisplayName;
				iButtonSize = (short)(enableDisplayName.Length * 8 + 20);
				add_checkbutton(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, iButtonSize, lineheight, Instrumentcolor, LayoutNr + "_Enable_G", enableDisplayName, 8, false);
				xposition += iButtonSize;
			}

			if (message.m_TXSettings.m_GenericContainer["CS"] != null)
			{
				enableName = message.m_TXSettings.m_GenericContainer["CS"].m_sFQVariableName;
				enableDisplayName = ((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["CS"]).m_sDisplayName;
				iButtonSize = (short)(enableDisplayName.Length * 8 + 20);
				add_checkbutton(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, iButtonSize, lineheight, Instrumentcolor, LayoutNr + "_Enable_H", enableDisplayName, 8, false);
				xposition += iButtonSize;
			}

			// The first row's right edge seeds the width tracker. Every later row compares its end
			// position against it before the cursor returns to gap.
			short tmpMaxWidth = xposition; 
			xposition = gap;
			// The CRC controls get their own row, 35 pixels below the enable row.
			yh += 35;

			string strTemp = "";
			// The CRC block appears only when the CRC switch exists. It places the switch, the
			// configured algorithm name as text, and then a selection box listing every known
			// algorithm.
			if (message.m_TXSettings.m_GenericContainer["CRCSw"] != null)
			{
				enableName = message.m_TXSettings.m_GenericContainer["CRCSw"].m_sFQVariableName;
				enableDisplayName = ((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["CRCSw"]).m_sDisplayName;
				iButtonSize = (short)(enableDisplayName.Length * 8 + 20);
				add_checkbutton(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, iButtonSize, lineheight, Instrumentcolor, LayoutNr + "_Enable_I", enableDisplayName, 8, false);
				xposition += iButtonSize;
				if (message.m_TXSettings.m_GenericContainer["CRCAlg"] != null)
				{
					strTemp = ((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["CRCAlg"]).m_sDisplayName;
					iButtonSize = (short)(strTemp.Length * 8 + 20);
					// The configured algorithm's display name is shown as static text, sized the
					// same way as a button label.
					add_statictext(Inst, lay, xposition, yh, iButtonSize, lineheight, Instrumentcolor, "Timeline", strTemp, 10);
					xposition += iButtonSize;
				}
				// hList holds the labels and hList2 the values 1..n for both algorithm selection
				// boxes. The entry that matches the configured algorithm is marked "(default)".
				// Example: with algorithms A and B, and the setting naming B, the lists are ["A",
				// "B (default)"] and [1, 2].
				ArrayList hList = new ArrayList();
				ArrayList hList2 = new ArrayList();			
				short active = 0;
                int crcCount = mainblock.m_GeneralInfo.m_CRCContainer.m_iCRCCount;
                for (int crcIdx = 0; crcIdx < crcCount; crcIdx++)
                {
                    if (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["CRCAlg"]).m_sDisplayName == mainblock.m_GeneralInfo.m_CRCContainer.CRCList[crcIdx].m_sName)
                    {
                        strTemp = mainblock.m_GeneralInfo.m_CRCContainer.CRCList[crcIdx].m_sName + " (default)";
                        active = 1;
                    }
                    else
                    {
                        strTemp = mainblock.m_GeneralInfo.m_CRCContainer.CRCList[crcIdx].m_sName;
                    }
                    hList.Add(strTemp);
                    hList2.Add((double)(crcIdx + 1));
                }
				// This selection box is bound to the CRCAlg variable and is 120 pixels wide. It
				// moves the cursor down a row, so the dynamic CRC line starts on a new line.
				if (message.m_TXSettings.m_GenericContainer["CRCAlg"] != null)
				{
					sw_config = message.m_TXSettings.m_GenericContainer["CRCAlg"].m_sFQVariableName;
					add_selectionbox(Inst, lay, sdfFilePath, sw_config, layoutname, xposition, yh, 120, lineheight, Instrumentcolor, "CRCalgorithm", hList, hList2);
					xposition += (short)(120);
					yh += (short)(35);
				}
				// The dynamic CRC line starts at the fixed left margin of 10, not at the cursor.
				// It holds a label, a countdown input from 0 to 10, and a second algorithm
				// selection box that reuses the same lists.
				if (message.m_TXSettings.m_GenericContainer["CRCDyCnt"] != null)
				{
					enableName = message.m_TXSettings.m_GenericContainer["CRCDyCnt"].m_sFQVariableName;
					enableDisplayName = ((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["CRCDyCnt"]).m_sDisplayName;
					iButtonSize = (short)(enableDisplayName.Length * 8 + 20);
					add_statictext(Inst, lay, 10, yh, iButtonSize, lineheight, Instrumentcolor, "Timeline", enableDisplayName, 10);
					xposition = (short)(iButtonSize + 10);
					add_numericinput(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, 80, lineheight, Instrumentcolor, "_dyn_countdown", "", true, 0.0, 10.0, 1.0, 1);
					enableName = message.m_TXSettings.m_GenericContainer["CRCDyAlg"].m_sFQVariableName;
					xposition += 85;
					add_selectionbox(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, 120, lineheight, Instrumentcolor, "_dyn_algorithm", hList, hList2);
					yh += (short)(35);
				}
			}
			// After the CRC rows the widest edge is updated and the timing row starts again at the
			// left margin.
			if (tmpMaxWidth < xposition)
			{
				tmpMaxWidth = xposition;
			}
			xposition = gap;

			// Cycle and delay times show an editable input when the instrument type is INPUT, in
			// any case, and a read-only display otherwise. Both span 0 to 10 seconds, the input
			// with step 0.01 and the display with 0.001.
			if (message.m_TXSettings.m_GenericContainer["CycleTime"] != null)
			{
				enableName = message.m_TXSettings.m_GenericContainer["CycleTime"].m_sFQVariableName;
				add_statictext(Inst, lay, xposition, yh, 90, lineheight, Instrumentcolor, "Timeline", "Cycle time: ", 10);
				xposition += 90;
				if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["CycleTime"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["CycleTime"]).m_instrumentType.ToUpper() == "INPUT"))
					add_numericinput(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, 80, lineheight, Instrumentcolor, LayoutNr + "_Cycletime", "sec", true, (double)0, (double)10, (double)0.01, 2);
				else
					add_display(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, 80, lineheight, Instrumentcolor, LayoutNr + "_Cycletime", "sec", (double)0, (double)10, (double)0.001, 2);
				xposition += 80;
			}

			if (message.m_TXSettings.m_GenericContainer["Delay"] != null)
			{
				enableName = message.m_TXSettings.m_GenericContainer["Delay"].m_sFQVariableName;
				add_statictext(Inst, lay, xposition, yh, 90, lineheight, Instrumentcolor, "Timeline", "Delay time: ", 10);
				xposition += 90;
				if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["Delay"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["Delay"]).m_instrumentType.ToUpper() == "INPUT"))
					add_numericinput(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, 80, lineheight, Instrumentcolor, LayoutNr + "_Delaytime", "sec", true, (double)0, (double)10, (double)0.01, 2);
				else
					add_display(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, 80, lineheight, Instrumentcolor, LayoutNr + "_Delaytime", "sec", (double)0, (double)10, (double)0.001, 2);
				xposition += 80;
			}
            
			// The kickout push button and the timeout input share the timing row. The timeout is
			// an integer input from 0 to 100000.
			if (message.m_TXSettings.m_GenericContainer["Kout"] != null)
			{
				enableName = message.m_TXSettings.m_GenericContainer["Kout"].m_sFQVariableName;
				enableDisplayName = ((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["Kout"]).m_sDisplayName;
				iButtonSize = (short)(enableDisplayName.Length * 8 + 20);
				add_pushbutton(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, iButtonSize, lineheight, Instrumentcolor, LayoutNr + "_Kickout", enableDisplayName);
				xposition += iButtonSize;
			}
            
			if (message.m_TXSettings.m_GenericContainer["Tout"] != null)
			{
				enableName = message.m_TXSettings.m_GenericContainer["Tout"].m_sFQVariableName;
				add_statictext(Inst, lay, xposition, yh, 90, lineheight, Instrumentcolor, "Timeline", "Timeout : ", 10);
				xposition += 90;
				add_intnumericinput(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, 80, lineheight, Instrumentcolor, LayoutNr + "_Timeout", "sec", true, 0.0, 100000, 0.01, 1);
				xposition += 80;
			}

			if (tmpMaxWidth < xposition)
			{
				tmpMaxWidth = xposition;
			}
			xposition = gap;

			// The base, update and update-number times get their own line. All three controls take
			// input or display mode from the BTime setting's instrument type. The UTime and
			// UTimeNum entries are read whenever BTime exists.
			if (message.m_TXSettings.m_GenericContainer["BTime"] != null)
			{
				yh += 35;
				enableName = message.m_TXSettings.m_GenericContainer["BTime"].m_sFQVariableName;
				add_statictext(Inst, lay, xposition, yh, 90, lineheight, Instrumentcolor, "BaseUpdateTimeB", "Base time: ", 10);
				xposition += 90;
				if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["BTime"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["BTime"]).m_instrumentType.ToUpper() == "INPUT"))
					add_numericinput(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, 80, lineheight, Instrumentcolor, "BaseUpdateTimeBIn", "sec", true, (double)0, (double)10, (double)0.01, 2);
				else
					add_display(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, 80, lineheight, Instrumentcolor, "BaseUpdateTimeBIn", "sec", (double)0, (double)10, (double)0.001, 2);
				xposition += 80;
				enableName = message.m_TXSettings.m_GenericContainer["UTime"].m_sFQVariableName;
				add_statictext(Inst, lay, xposition, yh, 90, lineheight, Instrumentcolor, "BaseUpdateTimeU", "Update time: ", 10);
				xposition += 90;
				if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["BTime"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["BTime"]).m_instrumentType.ToUpper() == "INPUT"))
					add_numericinput(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, 80, lineheight, Instrumentcolor, "BaseUpdateTimeUIn", "sec", true, (double)0, (double)10, (double)0.01, 2);
				else
					add_display(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, 80, lineheight, Instrumentcolor, "BaseUpdateTimeUIn", "sec", (double)0, (double)10, (double)0.001, 2);
				xposition += 80;
				enableName = message.m_TXSettings.m_GenericContainer["UTimeNum"].m_sFQVariableName;
				add_statictext(Inst, lay, xposition, yh, 90, lineheight, Instrumentcolor, "BaseUpdateTimeN", "Update num: ", 10);
				xposition += 90;
				// The update-number input allows 0 to 255 in steps of 1, while its display variant
				// keeps the 0 to 10 range of the time displays.
				if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["BTime"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["BTime"]).m_instrumentType.ToUpper() == "INPUT"))
					add_numericinput(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, 80, lineheight, Instrumentcolor, "BaseUpdateTimeNIn", "", true, (double)0, (double)255, (double)1, 2);
				else
					add_display(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, 80, lineheight, Instrumentcolor, "BaseUpdateTimeNIn", "", (double)0, (double)10, (double)0.001, 2);
				xposition += 80;
			}
            
			// The header fields start on a fresh row.
			xposition = gap;
			yh += (short)(35);

            // primcounter records whether an ID or length row placed anything. Only then does the
            // cursor advance by lineheight plus 10 after that row.
            int primcounter = 0;
			// J1939 messages stack their header fields vertically, moving yh inside the branch
			// itself. They leave primcounter at 0. Other messages place a single Message ID row
			// horizontally.
			if (mainblock.m_GeneralInfo.m_sIsJ1939 == "ON")
			{

				// The priority controls depend on the AdjustPrio instrument type. BOTH adds a
				// switch line plus an editable field. INPORT adds a read-only field and TRC an
				// editable one. Any other type adds nothing.
				if (message.m_TXSettings.m_GenericContainer["AdjustPrio"] != null)
				{
					if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["AdjustPrio"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["AdjustPrio"]).m_instrumentType.ToUpper() == "BOTH"))
					{
						enableName = message.m_TXSettings.m_GenericContainer["AdjustPrioSw"].m_sFQVariableName;
						enableDisplayName = "Message Prio:";
						iButtonSize = (short)(enableDisplayName.Length * 8 + 20);
						add_checkbutton(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, iButtonSize, lineheight, Instrumentcolor, LayoutNr + "_Check_H_Prio", enableDisplayName, 8, false);
						// Each J1939 field line advances by lineheight, 25 pixels, instead of the
						// 35 used between ordinary rows.
						yh += lineheight;

						add_statictext(Inst, lay, xposition, yh, 110, lineheight, Instrumentcolor, LayoutNr + "_PRIO_H", "Message Prio: ", 10);
						enableName = message.m_TXSettings.m_GenericContainer["AdjustPrio"].m_sFQVariableName;
						add_idinput(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_PRIO", "", false, 0, 2048, 1, 1);
						yh += lineheight;
					}
					else if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["AdjustPrio"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["AdjustPrio"]).m_instrumentType.ToUpper() == "INPORT"))
					{
						add_statictext(Inst, lay, xposition, yh, 110, lineheight, Instrumentcolor, LayoutNr + "_PRIO_H", "Message Prio: ", 10);
						enableName = message.m_TXSettings.m_GenericContainer["AdjustPrio"].m_sFQVariableName;
						add_iddisplay(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_PRIO", "", 0, 2048, 1, 1);
						yh += lineheight;
					}
					else if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["AdjustPrio"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["AdjustPrio"]).m_instrumentType.ToUpper() == "TRC"))
					{
						add_statictext(Inst, lay, xposition, yh, 110, lineheight, Instrumentcolor, LayoutNr + "_PRIO_H", "Message Prio: ", 10);
						enableName = message.m_TXSettings.m_GenericContainer["AdjustPrio"].m_sFQVariableName;
						add_idinput(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_PRIO", "", false, 0, 2048, 1, 1);
						yh += lineheight;
					}
				}

				// With ID type BOTH the header variables come from the TX settings: an optional
				// switch line, a DPPF display, PS, and an SA input. PS is read-only for PDU format
				// "2" and editable otherwise. When the PDU setting is null, no PS field is placed.
				if (message.m_TXSettings.m_GenericContainer["ID"] != null)
				{
					if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["ID"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["ID"]).m_instrumentType.ToUpper() == "BOTH"))
					{
						if ((message.m_TXSettings.m_GenericContainer["IDSwitch"] != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["IDSwitch"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["IDSwitch"]).m_instrumentType.ToUpper() == "BOTH"))
						{
							enableName = message.m_TXSettings.m_GenericContainer["IDSwitch"].m_sFQVariableName;
							enableDisplayName = "Message Header:";
							iButtonSize = (short)(enableDisplayName.Length * 8 + 20);
							add_checkbutton(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, iButtonSize, lineheight, Instrumentcolor, LayoutNr + "_Check_H", enableDisplayName, 8, false);
							yh += lineheight;
						}

						add_statictext(Inst, lay, xposition, yh, 110, lineheight, Instrumentcolor, LayoutNr + "_DPPF_H", "Message DPPF: ", 10);
                        if (message.m_TXSettings.m_GenericContainer["DPPF"] != null)
                        {
                            enableName = message.m_TXSettings.m_GenericContainer["DPPF"].m_sFQVariableName;
                            add_iddisplay(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_DPPF", "", 0, 2048, 1, 1);
                            yh += lineheight;
                        }

						add_statictext(Inst, lay, xposition, yh, 110, lineheight, Instrumentcolor, LayoutNr + "_PS_H", "Message PS: ", 10);
						if (message.m_TXSettings.m_GenericContainer["PS"] != null)
						{
							enableName = message.m_TXSettings.m_GenericContainer["PS"].m_sFQVariableName;
							if (null != message.m_J1939Settings.m_sPDU)
							{
								if (message.m_J1939Settings.m_sPDU == "2")
								{
									add_iddisplay(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_PS", "", 0, 2048, 1, 1);
								}
								else
								{
									add_idinput(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_PS", "", false, 0, 2048, 1, 1);
								}
								yh += lineheight;
							}
						}

						add_statictext(Inst, lay, xposition, yh, 110, lineheight, Instrumentcolor, LayoutNr + "_SA_H", "Message SA: ", 10);
						if (message.m_TXSettings.m_GenericContainer["SA"] != null)
						{
							enableName = message.m_TXSettings.m_GenericContainer["SA"].m_sFQVariableName;
							add_idinput(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_SA", "", false, 0, 2048, 1, 1);
							// The SA line adds 10 extra pixels below the J1939 header.
							yh += (short)(lineheight + 10);
                    	}
					}
					else if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["ID"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["ID"]).m_instrumentType.ToUpper() == "INPORT"))
					{
						if (message.m_RXSettings.m_GenericContainer["DPPF"] != null)
						{
							yh += lineheight;
							add_statictext(Inst, lay, xposition, yh, 110, lineheight, Instrumentcolor, LayoutNr + "_DPPF_H", "Message DPPF: ", 10);
							enableName = message.m_RXSettings.m_GenericContainer["DPPF"].m_sFQVariableName;
							add_iddisplay(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_DPPF", "", 0, 2048, 1, 1);
						}

						if (message.m_RXSettings.m_GenericContainer["PS"] != null)
						{
							yh += lineheight;
							add_statictext(Inst, lay, xposition, yh, 110, lineheight, Instrumentcolor, LayoutNr + "_PS_H", "Message PS: ", 10);
							enableName = message.m_RXSettings.m_GenericContainer["PS"].m_sFQVariableName;
							add_iddisplay(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_PS", "", 0, 2048, 1, 1);
						}

						if (message.m_RXSettings.m_GenericContainer["SA"] != null)
						{
							yh += lineheight;
							add_statictext(Inst, lay, xposition, yh, 110, lineheight, Instrumentcolor, LayoutNr + "_SA_H", "Message SA: ", 10);
							enableName = message.m_RXSettings.m_GenericContainer["SA"].m_sFQVariableName;
							add_iddisplay(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_SA", "", 0, 2048, 1, 1);
						}
						// After the last field the cursor moves once more, by lineheight plus 10.
						yh += (short)(lineheight + 10);
					}
					else if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["ID"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["ID"]).m_instrumentType.ToUpper() == "TRC"))
					{

                        if (message.m_TXSettings.m_GenericContainer["DPPF"] != null)
						{
							yh += lineheight;
							add_statictext(Inst, lay, xposition, yh, 110, lineheight, Instrumentcolor, LayoutNr + "_DPPF_H", "Message DPPF: ", 10);
							enableName = message.m_TXSettings.m_GenericContainer["DPPF"].m_sFQVariableName;
							add_iddisplay(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_DPPF", "", 0, 2048, 1, 1);
						}
						if (message.m_TXSettings.m_GenericContainer["PS"] != null)
						{
							yh += lineheight;
							add_statictext(Inst, lay, xposition, yh, 110, lineheight, Instrumentcolor, LayoutNr + "_PS_H", "Message PS: ", 10);
							enableName = message.m_TXSettings.m_GenericContainer["PS"].m_sFQVariableName;
							if (null != message.m_J1939Settings.m_sPDU)
							{
								if (message.m_J1939Settings.m_sPDU == "2")
								{
									add_iddisplay(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_PS", "", 0, 2048, 1, 1);
								}
								else
								{
									add_idinput(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_PS", "", false, 0, 2048, 1, 1);
								}
							}
						}

						if (message.m_TXSettings.m_GenericContainer["SA"] != null)
						{
							yh += lineheight;
							add_statictext(Inst, lay, xposition, yh, 110, lineheight, Instrumentcolor, LayoutNr + "_SA_H", "Message SA: ", 10);
							enableName = message.m_TXSettings.m_GenericContainer["SA"].m_sFQVariableName;
							add_idinput(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_SA", "", false, 0, 2048, 1, 1);
						}
						yh += (short)(lineheight + 10);
					}
				}
			}
			else
			{
				// For a non-J1939 ID, INPORT shows the RX standard ID read-only and TRC gives an
				// editable ID. BOTH gives an editable ID, preceded by an optional switch labelled
				// "Message ID:" that is 11 * 8 + 20 = 108 wide. Each case uses 220 pixels of the
				// row, with the field at +110.
				if (message.m_TXSettings.m_GenericContainer["ID"] != null)
				{
					if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["ID"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["ID"]).m_instrumentType.ToUpper() == "INPORT"))
					{
						if (message.m_RXSettings.m_GenericContainer["StdID"] != null)
						{
							enableName = message.m_RXSettings.m_GenericContainer["StdID"].m_sFQVariableName;
							add_statictext(Inst, lay, xposition, yh, 110, lineheight, Instrumentcolor, "TimelineA", "Message ID: ", 10);
							add_iddisplay(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_ID", "", 0, 2048, 1, 1);
							xposition += 220;
                            primcounter = 1;
						}
					}
					else if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["ID"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["ID"]).m_instrumentType.ToUpper() == "TRC"))
					{
						enableName = message.m_TXSettings.m_GenericContainer["ID"].m_sFQVariableName;
						add_statictext(Inst, lay, xposition, yh, 110, lineheight, Instrumentcolor, "TimelineA", "Message ID: ", 10);
						add_idinput(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_ID", "", false, 0, 2048, 1, 1);
						xposition += 220;
                        primcounter = 1;
					}
					else if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["ID"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["ID"]).m_instrumentType.ToUpper() == "BOTH"))
					{
						if ((message.m_TXSettings.m_GenericContainer["IDSwitch"] != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["IDSwitch"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["IDSwitch"]).m_instrumentType.ToUpper() == "BOTH"))
						{
							enableName = message.m_TXSettings.m_GenericContainer["IDSwitch"].m_sFQVariableName;
							enableDisplayName = "Message ID:";
							iButtonSize = (short)(enableDisplayName.Length * 8 + 20);
							add_checkbutton(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, iButtonSize, lineheight, Instrumentcolor, LayoutNr + "_ID_H", enableDisplayName, 8, false);
                            primcounter = 1;
						}
						enableName = message.m_TXSettings.m_GenericContainer["ID"].m_sFQVariableName;
						add_idinput(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_ID", "", false, 0, 2048, 1, 1);
						xposition += 220;
                        primcounter = 1;
					}
				}
			}
			

			if (tmpMaxWidth < xposition)
			{
				tmpMaxWidth = xposition;
			}
			xposition = gap;
            // Only the non-J1939 ID branches set primcounter, so only they add this step below the
            // ID row.
            if (primcounter == 1)
            {
                yh = (short)(yh + lineheight + 10);
            }
            
            primcounter = 0;
			// The length row has two modes. DISPLAY shows the RX Len variable and INPUT edits the
			// TX MsgLen variable. Both range from 1 to 8.
			if (message.m_TXSettings.m_GenericContainer["MsgLen"] != null)
			{
				if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["MsgLen"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["MsgLen"]).m_instrumentType.ToUpper() == "DISPLAY"))
				{
					if (message.m_RXSettings.m_GenericContainer["Len"] != null)
					{
						enableName = message.m_RXSettings.m_GenericContainer["Len"].m_sFQVariableName;
						add_statictext(Inst, lay, xposition, yh, 110, lineheight, Instrumentcolor, "TimelineB", "Length: ", 10);
						add_display(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_MsgLen", "", 1, 8, 1, 1);
						xposition += 220;
                        primcounter = 1;
					}
				}
				else if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["MsgLen"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["MsgLen"]).m_instrumentType.ToUpper() == "INPUT"))
				{
					enableName = message.m_TXSettings.m_GenericContainer["MsgLen"].m_sFQVariableName;
					add_statictext(Inst, lay, xposition, yh, 110, lineheight, Instrumentcolor, "Timeline", "Length: ", 10);
                    add_numericinput(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_MsgLen", "", false, 1, 8, 1, 1);
					xposition += 220;
                    primcounter = 1;
				}
			}
			// The dynamic length pair follows on the same row as the length field. A countdown
			// input from 0 to 200000 sits at +110, and a dynamic length input from 1 to 8 sits at
			// +330 from the cursor. The MsgLenDynCd entry is read whenever MsgLenDynVal exists.
			if (message.m_TXSettings.m_GenericContainer["MsgLenDynVal"] != null)
			{
				enableName = message.m_TXSettings.m_GenericContainer["MsgLenDynCd"].m_sFQVariableName;
				add_statictext(Inst, lay, (short)(xposition + 10), yh, 100, lineheight, Instrumentcolor, "TimelineBC", "Countdown: ", 10);
				add_numericinput(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_DyMsgLenCountdown", "", false, 0, 200000, 1, 1);
				primcounter = 1;
				
				enableName = message.m_TXSettings.m_GenericContainer["MsgLenDynVal"].m_sFQVariableName;
				add_statictext(Inst, lay, (short)(xposition + 230), yh, 100, lineheight, Instrumentcolor, "TimelineBl", "Dyn. Length: ", 10);
				add_numericinput(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + 330), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_DyMsgLenValue", "", false, 1, 8, 1, 1);
				xposition += 220;
			}

			if (tmpMaxWidth < xposition)
			{
				tmpMaxWidth = xposition;
			}
			xposition = gap;
            if (primcounter == 1)
            {
                yh = (short)(yh + lineheight + 10);
            }

            // byteCnt is shared by both byte loops. After the response loop it equals the message
            // length, which gives that row's width.
            int byteCnt = 0;
            // RAW DATA MANIPULATION
            if (message.m_TXSettings.m_EditRawDataSettings.m_sIsActive.ToUpper() == "ON")
            {
                // MANIPULATION SWITCH PRIMITIVE
                if (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_EditRawDataSettings.m_Switch).m_sIsActive == "ON")
                {
                    enableName = ((DSRTIGlobalEnableSettings)message.m_TXSettings.m_EditRawDataSettings.m_Switch).m_sFQVariableName;
                    enableDisplayName = ((DSRTIGlobalEnableSettings)message.m_TXSettings.m_EditRawDataSettings.m_Switch).m_sDisplayName;
                    iButtonSize = (short)(enableDisplayName.Length * 8 + 20);
                    add_checkbutton(Inst, lay, sdfFilePath, enableName, layoutname, xposition, yh, iButtonSize, lineheight, Instrumentcolor, LayoutNr + "_RAWSwitch", enableDisplayName, 8, false);
                    yh = (short)(yh + lineheight + 5);
                }

                // RAW DATA ACTIVATE
                if (message.m_TXSettings.m_EditRawDataSettings.m_RawDataSettings.m_sIsActive.ToUpper() == "ON")
                {
                    // MANIPULATION DISPLAYS BYTES
                    for (byteCnt = 0; byteCnt < message.m_iLen; byteCnt++)
                    {
                        // There is one byte input per message byte, each 60 wide, 40 high and
                        // ranging 0 to 255, placed side by side. The byte map must hold at least
                        // m_iLen entries.
                        enableName = message.m_TXSettings.m_EditRawDataSettings.m_RawDataSettings.ByteMap[byteCnt].m_sFQVariableName;
                        add_byteinput(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + byteCnt * 60), yh, 60, 40, Instrumentcolor, LayoutNr + "_RAW" + byteCnt, "Byte " + byteCnt, 0, 255, 1);
                    }
                    // Byte fields are 40 high, so this row advances 45 instead of the usual 35.
                    yh += 45;
                }
            }
            

            // RAW DATA RESPONSE VALUE
            if (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_RawDataDisplay).m_sIsActive.ToUpper() == "ON")
            {
                // The response bytes come from the RX trace byte map and are shown read-only, even
                // though the switch that enables them is a TX setting.
                for (byteCnt = 0; byteCnt < message.m_iLen; byteCnt++)
                {
                    enableName = message.m_RXSettings.m_RawDataSettings.m_RawDataTRCSettings.ByteMap[byteCnt].m_sFQVariableName;
                    add_bytedisplay(Inst, lay, sdfFilePath, enableName, layoutname, (short)(xposition + byteCnt * 60), yh, 60, 40, Instrumentcolor, LayoutNr + "_Raw" + byteCnt, "Byte " + byteCnt, 0, 255, 1);
                }

                // Example: with 8 bytes the row's right edge is 10 + 8 * 60 = 490.
                if ((short)(xposition + byteCnt * 60) > tmpMaxWidth)
                {
                    tmpMaxWidth = (short)(xposition + byteCnt * 60);
                }
                yh += 45;
            }
            
            // CALL VARIATION LIST
            if (message.m_TXSettings.m_GenericContainer["VarsSw"] != null)
			{
				// The variation list takes its labels from each variation's display name and its
				// values 1..count. INPUT places a message instrument and DISPLAY a selection box.
				// Both sit 180 pixels right of the label and are 250 pixels wide.
				if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["VarsSw"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["VarsSw"]).m_instrumentType.ToUpper() == "INPUT"))
				{
					ArrayList hList = new ArrayList();
					ArrayList hList2 = new ArrayList();
					strTemp = message.m_Vars.m_sCount;
					// The count is stored as text. "0" produces empty lists, and text that is not
					// a number throws, which ends the method with false.
					int maxvar = Convert.ToInt32(strTemp);
                    for (int cnt = 0; cnt < maxvar; cnt++)
					{
						hList2.Add((double)(cnt + 1));
						hList.Add(((DSRTIGlobalEnableSettings)message.m_Vars.VariationIndexSettings[cnt]).m_sDisplayName);
					}
					receiver = message.m_TXSettings.m_GenericContainer["VarsSw"].m_sFQVariableName;
					add_statictext(Inst, lay, xposition, yh, 180, lineheight, Instrumentcolor, "VariationsTxt", "Message variations: ", 10);
                    add_message(Inst, lay, sdfFilePath, receiver, layoutname, (short)(xposition + 180), yh, column_width[3], lineheight, Instrumentcolor, "messagevariation", hList, hList2);
					yh = (short)(yh + lineheight + 10);
				}
				else if ((((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["VarsSw"]).m_instrumentType != null) && (((DSRTIGlobalEnableSettings)message.m_TXSettings.m_GenericContainer["VarsSw"]).m_instrumentType.ToUpper() == "DISPLAY"))
				{
					ArrayList hList = new ArrayList();
					ArrayList hList2 = new ArrayList();
					strTemp = message.m_Vars.m_sCount;
					int maxvar = Convert.ToInt32(strTemp);
					for (int cnt = 0; cnt < maxvar; cnt++)
					{
						hList2.Add((double)(cnt + 1));
						hList.Add(((DSRTIGlobalEnableSettings)message.m_Vars.VariationIndexSettings[cnt]).m_sDisplayName);
					}
					sw_config = message.m_TXSettings.m_GenericContainer["VarsSw"].m_sFQVariableName;
					add_statictext(Inst, lay, xposition, yh, 180, lineheight, Instrumentcolor, "VariationsTxt", "Message variations: ", 10);
					add_selectionbox(Inst, lay, sdfFilePath, sw_config, layoutname, (short)(xposition + 180), yh, column_width[3], lineheight, Instrumentcolor, "messagevarsource", hList, hList2);
					yh = (short)(yh + lineheight + 10);
				}
			}
            
			// RX time and delta time share one row at fixed offsets from gap. The cursor then
			// advances 35 whether or not either of them was placed.
			if (message.m_RXSettings.m_GenericContainer["Time"] != null)
			{
				add_statictext(Inst, lay, gap, yh, 110, lineheight, Instrumentcolor, "Timeline", "RX time: ", 10);
				enableName = message.m_RXSettings.m_GenericContainer["Time"].m_sFQVariableName;
				add_display(Inst, lay, sdfFilePath, enableName, layoutname, (short)(gap + 110), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_Time", "sec", 0, 1000, (double)0.001, 1);
            }
			if (message.m_RXSettings.m_GenericContainer["DeltaTime"] != null)
			{
				add_statictext(Inst, lay, (short)(gap + 230), yh, 110, lineheight, Instrumentcolor, "Timeline", "RX delta time: ", 10);
				enableName = message.m_RXSettings.m_GenericContainer["DeltaTime"].m_sFQVariableName;
				add_display(Inst, lay, sdfFilePath, enableName, layoutname, (short)(gap + 340), yh, 120, lineheight, Instrumentcolor, LayoutNr + "_DTime", "sec", 0, 10, (double)0.001, 1);
			}
            
			yh = (short)(yh + 35);

			int maxsignals = 0;
			int byteNr = 0;
			// GetLength(0) gives the number of signals, which is the number of table rows.
			maxsignals = signals.GetLength(0);

            int col_gateway = 0;
            int col_const = 0;
            int col_source = 0;
            int col_error = 0;
            int col_dynvalue = 0;
            int col_gatewaysource = 0;
            strTemp = "";

            // In free raw message mode each signal stands for a data byte. Missing database info
            // is allowed, and the table uses fixed byte ranges and the raw headlines.
            bool bActiveRAWData = false;
            if ("ON" == message.m_sIsFreeRawMsg)
            {
                bActiveRAWData = true;
            }
            // CHECK SIGNALS AND COLLECT THE NEEDED COLUMNS
            foreach (DSRTISignal signal in signals)
            {
                // Outside raw mode every signal needs database info. The first signal without it
                // raises the layout-info error dialog and ends the method with false, before any
                // table instrument is drawn.
                if (false == bActiveRAWData && signal.m_DBSignal == null)
                {
                    m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_LAYOUTINFOMISSING_ERROR, null, null,
                        ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DLG_OK, ref nError);

                    m_ErrorModuleSupporter.DisplayLastError(nError, true, ref sUserResponse2);
                    return false;
                }
                // A column flag is set if any signal needs that column. The gateway source flag
                // depends only on the global gateway setting, and it is checked only for signals
                // that have a variable container.
                if (signal.m_SignalVarContainer != null)
                {
                    if (signal.m_SignalVarContainer["Manip"] != null ||
                        signal.m_SignalVarContainer["Cnt"] != null ||
                        signal.m_SignalVarContainer["Tgl"] != null ||
                        signal.m_SignalVarContainer["Par"] != null ||
                        signal.m_SignalVarContainer["Err"] != null ||
                        signal.m_SignalVarContainer["DynVal"] != null)
                    {
                        col_source = 1;
                    }
                    if (signal.m_SignalVarContainer["Manip"] != null ||
                        signal.m_SignalVarContainer["Cnt"] != null ||
                        signal.m_SignalVarContainer["Tgl"] != null ||
                        signal.m_SignalVarContainer["Par"] != null ||
                        signal.m_SignalVarContainer["Err"] != null ||
                        signal.m_SignalVarContainer["DynVal"] != null ||
                        signal.m_SignalVarContainer["IN"] == null)
                    {
                        // Because the test includes IN == null, a signal with no input entry needs
                        // a Constant column even without any manipulation entries.
                        col_const = 1;
                    }
                    if (signal.m_SignalVarContainer["GW"] != null)
                    {
                        col_gateway = 1;
                    }
                    if (signal.m_SignalVarContainer["Err"] != null)
                    {
                        col_error = 1;
                    }
                    if (signal.m_SignalVarContainer["DynVal"] != null)
                    {
                        col_dynvalue = 1;
                    }
                    if (mainblock.m_GeneralInfo.m_sGateway == "ON")
                    {
                        col_gatewaysource = 1;
                    }
                }
            }

			// COLUMN HEADLINES
			xposition = gap;
			// The headlines are placed left to right with the same widths the rows step by. Any
			// change to a row's cursor steps must be matched here to keep the columns aligned.
			if (bActiveRAWData)
			{
				add_statictext(Inst, lay, xposition, yh, column_width[3], lineheight, Instrumentcolor, LayoutNr + "_Headline_name", "Data Byte", 10);
			}
			else
			{
				add_statictext(Inst, lay, xposition, yh, column_width[3], lineheight, Instrumentcolor, LayoutNr + "_Headline_name", "Signal Name", 10);
			}
			xposition += column_width[3];

			if (col_source == 1)
			{
				add_statictext(Inst, lay, xposition, yh, column_width[5], lineheight, Instrumentcolor, LayoutNr + "_Headline_source", "Source", 10);
				xposition += column_width[5];
			}

			if (col_const == 1)
			{
				add_statictext(Inst, lay, xposition, yh, column_width[4], lineheight, Instrumentcolor, LayoutNr + "_Headline_const", "Constant", 10);
				xposition += column_width[4];
			}
            
			// havetoadd turns on an extra constant and value column pair when some non-raw signal
			// has offset 0, factor 1 and a value-name list. The scan stops at the first such
			// signal.
			bool havetoadd = false;
            double offs = 0.0;
		    double fac  = 0.0;

			if (signals != null && signals.Length > 0)
			{
				foreach(DSRTISignal signal in signals)
				{
					if (signal != null && signal.m_DBSignal != null)
					{
						if (signal.m_DBSignal["Offs"] != null)
						{
							// Offs and Fac are parsed with en-US formatting, so "1.0" reads as one
							// whatever the system culture.
							offs = Convert.ToDouble(((DSMessageConfigParameter)signal.m_DBSignal["Offs"]).m_sParamValue, provider2);
						}
						if (signal.m_DBSignal["Fac"] != null)
						{
							fac = Convert.ToDouble(((DSMessageConfigParameter)signal.m_DBSignal["Fac"]).m_sParamValue, provider2);
						}
						if (true != bActiveRAWData && (offs == 0.0 && fac == 1.0) && signal.m_DBSignal.m_VNPContainer != null && signal.m_DBSignal.m_VNPContainer.VNPList.Length > 0)
						{
							havetoadd = true;
							break;
						}
					}
				}
			}
			// With havetoadd and the Constant column both present, a second Constant headline
			// follows the first. This matches the extra constant step each row takes.
			if ((havetoadd) && (col_const == 1))
			{
				add_statictext(Inst, lay, xposition, yh, column_width[4], lineheight, Instrumentcolor, LayoutNr + "_Headline_const", "Constant", 10);
				xposition += column_width[4];
			}
			if (bActiveRAWData)
			{
				// The value column is column_width[6] + 50 = 200 pixels wide.
				add_statictext(Inst, lay, xposition, yh, Convert.ToInt16((column_width[6] + 50)), lineheight, Instrumentcolor, LayoutNr + "_Headline_value", "Raw Data", 10);
			}
			else
			{
				add_statictext(Inst, lay, xposition, yh, Convert.ToInt16((column_width[6] + 50)), lineheight, Instrumentcolor, LayoutNr + "_Headline_value", "Signal Value", 10);
			}
			xposition += Convert.ToInt16((column_width[6] + 50));
			// The second value headline is 200 wide, but the cursor moves only 150, which matches
			// the rows' step after their extra value instrument.
			if ((havetoadd) && (false == bActiveRAWData))
			{
				add_statictext(Inst, lay, xposition, yh, Convert.ToInt16((column_width[6] + 50)), lineheight, Instrumentcolor, LayoutNr + "_Headline_value", "Signal Value", 10);
				xposition += column_width[6];
			}

			if (col_gateway == 1)
			{
				add_statictext(Inst, lay, xposition, yh, column_width[7], lineheight, Instrumentcolor, LayoutNr + "_Headline_gateway", "Gateway", 10);
				xposition += column_width[7];
                if (col_gatewaysource == 1)
                {
                    add_statictext(Inst, lay, xposition, yh, column_width[7], lineheight, Instrumentcolor, LayoutNr + "_Headline_gatewayswitch", "Gateway Source", 10);
                    xposition += column_width[7];
                }
			}

			if (col_error == 1)
			{
				add_statictext(Inst, lay, xposition, yh, column_width[8], lineheight, Instrumentcolor, LayoutNr + "_Headline_error", "Error", 10);
				xposition += column_width[8];
			}

			// The dynamic value feature adds two columns, a countdown 90 pixels wide and a value
			// 120 pixels wide.
			if (col_dynvalue == 1)
			{
				add_statictext(Inst, lay, xposition, yh, column_width[9], lineheight, Instrumentcolor, LayoutNr + "_Headline_timeout", "Countdown", 10);
				xposition += column_width[9];
				add_statictext(Inst, lay, xposition, yh, column_width[10], lineheight, Instrumentcolor, LayoutNr + "_Headline_dynError", "Dyn. Value", 10);
				xposition += column_width[10];
			}

			if (tmpMaxWidth < xposition)
			{
				tmpMaxWidth = xposition;
			}
			// The signal rows begin 35 pixels below the headlines.
			yh = (short)(yh + 35);

            // These are the per-row variable paths. anfrage is the TX constant. receiver is the RX
            // constant shown in the value column. dyn_value and const_comment are the dynamic
            // value and its countdown. sw_config is the source switch and sw_constant the gateway
            // switch.
            string anfrage = "";
            string const_comment = "";
            string sw_constant = "";
            string dyn_value = "";

			// There is one row per signal, and the instrument prefix is LayoutNr_cnt. For LayoutNr
			// 3 and the fifth signal the prefix is 3_4.
			for (int cnt = 0; cnt < maxsignals; cnt++)
			{
				DSRTISignal signal = signals[cnt];
				if (false == bActiveRAWData && signal.m_DBSignal == null)
				{
					m_ErrorModuleSupporter.CreateError((long)DSErrorConstants.IDS_LAYOUTINFOMISSING_ERROR, null, null,
						ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DLG_OK, ref nError);

					m_ErrorModuleSupporter.DisplayLastError(nError, true, ref sUserResponse);
					return false;
				}
                
				xposition = gap;
				string idtemp = LayoutNr + "_" + cnt;
				enableName = signal.m_sName;
				int len;
				int absminimum;
				double absolutMinValue;
				double absolutMaxValue;
				double minvalue;
				double maxvalue;
				double steprange;
				string unit;
				double offset;
                // Raw mode uses fixed byte values: 8 bits, a range of 0 to 255 in steps of 1, and
                // the unit "byte".
                if (bActiveRAWData)
                {
                    len = 8;
                    absolutMinValue = 0;
                    absolutMaxValue = 255;
                    absminimum = 0;
                    minvalue = 0;
                    maxvalue = 255;
                    steprange = 1.0;
                    unit = "byte";
                    offset = 0.0;                    
                }
                else
                {
                    // The database parameters are parsed with the en-US format where given, so a
                    // decimal point parses the same on any system culture. Len uses the current
                    // culture, and a missing key throws, which ends the method with false.
                    len = Convert.ToInt32(((DSMessageConfigParameter)signal.m_DBSignal["Len"]).m_sParamValue);
                    double realbitstart = signal.m_DBSignal.m_iStartBit;
                    absolutMinValue = Convert.ToDouble(((DSMessageConfigParameter)signal.m_DBSignal["absMin"]).m_sParamValue, provider2);
                    absolutMaxValue = Convert.ToDouble(((DSMessageConfigParameter)signal.m_DBSignal["absMax"]).m_sParamValue, provider2);
                    absminimum = Convert.ToInt32(((DSMessageConfigParameter)signal.m_DBSignal["ModeVal"]).m_sParamValue);
                    minvalue = Convert.ToDouble(((DSMessageConfigParameter)signal.m_DBSignal["Min"]).m_sParamValue, provider2);
                    maxvalue = Convert.ToDouble(((DSMessageConfigParameter)signal.m_DBSignal["Max"]).m_sParamValue, provider2);
                    steprange = Convert.ToDouble(((DSMessageConfigParameter)signal.m_DBSignal["Fac"]).m_sParamValue, provider2);
                    unit = ((DSMessageConfigParameter)signal.m_DBSignal["Unit"]).m_sParamValue;
                    offset = Convert.ToDouble(((DSMessageConfigParameter)signal.m_DBSignal["Offs"]).m_sParamValue, provider2);
                }
                
                int result = 0;
                double factor = 0.0;

				if (bActiveRAWData || null != signal.m_DBSignal["ModeVal"])
				{
                    if (signal.m_TRCContainer.m_SignalRXSettings.m_Container["Const"] != null)
                    {
						strTemp = signal.m_TRCContainer.m_SignalRXSettings.m_Container["Const"].s_FQTracePath;
					}
				}

				// factor is parsed from the same Fac parameter as steprange. It stays 0 in raw
				// mode, so raw rows never qualify for value-name lists.
				if (false == bActiveRAWData && (null != signal.m_DBSignal["Fac"]))
				{
                    factor = Convert.ToDouble(((DSMessageConfigParameter)signal.m_DBSignal["Fac"]).m_sParamValue, provider2);
				}

				// These trace paths are cleared for each signal, so a row never binds to a
				// previous signal's variable.
				receiver = anfrage = dyn_value = const_comment = sw_config = sw_constant = "";
				// Only entries that exist overwrite the cleared paths. A missing TX Const, for
				// example, leaves the constant instrument bound to an empty path.
				if (signal.m_TRCContainer.m_SignalRXSettings.m_Container["Const"] != null)
				{
					receiver = signal.m_TRCContainer.m_SignalRXSettings.m_Container["Const"].s_FQTracePath;
				}
				if (signal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["Const"] != null)
				{
					anfrage = signal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["Const"].s_FQTracePath;
				}
				if (signal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["DynVal"] != null)
				{
					dyn_value = signal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["DynVal"].s_FQTracePath;
				}
				if (signal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["DynValCntd"] != null)
				{
					const_comment = signal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["DynValCntd"].s_FQTracePath;
				}
				if (signal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["Sw"] != null)
				{
					sw_config = signal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["Sw"].s_FQTracePath;
				}
				if (signal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["GW"] != null)
				{
					sw_constant = signal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["GW"].s_FQTracePath;
				}
				// result marks a signal that has a gateway variable. It decides whether the row
				// gets a gateway radio button.
				if (signal.m_SignalVarContainer != null && signal.m_SignalVarContainer["GW"] != null)
				{
					result = 1;
				}
				// nn holds the numeric values and xmlnn the names of the signal's value-name
				// pairs. useMessage becomes true only when factor is 1, offset is 0 and the list
				// exists but is empty.
				ArrayList nn = new ArrayList();
				ArrayList xmlnn = new ArrayList();
				bool useMessage = false;
				if (true != bActiveRAWData && factor == 1.0 && offset == 0.0 && signal.m_DBSignal.m_VNPContainer != null)
				{
					if (signal.m_DBSignal.m_VNPContainer.VNPList.Length > 0)
					{
						foreach (DSSignalValueNamePair const_son in signal.m_DBSignal.m_VNPContainer.VNPList)
						{
							// The values are parsed with the current culture. Each value goes to
							// nn and its name to xmlnn at the same index, so the two lists stay
							// paired for the selection and message instruments.
							nn.Add(Convert.ToDouble(const_son.m_sAttVal));
							xmlnn.Add(const_son.m_sAttName);
							useMessage = false;
						}
					}
					else
					{
						useMessage = true;
					}
				}
				
				// The name cell is drawn by case. CRC signals use the CRC color and the message's
				// mode signal uses the mode color. Raw bytes and signals with ModeVal -1 are plain
				// text. Other signals become a multistate LED bound to the mode signal's RX
				// constant and keyed by this signal's ModeVal. If the mode signal cannot be
				// resolved, the cell stays empty.
				if (signal.m_SignalVarContainer != null && signal.m_SignalVarContainer["CRC"] != null)
				{
                    add_statictext(Inst, lay, xposition, yh, column_width[3], lineheight, Crcinstcolor, idtemp + "sigalname", enableName, 10);
				}
				else if (message.m_DBMessage != null && message.m_DBMessage["ModeSignal"] != null && signal.m_sName == message.m_DBMessage["ModeSignal"].m_sParamValue)
				{
					add_statictext(Inst, lay, xposition, yh, column_width[3], lineheight, Modecolor, idtemp + "sigalname", enableName, 10);
				}
				else if (bActiveRAWData || -1 == absminimum)
				{
					add_statictext(Inst, lay, xposition, yh, column_width[3], lineheight, Instrumentcolor, idtemp + "sigalname", enableName, 10);
				}
				else
				{
                    string mode_signal = null;
                    if (message.m_DBMessage != null && message.m_DBMessage["ModeSignal"] != null)
                    {
                        mode_signal = message.m_DBMessage["ModeSignal"].m_sParamValue;
                    }
					if (null != mode_signal && null != message.m_Signals[mode_signal] && null != message.m_Signals[mode_signal].m_TRCContainer && null != message.m_Signals[mode_signal].m_TRCContainer.m_SignalRXSettings && null != message.m_Signals[mode_signal].m_TRCContainer.m_SignalRXSettings.m_Container && null != message.m_Signals[mode_signal].m_TRCContainer.m_SignalRXSettings.m_Container["Const"])
					{
						strTemp = message.m_Signals[mode_signal].m_TRCContainer.m_SignalRXSettings.m_Container["Const"].s_FQTracePath;
						add_multistateled(Inst, lay, sdfFilePath, strTemp, layoutname, xposition, yh, column_width[3], lineheight, Instrumentcolor, idtemp, absminimum, 3, enableName);
					}
				}
				// The name column always advances 250 pixels, even when the cell stays empty.
				xposition += (short)(column_width[3]);
				int use_manip = 0;
				int use_err = 0;
				int use_const = 0;
				// byteNr is the number of the signal's global variables. The source selection box
				// is built only when it is positive.
				byteNr = signal.m_SignalVarContainer != null ? signal.m_SignalVarContainer.GlobalVariableList.GetLength(0) : 0;
				
				// use_const applies the Constant column test to this signal alone.
				if (signal.m_SignalVarContainer != null && (signal.m_SignalVarContainer["Manip"] != null ||
					signal.m_SignalVarContainer["Cnt"] != null ||
					signal.m_SignalVarContainer["Tgl"] != null ||
					signal.m_SignalVarContainer["Par"] !=null ||
					signal.m_SignalVarContainer["Err"] !=null ||
					signal.m_SignalVarContainer["DynVal"] !=null||
					signal.m_SignalVarContainer["IN"] == null))
				{
                    use_const = 1;
				}
				else
				{
					use_const = 0;
				}
                
				// optlist and nnls are paired label and value lists for the source selection.
				// Input, Input/Gateway or Constant/Gateway take 0 and Constant takes 1. Counter
				// and Increment Counter take 2 and 3, Toggle 4, Parity and Invers Parity 5 and 6,
				// and Error 7. DynValue takes 8, and DynValueConst 9 only with a counter. Example:
				// IN plus Tgl yields [Input, Constant, Toggle] and [0, 1, 4].
				ArrayList optlist = new ArrayList();
				ArrayList nnls = new ArrayList();
				if (signal.m_SignalVarContainer != null && (signal.m_SignalVarContainer["Manip"] != null ||
					signal.m_SignalVarContainer["Cnt"] != null ||
					signal.m_SignalVarContainer["Tgl"] != null ||
					signal.m_SignalVarContainer["Par"] !=null ||
					signal.m_SignalVarContainer["Err"] !=null ||
					signal.m_SignalVarContainer["DynVal"] != null))
				{

					if (byteNr > 0)
					{
						bool addSource = false;
						if (signal.m_SignalVarContainer["IN"] != null)
						{
							if (signal.m_SignalVarContainer["GW"] != null)
							{
								optlist.Add("Input/Gateway");
							}
							else
							{
								optlist.Add("Input");
							}
							nnls.Add((double)0.0);
							addSource = true;
						}
                        else if (signal.m_SignalVarContainer["GW"] != null)
                        {
                            optlist.Add("Constant/Gateway");
                            nnls.Add((double)0.0);
                            addSource = true;
                        }
						// Constant is always offered, at value 1.
						optlist.Add("Constant");
						nnls.Add((double)1.0);
						if (signal.m_SignalVarContainer["Cnt"] != null)
						{
							optlist.Add("Counter");
							optlist.Add("Increment Counter");
							nnls.Add((double)2.0);
							nnls.Add((double)3.0);
							addSource = true;
						}
						if (signal.m_SignalVarContainer["Tgl"] != null)
						{
							optlist.Add("Toggle");
							nnls.Add((double)4.0);
							addSource = true;
						}
						if (signal.m_SignalVarContainer["Par"] != null)
						{
							optlist.Add("Parity");
							optlist.Add("Invers Parity");
							nnls.Add((double)5.0);
							nnls.Add((double)6.0);
							addSource = true;
						}
						if (signal.m_SignalVarContainer["Err"] != null)
						{
							optlist.Add("Error");
							nnls.Add((double)7.0);
							addSource = true;
						}
                        if (signal.m_SignalVarContainer["DynVal"] != null)
                        {
							optlist.Add("DynValue");
							nnls.Add((double)8.0);
							if (signal.m_SignalVarContainer["Cnt"] != null)
							{
								optlist.Add("DynValueConst");
								nnls.Add((double)9.0);
							}
							addSource = true;
						}
						// The box is bound to the Sw variable path. A signal whose only option
						// would be Constant gets no box.
						if (addSource)
						{
							add_selectionbox(Inst, lay, sdfFilePath, sw_config, layoutname, xposition, yh, column_width[5], lineheight, Instrumentcolor, idtemp + "source", optlist, nnls);
						}
					}

					if (signal.m_SignalVarContainer["Err"] != null)
					{
						use_err = 1;
					}
					if (signal.m_SignalVarContainer["DynVal"] != null)
					{
						use_manip = 1;
					}
				}
				// The source column advances whether or not this row filled it, so the cells stay
				// under their headlines.
				if (col_source == 1)
				{
					xposition += column_width[5];
				}

				// SignalLimits 1 or 2 sets limitMode 1 for the constant input and the display.
				// Value 2 always uses the absolute range. Value 1 uses it only when Min equals
				// Max: Min 0, Max 0, absMin -50 and absMax 50 give -50..50. Both bounds are then
				// capped at 1000000.
				int limitMode = 0;
				if (SignalLimits == 1 || SignalLimits == 2)
				{
					limitMode = 1;
					if (minvalue == maxvalue || SignalLimits == 2)
					{
						minvalue = absolutMinValue;
						maxvalue = absolutMaxValue;
					}
				}
				if (minvalue > 1000000.0)
				{
					minvalue = 1000000.0;
				}
				if (maxvalue > 1000000.0)
				{
					maxvalue = 1000000.0;
				}

                // Constant
				if (use_const == 1)
				{
					// With a value-name list, the first constant column gets a selection box of
					// names, and the cursor moves into the extra column only if havetoadd. The
					// next control is a selection box for an empty list, a check button for 1-bit
					// signals, or a numeric input using the signal's range, Fac step and
					// limitMode.
					if (!useMessage && nn.Count > 0)
					{
						add_selectionbox(Inst, lay, sdfFilePath, anfrage, layoutname, xposition, yh, column_width[4], lineheight, Instrumentcolor, idtemp + "selectionbox", xmlnn, nn);
					}
					if (havetoadd)
					{
						xposition += column_width[4];
					}
					if (useMessage)
					{
						add_selectionbox(Inst, lay, sdfFilePath, anfrage, layoutname, xposition, yh, column_width[4], lineheight, Instrumentcolor, idtemp + "selectionbox", xmlnn, nn);
					}
					else if (len == 1)
					{
						// A one-bit signal gets a check button labelled with its unit.
						add_checkbutton(Inst, lay, sdfFilePath, anfrage, layoutname, xposition, yh, column_width[4], lineheight, Instrumentcolor, idtemp + "constant", unit, 8, false);
					}
					else
					{
						add_numericinput(Inst, lay, sdfFilePath, anfrage, layoutname, xposition, yh, column_width[4], lineheight, Instrumentcolor, idtemp + "constant", unit, true, minvalue, maxvalue, steprange, limitMode);
					}
				}
				else if (havetoadd)
				{
					xposition += column_width[4];
				}
				// col_const adds the regular constant width on every row. With havetoadd the row
				// therefore spends two constant widths, just like the headlines.
				if (col_const == 1)
				{
					xposition += column_width[4];
				}

				// The value column shows the RX constant, 200 pixels wide, in one of two forms: a
				// message instrument with the value-name lists, or a numeric display with unit and
				// range.
				if (useMessage)
				{
					add_message(Inst, lay, sdfFilePath, receiver, layoutname, xposition, yh, Convert.ToInt16(column_width[6] + 50), lineheight, Instrumentcolor, idtemp + "message", xmlnn, nn);
				}
				else
				{
					add_display(Inst, lay, sdfFilePath, receiver, layoutname, xposition, yh, Convert.ToInt16(column_width[6] + 50), lineheight, Instrumentcolor, idtemp + "display", unit, minvalue, maxvalue, steprange, limitMode);
				}
                xposition += Convert.ToInt16(column_width[6] + 50);
				// With havetoadd, a second value instrument shows the names when this signal has
				// them. The cursor moves 150 either way.
				if (havetoadd)
				{
					if (nn.Count > 0)
					{
						add_message(Inst, lay, sdfFilePath, receiver, layoutname, xposition, yh, Convert.ToInt16(column_width[6] + 50), lineheight, Instrumentcolor, idtemp + "message", xmlnn, nn);
					}
					xposition += Convert.ToInt16(column_width[6]);
				}
				// The gateway radio button uses the GW variable path. With a gateway source column
				// it is followed by a selection box on the Sw path that reuses this row's source
				// options.
				if (result == 1)
				{
					add_radiobutton(Inst, lay, sdfFilePath, sw_constant, layoutname, xposition, yh, column_width[7], lineheight, Instrumentcolor, idtemp + "gateway", 0X100);
                    if (col_gatewaysource == 1)
                    {
                        add_selectionbox(Inst, lay, sdfFilePath, sw_config, layoutname, (short)(xposition + column_width[7]), yh, column_width[5], lineheight, Instrumentcolor, idtemp + "sourcegw", optlist, nnls);
                    }
                }
                if (col_gateway == 1)
                {
                    xposition += column_width[7];
                    if (col_gatewaysource == 1)
                    {
                        xposition += column_width[7];
                    }
                }
				// The error LED's state comes from the Err entry's value text, parsed as en-US
				// with any number style. For example, "2" gives state 2 and unparsable text gives
				// 0.
				if (use_err == 1)
				{
					int ml_var = 0;
					if (signal.m_SignalVarContainer["Err"] != null)
					{
						string errValue = signal.m_SignalVarContainer["Err"].m_sVal;
						Double err_temp;
						if (Double.TryParse(errValue, System.Globalization.NumberStyles.Any, provider2, out err_temp))
						{
							ml_var = Convert.ToInt32(err_temp);
						}
						else
						{
							ml_var = 0;
						}
					}
					add_multistateled(Inst, lay, sdfFilePath, receiver, layoutname, xposition, yh, column_width[8], lineheight, Instrumentcolor, idtemp + "errorLED", ml_var, 0, "");
					xposition += column_width[8];
				}
				// A row without an error entry still skips the error column when the column
				// exists.
				if (col_error == 1 && use_err == 0)
				{
					xposition += column_width[8];
				}
				// A dynamic value signal gets a countdown input (0 to 100000) on the DynValCntd
				// path. It also gets a value input whose maximum is the largest raw value times
				// the factor: len 4 and Fac 0.5 give (2^4 - 1) * 0.5 = 7.5.
				if (use_manip == 1)
				{
					add_intnumericinput(Inst, lay, sdfFilePath, const_comment, layoutname, xposition, yh, column_width[9], lineheight, Instrumentcolor, idtemp + "timeout", "_", false, 0, 100000, 1, 1);
					xposition += column_width[9];
                    double rawtest;
                    rawtest = (Math.Pow(2, len) - 1) * steprange;
                    add_numericinput(Inst, lay, sdfFilePath, dyn_value, layoutname, xposition, yh, column_width[10], lineheight, Instrumentcolor, idtemp + "errorval", unit, true, 0, rawtest, steprange, 1);
                    xposition += column_width[10];
				}

				yh = (short)(yh + lineheight + extra_linegap);                     
			}
			yh = (short)(yh - extra_linegap);
			// The last row's right edge joins the width tracker before the headline is sized.
			if (tmpMaxWidth < xposition)
			{
				tmpMaxWidth = xposition;
			}
			// NAME && SIGNAL HEADLINE

			strTemp = "";
			// The headline LED is bound to the CEn variable when it exists and to an empty path
			// otherwise. Its width is the widest row minus the left margin, and it shows the
			// message name and hex ID.
			if (message.m_TXSettings.m_GenericContainer["CEn"] != null)
			{
				strTemp = message.m_TXSettings.m_GenericContainer["CEn"].m_sFQVariableName;
			}
			int active_headline = 1;
			add_multistateled(Inst, lay, sdfFilePath, strTemp, layoutname, gap, gap2, (short)(tmpMaxWidth - gap), lineheight, Instrumentcolor, "Headline", active_headline, 2, headline);

            // The window size adds margins to the extent. Width is capped at 900 and height at
            // 700, and each cap adds 16 to the other dimension. Example: an extent 950 wide at yh
            // 400 gives 10 + 950 + 13 = 973, capped to 900, and a height of 10 + 400 + 32 + 16 =
            // 458.
            short maxlayoutheight, maxlayoutwidth;
			maxlayoutheight = (short)(gap2 + yh + 32);
			maxlayoutwidth = (short)(gap + tmpMaxWidth + 13);

			if (maxlayoutwidth > 900)
			{
				maxlayoutwidth = 900;
				maxlayoutheight = (short)(maxlayoutheight + 16);
			}
			if (maxlayoutheight > 700)
			{
				maxlayoutheight = 700;
				maxlayoutwidth = (short)(maxlayoutwidth + 16);
			}
			
			lay.Height = (int)maxlayoutheight;
			lay.Width = (int)maxlayoutwidth;
			lay.Left = 0;
			lay.Top = 0;
            // The layout is cast to its document interface so it can be marked temporary.
            InstAutoAssembly.Document doc = (InstAutoAssembly.Document)lay;

			doc.Temporary = true;

			if (true == lay.WindowState.Equals(InstAutoAssembly.CDWindowState.Maximized))
			{
				//We have to switch off and on again, otherwise the window is not painting itself correctly
				lay.WindowState = InstAutoAssembly.CDWindowState.Normal;
				lay.WindowState = InstAutoAssembly.CDWindowState.Maximized;
			}

			// The local references to the layout objects are cleared before a forced garbage
			// collection.
			layouts = null;
			lay = null;

			System.GC.Collect();
            }
            catch (Exception)
            {
                // Any exception, whether from parsing, a missing container entry or an instrument
                // call, ends here with false. Instruments placed before the exception stay in the
                // layout.
                return false;
            }
			// This is reached only when every step has finished without returning early or
			// throwing.
			return true;
		}
	}
}
