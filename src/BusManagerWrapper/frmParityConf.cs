/*
 * Lets the user mark signals of a transmit message for parity, choose Odd or Even for each, and
 * pick the signals that feed it from a floating multi-select list box. On activation, LoadData
 * fills the grid either from database signals (the NewConfigureTXMessageWizard and AddTXMessage
 * flows) or from the stored RTI message (the ConfigureTXMessage flow). Clicking a cell in column 3
 * places the list box over the grid. Leaving the list box or clicking elsewhere writes the joined
 * selection into that row's combo cell, using a Hashtable keyed by the row index held in the list
 * box Tag. On Next, SaveState writes the grid back into the RTI message through GetGridData.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using BusManagerWrapper.Lib;
using dSPACE.CANMMGUI.DSElements;

namespace BusManagerWrapper
{
    public partial class frmParityConf : BaseWizardPage, IWizardViewTransition
    {
        #region Members

        /// <summary>
        /// Maps a list box Tag (a boxed row index) to a one-element List&lt;string&gt; holding that
        /// row's comma-joined signal selection; it becomes the DataSource of that row's Signals
        /// combo cell.
        /// </summary>
        System.Collections.Hashtable m_htParitySignal;
        /// <summary>
        /// Parity choices bound to the Parity column; entry 0 ("Odd") is the default for freshly
        /// loaded database rows.
        /// </summary>
        string[] m_arrParity;

        #endregion

        # region Constructor/Destructor

        public frmParityConf()
        {
            InitializeComponent();
            m_htParitySignal = new System.Collections.Hashtable();
            m_arrParity = new string[2];
            m_arrParity[0] = "Odd";
            m_arrParity[1] = "Even";
        }

        #endregion

        #region IwizardViewTransition Members

        /// <summary>
        /// Saves only when validation passes, which IsFormControlsValid always reports. It then
        /// drops the per-row selections and resets the list box Tag to row 0. It returns true
        /// either way, so navigation never stops here.
        /// </summary>
        public bool DoNext()
        {
            if (IsFormControlsValid())
            {
                SaveState();
                m_htParitySignal.Clear();
                lstBoxSignal.Tag = 0;
            }
            return true;
        }

        public bool DoBack()
        {
            return true;
        }

        public bool DoCancel()
        {
            return true;
        }

        /// <summary>
        /// Supplies no step name and always allows finishing.
        /// </summary>
        public bool DoFinish(out string sStepName)
        {
            sStepName = string.Empty;
            return true;
        }

        public bool SupportsCancel
        {
            get
            {
                return true;
            }
        }

        public bool SupportsFinish
        {
            get
            {
                return true;
            }
        }

        public bool SupportsNext
        {
            get
            {
                return true;
            }
        }

        public bool SupportsPrevious
        {
            get
            {
                return true;
            }
        }

        public int StepIndex
        {
            get
            {
                // Position of this page in the wizard's step sequence.
                return 4;//stepindex for parity configuration
            }
        }

        /// <summary>
        /// In the new/add flows the grid is loaded only once per message and page, so edits survive
        /// Back/Next. The key is the message name plus "#" plus the form Name, e.g.
        /// "M1#frmParityConf", and LoadData marks it loaded. In the ConfigureTXMessage flow the
        /// grid is reloaded on every activation. Other graph names leave the grid untouched.
        /// </summary>
        public void WizardActivated(string sNavigationGraphName)
        {
            if ((sNavigationGraphName == "NewConfigureTXMessageWizard") || (sNavigationGraphName == "AddTXMessage"))
            {
                if (!ConfigureMessageManager.configueManagerInstance.GetScreenLoadStatus(ConfigureTXMsgController.SelectedMessage.m_sMsgName + "#" + this.Name))
                {                    
                    LoadData();
                }
            }
            else if (sNavigationGraphName == "ConfigureTXMessage")
            {
                LoadData();
            }
        }

        /// <summary>
        /// No checks are made; the page is always considered valid.
        /// </summary>
        public bool IsFormControlsValid()
        {
            bool bResult = true;
            return bResult;
        }

        /// <summary>
        /// Branches on the navigator name in the same way as LoadData, so the grid is written back
        /// to the message it was loaded from.
        /// </summary>
        public void SaveState()
        {
            if ((Controller.Navigator.Name == "NewConfigureTXMessageWizard") || (Controller.Navigator.Name == "AddTXMessage"))
            {
                string sDatabaseName = ConfigureTXMsgController.SelectedMessage.m_sMsgID;
                string sMessageName = ConfigureTXMsgController.SelectedMessage.m_sMsgName;
                // The RTI message is looked up by message name, filled from the grid and handed
                // back to the manager.
                DSRTIMessage msgRTIMessage = ConfigureMessageManager.configueManagerInstance.GetRTIMessage(sMessageName);
                GetGridData(ref msgRTIMessage);
                ConfigureMessageManager.configueManagerInstance.UpdateRTIMessage(msgRTIMessage);
            }
            else if (Controller.Navigator.Name == "ConfigureTXMessage")
            {
                string sMessageName = ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName;
                DSRTIMessage RTIMessage, updatedMessage = null;
                int iOrderindex = -1;
                // Both variables refer to the same message object, so the grid data lands on the
                // message that was just removed.
                updatedMessage = RTIMessage = ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_Settings.m_Messages[sMessageName];

                // Deleting first returns the message's position in the block's message list, so it
                // can be reinserted at the same place after updating.
                ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_Settings.m_Messages.DeleteRTIMessage(RTIMessage, out iOrderindex);

                GetGridData(ref updatedMessage);

                // The message is put back only when the delete reported a position of zero or
                // more.
                if (iOrderindex >= 0)
                {
                    ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_Settings.m_Messages.InsertMessage(updatedMessage, iOrderindex);
                }


            }
        }

        public void ClearErrorMessages()
        {
        }



        #endregion

        #region Event Handlers

        private void frmParityConf_Load(object sender, EventArgs e)
        {
        }

        private void dataGridView1_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Header clicks (row index -1) are ignored. Clicks on any column other than 3 commit and
        /// hide the list box. A click on column 3 computes a point where the list box's top edge
        /// sits at the bottom of the clicked cell, aligned with its left edge.
        /// </summary>
        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex != 3)
                {
                    ReIntializeListBox();
                    return;
                }

                int x = 0;
                int y = 0;

                // x starts at the row header width and y at the column header height, but only
                // when those headers are shown.
                if (dataGridView1.RowHeadersVisible)
                {
                    x = dataGridView1.RowHeadersWidth;
                }
                if (dataGridView1.ColumnHeadersVisible)
                {
                    y = dataGridView1.ColumnHeadersHeight;
                }
                // Adds the widths of the displayed columns left of the clicked one. With no row
                // headers and the first column displayed, column 3 gives x = 25 + 150 + 150 = 325.
                for (int i = dataGridView1.FirstDisplayedCell.ColumnIndex; i < e.ColumnIndex; i++)
                {
                    x += dataGridView1.Rows[0].Cells[i].Size.Width;
                }

                // Adds row heights from the first displayed row through the clicked row inclusive.
                // With a 23-pixel header and 22-pixel rows, clicking row 1 while row 0 is first
                // gives y = 23 + 22 + 22 = 67.
                for (int i = dataGridView1.FirstDisplayedCell.RowIndex; i <= e.RowIndex; i++)
                {
                    y += dataGridView1.Rows[i].Cells[0].Size.Height;
                }

                // When the first displayed column is scrolled partway, its hidden part is
                // subtracted. The hidden part is the full cell width minus the width of its
                // visible display rectangle.
                DataGridViewCell upperLeftCell = dataGridView1[dataGridView1.FirstDisplayedCell.ColumnIndex, e.RowIndex];
                x -= (upperLeftCell.Size.Width - dataGridView1.GetCellDisplayRectangle(upperLeftCell.ColumnIndex, upperLeftCell.RowIndex, true).Width);

                //To adjust list box width with datagridview cell width
                lstBoxSignal.Width = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Size.Width;
                // Clears any selection left from a previous row so one row's choices never carry
                // into another.
                lstBoxSignal.SelectedIndices.Clear();
                lstBoxSignal.SelectedItems.Clear();

                //To map respective datagridview row index with list box
                lstBoxSignal.Tag = e.RowIndex;

                //display list box
                lstBoxSignal.BringToFront();
                // The list box is shown before it is moved to the computed point.
                lstBoxSignal.Visible = true;
                lstBoxSignal.Location = new Point(x, y);

            }
        }

        private void lstBoxSignal_Leave(object sender, EventArgs e)
        {
            // Losing focus commits the current selection to the row stored in Tag and hides the
            // list box.
            ReIntializeListBox();
        }

        private void frmParityConf_Click(object sender, EventArgs e)
        {
            // A click on the form outside the grid commits and hides the list box as well.
            ReIntializeListBox();
        }

        private void dataGridView1_Click(object sender, EventArgs e)
        {
            // A click on the grid that is not on a cell commits and hides the list box too.
            ReIntializeListBox();
        }
        #endregion
       
        #region Helper Methods

        #region GridControl

        /// <summary>
        /// The Parity column is bound to Odd/Even before rows are filled, so the "Odd" values set
        /// in LoadGridData are valid combo items.
        /// </summary>
        void LoadData()
        {
            colParity.DataSource = m_arrParity;
            if ((Controller.Navigator.Name == "NewConfigureTXMessageWizard") || (Controller.Navigator.Name == "AddTXMessage"))
            {
                // New/add flow: rows come from the database signals of the selected message. The
                // list box and the whole Signals column share one signal name list.
                DSSignal[] dsSignal = ConfigureMessageManager.configueManagerInstance.GetSignals(Utilities.DatabaseKey, ConfigureTXMsgController.SelectedMessage.m_sMsgName);
                LoadGridData(dsSignal);

                ArrayList arrList = ConfigureMessageManager.configueManagerInstance.GetSignalList(
                                                        Utilities.DatabaseKey,
                                                        ConfigureTXMsgController.SelectedMessage.m_sMsgName);
                if (arrList != null)
                {
                    lstBoxSignal.DataSource = arrList;
                    colSignals.DataSource = arrList;
                }
                // Marks this message/page pair as loaded, so WizardActivated will not reload it
                // and overwrite edits.
                ConfigureMessageManager.configueManagerInstance.SetScreenLoadStatus(ConfigureTXMsgController.SelectedMessage.m_sMsgName + "#" + this.Name, true);

            }
            else if (Controller.Navigator.Name == "ConfigureTXMessage")
            {

                // Configure flow: rows come from the signals already stored on the RTI message.
                // The Signals column gets no shared source here; LoadGridRTIData binds each cell
                // separately.
                DSRTISignal[] dsRTISignal = ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].m_Signals.SignalList;
                LoadGridRTIData(dsRTISignal);

                ArrayList arrList = new ArrayList();

                // Fills the list box with every signal name of the selected configured message.
                for (int i = 0; i < ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.SignalList.m_arrSig.Length; i++)
                {
                    arrList.Add(ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.SignalList.m_arrSig[i].m_sSigName);
                }
                if (arrList != null)
                {
                    lstBoxSignal.DataSource = arrList;
                }
            }
        }

        /// <summary>
        /// To load data to grid
        /// </summary>
        void LoadGridData(DSSignal[] dsSignal)
        {
            //To add global signals to combobox
            ArrayList arrSignalList = ConfigureMessageManager.configueManagerInstance.GetSignalList(Utilities.DatabaseKey, ConfigureTXMsgController.SelectedMessage.m_sMsgName);

            // Rows are cleared and then exactly one row per signal is added. An empty array leaves
            // the grid empty.
            dataGridView1.Rows.Clear();
            if (dataGridView1.RowCount == 0 && dsSignal.Length > 0)
            {
                dataGridView1.Rows.Add(dsSignal.Length);
                int rowCount = 0;
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    // The index check skips any row past the signal array. rowCount walks the
                    // array in step with the grid rows.
                    if (row.Index != dsSignal.Length)
                    {
                        row.Cells[1].Value = dsSignal[rowCount].m_sSigName;
                        row.Cells[2].Value = m_arrParity[0];
                        if (arrSignalList != null)
                        {
                            // Each row's Signals cell starts on the first entry of the message's
                            // signal list.
                            row.Cells[3].Value = arrSignalList[0];
                        }
                        
                        rowCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from stored settings. The check box is ticked when the signal already
        /// has a "Par" variable. The Parity cell shows the stored parity from the numeric "Par"
        /// variable of type "str"; without it the cell is blank.
        /// </summary>
        void LoadGridRTIData(DSRTISignal[] dsRTISignal)
        {

            dataGridView1.Rows.Clear();
            if (dataGridView1.RowCount == 0 && dsRTISignal.Length > 0)
            {
                dataGridView1.Rows.Add(dsRTISignal.Length);
                int iSignalCount = 0;
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    if (row.Index != dsRTISignal.Length)
                    {
                        if (dsRTISignal[iSignalCount].m_TRCContainer.m_SignalTXSettings.m_GenericContainer["Par"] != null)
                        {
                            ((DataGridViewCheckBoxCell)row.Cells[0]).Value = true;
                        }
                        row.Cells[1].Value = dsRTISignal[iSignalCount].m_sName;
                        DSRTISignalGenericVariableNumericTemplate genericRTIVar =
                            (DSRTISignalGenericVariableNumericTemplate)dsRTISignal[iSignalCount].m_TRCContainer.m_SignalTXSettings.m_GenericContainer["Par", "str"];

                        if (genericRTIVar != null)
                        {
                            row.Cells[2].Value = genericRTIVar.m_sVal;
                            string[] arrValue = null;
                            if (genericRTIVar.m_sMultipleValues != null)
                            {

                                // The stored signal selection becomes a one-element DataSource for
                                // that cell alone, so the combo accepts it as its value.
                                arrValue = new string[1];
                                arrValue[0] = genericRTIVar.m_sMultipleValues.ToString();
                            }
                            if ((arrValue != null)
                                && (arrValue.Length > 0))
                            {
                                ((DataGridViewComboBoxCell)row.Cells[3]).DataSource = arrValue;
                                ((DataGridViewComboBoxCell)row.Cells[3]).Value = genericRTIVar.m_sMultipleValues;
                            }

                        }
                        else
                        {
                            row.Cells[2].Value = string.Empty;
                        }
                        
                        iSignalCount++;
                    }
                }
            }
        }

        /// <summary>
        /// To get data from grid
        /// </summary>
        void GetGridData(ref DSRTIMessage rtiMsg)
        {
            // Checked rows add a "Par" variable whose value is the signal name plus "_par" (e.g.
            // "Speed" gives "Speed_par") to both containers. When a parity is chosen, a numeric
            // "Par" variable is also added, carrying the parity and the selected signals.
            // Unchecked rows have both "Par" variables deleted. Signals are matched by their
            // trimmed grid name.
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (row != null)
                {
                    if (Convert.ToBoolean(row.Cells[0].Value))
                    {
                        string sSignalName = Convert.ToString(row.Cells[1].Value.ToString()).Trim();
                        DSRTISignalGenericVariableTemplate genericVar = new DSRTISignalGenericVariableTemplate();
                        genericVar.m_svariableName = "Par";
                        genericVar.m_sVal = sSignalName + "_par";
                        rtiMsg.m_Signals[sSignalName].m_TRCContainer.m_SignalTXSettings.m_GenericContainer.AddSgnTxVar(genericVar);
                        rtiMsg.m_Signals[sSignalName].m_SignalVarContainer.AddSgnTxOptVar(genericVar);

                        if (row.Cells[2].Value != null)
                        {
                            DSRTISignalGenericVariableNumericTemplate numericVar = new DSRTISignalGenericVariableNumericTemplate();

                            numericVar.m_svariableName = "Par";
                            numericVar.m_sVal = Convert.ToString(row.Cells[2].Value);
                            numericVar.m_svariableType = "str";
                            if (row.Cells[3].Value != null)
                            {
                                numericVar.m_sMultipleValues = Convert.ToString(row.Cells[3].Value);
                            }
                            else
                            {
                                // With no signals chosen, an empty string is stored rather than
                                // null.
                                numericVar.m_sMultipleValues = "";
                            }

                            rtiMsg.m_Signals[sSignalName].m_TRCContainer.m_SignalTXSettings.m_GenericContainer.AddSgnTXNVar(numericVar);
                        }
                    }
                    else if (!row.IsNewRow && !Convert.ToBoolean(row.Cells[0].Value))
                    {
                        string sSignalName = Convert.ToString(row.Cells[1].Value.ToString()).Trim();
                        rtiMsg.m_Signals[sSignalName].m_TRCContainer.m_SignalTXSettings.m_GenericContainer.DeleteSgnTXVar("Par");
                        rtiMsg.m_Signals[sSignalName].m_TRCContainer.m_SignalTXSettings.m_GenericContainer.DeleteSgnTXNVar("Par");
                    }
                }
            }
        }

        /// <summary>
        /// Reset Control
        /// </summary>
        void ReIntializeListBox()
        {

            //To update signals to hash table, if any signal is selected in the list control
            UpdateParitySignals();

            // UpdateParitySignals must run before the selection is cleared; otherwise the user's
            // choice would be lost.
            lstBoxSignal.SelectedItems.Clear();
            lstBoxSignal.SelectedIndices.Clear();
            lstBoxSignal.Visible = false;
            lstBoxSignal.SendToBack();
            // Rows.Count + 1 is beyond every row, so UpdateParitySignals skips storing anything
            // until a column 3 click sets a real row index.
            lstBoxSignal.Tag = dataGridView1.Rows.Count + 1;
        }

        /// <summary>
        /// To update signals to hashtable
        /// </summary>
        void UpdateParitySignals()
        {
            // Stores only when something is selected and Tag holds an index of an existing row.
            if ((lstBoxSignal.SelectedItems.Count > 0)
                && (lstBoxSignal.Tag != null)
                && (Convert.ToInt32(lstBoxSignal.Tag) < dataGridView1.Rows.Count))
            {
                List<string> strSignal = GetSelectedItemString();

                // Each row keeps only its latest selection, which replaces any earlier entry.
                if (!m_htParitySignal.ContainsKey(lstBoxSignal.Tag))
                {
                    m_htParitySignal.Add(lstBoxSignal.Tag, strSignal);
                }
                else
                {
                    m_htParitySignal[lstBoxSignal.Tag] = strSignal;
                }

                ((DataGridViewComboBoxCell)dataGridView1[3, Convert.ToInt32(lstBoxSignal.Tag)]).DataSource = m_htParitySignal[lstBoxSignal.Tag];
                ((DataGridViewComboBoxCell)dataGridView1[3, Convert.ToInt32(lstBoxSignal.Tag)]).Value = ((List<string>)m_htParitySignal[lstBoxSignal.Tag])[0];
                
            }
        }

        /// <summary>
        /// Get the Name of the selected Items from the Listbox as string
        /// </summary>
        /// <returns>Returns a list holding the selected item names joined by commas</returns>
        List<string> GetSelectedItemString()
        {
            // Joins the selected names with commas and no trailing comma. The countdown marks the
            // last item, e.g. "A", "B", "C" gives "A,B,C". The result is always a list with
            // exactly one string, which is empty when nothing is selected.
            List<string> strItems = new List<string>();
            string strItem = string.Empty;
            ListBox.SelectedObjectCollection objCollection = lstBoxSignal.SelectedItems;

            int iSelectedItemCount = objCollection.Count;

            foreach (object item in objCollection)
            {
                if (iSelectedItemCount > 1)
                {
                    strItem += ((string)item + ",");
                }
                else
                {
                    strItem += ((string)item);
                }
                iSelectedItemCount--;
            }

            strItems.Add(strItem);

            return strItems;
        }

        #endregion
        #endregion
    }
}
