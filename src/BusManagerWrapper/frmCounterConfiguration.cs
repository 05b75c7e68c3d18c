/*
 * Shows one grid row per signal of the selected transmit message, lets the user tick signals as
 * counters and enter Start, Stop, Step, Step Length and Max values, and writes them into that
 * message's RTI signal settings. WizardActivated picks the data source by navigation graph. In the
 * new and add flows, names come from the database signals once per message, tracked by a
 * "message#page" load-status key in ConfigureMessageManager. In the ConfigureTXMessage flow the
 * grid is rebuilt from the stored RTI message on every activation. DoNext and DoFinish validate
 * the value columns as UINT32 and only then call SaveState, which maps the grid back through
 * GetGridData.
 */
using System;
using System.Windows.Forms;
using BusManagerWrapper.Lib;
using dSPACE.CANMMGUI.DSElements;

namespace BusManagerWrapper
{
    public partial class frmCounterConfiguration : BaseWizardPage, IWizardViewTransition
    {
        public frmCounterConfiguration()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true only when every value cell passes validation and the state has been saved.
        /// The step name is set whether or not validation passes.
        /// </summary>
        public bool DoFinish(out string sStepName)
        {
            bool bFinished = false;
            sStepName = " frmCounterConfiguration ";
            if (IsFormControlsValid())
            {
                SaveState();
                bFinished = true;
            }
            return bFinished;
        }

        public bool DoCancel()
        {
            return true;
        }

        /// <summary>
        /// Always returns true so navigation continues, but state is saved only when every value
        /// cell validates.
        /// </summary>
        public bool DoNext()
        {
            if (IsFormControlsValid())
            {
                SaveState();
            }
            return true;
        }

        public bool SupportsCancel
        {
            get { return true; }
        }

        public bool SupportsFinish
        {
            get { return true; }
        }

        public bool SupportsNext
        {
            get { return false; }
        }

        public bool SupportsPrevious
        {
            get { return true; }
        }

        public int StepIndex
        {
            get { return 5; }
        }

        public bool DoBack()
        {
            return true;
        }

