/*
 * Provides one wizard page for a transmit message: it shows and edits the triggering settings
 * (cycle time, delay, timeout, enable, periodical) and the manipulation settings (ID, default
 * value, length, checksum algorithm). The data lives in the shared
 * ConfigureMessageManager.configueManagerInstance and ConfigureTXMsgController.SelectedMessage.
 * WizardActivated calls LoadData, which fills the controls according to Controller.Navigator.Name.
 * DoNext runs IsFormControlsValid and then SaveState. In the "NewConfigureTXMessageWizard" and
 * "AddTXMessage" flows, SaveState writes the database parameters and builds a new DSRTIMessage for
 * AddNewRTIMessages. In the "ConfigureTXMessage" flow, it edits the selected message and its TX
 * variables in place, and the m_bDoNext flag carries a late save failure back to DoNext.
 */
using System;
using System.Windows.Forms;
using dSPACE.CANMMGUI.DSElements;
using BusManagerWrapper.Lib;

namespace BusManagerWrapper
{
    /// <summary>
    /// Main class which constructs the collects user data from form.
    /// </summary>
    public class frmMessageoptions : BaseWizardPage, IWizardViewTransition
    {
        /// <summary>
        /// Container that owns the components created with it, here the ErrorProvider; Dispose
        /// releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtbxTimeOut;
        private System.Windows.Forms.Label lblTimeOut;
        private System.Windows.Forms.TextBox txtbxDelayTime;
        private System.Windows.Forms.Label lblDelayTime;
        private System.Windows.Forms.TextBox txtbxCycleTime;
        private System.Windows.Forms.Label lblCycleTime;
        private System.Windows.Forms.CheckBox chkbxMessageEnable;
        private System.Windows.Forms.CheckBox chkbxPeriodicalOn;
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// Created hidden (Visible = false), and none of the methods below read or write it.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbxMessageVariation;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkbxCheckSum;
        private System.Windows.Forms.TextBox txtbxMessageDefault;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtbxMessageID;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Offers the lengths "1" to "8" as strings; LoadData resets it to index 0 ("1"), and
        /// SaveState reads SelectedItem and converts it to Int16.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbxMessageLength;
        private System.Windows.Forms.Label lblMessageLength;
        /// <summary>
        /// Passed to every ValidateFormControls call so that the control that failed validation
        /// gets marked with the given message.
        /// </summary>
        private System.Windows.Forms.ErrorProvider _errNotifier;
        /// <summary>
        /// Bound in LoadData to the list of CRC algorithm names; it is enabled only while the
        /// checksum box is checked and a data source exists.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbxCheckSumAlgo;


        /// <summary>
        ///  Does the necessary cleanup.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only on an explicit Dispose; on the finalizer path
            // only the base class runs.
            if (disposing)
            {
                if (components != null)
                {
                    // Disposing the container also releases _errNotifier, because
                    // InitializeComponent created it with this.components.
                    components.Dispose();
                }
            }
            // The base call always runs, whether or not components was ever created.
            base.Dispose(disposing);
        }

