/*
 * Builds one instrument layout for a transmitted bus message and adds it to the instrumentation's
 * layout collection, after removing any layout whose name matches the .lay path built from MAKRO.
 * Instruments are placed top to bottom through shared cursor variables: jsoncontainerx and
 * jsoncontainery hold the next free position, and maxpos keeps the widest x reached. The add_*
 * helpers receive the layout and, for bound instruments, the SDF path and a variable path taken
 * from the message, the main block or the signal settings. Settings rows come first (enable
 * switches, CRC, timing, identifier, length, raw bytes, variations), then a column heading row,
 * then one row per signal whose cells follow flags gathered by scanning all signals beforehand.
 * The headline LED and the layout size are set last, because both depend on maxpos and the final
 * y. The result is false when a signal lacks database information or when any exception occurs,
 * and true otherwise.
 */
using System;
using System.Collections.Generic;
using ErrorModuleSupporter;
using dSPACE.CANMMGUI.DSElements;
using InstAutoAssembly;

namespace BusManagerWrapper
{
    partial class DsLayoutManager : IDisposable
    {
        /// <summary>
        /// will be create a transmission message layout
        /// </summary>
        public bool createDynamicTXMessage_layout(DSMessage dsDBMessage, DSRTIMessage message, int LayoutNr, string MAKRO,
            DSRTICANMMMainBlock mainblock, string createValueTable,  int SignalLimits, bool closelaysaftercreate, bool sortsignals, bool createconfiles)
        {
            // enUserMode and enUserModeDummy only receive output from DisplayLastError in the two
            // missing-signal checks below. lngError carries the error handle from CreateError to
            // DisplayLastError. Of the parameters, message, mainblock, LayoutNr, MAKRO and
            // SignalLimits drive what is placed.
            ErrorModuleSupporter.DSERRBMW_UserEnum enUserMode = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
            ErrorModuleSupporter.DSERRBMW_UserEnum enUserModeDummy = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
            long lngError = 0;

            // Everything from message encoding to sizing runs inside this one try. Any exception
            // ends in the catch at the bottom, which shows a message box and returns false: for
            // example a FormatException from a Convert call on a configuration string, or a
            // NullReferenceException when an indexed container entry is absent or an `as` cast
            // yields null.
            try
            {
                // Runs before any layout element is created; if it throws, nothing has been added
                // to the layout collection yet.
                CanCoding.CanCodingWrapper.GetEncodedMessage(message);

                //layout-elemente erstellen
                //GLOBAL
                short x = 10;
                // x is the left margin that every row restarts from. top is the y position of the
                // headline LED drawn at the very end; the first settings row sits 35 below it, at
                // 45.
                short top = 10;
                // y is used both as the height of most instruments and as the step between rows.
                // With specx at 0, signal rows are exactly 25 apart.
                short y = 25;
                //Separator

                short specx = 0;

                //local
                short id_width = 180;
                // pfr_width is used both as a label width and as the offset of the field that
                // follows a label. A label-plus-field pair therefore advances x by 2 * 110 = 220.
                // source_width is the width of identifier fields and selection boxes in the
                // settings block.
                short pfr_width = 110;
                short source_width = 120;
                short psa_width = 110;
                // counter_width is the label width for the time fields. Each label plus its
                // 80-wide field takes 170 pixels of the row.
                short counter_width = 90;

                // Column widths for the signal table, read by index. Index 3 (250) is the name
                // column, 4 (100) the constant column, 5 (120) the source column and 6 (150) the
                // value column. Index 7 (120) serves both gateway columns, 8 (40) the error
                // column, 9 (90) the countdown column and 10 (120) the dynamic value column. The
                // heading row and every signal row advance x by the same entries, which keeps each
                // cell under its heading.
                short[] layoutelements = { 50, 60, 50, 250, 100, 120, 150, 120, 40, 90, 120 };

                // The signal table below has one row per entry of this array, and both signal
                // loops iterate it in this order.
                DSRTISignal[] messagesignals = message.m_Signals.SignalList;

                String busType = message.m_J1939Settings.m_sSource;
                String iso = message.m_J1939Settings.m_sDest;

                //Layoutname
                string layoutname = MAKRO;

                // SDF Pfad bestimmen
                string path = m_BusManagerWrapper.GetCurrentSDFFilePath();
                // Keeps the folder part of the SDF path including its trailing backslash. For
                // example, "D:\work\bus.sdf" has its last backslash at index 7, so Substring(0, 8)
                // gives "D:\work\". A path without any backslash gives index -1 + 1 = 0, an empty
                // folder, so FullPathName becomes just the layout name plus ".lay".
                string path_1 = path.Substring(0, path.LastIndexOf(@"\", path.Length - 1) + 1);
                // For MAKRO "EngineTx" and the folder above, the result is "D:\work\EngineTx.lay".
                string FullPathName = path_1 + layoutname + ".lay";


                // DS Layout instance
                InstAutoAssembly.Layouts layouts = instrumentation.Layouts;

                // Removes an existing layout whose name matches FullPathName, so that repeated
                // calls for the same MAKRO leave only the layout added below.
                foreach (InstAutoAssembly.Layout l in layouts)
                {
                    // The comparison ignores case because both sides are upper-cased;
                    // "d:\work\enginetx.lay" matches "D:\WORK\EngineTx.LAY".
                    if (l.Name.ToUpper() == FullPathName.ToUpper())
                    {
                        layouts.Remove(FullPathName);
                    }
                }

                // create the new layout
                System.Globalization.NumberFormatInfo numberFormatInfo =
                    new System.Globalization.CultureInfo("en-US", false).NumberFormat;

                // m_sID is parsed as a decimal string and printed as uppercase hex with the en-US
                // number format. For example, "291" gives 291, which becomes "0x123". A
                // non-numeric ID throws a FormatException, which the catch reports.
                int idtoint = Convert.ToInt32(message.m_sID);
                string msgID = "0x" + idtoint.ToString("X", numberFormatInfo);

                // For a message named EngineData with ID 291, the text is "MESSAGE : EngineData
                // ID : 0x123". It appears on the headline LED placed at the end.
                string headlinetext = "MESSAGE : " + message.m_sName + "    ID : " + msgID;


                // The new layout gets the bare MAKRO name, while the removal above compared
                // against the full .lay path.
                InstAutoAssembly.Layout layout1 = layouts.Add(layoutname);

                // Size and position start at zero. The real Height and Width are computed at the
                // end, once maxpos and the last row's y are known.
                layout1.Height = 0;
                layout1.Width = 0;
                layout1.Left = 0;
                layout1.Top = 0;
                // A 5-pixel grid; all offsets used below are multiples of 5.
                layout1.GridHeight = 5;
                layout1.GridWidth = 5;
                layout1.AmbientBackColor = Layoutcolor;

                // These strings are shared by every element in the method and are overwritten
                // before each use. valuepath, switchpath and the other path variables are also
                // cleared at the start of each signal row.
                string valuepath = "";
                string switchpath = "";
                string FQVariableName = "";
                string container_text = "";
                short container_width = 0;

                /********************************************************/
                /* general enables check left oben                      */
                /********************************************************/

                // first line
                short jsoncontainery = (short)(top + 35);
                // jsoncontainerx and jsoncontainery are the placement cursor. Each element is
                // drawn at the cursor, and the cursor then moves right by the element's width or
                // down by a row step.
                short jsoncontainerx = x;

                //Enable A
                if (mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["En"] != null)
                {
                    // Global enable switch from the main block. The entry is read through the "En"
                    // key, and its display name needs the entry to be a DSRTIGlobalEnableSettings;
                    // otherwise the `as` cast yields null and the next line throws.
                    FQVariableName = mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["En"].m_sFQVariableName;
                    container_text = (mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["En"] as DSRTIGlobalEnableSettings).m_sDisplayName;

                    // Width grows with the caption at 8 pixels per character plus 20 for the check
                    // box. For example, "Enable" (6 characters) gives 6 * 8 + 20 = 68.
                    container_width = (short)(container_text.Length * 8 + 20);

                    // Instrument names are LayoutNr plus a fixed suffix (_Enable_A to _Enable_I),
                    // so each switch in this row gets its own name within the layout.
                    add_checkbutton(Inst, layout1, path, FQVariableName, layoutname,
                              jsoncontainerx, jsoncontainery, container_width, y,
                              Instrumentcolor, LayoutNr + "_Enable_A",
                              container_text, 8, false);

                    // Moves the cursor to the right edge of the switch just drawn, so the next
                    // present switch is placed directly after it. An absent switch leaves no gap.
                    jsoncontainerx += container_width;

                }


                //general en tx
                if (mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["EnTx"] != null)
                {
                    // Global transmit enable, placed after the global enable if that was drawn,
                    // otherwise at the left margin.
                    FQVariableName = mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["EnTx"].m_sFQVariableName;
                    container_text = (mainblock.m_Settings.m_GlobalSettings.m_GenericContainer["EnTx"] as DSRTIGlobalEnableSettings).m_sDisplayName;

                    container_width = (short)(container_text.Length * 8 + 20);

                    add_checkbutton(Inst, layout1, path, FQVariableName, layoutname,
                              jsoncontainerx, jsoncontainery, container_width, y,
                              Instrumentcolor, LayoutNr + "_Enable_B",
                              container_text, 8, false);

                    jsoncontainerx += container_width;

                }

                // ECU-specific settings are looked up by the message's ECU name. When that ECU has
                // no entry, its enable switch is skipped.
                string ecutobeused = message.m_sECU;

                if (mainblock.m_Settings.m_ECUSettings[ecutobeused] != null)
                {

                    if (mainblock.m_Settings.m_ECUSettings[ecutobeused].m_GenericContainer["En"] != null)
                    {
                        FQVariableName = mainblock.m_Settings.m_ECUSettings[ecutobeused].m_GenericContainer["En"].m_sFQVariableName;
                        container_text = (mainblock.m_Settings.m_ECUSettings[ecutobeused].m_GenericContainer["En"] as DSRTIGlobalEnableSettings).m_sDisplayName;

                        // This caption gets 30 extra pixels instead of 20. A 10-character display
                        // name gives 10 * 8 + 30 = 110.
                        container_width = (short)(container_text.Length * 8 + 30);

                        add_checkbutton(Inst, layout1, path, FQVariableName, layoutname,
                              jsoncontainerx, jsoncontainery, container_width, y,
                              Instrumentcolor, LayoutNr + "_Enable_C",
                              container_text, 8, false);

                        jsoncontainerx += container_width;

                    }
                }

                /********************************************************/
                /* variable check left oben                             */
                /********************************************************/


                //my Out En
                if (message.m_TXSettings.m_GenericContainer["En"] != null)
                {
                    // Per-message enable switches start here. They continue the same first row,
                    // after whichever global switches were drawn.
                    FQVariableName = message.m_TXSettings.m_GenericContainer["En"].m_sFQVariableName;
                    container_text = (message.m_TXSettings.m_GenericContainer["En"] as DSRTIGlobalEnableSettings).m_sDisplayName;

                    container_width = (short)(container_text.Length * 8 + 20);

                    add_checkbutton(Inst, layout1, path, FQVariableName, layoutname,
                              jsoncontainerx, jsoncontainery, container_width, y,
                              Instrumentcolor, LayoutNr + "_Enable_D",
                              container_text, 8, false);

                    jsoncontainerx += container_width;
                }



                // cyclic 
                if (message.m_TXSettings.m_GenericContainer["Cyclic"] != null)
                {
                    FQVariableName = message.m_TXSettings.m_GenericContainer["Cyclic"].m_sFQVariableName;
                    // The caption is fixed rather than taken from the settings, so this switch is
                    // always 6 * 8 + 20 = 68 wide.
                    container_text = "Cyclic";

                    container_width = (short)(container_text.Length * 8 + 20);

                    add_checkbutton(Inst, layout1, path, FQVariableName, layoutname,
                              jsoncontainerx, jsoncontainery, container_width, y,
                              Instrumentcolor, LayoutNr + "_Enable_E",
                              container_text, 8, false);

                    jsoncontainerx += container_width;
                }

                //cc patch
                if (message.m_TXSettings.m_GenericContainer["CCp"] != null)
                {
                    // Same pattern for the CCp entry: the caption comes from the display name and
                    // the switch continues the row.
                    FQVariableName = message.m_TXSettings.m_GenericContainer["CCp"].m_sFQVariableName;
                    container_text = (message.m_TXSettings.m_GenericContainer["CCp"] as DSRTIGlobalEnableSettings).m_sDisplayName;

                    container_width = (short)(container_text.Length * 8 + 20);

                    add_checkbutton(Inst, layout1, path, FQVariableName, layoutname,
                              jsoncontainerx, jsoncontainery, container_width, y,
                              Instrumentcolor, LayoutNr + "_Enable_F",
                              container_text, 8, false);

                    jsoncontainerx += container_width;
                }

                //cc active
                if (message.m_TXSettings.m_GenericContainer["CCa"] != null)
                {
                    // Same pattern for the CCa entry.
                    FQVariableName = message.m_TXSettings.m_GenericContainer["CCa"].m_sFQVariableName;
                    container_text = (message.m_TXSettings.m_GenericContainer["CCa"] as DSRTIGlobalEnableSettings).m_sDisplayName;

                    container_width = (short)(container_text.Length * 8 + 20);

                    add_checkbutton(Inst, layout1, path, FQVariableName, layoutname,
                              jsoncontainerx, jsoncontainery, container_width, y,
                              Instrumentcolor, LayoutNr + "_Enable_G",
                              container_text, 8, false);

                    jsoncontainerx += container_width;
                }

                //VARCONST
                if (message.m_TXSettings.m_GenericContainer["CS"] != null)
                {
                    // Last entry of the first row, the CS entry, after which the row's right edge
                    // becomes the first value of maxpos.
                    FQVariableName = message.m_TXSettings.m_GenericContainer["CS"].m_sFQVariableName;
                    container_text = (message.m_TXSettings.m_GenericContainer["CS"] as DSRTIGlobalEnableSettings).m_sDisplayName;

                    container_width = (short)(container_text.Length * 8 + 20);

                    add_checkbutton(Inst, layout1, path, FQVariableName, layoutname,
                              jsoncontainerx, jsoncontainery, container_width, y,
                              Instrumentcolor, LayoutNr + "_Enable_H",
                              container_text, 8, false);

                    jsoncontainerx += container_width;
                }


                //max to a new line
                short maxpos = jsoncontainerx;
                //new line -> second line
                jsoncontainerx = x;
                // Starts the second settings row. With top = 10, the first row is at 45 and this
                // one at 80.
                jsoncontainery += 35;

                /********************************************************/
                /* variable check left oben - 2. Zeile                  */
                /********************************************************/

                //Transport Protocol

                String transportprotocol = "";

                // The CRC controls appear only when the message has a CRC switch. Without CRCSw,
                // neither the algorithm list nor the dynamic CRC fields below are built.
                if (message.m_TXSettings.m_GenericContainer["CRCSw"] != null)
                {
                    FQVariableName = message.m_TXSettings.m_GenericContainer["CRCSw"].m_sFQVariableName;
                    container_text = (message.m_TXSettings.m_GenericContainer["CRCSw"] as DSRTIGlobalEnableSettings).m_sDisplayName;

                    container_width = (short)(container_text.Length * 8 + 20);

                    add_checkbutton(Inst, layout1, path, FQVariableName, layoutname,
                              jsoncontainerx, jsoncontainery, container_width, y,
                              Instrumentcolor, LayoutNr + "_Enable_I",
                              container_text, 8, false);

                    jsoncontainerx += container_width;

                    //textbox
                    if (message.m_TXSettings.m_GenericContainer["CRCAlg"] != null)
                    {
                        // Shows the configured algorithm's display name as static text next to the
                        // switch. Its width follows the same 8-pixels-per-character rule.
                        transportprotocol = (message.m_TXSettings.m_GenericContainer["CRCAlg"] as DSRTIGlobalEnableSettings).m_sDisplayName;

                        container_width = (short)(transportprotocol.Length * 8 + 20);

                        add_statictext(Inst, layout1,
                                              jsoncontainerx, jsoncontainery, container_width, y,
                                              Instrumentcolor, "Timeline", transportprotocol,
                                              10);

                        jsoncontainerx += container_width;

                    }

                    //CRC Algorithm 

                    System.Collections.ArrayList items = new System.Collections.ArrayList();
                    // items holds the captions and itemsvalue the numeric values of one selection
                    // list. The same pair is used for both the CRC algorithm box and the dynamic
                    // algorithm box below.
                    System.Collections.ArrayList itemsvalue = new System.Collections.ArrayList();

                    String defaultalginame;
                    int sw = 0;

                    // Walks the first m_iCRCCount entries of the main block's CRC list, so CRCList
                    // must hold at least that many entries.
                    for (int i = 0; i < mainblock.m_GeneralInfo.m_CRCContainer.m_iCRCCount; i++)
                    {

                        if (message.m_TXSettings.m_GenericContainer["CRCAlg"] != null &&
                            (message.m_TXSettings.m_GenericContainer["CRCAlg"] as DSRTIGlobalEnableSettings).m_sDisplayName == mainblock.m_GeneralInfo.m_CRCContainer.CRCList[i].m_sName)
                        {
                            // The entry whose name equals the configured algorithm's display name
                            // gets a " (default)" suffix. For CRC names A, B and C with B
                            // configured, the captions are "A", "B (default)" and "C".
                            defaultalginame = mainblock.m_GeneralInfo.m_CRCContainer.CRCList[i].m_sName + " (default)";
                            sw = 1;
                        }
                        else
                        {
                            defaultalginame = mainblock.m_GeneralInfo.m_CRCContainer.CRCList[i].m_sName;
                        }

                        items.Add(defaultalginame);

                        // Values are 1-based positions in the CRC list, so the captions A, B and C
                        // map to 1.0, 2.0 and 3.0.
                        itemsvalue.Add((double)(i + 1));
                    }

                    if (message.m_TXSettings.m_GenericContainer["CRCAlg"] != null)
                    {
                        // The selection box is bound to the CRCAlg variable, and its selected
                        // value is the 1-based list position.
                        switchpath = message.m_TXSettings.m_GenericContainer["CRCAlg"].m_sFQVariableName;

                        add_selectionbox(Inst, layout1, path, switchpath, layoutname,
                                           jsoncontainerx, jsoncontainery, source_width, y,
                                           Instrumentcolor, "CRCalgorithm", items, itemsvalue);

                        jsoncontainerx += source_width;
                        // After the selection box, the cursor moves down one row, so the dynamic
                        // CRC fields below start a new line at the left margin.
                        jsoncontainery += 35;
                    }

                    // Dynamic CRC controls: a label, a countdown input and a second algorithm box,
                    // all on one line.
                    if (message.m_TXSettings.m_GenericContainer["CRCDyCnt"] != null)
                    {
                        FQVariableName = message.m_TXSettings.m_GenericContainer["CRCDyCnt"].m_sFQVariableName;
                        container_text = (message.m_TXSettings.m_GenericContainer["CRCDyCnt"] as DSRTIGlobalEnableSettings).m_sDisplayName;

                        container_width = (short)(container_text.Length * 8 + 20);

                        add_statictext(Inst, layout1,
                                            (short)(x), jsoncontainery, container_width, y,
                                            Instrumentcolor, "Timeline", container_text,
                                            10);

                        // The x position is set absolutely, right after the label that starts at x
                        // = 10. For "Countdown" (9 characters) the label is 92 wide, so this gives
                        // 102 as the next x.
                        jsoncontainerx = (short)(container_width + 10);

                        // Countdown input with range 0 to 10 and step 1, 80 pixels wide.
                        add_numericinput(Inst, layout1, path, FQVariableName, layoutname,
                                      jsoncontainerx, jsoncontainery, 80, y,
                                      Instrumentcolor, "_dyn_countdown", "", true, 0, 10.0, 1.0, 1);

                        // The block expects a CRCDyAlg entry whenever CRCDyCnt exists. Without it,
                        // this indexer yields null and the member access throws into the catch.
                        FQVariableName = message.m_TXSettings.m_GenericContainer["CRCDyAlg"].m_sFQVariableName;

                        jsoncontainerx += 85;
                        // The countdown field is 80 wide, and the 85-pixel step leaves 5 pixels
                        // before this box. The box offers the same captions and values as the
                        // static CRC algorithm box above, including the " (default)" mark.
                        add_selectionbox(Inst, layout1, path, FQVariableName, layoutname,
                                            jsoncontainerx, jsoncontainery, source_width, y,
                                            Instrumentcolor, "_dyn_algorithm", items, itemsvalue);
                        // Moves down one more row after the dynamic CRC line, so the timing row
                        // below does not overlap it.
                        jsoncontainery = (short)(jsoncontainery + 35);


                    }
                }
                // zweitespalte 
                if (maxpos < jsoncontainerx)
                {
                    // maxpos keeps the widest right edge seen so far. Later it sizes the headline
                    // LED and the layout width.
                    maxpos = jsoncontainerx;
                }

                // The timing row starts at the left margin of the current y. That y is a fresh
                // line only if the CRC block moved the cursor down; otherwise it is the second
                // settings row.
                jsoncontainerx = x;
                /********************************************************/
                /* varibalen oben rechts                                */
                /********************************************************/

                //dynamische anzeige hinzufügen
                //CycleTime
                if (message.m_TXSettings.m_GenericContainer["CycleTime"] != null)
                {
                    // Cycle time row: label at x, then an 80-wide field. With x = 10 the label
                    // spans 10 to 100 and the field 100 to 180.
                    FQVariableName = message.m_TXSettings.m_GenericContainer["CycleTime"].m_sFQVariableName;

                    add_statictext(Inst, layout1,
                                       jsoncontainerx, jsoncontainery,
                                       counter_width,
                                       y,
                                       Instrumentcolor,
                                       "Timeline", "Cycle time: ",
                                       10);
                    jsoncontainerx += counter_width;


                    // The instrument type decides editability. "INPUT" in any case gives an
                    // editable field; any other value, or no value, gives a read-only display.
                    if (((message.m_TXSettings.m_GenericContainer["CycleTime"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                        ((message.m_TXSettings.m_GenericContainer["CycleTime"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "INPUT")
                    {
                        // Editable cycle time with range 0 to 10 and step 0.01; the display
                        // variant below uses step 0.001.
                        add_numericinput(Inst, layout1, path, FQVariableName, layoutname,
                        jsoncontainerx, jsoncontainery, 80, y,
                            Instrumentcolor, LayoutNr + "_Cycletime", "sec", true, 0.0, 10.0, 0.01, 2);
                    }
                    else
                    {
                        // Read-only display bound to the same variable, with the same name and
                        // unit, so only one of the two instruments exists for the cycle time.
                        add_display(Inst, layout1, path,
                                FQVariableName, layoutname,
                                jsoncontainerx, jsoncontainery, (System.Int16)80, y,
                                Instrumentcolor, LayoutNr + "_Cycletime", "sec", 0.0, 10, 0.001, 2);

                    }

                    // Both branches draw an 80-wide field, so the cursor advances the same amount
                    // either way.
                    jsoncontainerx += 80;
                }
                //Delay time
                if (message.m_TXSettings.m_GenericContainer["Delay"] != null)
                {
                    // Delay time follows on the same row. After a cycle time pair it starts at
                    // 180, with its field at 270.
                    FQVariableName = message.m_TXSettings.m_GenericContainer["Delay"].m_sFQVariableName;

                    add_statictext(Inst, layout1,
                                       jsoncontainerx, jsoncontainery,
                                       counter_width,
                                       y,
                                       Instrumentcolor,
                                       "Timeline", "Delay time: ",
                                       10);
                    jsoncontainerx += counter_width;

                    if (((message.m_TXSettings.m_GenericContainer["Delay"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                        ((message.m_TXSettings.m_GenericContainer["Delay"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "INPUT")
                    {
                        add_numericinput(Inst, layout1, path, FQVariableName, layoutname,
                        jsoncontainerx, jsoncontainery, 80, y,
                            Instrumentcolor, LayoutNr + "_Delaytime", "sec", true, 0.0, 10.0, 0.01, 2);
                    }
                    else
                    {
                        add_display(Inst, layout1, path,
                                FQVariableName, layoutname,
                                jsoncontainerx, jsoncontainery, (System.Int16)80, y,
                                Instrumentcolor, LayoutNr + "_Delaytime", "sec", 0.0, 10, 0.001, 2);

                    }
                    jsoncontainerx += 80;
                }

                //Kickout for SA Matching
                if (message.m_TXSettings.m_GenericContainer["Kout"] != null)
                {
                    // Push button bound to the Kout variable. Its width comes from the display
                    // name, like the check buttons.
                    FQVariableName = message.m_TXSettings.m_GenericContainer["Kout"].m_sFQVariableName;
                    container_text = (message.m_TXSettings.m_GenericContainer["Kout"] as DSRTIGlobalEnableSettings).m_sDisplayName;

                    container_width = (short)(container_text.Length * 8 + 20);

                    add_pushbutton(Inst, layout1, path, FQVariableName, layoutname,
                              jsoncontainerx, jsoncontainery, container_width, y,
                              Instrumentcolor, LayoutNr + "_Kickout",
                              container_text);

                    jsoncontainerx += container_width;
                }
                //Timeout time
                if (message.m_TXSettings.m_GenericContainer["Tout"] != null)
                {
                    // Timeout label plus an integer input.
                    FQVariableName = message.m_TXSettings.m_GenericContainer["Tout"].m_sFQVariableName;

                    add_statictext(Inst, layout1,
                                      jsoncontainerx, jsoncontainery,
                                      counter_width,
                                      y,
                                      Instrumentcolor,
                                      "Timeline", "Timeout : ",
                                      10);
                    jsoncontainerx += counter_width;
                    // Integer input with range 0 to 100000, named LayoutNr + "_Timeout".
                    add_intnumericinput(Inst, layout1, path, FQVariableName, layoutname,
                                    jsoncontainerx, jsoncontainery, 80, y,
                                    Instrumentcolor, LayoutNr + "_Timeout", "sec", true, 0, 100000, 0.01, 1);

                    jsoncontainerx += 80;
                }


                // max for next line
                if (maxpos < jsoncontainerx)
                {
                    // Records the right edge of the timing row before the cursor returns to the
                    // left margin.
                    maxpos = jsoncontainerx;
                }

                jsoncontainerx = x;

                //Base Time
                if (message.m_TXSettings.m_GenericContainer["BTime"] != null)
                {
                    // The base/update time block always opens a new row of its own.
                    jsoncontainery += 35;

                    FQVariableName = message.m_TXSettings.m_GenericContainer["BTime"].m_sFQVariableName;

                    add_statictext(Inst, layout1,
                                       jsoncontainerx, jsoncontainery,
                                       counter_width,
                                       y,
                                       Instrumentcolor,
                                       "BaseUpdateTimeB", "Base time: ",
                                       10);
                    jsoncontainerx += counter_width;


                    // The base time's instrument type decides input versus display for all three
                    // fields of this row: base time, update time and update count.
                    if (((message.m_TXSettings.m_GenericContainer["BTime"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                        ((message.m_TXSettings.m_GenericContainer["BTime"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "INPUT")
                    {
                        add_numericinput(Inst, layout1, path,
                                FQVariableName, layoutname,
                                jsoncontainerx, jsoncontainery, 80, y,
                                Instrumentcolor, "BaseUpdateTimeBIn", "sec", true, 0, 10,
                                0.01, 2);
                    }
                    else
                    {
                        add_display(Inst, layout1, path,
                                FQVariableName, layoutname,
                                 jsoncontainerx, jsoncontainery, (System.Int16)80, y,
                                Instrumentcolor, "BaseUpdateTimeBIn", "sec", 0, 10,
                                0.001, 2);
                    }
                    jsoncontainerx += 80;

                    //update time
                    FQVariableName = message.m_TXSettings.m_GenericContainer["UTime"].m_sFQVariableName;

                    // The block expects UTime and UTimeNum entries whenever BTime exists; their FQ
                    // names are read without a null check. The row positions are: base label at
                    // 10, field at 100, update label at 180, field at 270, count label at 350 and
                    // field at 440, ending at 520.
                    add_statictext(Inst, layout1,
                                       jsoncontainerx, jsoncontainery,
                                       counter_width,
                                       y,
                                       Instrumentcolor,
                                       "BaseUpdateTimeU", "Update time: ",
                                       10);
                    jsoncontainerx += counter_width;

                    // The check again reads the BTime entry, not UTime, so the update time field
                    // matches the base time field's kind.
                    if (((message.m_TXSettings.m_GenericContainer["BTime"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                        ((message.m_TXSettings.m_GenericContainer["BTime"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "INPUT")
                    {
                        add_numericinput(Inst, layout1, path,
                            FQVariableName, layoutname,
                            jsoncontainerx, jsoncontainery, 80, y,
                            Instrumentcolor, "BaseUpdateTimeUIn", "sec", true, 0, 10,
                            0.01, 2);
                    }
                    else
                    {
                        add_display(Inst, layout1, path,
                                FQVariableName, layoutname,
                                jsoncontainerx, jsoncontainery, (System.Int16)80, y,
                                Instrumentcolor, "BaseUpdateTimeUIn", "sec", 0, 10,
                                0.001, 2);
                    }
                    jsoncontainerx += 80;


                    //update num
                    FQVariableName = message.m_TXSettings.m_GenericContainer["UTimeNum"].m_sFQVariableName;

                    // Update count label, continuing the same row.
                    add_statictext(Inst, layout1,
                                       jsoncontainerx, jsoncontainery,
                                       counter_width,
                                       y,
                                       Instrumentcolor,
                                       "BaseUpdateTimeN", "Update num: ",
                                       10);
                    jsoncontainerx += counter_width;

                    if (((message.m_TXSettings.m_GenericContainer["BTime"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                        ((message.m_TXSettings.m_GenericContainer["BTime"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "INPUT")
                    {
                        // As an input, the update count ranges 0 to 255 with step 1. The display
                        // variant keeps the 0 to 10 range used by the time displays.
                        add_numericinput(Inst, layout1, path,
                                      FQVariableName, layoutname,
                                      jsoncontainerx, jsoncontainery, 80, y,
                                      Instrumentcolor, "BaseUpdateTimeNIn", "", true, 0, 255,
                                      1, 2);
                    }
                    else
                    {
                        add_display(Inst, layout1, path,
                                FQVariableName, layoutname,
                                jsoncontainerx, jsoncontainery, (System.Int16)80, y,
                                Instrumentcolor, "BaseUpdateTimeNIn", "", 0, 10,
                                0.001, 2);
                    }
                    jsoncontainerx += 80;
                }

                /********************************************************/
                /* varibalen oben rechts - 2. Zeile                     */
                /********************************************************/
                jsoncontainerx = x;
                // The identifier and priority area starts on a new row.
                jsoncontainery = (short)(jsoncontainery + 35);

                // temp marks that a non-J1939 identifier row was drawn; the cursor then moves down
                // by y + 10 after it. The J1939 branches advance jsoncontainery themselves and
                // leave temp at 0.
                int temp = 0;

                /* Prio/SA J1939 */
                if (mainblock.m_GeneralInfo.m_sIsJ1939 == "ON")
                {
                    // The J1939 flag must be exactly "ON"; the comparison is case-sensitive. Any
                    // other value takes the plain identifier branch further down.
                    if (message.m_TXSettings.m_GenericContainer["AdjustPrio"] != null)
                    {
                        // "BOTH" gives a check button from AdjustPrioSw plus an editable priority
                        // field on the following line. "INPORT" gives a read-only field, and "TRC"
                        // an editable field without the check button.
                        if (((message.m_TXSettings.m_GenericContainer["AdjustPrio"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                            ((message.m_TXSettings.m_GenericContainer["AdjustPrio"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "BOTH")
                        {
                            // The BOTH case expects an AdjustPrioSw entry next to AdjustPrio.
                            FQVariableName = message.m_TXSettings.m_GenericContainer["AdjustPrioSw"].m_sFQVariableName;
                            container_text = "Message Prio:";

                            container_width = (short)(container_text.Length * 8 + 20);

                            add_checkbutton(Inst, layout1, path, FQVariableName, layoutname,
                                                 jsoncontainerx, jsoncontainery, container_width, y,
                                                 Instrumentcolor, LayoutNr + "_Check_H_Prio",
                                                 container_text, 8, false);

                            // this line
                            jsoncontainery += y;

                            // Label and field share one row. The field starts at x + pfr_width,
                            // that is 10 + 110 = 120.
                            add_statictext(Inst, layout1,
                                               jsoncontainerx, jsoncontainery,
                                               pfr_width,
                                               y,
                                               Instrumentcolor,
                                               LayoutNr + "_PRIO_H", "Message Prio: ",
                                               10);

                            FQVariableName = message.m_TXSettings.m_GenericContainer["AdjustPrio"].m_sFQVariableName;

                            // Identifier input with range 0 to 2048 and step 1, bound to the
                            // priority variable.
                            add_idinput(Inst, layout1, path, FQVariableName, layoutname,
                                           (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                           Instrumentcolor, LayoutNr + "_PRIO", "", false,
                                           (double)0, 2048, 1, 1);

                            // Each priority variant ends with a one-row step (25), so the header
                            // fields below start on the next line.
                            jsoncontainery += y;
                        }
                        else if (((message.m_TXSettings.m_GenericContainer["AdjustPrio"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                                 ((message.m_TXSettings.m_GenericContainer["AdjustPrio"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "INPORT")
                        {
                            //this line
                            add_statictext(Inst, layout1,
                                               jsoncontainerx, jsoncontainery,
                                               pfr_width,
                                               y,
                                               Instrumentcolor,
                                               LayoutNr + "_PRIO_H", "Message Prio: ",
                                               10);

                            FQVariableName = message.m_TXSettings.m_GenericContainer["AdjustPrio"].m_sFQVariableName;

                            // Read-only priority display; otherwise identical in position and
                            // range to the input variants.
                            add_iddisplay(Inst, layout1, path, FQVariableName, layoutname,
                                           (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                           Instrumentcolor, LayoutNr + "_PRIO", "",
                                            0.0, 2048, 1, 1);

                            jsoncontainery += y;
                        }

                        else if (((message.m_TXSettings.m_GenericContainer["AdjustPrio"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                                 ((message.m_TXSettings.m_GenericContainer["AdjustPrio"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "TRC")
                        {
                            //this line
                            add_statictext(Inst, layout1,
                                               jsoncontainerx, jsoncontainery,
                                               pfr_width,
                                               y,
                                               Instrumentcolor,
                                               LayoutNr + "_PRIO_H", "Message Prio: ",
                                               10);

                            FQVariableName = message.m_TXSettings.m_GenericContainer["AdjustPrio"].m_sFQVariableName;

                            // TRC variant of the priority field: editable, with no switch above
                            // it.
                            add_idinput(Inst, layout1, path, FQVariableName, layoutname,
                                           (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                           Instrumentcolor, LayoutNr + "_PRIO", "", false,
                                           0.0, 2048, 1, 1);

                            jsoncontainery += y;

                        }
                    }

                    // The message header fields (DPPF, PS, SA) are drawn in one of three ways,
                    // chosen by the ID entry's instrument type.
                    if (message.m_TXSettings.m_GenericContainer["ID"] != null)
                    {


                        //J1939 
                        if (((message.m_TXSettings.m_GenericContainer["ID"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                            ((message.m_TXSettings.m_GenericContainer["ID"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "BOTH")
                        {

                            // The optional header check button needs both an IDSwitch entry and
                            // its own instrument type "BOTH". When drawn, it takes one row of its
                            // own.
                            if (message.m_TXSettings.m_GenericContainer["IDSwitch"] != null &&
                                ((message.m_TXSettings.m_GenericContainer["IDSwitch"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                                ((message.m_TXSettings.m_GenericContainer["IDSwitch"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "BOTH")
                            {
                                //sa
                                FQVariableName = message.m_TXSettings.m_GenericContainer["IDSwitch"].m_sFQVariableName;
                                container_text = "Message Header:";

                                container_width = (short)(container_text.Length * 8 + 20);

                                add_checkbutton(Inst, layout1, path, FQVariableName, layoutname,
                                                     jsoncontainerx, jsoncontainery, container_width, y,
                                                     Instrumentcolor, LayoutNr + "_Check_H",
                                                     container_text, 8, false);

                                // The fields below go one row lower, under the check button.
                                jsoncontainery += y;
                            }


                            //this line

                            //Priority for J1939 disp
                            add_statictext(Inst, layout1,
                                               jsoncontainerx, jsoncontainery,
                                               pfr_width,
                                               y,
                                               Instrumentcolor,
                                               LayoutNr + "_DPPF_H", "Message DPPF: ",
                                               10);

                            // The DPPF label above is drawn whether or not this entry exists, but
                            // the cursor moves down only when the field is drawn. Without DPPF,
                            // the PS label lands on the same line as the DPPF label.
                            if (message.m_TXSettings.m_GenericContainer["DPPF"] != null)
                            {
                                FQVariableName = message.m_TXSettings.m_GenericContainer["DPPF"].m_sFQVariableName;

                                add_iddisplay(Inst, layout1, path, FQVariableName, layoutname,
                                               (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                               Instrumentcolor, LayoutNr + "_DPPF", "",
                                               0.0, 2048, 1, 1);
                                jsoncontainery += y;
                            }


                            // The PS label is drawn unconditionally at the current y.
                            add_statictext(Inst, layout1,
                                            jsoncontainerx, jsoncontainery,
                                            pfr_width,
                                            y,
                                            Instrumentcolor,
                                            LayoutNr + "_PS_H", "Message PS: ",
                                            10);

                            //PS  J1939
                            if (message.m_TXSettings.m_GenericContainer["PS"] != null)
                            {
                                FQVariableName = message.m_TXSettings.m_GenericContainer["PS"].m_sFQVariableName;

                                // With no PDU setting, the PS label stays but no field is drawn
                                // and the cursor does not move.
                                if (message.m_J1939Settings.m_sPDU != null)
                                {
                                    // PDU "2" makes PS read-only; any other PDU value makes it
                                    // editable.
                                    if (message.m_J1939Settings.m_sPDU == "2")
                                    {
                                        add_iddisplay(Inst, layout1, path, FQVariableName, layoutname,
                                                       (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                                       Instrumentcolor, LayoutNr + "_PS", "",
                                                       0.0, 2048, 1, 1);
                                    }
                                    else
                                    {
                                        add_idinput(Inst, layout1, path, FQVariableName, layoutname,
                                                   (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                                   Instrumentcolor, LayoutNr + "_PS", "", false,
                                                   0.0, 2048, 1, 1);
                                    }

                                    jsoncontainery += y;
                                }
                            }


                            //SA  J1939
                            add_statictext(Inst, layout1,
                                            jsoncontainerx, jsoncontainery,
                                            psa_width,
                                            y,
                                            Instrumentcolor,
                                            LayoutNr + "_SA_H", "Message SA: ",
                                            10);

                            // SA label and input. The label width is psa_width (110), and the
                            // field sits at the same x + 110 offset as the others.
                            if (message.m_TXSettings.m_GenericContainer["SA"] != null)
                            {
                                FQVariableName = message.m_TXSettings.m_GenericContainer["SA"].m_sFQVariableName;

                                add_idinput(Inst, layout1, path, FQVariableName, layoutname,
                                               (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                               Instrumentcolor, LayoutNr + "_SA", "", false,
                                               0.0, 2048, 1, 1);

                                // After SA the cursor moves one row plus 10 pixels (35),
                                // separating the header block from what follows.
                                jsoncontainery = (short)(jsoncontainery + y + 10);
                            }


                        }
                        else if (((message.m_TXSettings.m_GenericContainer["ID"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                                 ((message.m_TXSettings.m_GenericContainer["ID"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "INPORT")
                        {
                            //this line
                            //Priority for J1939 disp
                            if (message.m_RXSettings.m_GenericContainer["DPPF"] != null)
                            {
                                // The INPORT variant reads DPPF, PS and SA from the receive
                                // settings, not the transmit settings, and shows them all
                                // read-only. Each present field first moves the cursor down one
                                // row and then draws its label and field.
                                jsoncontainery += y;

                                add_statictext(Inst, layout1,
                                                    jsoncontainerx, jsoncontainery,
                                                    pfr_width,
                                                    y,
                                                    Instrumentcolor,
                                                    LayoutNr + "_DPPF_H", "Message DPPF: ",
                                                    10);

                                FQVariableName = message.m_RXSettings.m_GenericContainer["DPPF"].m_sFQVariableName;


                                // DPPF display with range 0 to 2048, named LayoutNr + "_DPPF".
                                add_iddisplay(Inst, layout1, path, FQVariableName, layoutname,
                                               (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                               Instrumentcolor, LayoutNr + "_DPPF", "",
                                               0.0, 2048, 1, 1);

                            }
                            // this line

                            //PS  J1939
                            if (message.m_RXSettings.m_GenericContainer["PS"] != null)
                            {
                                // Same pattern for PS: down one row first, then label and display.
                                jsoncontainery += y;


                                add_statictext(Inst, layout1,
                                                jsoncontainerx, jsoncontainery,
                                                pfr_width,
                                                y,
                                                Instrumentcolor,
                                                LayoutNr + "_PS_H", "Message PS: ",
                                                10);


                                FQVariableName = message.m_RXSettings.m_GenericContainer["PS"].m_sFQVariableName;

                                add_iddisplay(Inst, layout1, path, FQVariableName, layoutname,
                                               (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                               Instrumentcolor, LayoutNr + "_PS", "",
                                               0.0, 2048, 1, 1);

                            }
                            //this line 

                            //SA  J1939
                            if (message.m_RXSettings.m_GenericContainer["SA"] != null)
                            {
                                // Same pattern for SA.
                                jsoncontainery += y;


                                add_statictext(Inst, layout1,
                                                jsoncontainerx, jsoncontainery,
                                                psa_width,
                                                y,
                                                Instrumentcolor,
                                                LayoutNr + "_SA_H", "Message SA: ",
                                                10);


                                FQVariableName = message.m_RXSettings.m_GenericContainer["SA"].m_sFQVariableName;

                                add_iddisplay(Inst, layout1, path, FQVariableName, layoutname,
                                               (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                               Instrumentcolor, LayoutNr + "_SA", "",
                                               0.0, 2048, 1, 1);
                            }



                            // Closing step of 35 pixels, taken even when none of the three receive
                            // entries exist.
                            jsoncontainery = (short)(jsoncontainery + y + 10);
                        }
                        else if (((message.m_TXSettings.m_GenericContainer["ID"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                                 ((message.m_TXSettings.m_GenericContainer["ID"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "TRC")
                        {

                            //Priority for J1939 disp
                            if (message.m_TXSettings.m_GenericContainer["DPPF"] != null)
                            {
                                // The TRC variant uses transmit settings, steps down before each
                                // present field, and makes PS and SA editable depending on the
                                // PDU, as in the BOTH variant.
                                jsoncontainery += y;

                                add_statictext(Inst, layout1,
                                                    jsoncontainerx, jsoncontainery,
                                                    pfr_width,
                                                    y,
                                                    Instrumentcolor,
                                                    LayoutNr + "_DPPF_H", "Message DPPF: ",
                                                    10);

                                FQVariableName = message.m_TXSettings.m_GenericContainer["DPPF"].m_sFQVariableName;


                                add_iddisplay(Inst, layout1, path, FQVariableName, layoutname,
                                               (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                               Instrumentcolor, LayoutNr + "_DPPF", "",
                                               0.0, 2048, 1, 1);

                            }
                            // this line

                            //PS  J1939
                            if (message.m_TXSettings.m_GenericContainer["PS"] != null)
                            {
                                jsoncontainery += y;


                                add_statictext(Inst, layout1,
                                                jsoncontainerx, jsoncontainery,
                                                pfr_width,
                                                y,
                                                Instrumentcolor,
                                                LayoutNr + "_PS_H", "Message PS: ",
                                                10);


                                FQVariableName = message.m_TXSettings.m_GenericContainer["PS"].m_sFQVariableName;

                                // When the PDU setting is missing, only the PS label is drawn; the
                                // row step was already taken above.
                                if (message.m_J1939Settings.m_sPDU != null)
                                {
                                    if (message.m_J1939Settings.m_sPDU == "2")
                                    {
                                        add_iddisplay(Inst, layout1, path, FQVariableName, layoutname,
                                                       (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                                       Instrumentcolor, LayoutNr + "_PS", "",
                                                       0.0, 2048, 1, 1);
                                    }
                                    else
                                    {
                                        add_idinput(Inst, layout1, path, FQVariableName, layoutname,
                                                   (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                                   Instrumentcolor, LayoutNr + "_PS", "", false,
                                                   0.0, 2048, 1, 1);

                                    }
                                }




                            }
                            //this line 

                            //SA  J1939
                            if (message.m_TXSettings.m_GenericContainer["SA"] != null)
                            {
                                // SA row for TRC: down one row, label, then an editable field.
                                jsoncontainery += y;


                                add_statictext(Inst, layout1,
                                                jsoncontainerx, jsoncontainery,
                                                psa_width,
                                                y,
                                                Instrumentcolor,
                                                LayoutNr + "_SA_H", "Message SA: ",
                                                10);


                                FQVariableName = message.m_TXSettings.m_GenericContainer["SA"].m_sFQVariableName;

                                add_idinput(Inst, layout1, path, FQVariableName, layoutname,
                                               (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                               Instrumentcolor, LayoutNr + "_SA", "", false,
                                               0.0, 2048, 1, 1);
                            }

                            // Closing 35-pixel step of the TRC variant, taken whether or not any
                            // field was drawn.
                            jsoncontainery = (short)(jsoncontainery + y + 10);
                        }
                    }

                }
                else
                {

                    // Plain identifier row for messages without the J1939 flag. Label and field
                    // share one line, and the cursor moves right by 220 so the length controls
                    // could follow.
                    if (message.m_TXSettings.m_GenericContainer["ID"] != null)
                    {

                        //nicht J1939
                        if (((message.m_TXSettings.m_GenericContainer["ID"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                                 ((message.m_TXSettings.m_GenericContainer["ID"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "INPORT")
                        {
                            //2. second line

                            if (message.m_RXSettings.m_GenericContainer["StdID"] != null)
                            {
                                // The INPORT case draws something only when the receive settings
                                // hold a StdID entry.
                                temp = 1;

                                FQVariableName = message.m_RXSettings.m_GenericContainer["StdID"].m_sFQVariableName;
                                //First Line
                                add_statictext(Inst, layout1,
                                                   jsoncontainerx, jsoncontainery,
                                                   pfr_width,
                                                   y,
                                                   Instrumentcolor,
                                                   "TimelineA", "Message ID: ",
                                                   10);

                                // Read-only identifier display bound to the receive StdID
                                // variable, with range 0 to 2048.
                                add_iddisplay(Inst, layout1, path, FQVariableName, layoutname,
                                           (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                           Instrumentcolor, LayoutNr + "_ID", "", 0, 2048
                                                 , 1, 1);

                                // Advances x past the label-plus-field pair: 10 + 220 = 230.
                                jsoncontainerx = (short)(jsoncontainerx + 2 * pfr_width);

                            }


                        }
                        else if (((message.m_TXSettings.m_GenericContainer["ID"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                                 ((message.m_TXSettings.m_GenericContainer["ID"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "TRC")
                        {
                            // The TRC case always draws a label and an editable identifier bound
                            // to the transmit ID variable.
                            temp = 1;
                            FQVariableName = message.m_TXSettings.m_GenericContainer["ID"].m_sFQVariableName;
                            //First Line
                            add_statictext(Inst, layout1,
                                               jsoncontainerx, jsoncontainery,
                                               pfr_width,
                                               y,
                                               Instrumentcolor,
                                               "TimelineA", "Message ID: ",
                                               10);

                            // Editable identifier at x + 110, named LayoutNr + "_ID".
                            add_idinput(Inst, layout1, path, FQVariableName, layoutname,
                                           (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                           Instrumentcolor, LayoutNr + "_ID", "", false,
                                           0, 2048, 1, 1);


                            jsoncontainerx = (short)(jsoncontainerx + 2 * pfr_width);
                        }
                        else if (((message.m_TXSettings.m_GenericContainer["ID"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                                 ((message.m_TXSettings.m_GenericContainer["ID"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "BOTH")
                        {
                            // In the BOTH case a check button replaces the label when IDSwitch is
                            // also "BOTH". "Message ID:" is 11 characters, so the button is 11 * 8
                            // + 20 = 108 wide and ends at 118, just left of the field at 120.
                            if (message.m_TXSettings.m_GenericContainer["IDSwitch"] != null &&
                               ((message.m_TXSettings.m_GenericContainer["IDSwitch"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                               ((message.m_TXSettings.m_GenericContainer["IDSwitch"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "BOTH")
                            {
                                FQVariableName = message.m_TXSettings.m_GenericContainer["IDSwitch"].m_sFQVariableName;
                                container_text = "Message ID:";

                                container_width = (short)(container_text.Length * 8 + 20);

                                add_checkbutton(Inst, layout1, path, FQVariableName, layoutname,
                                                    jsoncontainerx, jsoncontainery, container_width, y,
                                                    Instrumentcolor, LayoutNr + "_ID_H",
                                                    container_text, 8, false);

                                // temp is set by the check button and again after the field below;
                                // either way the identifier row counts as drawn.
                                temp = 1;
                            }

                            // The identifier input is drawn at x + 110 even without the check
                            // button, so in that case the label space stays empty.
                            FQVariableName = message.m_TXSettings.m_GenericContainer["ID"].m_sFQVariableName;
                            //First Line
                            add_idinput(Inst, layout1, path, FQVariableName, layoutname,
                                           (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                           Instrumentcolor, LayoutNr + "_ID", "", false,
                                           0, 2048, 1, 1);


                            // Same 220-pixel advance as the other identifier variants.
                            jsoncontainerx = (short)(jsoncontainerx + 2 * pfr_width);
                            temp = 1;
                        }
                    }
                }

                // Includes the identifier row's right edge in maxpos before the cursor returns to
                // the margin.
                if (maxpos < jsoncontainerx)
                {
                    maxpos = jsoncontainerx;
                }

                //zweite spalte


                jsoncontainerx = x;

                // Only a drawn non-J1939 identifier row moves the cursor down (by 35). The J1939
                // branches have already moved it.
                if (temp == 1)
                {
                    jsoncontainery = (short)(jsoncontainery + y + 10);
                }

                // temp is reused to mark whether a length row is drawn below.
                temp = 0;


                //nicht J1939
                if (message.m_TXSettings.m_GenericContainer["MsgLen"] != null)
                {

                    // "DISPLAY" shows the receive-side length read-only, and "INPUT" makes the
                    // transmit-side length editable. Any other type draws nothing for the length.
                    if (((message.m_TXSettings.m_GenericContainer["MsgLen"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                       ((message.m_TXSettings.m_GenericContainer["MsgLen"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "DISPLAY")
                    {
                        // The display variant also needs a Len entry in the receive settings;
                        // without it, nothing is drawn and temp stays 0.
                        if (message.m_RXSettings.m_GenericContainer["Len"] != null)
                        {
                            FQVariableName = message.m_RXSettings.m_GenericContainer["Len"].m_sFQVariableName;

                            //third Line
                            add_statictext(Inst, layout1,
                                                jsoncontainerx, jsoncontainery,
                                                 pfr_width,
                                                 y,
                                                 Instrumentcolor,
                                                 "TimelineB", "Length: ",
                                                 10);

                            // Length display with range 1 to 8, placed at x + 110.
                            add_display(Inst, layout1, path,
                                         FQVariableName, layoutname,
                                          (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                        Instrumentcolor, LayoutNr + "_MsgLen", "", 1, 8
                                        , 1, 1);

                            jsoncontainerx = (short)(jsoncontainerx + 2 * pfr_width);
                            temp = 1;
                        }
                    }
                    else if (((message.m_TXSettings.m_GenericContainer["MsgLen"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                       ((message.m_TXSettings.m_GenericContainer["MsgLen"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "INPUT")
                    {
                        // The editable length is bound to the transmit MsgLen variable.
                        FQVariableName = message.m_TXSettings.m_GenericContainer["MsgLen"].m_sFQVariableName;

                        //third Line
                        add_statictext(Inst, layout1,
                                            jsoncontainerx, jsoncontainery,
                                             pfr_width,
                                             y,
                                             Instrumentcolor,
                                             "Timeline", "Length: ",
                                             10);

                        // Editable length, range 1 to 8, step 1.
                        add_numericinput(Inst, layout1, path,
                                     FQVariableName, layoutname,
                                    (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                     Instrumentcolor, LayoutNr + "_MsgLen", "", false,
                                     1, 8, 1, 1);

                        jsoncontainerx = (short)(jsoncontainerx + 2 * pfr_width);
                        temp = 1;
                    }
                }

                // Dynamic length controls continue the length row from the current x. With a
                // length pair drawn, x is 230: the countdown label is at 240, its input at 340,
                // the dynamic length label at 460 and its input at 560.
                if (message.m_TXSettings.m_GenericContainer["MsgLenDynVal"] != null)
                {
                    // This block expects a MsgLenDynCd entry whenever MsgLenDynVal exists.
                    FQVariableName = message.m_TXSettings.m_GenericContainer["MsgLenDynCd"].m_sFQVariableName;

                    //Second Line
                    add_statictext(Inst, layout1,
                                        (System.Int16)(jsoncontainerx + 10), jsoncontainery,
                                         (System.Int16)(pfr_width - 10),
                                         y,
                                         Instrumentcolor,
                                         "TimelineBC", "Countdown: ",
                                         10);

                    // Countdown input with range 0 to 200000 and step 1.
                    add_numericinput(Inst, layout1, path,
                           FQVariableName, layoutname,
                                    (System.Int16)(jsoncontainerx + pfr_width), jsoncontainery, source_width, y,
                                     Instrumentcolor, LayoutNr + "_DyMsgLenCountdown", "", false,
                                     0, 200000, 1, 1);

                    temp = 1;

                    // The dynamic length value follows the countdown on the same line.
                    FQVariableName = message.m_TXSettings.m_GenericContainer["MsgLenDynVal"].m_sFQVariableName;

                    //Second Line
                    add_statictext(Inst, layout1,
                                        (System.Int16)(jsoncontainerx + 2 * pfr_width + 10), jsoncontainery,
                                         (System.Int16)(pfr_width - 10),
                                         y,
                                         Instrumentcolor,
                                         "TimelineBl", "Dyn. Length: ",
                                         10);

                    // Dynamic length input with range 1 to 8, matching the static length range.
                    add_numericinput(Inst, layout1, path,
                           FQVariableName, layoutname,
                                    (System.Int16)(jsoncontainerx + 3 * pfr_width), jsoncontainery, source_width, y,
                               Instrumentcolor, LayoutNr + "_DyMsgLenValue", "", false,
                               1, 8, 1, 1);



                    // The cursor advances by 220 from where this block started.
                    jsoncontainerx = (short)(jsoncontainerx + 2 * pfr_width);
                }
                // max for next line
                if (maxpos < jsoncontainerx)
                {
                    // Records the length row's right edge.
                    maxpos = jsoncontainerx;
                }

                /********************************************************/
                /* varibalen oben rechts - 3. Zeile                     */
                /********************************************************/

                if (temp == 1)
                {
                    // A drawn length row moves the cursor down by 35 before the raw data area.
                    jsoncontainery = (short)(jsoncontainery + y + 10);
                }

                // The raw data area starts at the left margin.
                jsoncontainerx = x;


                //editable RAW data
                if (message.m_TXSettings.m_EditRawDataSettings.m_sIsActive.ToUpper() == "ON" &&
                    (message.m_TXSettings.m_EditRawDataSettings.m_Switch as DSRTIGlobalEnableSettings).m_sIsActive == "ON")

                {
                    // Both conditions must hold. The edit settings' flag is compared
                    // case-insensitively, while the switch's own flag must be exactly "ON".
                    FQVariableName = (message.m_TXSettings.m_EditRawDataSettings.m_Switch as DSRTIGlobalEnableSettings).m_sFQVariableName;
                    container_text = (message.m_TXSettings.m_EditRawDataSettings.m_Switch as DSRTIGlobalEnableSettings).m_sDisplayName;
                    // Caption width uses the usual 8 pixels per character plus 20.
                    container_width = (short)(container_text.Length * 8 + 20);

                    add_checkbutton(Inst, layout1, path, FQVariableName, layoutname,
                                                jsoncontainerx, jsoncontainery, container_width, y,
                                                Instrumentcolor, LayoutNr + "_RAWSwitch",
                                                container_text, 8, false);

                    // Moves down by one row plus 5 pixels (30) after the raw data switch.
                    jsoncontainery = (short)(jsoncontainery + y + 5);

                }

                // One editable byte field per message byte. This needs the edit settings active
                // and the raw data settings flag "ON" in any case.
                if (message.m_TXSettings.m_EditRawDataSettings.m_sIsActive.ToUpper() == "ON" &&
                    message.m_TXSettings.m_EditRawDataSettings.m_RawDataSettings.m_sIsActive.ToUpper() == "ON")
                {
                    // m_iLen sets the byte count, so ByteMap must hold at least m_iLen entries. A
                    // zero length draws no fields but still takes the 45-pixel step below.
                    for (int i = 0; i < message.m_iLen; i++)
                    {
                        FQVariableName = message.m_TXSettings.m_EditRawDataSettings.m_RawDataSettings.ByteMap[i].m_sFQVariableName;

                        // Byte fields are 60 wide and 40 high, side by side. For 8 bytes starting
                        // at x = 10 they sit at 10, 70, …, 430 and end at 490.
                        add_byteinput(Inst, layout1, path,
                                      FQVariableName, layoutname,
                                      (System.Int16)(jsoncontainerx + i * 60),
                                       jsoncontainery,
                                      (System.Int16)60,
                                      (System.Int16)40,
                                      Instrumentcolor, LayoutNr + "_RAW" + i.ToString(),
                                       "Byte " + i.ToString(), 0, 255, 1);

                    }

                    // The 40-pixel byte fields plus 5 pixels of space give the 45-pixel step.
                    jsoncontainery = (short)(jsoncontainery + 45);
                }

                // Read-only byte display. m_RawDataDisplay must be a DSRTIGlobalEnableSettings
                // with an active flag of "ON" in any case.
                if (((message.m_TXSettings.m_RawDataDisplay) as DSRTIGlobalEnableSettings).m_sIsActive.ToUpper() == "ON")
                {
                    for (int i = 0; i < message.m_iLen; i++)
                    {
                        // The displays are bound to the receive side's raw data byte map, while
                        // the editable fields above used the transmit edit map.
                        FQVariableName = message.m_RXSettings.m_RawDataSettings.m_RawDataTRCSettings.ByteMap[i].m_sFQVariableName;


                        //fünfte Zeile Raw Data
                        add_bytedisplay(Inst, layout1, path,
                                      FQVariableName, layoutname,
                                      (System.Int16)(jsoncontainerx + i * 60),
                                       jsoncontainery,
                                      (System.Int16)60,
                                      (System.Int16)40,
                                      Instrumentcolor, LayoutNr + "_Raw" + i.ToString(),
                                       "Byte " + i.ToString(), 0, 255, 1);

                    }

                    // Only this display row widens maxpos to cover the bytes. For 8 bytes: 10 + 8
                    // * 60 = 490.
                    if (((System.Int16)(jsoncontainerx + message.m_iLen * 60)) > maxpos)
                    {
                        maxpos = (System.Int16)(jsoncontainerx + message.m_iLen * 60);
                    }

                    // Same 45-pixel step as the editable byte row.
                    jsoncontainery = (short)(jsoncontainery + 45);
                }



                // Message variation selector, with a label 180 wide and a 250-wide control at x +
                // 180.
                if (message.m_TXSettings.m_GenericContainer["VarsSw"] != null)
                {
                    if (((message.m_TXSettings.m_GenericContainer["VarsSw"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                      ((message.m_TXSettings.m_GenericContainer["VarsSw"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "INPUT")
                    {
                        System.Collections.ArrayList itemvalues = new System.Collections.ArrayList();
                        System.Collections.ArrayList items = new System.Collections.ArrayList();

                        String countString = message.m_Vars.m_sCount;
                        // m_sCount is a decimal string. "3" yields three entries with values 1.0,
                        // 2.0 and 3.0, and VariationIndexSettings must hold at least that many.
                        int count = Convert.ToInt32(countString);

                        for (int i = 0; i < count; i++)
                        {
                            itemvalues.Add((double)(i + 1));
                            // Each caption is the display name of the variation setting at that
                            // index.
                            items.Add((message.m_Vars.VariationIndexSettings[i] as DSRTIGlobalEnableSettings).m_sDisplayName);
                        }

                        valuepath = message.m_TXSettings.m_GenericContainer["VarsSw"].m_sFQVariableName;

                        add_statictext(Inst, layout1,
                                                jsoncontainerx, jsoncontainery,
                                                 id_width,
                                                 y,
                                                 Instrumentcolor,
                                                 "VariationsTxt", "Message variations: ",
                                                 10);


                        // For an "INPUT" type this uses add_message, bound to the VarsSw variable
                        // through valuepath.
                        add_message(Inst, layout1, path, valuepath, layoutname,
                                       (System.Int16)(jsoncontainerx + id_width), jsoncontainery, layoutelements[3], y,
                                       Instrumentcolor, "messagevariation", items, itemvalues);

                        jsoncontainery = (short)(jsoncontainery + y + 10);

                    }
                    else if (((message.m_TXSettings.m_GenericContainer["VarsSw"]) as DSRTIGlobalEnableSettings).m_instrumentType != null &&
                      ((message.m_TXSettings.m_GenericContainer["VarsSw"]) as DSRTIGlobalEnableSettings).m_instrumentType.ToUpper() == "DISPLAY")
                    {

                        System.Collections.ArrayList itemvalues = new System.Collections.ArrayList();
                        System.Collections.ArrayList items = new System.Collections.ArrayList();

                        String countString = message.m_Vars.m_sCount;
                        int count = Convert.ToInt32(countString);

                        for (int i = 0; i < count; i++)
                        {
                            itemvalues.Add((double)(i + 1));
                            items.Add((message.m_Vars.VariationIndexSettings[i] as DSRTIGlobalEnableSettings).m_sDisplayName);
                        }

                        switchpath = message.m_TXSettings.m_GenericContainer["VarsSw"].m_sFQVariableName;

                        add_statictext(Inst, layout1,
                                                jsoncontainerx, jsoncontainery,
                                                 id_width,
                                                 y,
                                                 Instrumentcolor,
                                                 "VariationsTxt", "Message variations: ",
                                                 10);


                        // For a "DISPLAY" type the same captions and values go into a selection
                        // box bound through switchpath.
                        add_selectionbox(Inst, layout1, path, switchpath, layoutname,
                                          (System.Int16)(jsoncontainerx + id_width), jsoncontainery, layoutelements[3], y,
                                          Instrumentcolor, "messagevarsource", items, itemvalues);

                        jsoncontainery = (short)(jsoncontainery + y + 10);
                    }

                }

                //6 TRZeile time 
                if (message.m_RXSettings.m_GenericContainer["Time"] != null)
                {

                    //Second Line
                    add_statictext(Inst, layout1,
                                        x, jsoncontainery,
                                         pfr_width,
                                         y,
                                         Instrumentcolor,
                                         "Timeline", "RX time: ",
                                         10);

                    //Second line

                    FQVariableName = message.m_RXSettings.m_GenericContainer["Time"].m_sFQVariableName;

                    // Receive time display, range 0 to 1000, placed at x + 110. It uses x
                    // directly, so it always starts at the left margin.
                    add_display(Inst, layout1, path,
                                  FQVariableName, layoutname,
                                   (System.Int16)(x + pfr_width), jsoncontainery, source_width, y,
                                 Instrumentcolor, LayoutNr + "_Time", "sec", 0.0, 1000, 0.001, 1);
                }

                // 7. TRZeile deltatime 
                if (message.m_RXSettings.m_GenericContainer["DeltaTime"] != null)
                {
                    //Second line
                    add_statictext(Inst, layout1,
                                        (System.Int16)(x + 2 * pfr_width + 10), jsoncontainery,
                                         pfr_width,
                                         y,
                                         Instrumentcolor,
                                         "Timeline", "RX delta time: ",
                                         10);

                    FQVariableName = message.m_RXSettings.m_GenericContainer["DeltaTime"].m_sFQVariableName;

                    // Receive delta time on the same line. Its label is at 10 + 220 + 10 = 240 and
                    // its display at 10 + 330 + 10 = 350.
                    add_display(Inst, layout1, path,
                                      FQVariableName, layoutname,
                                       (System.Int16)(x + 3 * pfr_width + 10), jsoncontainery, source_width, y,
                                 Instrumentcolor, LayoutNr + "_DTime", "sec", 0.0, 10, 0.001, 1);
                }


                // One 35-pixel step ends the settings area. It is taken even when neither receive
                // time was drawn.
                jsoncontainery = (short)(jsoncontainery + 35);
                DSRTISignal currentDBSignal = null;
                // Number of signal rows. GetLength(0) of a one-dimensional array equals its
                // Length.
                int anzahlsignale = messagesignals.GetLength(0);


                //checks
                int comp_switches = 0;
                int comp_variables = 0;
                int comp_gateway = 0;
                int comp_err = 0;
                int comp_dyn = 0;
                int comp_gateway_source = 0;
                String tracepath = "";
                //
                comp_switches = 0;
                comp_variables = 0;
                comp_gateway = 0;
                comp_err = 0;
                comp_dyn = 0;
                comp_gateway_source = 0;

                bool isFreeRawMsg = false;
                // Free raw messages use fixed byte ranges instead of database signal parameters.
                // The flag must be exactly "ON".
                if ("ON" == message.m_sIsFreeRawMsg)
                {
                    isFreeRawMsg = true;
                }

                // Pre-scan of all signals. It decides which table columns exist, so that the
                // headings and every row share the same layout even when a signal lacks some
                // features.
                foreach (DSRTISignal signal in messagesignals)
                {
                    // Outside free raw mode, each signal must have database information. The first
                    // one without it aborts the method with an error dialog after the settings
                    // rows have already been placed.
                    if (!isFreeRawMsg && signal.m_DBSignal == null)
                    {
                        m_ErrorModuleSupporter.CreateError((System.Int64)BusManagerWrapper.DSErrorConstants.IDS_LAYOUTINFOMISSING_ERROR,
                            null, null, ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG_ANSI,
                            ref lngError);

                        // The user's dialog choice goes into enUserMode and is not acted on; the
                        // method returns false right after.
                        m_ErrorModuleSupporter.DisplayLastError(lngError, true, ref enUserMode);
                        return false;
                    }

                    // Signals without a variable container add no columns.
                    if (signal.m_SignalVarContainer != null)
                    {

                        // The Source column exists if any signal has at least one of the Manip,
                        // Cnt, Tgl, Par, Err or DynVal variables.
                        if (signal.m_SignalVarContainer["Manip"] != null ||
                           signal.m_SignalVarContainer["Cnt"] != null ||
                           signal.m_SignalVarContainer["Tgl"] != null ||
                           signal.m_SignalVarContainer["Par"] != null ||
                           signal.m_SignalVarContainer["Err"] != null ||
                           signal.m_SignalVarContainer["DynVal"] != null)
                        {
                            comp_switches = 1;
                        }



                        // The Constant column uses the same test, but a container lacking an IN
                        // entry is enough as well.
                        if (signal.m_SignalVarContainer["Manip"] != null ||
                              signal.m_SignalVarContainer["Cnt"] != null ||
                              signal.m_SignalVarContainer["Tgl"] != null ||
                              signal.m_SignalVarContainer["Par"] != null ||
                              signal.m_SignalVarContainer["Err"] != null ||
                              signal.m_SignalVarContainer["DynVal"] != null ||
                              signal.m_SignalVarContainer["IN"] == null)
                        {
                            comp_variables = 1;
                        }


                        if (signal.m_SignalVarContainer["GW"] != null)
                        {
                            comp_gateway = 1;
                        }

                        if (signal.m_SignalVarContainer["Err"] != null)
                        {
                            comp_err = 1;
                        }

                        if (signal.m_SignalVarContainer["DynVal"] != null)
                        {
                            comp_dyn = 1;
                        }

                        // The Gateway Source column depends on the main block's gateway flag. It
                        // is set only inside this loop, so it needs at least one signal with a
                        // variable container.
                        if (mainblock.m_GeneralInfo.m_sGateway == "ON")
                        {
                            comp_gateway_source = 1;
                        }
                    }
                }

                // Heading row of the signal table. Each heading advances x by the same
                // layoutelements entry that the signal rows use.
                jsoncontainerx = x;

                // The first heading reads "Data Byte" for free raw messages and "Signal Name"
                // otherwise; both are 250 wide.
                if (isFreeRawMsg)
                {
                    //siebte Zeile
                    add_statictext(Inst, layout1,
                                jsoncontainerx, jsoncontainery,
                                 layoutelements[3],
                                 y,
                                 Instrumentcolor,
                                 LayoutNr + "_Headline_name",
                                 "Data Byte", 10);
                }
                else
                {
                    //seventh line
                    add_statictext(Inst, layout1,
                                jsoncontainerx, jsoncontainery,
                                 layoutelements[3],
                                 y,
                                 Instrumentcolor,
                                 LayoutNr + "_Headline_name", "Signal Name",
                                 10);
                }

                // Moves past the 250-wide name column.
                jsoncontainerx += layoutelements[3];

                //TimeLine
                if (comp_switches == 1)
                {
                    // Source heading, 120 wide, only when some signal has a source selector.
                    add_statictext(Inst, layout1,
                                jsoncontainerx, jsoncontainery,
                                 layoutelements[5],
                                 y,
                                 Instrumentcolor,
                                 LayoutNr + "_Headline_source", "Source",
                                 10);

                    jsoncontainerx += layoutelements[5];
                }

                if (comp_variables == 1)
                {
                    // Constant heading, 100 wide.
                    add_statictext(Inst, layout1,
                                jsoncontainerx, jsoncontainery,
                                 layoutelements[4],
                                 y,
                                 Instrumentcolor,
                                 LayoutNr + "_Headline_const", "Constant",
                                 10);

                    jsoncontainerx += layoutelements[4];
                }

                // constvalue becomes true when any signal has offset 0, factor 1 and a non-empty
                // value-name list. It adds the extra constant and value columns.
                bool constvalue = false;
                double offsetvalue = 0;
                double factorvalue = 0;
                // A null or empty signal array skips the search and leaves constvalue false.
                if (messagesignals != null && messagesignals.Length > 0)
                {
                    foreach (DSRTISignal signal in messagesignals)
                    {
                        if (signal != null && signal.m_DBSignal != null)
                        {
                            // Both are reset per signal. A signal without a Fac entry keeps factor
                            // 0, so it never counts as factor 1.
                            offsetvalue = 0;
                            factorvalue = 0;

                            //offset
                            if (signal.m_DBSignal["Offs"] != null)
                            {
                                // Parsed with the en-US format, so "0.5" reads as one half
                                // whatever the machine's culture.
                                offsetvalue = Convert.ToDouble((signal.m_DBSignal["Offs"] as DSMessageConfigParameter).m_sParamValue, numberFormatInfo);
                            }

                            //factor
                            if (signal.m_DBSignal["Fac"] != null)
                            {
                                factorvalue = Convert.ToDouble((signal.m_DBSignal["Fac"] as DSMessageConfigParameter).m_sParamValue, numberFormatInfo);
                            }

                            //constant values
                            if (!isFreeRawMsg && offsetvalue == 0 && factorvalue == 1 && signal.m_DBSignal.m_VNPContainer != null)
                            {
                                if (signal.m_DBSignal.m_VNPContainer.VNPList.Length > 0)
                                {
                                    constvalue = true;
                                    // One matching signal is enough, so the search stops at the
                                    // first.
                                    break;
                                }
                            }

                        }
                    }
                }


                //Const values || VNP

                if (constvalue && comp_variables == 1)
                {
                    // Adds a second 100-wide heading. Together with the one above, it mirrors the
                    // signal rows, which advance 100 for constvalue and another 100 for
                    // comp_variables.
                    add_statictext(Inst, layout1,
                                jsoncontainerx, jsoncontainery,
                                 layoutelements[4],
                                 y,
                                 Instrumentcolor,
                                 LayoutNr + "_Headline_const", "Constant",
                                 10);

                    jsoncontainerx += layoutelements[4];
                }

                // The value heading reads "Raw Data" for free raw messages and "Signal Value"
                // otherwise, 150 wide.
                if (isFreeRawMsg)
                {
                    //value
                    add_statictext(Inst, layout1,
                                jsoncontainerx, jsoncontainery,
                                 layoutelements[6],
                                 y,
                                 Instrumentcolor,
                                 LayoutNr + "_Headline_value", "Raw Data",
                                 10);
                }
                else
                {

                    //value
                    add_statictext(Inst, layout1,
                                jsoncontainerx, jsoncontainery,
                                 layoutelements[6],
                                 y,
                                 Instrumentcolor,
                                 LayoutNr + "_Headline_value", "Signal Value",
                                 10);
                }
                jsoncontainerx += layoutelements[6];

                // A second 150-wide value heading is added when value-name lists exist. It matches
                // the second value cell each signal row reserves for constvalue.
                if (constvalue && !isFreeRawMsg)
                {
                    add_statictext(Inst, layout1,
                                        jsoncontainerx, jsoncontainery,
                                         layoutelements[6],
                                         y,
                                         Instrumentcolor,
                                         LayoutNr + "_Headline_value", "Signal Value",
                                         10);

                    jsoncontainerx += layoutelements[6];
                }

                //Gateway
                if (comp_gateway == 1)
                {
                    // Gateway heading, 120 wide, followed by the Gateway Source heading when the
                    // main block's gateway flag set that column.
                    add_statictext(Inst, layout1,
                                jsoncontainerx, jsoncontainery,
                                 layoutelements[7],
                                 y,
                                 Instrumentcolor,
                                 LayoutNr + "_Headline_gateway", "Gateway",
                                 10);

                    jsoncontainerx += layoutelements[7];

                    // Gateway Source heading, placed in a second 120-wide column.
                    if (comp_gateway_source == 1)
                    {
                        add_statictext(Inst, layout1,
                                    jsoncontainerx, jsoncontainery,
                                     layoutelements[7],
                                     y,
                                     Instrumentcolor,
                                         LayoutNr + "_Headline_gatewayswitch", "Gateway Source",
                                     10);

                        jsoncontainerx += layoutelements[7];
                    }

                }


                //Error
                if (comp_err == 1)
                {
                    // Error heading, 40 wide, matching the error LED width.
                    add_statictext(Inst, layout1,
                                jsoncontainerx, jsoncontainery,
                                 layoutelements[8],
                                 y,
                                 Instrumentcolor,
                                 LayoutNr + "_Headline_error", "Error",
                                 10);

                    jsoncontainerx += layoutelements[8];
                }

                //Dyn-value

                if (comp_dyn == 1)
                {
                    //Countdown
                    add_statictext(Inst, layout1,
                                jsoncontainerx, jsoncontainery,
                                 layoutelements[9],
                                 y,
                                 Instrumentcolor,
                                 LayoutNr + "_Headline_timeout", "Countdown",
                                 10);

                    // Countdown heading advance (90), then the Dyn. Value heading, 120 wide.
                    jsoncontainerx += layoutelements[9];

                    add_statictext(Inst, layout1,
                                jsoncontainerx, jsoncontainery,
                                 layoutelements[10],
                                 y,
                                 Instrumentcolor,
                                 LayoutNr + "_Headline_dynError", "Dyn. Value",
                                 10);

                    jsoncontainerx += layoutelements[10];
                }

                // max breite ermitteln
                if (maxpos < jsoncontainerx)
                {
                    // The heading row's right edge is often the widest, so it usually sets the
                    // final maxpos.
                    maxpos = jsoncontainerx;
                }


                //8. Zeile signale

                jsoncontainery = (short)(jsoncontainery + 35);

                //add data
                string inputstr = "";
                string outputstr = "";

                // These per-signal values are reassigned for every row from the database
                // parameters, or from fixed byte defaults in free raw mode.
                int decimals = 0;
                double absmin = 0.0;
                double absmax = 0.0;
                int sigmodeval = 0;
                double min = 0.0;
                double max = 0.0;

                double fact = 0.0;
                String unit = "";

                double sigval = 0.0;

                String dynvalpath = "";
                String dyncntpath = "";
                String gatewaypath = "";
                int signal_gateway = 0;
                String source = "";

                String errornumber = "";


                // One table row per signal, each moving the cursor down by y + specx. Positions
                // are shorts, so the (short) casts wrap silently, in the default unchecked
                // context, once y passes 32767, after roughly 1300 rows.
                for (int i = 0; i < anzahlsignale; i++)
                {

                    // Rows are built in array order, the same order as in the pre-scan.
                    currentDBSignal = messagesignals[i];

                    // Repeats the pre-scan's database check for each row; a failure again shows an
                    // error dialog and returns false.
                    if (!isFreeRawMsg && currentDBSignal.m_DBSignal == null)
                    {
                        m_ErrorModuleSupporter.CreateError((System.Int64)BusManagerWrapper.DSErrorConstants.IDS_LAYOUTINFOMISSING_ERROR,
                        null, null, ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG_ANSI,
                        ref lngError);

                        m_ErrorModuleSupporter.DisplayLastError(lngError, true, ref enUserModeDummy);
                        return false;
                    }

                    //zeile 
                    jsoncontainerx = x;

                    // Prefix for every instrument in this row. For LayoutNr 3 and row 5 it is
                    // "3_5", giving names like "3_5display" and "3_5source".
                    inputstr = LayoutNr + "_" + i.ToString();

                    outputstr = currentDBSignal.m_sName;

                    if (isFreeRawMsg)
                    {
                        // Free raw rows use fixed byte values: range 0 to 255, step 1 and unit
                        // "byte". decimals is set to 8.
                        decimals = 8;
                        absmin = 0;
                        absmax = 255;
                        sigmodeval = 0;
                        min = 0;
                        max = 255;
                        fact = 1;
                        unit = "byte";
                        sigval = 0;
                    }
                    else
                    {
                        // decimals receives the signal's Len parameter. It later selects a check
                        // button for 1 and forms the dynamic value limit 2^decimals − 1.
                        decimals = System.Convert.ToInt32((currentDBSignal.m_DBSignal["Len"] as DSMessageConfigParameter).m_sParamValue);
                        int startbit = currentDBSignal.m_DBSignal.m_iStartBit;

                        // The database signal must carry absMin, absMax, ModeVal, Min, Max, Fac,
                        // Unit and Offs parameters; a missing one makes its `as` cast yield null
                        // and throws into the catch.
                        absmin = System.Convert.ToDouble((currentDBSignal.m_DBSignal["absMin"] as DSMessageConfigParameter).m_sParamValue, numberFormatInfo);
                        absmax = System.Convert.ToDouble((currentDBSignal.m_DBSignal["absMax"] as DSMessageConfigParameter).m_sParamValue, numberFormatInfo);
                        sigmodeval = System.Convert.ToInt32((currentDBSignal.m_DBSignal["ModeVal"] as DSMessageConfigParameter).m_sParamValue);
                        min = System.Convert.ToDouble((currentDBSignal.m_DBSignal["Min"] as DSMessageConfigParameter).m_sParamValue, numberFormatInfo);
                        max = System.Convert.ToDouble((currentDBSignal.m_DBSignal["Max"] as DSMessageConfigParameter).m_sParamValue, numberFormatInfo);
                        fact = System.Convert.ToDouble((currentDBSignal.m_DBSignal["Fac"] as DSMessageConfigParameter).m_sParamValue, numberFormatInfo);
                        unit = (currentDBSignal.m_DBSignal["Unit"] as DSMessageConfigParameter).m_sParamValue;
                        // sigval holds the signal's offset. An offset of 0 is one of the
                        // conditions for offering the value-name list.
                        sigval = System.Convert.ToDouble((currentDBSignal.m_DBSignal["Offs"] as DSMessageConfigParameter).m_sParamValue, numberFormatInfo);
                    }

                    // Path and flag values are cleared per row, so a signal without an entry never
                    // inherits the previous row's path.
                    signal_gateway = 0;
                    valuepath = "";
                    source = "";
                    dynvalpath = "";
                    dyncntpath = "";
                    switchpath = "";
                    gatewaypath = "";

                    double incr = 0.0;

                    // Free raw rows, and signals with a ModeVal parameter, copy the receive
                    // constant's trace path into tracepath.
                    if (isFreeRawMsg || (currentDBSignal.m_DBSignal["ModeVal"] != null))
                    {
                        if (currentDBSignal.m_TRCContainer.m_SignalRXSettings.m_Container["Const"] != null)
                        {
                            tracepath = (currentDBSignal.m_TRCContainer.m_SignalRXSettings.m_Container["Const"] as TRCPath).s_FQTracePath;
                        }

                    }

                    // incr is the signal's factor. A factor of exactly 1 is needed for the
                    // value-name list below.
                    if (!isFreeRawMsg && currentDBSignal.m_DBSignal["Fac"] != null)
                    {
                        incr = System.Convert.ToDouble((currentDBSignal.m_DBSignal["Fac"] as DSMessageConfigParameter).m_sParamValue, numberFormatInfo);
                    }

                    // valuepath is the receive-side constant trace path. The value display,
                    // value-name message and error LED are bound to it.
                    if (currentDBSignal.m_TRCContainer.m_SignalRXSettings.m_Container["Const"] != null)
                    {
                        valuepath = (currentDBSignal.m_TRCContainer.m_SignalRXSettings.m_Container["Const"] as TRCPath).s_FQTracePath;
                    }

                    // source is the transmit-side constant trace path. The editable constant
                    // instrument writes to it.
                    if (currentDBSignal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["Const"] != null)
                    {
                        source = (currentDBSignal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["Const"] as TRCPath).s_FQTracePath;
                    }

                    // dynvalpath and dyncntpath bind the dynamic value and its countdown inputs.
                    if (currentDBSignal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["DynVal"] != null)
                    {
                        dynvalpath = (currentDBSignal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["DynVal"] as TRCPath).s_FQTracePath;

                    }

                    // Countdown path for the dynamic value, from the transmit settings.
                    if (currentDBSignal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["DynValCntd"] != null)
                    {
                        dyncntpath = (currentDBSignal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["DynValCntd"] as TRCPath).s_FQTracePath;
                    }

                    // switchpath binds the source selection boxes in both the source and gateway
                    // source columns.
                    if (currentDBSignal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["Sw"] != null)
                    {
                        switchpath = (currentDBSignal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["Sw"] as TRCPath).s_FQTracePath;

                    }

                    // gatewaypath binds the gateway radio button.
                    if (currentDBSignal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["GW"] != null)
                    {
                        gatewaypath = (currentDBSignal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer["GW"] as TRCPath).s_FQTracePath;
                    }



                    // Only signals whose variable container has a GW entry get a gateway button;
                    // other rows leave that column empty.
                    if (currentDBSignal.m_SignalVarContainer != null && currentDBSignal.m_SignalVarContainer["GW"] != null)
                    {
                        signal_gateway = 1;
                    }

                    // Value-name captions and values for this row. They stay empty unless the
                    // factor and offset conditions below hold.
                    System.Collections.ArrayList items = new System.Collections.ArrayList();
                    System.Collections.ArrayList itemvalues = new System.Collections.ArrayList();


                    bool sel = false;

                    // The value-name list is used only outside free raw mode, with factor exactly
                    // 1, offset exactly 0 and a value-name container present.
                    if (!isFreeRawMsg && (incr == 1))
                    {
                        if (sigval == 0)
                        {
                            if ((currentDBSignal.m_DBSignal.m_VNPContainer) != null)
                            {
                                if ((currentDBSignal.m_DBSignal.m_VNPContainer.VNPList.Length > 0))
                                {
                                    foreach (DSSignalValueNamePair nameval in currentDBSignal.m_DBSignal.m_VNPContainer.VNPList)
                                    {
                                        // Value strings here are parsed with the current culture,
                                        // unlike the en-US parses elsewhere. A pair "1"/"On" adds
                                        // value 1.0 with caption "On".
                                        itemvalues.Add(Convert.ToDouble(nameval.m_sAttVal));
                                        items.Add(nameval.m_sAttName);
                                        sel = false;
                                    }
                                }
                                else
                                {
                                    // sel is true when the container exists but its list is empty.
                                    // The constant then becomes an empty selection box, and the
                                    // value an add_message with no entries.
                                    sel = true;
                                }

                            }
                        }
                    }


                    // Name cell: a signal with a CRC variable is drawn in the CRC color. The
                    // message's mode signal comes next, then a plain caption for free raw rows or
                    // ModeVal −1, and otherwise an LED bound to the mode signal's trace path.
                    if ((currentDBSignal.m_SignalVarContainer != null) && (currentDBSignal.m_SignalVarContainer["CRC"] != null))
                    {
                        add_statictext(Inst, layout1,
                                            jsoncontainerx, jsoncontainery,
                                             layoutelements[3],
                                             y,
                                             Crcinstcolor,
                                             inputstr + "sigalname", outputstr,
                                             10);
                    }
                    else if (message.m_DBMessage != null && message.m_DBMessage["ModeSignal"] != null &&
                                    currentDBSignal.m_sName == (message.m_DBMessage["ModeSignal"] as DSMessageConfigParameter).m_sParamValue)

                    {
                        // The signal named by the message's ModeSignal parameter is drawn in
                        // Modecolor.
                        add_statictext(Inst, layout1,
                                            jsoncontainerx, jsoncontainery,
                                             layoutelements[3],
                                             y,
                                             Modecolor,
                                             inputstr + "sigalname", outputstr,
                                             10);

                    }
                    else if (isFreeRawMsg || sigmodeval == -1)
                    {
                        // Free raw rows and signals with ModeVal −1 get plain static text in the
                        // instrument color.
                        add_statictext(Inst, layout1,
                                            jsoncontainerx, jsoncontainery,
                                             layoutelements[3],
                                             y,
                                            Instrumentcolor,
                                             inputstr + "sigalname", outputstr,
                                             10);
                    }
                    else
                    {
                        // Reads the mode signal's name, when the message defines one, to find that
                        // signal's receive constant trace path.
                        string modeSignalName = null;
                        if (message.m_DBMessage != null && message.m_DBMessage["ModeSignal"] != null)
                        {
                            modeSignalName = (message.m_DBMessage["ModeSignal"] as DSMessageConfigParameter).m_sParamValue;
                        }


                        // Each step of the chain is checked, so a message without a usable mode
                        // signal path leaves this name cell empty instead of failing.
                        if (modeSignalName != null && message.m_Signals[modeSignalName] != null &&
                            message.m_Signals[modeSignalName].m_TRCContainer != null &&
                            message.m_Signals[modeSignalName].m_TRCContainer.m_SignalRXSettings != null &&
                            message.m_Signals[modeSignalName].m_TRCContainer.m_SignalRXSettings.m_Container != null &&
                            message.m_Signals[modeSignalName].m_TRCContainer.m_SignalRXSettings.m_Container["Const"] != null)
                        {
                            tracepath = (message.m_Signals[modeSignalName].m_TRCContainer.m_SignalRXSettings.m_Container["Const"] as TRCPath).s_FQTracePath;

                            // ModeVal 2 or 15 gives the LED three states, and any other value two.
                            // The LED carries the signal name as caption.
                            if ((sigmodeval == 2) || (sigmodeval == 15))
                            {
                                add_multistateled(Inst, layout1, path, tracepath, layoutname,
                                               jsoncontainerx, jsoncontainery, layoutelements[3], y,
                                               Instrumentcolor, inputstr, sigmodeval, 3, outputstr);
                            }
                            else
                            {
                                add_multistateled(Inst, layout1, path, tracepath, layoutname,
                                               jsoncontainerx, jsoncontainery, layoutelements[3], y,
                                               Instrumentcolor, inputstr, sigmodeval, 2, outputstr);
                            }
                        }
                    }

                    // The cursor passes the name column even when no name cell was drawn, keeping
                    // later cells aligned.
                    jsoncontainerx += layoutelements[3];


                    // in hier die variablen
                    int signal_err = 0;
                    int signal_dyn = 0;
                    int signal_switches = 0;

                    // anzahlvar counts the signal's global variables. It is 0 without a container,
                    // which suppresses the source selector.
                    int anzahlvar = currentDBSignal.m_SignalVarContainer != null ? currentDBSignal.m_SignalVarContainer.GlobalVariableList.GetLength(0) : 0;

                    // signal_switches decides whether this row gets an editable constant. The test
                    // matches the pre-scan test for comp_variables, including the case of a
                    // missing IN entry.
                    if (currentDBSignal.m_SignalVarContainer != null && (currentDBSignal.m_SignalVarContainer["Manip"] != null ||
                           currentDBSignal.m_SignalVarContainer["Cnt"] != null ||
                           currentDBSignal.m_SignalVarContainer["Tgl"] != null ||
                           currentDBSignal.m_SignalVarContainer["Par"] != null ||
                           currentDBSignal.m_SignalVarContainer["Err"] != null ||
                           currentDBSignal.m_SignalVarContainer["DynVal"] != null ||
                           currentDBSignal.m_SignalVarContainer["IN"] == null))
                    {
                        signal_switches = 1;
                    }
                    else
                    {
                        signal_switches = 0;
                    }

                    // sourceitems2 and sourceitemvalues2 list this signal's source choices. Both
                    // the source column and the gateway source box use them.
                    System.Collections.ArrayList sourceitems2 = new System.Collections.ArrayList();
                    System.Collections.ArrayList sourceitemvalues2 = new System.Collections.ArrayList();



                    //source
                    if (currentDBSignal.m_SignalVarContainer != null && (currentDBSignal.m_SignalVarContainer["Manip"] != null ||
                           currentDBSignal.m_SignalVarContainer["Cnt"] != null ||
                           currentDBSignal.m_SignalVarContainer["Tgl"] != null ||
                           currentDBSignal.m_SignalVarContainer["Par"] != null ||
                           currentDBSignal.m_SignalVarContainer["Err"] != null ||
                           currentDBSignal.m_SignalVarContainer["DynVal"] != null))
                    {
                        // The source selector also needs at least one global variable in the
                        // container.
                        if (anzahlvar > 0)
                        {

                            // stateradded tracks whether any choice besides the plain "Constant"
                            // was added. A signal with only Manip and no IN or GW adds none, so it
                            // gets no selector.
                            bool stateradded = false;


                            // Value 0 is the pass-through choice: "Input/Gateway" with both IN and
                            // GW, "Input" with IN only.
                            if (currentDBSignal.m_SignalVarContainer["IN"] != null)
                            {

                                if (currentDBSignal.m_SignalVarContainer["GW"] != null)
                                {
                                    sourceitems2.Add("Input/Gateway");
                                }
                                else
                                {
                                    sourceitems2.Add("Input");
                                }

                                sourceitemvalues2.Add((double)0);

                                stateradded = true;

                            }
                            else if (currentDBSignal.m_SignalVarContainer["GW"] != null)
                            {
                                // Without IN but with GW, value 0 reads "Constant/Gateway".
                                sourceitems2.Add("Constant/Gateway");
                                sourceitemvalues2.Add((double)0);
                                stateradded = true;
                            }

                            // "Constant" with value 1 is added to every list.
                            sourceitems2.Add("Constant");
                            sourceitemvalues2.Add((double)1);

                            // Counter features add two choices, values 2 and 3. A signal with IN
                            // and Cnt gets Input 0, Constant 1, Counter 2 and Increment Counter 3.
                            if (currentDBSignal.m_SignalVarContainer["Cnt"] != null)
                            {
                                sourceitems2.Add("Counter");
                                sourceitems2.Add("Increment Counter");

                                sourceitemvalues2.Add((double)2);
                                sourceitemvalues2.Add((double)3);


                                stateradded = true;
                            }


                            // Toggle is value 4.
                            if (currentDBSignal.m_SignalVarContainer["Tgl"] != null)
                            {
                                sourceitems2.Add("Toggle");
                                sourceitemvalues2.Add((double)4);
                                stateradded = true;
                            }

                            // Parity and inverse parity are values 5 and 6.
                            if (currentDBSignal.m_SignalVarContainer["Par"] != null)
                            {
                                sourceitems2.Add("Parity");
                                sourceitems2.Add("Invers Parity");

                                sourceitemvalues2.Add((double)5);
                                sourceitemvalues2.Add((double)6);
                                stateradded = true;
                            }

                            // Error is value 7.
                            if (currentDBSignal.m_SignalVarContainer["Err"] != null)
                            {
                                sourceitems2.Add("Error");

                                sourceitemvalues2.Add((double)7);
                                stateradded = true;
                            }

                            // DynValue is value 8.
                            if (currentDBSignal.m_SignalVarContainer["DynVal"] != null)
                            {
                                sourceitems2.Add("DynValue");

                                sourceitemvalues2.Add((double)8);


                                // DynValueConst (value 9) is offered only when the signal also has
                                // a counter.
                                if (currentDBSignal.m_SignalVarContainer["Cnt"] != null)
                                {
                                    sourceitems2.Add("DynValueConst");

                                    sourceitemvalues2.Add((double)9);
                                }


                                stateradded = true;
                            }


                            // The selector is 120 wide, at the source column position.
                            if (stateradded)
                            {

                                add_selectionbox(Inst, layout1, path, switchpath, layoutname,
                                            jsoncontainerx, jsoncontainery, layoutelements[5], y,
                                            Instrumentcolor, inputstr + "source", sourceitems2, sourceitemvalues2);
                            }

                        }


                        // signal_err and signal_dyn select the error LED and the dynamic value
                        // cells further along this row.
                        if (currentDBSignal.m_SignalVarContainer["Err"] != null)
                        {
                            signal_err = 1;
                        }

                        if (currentDBSignal.m_SignalVarContainer["DynVal"] != null)
                        {
                            signal_dyn = 1;
                        }
                    }


                    // The cursor passes the source column whenever the table has it, even if this
                    // row drew no selector.
                    if (comp_switches == 1)
                    {
                        jsoncontainerx += layoutelements[5];
                    }



                    //constants
                    int de = 0;

                    // SignalLimits 1 replaces min and max by the absolute limits only when they
                    // are equal, for example both 0. SignalLimits 2 always replaces them. Both set
                    // de to 1; any other value keeps the database limits and de 0.
                    if (SignalLimits == 1 || SignalLimits == 2)
                    {
                        de = 1;
                        if (min == max || SignalLimits == 2)
                        {
                            min = absmin;
                            max = absmax;
                        }
                    }

                    // Only the upper side is capped, at 1000000. A min or max of 2000000 becomes
                    // 1000000, while a large negative min stays as it is.
                    if (min > 1000000)
                    {
                        min = 1000000;
                    }
                    if (max > 1000000)
                    {
                        max = 1000000;
                    }

                    // Editable constant cell, drawn only for rows that passed the signal_switches
                    // test.
                    if (signal_switches == 1)
                    {
                        // With a value-name list, a selection box bound to the transmit constant
                        // path is drawn first at the current x.
                        if (!sel && itemvalues.Count > 0)
                        {
                            //VNP
                            add_selectionbox(Inst, layout1, path, source, layoutname,
                                          jsoncontainerx, jsoncontainery, layoutelements[4], y,
                                          Instrumentcolor, inputstr + "selectionbox",
                                          items, itemvalues);

                        }

                        // When the table has the extra constant column, the cursor moves 100
                        // before the second constant instrument.
                        if (constvalue)
                        {
                            jsoncontainerx += layoutelements[4];
                        }

                        // sel (empty value-name list) gives an empty selection box in place of a
                        // numeric or check input.
                        if (sel)
                        {
                            add_selectionbox(Inst, layout1, path, source, layoutname,
                                          jsoncontainerx, jsoncontainery, layoutelements[4], y,
                                          Instrumentcolor, inputstr + "selectionbox",
                                          items, itemvalues);
                        }
                        else
                        {


                            // A one-bit signal (Len 1) gets a check button whose caption is the
                            // signal's unit.
                            if (decimals == 1)
                            {
                                add_checkbutton(Inst, layout1, path, source, layoutname,
                                              jsoncontainerx, jsoncontainery, layoutelements[4], y,
                                              Instrumentcolor, inputstr + "constant",
                                              unit, 8, false);
                            }
                            else
                            {
                                // Otherwise a numeric input uses min and max as range, the factor
                                // as step and de as the last argument.
                                add_numericinput(Inst, layout1, path,
                                         source, layoutname,
                                         jsoncontainerx, jsoncontainery, layoutelements[4], y,
                                         Instrumentcolor, inputstr + "constant", unit, true,
                                         min, max, fact, de);
                            }
                        }

                    }
                    else
                    {
                        if (constvalue)
                        {
                            jsoncontainerx += layoutelements[4];
                        }
                    }

                    // The cursor passes the base constant column for every row when the table has
                    // one, so value cells stay under their heading.
                    if (comp_variables == 1)
                    {
                        jsoncontainerx += layoutelements[4];
                    }

                    //value
                    if (sel)
                    {
                        // With sel, the value cell is an add_message bound to the receive constant
                        // path with the still-empty lists.
                        add_message(Inst, layout1, path, valuepath, layoutname, jsoncontainerx, jsoncontainery, layoutelements[6], y, Instrumentcolor, inputstr + "message", items, itemvalues);
                    }
                    else
                    {
                        // Normal value cell: a display bound to the receive constant path, with
                        // the same range, step and de as the constant input.
                        add_display(Inst, layout1, path,
                                      valuepath, layoutname,
                                      jsoncontainerx, jsoncontainery, layoutelements[6], y,
                                      Instrumentcolor, inputstr + "display", unit,
                                      min, max, fact, de);
                    }

                    // Passes the 150-wide value column.
                    jsoncontainerx += layoutelements[6];

                    //const or value
                    if (constvalue)
                    {

                        // The second value cell shows the value-name message only for rows that
                        // have names, but the column is always skipped.
                        if (itemvalues.Count > 0)
                        {
                            add_message(Inst, layout1, path, valuepath, layoutname, jsoncontainerx, jsoncontainery, layoutelements[6], y, Instrumentcolor, inputstr + "message", items, itemvalues);
                        }

                        jsoncontainerx += layoutelements[6];
                    }

                    //gateway
                    if (signal_gateway == 1)
                    {


                        // Gateway radio button bound to the transmit GW path, 120 wide.
                        add_radiobutton(Inst, layout1, path, gatewaypath, layoutname,
                                            jsoncontainerx, jsoncontainery, layoutelements[7],
                                           y, Instrumentcolor, inputstr + "gateway", 256);

                        if (comp_gateway_source == 1)
                        {
                            // When the gateway source column exists, this row's source choices are
                            // repeated in a second selection box. It is bound to the same switch
                            // path as the source column.
                            add_selectionbox(Inst, layout1, path, switchpath, layoutname,
                                     (System.Int16)(jsoncontainerx + layoutelements[7]), jsoncontainery, layoutelements[5], y,
                                     Instrumentcolor, inputstr + "sourcegw", sourceitems2, sourceitemvalues2);
                        }
                    }

                    // Gateway columns are skipped for every row when the table has them, whether
                    // or not this row has a gateway.
                    if (comp_gateway == 1)
                    {
                        jsoncontainerx += layoutelements[7];

                        if (comp_gateway_source == 1)
                        {
                            jsoncontainerx += layoutelements[7];
                        }
                    }

                    //error
                    if (signal_err == 1)
                    {
                        // err defaults to 0 when no SgnErrorValue parameter exists.
                        int err = 0;
                        if ((currentDBSignal.m_SignalVarContainer["Err"] != null) && (currentDBSignal.m_DBSignal["SgnErrorValue"] != null))
                        {
                            errornumber = (currentDBSignal.m_DBSignal["SgnErrorValue"] as DSMessageConfigParameter).m_sParamValue;
                            // The error value is parsed as a double, then rounded to an integer.
                            // "255.0" gives 255, and "2.5" gives 2, since Convert.ToInt32 rounds
                            // halves to even.
                            err = System.Convert.ToInt32(System.Convert.ToDouble(errornumber, numberFormatInfo));
                        }

                        // Error LED bound to the receive value path, 40 wide and without a
                        // caption.
                        add_multistateled(Inst, layout1, path, valuepath, layoutname,
                                           jsoncontainerx, jsoncontainery, layoutelements[8], y,
                                           Instrumentcolor, inputstr + "errorLED", err, 0, "");
                        jsoncontainerx += layoutelements[8];
                    }

                    // Rows without an error feature still skip the error column when the table has
                    // one.
                    if ((comp_err == 1) && (signal_err == 0))
                    {
                        jsoncontainerx += layoutelements[8];
                    }


                    //dyn values
                    if (signal_dyn == 1)
                    {
                        // Countdown for the dynamic value, an integer input with range 0 to
                        // 100000.
                        add_intnumericinput(Inst, layout1, path,
                                     dyncntpath, layoutname,
                                     jsoncontainerx, jsoncontainery, layoutelements[9], y,
                                     Instrumentcolor, inputstr + "timeout", "_", false,
                                     0, 100000, 1, 1);

                        jsoncontainerx += layoutelements[9];

                        // Largest raw value times factor. For Len 8 and factor 0.5: (2^8 − 1) *
                        // 0.5 = 127.5.
                        double maxval = (Math.Pow(2, decimals) - 1) * fact;


                        // Dynamic value input with range 0 to maxval and the factor as step.
                        add_numericinput(Inst, layout1, path,
                                     dynvalpath, layoutname,
                                     jsoncontainerx, jsoncontainery, layoutelements[10], y,
                                     Instrumentcolor, inputstr + "errorval", unit, true,
                                     0, maxval, fact, 1);

                        // Without a dynamic value, the row adds no width here. Row widths then
                        // vary, and the heading row usually defines maxpos.
                        jsoncontainerx += layoutelements[10];
                    }

                    // move down
                    jsoncontainery = (short)(jsoncontainery + y + specx);
                }

                // Takes back the specx gap after the last row. With specx 0, the cursor stays
                // where the loop left it.
                jsoncontainery -= specx;


                //Max breite ermitteln

                if (maxpos < jsoncontainerx)
                {
                    // Includes the last signal row's right edge in maxpos.
                    maxpos = jsoncontainerx;
                }


                /********************************************************/
                /* Header                                               */
                /********************************************************/
                string valuetable = "";

                // The headline LED binds to the CEn variable when present, and to an empty path
                // otherwise.
                if (message.m_TXSettings.m_GenericContainer["CEn"] != null)
                {
                    valuetable = message.m_TXSettings.m_GenericContainer["CEn"].m_sFQVariableName;
                }

                // The headline LED is built with 1 as its value argument and 2 states.
                int npv = 1;

                // The headline is drawn last, at y = top, spanning from x to maxpos. Its width was
                // unknown until every row was placed. With maxpos 700 it is 690 wide.
                add_multistateled(Inst, layout1, path, valuetable, layoutname,
                                         x, top, (short)(maxpos - x),
                                         y,
                                         Instrumentcolor, "Headline",
                                         npv, 2, headlinetext);

                /********************************************************/
                /* set layout size                                      */
                /********************************************************/

                //wegen scrollbar höher + breiter
                short layoutheightcalc = (short)(top + jsoncontainery + 32);

                // Width is margin plus widest edge plus 13. For maxpos 700: 10 + 700 + 13 = 723.
                // Height is top + final y + 32, so a final y of 400 gives 442.
                short layoutwidthcalc = (short)(x + maxpos + 13);

                // Width is capped at 900, and the height grows by 16 to make room for a horizontal
                // scrollbar. maxpos 1000 gives 1023, which becomes 900.
                if (layoutwidthcalc > 900)
                {
                    layoutwidthcalc = 900;
                    layoutheightcalc += 16;
                }
                // Height is capped at 700, and the width grows by 16 for a vertical scrollbar.
                // This can lift a capped width to 916.
                if (layoutheightcalc > 700)
                {
                    layoutheightcalc = 700;
                    layoutwidthcalc += 16;
                }

                // Applies the computed size and puts the layout at the top-left corner.
                layout1.Height = layoutheightcalc;
                layout1.Width = layoutwidthcalc;
                layout1.Left = 0;
                layout1.Top = 0;


                // The cast goes through object so that it compiles. At runtime it succeeds only if
                // the layout object also implements Document; otherwise an InvalidCastException
                // ends in the catch.
                InstAutoAssembly.Document doc = (InstAutoAssembly.Document)(object)layout1;
                // Marks the layout as temporary.
                doc.Temporary = true;

                // A maximized layout is set to normal and then back to maximized, so the maximized
                // state is set again after the new Height and Width.
                if (layout1.WindowState == InstAutoAssembly.CDWindowState.dsCDWSMaximized)
                {
                    layout1.WindowState = InstAutoAssembly.CDWindowState.dsCDWSNormal;
                    layout1.WindowState = InstAutoAssembly.CDWindowState.dsCDWSMaximized;
                }

                // Drops the local references to the layouts collection and the new layout, then
                // forces a garbage collection.
                layouts = null;
                layout1 = null;
                System.GC.Collect();
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is shown with its message and an error icon,
                // and the method reports failure. Elements placed before the exception remain in
                // the layout.
                System.Windows.Forms.MessageBox.Show(ex.Message, "ControlDesk", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return false;
            }

            // Reached only after the whole layout was built, sized and marked temporary.
            return true;
        }
    }
}