        /// <summary>
        /// In the new and add flows the load-status key joins the message name and this page's
        /// Name, for example "Msg1#frmCounterConfiguration", so returning to the page keeps the
        /// user's edits. LoadData branches on Controller.Navigator.Name rather than on this
        /// parameter.
        /// </summary>
        public void WizardActivated(string sNavigationGraphName)
        {
            if (sNavigationGraphName == "NewConfigureTXMessageWizard" || sNavigationGraphName == "AddTXMessage")
            {
                //load only once per message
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

        public bool IsFormControlsValid()
        {
            // These indices match the designer's column order: 0 is the counter checkbox, 1 the
            // read-only signal name, and 2 to 6 are Start, Stop, Step, Step Length and Max.
            int startColumn = 2;
            int stopColumn = 3;
            int stepColumn = 4;
            int stepLengthColumn = 5;
            int maxColumn = 6;
            int[] valueColumns = new int[] { startColumn, stopColumn, stepColumn, stepLengthColumn, maxColumn };

            // Cells are checked row by row, left to right. The first failing cell is scrolled into
            // view and the check stops there.
            foreach (DataGridViewRow row in dGViewCounterConfig.Rows)
            {
                foreach (int column in valueColumns)
                {
                    if (!ValidateFormControls.IsGridCellValid(row.Cells[column], Convert.ToString(row.Cells[column].Value), "UINT32"))
                    {
                        SetFocus(row.Index, column);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Only scrolls the grid so the cell is visible; it does not change the current or selected
        /// cell.
        /// </summary>
        private void SetFocus(int rowIndex, int colIndex)
        {
            dGViewCounterConfig.FirstDisplayedScrollingRowIndex = rowIndex;
            dGViewCounterConfig.FirstDisplayedScrollingColumnIndex = colIndex;
        }

        public void SaveState()
        {
            // The new and add flows edit the message held by ConfigureMessageManager and hand it
            // back through UpdateRTIMessage.
            if (Controller.Navigator.Name == "NewConfigureTXMessageWizard" || Controller.Navigator.Name == "AddTXMessage")
            {
                string sMsgName = ConfigureTXMsgController.SelectedMessage.m_sMsgName;
                DSRTIMessage rtiMessage = ConfigureMessageManager.configueManagerInstance.GetRTIMessage(sMsgName);
                GetGridData(ref rtiMessage);
                ConfigureMessageManager.configueManagerInstance.UpdateRTIMessage(rtiMessage);
                return;
            }
            if (Controller.Navigator.Name == "ConfigureTXMessage")
            {
                string sMsgName = ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName;
                DSRTIMessage oldMessage, newMessage;
                int iMsgIndex = -1;
                // Both variables read the same entry from the block's message list. Deleting it
                // first reports its position, and the edited message is reinserted at that
                // position to keep the list order. If the reported index is negative, the edited
                // message is not put back.
                newMessage = oldMessage = ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_Settings.m_Messages[sMsgName];
                ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_Settings.m_Messages.DeleteRTIMessage(oldMessage, out iMsgIndex);
                GetGridData(ref newMessage);
                if (iMsgIndex >= 0)
                {
                    ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_Settings.m_Messages.InsertMessage(newMessage, iMsgIndex);
                }
            }
        }

        public void ClearErrorMessages()
        {
        }

        private void frmCounterConfiguration_Load(object sender, EventArgs e)
        {
        }

        private void LoadData()
        {
            if (Controller.Navigator.Name == "NewConfigureTXMessageWizard" || Controller.Navigator.Name == "AddTXMessage")
            {
                DSSignal[] signals = ConfigureMessageManager.configueManagerInstance.GetSignals(Utilities.DatabaseKey, ConfigureTXMsgController.SelectedMessage.m_sMsgName);
                LoadGridData(signals);
                // The page is marked as loaded only after the grid is filled, so later activations
                // for this message in the same flow skip LoadData.
                ConfigureMessageManager.configueManagerInstance.SetScreenLoadStatus(ConfigureTXMsgController.SelectedMessage.m_sMsgName + "#" + this.Name, true);
                return;
            }
            if (Controller.Navigator.Name == "ConfigureTXMessage")
            {
                DSRTISignal[] rtiSignals = ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].m_Signals.SignalList;
                LoadGridRTIData(rtiSignals);
            }
        }

        private void LoadGridData(DSSignal[] dsSignal)
        {
            // Value cells start as empty strings and checkboxes stay unset, so a new message
            // begins with no counters ticked.
            dGViewCounterConfig.Rows.Clear();
            if (dsSignal.Length > 0)
            {
                dGViewCounterConfig.Rows.Add(dsSignal.Length);
                int iSignalIndex = 0;
                foreach (DataGridViewRow row in dGViewCounterConfig.Rows)
                {
                    // Skips any row whose index equals the signal count, which would be a trailing
                    // new-row placeholder and has no matching signal.
                    if (row.Index != dsSignal.Length)
                    {
                        row.Cells[1].Value = dsSignal[iSignalIndex].m_sSigName;
                        row.Cells[2].Value = string.Empty;
                        row.Cells[3].Value = string.Empty;
                        row.Cells[4].Value = string.Empty;
                        row.Cells[5].Value = string.Empty;
                        row.Cells[6].Value = string.Empty;
                        iSignalIndex++;
                    }
                }
            }
        }

        private void LoadGridRTIData(DSRTISignal[] dsRtiSignal)
        {
            dGViewCounterConfig.Rows.Clear();
            if (dsRtiSignal.Length > 0)
            {
                dGViewCounterConfig.Rows.Add(dsRtiSignal.Length);
                int iSignalIndex = 0;
                foreach (DataGridViewRow row in dGViewCounterConfig.Rows)
                {
                    if (row.Index != dsRtiSignal.Length)
                    {
                        DSRTISignal signal = dsRtiSignal[iSignalIndex];
                        // The checkbox is ticked when the signal already holds a "Cnt" option
                        // variable, which is the variable GetGridData adds for ticked rows.
                        if (signal.m_SignalVarContainer["Cnt"] != null)
                        {
                            row.Cells[0].Value = true;
                        }
                        row.Cells[1].Value = signal.m_sName;
                        SetCellFromCounterVariable(row.Cells[2], signal, "cnt_Start");
                        SetCellFromCounterVariable(row.Cells[3], signal, "cnt_Stop");
                        SetCellFromCounterVariable(row.Cells[4], signal, "cnt_Step");
                        SetCellFromCounterVariable(row.Cells[5], signal, "cnt_StepLength");
                        SetCellFromCounterVariable(row.Cells[6], signal, "cnt_Max");
                        iSignalIndex++;
                    }
                }
            }
        }

        private static void SetCellFromCounterVariable(DataGridViewCell cell, DSRTISignal signal, string sVariableName)
        {
            // Looks up the variable by name with type "num", the type AddCounterVariable stores.
            // If the variable is missing, the cell keeps its previous value, which is null for
            // freshly added rows.
            DSRTISignalGenericVariableNumericTemplate variable = signal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer[sVariableName, "num"];
            if (variable != null)
            {
                cell.Value = ((DSRTISignalGenericVariableTemplate)variable).m_sVal;
            }
        }

        private void GetGridData(ref DSRTIMessage rtiMsg)
        {
            foreach (DataGridViewRow row in dGViewCounterConfig.Rows)
            {
                // Any placeholder row is skipped because it has no signal behind it.
                if (row == null || row.IsNewRow)
                    continue;

                // The trimmed name from column 1 is the key into rtiMsg.m_Signals for every add
                // and delete below.
                string sSignalName = row.Cells[1].Value.ToString().Trim();
                // Convert.ToBoolean returns false for a null value, so a checkbox that was never
                // touched counts as unticked.
                if (Convert.ToBoolean(row.Cells[0].Value))
                {
                    DSRTISignalGenericVariableTemplate counterVariable = new DSRTISignalGenericVariableTemplate();
                    counterVariable.m_svariableName = "Cnt";
                    // The counter's variable value is derived from the signal name; for example,
                    // signal "Speed" gets "Speed_cnt".
                    counterVariable.m_sVal = sSignalName + "_cnt";
                    rtiMsg.m_Signals[sSignalName].m_SignalVarContainer.AddSgnTxOptVar(counterVariable);

                    AddCounterVariable(rtiMsg, sSignalName, "cnt_Start", row.Cells[2].Value);
                    AddCounterVariable(rtiMsg, sSignalName, "cnt_Stop", row.Cells[3].Value);
                    AddCounterVariable(rtiMsg, sSignalName, "cnt_Step", row.Cells[4].Value);
                    AddCounterVariable(rtiMsg, sSignalName, "cnt_StepLength", row.Cells[5].Value);
                    AddCounterVariable(rtiMsg, sSignalName, "cnt_Max", row.Cells[6].Value);
                }
                else
                {
                    // Unticked rows drop the "Cnt" option variable and all five numeric counter
                    // variables. This means clearing a checkbox removes settings saved earlier
                    // from the message.
                    rtiMsg.m_Signals[sSignalName].m_SignalVarContainer.DeleteSgnTXOptVar("Cnt");
                    rtiMsg.m_Signals[sSignalName].m_TRCContainer.m_SignalTXSettings.m_GenericContainer.DeleteSgnTXNVar("cnt_Start");
                    rtiMsg.m_Signals[sSignalName].m_TRCContainer.m_SignalTXSettings.m_GenericContainer.DeleteSgnTXNVar("cnt_Stop");
                    rtiMsg.m_Signals[sSignalName].m_TRCContainer.m_SignalTXSettings.m_GenericContainer.DeleteSgnTXNVar("cnt_Step");
                    rtiMsg.m_Signals[sSignalName].m_TRCContainer.m_SignalTXSettings.m_GenericContainer.DeleteSgnTXNVar("cnt_StepLength");
                    rtiMsg.m_Signals[sSignalName].m_TRCContainer.m_SignalTXSettings.m_GenericContainer.DeleteSgnTXNVar("cnt_Max");
                }
            }
        }

        private static void AddCounterVariable(DSRTIMessage rtiMsg, string sSignalName, string sVariableName, object value)
        {
            // A null cell adds nothing for that name. An empty string, which LoadGridData puts in
            // every value cell, is still stored as a value.
            if (value == null)
                return;

            DSRTISignalGenericVariableNumericTemplate variable = new DSRTISignalGenericVariableNumericTemplate();
            ((DSRTISignalGenericVariableTemplate)variable).m_svariableName = sVariableName;
            ((DSRTISignalGenericVariableTemplate)variable).m_sVal = Convert.ToString(value);
            // The "num" type must match the lookup key in SetCellFromCounterVariable; otherwise
            // the saved values would not reload into the grid.
            variable.m_svariableType = "num";
            variable.m_sMultipleValues = "";
            rtiMsg.m_Signals[sSignalName].m_TRCContainer.m_SignalTXSettings.m_GenericContainer.AddSgnTXNVar(variable);
        }
    }
}
