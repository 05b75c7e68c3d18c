/*
 * Windows Forms dialog that edits one set of CAN replay settings: a log file path ending in .csv
 * or .asc, a repeat mode (auto repeat, a number of passes, or an interval in seconds) and an
 * activate flag. In edit mode the Load handler fills the controls from ReplaySettingsData through
 * ReCreateReplaySettings, with m_bIsReCreating set so that the change handlers do not mark the
 * settings as modified. On OK, ValidateForm must succeed first; then GetValuesForSettings copies
 * control values into the private fields, and GetCANReplaySettings builds a new
 * DsCANReplaySettingsData from those fields plus the controller and filter IDs given to the
 * constructor. The caller then reads DialogResult, ReplaySettingsData and
 * IsReplaySettingsModified.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using Microsoft.Win32;

namespace BusManagerWrapper
{
	public class DsCANReplayDlg : System.Windows.Forms.Form
    {
        //General Replay Settings Variables
        public string m_LogFIleName = string.Empty;
        /// <summary>
        /// These general fields are a staging area: GetValuesForSettings writes them from the
        /// controls and GetCANReplaySettings copies them into the settings object, so the two must
        /// be called in that order.
        /// </summary>
        private string m_sCSVFilePath = string.Empty;
        private double m_dGeneralInterval;
        /// <summary>
        /// Stored as uint but copied into the settings object through an int cast; validation keeps
        /// accepted values within Int32 range.
        /// </summary>
        private uint m_dGeneralPasses  ;
        /// <summary>
        /// Holds "AutoRepeat", "Passes", "Interval" or an empty string; ReCreateReplaySettings
        /// compares against the same literals, so the spellings must stay identical in both places.
        /// </summary>
        private string m_sGeneralRepeatType = string.Empty;
        private bool m_bActivate;
        private bool m_bAutoRepeat;

        //This Object Will Hold All The CANReplaySettings Object and Will be Serialized To A Byte Array
        private DsCANReplaySettingsData m_oCANReplaySettingsData;
        //This Object is Used to Serialize/DeSerialize the DsCANReplaySettings
        private DsCANReplaySettingsHandler m_oCANReplaySettingsHandler;

        //Flag Indicating Whether Capture List is Modified
        private bool m_bIsReplaySettingsModified;

        //Flag to captures the sate when the form is creating.
        private bool m_bIsReCreating   ;
        //String Builder object to accumulate the error text and display it to user.
        private System.Text.StringBuilder m_sbFormValidationText;

        /// <summary>
        /// Checked in DsCANReplayDlg_Load; only EActor.EActor_Edit makes the dialog restore
        /// existing settings.
        /// </summary>
        private EActor m_Actor;

        //strings to store controller and filter id
        private string m_sControllerID   = string.Empty;
        /// <summary>
        /// Neither ID is shown in any control; both pass unchanged from the constructor into the
        /// built settings object.
        /// </summary>
        private string m_sFilterID  = string.Empty;

        private System.ComponentModel.IContainer components;
        private CustomTextBox.CustomTextBox custPrePostTrigger;
        private System.Windows.Forms.RadioButton rdbtnPositiveEdge;
        private System.Windows.Forms.RadioButton rdbtnPreTriggers;
        private System.Windows.Forms.GroupBox grpboxTriggerSettings;
        private CustomTextBox.CustomTextBox custLevel_Trigger;
        private System.Windows.Forms.GroupBox grpboxEdge;
        private System.Windows.Forms.RadioButton rdbtnNegativeEdge;
        private System.Windows.Forms.CheckBox chkBoxTriggerOnSignal;
        private System.Windows.Forms.GroupBox grpboxTrigger;
        private System.Windows.Forms.RadioButton rdbtnPostTriggers;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtWholeVarPath;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.RadioButton rdbtnInterval;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.GroupBox grpBaxGeneralSettings;
        private System.Windows.Forms.CheckBox chkboxActivate;
        private System.Windows.Forms.GroupBox grpRepeat;
        private CustomTextBox.CustomTextBox custInterval;
        private System.Windows.Forms.Label label1;
        private CustomTextBox.CustomTextBox custPasses;
        private System.Windows.Forms.RadioButton rdbtnPasses;
        private System.Windows.Forms.RadioButton rdbtnAutoRepeat;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtLogFile;
        private System.Windows.Forms.Button btnLogFile;
        private Button btnOk;

        /// <summary>
        /// With this constructor the IDs stay empty and m_Actor keeps the enum's default value.
        /// </summary>
        public DsCANReplayDlg()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        /// <summary>
        /// Sets only the IDs and actor; for edit mode the caller must also assign
        /// ReplaySettingsData before the form loads, because Load reads it.
        /// </summary>
        public DsCANReplayDlg(string ControllerID,string FilterID, EActor DialogActor)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            //Initialize the Strings ControllerID and FilterID
            m_sControllerID = ControllerID;
            m_sFilterID = FilterID;
            //SetActor
            m_Actor = DialogActor;
        }
		
        /// <summary>
        /// Releases the designer container and its components when disposing is true, then lets the
        /// base Form release its own resources.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.rdbtnPositiveEdge = new System.Windows.Forms.RadioButton();
            this.rdbtnPreTriggers = new System.Windows.Forms.RadioButton();
            this.grpboxTriggerSettings = new System.Windows.Forms.GroupBox();
            this.custLevel_Trigger = new CustomTextBox.CustomTextBox();
            this.grpboxEdge = new System.Windows.Forms.GroupBox();
            this.rdbtnNegativeEdge = new System.Windows.Forms.RadioButton();
            this.chkBoxTriggerOnSignal = new System.Windows.Forms.CheckBox();
            this.grpboxTrigger = new System.Windows.Forms.GroupBox();
            this.custPrePostTrigger = new CustomTextBox.CustomTextBox();
            this.rdbtnPostTriggers = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.txtWholeVarPath = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.rdbtnInterval = new System.Windows.Forms.RadioButton();
            this.btnApply = new System.Windows.Forms.Button();
            this.grpBaxGeneralSettings = new System.Windows.Forms.GroupBox();
            this.chkboxActivate = new System.Windows.Forms.CheckBox();
            this.grpRepeat = new System.Windows.Forms.GroupBox();
            this.custInterval = new CustomTextBox.CustomTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.custPasses = new CustomTextBox.CustomTextBox();
            this.rdbtnPasses = new System.Windows.Forms.RadioButton();
            this.rdbtnAutoRepeat = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.txtLogFile = new System.Windows.Forms.TextBox();
            this.btnLogFile = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.grpboxTriggerSettings.SuspendLayout();
            this.grpboxEdge.SuspendLayout();
            this.grpboxTrigger.SuspendLayout();
            this.grpBaxGeneralSettings.SuspendLayout();
            this.grpRepeat.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdbtnPositiveEdge
            // 
            this.rdbtnPositiveEdge.AutoSize = true;
            this.rdbtnPositiveEdge.Checked = true;
            this.rdbtnPositiveEdge.Location = new System.Drawing.Point(105, 15);
            this.rdbtnPositiveEdge.Name = "rdbtnPositiveEdge";
            this.rdbtnPositiveEdge.Size = new System.Drawing.Size(90, 17);
            this.rdbtnPositiveEdge.TabIndex = 1;
            this.rdbtnPositiveEdge.TabStop = true;
            this.rdbtnPositiveEdge.Text = "Posi&tive Edge";
            this.rdbtnPositiveEdge.UseVisualStyleBackColor = true;
            this.rdbtnPositiveEdge.CheckedChanged += new System.EventHandler(this.rdbtnPositiveEdge_CheckedChanged);
            // 
            // rdbtnPreTriggers
            // 
            this.rdbtnPreTriggers.AutoSize = true;
            this.rdbtnPreTriggers.Checked = true;
            this.rdbtnPreTriggers.Location = new System.Drawing.Point(105, 16);
            this.rdbtnPreTriggers.Name = "rdbtnPreTriggers";
            this.rdbtnPreTriggers.Size = new System.Drawing.Size(87, 17);
            this.rdbtnPreTriggers.TabIndex = 0;
            this.rdbtnPreTriggers.TabStop = true;
            this.rdbtnPreTriggers.Text = "P&re trigger[s] ";
            this.rdbtnPreTriggers.UseVisualStyleBackColor = true;
            this.rdbtnPreTriggers.CheckedChanged += new System.EventHandler(this.rdbtnPreTriggers_CheckedChanged);
            // 
            // grpboxTriggerSettings
            // 
            this.grpboxTriggerSettings.Controls.Add(this.custLevel_Trigger);
            this.grpboxTriggerSettings.Controls.Add(this.grpboxEdge);
            this.grpboxTriggerSettings.Controls.Add(this.chkBoxTriggerOnSignal);
            this.grpboxTriggerSettings.Controls.Add(this.grpboxTrigger);
            this.grpboxTriggerSettings.Controls.Add(this.label7);
            this.grpboxTriggerSettings.Controls.Add(this.txtWholeVarPath);
            this.grpboxTriggerSettings.Controls.Add(this.label9);
            this.grpboxTriggerSettings.Cursor = System.Windows.Forms.Cursors.Default;
            this.grpboxTriggerSettings.Enabled = false;
            this.grpboxTriggerSettings.Location = new System.Drawing.Point(11, 197);
            this.grpboxTriggerSettings.Name = "grpboxTriggerSettings";
            this.grpboxTriggerSettings.Size = new System.Drawing.Size(420, 189);
            this.grpboxTriggerSettings.TabIndex = 7;
            this.grpboxTriggerSettings.TabStop = false;
            this.grpboxTriggerSettings.Text = "Trigger Settings";
            // 
            // custLevel_Trigger
            // 
            this.custLevel_Trigger.errProvider = null;
            this.custLevel_Trigger.Location = new System.Drawing.Point(139, 69);
            this.custLevel_Trigger.Masked = CustomTextBox.Mask.DecimalPositive;
            this.custLevel_Trigger.Name = "custLevel_Trigger";
            this.custLevel_Trigger.Size = new System.Drawing.Size(39, 20);
            this.custLevel_Trigger.TabIndex = 4;
            this.custLevel_Trigger.Text = "0";
            this.custLevel_Trigger.TextChanged += new System.EventHandler(this.custLevel_Trigger_TextChanged);
            // 
            // grpboxEdge
            // 
            this.grpboxEdge.Controls.Add(this.rdbtnNegativeEdge);
            this.grpboxEdge.Controls.Add(this.rdbtnPositiveEdge);
            this.grpboxEdge.Location = new System.Drawing.Point(28, 140);
            this.grpboxEdge.Name = "grpboxEdge";
            this.grpboxEdge.Size = new System.Drawing.Size(355, 38);
            this.grpboxEdge.TabIndex = 8;
            this.grpboxEdge.TabStop = false;
            this.grpboxEdge.Text = "Edge";
            // 
            // rdbtnNegativeEdge
            // 
            this.rdbtnNegativeEdge.AutoSize = true;
            this.rdbtnNegativeEdge.Location = new System.Drawing.Point(207, 15);
            this.rdbtnNegativeEdge.Name = "rdbtnNegativeEdge";
            this.rdbtnNegativeEdge.Size = new System.Drawing.Size(96, 17);
            this.rdbtnNegativeEdge.TabIndex = 0;
            this.rdbtnNegativeEdge.Text = "&Negative Edge";
            this.rdbtnNegativeEdge.UseVisualStyleBackColor = true;
            this.rdbtnNegativeEdge.CheckedChanged += new System.EventHandler(this.rdbtnNegativeEdge_CheckedChanged);
            // 
            // chkBoxTriggerOnSignal
            // 
            this.chkBoxTriggerOnSignal.AutoSize = true;
            this.chkBoxTriggerOnSignal.Location = new System.Drawing.Point(9, 19);
            this.chkBoxTriggerOnSignal.Name = "chkBoxTriggerOnSignal";
            this.chkBoxTriggerOnSignal.Size = new System.Drawing.Size(108, 17);
            this.chkBoxTriggerOnSignal.TabIndex = 0;
            this.chkBoxTriggerOnSignal.Text = "Trigger On Si&gnal";
            this.chkBoxTriggerOnSignal.UseVisualStyleBackColor = true;
            this.chkBoxTriggerOnSignal.CheckedChanged += new System.EventHandler(this.chkBoxTriggerOnSignal_CheckedChanged_1);
            // 
            // grpboxTrigger
            // 
            this.grpboxTrigger.Controls.Add(this.custPrePostTrigger);
            this.grpboxTrigger.Controls.Add(this.rdbtnPreTriggers);
            this.grpboxTrigger.Controls.Add(this.rdbtnPostTriggers);
            this.grpboxTrigger.Location = new System.Drawing.Point(28, 98);
            this.grpboxTrigger.Name = "grpboxTrigger";
            this.grpboxTrigger.Size = new System.Drawing.Size(355, 38);
            this.grpboxTrigger.TabIndex = 7;
            this.grpboxTrigger.TabStop = false;
            this.grpboxTrigger.Text = "Trigger";
            // 
            // custPrePostTrigger
            // 
            this.custPrePostTrigger.errProvider = null;
            this.custPrePostTrigger.Location = new System.Drawing.Point(312, 13);
            this.custPrePostTrigger.Masked = CustomTextBox.Mask.DecimalNegative;
            this.custPrePostTrigger.Name = "custPrePostTrigger";
            this.custPrePostTrigger.Size = new System.Drawing.Size(37, 20);
            this.custPrePostTrigger.TabIndex = 2;
            this.custPrePostTrigger.Text = "0";
            this.custPrePostTrigger.TextChanged += new System.EventHandler(this.custPrePostTrigger_TextChanged);
            // 
            // rdbtnPostTriggers
            // 
            this.rdbtnPostTriggers.AutoSize = true;
            this.rdbtnPostTriggers.Location = new System.Drawing.Point(207, 16);
            this.rdbtnPostTriggers.Name = "rdbtnPostTriggers";
            this.rdbtnPostTriggers.Size = new System.Drawing.Size(92, 17);
            this.rdbtnPostTriggers.TabIndex = 1;
            this.rdbtnPostTriggers.Text = "P&ost trigger[s] ";
            this.rdbtnPostTriggers.UseVisualStyleBackColor = true;
            this.rdbtnPostTriggers.CheckedChanged += new System.EventHandler(this.rdbtnPostTriggers_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(28, 44);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(105, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "&Whole variable path:";
            // 
            // txtWholeVarPath
            // 
            this.txtWholeVarPath.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtWholeVarPath.AllowDrop = true;
            this.txtWholeVarPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWholeVarPath.Location = new System.Drawing.Point(139, 43);
            this.txtWholeVarPath.Name = "txtWholeVarPath";
            this.txtWholeVarPath.Size = new System.Drawing.Size(241, 20);
            this.txtWholeVarPath.TabIndex = 2;
            this.txtWholeVarPath.TextChanged += new System.EventHandler(this.txtWholeVarPath_TextChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(28, 72);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(36, 13);
            this.label9.TabIndex = 3;
            this.label9.Text = "L&evel:";
            // 
            // btnHelp
            // 
            this.btnHelp.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHelp.Location = new System.Drawing.Point(356, 402);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 11;
            this.btnHelp.Text = "&Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(264, 402);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // rdbtnInterval
            // 
            this.rdbtnInterval.AutoSize = true;
            this.rdbtnInterval.Location = new System.Drawing.Point(73, 60);
            this.rdbtnInterval.Name = "rdbtnInterval";
            this.rdbtnInterval.Size = new System.Drawing.Size(63, 17);
            this.rdbtnInterval.TabIndex = 9;
            this.rdbtnInterval.TabStop = true;
            this.rdbtnInterval.Text = "&Interval:";
            this.rdbtnInterval.UseVisualStyleBackColor = true;
            this.rdbtnInterval.CheckedChanged += new System.EventHandler(this.rdbtnInterval_CheckedChanged);
            // 
            // btnApply
            // 
            this.btnApply.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.Location = new System.Drawing.Point(172, 402);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 9;
            this.btnApply.Text = "&Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // grpBaxGeneralSettings
            // 
            this.grpBaxGeneralSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.grpBaxGeneralSettings.Controls.Add(this.chkboxActivate);
            this.grpBaxGeneralSettings.Controls.Add(this.grpRepeat);
            this.grpBaxGeneralSettings.Controls.Add(this.label3);
            this.grpBaxGeneralSettings.Controls.Add(this.txtLogFile);
            this.grpBaxGeneralSettings.Controls.Add(this.btnLogFile);
            this.grpBaxGeneralSettings.Location = new System.Drawing.Point(11, 13);
            this.grpBaxGeneralSettings.Name = "grpBaxGeneralSettings";
            this.grpBaxGeneralSettings.Size = new System.Drawing.Size(420, 176);
            this.grpBaxGeneralSettings.TabIndex = 6;
            this.grpBaxGeneralSettings.TabStop = false;
            this.grpBaxGeneralSettings.Text = "General Settings";
            // 
            // chkboxActivate
            // 
            this.chkboxActivate.AutoSize = true;
            this.chkboxActivate.Location = new System.Drawing.Point(10, 153);
            this.chkboxActivate.Name = "chkboxActivate";
            this.chkboxActivate.Size = new System.Drawing.Size(65, 17);
            this.chkboxActivate.TabIndex = 7;
            this.chkboxActivate.Text = "Acti&vate";
            this.chkboxActivate.UseVisualStyleBackColor = true;
            this.chkboxActivate.CheckedChanged += new System.EventHandler(this.chkboxActivate_CheckedChanged);
            // 
            // grpRepeat
            // 
            this.grpRepeat.Controls.Add(this.rdbtnInterval);
            this.grpRepeat.Controls.Add(this.custInterval);
            this.grpRepeat.Controls.Add(this.label1);
            this.grpRepeat.Controls.Add(this.custPasses);
            this.grpRepeat.Controls.Add(this.rdbtnPasses);
            this.grpRepeat.Controls.Add(this.rdbtnAutoRepeat);
            this.grpRepeat.Location = new System.Drawing.Point(10, 44);
            this.grpRepeat.Name = "grpRepeat";
            this.grpRepeat.Size = new System.Drawing.Size(373, 103);
            this.grpRepeat.TabIndex = 6;
            this.grpRepeat.TabStop = false;
            this.grpRepeat.Text = "Repeat";
            // 
            // custInterval
            // 
            this.custInterval.errProvider = null;
            this.custInterval.Location = new System.Drawing.Point(157, 60);
            this.custInterval.Masked = CustomTextBox.Mask.DecimalPositive;
            this.custInterval.Name = "custInterval";
            this.custInterval.Size = new System.Drawing.Size(40, 20);
            this.custInterval.TabIndex = 4;
            this.custInterval.Text = "1";
            this.custInterval.TextChanged += new System.EventHandler(this.custInterval_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(199, 67);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "second[s]";
            // 
            // custPasses
            // 
            this.custPasses.errProvider = null;
            this.custPasses.Location = new System.Drawing.Point(157, 34);
            this.custPasses.Masked = CustomTextBox.Mask.DigitPositive;
            this.custPasses.Name = "custPasses";
            this.custPasses.Size = new System.Drawing.Size(40, 20);
            this.custPasses.TabIndex = 2;
            this.custPasses.Text = "1";
            this.custPasses.TextChanged += new System.EventHandler(this.custPasses_TextChanged);
            // 
            // rdbtnPasses
            // 
            this.rdbtnPasses.AutoSize = true;
            this.rdbtnPasses.Checked = true;
            this.rdbtnPasses.Location = new System.Drawing.Point(73, 37);
            this.rdbtnPasses.Name = "rdbtnPasses";
            this.rdbtnPasses.Size = new System.Drawing.Size(62, 17);
            this.rdbtnPasses.TabIndex = 1;
            this.rdbtnPasses.TabStop = true;
            this.rdbtnPasses.Text = "&Passes:";
            this.rdbtnPasses.UseVisualStyleBackColor = true;
            this.rdbtnPasses.CheckedChanged += new System.EventHandler(this.rdbtnPasses_CheckedChanged);
            // 
            // rdbtnAutoRepeat
            // 
            this.rdbtnAutoRepeat.AutoSize = true;
            this.rdbtnAutoRepeat.Location = new System.Drawing.Point(73, 17);
            this.rdbtnAutoRepeat.Name = "rdbtnAutoRepeat";
            this.rdbtnAutoRepeat.Size = new System.Drawing.Size(85, 17);
            this.rdbtnAutoRepeat.TabIndex = 0;
            this.rdbtnAutoRepeat.Text = "A&uto Repeat";
            this.rdbtnAutoRepeat.UseVisualStyleBackColor = true;
            this.rdbtnAutoRepeat.CheckedChanged += new System.EventHandler(this.rdbtnAutoRepeat_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Log &File:";
            // 
            // txtLogFile
            // 
            this.txtLogFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLogFile.Location = new System.Drawing.Point(83, 18);
            this.txtLogFile.Name = "txtLogFile";
            this.txtLogFile.Size = new System.Drawing.Size(269, 20);
            this.txtLogFile.TabIndex = 1;
            this.txtLogFile.TextChanged += new System.EventHandler(this.txtLogFile_TextChanged);
            // 
            // btnLogFile
            // 
            this.btnLogFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLogFile.Location = new System.Drawing.Point(356, 15);
            this.btnLogFile.Name = "btnLogFile";
            this.btnLogFile.Size = new System.Drawing.Size(32, 23);
            this.btnLogFile.TabIndex = 2;
            this.btnLogFile.Text = "...";
            this.btnLogFile.UseVisualStyleBackColor = true;
            this.btnLogFile.Click += new System.EventHandler(this.btnLogFile_Click);
            // 
            // btnOk
            // 
            this.btnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(80, 402);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 8;
            this.btnOk.Text = "O&K";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // DsCANReplayDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(443, 439);
            this.Controls.Add(this.grpboxTriggerSettings);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.grpBaxGeneralSettings);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DsCANReplayDlg";
            this.ShowIcon = false;
            this.Text = "CAN Replay Settings";
            this.Load += new System.EventHandler(this.DsCANReplayDlg_Load);
            this.grpboxTriggerSettings.ResumeLayout(false);
            this.grpboxTriggerSettings.PerformLayout();
            this.grpboxEdge.ResumeLayout(false);
            this.grpboxEdge.PerformLayout();
            this.grpboxTrigger.ResumeLayout(false);
            this.grpboxTrigger.PerformLayout();
            this.grpBaxGeneralSettings.ResumeLayout(false);
            this.grpBaxGeneralSettings.PerformLayout();
            this.grpRepeat.ResumeLayout(false);
            this.grpRepeat.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        #region EnableDisable Controls
        /// <summary>
        /// Toggles every direct child of the trigger group except chkBoxTriggerOnSignal, so the
        /// checkbox stays usable to switch the rest back on.
        /// </summary>
        private void EnableDisableControls(bool action)
        {
            foreach (Control controls in grpboxTriggerSettings.Controls)
            {
                if (!controls.Equals(chkBoxTriggerOnSignal))
                    controls.Enabled = action;
            }
        }
        #endregion

        /// <summary>
        /// Returns the browse-selected path, not the current text of txtLogFile.
        /// </summary>
        public string LogFileName
        {
            get
            {
                return m_LogFIleName;
            }
        }

        /// <summary>
        /// OK button click event. Calls the Form Validation & populate the variables with corresponding controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            //Validate the form and close it only if validation succeeds
            if (ValidateForm())
            {
                //Get the Values for all the Replay Settings and Assign it to the Local Variables
                GetValuesForSettings();
                //Assign Replay Settings Values to the Object
                GetCANReplaySettings();
                // Setting DialogResult before Close makes ShowDialog return OK to the caller; the
                // Cancel path instead relies on btnCancel.DialogResult set in InitializeComponent.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        #region Replay Settings Data
        /// <summary>
        /// This Object CanReplay Settings Data will hold all the Settings data and will be serialized to byte array
        /// </summary>
        public DsCANReplaySettingsData ReplaySettingsData
        {
            // Holds whatever the caller assigned for edit mode until OK replaces it with a newly
            // built object.
            get
            {
                return m_oCANReplaySettingsData;
            }
            set
            {
                m_oCANReplaySettingsData = value;
            }
        }

        /// <summary>
        /// This is to Create CustomObject CanReplayClassSettings
        /// </summary>
        public void GetCANReplaySettings()
        {
            //Create CanReplayClassSettings. This will Hold all the Settings data and will be serialized to Byte Array
            m_oCANReplaySettingsData = new DsCANReplaySettingsData();

            //Assign General Settings Values to the CanReplaySettings Object
            m_oCANReplaySettingsData.ControllerID = m_sControllerID;
            // The object is always new, so a caller holding the previous instance does not see
            // these values.
            m_oCANReplaySettingsData.FilterID = m_sFilterID;
            m_oCANReplaySettingsData.CSVFilePath = m_sCSVFilePath;
            m_oCANReplaySettingsData.GeneralInterval = m_dGeneralInterval;
            m_oCANReplaySettingsData.General_RepeatType = m_sGeneralRepeatType;
            // Safe narrowing in practice: m_dGeneralPasses is either 1 or a value that
            // IsInt32ValueInRange accepted.
            m_oCANReplaySettingsData.GeneralPasses = (int)m_dGeneralPasses;
            m_oCANReplaySettingsData.General_Activate = m_bActivate;
            m_oCANReplaySettingsData.GeneralAutoRepeat = m_bAutoRepeat;
        }

        /// <summary>
        /// ReCreate the Replay Settings
        /// </summary>
        /// <param name="a_CANReplaySettingsData"></param>
        public void ReCreateReplaySettings(DsCANReplaySettingsData a_CANReplaySettingsData)
        {
            // A null argument leaves every control at its designer default (Passes checked, passes
            // 1, interval 1).
            if (a_CANReplaySettingsData != null)
            {
                //Set the Flag to indicate that recreation is in progress
                m_bIsReCreating = true;

                //Assign General Settings Values to the Corresponding Controls
                txtLogFile.Text = a_CANReplaySettingsData.CSVFilePath;

                // Each radio is set from a string comparison; if the stored type matches none of
                // the three literals, all three end up unchecked.
                rdbtnAutoRepeat.Checked = a_CANReplaySettingsData.General_RepeatType == "AutoRepeat" ? true : false;
                rdbtnPasses.Checked = a_CANReplaySettingsData.General_RepeatType == "Passes" ? true : false;
                rdbtnInterval.Checked = a_CANReplaySettingsData.General_RepeatType == "Interval" ? true : false;
                // The passes count is restored whatever the repeat mode, so switching back to
                // Passes shows the saved count.
                custPasses.Text = a_CANReplaySettingsData.GeneralPasses.ToString();
                // The checkbox simply ends up equal to General_Activate.
                chkboxActivate.Checked = a_CANReplaySettingsData.General_Activate == true ? true : (a_CANReplaySettingsData.General_Activate == false ? false : false);

                // Enabled is set here explicitly because rdbtnInterval_CheckedChanged only runs
                // when the radio's state actually changes.
                if (rdbtnInterval.Checked)
                {
                    custInterval.Text = a_CANReplaySettingsData.GeneralInterval.ToString();
                    custInterval.Enabled = true;
                }
                else
                {
                    // Outside Interval mode the saved interval is discarded and the box shows the
                    // default of 1.
                    custInterval.Text ="1";
                    custInterval.Enabled = false;
                }
                // Keeps the passes box editable only while Passes is the chosen mode, matching
                // rdbtnPasses_CheckedChanged.
                custPasses.Enabled = rdbtnPasses.Checked;
                //Reset the flag to indicate the recreation process is completed
                m_bIsReCreating = false;
            }
        }
        #endregion

        /// <summary>
        /// This Flag Indicates Whether CanReplay Settings is Modified (New or Edit mode)
        /// </summary>
        public bool IsReplaySettingsModified
        {
            // Set to true by every wired change handler while no recreation is in progress; it is
            // never reset to false in this class.
            get
            {
                return m_bIsReplaySettingsModified;
            }
            set
            {
                m_bIsReplaySettingsModified = value;
            }
        }

        /// <summary>
        /// Cancel Button Click Event. It Closes The Dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // The button's DialogResult is Cancel, so the modal caller sees Cancel and no settings
            // object is rebuilt.
            Close();
        }

        /// <summary>
        /// Apply Button Click Event. Calls the Form Validation to validate the form.
        /// </summary>
        /// <param name="sender"></param> 
        /// <param name="e"></param>
        private void btnApply_Click(object sender, System.EventArgs e)
        {
            //Enable or Disable Apply button based on the validation result
            btnApply.Enabled = !ValidateForm();
        }

        /// <summary>
        /// Mirrors the result of the latest ValidateForm call, from either OK or Apply.
        /// </summary>
        private bool m_IsFormValidated;
        /// <summary>
        /// Validation state of the form.
        /// </summary>
        public bool IsFormValidated
        {
            get
            {
                return m_IsFormValidated;
            }
            set
            {
                m_IsFormValidated = value;
            }
        }

        /// <summary>
        /// This method will get the values from corresponding controls and assign it to the local variables
        /// </summary>
        private void GetValuesForSettings()
        {
            // Any conversion exception is swallowed; fields assigned before the failing step keep
            // their new values and later ones keep their previous values.
            try
            {
                //Initially set it to '1' Pass
                m_dGeneralPasses = 1;
                //Get the Values for General Passes
                if (rdbtnPasses.Checked)
                {
                    // Example: Passes checked with text " 5 " gives 5; text that fails the Int32
                    // check leaves the default of 1.
                    if( IsInt32ValueInRange( custPasses.Text.Trim() ) )
                        m_dGeneralPasses = Convert.ToUInt32(custPasses.Text.Trim());
                }
                //Get the Values for General Interval
                m_dGeneralInterval = 0;
                if (rdbtnInterval.Checked)
                {
                    m_dGeneralInterval = Convert.ToDouble(custInterval.Text.Trim());
                }
                // The trimmed path is stored, while the blank check in validation looks at the
                // untrimmed text.
                m_sCSVFilePath = txtLogFile.Text.Trim();
                // Activate and auto-repeat come straight from the control states, with no
                // validation.
                m_bActivate = chkboxActivate.Checked;
                m_bAutoRepeat = rdbtnAutoRepeat.Checked;
                //Set the Repeat Type
                m_sGeneralRepeatType = rdbtnAutoRepeat.Checked ? "AutoRepeat" : (rdbtnPasses.Checked ? "Passes" : (rdbtnInterval.Checked ? "Interval" : string.Empty));
            }
            catch 
            {
            }
        }
        /// <summary>
        /// This would perform the validation of all field values entered in the Add Dialog.
        /// </summary>
        /// <returns></returns>
        private bool ValidateForm()
        {
            // A new StringBuilder each call ensures errors from an earlier click are not shown
            // again.
            bool bReturnVal = true;
            // ValidateGeneralSettings stops at the first problem it finds, so at most one message
            // is collected per call.
            m_sbFormValidationText = new System.Text.StringBuilder();
            //Validate General Settings fields
            ValidateGeneralSettings();

            //If error occurs, display all the error text and set validation flag to false.
            if (m_sbFormValidationText.Length > 0)
            {
                // The whole collected text is passed to DsUtils.ShowErrorMessage in one call.
                DsUtils.ShowErrorMessage(m_sbFormValidationText.ToString());
                bReturnVal = false;
            }

            // The public flag is updated on both success and failure.
            IsFormValidated = bReturnVal;
            return bReturnVal;
        }

        /// <summary>
        /// To Enable or Disable Apply Button
        /// </summary>
        /// <param name="action"></param>
        private void EnableDisableApplyButton(bool action)
        {
            // Called with true by every change handler and with false in edit-mode Load.
            btnApply.Enabled = action;
        }

        #region Validate Controls

        /// <summary>
        /// This method will validate all the fields in the General Settings Group Box
        /// </summary>
        private void ValidateGeneralSettings()
        {
            // An exception here is swallowed, and ValidateForm then judges only by what was
            // appended before it.
            try
            {
                // The builder is fresh from ValidateForm, so this returns early only if something
                // was appended beforehand.
                if (m_sbFormValidationText.Length > 0)
                    return;
                //To check whether the log file path is blank
                if (string.IsNullOrEmpty(txtLogFile.Text))
                {
                    // IsNullOrEmpty tests the untrimmed text, so a path of only spaces passes here
                    // and fails the extension check below.
                    m_sbFormValidationText.Append(GUIResource.STR_CANReplay_LogFilePath_Blank + Environment.NewLine);
                    SetFocus(txtLogFile);
                    return;
                }
                else
                {
                    //Check the file extension
                    System.Text.RegularExpressions.Regex regexCsv = new System.Text.RegularExpressions.Regex(@"(.*?)\.(csv)",
                        System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                    // Both patterns are case-insensitive and unanchored, so "C:\logs\run.CSV"
                    // matches the csv pattern because ".CSV" occurs in the text.
                    System.Text.RegularExpressions.Regex regexASCII = new System.Text.RegularExpressions.Regex(@"(.*?)\.(asc)",
                        System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                    // The extension is checked before the file's existence, so a missing file with
                    // a wrong extension gets the extension-branch message.
                    if (!regexCsv.IsMatch(txtLogFile.Text.Trim()) && !regexASCII.IsMatch(txtLogFile.Text.Trim()))
                    {
                        // Same wording as the missing-file case: the entered path, then the
                        // not-exist and verify-name resource strings.
                        m_sbFormValidationText.Append(txtLogFile.Text + Environment.NewLine + GUIResource.STR_CANReplay_LogFileNotExist + Environment.NewLine + GUIResource.STR_CANReplay_VerifyFileName + Environment.NewLine);
                        SetFocus(txtLogFile);
                        return;
                    }
                    else if (!File.Exists(txtLogFile.Text.Trim()))
                    {
                        // File.Exists gets the trimmed path; any failure to find or access the
                        // file lands here.
                        m_sbFormValidationText.Append(txtLogFile.Text + Environment.NewLine + GUIResource.STR_CANReplay_LogFileNotExist + Environment.NewLine + GUIResource.STR_CANReplay_VerifyFileName + Environment.NewLine);
                        SetFocus(txtLogFile);
                        return;
                    }

                }

                // Checks run in order: blank, zero or less, Int32 range. Example: "0" gives the
                // zero-or-less message; "3000000000" parses as a positive double but overflows
                // Convert.ToInt32, giving the limit message.
                if (rdbtnPasses.Checked)
                {
                    //To check whether the passes value is blank
                    if (string.IsNullOrEmpty(custPasses.Text.Trim()))
                    {
                        // Each failed check appends one message, moves focus to the field and
                        // returns, leaving later checks unrun.
                        m_sbFormValidationText.Append(GUIResource.STR_CANReplay_PassesValue + Environment.NewLine);
                        SetFocus(custPasses);
                        return;
                    }
                    // To check if Passes value is zero or less
                    else if (IsValueZeroOrLess(custPasses.Text.Trim()))
                    {
                        m_sbFormValidationText.Append(GUIResource.STR_CANReplay_ZeroOrLessValue + Environment.NewLine);
                        SetFocus(custPasses);
                        return;
                    }
                    //Check whether the value is in INT32 Length
                    else if (!IsInt32ValueInRange(custPasses.Text.Trim()))
                    {
                        m_sbFormValidationText.Append(GUIResource.STR_CANReplay_PassesValueLimit + Environment.NewLine);
                        SetFocus(custPasses);
                        return;
                    }
                }

                // This block has no returns because it is the last check; the if/else chain still
                // appends at most one message.
                if (rdbtnInterval.Checked)
                {
                    //To check whether the interval value is blank
                    if (string.IsNullOrEmpty(custInterval.Text.Trim()))
                    {
                        m_sbFormValidationText.Append(GUIResource.STR_CANReplay_Interval_Blank + Environment.NewLine);
                        SetFocus(custInterval);
                    }
                    // To check if Interval value is zero or less
                    else if (IsValueZeroOrLess(custInterval.Text.Trim()))
                    {
                        // Example: "0" or "0.0" gives this message; "0.5" passes on to the range
                        // check.
                        m_sbFormValidationText.Append(GUIResource.STR_CANReplay_ZeroOrLessValue + Environment.NewLine);
                        SetFocus(custInterval);
                    }
                    //Check whether the value is in DOUBLE Length
                    else if (!IsDoubleValueInRange(custInterval.Text.Trim()))
                    {
                        // Text that is not a number, such as "abc", is not caught by the zero
                        // check and ends up here.
                        m_sbFormValidationText.Append(GUIResource.STR_CANReplay_IntervalValueLimit + Environment.NewLine);
                        SetFocus(custInterval);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// This method checks whether the input str value is zero or < 0
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        private bool IsValueZeroOrLess(string Value)
        {
            // Returns false when the text does not parse, so a non-number counts as "not zero or
            // less" and is left for the range checks.
            bool bIsValueZeroOrMinus = false;

            try
            {
                if (Convert.ToDouble(Value) <= 0)
                    bIsValueZeroOrMinus = true;
            }
            catch
            {
            }
            return bIsValueZeroOrMinus;
        }
        /// <summary>
        /// This method checks whether the input str value fits into INT32
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool IsInt32ValueInRange(string value)
        {
            bool bReturnVal = false;
            try
            {

                // Any int that parses satisfies the comparison, so the result depends only on
                // whether Convert.ToInt32 succeeds: "123" gives true, "2147483648" throws
                // OverflowException and gives false.
                if (Convert.ToInt32(value) <= Int32.MaxValue)
                    bReturnVal = true;
            }
            catch
            {
                bReturnVal = false;
            }
            return bReturnVal;
        }
        /// <summary>
        /// This method checks whether the input str value is greater the max value of DOUBLE
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool IsDoubleValueInRange(string value)
        {
            bool bReturnVal = false;
            try
            {

                if (Convert.ToDouble(value) <= Double.MaxValue)
                    bReturnVal = true;
            }
            catch
            {
                bReturnVal = false;
            }
            return bReturnVal;
        }
        /// <summary>
        /// This method sets focus to the input control
        /// </summary>
        /// <param name="control"></param>
        private void SetFocus(Control control)
        {
            // Called right after an error is appended, so focus ends on the field whose check
            // failed.
            control.Focus();
        }
        /// <summary>
        /// To check whether the input string is Numeric
        /// </summary>
        /// <param name="strToCheck"></param>
        /// <returns></returns>
        private bool IsNumeric(string strToCheck)
        {
            // Matches only digit characters from start to end: "12" matches, "1.5" and "-3" do
            // not.
            System.Text.RegularExpressions.Regex regexToCheckNumeric = new System.Text.RegularExpressions.Regex(@"^[0-9]*$");
            return regexToCheckNumeric.IsMatch(strToCheck);
        }
        /// <summary>
        /// To check whether the input string is Fully belongs to Numeric
        /// </summary>
        /// <param name="strToCheck"></param>
        /// <returns></returns>
        private bool IsCorrectValue(string strToCheck)
        {
            // Allows one optional leading minus followed by at least one digit: "-12" and "7"
            // match, "1.5" and "--1" do not.
            System.Text.RegularExpressions.Regex regexToCheckNumeric = new System.Text.RegularExpressions.Regex(@"^-{0,1}\d+$");
            return regexToCheckNumeric.IsMatch(strToCheck);
        }

        #endregion
        /// <summary>
        /// Event on Browse Button - To Select a new File
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLogFile_Click(object sender, System.EventArgs e)
        {
            // The filter offers .csv and .asc separately; DefaultExt adds ".csv" when the typed
            // name has no extension.
            OpenFileDialog _openFileDialog = new OpenFileDialog();
            _openFileDialog.DefaultExt = "csv";
            _openFileDialog.Filter = "Log files (*.csv)|*.csv|Log files (*.asc)|*.asc";
            _openFileDialog.Title = "Select log file";
            _openFileDialog.RestoreDirectory = true;
            _openFileDialog.ReadOnlyChecked = true;
            // CheckFileExists makes the dialog itself reject names of missing files before OK is
            // returned.
            _openFileDialog.CheckFileExists = true;
            DialogResult result = _openFileDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                FileInfo oInfoFile = new FileInfo(_openFileDialog.FileName);
                // Existence and extension are checked again; ToUpper makes the extension test
                // case-insensitive, so "run.Asc" has extension ".ASC" and is accepted.
                if (oInfoFile.Exists)
                {
                    if (".csv".ToUpper() == oInfoFile.Extension.ToUpper() || ".asc".ToUpper() == oInfoFile.Extension.ToUpper())
                    {
                        m_LogFIleName = _openFileDialog.FileName;
                        // Setting the text raises txtLogFile_TextChanged, which marks the settings
                        // modified unless a recreation is running.
                        txtLogFile.Text = _openFileDialog.FileName;
                    }
                    else
                    {
                        DsUtils.ShowErrorMessage("Please select a log file");
                    }
                }
            }
        }

        /// <summary>
        /// Every wired change handler follows this pattern: outside recreation it flags the
        /// settings as modified and re-enables Apply.
        /// </summary>
        private void chkboxActivate_CheckedChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }            
        }

        private void chkBoxTriggerOnSignal_CheckedChanged_1(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }            
        }

        private void txtLevel_General_TextChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }            
        }

        private void txtPasses_TextChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }            
        }

        /// <summary>
        /// Only this handler and the interval handler also change a control's enabled state.
        /// </summary>
        private void rdbtnPasses_CheckedChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }
            // Runs even during recreation, so restoring Passes mode also enables the passes box.
            custPasses.Enabled = rdbtnPasses.Checked;
        }

        private void rdbtnAutoRepeat_CheckedChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }            
        }

        private void txtInterval_TextChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }            
        }

        private void txtLogFile_TextChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }            
        }

        private void txtLevel_Trigger_TextChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }            
        }

        private void txtPrePostTrigger_TextChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }        
        }

        private void rdbtnPreTriggers_CheckedChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }        
        }

        private void rdbtnPostTriggers_CheckedChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }        
        }

        private void txtWholeVarPath_TextChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }       
        }

        private void rdbtnNegativeEdge_CheckedChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }             
        }

        private void rdbtnPositiveEdge_CheckedChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }       
        }

        private void custInterval_TextChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }       
        }

        private void custPasses_TextChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }       
        }

        private void custLevel_Trigger_TextChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }       
        }

        private void custPrePostTrigger_TextChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }       
        }

        private void rdbtnInterval_CheckedChanged(object sender, EventArgs e)
        {
            if ( !m_bIsReCreating )
            {
                this.IsReplaySettingsModified = true;
                EnableDisableApplyButton(true);
            }
            // Enables the interval box only while Interval is the chosen mode; this also runs
            // during recreation.
            if (!rdbtnInterval.Checked)
                custInterval.Enabled = false;
            else
            {
                custInterval.Enabled = true;
            }
        }

        private void DsCANReplayDlg_Load(object sender, EventArgs e)
        {
            // Apply is disabled before the restore, and m_bIsReCreating keeps the handlers from
            // re-enabling it, so Apply stays off until the user edits something.
            if (m_Actor == EActor.EActor_Edit)
            {
                EnableDisableApplyButton(false);
                ReCreateReplaySettings(m_oCANReplaySettingsData);
            }
            else
            {
                // A new setting starts in Passes mode, so the interval box is disabled to match.
                custInterval.Enabled = false;
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Opens the help topic tied to this dialog, passing the form's window handle.
            DsUtils.ShowHelp(Handle, DsHelpIDConstants.HIDD_CANREPLAYSETTINGS_DIALOG);    
        }        
    }
}
