/*
 * Wizard page that shows one grid row per signal of a transmit message and lets the user set each
 * signal's initial, minimum, maximum and error value. The wizard navigator's Name picks the data
 * source: the new-message wizard and the add-message flow read signals from
 * ConfigureMessageManager by database key and message name, while ConfigureTXMessage edits the
 * manager's SelectedConfigureTXMessage directly. Activation or a change of the default-type combo
 * box goes through ActionOnIndex and LoadData to LoadGrid, which fills the grid. DoNext runs
 * IsFormControlsValid and then SaveState, which writes every row back as string parameters on the
 * signal with the same name. In the new-message wizard a successful Next also records a
 * per-message load status, which LoadGrid reads later to decide whether user-defined defaults
 * start blank or show the stored values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using dSPACE.CANMMGUI;
using dSPACE.CANMMGUI.DSElements;
using BusManagerWrapper.Lib;


namespace BusManagerWrapper
{
    /// <summary>
    /// Implements IWizardViewTransition so the wizard controller can ask the page whether it may go
    /// Next, Back, Cancel or Finish; all four are reported as supported.
    /// </summary>
    public class frmSignaloptions : BaseWizardPage, IWizardViewTransition
    {
        private bool m_bLoaded = false;

        public frmSignaloptions()
        {
            InitializeComponent();
        }

        #region IWizardViewTransition Members

        /// <summary>
        /// Validates the entries of the page and saves them.
        /// </summary>
        /// <returns>true if the entries are valid.</returns>
        public bool DoNext()
        {
            bool isFormValid = false;

            if (IsFormControlsValid() == true)
            {
                // SaveState runs only after every row has passed validation, so text that fails a
                // check never reaches the message parameters; in that case the method returns
                // false.
                SaveState();
                isFormValid = true;
                // The load-status key is the message name, a '#', and this page's Name; with the
                // designer's Name, a message called M1 gives "M1#frmSignaloptions". LoadGrid reads
                // the same key when it shows user-defined defaults.
                if (Controller.Navigator.Name == "NewConfigureTXMessageWizard")
                {
                    ConfigureMessageManager.configueManagerInstance.SetScreenLoadStatus(ConfigureTXMsgController.SelectedMessage.m_sMsgName + "#" + Name, true);
                }
            }

            return isFormValid;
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
        /// Gets the name of the node to be used as last in the breadcrumb, after the wizard view completes.
        /// </summary>
        /// <returns>A node name to use in breadcrumb, if empty string is specified then breadcrumbe is cleared.</returns>
        public bool DoFinish(out string sStepName)
        {
            sStepName = string.Empty;
            return true;
        }

        /// <summary>
        /// Indicates if Cancel is supported.
        /// </summary>
        public bool SupportsCancel
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates if Finish is supported.
        /// </summary>
        public bool SupportsFinish
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates if Next is supported.
        /// </summary>
        public bool SupportsNext
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates if Back is supported.
        /// </summary>
        public bool SupportsPrevious
        {
            get { return true;}
        }

        /// <summary>
        /// Index of the contained view in the Composite View.
        /// </summary>
        public int StepIndex
        {
            get { return 2;}
        }

        /// <summary>
        /// Invoked whenever this View Object is activated .
        /// </summary>
        public void WizardActivated(string sNavigationGraphName)
        {
            if (Controller.Navigator.Name == "NewConfigureTXMessageWizard")
            {
                // In the new-message wizard, the grid reloads in whatever default mode comboBox1
                // currently shows, so a return to this page keeps the user's choice.
                ActionOnIndex(this.comboBox1.SelectedIndex, null);
            }
            else
            {
                // Every other flow loads as if DBC defaults had been chosen; for
                // ConfigureTXMessage, LoadData passes 1 to LoadGrid whatever the argument.
                LoadData(1);
            }
            
        }

        #endregion

        #region Validations

        /// <summary>
        /// To check wether Current screen contains valid Entries or not.
        /// </summary>
        /// <returns></returns>
        public bool IsFormControlsValid()
        {
            // These indexes follow the column order set in InitializeComponent: 0 signal name, 1
            // default value, 2 min, 3 max, 4 error.
            int sigColunmIndex = 1;
            int minColindex = 2;
            int maxColIndex = 3;
            int sigErrColIndex = 4;
          
            foreach (DataGridViewRow row in _dGViewSignalDefault.Rows)
            {
                // The default value must pass ValidateFormControls' UINT32 check. The first
                // failing cell scrolls into view and ends validation, so later rows are not
                // checked.
                if (ValidateFormControls.IsGridCellValid(row.Cells[sigColunmIndex], Convert.ToString(row.Cells[sigColunmIndex].Value),"UINT32") == false)
                {
                    SetFocus(row.Index, sigColunmIndex);
                    return false;
                }
              
                // comboBox2 index 2 is "Fit to Bit Ranges": min and max are checked against the
                // signal data type string that LoadGrid put in row.Tag. A row without SgnDataType
                // has a null Tag, which Convert.ToString turns into an empty string. On failure in
                // this branch the grid is not scrolled.
                if (comboBox2.SelectedIndex == 2)
                {
                    if (ValidateFormControls.IsGridCellFitToBitRange(row.Cells[minColindex], Convert.ToString(row.Cells[minColindex].Value), Convert.ToString(row.Tag)) == false)
                    {
                        return false;
                    }
                    if (ValidateFormControls.IsGridCellFitToBitRange(row.Cells[maxColIndex], Convert.ToString(row.Cells[maxColIndex].Value), Convert.ToString(row.Tag)) == false)
                    {
                        return false;
                    }
                }
                else
                {
                    // In the other two range modes, min and max only have to parse as DOUBLE.
                    if (ValidateFormControls.IsGridCellValid(row.Cells[minColindex], Convert.ToString(row.Cells[minColindex].Value),"DOUBLE") == false)
                    {
                        SetFocus(row.Index, minColindex);
                        return false;
                    }
                    if (ValidateFormControls.IsGridCellValid(row.Cells[maxColIndex], Convert.ToString(row.Cells[maxColIndex].Value),"DOUBLE") == false)
                    {
                        SetFocus(row.Index,maxColIndex);
                        return false;
                    }
                }
                // The error column is checked as DOUBLE in every range mode.
                if (ValidateFormControls.IsGridCellValid(row.Cells[sigErrColIndex], Convert.ToString(row.Cells[sigErrColIndex].Value), "DOUBLE") == false)
                {
                    SetFocus(row.Index, sigErrColIndex);
                    return false;
                }
              
            }
            return true;
        }

      
        /// <summary>
        /// Automatically crolls to invalid cell of the  grid. 
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="colIndex"></param>
        private void SetFocus(int rowIndex,int colIndex)
        {
            // Scrolls so the failing row and column become the first ones displayed; the current
            // cell and selection are not changed.
            _dGViewSignalDefault.FirstDisplayedScrollingRowIndex = rowIndex;
            _dGViewSignalDefault.FirstDisplayedScrollingColumnIndex = colIndex;
        }

        #endregion

        #region Updation in BO

        /// <summary>
        /// Copies the grid back into the message's signal parameters IniVal, Min, Max and
        /// SgnErrorValue. Each row is matched to its signal by the trimmed name in column 0, so
        /// grid names must equal the signal list keys.
        /// </summary>
        public void SaveState()
        {
            string sMsgName = string.Empty;
           
            // Both of these flows write into the message stored under Utilities.DatabaseKey in the
            // manager, not into the SelectedMessage object itself.
            if (Controller.Navigator.Name == "NewConfigureTXMessageWizard" || Controller.Navigator.Name == "AddTXMessage")
            {
                sMsgName = ConfigureTXMsgController.SelectedMessage.m_sMsgName;//selectedMessage
                if (_dGViewSignalDefault.Rows.Count > 0)
                {
                    foreach (DataGridViewRow row in _dGViewSignalDefault.Rows)
                    {
                        string SigName;
                        if (row != null)
                        {
                            SigName = Convert.ToString(row.Cells[0].Value).Trim();

                            // A null or empty cell is stored as "0". For example, "Defaults to
                            // Zero" leaves the default cell blank, and it is saved as "0".
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() != string.Empty)
                                {
                                    ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[sMsgName].SignalList[SigName]["IniVal"]).m_sParamValue = row.Cells[1].Value.ToString();
                                }
                                else
                                {
                                    ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[sMsgName].SignalList[SigName]["IniVal"]).m_sParamValue = "0";
                                }
                            }
                            else
                            {
                                ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[sMsgName].SignalList[SigName]["IniVal"]).m_sParamValue = "0";
                            }

                            // Min uses the same rule: a null or empty cell is stored as "0".
                            if (row.Cells[2].Value != null)
                            {
                                if (row.Cells[2].Value.ToString() != string.Empty) 
                                {
                                    ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[sMsgName].SignalList[SigName]["Min"]).m_sParamValue = row.Cells[2].Value.ToString();
                                }
                                else
                                {
                                    ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[sMsgName].SignalList[SigName]["Min"]).m_sParamValue = "0";
                                }
                                
                            }
                            else
                            {
                                ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[sMsgName].SignalList[SigName]["Min"]).m_sParamValue = "0";
                            }

                            // Max follows the same null or empty to "0" rule.
                            if (row.Cells[3].Value != null)
                            {
                                if (row.Cells[3].Value.ToString() != string.Empty)
                                {
                                    ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[sMsgName].SignalList[SigName]["Max"]).m_sParamValue = row.Cells[3].Value.ToString();
                                }
                                else
                                {
                                    ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[sMsgName].SignalList[SigName]["Max"]).m_sParamValue = "0";
                                }
                               
                            }
                            else
                            {
                                ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[sMsgName].SignalList[SigName]["Max"]).m_sParamValue = "0";
                            }
                            if (row.Cells[4].Value != null) 
                            {
                                // The "-" placeholder that LoadGrid shows for an empty error value
                                // is saved as "0". Any other text, including an empty string, is
                                // stored as it is.
                                if (row.Cells[4].Value.ToString().Trim() != "-")
                                {
                                    ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[sMsgName].SignalList[SigName]["SgnErrorValue"]).m_sParamValue = row.Cells[4].Value.ToString(); 
                                }
                                else
                                {
                                    ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[sMsgName].SignalList[SigName]["SgnErrorValue"]).m_sParamValue = "0";
                                }


                            }
                            else
                            {
                                ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[sMsgName].SignalList[SigName]["SgnErrorValue"]).m_sParamValue = "0";
                            }
                        }               
                    }
                }
                // Re-points SelectedMessage to the manager's entry that was just updated, so later
                // pages read the saved values.
                ConfigureTXMsgController.SelectedMessage = ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[sMsgName];
            }
            else if (Controller.Navigator.Name == "ConfigureTXMessage")
            {
                // In ConfigureTXMessage the values go into SelectedConfigureTXMessage, the same
                // object whose signal array LoadData displayed. The same null or empty to "0" rule
                // is applied through combined conditions.
                if (_dGViewSignalDefault.Rows.Count > 0)
                {
                    foreach (DataGridViewRow row in _dGViewSignalDefault.Rows)
                    {
                        string SigName;
                        if (row != null)
                        {
                            SigName = Convert.ToString(row.Cells[0].Value).Trim();
                            if (row.Cells[1].Value != null && row.Cells[1].Value.ToString() != string.Empty)
                            {
                                ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.SignalList[SigName]["IniVal"]).m_sParamValue = row.Cells[1].Value.ToString();
                            }
                            else
                            {
                                ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.SignalList[SigName]["IniVal"]).m_sParamValue = "0";
                            }
                            if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                            {
                                ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.SignalList[SigName]["Min"]).m_sParamValue = row.Cells[2].Value.ToString();
                            }
                            else
                            {
                                ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.SignalList[SigName]["Min"]).m_sParamValue = "0";
                            }
                            if (row.Cells[3].Value != null && row.Cells[3].Value.ToString() != string.Empty)
                            {
                                ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.SignalList[SigName]["Max"]).m_sParamValue = row.Cells[3].Value.ToString();
                            }
                            else
                            {
                                ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.SignalList[SigName]["Max"]).m_sParamValue = "0";
                            }

                            // Same "-" to "0" handling for the error value as in the other branch.
                            if (row.Cells[4].Value != null)
                            {
                                if (row.Cells[4].Value.ToString().Trim() != "-")
                                {
                                    ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.SignalList[SigName]["SgnErrorValue"]).m_sParamValue = row.Cells[4].Value.ToString();
                                }
                                else
                                {
                                    ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.SignalList[SigName]["SgnErrorValue"]).m_sParamValue = "0";
                                }
                            }
                            else
                            {
                                ((DSMessageConfigParameter)ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.SignalList[SigName]["SgnErrorValue"]).m_sParamValue = "0";
                            }
                        }
                       
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Clear ERROR MESSAGES
        /// </summary>
        public void ClearErrorMessages()
        {
        }

        /// <summary>
        /// Setting comboBox1 from no selection to index 1 raises SelectedIndexChanged, which locks
        /// the value columns and loads DBC defaults through ActionOnIndex. comboBox2 then starts on
        /// "Ranges from DBC".
        /// </summary>
        private void frmSignaloptions_Load(object sender, EventArgs e)
        {
            comboBox1.SelectedIndex = 1;
            comboBox2.SelectedIndex = 1;
            // The true argument makes the four value columns read-only.
            EnableColumns(true);
           


        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Indexes 0 (zero defaults) and 1 (DBC defaults) lock the value columns. Only index 2,
            // user-defined defaults, makes them editable.
            if (comboBox1.SelectedIndex == 0)
            {
                EnableColumns(true);
            }
            else if (comboBox1.SelectedIndex == 1)
            {
                EnableColumns(true);
            }
            else
            {
                EnableColumns(false);
            }
            // The grid is reloaded after every change so it matches the newly chosen default
            // source.
            ActionOnIndex(comboBox1.SelectedIndex, e);          
         
        }

       


        /// <summary>
        /// comboindex is the default-type index (0 zero, 1 DBC, 2 user-defined). A navigator name
        /// other than the three handled here leaves the grid unchanged.
        /// </summary>
        private void LoadData(int comboindex)//Member Function to load data in the grid
        {
            DSSignal[] dSigObj = null;
            DSSignal[] dDBCObj;
            if (Controller.Navigator.Name == "NewConfigureTXMessageWizard")
            {
                // The new-message wizard also fetches reference DBC signals under the key
                // "DatabaseKey#messageName", so index 1 can show DBC values next to the message's
                // own signals.
                dSigObj = ConfigureMessageManager.configueManagerInstance.GetSignals(Utilities.DatabaseKey, ConfigureTXMsgController.SelectedMessage.m_sMsgName);
                comboBox1.Visible = comboBox2.Visible = label1.Visible = label2.Visible = true;
                dDBCObj = ConfigureMessageManager.configueManagerInstance.GetReferenceDBCSignal(Utilities.DatabaseKey+"#"+ConfigureTXMsgController.SelectedMessage.m_sMsgName);
                LoadGrid(dSigObj, dDBCObj, comboindex);
            }
            else if (Controller.Navigator.Name == "AddTXMessage")
            {
                // AddTXMessage has no separate reference array, so the message's signals serve as
                // both sources. With no selected message nothing is loaded and the grid keeps its
                // earlier rows.
                if (ConfigureTXMsgController.SelectedMessage != null)
                {
                    dSigObj = ConfigureMessageManager.configueManagerInstance.GetSignals(Utilities.DatabaseKey, ConfigureTXMsgController.SelectedMessage.m_sMsgName);
                    comboBox1.Visible = comboBox2.Visible = label1.Visible = label2.Visible = true;
                    LoadGrid(dSigObj, dSigObj, comboindex);
                }
              
            }
            else if (Controller.Navigator.Name == "ConfigureTXMessage")
            {
                // The mode selectors are hidden because this flow always shows the current values
                // of the configured message.
                comboBox1.Visible = comboBox2.Visible = label1.Visible = label2.Visible = false;
                DSSignal[] array = ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.SignalList.m_arrSig;
                LoadGrid(array, array, 1);
                return;
            }
        }

        /// <summary>
        /// Rebuilds the grid with one row per entry of dsSignal, so dsSignal must not be null. Rows
        /// are filled by position, so in DBC mode dsDefaultDBCSignal needs at least as many
        /// entries, in the same order.
        /// </summary>
        public void LoadGrid(DSSignal[] dsSignal, DSSignal[] dsDefaultDBCSignal,int comboindex)
        {
            _dGViewSignalDefault.Rows.Clear();
            if (dsSignal.Length > 0)
            {
                // AllowUserToAddRows is false, so the loop below visits exactly dsSignal.Length
                // rows, and index stays in step with row.Index.
                _dGViewSignalDefault.Rows.Add(dsSignal.Length);
                int index = 0;
                foreach (DataGridViewRow row in _dGViewSignalDefault.Rows)
                {
                    if (Controller.Navigator.Name == "ConfigureTXMessage")
                    {
                        row.Cells[0].Value = dsSignal[index].m_sSigName;
                        row.Cells[1].Value = ((DSMessageConfigParameter)dsSignal[index]["IniVal"]).m_sParamValue;
                        row.Cells[2].Value = ((DSMessageConfigParameter)dsSignal[index]["Min"]).m_sParamValue;
                        row.Cells[3].Value = ((DSMessageConfigParameter)dsSignal[index]["Max"]).m_sParamValue;
                        // An empty error value is shown as "-". SaveState turns it back into "0",
                        // so an empty stored error becomes "0" after one round through this page.
                        if (((DSMessageConfigParameter)dsSignal[index]["SgnErrorValue"]).m_sParamValue != string.Empty)
                        {
                            row.Cells[4].Value = ((DSMessageConfigParameter)dsSignal[index]["SgnErrorValue"]).m_sParamValue;
                        }
                        else
                        {
                            row.Cells[4].Value = "-";
                        }
                    }
                    else
                    {
                        if (row.Index != dsSignal.Length)
                        {
                            if (comboindex == 1)
                            {
                                // In DBC mode both the name and the values come from the reference
                                // array at the same position.
                                row.Cells[0].Value = dsDefaultDBCSignal[index].m_sSigName;
                                row.Cells[1].Value = ((DSMessageConfigParameter)dsDefaultDBCSignal[index]["IniVal"]).m_sParamValue;
                                row.Cells[2].Value = ((DSMessageConfigParameter)dsDefaultDBCSignal[index]["Min"]).m_sParamValue;
                                row.Cells[3].Value = ((DSMessageConfigParameter)dsDefaultDBCSignal[index]["Max"]).m_sParamValue;

                                if (((DSMessageConfigParameter)dsDefaultDBCSignal[index]["SgnErrorValue"]).m_sParamValue != string.Empty)
                                {
                                    row.Cells[4].Value = ((DSMessageConfigParameter)dsDefaultDBCSignal[index]["SgnErrorValue"]).m_sParamValue;
                                }
                                else
                                {
                                    row.Cells[4].Value = "-";
                                }

                            }
                            else if (comboindex == 2)
                            {
                                // The status stays false until DoNext has succeeded on this page
                                // for this message, so the first visit shows blank cells. If they
                                // are left blank, SaveState stores "0" for default, min and max.
                                if (ConfigureMessageManager.configueManagerInstance.GetScreenLoadStatus(ConfigureTXMsgController.SelectedMessage.m_sMsgName + "#" + this.Name) == false)
                                {
                                    row.Cells[0].Value = dsSignal[index].m_sSigName;
                                    row.Cells[1].Value = string.Empty;
                                    row.Cells[2].Value = string.Empty;
                                    row.Cells[3].Value = string.Empty;
                                    row.Cells[4].Value ="-";
                                }
                                else
                                {
                                    row.Cells[0].Value = dsSignal[index].m_sSigName;
                                    row.Cells[1].Value = ((DSMessageConfigParameter)dsSignal[index]["IniVal"]).m_sParamValue;
                                    row.Cells[2].Value = ((DSMessageConfigParameter)dsSignal[index]["Min"]).m_sParamValue;
                                    row.Cells[3].Value = ((DSMessageConfigParameter)dsSignal[index]["Max"]).m_sParamValue;
                                    if (((DSMessageConfigParameter)dsSignal[index]["SgnErrorValue"]).m_sParamValue != string.Empty)
                                    {
                                        row.Cells[4].Value = ((DSMessageConfigParameter)dsSignal[index]["SgnErrorValue"]).m_sParamValue;
                                    }
                                    else
                                    {
                                        row.Cells[4].Value = "-";
                                    }
                                }
                            }
                            else
                            {
                                // Zero mode, and any index other than 1 or 2, leaves the default
                                // cell empty and puts "0" in min, max and error; SaveState then
                                // saves the empty default as "0".
                                row.Cells[0].Value = dsSignal[index].m_sSigName;
                                row.Cells[1].Value = string.Empty;
                                row.Cells[2].Value = "0";
                                row.Cells[3].Value = "0";
                                row.Cells[4].Value = "0";
                            }
                        }
                    }
                    // The Tag always comes from dsSignal, even when the cells came from the DBC
                    // array. It holds the data type that the fit-to-bit-range check reads.
                    if (dsSignal[index]["SgnDataType"] != null)
                    {
                        row.Tag = ((DSMessageConfigParameter)dsSignal[index]["SgnDataType"]).m_sParamValue;
                    }
                    index = index + 1;
                }
            }
        }

       
        /// <summary>
        /// Maps the default-type index to a reload.
        /// </summary>
        private void ActionOnIndex(int index,EventArgs e)
        {
            if (index == 0) // if selected zero
            {              
                LoadData(index);
            }
            else if (index == 1) // defaults from DBC
            {
                // DBC defaults are loaded only when the manager reports data; otherwise the grid
                // keeps its current rows.
                if (ConfigureMessageManager.configueManagerInstance.ContainsData())
                {
                    LoadData(index);
                }
            }
            else // 2 -- User defined defaults
            {
                LoadData(index);
            }
        }
        /// <summary>
        /// The argument is written straight to ReadOnly, so true locks the default, min, max and
        /// error columns. The signal name column is read-only from the designer in every mode.
        /// </summary>
        private void EnableColumns(bool IsEnabled)
        {
            colmDefaultValue.ReadOnly = IsEnabled;
            colMin.ReadOnly = IsEnabled;
            colMax.ReadOnly = IsEnabled;
            ColError.ReadOnly = IsEnabled;
        }

        #region Designer Part
       

        /// <summary>
        /// Disposes the component container, which owns the ErrorProvider, before the base class
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        
        /// <summary>
        /// The order of the grid columns in AddRange fixes the cell indexes 0 to 4 used throughout.
        /// The order of the combo box items fixes the mode indexes tested in ActionOnIndex,
        /// LoadGrid and IsFormControlsValid.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._dGViewSignalDefault = new System.Windows.Forms.DataGridView();
            this.label10 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this._errNotifier = new System.Windows.Forms.ErrorProvider(this.components);
            this.colmSignal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colmDefaultValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMin = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMax = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColError = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this._dGViewSignalDefault)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._errNotifier)).BeginInit();
            this.SuspendLayout();
            // 
            // _dGViewSignalDefault
            // 
            this._dGViewSignalDefault.AllowUserToAddRows = false;
            this._dGViewSignalDefault.AllowUserToResizeColumns = false;
            this._dGViewSignalDefault.AllowUserToResizeRows = false;
            this._dGViewSignalDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._dGViewSignalDefault.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this._dGViewSignalDefault.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dGViewSignalDefault.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colmSignal,
            this.colmDefaultValue,
            this.colMin,
            this.colMax,
            this.ColError});
            this._dGViewSignalDefault.Location = new System.Drawing.Point(11, 67);
            this._dGViewSignalDefault.Name = "_dGViewSignalDefault";
            this._dGViewSignalDefault.RowHeadersVisible = false;
            this._dGViewSignalDefault.Size = new System.Drawing.Size(540, 189);
            this._dGViewSignalDefault.TabIndex = 23;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(12, 48);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(140, 13);
            this.label10.TabIndex = 24;
            this.label10.Text = "U&ser-defined signal defaults:";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "Defaults to Zero",
            "Defaults from DBC",
            "User Defined Defaults"});
            this.comboBox1.Location = new System.Drawing.Point(116, 11);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(121, 21);
            this.comboBox1.TabIndex = 25;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 13);
            this.label1.TabIndex = 26;
            this.label1.Text = "Default Value Type :";
            // 
            // comboBox2
            // 
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.FormattingEnabled = true;
            this.comboBox2.Items.AddRange(new object[] {
            "User Defined Ranges",
            "Ranges from DBC",
            "Fit to Bit Ranges"});
            this.comboBox2.Location = new System.Drawing.Point(379, 11);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(121, 21);
            this.comboBox2.TabIndex = 27;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(276, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(102, 13);
            this.label2.TabIndex = 28;
            this.label2.Text = "Range Value Type :";
            // 
            // _errNotifier
            // 
            this._errNotifier.ContainerControl = this;
            // 
            // colmSignal
            // 
            this.colmSignal.HeaderText = "Signal";
            this.colmSignal.Name = "colmSignal";
            this.colmSignal.ReadOnly = true;
            this.colmSignal.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colmDefaultValue
            // 
            this.colmDefaultValue.HeaderText = "Default Value";
            this.colmDefaultValue.Name = "colmDefaultValue";
            this.colmDefaultValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colmDefaultValue.Width = 110;
            // 
            // colMin
            // 
            this.colMin.HeaderText = "Min";
            this.colMin.Name = "colMin";
            this.colMin.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colMin.Width = 80;
            // 
            // colMax
            // 
            this.colMax.HeaderText = "Max";
            this.colMax.Name = "colMax";
            this.colMax.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colMax.Width = 80;
            // 
            // ColError
            // 
            this.ColError.HeaderText = "Error";
            this.ColError.Name = "ColError";
            this.ColError.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColError.Width = 118;
            // 
            // frmSignaloptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(565, 268);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBox2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label10);
            this.Controls.Add(this._dGViewSignalDefault);
            this.Name = "frmSignaloptions";
            this.Text = "Signal Options";
            this.Load += new System.EventHandler(this.frmSignaloptions_Load);
            ((System.ComponentModel.ISupportInitialize)(this._dGViewSignalDefault)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._errNotifier)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The grid holds one row per signal, and each row's Tag holds that signal's data type
        /// string.
        /// </summary>
        private DataGridView _dGViewSignalDefault;
        private Label label10;
        /// <summary>
        /// Selects the default source: 0 zero, 1 DBC, 2 user-defined.
        /// </summary>
        private ComboBox comboBox1;
        private Label label1;
        /// <summary>
        /// Selects the range check: index 2 switches min and max to bit-range validation.
        /// </summary>
        private ComboBox comboBox2;
        private Label label2;
        private ErrorProvider _errNotifier;
        private DataGridViewTextBoxColumn colmSignal;
        private DataGridViewTextBoxColumn colmDefaultValue;
        private DataGridViewTextBoxColumn colMin;
        private DataGridViewTextBoxColumn colMax;
        private DataGridViewTextBoxColumn ColError;
        #endregion Designer Part
    }
}
