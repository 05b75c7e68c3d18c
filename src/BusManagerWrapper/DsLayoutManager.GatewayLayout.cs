/*
 * Builds instrument layouts in the instrumentation's layout collection from CAN bus block
 * settings. One kind is an enable layout for a main block; the other is a two-column filter layout
 * for a gateway block. Each builder first removes any listed layout whose name matches the target
 * name, ignoring case, and then adds a new layout. It places widgets through the add_* helpers of
 * this partial class at pixel positions it computes, then sizes the layout, marks it temporary and
 * drops its references before forcing a garbage collection. Create_Enable turns any exception into
 * a false result, while the gateway builders rethrow so Create_GateWayBlockLayout can log the
 * error and return false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using InstAutoAssembly;

using dSPACE.CANMMGUI.DSElements;

namespace BusManagerWrapper
{
    internal partial class DsLayoutManager : IDisposable
    {
        /// <summary>
        /// Builds the enable layout for a main block and returns true, or false on a name of 128
        /// characters or more or on any exception. The layout has four parts: a grid of Tx message
        /// enable checkbuttons in ECU columns, ECU enable headers above the grid, a global enable
        /// and a variation LED at the top, and one row per transmitting message below the grid with
        /// cycle time, cyclic, kickout and timeout controls. The instance fields enableLayoutWidth,
        /// firstEnableColumnWidth and isfirstColumnAdded are reset here and hold this call's
        /// results afterwards.
        /// </summary>
        public  bool Create_Enable(DSRTICANMMMainBlock mainblock,string strLayoutName)
        {
            string m_sSDFFilepath;
            DSRTIMessage[] arrMessageList;
            DSRTIECUSettings[] arrECUESettings;
            System.Collections.ArrayList arr = new System.Collections.ArrayList();
            Int16 ecucount=0;
            // EnableRowcount is used as the height of most instruments, not as a count.
            Int16 EnableRowcount=25;
            Int16 VerticalColumncount = 0;
            Int16 Y_START=20;
            Int16 X_START=20;
            
            // Despite its name, stepY is used as the width of the enable checkbuttons (170), which
            // leaves a 10 pixel gap inside each 180 pixel ColumnStep.
            Int16 stepY=170;

            // stepEnable is the vertical spacing between checkbutton rows in a column.
            Int16 stepEnable=30;  
            Int16 ColumnStep=180;
            // These fields are reset so that values from an earlier call cannot widen or shift
            // this layout.
            enableLayoutWidth = 0;
            firstEnableColumnWidth = 0;
                    
            isfirstColumnAdded = false;

            string SDFpath, LayoutFileName;
            string ECUID;
            string strName = "";
            string TRC_Borrower = "";
           
            try
            {
                m_sSDFFilepath = m_BusManagerWrapper.GetCurrentSDFFilePath();

                arrMessageList = mainblock.m_Settings.m_Messages.m_arrMsg;

                arrECUESettings = mainblock.m_Settings.m_ECUSettings.ECUList;

                // Collects each ECU name once, in first-seen order, from messages with direction 2
                // or more. This order fixes the left-to-right order of the ECU columns.
                for (int i = 0; i < arrMessageList.GetLength(0); i++)
                {
                    if (!arr.Contains(arrMessageList[i].m_sECU))
                    {
                        //if direction =  Both or Tx
                        if (arrMessageList[i].m_iDirection >= 2)
                        {
                            arr.Add(arrMessageList[i].m_sECU);
                        }

                    }
                }

                // Keeps the SDF path up to and including its last backslash; for "dir\model.sdf"
                // this gives "dir\". Without any backslash, LastIndexOf gives -1 and the prefix is
                // empty.
                SDFpath = m_sSDFFilepath.Substring(0, 1 + m_sSDFFilepath.LastIndexOf("\\"));
                LayoutFileName = SDFpath + strLayoutName;

                Layouts objLayoutsList = instrumentation.Layouts;
                Int16 HorizontalColumncount = 0;

                // A layout with the same directory-prefixed name, compared without case, is
                // removed before the new one is added.
                foreach (Layout objLayout in objLayoutsList)
                {
                    if (objLayout.Name.ToUpper() == LayoutFileName.ToUpper()) //comparing to delete the layout which is currently open
                    {
                        objLayoutsList.Remove(LayoutFileName);
                    }
                }

                // This check runs after the removal loop, so a matching old layout is already gone
                // when false is returned.
                if (strLayoutName.Length >= 128)
                {
                    return false;
                }

                Layout Layout_Obj = instrumentation.Layouts.Add(strLayoutName);
                Layout_Obj.AmbientBackColor = Layoutcolor;

                ecucount = 0;
                //Max number of columns
                Int16 MaxColumn = 14;
                // PossibleColum holds the tallest column in rows and feeds the final height; it
                // starts at 1 so the height always covers at least one row.
                Int16 PossibleColum = 1; 

                //Max number of ECU's
                Int16 ECUCounter = (Int16)arr.Count;

                // MaxWidth is the largest row count recorded for a column and decides where the
                // per-message rows start below the grid.
                Int16 MaxWidth=0;

                // ecucount is the next free column index; columns of one ECU are filled before the
                // next ECU starts.
                for (Int16 ECUIndex = 0; ECUIndex < ECUCounter; ECUIndex++)
                {
                    VerticalColumncount = 0;

                    for (int MessageIndex = 0; MessageIndex < arrMessageList.Length; MessageIndex++)
                    {
                        // Grid checkbuttons get the ID "_" plus the message index, for example
                        // "_5", which keeps them apart from the "5" style IDs of the rows below
                        // the grid.
                        ECUID ="_"+MessageIndex.ToString();
                        //if direction =  Both or Tx
                        if (((string)arr[ECUIndex] == arrMessageList[MessageIndex].m_sECU) && arrMessageList[MessageIndex].m_iDirection >= 2)
                        {
                            if (arrMessageList[MessageIndex].m_TXSettings.m_GenericContainer["En"] != null)
                            {
                                string MessageName = arrMessageList[MessageIndex].m_sName;
                                //ID
                                System.Globalization.NumberFormatInfo nfi = (new System.Globalization.CultureInfo("en-US", false)).NumberFormat;
                                // The ID string is parsed as a decimal number and shown as
                                // uppercase hex, for example "291" becomes "0X123". A string that
                                // is not a decimal number throws, and the method returns false.
                                int ID = Convert.ToInt32(arrMessageList[MessageIndex].m_sID);                                 
                                string MessageID = "0X" + ID.ToString("X", nfi);//hex number

                                //TRC
                                TRC_Borrower = arrMessageList[MessageIndex].m_TXSettings.m_GenericContainer["En"].m_sFQVariableName;

                                // Position trace: the third message of an ECU in column 1 lands at
                                // x = 20 + 180 * 1 = 200 and y = 20 + 120 + 30 * 2 = 200.
                                Int16 posx = (Int16)(X_START + (ColumnStep * ecucount));
                                Int16 posy = (Int16)(Y_START + 120 + (stepEnable * VerticalColumncount));

                                //Add Checkbox to layout for Enable
                                add_checkbutton(Inst, Layout_Obj, m_sSDFFilepath, TRC_Borrower, strLayoutName, posx, posy, stepY, EnableRowcount, Instrumentcolor, ECUID, MessageID+"_"+MessageName, 8, false);
                                isfirstColumnAdded = true;
                                firstEnableColumnWidth = stepY;
                                VerticalColumncount++;
                                // After 14 checkbuttons the column wraps. The row resets to 0, the
                                // next message goes to a new column, and the height is set to
                                // cover 14 rows.
                                if (VerticalColumncount >= MaxColumn)
                                {
                                    PossibleColum = MaxColumn; 
                                    VerticalColumncount = 0;                                   
                                    ecucount++;
                                }
                                if (VerticalColumncount > PossibleColum)
                                {
                                    PossibleColum = VerticalColumncount; 
                                }
                                // This check runs after the wrap reset, so a column that has just
                                // filled to 14 counts as 0 here.
                                if (VerticalColumncount > MaxWidth)
                                {
                                    MaxWidth = VerticalColumncount; 
                                }
                            }

                        }
                    }
                    // A partly filled last column is closed so that the next ECU starts in a fresh
                    // column; for example, 3 messages in column 0 move ecucount to 1.
                    if (VerticalColumncount > 0)
                    {
                        ecucount++;
                    }

                    //find ECU Enbale and add it to another section in layout.....
                    ECUID = "ECU_" + (string)arr[ECUIndex];
                    // The ECU header goes at HorizontalColumncount, which is the first column this
                    // ECU used, because it is set to ecucount only after each ECU. For example,
                    // ECU A with 3 messages and ECU B with 16 messages get headers at x = 20 and x
                    // = 200, and B fills columns 1 and 2.
                    for (int ecuIndex = 0; ecuIndex < arrECUESettings.GetLength(0); ecuIndex++)
                    {
                        if (arrECUESettings[ecuIndex].m_sName == (string)arr[ECUIndex])
                        {
                            if (arrECUESettings[ecuIndex].m_GenericContainer["En"] != null)
                            {
                                //Check if the messages are avilable for this ECU if not then add section else skip embellishment                         
                                if (VerticalColumncount == 0)
                                {
                                    // The row count is 0 when this ECU placed no checkbuttons or
                                    // its last column ended exactly on a wrap. In both cases one
                                    // more column is reserved so that the header does not share a
                                    // column with the next ECU.
                                    ecucount++;
                                }

                                if (!isfirstColumnAdded)
                                {
                                    firstEnableColumnWidth = stepY;
                                    isfirstColumnAdded = true;
                                }

                                TRC_Borrower = arrECUESettings[ecuIndex].m_GenericContainer["En"].m_sFQVariableName;
                                // The ECU enable checkbutton sits at y = 100, one row above the
                                // grid start at y = 140, and is 30 pixels tall.
                                add_checkbutton(Inst, Layout_Obj, m_sSDFFilepath, TRC_Borrower, strLayoutName, (Int16)(X_START + (HorizontalColumncount * ColumnStep)), (Int16)(Y_START + 80), firstEnableColumnWidth, 30, Instrumentcolor, ECUID, (string)arr[ECUIndex] , 12, false);
                            }
                            else
                            {
                                //ECU Settings TRC not Available so skip this section.....
                                if (VerticalColumncount > 0)
                                {
                                    if (!isfirstColumnAdded)
                                    {
                                        firstEnableColumnWidth = stepY;
                                        isfirstColumnAdded = true;
                                    }

                                    // Without an ECU enable TRC, the ECU name is still shown as
                                    // static text, but only when this ECU placed messages in its
                                    // last column.
                                    add_statictext(Inst, Layout_Obj, (Int16)(X_START + (HorizontalColumncount * ColumnStep)), (Int16)(Y_START + 80), firstEnableColumnWidth, 30, Instrumentcolor, ECUID, (string)arr[ECUIndex], 12);
                                }
                            }
                        }
                    }
                    // store horizontalcount for next layout
                    HorizontalColumncount = ecucount;

                }
                // The global enable checkbutton is placed at (20, 60), above the ECU headers.
                if (mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["En"] != null)
                {
                    //Global Enable
                    TRC_Borrower = mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["En"].m_sFQVariableName;
                    //DisplayName
                    strName = ((DSRTIGlobalEnableSettings)mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["En"]).m_sDisplayName;

                    if (!isfirstColumnAdded)
                    {
                        firstEnableColumnWidth = stepY;
                        isfirstColumnAdded = true;
                    }
                    add_checkbutton(Inst, Layout_Obj, m_sSDFFilepath, TRC_Borrower, strLayoutName, X_START, (Int16)(Y_START + 40), firstEnableColumnWidth, EnableRowcount, Instrumentcolor, "ID_Enable_A", strName, 8, false);

                }


                string ECUName = mainblock.m_GeneralInfo.m_sCANName;
                string VarTRC="";
                // The variation string is parsed as Int16, so a non-numeric or out-of-range value
                // throws and the method returns false.
                int Variation = Convert.ToInt16(mainblock.m_GeneralInfo.m_sVariation);
                if (mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["Var"] != null)
                {
                    VarTRC = mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["Var"].m_sFQVariableName;
                }

                // After this block firstEnableColumnWidth is always 170, because every earlier
                // branch that sets it also uses stepY.
                if (!isfirstColumnAdded)
                {
                    firstEnableColumnWidth = stepY;
                    isfirstColumnAdded = true;
                }
                // The variation LED goes at the top left (20, 20). When the global settings have
                // no "Var" entry, it gets an empty TRC.
                add_multistateled(Inst, Layout_Obj, m_sSDFFilepath, VarTRC, strLayoutName, X_START, Y_START, firstEnableColumnWidth, EnableRowcount, Instrumentcolor, "EnableLayName", Variation, 2, ECUName);
                
                ///Embellishment

                int length = arrMessageList.GetLength(0);

                // The per-message rows start one row below the tallest recorded column. With
                // MaxWidth 3, the first row is at y = 20 + 120 + 30 * 4 = 260.
                Int16 VerticalWidthOfLayout = (Int16)(MaxWidth + 1);
                Int16 HorizontalBorrower;
                int LocalcalWidth = 0;
                bool blncapture = false;
                int EmbWidthOfLayout = 0;
                DSRTIMessage[] arr1 = mainblock.m_Settings.m_Messages.m_arrMsg;
               for (int i = 0; i < length; i++)
               {
                    DSRTIMessage Obj = arr1[i];
                    ECUID="_";
                    // Eligible messages are those whose direction is not 1 and whose capture flag
                    // is not "ON". This filter also lets direction 0 through, unlike the grid's
                    // test for direction 2 or more.
                    if(Obj.m_iDirection != 1 && !(Obj.m_sIsCaptureMsg == "ON")) // check for captured message
                    {
                        // blncapture becomes true for any eligible message, even one without an
                        // "En" entry that gets no row.
                        blncapture = true;
                        LocalcalWidth = 0;
                    //One Vertical cloumn
                        HorizontalBorrower = 0;
                        Int16 posx = (Int16)(X_START + (ColumnStep * HorizontalBorrower));
                        // Every row starts at column 0; posx then moves right as each optional
                        // control is placed or skipped.
                        Int16 posy = (Int16)(Y_START + 120 + (stepEnable * VerticalWidthOfLayout));

                    //ID
                    System.Globalization.NumberFormatInfo nfi = (new System.Globalization.CultureInfo("en-US", false)).NumberFormat;
                    TRC_Borrower = "";
                    ECUID="";
                    // The same decimal-to-hex conversion as in the grid, here joined with the
                    // message name into the checkbutton label.
                    int ID = Convert.ToInt32(Obj.m_sID);                                    
                    string MessageID1 = "0X" + ID.ToString("X", nfi) + "_" + Obj.m_sName;//hex number

                    // Only messages with an "En" entry get a row, and VerticalWidthOfLayout
                    // advances only inside this branch.
                    if (Obj.m_TXSettings.m_GenericContainer["En"] != null)
                    {
                        TRC_Borrower = Obj.m_TXSettings.m_GenericContainer["En"].m_sFQVariableName;
                       
                        //Add Checkbutton 
                        add_checkbutton(Inst, Layout_Obj, m_sSDFFilepath, TRC_Borrower, strLayoutName, posx, posy, stepY, EnableRowcount, Instrumentcolor, ECUID + i.ToString(), MessageID1, 8, false);
                        // LocalcalWidth measures this row for the layout width. It counts the
                        // checkbutton and the input, cyclic and kickout widths, but not the 90
                        // pixel static texts.
                        LocalcalWidth += stepY;
                        
                        HorizontalBorrower++;
                        posx = (Int16)(X_START + (ColumnStep * HorizontalBorrower));


                        // The cycle time block takes 90 for the label plus 80 for the value. The
                        // else branch advances posx by the same 170 so that later controls stay in
                        // line across rows.
                        if (Obj.m_TXSettings.m_GenericContainer["CycleTime"] != null)
                        {
                            //Static Text......
                            TRC_Borrower = Obj.m_TXSettings.m_GenericContainer["CycleTime"].m_sFQVariableName;
                            string MessageID2 = "Cycle time: ";
                            add_statictext(Inst, Layout_Obj, posx, posy, 90, EnableRowcount, Instrumentcolor, "Timeline", MessageID2, 10);                                                                                   
                            
                            posx += 90;
                            // An instrument type of "Input" gives an editable numeric input from 0
                            // to 10; anything else gives a read-only display with the same range.
                            if (((DSRTIGlobalEnableSettings)Obj.m_TXSettings.m_GenericContainer["CycleTime"]).m_instrumentType != null && ((DSRTIGlobalEnableSettings)Obj.m_TXSettings.m_GenericContainer["CycleTime"]).m_instrumentType == "Input")
                            {
                                add_numericinput(Inst, Layout_Obj, m_sSDFFilepath, TRC_Borrower, strLayoutName, posx, posy, 80, EnableRowcount, Instrumentcolor, "ID_Cycletime" + i.ToString(), "sec", true, 0, 10, .01, 2);
                            }
                            else
                            {
                                add_display(Inst, Layout_Obj, m_sSDFFilepath, TRC_Borrower, strLayoutName, posx, posy, 80, EnableRowcount, Instrumentcolor, "ID_Cycletime" + i.ToString(), "sec", 0, 10, .001, 2);
                            }
                            posx += 80;
                            LocalcalWidth += 80;

                        }
                        else
                        {
                            posx += 170;
                        }

                        Int16 Width1;
                        if (Obj.m_TXSettings.m_GenericContainer["Cyclic"] != null)
                        {
                            TRC_Borrower = Obj.m_TXSettings.m_GenericContainer["Cyclic"].m_sFQVariableName;

                            strName = ((DSRTIGlobalEnableSettings)Obj.m_TXSettings.m_GenericContainer["Cyclic"]).m_sDisplayName;

                            // The checkbutton width follows its label at 8 pixels per character
                            // plus 20; for "Cyclic" this is 6 * 8 + 20 = 68.
                            Width1 = (Int16)((strName.Length * 8) + 20);                        
                            //Add Checkbutton 
                            add_checkbutton(Inst, Layout_Obj, m_sSDFFilepath, TRC_Borrower, strLayoutName, posx, posy, Width1, EnableRowcount, Instrumentcolor, "ID_Enable_E" + i.ToString(), strName, 8, false);
                        }
                        else
                        {
                            // Without a cyclic entry, 116 pixels are still reserved and counted in
                            // the row width.
                            Width1 = 116;
                        }
                        posx += Width1;
                        LocalcalWidth += Width1;

                        Int16 Width2;
                        // The kickout pushbutton is sized like the cyclic checkbutton; without a
                        // kickout entry, 76 pixels are reserved.
                        if (Obj.m_TXSettings.m_GenericContainer["Kout"] != null)
                        { 
                            TRC_Borrower = Obj.m_TXSettings.m_GenericContainer["Kout"].m_sFQVariableName;

                            strName = ((DSRTIGlobalEnableSettings)Obj.m_TXSettings.m_GenericContainer["Kout"]).m_sDisplayName;

                            Width2 = (Int16)((strName.Length * 8) + 20);                        
                            add_pushbutton(Inst, Layout_Obj, m_sSDFFilepath, TRC_Borrower, strLayoutName, posx, posy, Width2, EnableRowcount, Instrumentcolor, "ID_Kickout" + i.ToString(), strName);

                        }

                        else
                        {
                            Width2 = 76; 
                        }
                        
                        posx += Width2;
                        LocalcalWidth += Width2;
                        
                        // The timeout is a 90 pixel label followed by an 80 pixel integer input
                        // from 0 to 100000; without a timeout entry, posx moves by the same 170.
                        if (Obj.m_TXSettings.m_GenericContainer["Tout"] != null)
                        {
                            TRC_Borrower = Obj.m_TXSettings.m_GenericContainer["Tout"].m_sFQVariableName;

                            strName = "Timeout : ";
                            add_statictext(Inst, Layout_Obj, posx, posy, 90, EnableRowcount, Instrumentcolor, "Timeline", strName, 10);
                            posx += 90;
                            add_intnumericinput(Inst, Layout_Obj, m_sSDFFilepath, TRC_Borrower, strLayoutName, posx, posy, 80, EnableRowcount, Instrumentcolor, "ID_Timeout" + i.ToString(), "sec", true, 0, 100000, .01, 1);

                            posx += 80;
                            LocalcalWidth = LocalcalWidth + 80;
                        }
                        else
                        {
                           posx += 170; 
                        }

                        // The next eligible row moves down by one step, and the widest row seen so
                        // far is kept. A row with every control and a 7-character kickout label
                        // measures 170 + 80 + 68 + 76 + 80 = 474.
                        VerticalWidthOfLayout++;
                        if (EmbWidthOfLayout < LocalcalWidth)
                        {
                            EmbWidthOfLayout = LocalcalWidth;
                        }
                            
                        }
                    }
                }
               // With eligible messages, the width is the widest row plus the 170 first column,
               // for example 474 + 170 = 644. Otherwise it is 170 + 40 = 210.
               if (blncapture)
               {

                   enableLayoutWidth = Convert.ToInt16(EmbWidthOfLayout + firstEnableColumnWidth);

               }
               else
               {
                   enableLayoutWidth = Convert.ToInt16(firstEnableColumnWidth + 40);

               }

                // The height covers whichever is larger: the tallest grid column or the last row
                // index reached by the message rows.
                if (PossibleColum < VerticalWidthOfLayout)
                {
                    PossibleColum = VerticalWidthOfLayout;
                }
                
                // Height = 40 + 30 rows + 142; for 5 rows this is 40 + 150 + 142 = 332. The 700
                // cap applies from 18 rows on.
                int CurrentLayoutHeight = (2 * Y_START) + (stepEnable * PossibleColum) + 142;

                if (CurrentLayoutHeight > 700)
                {
                    CurrentLayoutHeight = 700;
                }

                Layout_Obj.Height       = CurrentLayoutHeight ;
                Layout_Obj.Width        = enableLayoutWidth;
                Layout_Obj.Top = 0;
                Layout_Obj.Left = 0;
                ((InstAutoAssembly.Document)Layout_Obj).Temporary = true;
                // A maximized layout is set to normal and then back to maximized after the new
                // size is set.
                if(Layout_Obj.WindowState == InstAutoAssembly.CDWindowState.CDWindowStateMaximized)
                {
                    Layout_Obj.WindowState= InstAutoAssembly.CDWindowState.CDWindowStateNormal;
                    Layout_Obj.WindowState = InstAutoAssembly.CDWindowState.CDWindowStateMaximized;
                }

                // The local references are dropped before the forced collection, so they do not
                // keep the layout objects reachable.
                objLayoutsList = null;
                Layout_Obj = null;
                GC.Collect();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
		}
        /// <summary>
        /// Builds the filter layout for a gateway block and returns false on a name of 128
        /// characters or more, or after logging any exception from the builders. Filters are split
        /// by direction, and the block type decides which builder lays them out.
        /// </summary>
        public bool Create_GateWayBlockLayout(DSCANMMGatewayBlockSettings dsGateWayBlockSettings)
		{
            string SDFpath = m_BusManagerWrapper.GetCurrentSDFFilePath();
            // The TRC prefix is made to end with "/" so that joining it with a filter TRC gives a
            // path; "a/b" becomes "a/b/" and "a/b/" stays unchanged.
            string GlobalTRCPrefix = dsGateWayBlockSettings.m_GatewayTRCInfo.m_sTRCPrefixGlobal.EndsWith("/") ? dsGateWayBlockSettings.m_GatewayTRCInfo.m_sTRCPrefixGlobal : dsGateWayBlockSettings.m_GatewayTRCInfo.m_sTRCPrefixGlobal + "/";
            string LayoutFileName = dsGateWayBlockSettings.m_sName;
            // The block name is used in lowercase as the layout name; the builders' removal loops
            // compare names without case.
            LayoutFileName = LayoutFileName.ToLower();

            Int32 intObjLength = LayoutFileName.Length;
            if (intObjLength >= 128)
            {
                return false; 
            }

            List<DsGateWayFilter> Filterlist_Direction1 = new List<DsGateWayFilter>();
            List<DsGateWayFilter> Filterlist_Direction2 = new List<DsGateWayFilter>();
            List<DsECUList> EcuList_Direction1 = null;
            List<DsECUList> EcuList_Direction2 = null;

            try
            {
                EcuList_Direction1 = dsGateWayBlockSettings.GetEcuList(1);
                EcuList_Direction2 = dsGateWayBlockSettings.GetEcuList(2);

                DsGateWayFilter[] FilterGWBus = dsGateWayBlockSettings.Filter;
                // Null filters are skipped, and filters with a direction other than 1 or 2 go into
                // neither list.
                foreach (DsGateWayFilter Filter in FilterGWBus)
                {
                    if (Filter != null)
                    {
                        // The direction is parsed from a string, so a non-numeric value throws and
                        // ends in the catch below.
                        if (Convert.ToInt32(Filter.m_sDirection) == 1)
                        {
                            Filterlist_Direction1.Add(Filter);
                        }
                        else if (Convert.ToInt32(Filter.m_sDirection) == 2)
                        {
                            Filterlist_Direction2.Add(Filter);
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                // A main block gets per-ECU filter groups in both columns. Otherwise the first
                // column is built by CreateControllerBlockFilters and only the second column is
                // grouped per ECU.
                if (dsGateWayBlockSettings.IsMainBlockType())
                {
                    CreateMainBlockLayout(SDFpath, LayoutFileName, GlobalTRCPrefix,
                                        Filterlist_Direction1, Filterlist_Direction2,
                                        EcuList_Direction1, EcuList_Direction2);
                }
                else
                {
                    CreateControllerBlockLayout(SDFpath, LayoutFileName, GlobalTRCPrefix,
                                        Filterlist_Direction1, Filterlist_Direction2,
                                        EcuList_Direction1, EcuList_Direction2);
                }
            }
            catch (Exception Ex)
            {
                // The message and stack trace are logged before false is returned, because the
                // builders rethrow instead of reporting.
                DsUtils.SetStackTraceMessage("Error:......" + Ex.Message + System.Environment.NewLine + Ex.StackTrace);
                return false;
            }
  
            return true;
		}

        /// <summary>
        /// Draws a two-column gateway layout with direction 1 on the left at x = 10 and direction 2
        /// on the right at x = 285. Each column has a red headline followed by a grey headline and
        /// filter panels for each ECU that has matching filters. The layout is then sized from the
        /// lowest panel end. Exceptions are rethrown to the caller.
        /// </summary>
        private void CreateMainBlockLayout(string SDFFilepath, string sFilename, string sGlobalTRCPrefix,
                                            List<DsGateWayFilter> l_listFilterDirection1, List<DsGateWayFilter> l_listFilterDirection2,
                                            List<DsECUList> l_ECUListDirection1, List<DsECUList> l_ECUListDirection2)
        {
            try
            {
                Int16 left_nc = 10;
                Int16 top_nc = 10;
                Int16 def_nc = 25;
                Int16 offset_top_1 = (Int16)(top_nc + 10);
                Int16 border_width_nc = (Int16)left_nc;

                Layouts objLayoutsList = instrumentation.Layouts;

                foreach (Layout objLayout in objLayoutsList)
                {
                    // The new layout takes the name of the removed one, so the comparison ignores
                    // case.
                    if (objLayout.Name.ToUpper() == sFilename.ToUpper()) //comparing to delete the layout which is currently open
                    {
                        objLayoutsList.Remove(sFilename);
                    }
                }

                // This repeats the length check of Create_GateWayBlockLayout.
                Int32 intObjLength = sFilename.Length;
                if (intObjLength >= 128)
                {
                    return;
                }

                // The layout starts at zero size and on a 5 pixel grid; its real size is set once
                // both columns are placed.
                Layout Layout_Obj = objLayoutsList.Add(sFilename);
                Layout_Obj.Height = 0;
                Layout_Obj.Width = 0;
                Layout_Obj.Left = 0;
                Layout_Obj.Top = 0;
                Layout_Obj.GridHeight = 5;
                Layout_Obj.GridWidth = 5;
                Layout_Obj.AmbientBackColor = 0xD8E9EC;

                Int16 Position_H = 0;
                Int16 Position_V = 0;
                string strECUName = string.Empty;
                string strMessageID = string.Empty;
                List<DsGateWayFilter> listECUMsgDir1;
                List<DsGateWayFilter> listECUMsgDir2;
                DsECU[] arrFilterGWBlockTxList;

                strMessageID = "CAN Bus 1 ==> CAN Bus 2";
                // The direction headline is 250 by 25 at (10, 20); ECU groups start 35 pixels
                // lower, at y = 55.
                add_statictext(Inst, Layout_Obj, border_width_nc, offset_top_1, 250, def_nc, 0xFE0000, "Headline", strMessageID, 10, true, true, StaticTextLib.AlignmentHorizontalConstants.AlignmentHorizontalCenter, StaticTextLib.AlignmentVerticalConstants.AlignmentVerticalCenter);
                offset_top_1 += 35;

                // Only the first entry of the direction's ECU list is used, so an empty list
                // throws here.
                arrFilterGWBlockTxList = l_ECUListDirection1[0].ECU;
                foreach (DsECU EcuMsg in arrFilterGWBlockTxList)
                {
                    if (EcuMsg != null)
                    {
                        strECUName = EcuMsg.m_sName;
                        // An ECU with no matching filters in this direction gets neither a
                        // headline nor a panel.
                        listECUMsgDir1 = GetTXECUFilterList(strECUName, l_listFilterDirection1);
                        if (listECUMsgDir1.Count > 0)
                        {
                            add_statictext(Inst, Layout_Obj, border_width_nc, offset_top_1, 250, 20, 0xC8D0D4, "Headline", strECUName, 10, true, false, StaticTextLib.AlignmentHorizontalConstants.AlignmentHorizontalCenter, StaticTextLib.AlignmentVerticalConstants.AlignmentVerticalCenter);
                            offset_top_1 += 25;
                            CreateMainBlockFilters(border_width_nc, offset_top_1, Layout_Obj, SDFFilepath, sFilename, sGlobalTRCPrefix,
                                                        listECUMsgDir1, out Position_H, out Position_V);
                            // The next ECU headline starts 5 below the last filter panel. top_nc
                            // keeps the lowest end position and is used for the height.
                            offset_top_1 = Convert.ToInt16(Position_V + 5);
                            top_nc = Math.Max(top_nc, Position_V);
                        }
                    }
                }

                // The second column starts 275 pixels to the right, at x = 285, and again at y =
                // 20.
                border_width_nc = Convert.ToInt16(275 + border_width_nc);
                offset_top_1 = 20;
                strMessageID = "CAN Bus 1 <== CAN Bus 2";
                add_statictext(Inst, Layout_Obj, border_width_nc, offset_top_1, 250, def_nc, 0xFE0000, "Headline", strMessageID, 10, true, true, StaticTextLib.AlignmentHorizontalConstants.AlignmentHorizontalCenter, StaticTextLib.AlignmentVerticalConstants.AlignmentVerticalCenter);
                offset_top_1 += 35;

                arrFilterGWBlockTxList = l_ECUListDirection2[0].ECU;
                foreach (DsECU EcuMsg in arrFilterGWBlockTxList)
                {
                    if (EcuMsg != null)
                    {
                        strECUName = EcuMsg.m_sName;
                        listECUMsgDir2 = GetTXECUFilterList(strECUName, l_listFilterDirection2);
                        if (listECUMsgDir2.Count > 0)
                        {
                            add_statictext(Inst, Layout_Obj, border_width_nc, offset_top_1, 250, 20, 0xC8D0D4, "Headline", strECUName, 10, true, false, StaticTextLib.AlignmentHorizontalConstants.AlignmentHorizontalCenter, StaticTextLib.AlignmentVerticalConstants.AlignmentVerticalCenter);
                            offset_top_1 += 25;
                            CreateMainBlockFilters(border_width_nc, offset_top_1, Layout_Obj, SDFFilepath, sFilename, sGlobalTRCPrefix,
                                                    listECUMsgDir2, out Position_H, out Position_V);
                            offset_top_1 = Convert.ToInt16(Position_V + 5);
                            top_nc = Math.Max(top_nc, Position_V);
                        }
                    }
                }

                // left_nc becomes 560, so this method always gives a width of 573 before any
                // height cap.
                left_nc = border_width_nc = Convert.ToInt16(275 + border_width_nc);

                // The height is the lowest end position plus 32. For example, two ECUs ending at
                // 200 and 300 give 300 + 32 = 332.
                Int16 layoutHeight = (Int16)(top_nc + 32);
                // Width trace: 560 + 13 = 573. If the height is capped at 700, the width grows by
                // 16 to 589.
                Int16 layoutWidth = (Int16)(left_nc + 13);

                // When one size hits its cap (900 wide or 700 tall), the other size grows by 16.
                if (layoutWidth > 900)
                {
                    layoutWidth = 900;
                    layoutHeight += 16;
                }

                if (layoutHeight > 700)
                {
                    layoutHeight = 700;
                    layoutWidth += 16;
                }

                Layout_Obj.Height = layoutHeight;
                Layout_Obj.Width = layoutWidth;
                Layout_Obj.Left = 0;
                Layout_Obj.Top = 0;
                ((InstAutoAssembly.Document)Layout_Obj).Temporary = true;
                if (Layout_Obj.WindowState == InstAutoAssembly.CDWindowState.CDWindowStateMaximized)
                {
                    Layout_Obj.WindowState = InstAutoAssembly.CDWindowState.CDWindowStateNormal;
                    Layout_Obj.WindowState = InstAutoAssembly.CDWindowState.CDWindowStateMaximized;
                }

                objLayoutsList = null;
                Layout_Obj = null;
                GC.Collect();
            }
            catch (Exception Ex)
            {
                // Rethrown so that Create_GateWayBlockLayout can log the error and return false.
                throw Ex;
            }
        }

        /// <summary>
        /// Draws one grey panel per non-null filter at the given position. Each panel holds the
        /// message name, a hits display, an enable checkbutton and ID and mask inputs, and panels
        /// are stacked 55 pixels apart. The out values return the unchanged x and the y below the
        /// last panel. For example, three filters from y = 80 fill 80, 135 and 190 and return 245.
        /// </summary>
        private void CreateMainBlockFilters(Int16 Position_H, Int16 Position_V, Layout Layout_Obj, string SDFFilepath, string sFileName, string sGlobalTRCPrefix,
                                            List<DsGateWayFilter> l_listFilterDirection, out Int16 position_h, out Int16 position_v)
        {
            const Int16 def_row_height_for_static = 50;
            const Int16 def_col_width_for_static = 120;
            Int16 def_width_for_filter = 250;
            Int16 def_height_for_Filter = 15;

            Int16[] arrRowHeight = { 20, 25, 65, 85, 100 };
            Int16[] arrColWidth = { 20, 65, 85, 100 };
            Int16[] arrColOffset = { 1, 2, 3, 4, 5 };

            string strTRC = String.Empty;
            string strID = String.Empty;

            // The out values are set first so that an empty list returns the input position
            // unchanged.
            position_h = Position_H;
            position_v = Position_V;

            try
            {
                foreach (DsGateWayFilter Filter in l_listFilterDirection)
                {
                    if (Filter != null)
                    {
                        // The 250 by 50 background comes first; the 55 pixel step below leaves a 5
                        // pixel gap between panels.
                        add_statictext(Inst, Layout_Obj, Position_H, Position_V, def_width_for_filter, def_row_height_for_static, 0xC8D0D4, "Headline", string.Empty,
                                        10, false, false, StaticTextLib.AlignmentHorizontalConstants.AlignmentHorizontalCenter, StaticTextLib.AlignmentVerticalConstants.AlignmentVerticalCenter);
                        //To Display Message Name
                        add_statictext(Inst, Layout_Obj, Convert.ToInt16(Position_H + arrColOffset[1]), Convert.ToInt16(Position_V + arrColOffset[1]),
                                        def_col_width_for_static, def_height_for_Filter, 0xC8D0D4, "Timeline", Filter.m_Message.m_sName,
                                        8, false, false, StaticTextLib.AlignmentHorizontalConstants.AlignmentLeft, StaticTextLib.AlignmentVerticalConstants.AlignmentVerticalCenter);

                        //To Display No of Hits info
                        strTRC = sGlobalTRCPrefix + Filter["hits"].m_sTRC;
                        strID = GetInstrumentID(Filter["hits"].m_sTRC);

                        // The hits display sits at the panel's right side, at x + 160, in the same
                        // line as the message name, and shows 0 to 65536.
                        add_display(Inst, Layout_Obj, SDFFilepath, strTRC, sFileName, Convert.ToInt16(Position_H + def_width_for_filter - 90),
                                        Convert.ToInt16(Position_V + arrColOffset[1]), arrColWidth[2], arrRowHeight[0], 0xC8D0D4, strID,
                                        string.Empty, 0.0, 65536.0, 0.0);

                        //Enable TRC - For hiding the enable column of first layout.
                        strTRC = sGlobalTRCPrefix + Filter["enable"].m_sTRC;
                        strID = GetInstrumentID(Filter["enable"].m_sTRC);
                        // The enable checkbutton starts the second line at y + 25, with the ID
                        // input at x + 30 and the mask input at x + 140.
                        add_checkbutton(Inst, Layout_Obj, SDFFilepath, strTRC, sFileName, Convert.ToInt16(Position_H + arrColOffset[1]),
                                        Convert.ToInt16(Position_V + 25), arrColWidth[0], arrRowHeight[1], 0xC8D0D4, strID, string.Empty, false);

                        //ID FILTER - Message ID
                        strTRC = sGlobalTRCPrefix + Filter["id"].m_sTRC;
                        strID = GetInstrumentID(Filter["id"].m_sTRC);
                        // The ID and mask inputs both accept 0 to 65536 in steps of 1.
                        add_idinput(Inst, Layout_Obj, SDFFilepath, strTRC, sFileName, Convert.ToInt16(Position_H + 30), Convert.ToInt16(Position_V + 25),
                                    arrColWidth[3], arrRowHeight[0], 0xC8D0D4, strID, string.Empty, false, 0x000, 65536.0, 1.0);

                        //MASK - Message Mask                        
                        strTRC = sGlobalTRCPrefix + Filter["mask"].m_sTRC;
                        strID = GetInstrumentID(Filter["mask"].m_sTRC);
                        add_idinput(Inst, Layout_Obj, SDFFilepath, strTRC, sFileName, Convert.ToInt16(Position_H + 30 + 110), Convert.ToInt16(Position_V + 25),
                                    arrColWidth[3], arrRowHeight[0], 0xC8D0D4, strID, string.Empty, false, 0x000, 65536.0, 1.0);

                        // Each panel takes 25 + 30 = 55 pixels, so the next one starts 55 lower.
                        Position_V = Convert.ToInt16(Position_V + arrRowHeight[1] + 30);
                    }
                }

                position_h = Position_H;
                position_v = Position_V;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Draws the controller-block gateway layout. The left column holds direction 1 filters
        /// built by CreateControllerBlockFilters. The right column at x = 275 holds direction 2
        /// filters grouped per ECU through CreateMainBlockFilters. The height comes from the last
        /// panel position returned. Exceptions are rethrown to the caller.
        /// </summary>
        private void CreateControllerBlockLayout(string SDFFilepath, string sFilename, string sGlobalTRCPrefix,
                                            List<DsGateWayFilter> l_listFilterDirection1, List<DsGateWayFilter> l_listFilterDirection2,
                                            List<DsECUList> l_ECUListDirection1, List<DsECUList> l_ECUListDirection2)
        {
            try
            {
                Int16 left_nc = 10;
                Int16 top_nc = 10;
                Int16 def_nc = 25;
                Int16 offset_top_1 = (Int16)(top_nc + 10);
                Int16 border_width_nc = (Int16)left_nc;

                Layouts objLayoutsList = instrumentation.Layouts;

                foreach (Layout objLayout in objLayoutsList)
                {
                    if (objLayout.Name.ToUpper() == sFilename.ToUpper()) //comparing to delete the layout which is currently open
                    {
                        objLayoutsList.Remove(sFilename);
                    }
                }

                // No name-length check happens here; Create_GateWayBlockLayout applies it before
                // calling.
                Layout Layout_Obj = objLayoutsList.Add(sFilename);
                Layout_Obj.Height = 0;
                Layout_Obj.Width = 0;
                Layout_Obj.Left = 0;
                Layout_Obj.Top = 0;
                Layout_Obj.GridHeight = 5;
                Layout_Obj.GridWidth = 5;
                Layout_Obj.AmbientBackColor = 0xD8E9EC;


                string strMessageID;
                string strECUName;
                List<DsGateWayFilter> listECUMsgDir2;

                strMessageID = "CAN Bus 1 ==> CAN Bus 2";
                add_statictext(Inst, Layout_Obj, border_width_nc, offset_top_1, 250, def_nc, 0xFE0000, "Headline", strMessageID, 10, true, true, StaticTextLib.AlignmentHorizontalConstants.AlignmentHorizontalCenter, StaticTextLib.AlignmentVerticalConstants.AlignmentVerticalCenter);
                offset_top_1 += 35;

                Int16 Position_H;
                Int16 Position_V;
                // The left column gets the whole direction 1 filter and ECU lists. Position_V is
                // assigned here through the out parameter, so it has a value for the final sizing
                // even if the right column adds nothing.
                CreateControllerBlockFilters(border_width_nc, offset_top_1, Layout_Obj, SDFFilepath, sFilename, sGlobalTRCPrefix,
                                                        l_listFilterDirection1, out Position_H, out Position_V,l_ECUListDirection1);

                offset_top_1 = 20;
                // The right column starts at x = 275 here, not at 285 as in CreateMainBlockLayout.
                border_width_nc = Convert.ToInt16(275);

                strMessageID = "CAN Bus 1 <== CAN Bus 2";
                add_statictext(Inst, Layout_Obj, border_width_nc, offset_top_1, 250, def_nc, 0xFE0000, "Headline", strMessageID, 10, true, true, StaticTextLib.AlignmentHorizontalConstants.AlignmentHorizontalCenter, StaticTextLib.AlignmentVerticalConstants.AlignmentVerticalCenter);
                offset_top_1 += 35;

                // As in the main builder, only the first ECU list entry is read, so an empty
                // direction 2 list throws.
                DsECU[] arrFilterGWBlockTxList = l_ECUListDirection2[0].ECU;
                foreach (DsECU EcuMsg in arrFilterGWBlockTxList)
                {
                    if (EcuMsg != null)
                    {
                        strECUName = EcuMsg.m_sName;
                       
                        listECUMsgDir2 = GetTXECUFilterList(EcuMsg.m_sName, l_listFilterDirection2);
                        if (listECUMsgDir2.Count > 0)
                        {
                            add_statictext(Inst, Layout_Obj, border_width_nc, offset_top_1, 250, 20, 0xC8D0D4, "Headline", strECUName,
                                            10, true, false, StaticTextLib.AlignmentHorizontalConstants.AlignmentHorizontalCenter, StaticTextLib.AlignmentVerticalConstants.AlignmentVerticalCenter);
                            offset_top_1 += 25;
                            CreateMainBlockFilters(border_width_nc, offset_top_1, Layout_Obj, SDFFilepath, sFilename, sGlobalTRCPrefix,
                                                    listECUMsgDir2, out Position_H, out Position_V);
                          
                             // The next ECU headline starts 5 pixels below the last panel of this
                             // ECU.
                             offset_top_1 = Convert.ToInt16(Position_V + 5);

                            top_nc = Convert.ToInt16(top_nc + Position_V);
                            left_nc = Convert.ToInt16(left_nc + Position_H);
                        }
                    }
                }


                border_width_nc = Convert.ToInt16(275 + border_width_nc);
                // The height follows Position_V as last set by a filter call: the right column's
                // last ECU, or the left column if the right added none.
                offset_top_1 = Position_V;
                Int16 layoutHeight = (Int16)(offset_top_1 + 32);
                // The width is always 275 + 275 + 13 = 563 before the caps.
                Int16 layoutWidth = (Int16)(border_width_nc + 13);

                // The caps match CreateMainBlockLayout: at most 900 wide and 700 tall, and the
                // other size grows by 16 when one is capped.
                if (layoutWidth > 900)
                {
                    layoutWidth = 900;
                    layoutHeight += 16;
                }
                if (layoutHeight > 700)
                {
                    layoutHeight = 700;
                    layoutWidth += 16;
                }

                Layout_Obj.Height   = layoutHeight;
                Layout_Obj.Width    = layoutWidth;
                Layout_Obj.Left     = 0;
                Layout_Obj.Top      = 0;
                ((InstAutoAssembly.Document)Layout_Obj).Temporary = true;
                // The references are dropped and a collection is forced, as in the other builders;
                // unlike them, this method does not toggle the maximized window state.
                objLayoutsList = null;
                Layout_Obj = null;
                GC.Collect();
            }
            catch (Exception Ex)
            {
                // Rethrown so that the public caller logs the error and returns false.
                throw Ex;
            }

        }

    }
}
