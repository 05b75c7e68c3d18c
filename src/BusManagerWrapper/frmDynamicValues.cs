/*
 * Lists one row per signal of the selected transmit message, with a check box, a value and a
 * countdown column, and writes the checked rows back into the message's signal settings.
 * WizardActivated fills the grid through LoadData: from database signals when the navigator is
 * "NewConfigureTXMessageWizard" or "AddTXMessage", or from the existing message in the block when
 * it is "ConfigureTXMessage". DoNext validates the value and countdown cells, then SaveState
 * fetches the message and hands it to GetGridData. GetGridData adds "DynVal", "DynValCntd" and
 * "Const" variables for checked rows and deletes them for unchecked ones. LoadData, SaveState and
 * GetGridData each test Controller.Navigator.Name separately to choose where the message and trace
 * path come from.
 */
using System;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.UIProcess;
using dSPACE.CANMMGUI.DSElements;
using System.Data.SqlClient;
using BusManagerWrapper.Lib;

namespace BusManagerWrapper
{
    public partial class frmDynamicValues : BaseWizardPage, IWizardViewTransition
    {
        public frmDynamicValues()
        {
            InitializeComponent();
        }

      

      
        #region IWizardViewTransition Members
        /// <summary>
        /// Returns true only after IsFormControlsValid passes and SaveState has run; on the first
        /// invalid cell the grid is scrolled to it and false is returned with nothing saved.
        /// </summary>
        public bool DoNext()
        {
            bool ret = false;

            if (IsFormControlsValid())
            {
                SaveState();
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Returns true without calling SaveState, so edits made on this page are not written back
        /// when going back.
        /// </summary>
        public bool DoBack()
        {
            return true;
        }

        public bool DoCancel()
        {
            return true;
        }

        /// <summary>
        /// Like DoBack and DoCancel, this returns true without saving; only DoNext persists the
        /// grid.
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

        /// <summary>
        /// Fixed position of this page in the wizard sequence.
        /// </summary>
        public int StepIndex
        {
            get { return 3; }
        }

        #endregion

        /// <summary>
        /// In the two wizard graphs the grid loads only while the load status for
        /// "MessageName#PageName" is false; LoadData sets it to true, so later activations for the
        /// same message keep the user's edits. "ConfigureTXMessage" always reloads from the block,
        /// and any other graph name leaves the grid as it is.
        /// </summary>
        public void WizardActivated(string sNavigationGraphName)
        {

            if (sNavigationGraphName == "NewConfigureTXMessageWizard" ||
                sNavigationGraphName == "AddTXMessage")
            {
                if (!ConfigureMessageManager.configueManagerInstance.
                    GetScreenLoadStatus(ConfigureTXMsgController.SelectedMessage.m_sMsgName + "#" + this.Name))
                {
                    LoadData();
                }
            }
            else if (sNavigationGraphName == "ConfigureTXMessage")
            {
                LoadData();
            }
      
        }
        #region " Helper Functions "
        /// <summary>
        /// Validates the inputs from form controls
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsFormControlsValid()
        {
            // Column indices follow the designer's AddRange order: 0 check box, 1 signal, 2 value,
            // 3 countdown.
            int iCellIndex1 = 2;
            int iCellIndex2 = 3;

            foreach (DataGridViewRow row  in dGViewDynamicValues.Rows)
            {
                // Every row is validated as UINT32, checked or not; Convert.ToString turns a null
                // cell into an empty string before validation, and the loop returns at the first
                // failing cell.
                if (!ValidateFormControls.IsGridCellValid(row.Cells[iCellIndex1], 
                    System.Convert.ToString(row.Cells[iCellIndex1].Value), 
                    "UINT32"))
                {
                    SetFocus(row.Index, iCellIndex1);
                    return false;
                }

                // The countdown cell is only reached once the same row's value cell has passed.
                if (!ValidateFormControls.IsGridCellValid(row.Cells[iCellIndex2], 
                    System.Convert.ToString(row.Cells[iCellIndex2].Value), 
                    "UINT32"))
                {
                    SetFocus(row.Index, iCellIndex2);
                    return false;
                }
                
            }
           return true;
        }
        /// <summary>
        /// Only scrolls the failing row and column into view; it does not change the current or
        /// selected cell.
        /// </summary>
        private void SetFocus(int rowIndex, int colIndex)
        {
            dGViewDynamicValues.FirstDisplayedScrollingRowIndex = rowIndex;
            dGViewDynamicValues.FirstDisplayedScrollingColumnIndex = colIndex;
        }
        /// <summary>
        /// Both branches end with the message updated through GetGridData; if the navigator name
        /// matches neither branch, nothing is saved.
        /// </summary>
        public void SaveState()
        {
            //check the screen is from addmessage wizard screen set or configure message set
            if (Controller.Navigator.Name == "NewConfigureTXMessageWizard" ||
                Controller.Navigator.Name == "AddTXMessage")
            {
                string sKey = ConfigureTXMsgController.SelectedMessage.m_sMsgName +
                      "#" + ConfigureTXMsgController.SelectedMessage.m_sMsgID;
                string sMsgID = ConfigureTXMsgController.SelectedMessage.m_sMsgID;
                string sMsgName = ConfigureTXMsgController.SelectedMessage.m_sMsgName;

                // Wizard branch: the message is fetched by name, filled from the grid and then
                // stored back with UpdateRTIMessage.
                DSRTIMessage dsRTIMessage = ConfigureMessageManager.configueManagerInstance.GetRTIMessage(sMsgName);
                GetGridData(ref dsRTIMessage);
                ConfigureMessageManager.configueManagerInstance.UpdateRTIMessage(dsRTIMessage);
            }
            else if (Controller.Navigator.Name == "ConfigureTXMessage")
            {
                string sMsgName = ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName;
                string sMsgID = ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgID;
                               
                DSRTIMessage dsRTIMessage;
                int index = -1;
                // Configure branch: the message is looked up by its ID converted to int, so a
                // non-numeric ID makes Convert.ToInt32 throw before anything is removed.
                dsRTIMessage = ConfigureMessageManager.configueManagerInstance.
                    ConfigureTXCANMMBlock.m_Settings.m_Messages[System.Convert.ToInt32(sMsgID)];
                DSRTIMessage dsUpdatedRTIMessage = dsRTIMessage;
                // Removes the message from the list and returns its position in index, which
                // starts at -1, so a negative result skips the reinsert below.
                ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_Settings.
                m_Messages.DeleteRTIMessage(dsRTIMessage, out index);
                // The finally block puts the message back at its old position even when
                // GetGridData throws, for example on "TRC Element not found", so the message is
                // not left out of the list.
                try
                {
                    GetGridData(ref dsUpdatedRTIMessage);
                }
                finally
                {
                    if (index >= 0)
                    {
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_Settings.m_Messages.InsertMessage(dsUpdatedRTIMessage, index);
                    }
                }
            }

        }

        /// <summary>
        /// The trace path prefix is built before any row is touched, so a missing path throws with
        /// the message unchanged.
        /// </summary>
        private void GetGridData(ref DSRTIMessage dsRTIMessage)
        {
            string sfqMsgPath = string.Empty;

            if (Controller.Navigator.Name == "NewConfigureTXMessageWizard" ||
                    Controller.Navigator.Name == "AddTXMessage")
            {
                sfqMsgPath = ConfigureMessageManager.configueManagerInstance.GetMessageTXTRCElement(dsRTIMessage.m_sName);
            }
            else if (Controller.Navigator.Name == "ConfigureTXMessage")
            { 
                    // The block's TX prefix is a template: a prefix "Model/%MsgName%/" for message
                    // "Speed" gives "Model/Speed/".
                    sfqMsgPath = ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                        m_TRCInfo.m_trcMsgPrefixSettings.m_sTRCTXMsgPrefix;
                    sfqMsgPath = sfqMsgPath.Replace("%MsgName%", dsRTIMessage.m_sName);
            }

            // Also reached when the navigator name matches neither branch, because the path stays
            // empty.
            if (sfqMsgPath == string.Empty)
            {
                throw new Exception("TRC Element not found");
            }

            // Checked rows add variables and unchecked rows delete them, so every row of the grid
            // is applied on each save.
            foreach (DataGridViewRow row in dGViewDynamicValues.Rows)
            {                
                if (row != null)
                {
                    if (System.Convert.ToBoolean(row.Cells[0].Value) == true)
                    {
                        // The trimmed signal name is the key into m_Signals, so it must match a
                        // signal of the message exactly.
                        string sSigName = row.Cells[1].Value.ToString().Trim();
                        DSRTISignalGenericVariableTemplate tpDynVal = new DSRTISignalGenericVariableTemplate();
                        tpDynVal.m_svariableName = "DynVal"; ;
                        tpDynVal.m_sVal = sSigName + "_dynvalue";
                        // The prefix is joined to the name with no separator: signal "Rpm" gives
                        // value "Rpm_dynvalue" and path prefix + "Rpm_dynvalue", so any separator
                        // has to end the prefix.
                        tpDynVal.s_FQTracePath = sfqMsgPath + tpDynVal.m_sVal;

                        dsRTIMessage.m_Signals[sSigName].m_TRCContainer.m_SignalTXSettings.m_GenericContainer.AddSgnTxVar(tpDynVal);

                        // LoadGridData and LoadGridRTIData store string.Empty rather than null in
                        // empty cells, so rows they filled enter this block even with no text.
                        if (row.Cells[2].Value != null)
                        {
                            tpDynVal = new DSRTISignalGenericVariableTemplate();
                            tpDynVal.m_svariableName = "DynVal"; ;
                            tpDynVal.m_sVal = System.Convert.ToString(row.Cells[2].Value);
                            dsRTIMessage.m_Signals[sSigName].m_SignalVarContainer.AddSgnTxOptVar(tpDynVal);

                            // This numeric "num" template is what LoadGridRTIData reads back
                            // through the ["DynVal", "num"] lookup to refill the value column.
                            DSRTISignalGenericVariableNumericTemplate tpDynValN = new DSRTISignalGenericVariableNumericTemplate();
                            tpDynValN.m_svariableName = "DynVal"; ;
                            tpDynValN.m_sVal = System.Convert.ToString(row.Cells[2].Value);
                            tpDynValN.m_svariableType = "num";
                            tpDynValN.m_sMultipleValues = string.Empty;
                            dsRTIMessage.m_Signals[sSigName].m_TRCContainer.m_SignalTXSettings.m_GenericContainer.AddSgnTXNVar(tpDynValN);
                        }
                        
                        // Same three-part pattern as "DynVal", for the countdown: trace variable
                        // "Rpm_dyncount", then an optional and a numeric variable taken from
                        // column 3.
                        DSRTISignalGenericVariableTemplate tpDynValCntdn = new DSRTISignalGenericVariableTemplate();
                        tpDynValCntdn.m_svariableName = "DynValCntd";
                        tpDynValCntdn.m_sVal = sSigName + "_dyncount";
                        tpDynValCntdn.s_FQTracePath = sfqMsgPath + tpDynValCntdn.m_sVal;

                        dsRTIMessage.m_Signals[sSigName].m_TRCContainer.
                        m_SignalTXSettings.m_GenericContainer.AddSgnTxVar(tpDynValCntdn);

                        if (row.Cells[3].Value != null)
                        {
                            tpDynValCntdn = new DSRTISignalGenericVariableTemplate();
                            tpDynValCntdn.m_svariableName = "DynValCntd";
                            tpDynValCntdn.m_sVal = System.Convert.ToString(row.Cells[3].Value);
                            dsRTIMessage.m_Signals[sSigName].m_SignalVarContainer.AddSgnTxOptVar(tpDynValCntdn);

                            DSRTISignalGenericVariableNumericTemplate tpDynValCntdnN = new DSRTISignalGenericVariableNumericTemplate();
                            tpDynValCntdnN.m_svariableName = "DynValCntd"; ;
                            tpDynValCntdnN.m_sVal = System.Convert.ToString(row.Cells[3].Value);
                            tpDynValCntdnN.m_svariableType = "num";
                            tpDynValCntdnN.m_sMultipleValues = string.Empty;
                            dsRTIMessage.m_Signals[sSigName].m_TRCContainer.m_SignalTXSettings.m_GenericContainer.AddSgnTXNVar(tpDynValCntdnN);
                        }

                        // The "Const" trace variable uses the bare signal name as its value, so
                        // its path is the prefix followed by the signal name.
                        DSRTISignalGenericVariableTemplate tpConst = new DSRTISignalGenericVariableTemplate();
                        tpConst.m_svariableName = "Const"; ;
                        tpConst.m_sVal = sSigName;
                        tpConst.s_FQTracePath = sfqMsgPath + tpConst.m_sVal;

                        dsRTIMessage.m_Signals[sSigName].m_TRCContainer.m_SignalTXSettings.m_GenericContainer.AddSgnTxVar(tpConst);
                    }
                    else if (System.Convert.ToBoolean(row.Cells[0].Value) == false)
                    {
                        // Convert.ToBoolean(null) is false, so a check box that was never set
                        // lands here as well.
                        string sSigName = row.Cells[1].Value.ToString().Trim();
                        // Removes the "DynVal" and "DynValCntd" trace variables, their numeric
                        // counterparts and the "Const" trace variable.
                        dsRTIMessage.m_Signals[sSigName].m_TRCContainer.
                            m_SignalTXSettings.m_GenericContainer.DeleteSgnTXVar("DynVal");

                        dsRTIMessage.m_Signals[sSigName].m_TRCContainer.
                            m_SignalTXSettings.m_GenericContainer.DeleteSgnTXVar("DynValCntd");

                        dsRTIMessage.m_Signals[sSigName].m_TRCContainer.
                            m_SignalTXSettings.m_GenericContainer.DeleteSgnTXNVar("DynVal");

                        dsRTIMessage.m_Signals[sSigName].m_TRCContainer.
                            m_SignalTXSettings.m_GenericContainer.DeleteSgnTXNVar("DynValCntd");

                        dsRTIMessage.m_Signals[sSigName].m_TRCContainer.
                            m_SignalTXSettings.m_GenericContainer.DeleteSgnTXVar("Const");
                    }
                }
            }  
        }
        public void ClearErrorMessages()
        {
        }
       

        #endregion

        private void frmDynamicValues_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The wizard branch reads signal definitions from the database and marks this page loaded
        /// for the message; the configure branch reads the signals of the message already in the
        /// block, looked up by name.
        /// </summary>
        private void LoadData()
        {
            if (Controller.Navigator.Name == "NewConfigureTXMessageWizard" ||
                Controller.Navigator.Name == "AddTXMessage")
            {
                DSSignal[] dsSignal = ConfigureMessageManager.configueManagerInstance.
                    GetSignals(Utilities.DatabaseKey, ConfigureTXMsgController.SelectedMessage.m_sMsgName);

                LoadGridData(dsSignal);

                ConfigureMessageManager.configueManagerInstance.
                    SetScreenLoadStatus(ConfigureTXMsgController.SelectedMessage.m_sMsgName + "#" + this.Name, true);
            }
            else if (Controller.Navigator.Name == "ConfigureTXMessage")
            {
                DSRTISignal[] dsRTISignals = ConfigureMessageManager.configueManagerInstance.
                    ConfigureTXCANMMBlock.m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.
                    SelectedConfigureTXMessage.m_sMsgName].m_Signals.SignalList;

                LoadGridRTIData(dsRTISignals);
            }
        }

        /// <summary>
        /// Rows start unchecked, with empty value and countdown cells.
        /// </summary>
        private void LoadGridData(DSSignal[] dsSignal)
        {
            dGViewDynamicValues.Rows.Clear();

            if (dsSignal.Length > 0)
            {
                // Adds all rows in one call; since AllowUserToAddRows is false there is no extra
                // new row, so each row index is below Length and i stays equal to row.Index.
                dGViewDynamicValues.Rows.Add(dsSignal.Length);
                int i = 0;

                foreach (DataGridViewRow row in dGViewDynamicValues.Rows)
                {
                    if (row.Index != dsSignal.Length)
                    {
                        row.Cells[1].Value = dsSignal[i].m_sSigName;
                        row.Cells[2].Value = string.Empty;
                        row.Cells[3].Value = string.Empty;
                        i++;
                    }
                }
            }
        }
        /// <summary>
        /// Refills the grid from variables that GetGridData stored earlier, so a saved message
        /// shows its previous choices.
        /// </summary>
        private void LoadGridRTIData(DSRTISignal[] dsRTISignals)
        {
            dGViewDynamicValues.Rows.Clear();

            if (dsRTISignals.Length > 0)
            {
                dGViewDynamicValues.Rows.Add(dsRTISignals.Length);
                int i = 0;

                foreach (DataGridViewRow row in dGViewDynamicValues.Rows)
                {
                    if (row.Index != dsRTISignals.Length)
                    {
                        // A row is checked if either the "DynVal" or the "DynValCntd" variable
                        // exists; otherwise its check box keeps a null value and reads as
                        // unchecked.
                        if ((dsRTISignals[i].m_TRCContainer.m_SignalTXSettings.m_GenericContainer["DynVal"] != null)
                            || (dsRTISignals[i].m_TRCContainer.m_SignalTXSettings.m_GenericContainer["DynValCntd"] != null))
                        {
                            ((DataGridViewCheckBoxCell)(row.Cells[0])).Value = true;
                        }

                        row.Cells[1].Value = dsRTISignals[i].m_sName;

                        // The value comes from the numeric "num" variable; without it the cell is
                        // set to an empty string.
                        if (dsRTISignals[i].m_TRCContainer.m_SignalTXSettings.m_GenericContainer["DynVal",
                            "num"] != null)
                        {
                            DSRTISignalGenericVariableNumericTemplate dsRTISignalGenericVariableNumericTemplateDynVal =
                                dsRTISignals[i].m_TRCContainer.m_SignalTXSettings.m_GenericContainer["DynVal",
                                "num"];

                            if (dsRTISignalGenericVariableNumericTemplateDynVal != null)
                            {
                                row.Cells[2].Value = dsRTISignalGenericVariableNumericTemplateDynVal.m_sVal;
                            }
                        }
                        else
                        {
                            row.Cells[2].Value = string.Empty;
                        }

                        // The countdown cell follows the same rule using the "DynValCntd" numeric
                        // variable.
                        if (dsRTISignals[i].m_TRCContainer.m_SignalTXSettings.m_GenericContainer["DynValCntd",
                             "num"] != null)
                        {
                            DSRTISignalGenericVariableNumericTemplate dsRTISignalGenericVariableNumericTemplateCountdown =
                                dsRTISignals[i].m_TRCContainer.m_SignalTXSettings.m_GenericContainer["DynValCntd",
                                "num"];

                            if (dsRTISignalGenericVariableNumericTemplateCountdown != null)
                            {
                                row.Cells[3].Value = dsRTISignalGenericVariableNumericTemplateCountdown.m_sVal;
                            }
                        }
                        else
                        {
                            row.Cells[3].Value = string.Empty;
                        }
                      
                        i++;
                    }
                }   
            } 
        }
    }
}
