/*
 * Builds the layout instruments for a list of gateway filters and selects filters by sending unit
 * name. CreateControllerBlockFilters starts at a given position and walks the filters in order.
 * For each filter it draws an optional headline and one framed block of controls below a vertical
 * cursor. It returns the final position through its out parameters so a caller can place more
 * content below. Each bound instrument gets its path from the global prefix plus the filter
 * entry's own path. GetTXECUFilterList does not depend on the layout code; it returns a new list
 * of the filters whose sending unit matches a name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using InstAutoAssembly;
using System.Collections;
using dSPACE.CAN;
using dSPACE.CANMMGUI.DSElements;
namespace BusManagerWrapper
{
    partial class DsLayoutManager:IDisposable
    {
        /// <summary>
        /// Position_V is the running cursor: each non-null filter uses 90 units, plus 25 when a
        /// headline is drawn first. For example, starting at V=100, a filter from a new unit gets
        /// its headline at 100 and its block at 125, and the next filter from the same unit starts
        /// at 215. Only the first entry of l_ECUListDirection1 is read, so an empty list throws.
        /// </summary>
        private void CreateControllerBlockFilters(short Position_H, short Position_V, Layout Layout_Obj, string SDFFilepath, string sFileName, string sGlobalTRCPrefix, List<DsGateWayFilter> l_listFilterDirection, out short position_h, out short position_v, List<DsECUList> l_ECUListDirection1)
        {
            // The frame and the headlines are this wide; the hits display is placed 90 in from the
            // frame's right edge, at Position_H + 160.
            short DISPLAY_WIDTH = 250;//display width
            short BAR_WIDTH = 120;//BarWidth
            short STATIC_TXT_HEIGHT = 15;//StaticTXt
            const uint BACKGROUND_COLOR = 13160660;//background color

            //HEIGHT
            short[] Height = new short[] { 20, 25, 65, 85, 100,125 };

            //YOFFSET
            short[] YOffset = new short[] { 20, 65, 85, 100 };

            //XOFFSET
            short[] XOffset = new short[] { 1, 2, 3, 4, 5 };

            string sTRC = string.Empty;
            string sID = string.Empty;
            position_h = Position_H;
          
            position_v = Position_V;
           
            try
            {
                // Priority choices 0 to 7, passed as both arguments of the prio selection box.
                ArrayList prioList = new ArrayList(8);
                for (int i = 0; i < 8; i++)
                {
                    prioList.Add(i);
                }

                // Names and addresses are added in pairs and null units are skipped for both, so
                // index i in ecunames1 and SourceArray always refers to the same unit.
                DsECU[] ECUs = l_ECUListDirection1[0].ECU;
                ArrayList ecunames1 = new ArrayList();
                ArrayList  SourceArray = new ArrayList();
                foreach (DsECU ecu22 in ECUs)
                {
                    if (ecu22 != null)
                    {
                        ecunames1.Add(ecu22.m_sName);
                        SourceArray.Add(ecu22.m_sAddress);
                    }
                    

                }

                {

                    // Holds the sending unit of the last headline drawn, so consecutive filters
                    // from one unit share a headline; a unit that appears again after another unit
                    // gets a second headline.
                    string sTXECU = "";
                    foreach (DsGateWayFilter filter in l_listFilterDirection)
                    {
                        if (filter != null)
                        {
                            if (!string.IsNullOrEmpty(filter.m_Message.m_sTxECU))
                            {

                                if (!(string.Equals(sTXECU, filter.m_Message.m_sTxECU)))
                                {

                                    add_statictext(Inst, Layout_Obj,
                                            (short)Position_H,
                                            (short)Position_V,
                                            (short)DISPLAY_WIDTH,
                                            Height[0],
                                            BACKGROUND_COLOR,
                                             "Headline", filter.m_Message.m_sTxECU,
                                            /*ControllerName*/
                                            10, true/*bold*/,
                                            false/*greyed out*/,
                                            StaticTextLib.AlignmentHorizontalConstants.AlignmentHorizontalCenter,
                                            StaticTextLib.AlignmentVerticalConstants.AlignmentVerticalCenter);

                                    // Moves past the 20-high headline plus a 5 gap, 25 in all.
                                    Position_V = (Convert.ToInt16(Position_V + Height[0] + 5));
                                    sTXECU = filter.m_Message.m_sTxECU;
                                }
                            }

                            else
                            {
                                // sTXECU is not updated on this path, so every filter without a
                                // sending unit gets its own Unspecified headline.
                                add_statictext(Inst, Layout_Obj,
                                        (short)Position_H,
                                        (short)Position_V,
                                        (short)DISPLAY_WIDTH,
                                        Height[0],
                                        BACKGROUND_COLOR,
                                         "Headline", "Unspecified",
                                        /*ControllerName*/
                                        10, true/*bold*/,
                                        false/*greyed out*/,
                                        StaticTextLib.AlignmentHorizontalConstants.AlignmentHorizontalCenter,
                                        StaticTextLib.AlignmentVerticalConstants.AlignmentVerticalCenter);

                                Position_V = (Convert.ToInt16(Position_V + Height[0] + 5));

                            }

                            // An empty 80-high frame goes first. The controls placed on top of it
                            // form rows at 2, 25 and 50 below its top.
                            add_statictext(Inst, Layout_Obj,
                                       (short)Position_H,//Position_H,
                                       (short)Position_V,
                                       (short)DISPLAY_WIDTH,
                                       (short)80,
                                       BACKGROUND_COLOR,
                                       "Headline",
                                       string.Empty, 10/*controller name*/, false/*bold*/,
                                       false/*greyed out*/,
                                       StaticTextLib.AlignmentHorizontalConstants.AlignmentHorizontalCenter,
                                       StaticTextLib.AlignmentVerticalConstants.AlignmentVerticalCenter);

                            // First row, at V+2: the message name label, 120 wide, followed by the
                            // hits display on the right.
                            add_statictext(Inst, Layout_Obj,
                                        (short)(Position_H + XOffset[1]),//Position_H,
                                        (short)(Position_V + XOffset[1]),
                                        (short)BAR_WIDTH,
                                        (short)STATIC_TXT_HEIGHT,
                                        BACKGROUND_COLOR,
                                        "Timeline",
                                        filter.m_Message.m_sName, 8,/*Failure Name*/
                                        false,
                                        false/*greyed out*/,
                                        StaticTextLib.AlignmentHorizontalConstants.AlignmentHorizontalLeft,
                                        StaticTextLib.AlignmentVerticalConstants.AlignmentVerticalCenter);


                            // Each bound instrument follows the same pattern: the full path is the
                            // global prefix plus the entry's path, and the id is derived from the
                            // entry's path alone.
                            sTRC = sGlobalTRCPrefix + filter["hits"].m_sTRC;
                            sID = GetInstrumentID(filter["hits"].m_sTRC);


                            // Hits display, 85 wide and 20 high, with a range of 0 to 65536.
                            add_display(Inst, Layout_Obj, SDFFilepath, sTRC, sFileName, Convert.ToInt16(Position_H + DISPLAY_WIDTH - 90), (short)(Position_V + XOffset[1]), (short)YOffset[2], (short)Height[0], BACKGROUND_COLOR, sID, string.Empty, 0, 65536, 0);

                            sTRC = sGlobalTRCPrefix + filter["enable"].m_sTRC;
                            sID = GetInstrumentID(filter["enable"].m_sTRC);

                            // Second row, at V+25: the enable check box at H+2, then the id and
                            // mask inputs at H+30 and H+140, each 100 wide.
                            add_checkbutton(Inst, Layout_Obj, SDFFilepath, sTRC, sFileName, Convert.ToInt16(Position_H + XOffset[1]), Convert.ToInt16(Position_V + 25), (short)YOffset[0], (short)Height[1], BACKGROUND_COLOR, sID, string.Empty, false);

                            sTRC = sGlobalTRCPrefix + filter["id"].m_sTRC;
                            sID = GetInstrumentID(filter["id"].m_sTRC);

                            add_idinput(Inst, Layout_Obj, SDFFilepath, sTRC, sFileName, Convert.ToInt16(Position_H + 30), Convert.ToInt16(Position_V + 25), (short)YOffset[3], (short)Height[0], BACKGROUND_COLOR, sID, string.Empty, false, 0, 65536, 1);

                            sTRC = sGlobalTRCPrefix + filter["mask"].m_sTRC;
                            sID = GetInstrumentID(filter["mask"].m_sTRC);

                            add_idinput(Inst, Layout_Obj, SDFFilepath, sTRC, sFileName, Convert.ToInt16(Position_H + 140), Convert.ToInt16(Position_V + 25), (short)YOffset[3], (short)Height[0], BACKGROUND_COLOR, sID, string.Empty, false, 0, 65536, 1);
                            
                            // When the filter has a prio entry, a third row at V+50 holds the prio
                            // box and the src box, plus a pdu_s box for PDU1 filters. Without a
                            // prio entry the frame holds only two rows, but the cursor still
                            // advances by the full 90.
                            if (filter["prio"] != null)
                            {
                                sTRC = sGlobalTRCPrefix + filter["prio"].m_sTRC;
                                sID = GetInstrumentID(filter["prio"].m_sTRC);

                                add_selectionbox(Inst, Layout_Obj, SDFFilepath, sTRC, sFileName, Convert.ToInt16(Position_H + XOffset[1]), Convert.ToInt16(Position_V + 50), (short)40, (short)Height[1], BACKGROUND_COLOR, sID, prioList, prioList, true);

                                sTRC = sGlobalTRCPrefix + filter["src"].m_sTRC;
                                sID = GetInstrumentID(filter["src"].m_sTRC);

                                // src offers the unit names and addresses gathered above, aligned
                                // by index.
                                add_selectionbox(Inst, Layout_Obj, SDFFilepath, sTRC, sFileName, (short)(Position_H + 47), (short)(Position_V + 50), (short)90, (short)Height[1], BACKGROUND_COLOR, sID, ecunames1, SourceArray, true);

                                sTRC = sGlobalTRCPrefix + filter["pdu_s"].m_sTRC;
                                sID = GetInstrumentID(filter["pdu_s"].m_sTRC);

                                // The format comparison ignores case. For any other format the
                                // pdu_s path is still looked up, but no box is drawn.
                                if (filter.m_PDUFormat.ToUpper() == "PDU1")
                                {
                                    // pdu_s offers the same unit lists as src.
                                    add_selectionbox(Inst, Layout_Obj, SDFFilepath, sTRC, sFileName, (short)(Position_H + 152), (short)(Position_V + 50), (short)90, (short)Height[1], BACKGROUND_COLOR, sID, ecunames1, SourceArray, true);
                                }
                            }

                            // Moves past the 80-high frame plus a 10 gap, once for each non-null
                            // filter.
                            Position_V = (Convert.ToInt16(Position_V + 90));

                        }
                    }
                    // Position_H never changes, so position_h returns the starting column;
                    // position_v is the row just below the last block.
                    position_h = Position_H;
                    position_v = Position_V;
                }
            }
            catch (Exception ex)
            {
                // Any failure goes back to the caller as the same exception. This includes an
                // OverflowException from Convert.ToInt16 once the cursor passes 32767.
                throw ex;
            }
        }










        /// <summary>
        /// Returns a new list, never null, of the filters in lstOperate whose sending unit equals
        /// sTXECUName ignoring case, kept in their original order. An empty name or a null list
        /// gives an empty list.
        /// </summary>
        private List<DsGateWayFilter> GetTXECUFilterList
            (string sTXECUName,List<DsGateWayFilter> lstOperate)
        {

            List<DsGateWayFilter> lstECUFilter = new List<DsGateWayFilter>();


           
            if (sTXECUName != string.Empty && lstOperate != null)
            {
                foreach (DsGateWayFilter filter in lstOperate)
                {
                    // A filter with a null sending unit never matches and is skipped.
                    if (filter.m_Message.m_sTxECU != null && filter.m_Message.m_sTxECU.ToUpper() == sTXECUName.ToUpper())
                    {
                        lstECUFilter.Add(filter);
                    }
                }
            }

            return lstECUFilter;

        }


    }
}
