/*
 * Builds an instrumentation layout that displays one received bus message, and also looks up,
 * activates and closes layouts by name. The small helpers each fetch a layout through
 * `instrumentation.Layouts.Item(name)` and act only when that lookup returns non-null.
 * `createRX_layout` removes any layout whose name matches the template path, then adds a new
 * layout named after `MAKRO`. It fills the layout top to bottom: header displays, identifier and
 * length rows, optional raw byte displays, column headlines, one row per signal and a headline
 * LED. It then sizes the window from the furthest x and y it used. The instruments are placed by
 * the `add_*` helpers of this class using the shared `Inst` object and the colour fields.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using InstAutoAssembly;
using ErrorModuleSupporter;


namespace BusManagerWrapper
{

	internal partial class DsLayoutManager : IDisposable
	{
		/// <summary>
		/// Returns true when the layouts collection yields an object for `strLayoutName`, and false
		/// when `Item` returns null.
		/// </summary>
		public bool IsLayoutOpen(string strLayoutName) //openlayout
		{

			Layouts          calLayouts ;
			Layout           objLayout  ;

			//check if Layout exists
			calLayouts = this.instrumentation.Layouts;
			objLayout = calLayouts.Item(strLayoutName);

			calLayouts = null;

			return !(null == objLayout);
		}

		/// <summary>
		/// Makes the named layout the active one by setting its `Active` flag, and returns false
		/// without changes when no layout of that name is found.
		/// </summary>
		public bool ActivateLayout(string strLayoutName) //activate_layout
		{
			Layouts  calLayouts;
			Layout   objLayout;
			bool     bRet = false;

			//check if Layout exists
			calLayouts = this.instrumentation.Layouts;
			objLayout = calLayouts.Item(strLayoutName);
			if (null != objLayout)
			{
				objLayout.Active = true;
				bRet = true;
			}

			calLayouts=null;
			objLayout = null;
			return bRet;
		}

		/// <summary>
		/// Closes the named layout if the collection holds it, and does nothing when the lookup
		/// returns null.
		/// </summary>
		public void Close_Layout(string strLayoutName)
		{
			Layouts          calLayouts  ;
			Layout           objLayout   ;

			//check if Layout exists
			calLayouts = this.instrumentation.Layouts;
			objLayout = calLayouts.Item(strLayoutName);
			if (null != objLayout)
			{
				objLayout.Close();
			}

			calLayouts = null;
			objLayout = null;
		}

		

		/// <summary>
		/// Returns false when `MAKRO` has 128 or more characters, when a normal message has a
		/// signal without database data, or when any exception is thrown. In those cases a layout
		/// added before the failure stays in the collection. Only `message`, `LayoutNr`, `MAKRO`,
		/// `mainblock` and `SignalLimits` affect the result. `LayoutNr` prefixes every instrument
		/// name, so distinct numbers keep names apart within the layout.
		/// </summary>
		public bool createRX_layout(dSPACE.CANMMGUI.DSElements.DSRTIMessage message,
			int LayoutNr, 
			string MAKRO,
			dSPACE.CANMMGUI.DSElements.DSRTICANMMMainBlock mainblock,
			string createValueTable, int SignalLimits,
			bool closelaysaftercreate,
			bool sortsignals,
			bool createconfiles)
		{

			bool                                  isCaptureMsg;
			bool                                  isFreeRawMsg;
			long                                  ret = 0;
			ErrorModuleSupporter.DSERRBMW_UserEnum msgBoxRetVal = default(ErrorModuleSupporter.DSERRBMW_UserEnum);

			try
			{
				//x,y for position in instrumentation, g for horizontal start
				short		x=10, 
					y=25,
					g=10;
				// `x_1` holds the vertical bases measured from `x`: 45 for the header rows, 115
				// for the identifier block and 150 for the first signal row before offsets, which
				// is 35 below the column headlines.
				short[] x_1 = new short[3]{35,105,140};

				short	iXposMsgDisp	=	0;

				// `tX[3]` (250) is the signal name column width. A value display is `tX[4]+50`
				// (200) wide, and `tX[4]` (150) is the step to a value-name column.
				short[]	tX	= new short[5]{50,
								  60,
								  50,
								  250,
								  150};

				//helper variables for dynamic positioning
				short	iXPos = 0,
					iYPos = 0,
					iMaxX = 0;

				string tempsig;

				if(message.m_sIsCaptureMsg == "ON")
				{
					isCaptureMsg = true;
				}
				else
				{
					isCaptureMsg = false;
				}

				if("ON" == message.m_sIsFreeRawMsg)
					isFreeRawMsg = true;
				else
					isFreeRawMsg = false;

				object ECUenum = mainblock.m_Settings.m_ECUSettings.ECUList;
				object ECUSrc  = message.m_J1939Settings.m_sSource;
				object ECUDest = message.m_J1939Settings.m_sDest;

				string tmpbox;
				int tmpboxlen;
				tmpbox = MAKRO;
				tmpboxlen = tmpbox.Length;

				// The macro name becomes the layout name and part of the template path, so names
				// of 128 or more characters stop the build before anything is created.
				if (tmpboxlen >= 128)
					return false;

				//Prepare Layout

				//Get SDF-File path without file name
				string sdfFilePath;
				string path;
				string templatename;

				sdfFilePath = m_BusManagerWrapper.GetCurrentSDFFilePath();
				// Keeps the directory including its trailing backslash, so `dir\model.sdf` gives
				// `dir\`. A path with no backslash gives an empty string, because `LastIndexOf`
				// returns -1 and `Substring(0, 0)` follows.
				path = sdfFilePath.Substring(0, 1 + sdfFilePath.LastIndexOf("\\"));

				templatename = path + tmpbox + ".lay";
				
				Layouts calLayouts = instrumentation.Layouts;

				// Case-insensitive comparison against the full template path, e.g. `DIR\MSG.LAY`
				// matches `dir\msg.lay`.
				foreach (Layout lay in calLayouts) 
				{
					if(lay.Name.ToUpper() == templatename.ToUpper())
						calLayouts.Remove(templatename);
				}

				// Fixed en-US number format so that database parameters are parsed and the ID is
				// printed the same way under any regional setting.
				System.Globalization.NumberFormatInfo provider = new System.Globalization.CultureInfo("en-US", false).NumberFormat;

				//code message identifier
				int messageId = System.Convert.ToInt32(message.m_sID);
				// The ID string is read as a decimal integer and shown in hex, so `"256"` becomes
				// `0x100`.
				string tmpstr = "0x" + messageId.ToString("X", provider);

				string strMessageidname = "MESSAGE : " + message.m_sName + "    ID : " + tmpstr;

				//add Layout
				Layout  objLayout = calLayouts.Add(tmpbox);
				objLayout.Height  = 0;
				objLayout.Width   = 0;
				objLayout.Left    = 0;
				objLayout.Top     = 0;
				objLayout.GridHeight = 5;
				objLayout.GridWidth  = 5;
				objLayout.AmbientBackColor = (uint)Layoutcolor;

				dSPACE.CANMMGUI.DSElements.DSRTISignal[] sgn = message.m_Signals.SignalList;

				string strModeSignal = "";

				// For capture and free raw messages each signal only supplies its `Const` trace
				// path. Otherwise a missing database signal aborts with an error shown through the
				// error module. Among signals carrying a `ModeVal` parameter, the last one with a
				// `Const` entry sets `strModeSignal`.
				foreach (dSPACE.CANMMGUI.DSElements.DSRTISignal aktsig in sgn) 
				{
					if(aktsig.m_DBSignal == null && !isCaptureMsg && !isFreeRawMsg)
					{
						m_ErrorModuleSupporter.CreateError(DSErrorConstants.IDS_LAYOUTINFOMISSING_ERROR, null, null, ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRENUM_STATUSBAR, ref ret);
						m_ErrorModuleSupporter.DisplayLastError(ret, true, ref msgBoxRetVal);
						return false;
					}

					if (isCaptureMsg || isFreeRawMsg) 
					{
						if (aktsig.m_TRCContainer.m_SignalRXSettings.m_Container["Const"] != null)
						{
							strModeSignal = aktsig.m_TRCContainer.m_SignalRXSettings.m_Container["Const"].s_FQTracePath;
						}
					}
					else 
					{
						if (aktsig.m_DBSignal["ModeVal"] != null)
						{
							if(aktsig.m_TRCContainer.m_SignalRXSettings.m_Container["Const"] != null)
							{
								strModeSignal = aktsig.m_TRCContainer.m_SignalRXSettings.m_Container["Const"].s_FQTracePath;
							}
						}
					}
				}

				//message header: time, delta time, counter
				string strVarName = "";
				// Header rows start at 10+35=45, and the delta time and counter rows follow at 80
				// and 115.
				iYPos = (short)(x + x_1[0]);

				if (message.m_RXSettings.m_GenericContainer["Time"] != null)
				{
					add_statictext(Inst, objLayout, g, iYPos, (short)110, y, Instrumentcolor, "Timeline", "RX time: ", 10);
					strVarName = message.m_RXSettings.m_GenericContainer["Time"].m_sFQVariableName;
					add_display(Inst, objLayout, sdfFilePath, strVarName, tmpbox, (short)(g + 110), iYPos, (short)120, y, 
						Instrumentcolor, LayoutNr + "_Time", "sec", 0, 1000, 0.001, 1);
				}

				if (!isCaptureMsg && null != message.m_RXSettings.m_GenericContainer["DeltaTime"])
				{
					add_statictext(Inst, objLayout, g, (short)(iYPos + 35), (short)110, y, Instrumentcolor, "Timeline", "RX delta time: ", 10);
					strVarName = message.m_RXSettings.m_GenericContainer["DeltaTime"].m_sFQVariableName;
					add_display(Inst, objLayout, sdfFilePath, strVarName, tmpbox, (short)(g + 110), (short)(iYPos + 35), (short)120, y, 
						Instrumentcolor, LayoutNr + "_DTime", "sec", 0, 10, 0.001, 1);
				}

				short iHeaderOffset = 0;
				short iRawOffset = 0;

				if (message.m_RXSettings.m_GenericContainer["Cnt"] != null)
				{
					add_statictext(Inst, objLayout, g, (short)(iYPos + 70), (short)110, y, Instrumentcolor, "Timeline", "RX Counter : ", 10);
					strVarName = message.m_RXSettings.m_GenericContainer["Cnt"].m_sFQVariableName;
					add_display(Inst, objLayout, sdfFilePath, strVarName, tmpbox, (short)(g + 110), (short)(iYPos + 70), (short)120, y, 
						Instrumentcolor, LayoutNr + "_Counter", "", 0, 1000000, 1, 0);
					// Once a counter exists, later blocks move down by one row pitch: a 25-unit
					// row plus a 10-unit gap makes 35.
					iHeaderOffset = (short)(y + 10);
				}

				//identifier section
				if (mainblock.m_GeneralInfo.m_sIsJ1939 == "ON") 
				{
					if (message.m_RXSettings.m_GenericContainer["Prio"] != null)
					{
						// Each identifier field present lands at 10+105+iHeaderOffset and then
						// adds 35. With a counter, the first field is at 150 and the next at 185.
						iYPos = (short)(x + x_1[1] + iHeaderOffset);
						strVarName = message.m_RXSettings.m_GenericContainer["Prio"].m_sFQVariableName;
						add_statictext(Inst, objLayout, g, iYPos, (short)110, y, Instrumentcolor, "Timeline", "Message prio: ", 10);
						add_iddisplay(Inst, objLayout, sdfFilePath, strVarName, tmpbox, (short)(g + 110), iYPos, 120, y, 
							Instrumentcolor, LayoutNr + "_PRIO", "", 0, 2048, 1, 1);
						iHeaderOffset = (short)(iHeaderOffset + y + 10);
					}

					if (message.m_RXSettings.m_GenericContainer["DPPF"] != null)
					{
						iYPos = (short)(x + x_1[1] + iHeaderOffset);
						strVarName = message.m_RXSettings.m_GenericContainer["DPPF"].m_sFQVariableName;
						add_statictext(Inst, objLayout, g, iYPos, (short)110, y, Instrumentcolor, "Timeline", "Message DPPF: ", 10);
						add_iddisplay(Inst, objLayout, sdfFilePath, strVarName, tmpbox, (short)(g + 110), iYPos, 120, y, 
							Instrumentcolor, LayoutNr + "_DPPF", "", 0, 2048, 1, 1);
						iHeaderOffset = (short)(iHeaderOffset + y + 10);
					}

					if (message.m_RXSettings.m_GenericContainer["PS"] != null)
					{
						iYPos = (short)(x + x_1[1] + iHeaderOffset);
						strVarName = message.m_RXSettings.m_GenericContainer["PS"].m_sFQVariableName;
						add_statictext(Inst, objLayout, g, iYPos, (short)110, y, Instrumentcolor, "Timeline", "Message PS: ", 10);
						add_iddisplay(Inst, objLayout, sdfFilePath, strVarName, tmpbox, (short)(g + 110), iYPos, 120, y, 
							Instrumentcolor, LayoutNr + "_PS", "", 0, 2048, 1, 1);
						iHeaderOffset = (short)(iHeaderOffset + y + 10);
					}

					if (message.m_RXSettings.m_GenericContainer["SA"] != null)
					{
						iYPos = (short)(x + x_1[1] + iHeaderOffset);
						strVarName = message.m_RXSettings.m_GenericContainer["SA"].m_sFQVariableName;
						add_statictext(Inst, objLayout, g, iYPos, (short)110, y, Instrumentcolor, "Timeline", "Message SA: ", 10);
						add_iddisplay(Inst, objLayout, sdfFilePath, strVarName, tmpbox, (short)(g + 110), iYPos, 120, y, 
							Instrumentcolor, LayoutNr + "_SA", "", 0, 2048, 1, 1);
						iHeaderOffset = (short)(iHeaderOffset + y + 10);
					}
				}
				else if (message.m_RXSettings.m_GenericContainer["StdID"] != null)
				{
					iYPos = (short)(x + x_1[1] + iHeaderOffset);
					strVarName = message.m_RXSettings.m_GenericContainer["StdID"].m_sFQVariableName;
					add_statictext(Inst, objLayout, g, iYPos, (short)110, y, Instrumentcolor, "Timeline", "Message ID: ", 10);
					add_iddisplay(Inst, objLayout, sdfFilePath, strVarName, tmpbox, (short)(g + 110), iYPos, 120, y, 
						Instrumentcolor, LayoutNr + "_ID", "", 0, 2048, 1, 1);
					iHeaderOffset = (short)(iHeaderOffset + y + 10);
				}

				// The length row takes the next free slot after the identifier rows. With a
				// counter and a standard ID present, it sits at 10+105+70=185.
				iYPos = (short)(x + x_1[1] + iHeaderOffset);

				if (message.m_RXSettings.m_GenericContainer["Len"] != null)
				{
					strVarName = message.m_RXSettings.m_GenericContainer["Len"].m_sFQVariableName;
					add_statictext(Inst, objLayout, g, iYPos, (short)110, y, Instrumentcolor, "Timeline", "Length: ", 10);
					add_display(Inst, objLayout, sdfFilePath, strVarName, tmpbox, (short)(g + 110), iYPos, (short)120, y, 
						Instrumentcolor, LayoutNr + "_MsgLen", "", 1, 8, 1, 1);
					iHeaderOffset = (short)(y + 10 + iHeaderOffset);
				}

				// The header block is 230 units wide from `g`, so the layout is at least 240 wide.
				if (iMaxX < (short)(g + 230)) iMaxX = (short)(g + 230);

				//raw data bytes
				if (message.m_RXSettings.m_RawDataSettings != null && message.m_RXSettings.m_RawDataSettings.m_sIsActive == "ON")
				{
					iYPos = (short)(x + x_1[1] + iHeaderOffset);
					iXPos = g;

					int byteCount = message.m_iLen;
					int byteNr = 0;

					// One 60-wide byte display per message byte, laid out in a single row from
					// `g`. Eight bytes span 480, so `iMaxX` becomes 490. `ByteMap` is indexed up
					// to `m_iLen - 1`.
					for (; byteNr < byteCount; byteNr++)
					{
						strVarName = message.m_RXSettings.m_RawDataSettings.m_RawDataTRCSettings.ByteMap[byteNr].m_sFQVariableName;
						add_bytedisplay(Inst, objLayout, sdfFilePath, strVarName, tmpbox, (short)(iXPos + byteNr * 60), iYPos, 60, 40, 
							Instrumentcolor, LayoutNr + "_Raw" + byteNr, "Byte " + byteNr, 0, 255, 1);
					}

					// The byte row is 40 high, and 50 reserves it plus a 10-unit gap below.
					iRawOffset = (short)(50 + iHeaderOffset);

					if (iMaxX < iXPos + byteNr * 60) iMaxX = (short)(iXPos + byteNr * 60);
				}
				else
				{
					iRawOffset = iHeaderOffset;
				}

				//column headlines
				iYPos = (short)(x + x_1[1] + iRawOffset);
				iXPos = g;

				if (isCaptureMsg || isFreeRawMsg)
				{
					// Headline for the first column. Capture and free raw messages list bytes
					// instead of named signals.
					add_statictext(Inst, objLayout, iXPos, iYPos, tX[3], y, Instrumentcolor, "Thirdline_D", "Data Byte", 10);
				}
				else
				{
					add_statictext(Inst, objLayout, iXPos, iYPos, tX[3], y, Instrumentcolor, "Thirdline_D", "Signal Name", 10);
				}

				iXPos += tX[3];

				if (isCaptureMsg || isFreeRawMsg)
				{
					add_statictext(Inst, objLayout, iXPos, iYPos, 
						Convert.ToInt16(tX[4] + (short)50), y, 
						Instrumentcolor, "Thirdline_E", "Raw Data", 10);
				}
				else
				{
					add_statictext(Inst, objLayout, iXPos, iYPos, 
						Convert.ToInt16(tX[4] + (short)50), y, 
						Instrumentcolor, "Thirdline_E", "Signal Value", 10);
				}

				// The second headline spans the value display width of 200, so the next column
				// starts at 10+250+200=460.
				iXPos += Convert.ToInt16(tX[4] + (short)50);

				bool containsvnp = false;
				// A third "Signal Value" headline is placed at x=460 whenever any signal has a
				// non-empty value-name list.
				foreach (dSPACE.CANMMGUI.DSElements.DSRTISignal testsig in sgn) 
				{
					if (null!=testsig.m_DBSignal 
						&& null!=testsig.m_DBSignal.m_VNPContainer 
						&& 0<testsig.m_DBSignal.m_VNPContainer.VNPList.Length) 
					{
						containsvnp = true;
						break;
					}
				}
				if (!isCaptureMsg || !isFreeRawMsg) 
				{
					if (true == containsvnp)
					{
						add_statictext(Inst, objLayout, iXPos, iYPos, 
							Convert.ToInt16(tX[4] + (short)50), y, 
							Instrumentcolor, "Thirdline_E", "Signal Value", 10);
					}
				}

				// After the headlines `iXPos` is 10+250+200+150=610, which sets the minimum layout
				// width.
				iXPos += tX[4];

				if (iMaxX < iXPos) iMaxX = iXPos;

				// Signal rows start 35 below the column headlines and advance by `y` (25) each.
				iYPos = (short)(x + x_1[2] + iRawOffset);

				//one line for every signal
				double absmin = 0, absmax = 0, min = 0, max = 0, initval = 0, offset = 0;
				int sigModeVal = 0, sigLength;
				string sigUnits = "";
				string SignalTrcPath = "";
				int pageno;

				int sigCount = sgn.GetLength(0);

				for (int i = 0; i < sigCount; i++) 
				{
					dSPACE.CANMMGUI.DSElements.DSRTISignal sg = sgn[i];

					tmpstr = LayoutNr + "_" + i;

					if (isCaptureMsg || isFreeRawMsg)
					{
						tempsig = "Byte " + (i + 1);
					}
					else
					{
						tempsig = sg.m_sName;
					}

					// Raw bytes are shown over the full byte range 0..255 without offset. Normal
					// signals take their limits, unit, initial value and offset from their
					// database parameters.
					if (isCaptureMsg || isFreeRawMsg)
					{
						absmin = 0;
						absmax = 255;
						sigModeVal = 0;
						min = 0;
						max = 255;
						initval = 0;
						sigUnits = "byte";
						offset = 0;
					}
					else
					{
						sigLength = System.Convert.ToInt32( ((dSPACE.CANMMGUI.DSElements.DSMessageConfigParameter)sg.m_DBSignal["Len"]).m_sParamValue, provider );

						absmin = System.Convert.ToDouble( ((dSPACE.CANMMGUI.DSElements.DSMessageConfigParameter)sg.m_DBSignal["absMin"]).m_sParamValue, provider );

						absmax = System.Convert.ToDouble( ((dSPACE.CANMMGUI.DSElements.DSMessageConfigParameter)sg.m_DBSignal["absMax"]).m_sParamValue, provider );

						sigModeVal = System.Convert.ToInt32( ((dSPACE.CANMMGUI.DSElements.DSMessageConfigParameter)sg.m_DBSignal["ModeVal"]).m_sParamValue );

						min = System.Convert.ToDouble( ((dSPACE.CANMMGUI.DSElements.DSMessageConfigParameter)sg.m_DBSignal["Min"]).m_sParamValue, provider );
					
						max = System.Convert.ToDouble( ((dSPACE.CANMMGUI.DSElements.DSMessageConfigParameter)sg.m_DBSignal["Max"]).m_sParamValue, provider );

						initval = System.Convert.ToDouble( ((dSPACE.CANMMGUI.DSElements.DSMessageConfigParameter)sg.m_DBSignal["IniVal"]).m_sParamValue, provider );

						sigUnits = ((dSPACE.CANMMGUI.DSElements.DSMessageConfigParameter)sg.m_DBSignal["Unit"]).m_sParamValue;

						offset = System.Convert.ToDouble( ((dSPACE.CANMMGUI.DSElements.DSMessageConfigParameter)sg.m_DBSignal["Offs"]).m_sParamValue, provider );
					}

					// A signal without a `Const` entry keeps the trace path of the previous
					// signal, because `SignalTrcPath` is declared outside the loop.
					if ( (sg.m_TRCContainer.m_SignalRXSettings.m_Container["Const"] != null) )
					{
						SignalTrcPath = sg.m_TRCContainer.m_SignalRXSettings.m_Container["Const"].s_FQTracePath;
					}

					// The `LayoutNr_i` prefix gives every row its own label, message and display
					// instrument names, e.g. `3_0display`.
					iXPos = g;

					string inst_sigborder, inst_msg, inst_display;

					inst_sigborder = tmpstr + "sigalname";
					inst_msg = tmpstr + "message";
					inst_display = tmpstr + "display";

					ArrayList alval = new ArrayList();
					ArrayList altxt = new ArrayList();
					bool usealtxt = false;

					//generating from VNP container:

					if (isCaptureMsg == false && isFreeRawMsg == false && offset == 0 && null!=sg.m_DBSignal.m_VNPContainer) 
					{
						if (0 < sg.m_DBSignal.m_VNPContainer.VNPList.Length) 
						{
							foreach (dSPACE.CANMMGUI.DSElements.DSSignalValueNamePair nvp in sg.m_DBSignal.m_VNPContainer.VNPList) 
							{
								alval.Add(Convert.ToDouble(nvp.m_sAttVal));
								altxt.Add(nvp.m_sAttName);
								usealtxt = false;
							}
						} 
						else //set usealtxt even if value list is empty for special case
						{
							// An empty value-name list makes the row show an empty message
							// instrument instead of a numeric display.
							usealtxt = true;
						}
					}
					
					// Chooses the name cell in this order: CRC signals get the CRC colour, the
					// message's mode signal gets the mode colour, and raw bytes or signals with
					// mode value -1 get plain text. Every other signal gets a multistate LED bound
					// to the mode signal's trace path and this signal's mode value. If the mode
					// signal cannot be resolved, the row has no name cell.
					if (null != sg.m_SignalVarContainer && null != sg.m_SignalVarContainer["CRC"])
					{
						add_statictext(Inst, objLayout, iXPos, iYPos, tX[3], y, Crcinstcolor, inst_sigborder, tempsig, 10);
					}
					else if (null != message.m_DBMessage && null != message.m_DBMessage["ModeSignal"] && 
						sg.m_sName == message.m_DBMessage["ModeSignal"].m_sParamValue )
					{
						add_statictext(Inst, objLayout, iXPos, iYPos, tX[3], y, Modecolor, inst_sigborder, tempsig, 10);
					}
					else if (isCaptureMsg || isFreeRawMsg || -1 == sigModeVal)
					{
						add_statictext(Inst, objLayout, iXPos, iYPos, tX[3], y, Instrumentcolor, inst_sigborder, tempsig, 10);
					}
					else 
					{
						String strModeSignalName = null;
		                
						if (null != message.m_DBMessage["ModeSignal"])
						{
							strModeSignalName = message.m_DBMessage["ModeSignal"].m_sParamValue;
						}
		                
						if (null != message.m_Signals[strModeSignalName] && null != message.m_Signals[strModeSignalName].m_TRCContainer &&
							null != message.m_Signals[strModeSignalName].m_TRCContainer.m_SignalRXSettings && 
							null != message.m_Signals[strModeSignalName].m_TRCContainer.m_SignalRXSettings.m_Container &&
							null != message.m_Signals[strModeSignalName].m_TRCContainer.m_SignalRXSettings.m_Container["Const"])
						{
							strModeSignal = message.m_Signals[strModeSignalName].m_TRCContainer.m_SignalRXSettings.m_Container["Const"].s_FQTracePath;
							add_multistateled(Inst, objLayout, sdfFilePath, strModeSignal, tmpbox, iXPos, iYPos, 
								tX[3], y, Instrumentcolor, tmpstr, sigModeVal, 3, tempsig);
						}
					}
				
					iXPos += tX[3];

					// `pageno` is always 1, because both branches set it to 1.
					pageno = 1;

					// When there is one signal, or `SignalLimits` is 2, the display uses the
					// absolute range. With a single signal this only happens when `min` equals
					// `max`, for example Min=Max=0 with absMin=-50 and absMax=50 gives a display
					// range of -50..50.
					if (sigCount == 1 || SignalLimits == 2) 
					{
						pageno = 1;

						if (min == max || SignalLimits == 2) //"auto-set" case or "raw data" case
						{
							max = absmax;
							min = absmin;
						}
					}

					// Only upper bounds are capped, at 10,000,000. A very negative `min` is left
					// as it is.
					if (max > 10000000) 
						max = 10000000;
					
					if (min > 10000000) 
						min = 10000000;

					if (usealtxt == true) 
					{
						add_message(Inst, objLayout, sdfFilePath, SignalTrcPath, tmpbox, iXPos, iYPos, 
							tX[4], y, Instrumentcolor, inst_msg, altxt, alval);
					}
					else
					{
						add_display(Inst, objLayout, sdfFilePath, SignalTrcPath, tmpbox, iXPos, iYPos, 
							Convert.ToInt16(tX[4] + (short)50), y, Instrumentcolor, inst_display, 
							sigUnits, min, max, initval, pageno);
					}

					// A non-empty value-name list adds a message instrument 150 to the right of
					// the numeric display, at x=410.
					if(!usealtxt && alval.Count > 0)
					{
						iXPos += tX[4];

						add_message(Inst, objLayout, sdfFilePath, SignalTrcPath, tmpbox, iXPos, iYPos, 
							tX[4], y, Instrumentcolor, inst_msg, altxt, alval);
					} 
					
					// The next row is one height `y` lower, because `iXposMsgDisp` stays 0.
					iYPos = (short)(iYPos + y + iXposMsgDisp);

				}//end line in every sig
				
				iXPos += tX[4];

				if (iMaxX < iXPos) iMaxX = iXPos;

				iYPos -= iXposMsgDisp;

				// The headline LED is bound to the global `Var` variable and shows the message
				// name and hex ID. It spans from `g` to `iMaxX`, for example 600 wide when `iMaxX`
				// is 610.
				tempsig = mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["Var"].m_sFQVariableName;

				int	j7 = System.Convert.ToInt32(mainblock.m_GeneralInfo.m_sVariation);

				add_multistateled(Inst, objLayout, sdfFilePath, tempsig, tmpbox, g, x, 
					(short)(iMaxX - g), y, Instrumentcolor, "Headline", j7, 2, strMessageidname);
				
				//Resize Layout
				short rowend = (short)(x + iYPos + 32);	//Match Group-height
				short colend = (short)(g + iMaxX + 13);	//Match Group-width

				// The width is capped at 900 and the height at 700. Each cap adds 16 to the other
				// dimension, so the final width can reach 916.
				if (colend > 900)
				{
					colend = 900;	//Maximum
					rowend += 16;	//Additional row
				}
				if (rowend > 700)
				{
					rowend = 700;	//Maximum
					colend += 16;	//Additional column
				}

				objLayout.Height = rowend;
				objLayout.Width = colend;
				objLayout.Left = 0;
				objLayout.Top = 0;
				((InstAutoAssembly.Document)objLayout).Temporary = true;

				if (objLayout.WindowState == CDWindowState.CDWindowStateMaximized)
				{
					objLayout.WindowState = CDWindowState.CDWindowStateNormal;
					objLayout.WindowState = CDWindowState.CDWindowStateMaximized;
				}

				calLayouts=null;
				objLayout = null;

				// A garbage collection is forced after the local references to the layout objects
				// are dropped.
				System.GC.Collect();
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

	} // DsLayoutManager

} // BusManagerWrapper