        /// <summary>
        ///  Required method for Designer support - do not modify.
        ///  The contents of this method cannot be modified by the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtbxTimeOut = new System.Windows.Forms.TextBox();
            this.lblTimeOut = new System.Windows.Forms.Label();
            this.txtbxDelayTime = new System.Windows.Forms.TextBox();
            this.lblDelayTime = new System.Windows.Forms.Label();
            this.txtbxCycleTime = new System.Windows.Forms.TextBox();
            this.lblCycleTime = new System.Windows.Forms.Label();
            this.chkbxMessageEnable = new System.Windows.Forms.CheckBox();
            this.chkbxPeriodicalOn = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmbxCheckSumAlgo = new System.Windows.Forms.ComboBox();
            this.cmbxMessageVariation = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.chkbxCheckSum = new System.Windows.Forms.CheckBox();
            this.txtbxMessageDefault = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtbxMessageID = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbxMessageLength = new System.Windows.Forms.ComboBox();
            this.lblMessageLength = new System.Windows.Forms.Label();
            this._errNotifier = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errNotifier)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtbxTimeOut);
            this.groupBox1.Controls.Add(this.lblTimeOut);
            this.groupBox1.Controls.Add(this.txtbxDelayTime);
            this.groupBox1.Controls.Add(this.lblDelayTime);
            this.groupBox1.Controls.Add(this.txtbxCycleTime);
            this.groupBox1.Controls.Add(this.lblCycleTime);
            this.groupBox1.Controls.Add(this.chkbxMessageEnable);
            this.groupBox1.Controls.Add(this.chkbxPeriodicalOn);
            this.groupBox1.Location = new System.Drawing.Point(12, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(490, 116);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Message Triggering";
            // 
            // txtbxTimeOut
            // 
            this.txtbxTimeOut.Location = new System.Drawing.Point(357, 81);
            this.txtbxTimeOut.Name = "txtbxTimeOut";
            this.txtbxTimeOut.Size = new System.Drawing.Size(121, 20);
            this.txtbxTimeOut.TabIndex = 7;
            // 
            // lblTimeOut
            // 
            this.lblTimeOut.AutoSize = true;
            this.lblTimeOut.Location = new System.Drawing.Point(244, 85);
            this.lblTimeOut.Name = "lblTimeOut";
            this.lblTimeOut.Size = new System.Drawing.Size(56, 13);
            this.lblTimeOut.TabIndex = 6;
            this.lblTimeOut.Text = "&Time Out :";
            // 
            // txtbxDelayTime
            // 
            this.txtbxDelayTime.Location = new System.Drawing.Point(357, 50);
            this.txtbxDelayTime.Name = "txtbxDelayTime";
            this.txtbxDelayTime.Size = new System.Drawing.Size(121, 20);
            this.txtbxDelayTime.TabIndex = 5;
            // 
            // lblDelayTime
            // 
            this.lblDelayTime.AutoSize = true;
            this.lblDelayTime.Location = new System.Drawing.Point(244, 54);
            this.lblDelayTime.Name = "lblDelayTime";
            this.lblDelayTime.Size = new System.Drawing.Size(85, 13);
            this.lblDelayTime.TabIndex = 4;
            this.lblDelayTime.Text = "&DelayTime (ms) :";
            // 
            // txtbxCycleTime
            // 
            this.txtbxCycleTime.Location = new System.Drawing.Point(357, 18);
            this.txtbxCycleTime.Name = "txtbxCycleTime";
            this.txtbxCycleTime.Size = new System.Drawing.Size(121, 20);
            this.txtbxCycleTime.TabIndex = 2;
            // 
            // lblCycleTime
            // 
            this.lblCycleTime.AutoSize = true;
            this.lblCycleTime.Location = new System.Drawing.Point(244, 22);
            this.lblCycleTime.Name = "lblCycleTime";
            this.lblCycleTime.Size = new System.Drawing.Size(87, 13);
            this.lblCycleTime.TabIndex = 1;
            this.lblCycleTime.Text = "C&ycle Time (ms) :";
            // 
            // chkbxMessageEnable
            // 
            this.chkbxMessageEnable.AutoSize = true;
            this.chkbxMessageEnable.Location = new System.Drawing.Point(12, 20);
            this.chkbxMessageEnable.Name = "chkbxMessageEnable";
            this.chkbxMessageEnable.Size = new System.Drawing.Size(105, 17);
            this.chkbxMessageEnable.TabIndex = 0;
            this.chkbxMessageEnable.Text = "Message &Enable";
            this.chkbxMessageEnable.UseVisualStyleBackColor = true;
            // 
            // chkbxPeriodicalOn
            // 
            this.chkbxPeriodicalOn.AutoSize = true;
            this.chkbxPeriodicalOn.Location = new System.Drawing.Point(12, 52);
            this.chkbxPeriodicalOn.Name = "chkbxPeriodicalOn";
            this.chkbxPeriodicalOn.Size = new System.Drawing.Size(89, 17);
            this.chkbxPeriodicalOn.TabIndex = 3;
            this.chkbxPeriodicalOn.Text = "Periodical &On";
            this.chkbxPeriodicalOn.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmbxCheckSumAlgo);
            this.groupBox2.Controls.Add(this.cmbxMessageVariation);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.chkbxCheckSum);
            this.groupBox2.Controls.Add(this.txtbxMessageDefault);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.txtbxMessageID);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.cmbxMessageLength);
            this.groupBox2.Controls.Add(this.lblMessageLength);
            this.groupBox2.Location = new System.Drawing.Point(12, 133);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(490, 116);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Message Manipulations";
            // 
            // cmbxCheckSumAlgo
            // 
            this.cmbxCheckSumAlgo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxCheckSumAlgo.FormattingEnabled = true;
            this.cmbxCheckSumAlgo.Location = new System.Drawing.Point(357, 82);
            this.cmbxCheckSumAlgo.Name = "cmbxCheckSumAlgo";
            this.cmbxCheckSumAlgo.Size = new System.Drawing.Size(121, 21);
            this.cmbxCheckSumAlgo.TabIndex = 18;
            this.cmbxCheckSumAlgo.SelectedIndexChanged += new System.EventHandler(this.cmbxCheckSumAlgo_SelectedIndexChanged);
            // 
            // cmbxMessageVariation
            // 
            this.cmbxMessageVariation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxMessageVariation.FormattingEnabled = true;
            this.cmbxMessageVariation.Items.AddRange(new object[] {
            "Signal1-Signal4",
            "Signal4-Signal7",
            "Signal7-Signal10"});
            this.cmbxMessageVariation.Location = new System.Drawing.Point(357, 51);
            this.cmbxMessageVariation.Name = "cmbxMessageVariation";
            this.cmbxMessageVariation.Size = new System.Drawing.Size(121, 21);
            this.cmbxMessageVariation.TabIndex = 15;
            this.cmbxMessageVariation.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(244, 55);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "Message &Variation :";
            this.label4.Visible = false;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(244, 89);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(108, 13);
            this.label3.TabIndex = 17;
            this.label3.Text = "CheckSum &Algorithm:";
            // 
            // chkbxCheckSum
            // 
            this.chkbxCheckSum.AutoSize = true;
            this.chkbxCheckSum.Location = new System.Drawing.Point(12, 85);
            this.chkbxCheckSum.Name = "chkbxCheckSum";
            this.chkbxCheckSum.Size = new System.Drawing.Size(78, 17);
            this.chkbxCheckSum.TabIndex = 16;
            this.chkbxCheckSum.Text = "Check&Sum";
            this.chkbxCheckSum.UseVisualStyleBackColor = true;
            this.chkbxCheckSum.CheckedChanged += new System.EventHandler(this.chkbxCheckSum_CheckedChanged);
            // 
            // txtbxMessageDefault
            // 
            this.txtbxMessageDefault.Location = new System.Drawing.Point(106, 51);
            this.txtbxMessageDefault.Name = "txtbxMessageDefault";
            this.txtbxMessageDefault.Size = new System.Drawing.Size(121, 20);
            this.txtbxMessageDefault.TabIndex = 13;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(93, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "Message De&fault :";
            // 
            // txtbxMessageID
            // 
            this.txtbxMessageID.BackColor = System.Drawing.SystemColors.Window;
            this.txtbxMessageID.Location = new System.Drawing.Point(106, 19);
            this.txtbxMessageID.Name = "txtbxMessageID";
            this.txtbxMessageID.Size = new System.Drawing.Size(121, 20);
            this.txtbxMessageID.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Message ID :";
            // 
            // cmbxMessageLength
            // 
            this.cmbxMessageLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxMessageLength.FormattingEnabled = true;
            this.cmbxMessageLength.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8"});
            this.cmbxMessageLength.Location = new System.Drawing.Point(357, 19);
            this.cmbxMessageLength.Name = "cmbxMessageLength";
            this.cmbxMessageLength.Size = new System.Drawing.Size(121, 21);
            this.cmbxMessageLength.TabIndex = 11;
            // 
            // lblMessageLength
            // 
            this.lblMessageLength.AutoSize = true;
            this.lblMessageLength.Location = new System.Drawing.Point(244, 23);
            this.lblMessageLength.Name = "lblMessageLength";
            this.lblMessageLength.Size = new System.Drawing.Size(92, 13);
            this.lblMessageLength.TabIndex = 10;
            this.lblMessageLength.Text = "Message &Length :";
            // 
            // _errNotifier
            // 
            this._errNotifier.ContainerControl = this;
            // 
            // frmMessageoptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(515, 258);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "frmMessageoptions";
            this.Text = "Message Options";
            this.Load += new System.EventHandler(this.frmMessageoptions_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errNotifier)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        ///  Default Constructor
        /// </summary>
        public frmMessageoptions() : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Does process control
        /// </summary>
        /// <returns></returns>
        public bool DoNext()
        {
            // Stays false unless validation passes and SaveState runs.
            bool result = false;
            if (IsFormControlsValid())
            {
                // Runs only after every input has passed validation, so SaveState can convert the
                // ID and length without further checks.
                SaveState();
                result = true;
            }// if IsFormControlsValid
            // SaveState sets _DoNext to true at its start and back to false when no TX TRC element
            // is found. Example: with valid input but an empty TRC structure name, result is true
            // and _DoNext is false, so DoNext returns false and the wizard stays on this page.
            if (_DoNext)
                return result;
            // Reached when an earlier or the current SaveState left _DoNext false, or when
            // validation failed.
            return false;
        }

        /// <summary>
        ///  Does any cleanup required occurs when user decides to move backward
        /// </summary>
        /// <returns></returns>
        public bool DoBack()
        {
            // Going back does nothing to the values on the form or to what earlier saves wrote
            // into the manager.
            return true;
        }

        /// <summary>
        /// Does any cleanup required when the user decides to cancel the wizard.
        /// </summary>
        /// <returns></returns>
        public bool DoCancel()
        {
            // Cancel performs no rollback; whatever SaveState has already written into the manager
            // stays there.
            return true;
        }

        /// <summary>
        /// Does cleanup necessary when the user choses to finish the wizard.
        /// </summary>
        /// <param name="sStepName"></param>
        /// <returns></returns>
        public bool DoFinish(out string sStepName)
        {
            // The out parameter must be assigned; an empty step name is returned with success.
            sStepName = string.Empty;
            return true;
        }

        /// <summary>
        /// Specifies whether or not the view supports the Cancel operation.
        /// </summary>
        public bool SupportsCancel
        {
            get
            {
                // Always true; cancel is always offered on this page.
                return true;
            }
        }

        /// <summary>
        /// Specifies whether or not the view supports the Finish operation.
        /// </summary>
        public bool SupportsFinish
        {
            get
            {
                // Always true; finish is always offered on this page.
                return true;
            }
        }

        /// <summary>
        /// Specifies whether or not the view supports the Next operation.
        /// </summary>
        public bool SupportsNext
        {
            get
            {
                // Always true; whether Next actually advances is decided by DoNext.
                return true;
            }
        }

        /// <summary>
        /// Specifies whether or not the view supports the Previous operation.
        /// </summary>
        public bool SupportsPrevious
        {
            get
            {
                bool result = true;
                // Back is hidden in both the "ConfigureTXMessage" and "AddTXMessage" navigators.
                // Any other navigator, such as "NewConfigureTXMessageWizard", keeps it enabled.
                if (Controller.Navigator.Name == "ConfigureTXMessage")
                {
                    result = false;
                }
                if (Controller.Navigator.Name == "AddTXMessage")
                {
                    result = false;
                }
                // The two checks are independent, so either navigator name alone yields false.
                return result;
            }
        }

        ///
        /// <summary>
        /// Provide a 0 based step index.  If returning an IndicatorControl index, the
        /// page must implement the IndicatorControlIndexProvider interface.
        /// </summary>
        public int StepIndex
        {
            get
            {
                // Fixed zero-based position, so this page is reported as the second step.
                return 1;
            }
        }

        /// <summary>
        /// Constructs the form specific to the requirement.
        /// </summary>
        /// <param name="sNavigationGraphName"></param>
        public void WizardActivated(string sNavigationGraphName)
        {

            // In the two wizard graphs the page loads once per message. The key is the message
            // name, "#" and this form's Name, which InitializeComponent sets to
            // "frmMessageoptions". For a message "M1" the key is "M1#frmMessageoptions". LoadData
            // stores this flag, so coming back to the page keeps the user's edits instead of
            // reloading them.
            if (sNavigationGraphName == "NewConfigureTXMessageWizard" ||
                sNavigationGraphName == "AddTXMessage")
            {
                // Only asks whether the page was loaded; the flag itself is set at the end of
                // LoadData, and only when a selected message exists.
                if (!ConfigureMessageManager.configueManagerInstance.GetScreenLoadStatus(ConfigureTXMsgController.SelectedMessage.m_sMsgName + "#" + this.Name))
                {
                    // Any other graph, including "ConfigureTXMessage", reloads and overwrites the
                    // controls on every activation.
                    LoadData();
                }
            }
            else
                LoadData();
        }

        /// <summary>
        ///  Validates the form user inputs.
        /// </summary>
        /// <returns></returns>
        public bool IsFormControlsValid()
        {

            // Checks run in order and stop at the first failure, so only one control is marked per
            // attempt. Blankness is tested on the raw text here, and type validity on the trimmed
            // text below.
            if (ValidateFormControls.IsControlValueEmpty(_errNotifier, txtbxMessageID, txtbxMessageID.Text, "Value can not be blank.") == false)
            {
                return false;
            }

            // The message ID must also pass the "UINT32" check, because SaveState converts it with
            // Convert.ToInt32 in the wizard flows.
            if (ValidateFormControls.IsFieldValid(_errNotifier, txtbxMessageID, txtbxMessageID.Text.Trim(), "UINT32") == false)
            {
                return false;
            }

            // The default value is only required to be non-blank; no type check is applied to it.
            if (ValidateFormControls.IsControlValueEmpty(_errNotifier, txtbxMessageDefault, txtbxMessageDefault.Text, "Value can not be blank.") == false)
            {
                return false;
            }

            // Cycle, delay and timeout get only the "UINT32" check and no blank check; SaveState
            // reads a blank one of these as "no variable for this setting".
            if (ValidateFormControls.IsFieldValid(_errNotifier, txtbxCycleTime, txtbxCycleTime.Text.Trim(), "UINT32") == false)
            {
                return false;
            }

            if (ValidateFormControls.IsFieldValid(_errNotifier, txtbxDelayTime, txtbxDelayTime.Text.Trim(), "UINT32") == false)
            {
                return false;
            }

            if (ValidateFormControls.IsFieldValid(_errNotifier, txtbxTimeOut, txtbxTimeOut.Text.Trim(), "UINT32") == false)
            {
                return false;
            }

            // Reached only when all six checks have passed.
            return true;
        }

        /// <summary>
        /// Stores the values the form from where it is called
        /// </summary>
        public void SaveState()
        {
            // Set to true first, so that a TRC failure in an earlier attempt does not block a
            // later successful save.
            _DoNext = true;

            // In the wizard flows the database message is updated and a complete new RTI message
            // is built. The else branch edits an already configured message.
            if (Controller.Navigator.Name == "NewConfigureTXMessageWizard" || Controller.Navigator.Name == "AddTXMessage")
            {
                string m_newConfMessageId;
                // The IDs are compared as integers, so the stored string is kept when only the
                // formatting differs. Example: stored "100" and typed "0100" both convert to 100,
                // so "100" stays; typed "200" is taken trimmed.
                if (System.Convert.ToInt32(ConfigureTXMsgController.SelectedMessage.m_sMsgID) != System.Convert.ToInt32(txtbxMessageID.Text))
                    m_newConfMessageId = txtbxMessageID.Text.Trim();
                else
                    m_newConfMessageId = ConfigureTXMsgController.SelectedMessage.m_sMsgID;

                // The message name is the key into MessageList for every write below.
                string nGRABName = ConfigureTXMsgController.SelectedMessage.m_sMsgName;

                // Len, CycleT, DelayT and MsgStartValue are written without null checks, so these
                // parameters must already exist on the database message.
                ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[nGRABName]["Len"].m_sParamValue =
                          cmbxMessageLength.SelectedItem.ToString();

                ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[nGRABName]["CycleT"].m_sParamValue =
                          txtbxCycleTime.Text.Trim();

                ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[nGRABName]["DelayT"].m_sParamValue =
                          txtbxDelayTime.Text.Trim();

                ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[nGRABName]["MsgStartValue"].m_sParamValue =
                          txtbxMessageDefault.Text.Trim();

                // Tout may be missing on the database message. If so, it is added as a new "num"
                // parameter that holds the entered text, which may be empty.
                if (ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[nGRABName]["Tout"] != null)
                {
                    ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[nGRABName]["Tout"].m_sParamValue =
                              txtbxTimeOut.Text.Trim();
                }
                else
                {
                    DSMessageConfigParameter messageConfigParam = new DSMessageConfigParameter();
                    messageConfigParam.m_sParamName = "Tout";
                    messageConfigParam.m_sParamType = "num";
                    messageConfigParam.m_sParamValue = txtbxTimeOut.Text.Trim();
                    ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[nGRABName].AddMessageConfigParams(messageConfigParam);
                }

                // The trimmed typed ID is always written here, while the RTI message later gets
                // m_newConfMessageId from the comparison above.
                ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[nGRABName].m_sMsgID = txtbxMessageID.Text.Trim();
                // SelectedMessage is pointed at the updated MessageList entry, so every read of it
                // below sees the values just written.
                ConfigureTXMsgController.SelectedMessage = ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[nGRABName];


                // Starts the RTI message that AddNewRTIMessages receives at the end of this
                // branch.
                DSRTIMessage msgToAdd = new DSRTIMessage();
                // Length comes from the combo's string item ("1"–"8") converted to Int16.
                msgToAdd.m_iLen = System.Convert.ToInt16(cmbxMessageLength.SelectedItem);
                msgToAdd.m_sName = msgToAdd.m_sDBCName = ConfigureTXMsgController.SelectedMessage.m_sMsgName;
                // ECU and RECUs are read without null checks, so the selected message must carry
                // both parameters.
                msgToAdd.m_sECU = ConfigureTXMsgController.SelectedMessage["ECU"].m_sParamValue;
                msgToAdd.m_sRecECU = ConfigureTXMsgController.SelectedMessage["RECUs"].m_sParamValue;
                msgToAdd.m_DBMessage = ConfigureTXMsgController.SelectedMessage;
                msgToAdd.m_Signals = new DSRTISignalContainer();
                msgToAdd.m_iDirection = 2;
                msgToAdd.m_sDynamicMessage = bool.TrueString;
                // The count is taken from the full signal array length, before null slots are
                // skipped in the loop below.
                msgToAdd.m_Signals.m_sCount = System.Convert.ToString(ConfigureTXMsgController.SelectedMessage.SignalList.m_arrSig.Length);

                // Each non-null database signal becomes one RTI signal with fresh, empty generic,
                // TX and RX containers; only the name, the start bit and the database reference
                // are copied.
                foreach (DSSignal sig in ConfigureTXMsgController.SelectedMessage.SignalList.m_arrSig)
                {
                    // Null slots in m_arrSig are skipped and produce no RTI signal.
                    if (sig == null)
                        continue;
                    DSRTISignal rtiSignal = new DSRTISignal();
                    rtiSignal.m_SignalVarContainer = new DSRTISignalGenericSettingsContainer();
                    rtiSignal.m_TRCContainer = new DSRTISignalTRCContainer();

                    //TX Settings
                    rtiSignal.m_TRCContainer.m_SignalTXSettings = new DSRTISignalTXSettings();
                    // The nested TX generic container is created together with its parent, so each
                    // signal always has both levels.
                    rtiSignal.m_TRCContainer.m_SignalTXSettings.m_GenericContainer = new DSRTISignalTXGenericSettingsContainer();

                    //RX Settings
                    rtiSignal.m_TRCContainer.m_SignalRXSettings = new RTISignalRXSettings();
                    // Same for RX: the generic container is created right after its settings
                    // object.
                    rtiSignal.m_TRCContainer.m_SignalRXSettings.m_Container = new DSRTISignalRXGenericSettingsContainer();

                    rtiSignal.m_DBSignal = sig;
                    rtiSignal.m_sName = sig.m_sSigName;
                    rtiSignal.m_iStartBit = sig.m_iStartBit;
                    // Signals are added in the order of the database array.
                    msgToAdd.m_Signals.AddSignal(rtiSignal);
                }

                //Create a new MessageTXSettings with all required Message paremeters(Message Level) and corresponsing GenericTXSettings(Signal Level)
                msgToAdd.m_TXSettings = new DSRTIMessageTXSettings();
                // Both generic containers must exist before the TX and RX variables below are
                // added to them.
                msgToAdd.m_TXSettings.m_GenericContainer = new DSRTITXGenericSettingsContainer();

                //Create a new MessageRXSettings with all required Message paremeters(Message Level) and corresponsing GenericRXSettings(Signal Level)
                msgToAdd.m_RXSettings = new DSRTIMessageRXSettings();
                msgToAdd.m_RXSettings.m_GenericContainer = new DSRTIRXGenericSettingsContainer();

                //Get TRC Structure names
                string TRCTXStruct = ConfigureMessageManager.configueManagerInstance.GetMessageTXTRCElement(msgToAdd.m_sName);
                // The RX structure name is looked up the same way as the TX name, but only the TX
                // name is checked below.
                string TRCRXStruct = ConfigureMessageManager.configueManagerInstance.GetMessageRXTRCElement(msgToAdd.m_sName);

                // Without a TX TRC structure no variable names can be formed. The page shows a
                // message and clears _DoNext so that DoNext returns false. The database parameters
                // and the ID written above stay changed.
                if (TRCTXStruct == string.Empty)
                {
                    MessageBox.Show("Selected RTDB do not contain TRC element.", "ControlDesk", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    _DoNext = false;
                    return;
                }

                //Cycle Time
                if (txtbxCycleTime.Text.Trim() != string.Empty)
                {
                    // Each optional TX variable is added only when its input is non-blank or
                    // checked. Its fully qualified name is the TX structure name followed by the
                    // TRC name, with nothing between them. Example: structure "MsgTx" gives
                    // "MsgTx_CycleTime".
                    DSRTIGenericVariableTemplate simpleVariable = new DSRTIGenericVariableTemplate();
                    simpleVariable.m_svariableName = "CycleTime";
                    simpleVariable.m_sDisplayName = "CycleTime";
                    simpleVariable.m_sTRCVarName = "_" + simpleVariable.m_svariableName; ;
                    simpleVariable.m_sFQVariableName = TRCTXStruct + simpleVariable.m_sTRCVarName;
                    msgToAdd.m_TXSettings.m_GenericContainer.AddTXVar(simpleVariable);
                }

                //Delay extTime
                if (txtbxDelayTime.Text.Trim() != string.Empty)
                {
                    // The blank check uses the trimmed text, so a value that is only spaces
                    // creates no delay variable.
                    DSRTIGenericVariableTemplate simpleVariable = new DSRTIGenericVariableTemplate();
                    // For delay the internal name "Delay" differs from the TRC name "_DelayTime".
                    // The ConfigureTXMessage branch also creates and deletes it by "Delay", so the
                    // two flows use the same key.
                    simpleVariable.m_svariableName = "Delay"; ;
                    simpleVariable.m_sDisplayName = "DelayTime"; ;
                    simpleVariable.m_sTRCVarName = "_" + "DelayTime";
                    simpleVariable.m_sFQVariableName = TRCTXStruct + simpleVariable.m_sTRCVarName;
                    msgToAdd.m_TXSettings.m_GenericContainer.AddTXVar(simpleVariable);
                }

                //Timeout
                if (txtbxTimeOut.Text.Trim() != string.Empty)
                {
                    // The internal name "Tout" differs from the TRC name "_Timeout". The
                    // ConfigureTXMessage branch creates and deletes the variable with the same
                    // pair.
                    DSRTIGenericVariableTemplate simpleVariable = new DSRTIGenericVariableTemplate();
                    simpleVariable.m_svariableName = "Tout";
                    simpleVariable.m_sTRCVarName = "_Timeout";
                    simpleVariable.m_sDisplayName = "Tout";
                    simpleVariable.m_sFQVariableName = TRCTXStruct + simpleVariable.m_sTRCVarName;
                    msgToAdd.m_TXSettings.m_GenericContainer.AddTXVar(simpleVariable);
                }
                //Message Enable
                if (chkbxMessageEnable.Checked)
                {
                    // The "En" variable exists only when the box is checked; LoadData later ticks
                    // the enable box from the presence of this key alone.
                    DSRTIGenericVariableTemplate simpleVariable = new DSRTIGenericVariableTemplate();
                    simpleVariable.m_svariableName = "En";
                    simpleVariable.m_sTRCVarName = "_Enable";
                    simpleVariable.m_sDisplayName = "Enable";
                    simpleVariable.m_sFQVariableName = TRCTXStruct + simpleVariable.m_sTRCVarName;
                    msgToAdd.m_TXSettings.m_GenericContainer.AddTXVar(simpleVariable);

                }

                //PeriodicalOn
                if (chkbxPeriodicalOn.Checked)
                {
                    // The internal name "Cyclic" pairs with the TRC name "_PeriodicalOn"; LoadData
                    // reads the periodical box back from "Cyclic".
                    DSRTIGenericVariableTemplate simpleVariable = new DSRTIGenericVariableTemplate();
                    simpleVariable.m_svariableName = "Cyclic"; ;
                    simpleVariable.m_sTRCVarName = "_PeriodicalOn";
                    simpleVariable.m_sDisplayName = "PeriodicalOn";
                    simpleVariable.m_sFQVariableName = TRCTXStruct + simpleVariable.m_sTRCVarName;
                    msgToAdd.m_TXSettings.m_GenericContainer.AddTXVar(simpleVariable);
                }
                // CheckSum
                if (chkbxCheckSum.Checked)
                {
                    // A checksum adds two variables, "CRCSw" and "CRCAlg"; LoadData ticks the
                    // checksum box only when both are present.
                    DSRTIGenericVariableTemplate UserControlledCRCSw = new DSRTIGenericVariableTemplate();
                    UserControlledCRCSw.m_svariableName = "CRCSw";
                    UserControlledCRCSw.m_sTRCVarName = "_crc";
                    UserControlledCRCSw.m_sDisplayName = "crc";
                    UserControlledCRCSw.m_sFQVariableName = TRCTXStruct + UserControlledCRCSw.m_sTRCVarName;
                    msgToAdd.m_TXSettings.m_GenericContainer.AddTXVar(UserControlledCRCSw);


                    DSRTIGenericVariableTemplate UserControlledCRCSw1 = new DSRTIGenericVariableTemplate();
                    UserControlledCRCSw1.m_svariableName = "CRCAlg";
                    UserControlledCRCSw1.m_sTRCVarName = "_crc_algorithm";
                    UserControlledCRCSw1.m_sDisplayName = "crcalgorithm";
                    UserControlledCRCSw1.m_sFQVariableName = TRCTXStruct + UserControlledCRCSw1.m_sTRCVarName;
                    msgToAdd.m_TXSettings.m_GenericContainer.AddTXVar(UserControlledCRCSw1);

                    // Convert.ToString returns an empty string when nothing is selected. This name
                    // is what LoadData later uses to preselect the algorithm.
                    msgToAdd.m_sCRCCase= System.Convert.ToString(cmbxCheckSumAlgo.SelectedItem);
                    // Registers the chosen algorithm with the manager, in addition to storing it
                    // on the message.
                    ConfigureMessageManager.configueManagerInstance.AddToCRCList(cmbxCheckSumAlgo.SelectedItem);
                }

                // The RX time variable is added to every message, whatever the checkboxes say; it
                // is placed under the RX structure name.
                DSRTIGenericVariableTemplate simpleVariable1 = new DSRTIGenericVariableTemplate();
                simpleVariable1.m_svariableName = "Time";
                simpleVariable1.m_sDisplayName = "RX time: ";
                simpleVariable1.m_sTRCVarName = "_time";
                simpleVariable1.m_sFQVariableName = TRCRXStruct + simpleVariable1.m_sTRCVarName;
                msgToAdd.m_RXSettings.m_GenericContainer.AddRxVar(simpleVariable1);

                // The RX delta-time variable is likewise always added under the RX structure name.
                DSRTIGenericVariableTemplate simpleVariable2 = new DSRTIGenericVariableTemplate();
                simpleVariable2.m_svariableName = "DeltaTime";
                simpleVariable2.m_sDisplayName = "RX delta time: ";
                simpleVariable2.m_sTRCVarName = "_dt";
                simpleVariable2.m_sFQVariableName = TRCRXStruct + simpleVariable2.m_sTRCVarName;
                msgToAdd.m_RXSettings.m_GenericContainer.AddRxVar(simpleVariable2);

                // Raw-data editing is always switched "ON" for a newly configured message.
                msgToAdd.m_TXSettings.m_EditRawDataSettings = new DSRTIEditRawDataSettings();
                msgToAdd.m_TXSettings.m_EditRawDataSettings.m_sIsActive = "ON";
                msgToAdd.m_TXSettings.m_EditRawDataSettings.m_Switch = new DSRTIMessageVariable();


                // The switch variable is named after the message. Example: message "M1" gives
                // "M1_RAW_switch", prefixed with the TX structure name.
                msgToAdd.m_TXSettings.m_EditRawDataSettings.m_Switch.m_sIsActive = "ON";
                msgToAdd.m_TXSettings.m_EditRawDataSettings.m_Switch.m_sTRCVarName = ConfigureTXMsgController.SelectedMessage.m_sMsgName + "_RAW_switch";
                msgToAdd.m_TXSettings.m_EditRawDataSettings.m_Switch.m_sFQVariableName = TRCTXStruct + msgToAdd.m_TXSettings.m_EditRawDataSettings.m_Switch.m_sTRCVarName;
                msgToAdd.m_TXSettings.m_EditRawDataSettings.m_Switch.m_sDisplayName = "RAWswitch";

                // The raw data settings are also active, and they receive the byte map built
                // below.
                msgToAdd.m_TXSettings.m_EditRawDataSettings.m_RawDataSettings = new DSRTIRawDataTRCSettings();
                msgToAdd.m_TXSettings.m_EditRawDataSettings.m_RawDataSettings.m_sIsActive = "ON";

                // Always eight byte entries, regardless of the length chosen in cmbxMessageLength.
                DSRTIRawDataByteMap[] tmpByteMap = new DSRTIRawDataByteMap[8];
                // Indexes and names are one-based. Example: i = 0 gives index 1, TRC name
                // "<message>_RAW_byte_1" and display name "RAWswitch_1".
                for (int i = 0; i < 8; ++i)
                {
                    tmpByteMap[i] = new DSRTIRawDataByteMap();
                    tmpByteMap[i].m_iIndex = System.Convert.ToInt16(i + 1);
                    tmpByteMap[i].m_sTRCVarName = ConfigureTXMsgController.SelectedMessage.m_sMsgName + "_RAW_byte_" + System.Convert.ToString(i + 1);
                    tmpByteMap[i].m_sDisplayName = "RAWswitch_" + System.Convert.ToString(i + 1);
                    tmpByteMap[i].m_sFQVariableName = TRCTXStruct + tmpByteMap[i].m_sTRCVarName;
                }
                // The finished byte array replaces whatever ByteMap held before.
                msgToAdd.m_TXSettings.m_EditRawDataSettings.m_RawDataSettings.ByteMap = tmpByteMap;

                msgToAdd.m_TXSettings.m_RawDataDisplay = new DSRTIMessageVariable();
                // The raw data display is created but switched "OFF".
                msgToAdd.m_TXSettings.m_RawDataDisplay.m_sIsActive = "OFF";

                // The user signal manipulation variable is created empty.
                msgToAdd.m_TXSettings.m_UserSignalManip = new DSRTIMessageVariable();

                // The new message is marked read-only and configured ("1").
                msgToAdd.m_sIsReadOnly = bool.TrueString;
                msgToAdd.m_sConfigured = "1";
                // The ID and the DBC ID both come from the comparison at the start of this branch.
                msgToAdd.m_sID = msgToAdd.m_sDBCID = m_newConfMessageId;
                // The database entry is marked configured as well, so both views agree.
                ConfigureMessageManager.configueManagerInstance[Utilities.DatabaseKey].MessageList[nGRABName].m_sConfigured = "1";
                // The finished message is handed to the manager; the page keeps no reference to
                // it.
                ConfigureMessageManager.configueManagerInstance.AddNewRTIMessages(msgToAdd);
            }
            else
            {
                #region Configure Message Screen

                //Populate it in elem
                if (Controller.Navigator.Name == "ConfigureTXMessage")
                {
                    // Writes the four parameters straight onto the selected configured message,
                    // without the null checks that LoadData applies when reading them.
                    ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage["Len"].m_sParamValue = cmbxMessageLength.SelectedItem.ToString();
                    // A blank cycle time is stored as an empty parameter value; the matching TX
                    // variable is deleted further down.
                    ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage["CycleT"].m_sParamValue = txtbxCycleTime.Text.Trim();
                    ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage["DelayT"].m_sParamValue = txtbxDelayTime.Text.Trim();
                    ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage["MsgStartValue"].m_sParamValue = txtbxMessageDefault.Text.Trim();
                    //Store Timeout
                    if (ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage["Tout"] != null)
                    {
                        ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage["Tout"].m_sParamValue = txtbxTimeOut.Text.Trim();
                    }
                    else
                    {
                        DSMessageConfigParameter MsgConfigParam = new DSMessageConfigParameter();
                        MsgConfigParam.m_sParamName = "Tout";
                        MsgConfigParam.m_sParamType = "num";
                        MsgConfigParam.m_sParamValue = txtbxTimeOut.Text.Trim();
                        // As in the wizard branch, a missing timeout parameter is created with the
                        // text the user entered.
                        ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.AddMessageConfigParams(MsgConfigParam);
                    }
                    //TRC variable update
                    string nGRABName = ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName;
                    // The block's TX prefix template has its "%MsgName%" placeholder replaced by
                    // the message name. Example: a template "%MsgName%_Tx" becomes "M1_Tx" for
                    // message "M1".
                    string MsgTxTrcPrefix = ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_TRCInfo.m_trcMsgPrefixSettings.m_sTRCTXMsgPrefix;
                    MsgTxTrcPrefix = MsgTxTrcPrefix.Replace("%MsgName%", nGRABName);
                    // Each setting here is mirrored in the block's TX variables: a blank value or
                    // an unchecked box deletes the variable, otherwise it is created. The keys are
                    // the same internal names the wizard branch uses, so both flows edit the same
                    // entries.
                    if (txtbxCycleTime.Text.Trim() == string.Empty)
                    {
                        // Deletes by the internal name "CycleTime", the same name the wizard
                        // branch gives the variable.
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].
                                m_TXSettings.m_GenericContainer.DeleteTXVar("CycleTime");
                    }
                    else
                    {
                        // The arguments are the internal name, the display name, the TRC name, the
                        // message name and the resolved prefix.
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].
                                m_TXSettings.m_GenericContainer.CreateTXVar("CycleTime", "CycleTime", "_CycleTime", nGRABName, MsgTxTrcPrefix);
                    }

                    // Delay uses the internal name "Delay" and the TRC name "_DelayTime" in both
                    // deletion and creation.
                    if (txtbxDelayTime.Text.Trim() == string.Empty)
                    {
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].
                                m_TXSettings.m_GenericContainer.DeleteTXVar("Delay");
                    }
                    else
                    {
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].
                                m_TXSettings.m_GenericContainer.CreateTXVar("Delay", "DelayTime", "_DelayTime", nGRABName, MsgTxTrcPrefix);
                    }
                    //Timeout creation/deletion
                    if (txtbxTimeOut.Text.Trim() == string.Empty)
                    {
                        // Removes the timeout variable when the text is blank; the Tout parameter
                        // above is still kept, holding the empty text.
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].
                                m_TXSettings.m_GenericContainer.DeleteTXVar("Tout");
                    }
                    else
                    {
                        // The internal name "Tout" is mapped to the TRC name "_Timeout", as in the
                        // wizard flow.
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].
                                m_TXSettings.m_GenericContainer.CreateTXVar("Tout", "Tout", "_Timeout", nGRABName, MsgTxTrcPrefix);
                    }

                    //Message Enable creation/deletion
                    if (!chkbxMessageEnable.Checked)
                    {
                        // Unchecking removes "En", and on the next load the enable box comes back
                        // unchecked.
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].
                                m_TXSettings.m_GenericContainer.DeleteTXVar("En");
                    }
                    else
                    {
                        // Creation relies on CreateTXVar for a variable that may already exist.
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].
                                m_TXSettings.m_GenericContainer.CreateTXVar("En", "Enable", "_Enable", nGRABName, MsgTxTrcPrefix);
                    }

                    //PeriodicalON creation/deletion
                    if (!chkbxPeriodicalOn.Checked)
                    {
                        // "Cyclic" is the key LoadData checks for the periodical box.
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].
                                m_TXSettings.m_GenericContainer.DeleteTXVar("Cyclic");
                    }
                    else
                    {
                        // The internal name "Cyclic" maps to the TRC name "_PeriodicalOn",
                        // matching the wizard branch.
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].
                                m_TXSettings.m_GenericContainer.CreateTXVar("Cyclic", "PeriodicalOn", "_PeriodicalOn", nGRABName, MsgTxTrcPrefix);
                    }
                    //CheckSum creation/deletion
                    if (!chkbxCheckSum.Checked)
                    {
                        // Both checksum variables are always removed together, so LoadData never
                        // finds only one of them.
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].
                                m_TXSettings.m_GenericContainer.DeleteTXVar("CRCSw");

                        // The algorithm variable goes with the switch variable.
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].
                                m_TXSettings.m_GenericContainer.DeleteTXVar("CRCAlg");

                        // The block's CRC list is cleared only when no other message of the block
                        // still uses a checksum.
                        if (Array.TrueForAll(ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_Settings.m_Messages.m_arrMsg,
                                msg => msg.m_sCRCCase == null || msg.m_sName == ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName))
                        {
                            // The current message is excluded by name, so only other messages
                            // count. Example: if another message still has an m_sCRCCase, the list
                            // is kept; if none does, or the array is empty (TrueForAll returns
                            // true then), the block's CRC list becomes null.
                            ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_GeneralInfo.m_CRCContainer.CRCList = null;
                        }
                        // The message's own algorithm name is cleared, so LoadData finds no stored
                        // algorithm to preselect.
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].
                                m_sCRCCase = null;
                    }
                    else
                    {
                        // Both checksum variables are created for a checked box, matching the pair
                        // LoadData requires.
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].
                                m_TXSettings.m_GenericContainer.CreateTXVar("CRCSw", "crc", "_crc", nGRABName, MsgTxTrcPrefix);

                        // The algorithm variable uses TRC name "_crc_algorithm" and display name
                        // "crcalgorithm", the same names the wizard branch uses.
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                    m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].
                                    m_TXSettings.m_GenericContainer.CreateTXVar("CRCAlg", "crcalgorithm", "_crc_algorithm", nGRABName, MsgTxTrcPrefix);

                        // The selected algorithm is added to the block's CRC list as a new element
                        // named after the selection.
                        DSRTICRCSettings crcName = new DSRTICRCSettings();
                        crcName.m_sName = System.Convert.ToString(cmbxCheckSumAlgo.SelectedItem);
                        // The same name is stored on the message, so LoadData can reselect it
                        // later with IndexOf.
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName].
                                m_sCRCCase = System.Convert.ToString(cmbxCheckSumAlgo.SelectedItem);

                        // Adds the element to the block's CRC container; the count is synced
                        // afterwards.
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_GeneralInfo.m_CRCContainer.AddCRCElement(crcName);
                        // The count is kept equal to the CRC list length after the add and
                        // converted to Int16; CRCList is read here without a null check.
                        ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_GeneralInfo.m_CRCContainer.m_iCRCCount = System.Convert.ToInt16(ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_GeneralInfo.m_CRCContainer.CRCList.Length);
                    }
                }

                #endregion Configure Message Screen
            }
        }
        /// <summary>
        /// This is the function to clear the error messages.
        /// </summary>
        public void ClearErrorMessages()
        {
        }



        /// <summary>  LOAD_EVENT.
        ///  The LOAD_EVENT precedes the appearance of the screen and disables
        ///  the checksum algorithm selection.
        /// </summary>
        private void frmMessageoptions_Load(object sender, EventArgs e)
        {
            // The algorithm combo starts disabled; only checking the checksum box with a bound
            // data source enables it.
            this.cmbxCheckSumAlgo.Enabled = false;

        }

        /// <summary>
        /// Enables the checksum algorithm selection when the checksum is checked
        /// and disables it otherwise.
        /// </summary>
        private void chkbxCheckSum_CheckedChanged(object sender, EventArgs e)
        {
            // This handler also fires when LoadData sets Checked in code, not only on user clicks.
            if (chkbxCheckSum.Checked)
            {
                // Without a bound list the combo stays disabled even when the box is checked.
                if (cmbxCheckSumAlgo.DataSource != null)
                {
                    cmbxCheckSumAlgo.Enabled = true;
                    // Always jumps to the first algorithm. LoadData therefore reselects the stored
                    // algorithm after ticking the box.
                    cmbxCheckSumAlgo.SelectedIndex = 0;
                }

            }
            else
            {
                // Unchecking disables the combo but leaves its selection as it was.
                cmbxCheckSumAlgo.Enabled = false;
            }
        }

        /// <summary>
        /// Handles the change of the selected checksum algorithm.
        /// </summary>
        private void cmbxCheckSumAlgo_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Function to load the data in the screen when all screen  navigations are performed
        /// </summary>
        private void LoadData()
        {
            // All controls are reset first, so values from a previously shown message cannot
            // remain where the source has no value.
            txtbxCycleTime.Text = string.Empty;
            txtbxDelayTime.Text = string.Empty;
            txtbxTimeOut.Text = string.Empty;
            txtbxMessageID.Text = string.Empty;
            txtbxMessageDefault.Text = string.Empty;
            // Setting Checked to false raises CheckedChanged, which disables the algorithm combo.
            chkbxCheckSum.Checked = false;
            chkbxMessageEnable.Checked = false;
            chkbxPeriodicalOn.Checked = false;
            // Index 0 is the length "1". Only the ConfigureTXMessage branch below reads Len back,
            // so the wizard flows show this default.
            cmbxMessageLength.SelectedIndex = 0;

            // Holds the CRC names for the wizard flows; the ConfigureTXMessage flow builds its own
            // array from the block.
            string[] strCRCList;
            // The two wizard navigators share this branch; "AddTXMessage" additionally prepares
            // the CRC and TRC info first.
            if (Controller.Navigator.Name == "NewConfigureTXMessageWizard" ||
                Controller.Navigator.Name == "AddTXMessage")
            {
                // With no selected message nothing is loaded and the load flag is not set, so the
                // next activation tries again.
                if (ConfigureTXMsgController.SelectedMessage != null)
                {
                    if (Controller.Navigator.Name == "AddTXMessage")
                    {
                        // The CRC and TRC info for the add flow are set from the selected
                        // controller, the DBC name and the block's variation before the CRC name
                        // list is fetched.
                        ConfigureMessageManager.configueManagerInstance.SetCRCInfoSettingsForAddMessage(ConfigureTXMsgController.SelectedControllerName,
                                                                                                        ConfigureMessageManager.configueManagerInstance.AddMessageDBCName,
                                                                                                        ConfigureMessageManager.configueManagerInstance.AddTXMessageCANMMBlock.m_GeneralInfo.m_sVariation);

                        ConfigureMessageManager.configueManagerInstance.SetTRCInfoSettingsForAddMessage(ConfigureTXMsgController.SelectedControllerName,
                                                                                                        ConfigureMessageManager.configueManagerInstance.AddMessageDBCName,
                                                                                                        ConfigureMessageManager.configueManagerInstance.AddTXMessageCANMMBlock.m_GeneralInfo.m_sVariation);
                    }
                    // CycleT, DelayT and MsgStartValue are read without null checks, so the
                    // selected message must carry them; Tout alone is optional.
                    txtbxCycleTime.Text = ConfigureTXMsgController.SelectedMessage["CycleT"].m_sParamValue;
                    txtbxDelayTime.Text = ConfigureTXMsgController.SelectedMessage["DelayT"].m_sParamValue;
                    // A missing Tout leaves the timeout box blank from the reset above.
                    if (ConfigureTXMsgController.SelectedMessage["Tout"] != null)
                    {
                        txtbxTimeOut.Text = ConfigureTXMsgController.SelectedMessage["Tout"].m_sParamValue;
                    }
                    txtbxMessageID.Text = ConfigureTXMsgController.SelectedMessage.m_sMsgID;
                    txtbxMessageDefault.Text = ConfigureTXMsgController.SelectedMessage["MsgStartValue"].m_sParamValue;
                    // A null or empty CRC list disables both the checkbox and the combo; otherwise
                    // the names are bound and the first one is selected.
                    strCRCList = ConfigureMessageManager.configueManagerInstance.GetCRCInfoString;
                    if (strCRCList != null)
                    {
                        if (strCRCList.Length > 0)
                        {
                            // Binding a string array makes the algorithm names the combo's items.
                            this.cmbxCheckSumAlgo.DataSource = strCRCList;
                            this.cmbxCheckSumAlgo.SelectedIndex = 0;
                        }
                        else
                        {
                            //No CRC elements defined and so should disbale crc check box
                            EnableCheckSum(false, false);
                        }
                    }
                    else
                    {
                        //No CRC elements defined and so should disbale crc check box
                        EnableCheckSum(false, false);
                    }
                    // Marks this message and page as loaded; WizardActivated then skips LoadData,
                    // so the user's edits stay on the screen.
                    ConfigureMessageManager.configueManagerInstance.SetScreenLoadStatus(ConfigureTXMsgController.SelectedMessage.m_sMsgName + "#" + this.Name, true);
                }

            }
            else if (Controller.Navigator.Name == "ConfigureTXMessage")
            {
                // In this flow every parameter is null-checked, and missing ones leave the reset
                // values.
                if (ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage != null)
                {
                    if (ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage["CycleT"] != null)
                    {
                        txtbxCycleTime.Text = ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage["CycleT"].m_sParamValue;
                    }
                    if (ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage["DelayT"] != null)
                    {
                        txtbxDelayTime.Text = ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage["DelayT"].m_sParamValue;
                    }
                    if (ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage["Tout"] != null)
                    {
                        txtbxTimeOut.Text = ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage["Tout"].m_sParamValue;
                    }
                    if (ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage["Len"] != null)
                    {
                        // The stored Len string is matched against the item text. Example: "8"
                        // selects index 7; a value with no matching item keeps index 0.
                        string sLen = ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage["Len"].m_sParamValue;
                        for (int itemIndex = 0; itemIndex < cmbxMessageLength.Items.Count; itemIndex++)
                        {
                            if (cmbxMessageLength.Items[itemIndex].ToString() == sLen)
                            {
                                cmbxMessageLength.SelectedIndex = itemIndex;
                                break;
                            }
                        }
                    }
                        
                    // The ID is shown as stored, without the integer normalisation that SaveState
                    // applies.
                    txtbxMessageID.Text = ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgID;
                    if (ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage["MsgStartValue"] != null)
                    {
                            txtbxMessageDefault.Text = ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage["MsgStartValue"].m_sParamValue;
                    }

                    // The enable and periodical boxes are derived from which TX variables exist on
                    // the block's message, not from parameters.
                    if (ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock != null)
                    {
                        DSRTIMessage rtiMessage = ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                                    m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName];

                        // Both the message and its generic container must exist before any key
                        // lookup.
                        if (rtiMessage != null && rtiMessage.m_TXSettings.m_GenericContainer != null)
                        {
                            // The "En" key is the one SaveState creates or deletes.
                            if (rtiMessage.m_TXSettings.m_GenericContainer["En"] != null)
                                chkbxMessageEnable.Checked = true;

                            // The "Cyclic" key is the periodical flag.
                            if (rtiMessage.m_TXSettings.m_GenericContainer["Cyclic"] != null)
                                chkbxPeriodicalOn.Checked = true;
                        } 

                    }

                    

                    // The block's CRC objects are turned into a string array of their names.
                    if (ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_GeneralInfo.m_CRCContainer.CRCList != null)
                    {
                        DSRTICRCSettings[] crcList = ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.m_GeneralInfo.m_CRCContainer.CRCList;
                        string[] crcValues = null;
                        // For an empty list crcValues stays null, so the combo ends up with no
                        // data source.
                        if (crcList != null && crcList.Length >0)
                        {
                           
                            crcValues = new string[crcList.Length];
                            int index = 0;
                            // The names keep the order of the CRC list.
                            foreach (DSRTICRCSettings crc in crcList)
                            {
                                crcValues[index] = crc.m_sName;
                                index ++;
                            }
                        }
                        // Assigning a null array removes any earlier binding.
                        this.cmbxCheckSumAlgo.DataSource = crcValues;
                    }

                    // The checksum state and algorithm are restored only when names are bound.
                    if (cmbxCheckSumAlgo.DataSource != null)
                    {
                        int iSelectInd = -1;
                        if (ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock != null)
                        {
                            DSRTIMessage rtiMessage = ConfigureMessageManager.configueManagerInstance.ConfigureTXCANMMBlock.
                                                        m_Settings.m_Messages[ConfigureMessageManager.configueManagerInstance.SelectedConfigureTXMessage.m_sMsgName];

                            // The box is ticked only when both checksum variables exist.
                            if (rtiMessage != null && rtiMessage.m_TXSettings.m_GenericContainer != null &&
                                    rtiMessage.m_TXSettings.m_GenericContainer["CRCSw"] != null && rtiMessage.m_TXSettings.m_GenericContainer["CRCAlg"] != null)
                            {
                                
                                // Ticking raises CheckedChanged, which enables the combo and
                                // selects index 0; the stored algorithm is reapplied just below.
                                chkbxCheckSum.Checked = true;
                                
                            }

                            //Assign the CRC algorithm stored
                            if (rtiMessage.m_sCRCCase != null)
                            {
                                // IndexOf returns -1 when the stored name is not among the bound
                                // names; the selection then stays on the first item.
                                iSelectInd = cmbxCheckSumAlgo.Items.IndexOf(rtiMessage.m_sCRCCase);
                                if (iSelectInd > -1)
                                    this.cmbxCheckSumAlgo.SelectedIndex = iSelectInd;
                            }
                        }
                    }


                    // With no CRC names, both the checkbox and the combo are disabled.
                    if (cmbxCheckSumAlgo.DataSource == null)
                    {
                        cmbxCheckSumAlgo.Enabled = false;
                        chkbxCheckSum.Enabled = false;
                    }
                }

            }
        }
        /// <summary>
        /// Sets the enabled state of the checksum box and the algorithm combo in one call; LoadData
        /// passes false for both when no CRC names exist.
        /// </summary>
        private void EnableCheckSum(bool enableChkbxCheckSum, bool enableCmbxCheckSumAlgo)
        {
            // Disables or enables the checkbox only; its Checked state is left as it is.
            chkbxCheckSum.Enabled = enableChkbxCheckSum;
            // Sets the combo's state on its own, separately from the checkbox's CheckedChanged
            // logic.
            cmbxCheckSumAlgo.Enabled = enableCmbxCheckSumAlgo;
        }
        /// <summary>
        /// Shared by SaveState, which sets it, and DoNext, which reads it after saving.
        /// </summary>
        private bool _DoNext
        {
            get { return m_bDoNext; }
            set { m_bDoNext = value; }
        }
        /// <summary>
        /// Starts as true, so DoNext depends only on validation until SaveState meets an empty TX
        /// TRC structure.
        /// </summary>
        bool m_bDoNext = true;
    }
}
