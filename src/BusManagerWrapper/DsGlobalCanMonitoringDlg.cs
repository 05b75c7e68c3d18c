/*
 * Lets the user edit global CAN monitoring settings: the ring buffer type (record size or time),
 * its size, and the global-time synchronization, FlexRay and CAN replay flags. The constructor
 * stores the shared settings object, creates the controls and fills them from that object and then
 * from the current user's registry key. A stored buffer value there decides which buffer type is
 * preselected. The buffer handlers raise the spin value to the minimum for the chosen type. On OK,
 * the values are validated and written to the registry, and only then copied into the settings
 * object before the dialog closes.
 */
using System;

using System.Drawing;

using System.Windows.Forms;

using System.Resources;

using System.ComponentModel;

using Microsoft.Win32;

using GuiInterface;



namespace BusManagerWrapper
{

	/// <summary>

	/// Summary description for GlobalCanMonitoringDlg.

	/// </summary>

	public class DsGlobalCanMonitoringDlg : System.Windows.Forms.Form
	{
		/// <summary>

		/// Required designer variable.

		/// </summary>

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox				chkboxUseFlexRay;
		private System.Windows.Forms.CheckBox				chkboxSynchronizeToGlobalTime;
		private System.Windows.Forms.GroupBox				groupBox1;
		private System.Windows.Forms.GroupBox				grpTypeofRingBuffer;
		private System.Windows.Forms.RadioButton			rdbtnRecordSizeBuffer;
		private System.Windows.Forms.RadioButton			rdbtnTimeBuffer;
		private System.Windows.Forms.Button					btnCancel;
		private System.Windows.Forms.CheckBox				chkboxWaitForTriggerEvent;
		private System.Windows.Forms.Button					btnOk;
		private System.Windows.Forms.RadioButton			rdbtnStartMonitoringOnTriggeredEvent;
		private System.Windows.Forms.RadioButton			rdbtnStopMonitoring;
		private System.Windows.Forms.GroupBox				groupRadioButtons;
		private System.Windows.Forms.RadioButton			rdbtnStartMonitoringImmediately;
		private System.Windows.Forms.RadioButton			rdbtnStartMonitoringWhenAnimationStarts;
		private System.Windows.Forms.Label					lblUnit;
		/// <summary>
		/// Holds the buffer size; its unit follows the selected buffer type, as shown in lblUnit.
		/// </summary>
		private System.Windows.Forms.NumericUpDown		spinValue;
		private System.Windows.Forms.Button					btn_Help;
		/// <summary>
		/// Shows either the minimum for the current buffer type or the out-of-range message.
		/// </summary>
		private System.Windows.Forms.Label					lblBufferErrMessage;
		private System.Windows.Forms.CheckBox				chkboxStartCANReplay;
		/// <summary>
		/// Used only to show help for this dialog.
		/// </summary>
		private ErrorModuleSupporter.IErrorModuleSupporter m_ErrorModuleSupporter;
		/// <summary>
		/// Read when the dialog is built and loaded, and written only by a successful OK.
		/// </summary>
		private DsGlobalCANMonitoringData	m_GlobalCANMonitoringData;

		#region Dispose /InitializeComponent


		protected override void Dispose( bool disposing )
		{
			// Contained components are released only on an explicit Dispose, not from the
			// finalizer path.
			if( disposing )
			{
				if ( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		
		/// <summary>

		/// Required method for Designer support - do not modify

		/// the contents of this method with the code editor.

		/// </summary>
		private void InitializeComponent()
		{
			this.chkboxUseFlexRay = new System.Windows.Forms.CheckBox();
			this.chkboxSynchronizeToGlobalTime = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.spinValue = new System.Windows.Forms.NumericUpDown();
			this.lblUnit = new System.Windows.Forms.Label();
			this.grpTypeofRingBuffer = new System.Windows.Forms.GroupBox();
			this.rdbtnRecordSizeBuffer = new System.Windows.Forms.RadioButton();
			this.rdbtnTimeBuffer = new System.Windows.Forms.RadioButton();
			this.btnCancel = new System.Windows.Forms.Button();
			this.chkboxWaitForTriggerEvent = new System.Windows.Forms.CheckBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.rdbtnStartMonitoringOnTriggeredEvent = new System.Windows.Forms.RadioButton();
			this.rdbtnStopMonitoring = new System.Windows.Forms.RadioButton();
			this.groupRadioButtons = new System.Windows.Forms.GroupBox();
			this.chkboxStartCANReplay = new System.Windows.Forms.CheckBox();
			this.rdbtnStartMonitoringImmediately = new System.Windows.Forms.RadioButton();
			this.rdbtnStartMonitoringWhenAnimationStarts = new System.Windows.Forms.RadioButton();
			this.btn_Help = new System.Windows.Forms.Button();
			this.lblBufferErrMessage = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinValue)).BeginInit();
			this.grpTypeofRingBuffer.SuspendLayout();
			this.groupRadioButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkboxUseFlexRay
			// 
			this.chkboxUseFlexRay.AutoSize = true;
			this.chkboxUseFlexRay.Enabled = false;
			this.chkboxUseFlexRay.Location = new System.Drawing.Point(186, 117);
			this.chkboxUseFlexRay.Name = "chkboxUseFlexRay";
			this.chkboxUseFlexRay.Size = new System.Drawing.Size(86, 17);
			this.chkboxUseFlexRay.TabIndex = 6;
			this.chkboxUseFlexRay.Text = "Use &FlexRay";
			this.chkboxUseFlexRay.UseVisualStyleBackColor = true;
			// 
			// chkboxSynchronizeToGlobalTime
			// 
			this.chkboxSynchronizeToGlobalTime.AutoSize = true;
			this.chkboxSynchronizeToGlobalTime.Location = new System.Drawing.Point(314, 117);
			this.chkboxSynchronizeToGlobalTime.Name = "chkboxSynchronizeToGlobalTime";
			this.chkboxSynchronizeToGlobalTime.Size = new System.Drawing.Size(149, 17);
			this.chkboxSynchronizeToGlobalTime.TabIndex = 7;
			this.chkboxSynchronizeToGlobalTime.Text = "Synchronize to &global time";
			this.chkboxSynchronizeToGlobalTime.UseVisualStyleBackColor = true;
			this.chkboxSynchronizeToGlobalTime.Click += new System.EventHandler(this.chkboxSynchronizeToGlobalTime_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.spinValue);
			this.groupBox1.Controls.Add(this.lblUnit);
			this.groupBox1.Controls.Add(this.grpTypeofRingBuffer);
			this.groupBox1.Location = new System.Drawing.Point(12, 205);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(485, 155);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Buffer Settings";
			// 
			// spinValue
			// 
			this.spinValue.Location = new System.Drawing.Point(87, 122);
			this.spinValue.Maximum = new decimal(new int[] {
            -1,
            255,
            0,
            0});
			this.spinValue.Name = "spinValue";
			this.spinValue.Size = new System.Drawing.Size(120, 20);
			this.spinValue.TabIndex = 11;
			this.spinValue.Validating += new System.ComponentModel.CancelEventHandler(this.spinValue_Validating);
			// 
			// lblUnit
			// 
			this.lblUnit.AutoSize = true;
			this.lblUnit.Location = new System.Drawing.Point(205, 125);
			this.lblUnit.Name = "lblUnit";
			this.lblUnit.Size = new System.Drawing.Size(0, 13);
			this.lblUnit.TabIndex = 13;
			// 
			// grpTypeofRingBuffer
			// 
			this.grpTypeofRingBuffer.Controls.Add(this.rdbtnRecordSizeBuffer);
			this.grpTypeofRingBuffer.Controls.Add(this.rdbtnTimeBuffer);
			this.grpTypeofRingBuffer.Location = new System.Drawing.Point(12, 28);
			this.grpTypeofRingBuffer.Name = "grpTypeofRingBuffer";
			this.grpTypeofRingBuffer.Size = new System.Drawing.Size(285, 72);
			this.grpTypeofRingBuffer.TabIndex = 8;
			this.grpTypeofRingBuffer.TabStop = false;
			this.grpTypeofRingBuffer.Text = "Ring Buffer Type";
			// 
			// rdbtnRecordSizeBuffer
			// 
			this.rdbtnRecordSizeBuffer.AutoSize = true;
			this.rdbtnRecordSizeBuffer.Location = new System.Drawing.Point(139, 31);
			this.rdbtnRecordSizeBuffer.Name = "rdbtnRecordSizeBuffer";
			this.rdbtnRecordSizeBuffer.Size = new System.Drawing.Size(114, 17);
			this.rdbtnRecordSizeBuffer.TabIndex = 10;
			this.rdbtnRecordSizeBuffer.Text = "&Record Size Buffer";
			this.rdbtnRecordSizeBuffer.UseVisualStyleBackColor = true;
			this.rdbtnRecordSizeBuffer.Click += new System.EventHandler(this.rdbtnRecordSizeBuffer_Click);
			// 
			// rdbtnTimeBuffer
			// 
			this.rdbtnTimeBuffer.AutoSize = true;
			this.rdbtnTimeBuffer.Checked = true;
			this.rdbtnTimeBuffer.Location = new System.Drawing.Point(18, 31);
			this.rdbtnTimeBuffer.Name = "rdbtnTimeBuffer";
			this.rdbtnTimeBuffer.Size = new System.Drawing.Size(82, 17);
			this.rdbtnTimeBuffer.TabIndex = 9;
			this.rdbtnTimeBuffer.TabStop = true;
			this.rdbtnTimeBuffer.Text = "Time &Buffer ";
			this.rdbtnTimeBuffer.UseVisualStyleBackColor = true;
			this.rdbtnTimeBuffer.Click += new System.EventHandler(this.rdbtnTimeBuffer_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(317, 373);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 13;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// chkboxWaitForTriggerEvent
			// 
			this.chkboxWaitForTriggerEvent.AutoSize = true;
			this.chkboxWaitForTriggerEvent.Enabled = false;
			this.chkboxWaitForTriggerEvent.Location = new System.Drawing.Point(21, 117);
			this.chkboxWaitForTriggerEvent.Name = "chkboxWaitForTriggerEvent";
			this.chkboxWaitForTriggerEvent.Size = new System.Drawing.Size(143, 17);
			this.chkboxWaitForTriggerEvent.TabIndex = 5;
			this.chkboxWaitForTriggerEvent.Text = "&Wait for the trigger event";
			this.chkboxWaitForTriggerEvent.UseVisualStyleBackColor = true;
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(221, 373);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 12;
			this.btnOk.Text = "&OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// rdbtnStartMonitoringOnTriggeredEvent
			// 
			this.rdbtnStartMonitoringOnTriggeredEvent.AutoSize = true;
			this.rdbtnStartMonitoringOnTriggeredEvent.Enabled = false;
			this.rdbtnStartMonitoringOnTriggeredEvent.Location = new System.Drawing.Point(21, 88);
			this.rdbtnStartMonitoringOnTriggeredEvent.Name = "rdbtnStartMonitoringOnTriggeredEvent";
			this.rdbtnStartMonitoringOnTriggeredEvent.Size = new System.Drawing.Size(175, 17);
			this.rdbtnStartMonitoringOnTriggeredEvent.TabIndex = 4;
			this.rdbtnStartMonitoringOnTriggeredEvent.TabStop = true;
			this.rdbtnStartMonitoringOnTriggeredEvent.Text = "Start monitoring on &trigger event";
			this.rdbtnStartMonitoringOnTriggeredEvent.UseVisualStyleBackColor = true;
			this.rdbtnStartMonitoringOnTriggeredEvent.Click += new System.EventHandler(this.rdbtnStartMonitoringOnTriggeredEvent_Click);
			// 
			// rdbtnStopMonitoring
			// 
			this.rdbtnStopMonitoring.AutoSize = true;
			this.rdbtnStopMonitoring.Enabled = false;
			this.rdbtnStopMonitoring.Location = new System.Drawing.Point(21, 65);
			this.rdbtnStopMonitoring.Name = "rdbtnStopMonitoring";
			this.rdbtnStopMonitoring.Size = new System.Drawing.Size(98, 17);
			this.rdbtnStopMonitoring.TabIndex = 3;
			this.rdbtnStopMonitoring.TabStop = true;
			this.rdbtnStopMonitoring.Text = "Stop &monitoring";
			this.rdbtnStopMonitoring.UseVisualStyleBackColor = true;
			this.rdbtnStopMonitoring.Click += new System.EventHandler(this.rdbtnStopMonitoring_Click);
			// 
			// groupRadioButtons
			// 
			this.groupRadioButtons.Controls.Add(this.chkboxStartCANReplay);
			this.groupRadioButtons.Controls.Add(this.chkboxUseFlexRay);
			this.groupRadioButtons.Controls.Add(this.chkboxSynchronizeToGlobalTime);
			this.groupRadioButtons.Controls.Add(this.chkboxWaitForTriggerEvent);
			this.groupRadioButtons.Controls.Add(this.rdbtnStopMonitoring);
			this.groupRadioButtons.Controls.Add(this.rdbtnStartMonitoringOnTriggeredEvent);
			this.groupRadioButtons.Controls.Add(this.rdbtnStartMonitoringImmediately);
			this.groupRadioButtons.Controls.Add(this.rdbtnStartMonitoringWhenAnimationStarts);
			this.groupRadioButtons.Location = new System.Drawing.Point(12, 12);
			this.groupRadioButtons.Name = "groupRadioButtons";
			this.groupRadioButtons.Size = new System.Drawing.Size(485, 175);
			this.groupRadioButtons.TabIndex = 0;
			this.groupRadioButtons.TabStop = false;
			// 
			// chkboxStartCANReplay
			// 
			this.chkboxStartCANReplay.AutoSize = true;
			this.chkboxStartCANReplay.Location = new System.Drawing.Point(21, 147);
			this.chkboxStartCANReplay.Name = "chkboxStartCANReplay";
			this.chkboxStartCANReplay.Size = new System.Drawing.Size(217, 17);
			this.chkboxStartCANReplay.TabIndex = 8;
			this.chkboxStartCANReplay.Text = "Start &CAN Replay when monitoring starts";
			this.chkboxStartCANReplay.UseVisualStyleBackColor = true;
			// 
			// rdbtnStartMonitoringImmediately
			// 
			this.rdbtnStartMonitoringImmediately.AutoSize = true;
			this.rdbtnStartMonitoringImmediately.Enabled = false;
			this.rdbtnStartMonitoringImmediately.Location = new System.Drawing.Point(21, 42);
			this.rdbtnStartMonitoringImmediately.Name = "rdbtnStartMonitoringImmediately";
			this.rdbtnStartMonitoringImmediately.Size = new System.Drawing.Size(155, 17);
			this.rdbtnStartMonitoringImmediately.TabIndex = 2;
			this.rdbtnStartMonitoringImmediately.TabStop = true;
			this.rdbtnStartMonitoringImmediately.Text = "Start monitoring &immediately";
			this.rdbtnStartMonitoringImmediately.UseVisualStyleBackColor = true;
			this.rdbtnStartMonitoringImmediately.Click += new System.EventHandler(this.rdbtnStartMonitoringImmediately_Click);
			// 
			// rdbtnStartMonitoringWhenAnimationStarts
			// 
			this.rdbtnStartMonitoringWhenAnimationStarts.AutoSize = true;
			this.rdbtnStartMonitoringWhenAnimationStarts.Enabled = false;
			this.rdbtnStartMonitoringWhenAnimationStarts.Location = new System.Drawing.Point(21, 19);
			this.rdbtnStartMonitoringWhenAnimationStarts.Name = "rdbtnStartMonitoringWhenAnimationStarts";
			this.rdbtnStartMonitoringWhenAnimationStarts.Size = new System.Drawing.Size(203, 17);
			this.rdbtnStartMonitoringWhenAnimationStarts.TabIndex = 1;
			this.rdbtnStartMonitoringWhenAnimationStarts.TabStop = true;
			this.rdbtnStartMonitoringWhenAnimationStarts.Text = "Start monitoring when &animation starts";
			this.rdbtnStartMonitoringWhenAnimationStarts.UseVisualStyleBackColor = true;
			this.rdbtnStartMonitoringWhenAnimationStarts.Click += new System.EventHandler(this.rdbtnStartMonitoringWhenAnimationStarts_Click);
			// 
			// btn_Help
			// 
			this.btn_Help.Location = new System.Drawing.Point(409, 373);
			this.btn_Help.Name = "btn_Help";
			this.btn_Help.Size = new System.Drawing.Size(75, 23);
			this.btn_Help.TabIndex = 14;
			this.btn_Help.Text = "&Help";
			this.btn_Help.UseVisualStyleBackColor = true;
			this.btn_Help.Click += new System.EventHandler(this.btn_Help_Click);
			// 
			// lblBufferErrMessage
			// 
			this.lblBufferErrMessage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblBufferErrMessage.Location = new System.Drawing.Point(12, 407);
			this.lblBufferErrMessage.Name = "lblBufferErrMessage";
			this.lblBufferErrMessage.Size = new System.Drawing.Size(485, 17);
			this.lblBufferErrMessage.TabIndex = 15;
			// 
			// DsGlobalCanMonitoringDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(513, 442);
			this.Controls.Add(this.lblBufferErrMessage);
			this.Controls.Add(this.btn_Help);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.groupRadioButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(516, 416);
			this.Name = "DsGlobalCanMonitoringDlg";
			this.ShowIcon = false;
			this.Text = "Global CAN Monitoring";
			this.Load += new System.EventHandler(this.GlobalCanMonitoringDlg_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinValue)).EndInit();
			this.grpTypeofRingBuffer.ResumeLayout(false);
			this.grpTypeofRingBuffer.PerformLayout();
			this.groupRadioButtons.ResumeLayout(false);
			this.groupRadioButtons.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#region Constructor

		/// <summary>
		/// Both fields must be set before UpdateExistingSettings runs, because it reads the
		/// settings object and fills controls that InitializeComponent must already have created.
		/// </summary>
		public DsGlobalCanMonitoringDlg(ref DsGlobalCANMonitoringData a_GlobalCANMonitoringData, ErrorModuleSupporter.IErrorModuleSupporter AErrorModuleSupporter)
		{
			m_GlobalCANMonitoringData = a_GlobalCANMonitoringData;
			m_ErrorModuleSupporter = AErrorModuleSupporter;
			InitializeComponent();
			UpdateExistingSettings();	
		}
		#endregion
		#region Methods

		/// <summary>
		/// Writes nothing back, so the settings object and the registry keep their earlier values.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Runs after the constructor and sets the sync and replay checkboxes from the settings
		/// object again. FlexRay starts disabled whatever monitoring mode is shown, until a handler
		/// enables it.
		/// </summary>
		private void GlobalCanMonitoringDlg_Load(object sender, System.EventArgs e)
		{
			// SWA specific flexRay settings
			chkboxSynchronizeToGlobalTime.Enabled = true;
			chkboxUseFlexRay.Enabled = false;
			chkboxSynchronizeToGlobalTime.Checked = m_GlobalCANMonitoringData.m_bSynchronizeToGlobalTime;
			chkboxStartCANReplay.Checked = m_GlobalCANMonitoringData.m_bStartCANReplay;						
			CenterToParent();
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// If validation or the registry write fails, the dialog stays open and
			// lblBufferErrMessage explains why.
			bool bSetBuffers = false;
			bSetBuffers = SetBufferValues();
		
			if(bSetBuffers == true)
			{
			
				// ValidateData has already capped the value at the configured maximum, so the cast
				// to uint fits.
				m_GlobalCANMonitoringData.m_ui32BufferSize  = (uint)spinValue.Value;
				m_GlobalCANMonitoringData.m_bSynchronizeToGlobalTime	= chkboxSynchronizeToGlobalTime.Checked;
				m_GlobalCANMonitoringData.m_bUseFlexRay = chkboxUseFlexRay.Checked;

				// BGEAMD4-53 : StartCANReplay when monitoring starts
			    m_GlobalCANMonitoringData.m_bStartCANReplay = chkboxStartCANReplay.Checked;

				Close();
				DialogResult = DialogResult.OK;
			}
		}
		
		/// <summary>
		/// Method to set all the three Global CAN monitoring ring buffers
		/// </summary>
		private bool SetBufferValues()
		{
			bool retValue = false;
			// Opened writable, and created if missing, so the SetValue calls below always have a
			// key.
			RegistryKey GlobalCANMonitoringOptions_RegistryKey = Registry.CurrentUser.OpenSubKey(GUIResource.STR_GLOBALCAN_RegistrySubKeyPath, true);
			
			if(GlobalCANMonitoringOptions_RegistryKey == null)
			{
				 GlobalCANMonitoringOptions_RegistryKey = Registry.CurrentUser.CreateSubKey(GUIResource.STR_GLOBALCAN_RegistrySubKeyPath);
			}
			
			// If validation fails, the key is still closed below and false is returned. A key
			// created above is left in place.
			if(ValidateData() == true)
			{
				//Delete the KeyValue pairs to overwrite
				DeleteKeyValuePairsInRegistry();
				
				//Setting RecorSize Buffer
				if(rdbtnRecordSizeBuffer.Checked == true)
				{
					// SetValue with a decimal stores the value as a string. UpdateExistingSettings
					// parses it back with Convert.ToUInt32.
					GlobalCANMonitoringOptions_RegistryKey.SetValue(GUIResource.STR_GLOBALCAN_RecordSizeBuffer, spinValue.Value);
				}
				//Setting Time Buffer
				else if(rdbtnTimeBuffer.Checked == true)
				{		
					GlobalCANMonitoringOptions_RegistryKey.SetValue(GUIResource.STR_GLOBALCAN_TimeBuffer, spinValue.Value);
				}	
				
				//common settings
				GlobalCANMonitoringOptions_RegistryKey.SetValue(GUIResource.STR_GLOBALCAN_SynchToGlobalTime, chkboxSynchronizeToGlobalTime.Checked);
				// Booleans are likewise stored as their text form, "True" or "False".
				GlobalCANMonitoringOptions_RegistryKey.SetValue(GUIResource.STR_GLOBALCAN_FlexRay, chkboxUseFlexRay.Checked);
				// BGEAMD4-53 : StartCANReplay when monitoring starts
				GlobalCANMonitoringOptions_RegistryKey.SetValue(GUIResource.STR_GLOBALCAN_StartCANReplay, chkboxStartCANReplay.Checked);
				retValue = true;
			}
			GlobalCANMonitoringOptions_RegistryKey.Close();	
			return retValue;
		}

		/// <summary>
		/// Method to delete the recordSizeBuffer and the TimeBuffer
		/// </summary>
		private void DeleteKeyValuePairsInRegistry()
		{
			// Opens a second handle to the same key. DeleteValue with false does not throw when a
			// value is absent.
			RegistryKey GlobalCANMonitoringOptions_RegistryKey = Registry.CurrentUser.OpenSubKey(GUIResource.STR_GLOBALCAN_RegistrySubKeyPath, true);
			
			if(GlobalCANMonitoringOptions_RegistryKey != null)
			{ 
				GlobalCANMonitoringOptions_RegistryKey.DeleteValue(GUIResource.STR_GLOBALCAN_RecordSizeBuffer, false);
				GlobalCANMonitoringOptions_RegistryKey.DeleteValue(GUIResource.STR_GLOBALCAN_TimeBuffer, false);
				// Not closed here: under Mono, closing this second handle of the key makes the one
				// SetBufferValues still writes through unusable ("marked for deletion").
			}
		}
		
		/// <summary>
		/// Method to update the existing registry values to Global CAN monitoring Dialog.
		/// </summary>
		private void UpdateExistingSettings()
		{
			// Defaults come from the settings object first, so they stay in place if reading the
			// registry below fails.
			lblUnit.Text = GUIResource.STR_GLOBALCAN_Unit_Record;
			spinValue.Value = m_GlobalCANMonitoringData.m_ui32BufferSize;
			chkboxSynchronizeToGlobalTime.Checked = m_GlobalCANMonitoringData.m_bSynchronizeToGlobalTime;
			chkboxUseFlexRay.Checked = m_GlobalCANMonitoringData.m_bUseFlexRay;
			// BGEAMD4-53 : StartCANReplay when monitoring starts
			chkboxStartCANReplay.Checked = m_GlobalCANMonitoringData.m_bStartCANReplay;
			
			// Any exception here is swallowed, for example a stored value that is not numeric or
			// lies outside the spin range. Controls keep whatever was set before the failure.
			try
			{
				//If registry has the Key check for the ring Buffer values.
				if(CheckRingBufferValues() == true)
				{
					RegistryKey GlobalCANMonitoringOptions_RegistryKey = Registry.CurrentUser.OpenSubKey(GUIResource.STR_GLOBALCAN_RegistrySubKeyPath);
					if (GlobalCANMonitoringOptions_RegistryKey != null)
					{
						string[] KeyNames = GlobalCANMonitoringOptions_RegistryKey.GetValueNames();
				
						// If both buffer values were present, the one enumerated last would decide
						// the type and the spin value.
						foreach(string strValueName in KeyNames)
						{
							// for Record Size Buffer
							if( strValueName == GUIResource.STR_GLOBALCAN_RecordSizeBuffer )
							{
								rdbtnRecordSizeBuffer.Checked = true;
								//When Record size is set .. settings should synchronize
								lblUnit.Text = GUIResource.STR_GLOBALCAN_Unit_Record;
								spinValue.Value = (decimal) Convert.ToUInt32(GlobalCANMonitoringOptions_RegistryKey.GetValue(GUIResource.STR_GLOBALCAN_RecordSizeBuffer));
								lblBufferErrMessage.Text = GUIResource.STR_ERRMSG_RECORDSIZE_BUFFER + " " + Convert.ToString(m_GlobalCANMonitoringData.m_ui32MinRecordSizeBuffer);
							}
							//if Time Buffer
							if( strValueName == GUIResource.STR_GLOBALCAN_TimeBuffer )
							{
								rdbtnTimeBuffer.Checked = true;
								//When Time Buffer is set  settings should synchronize
								lblUnit.Text = GUIResource.STR_GLOBALCAN_Unit_Time;
								spinValue.Value = (decimal) Convert.ToUInt32(GlobalCANMonitoringOptions_RegistryKey.GetValue(GUIResource.STR_GLOBALCAN_TimeBuffer));
								// Convert.ToUInt32 rounds to the nearest integer, with halves
								// going to even. A minimum of 150.5 gives 350.5, shown as 350.
								UInt32 ui32Time = Convert.ToUInt32(m_GlobalCANMonitoringData.m_dMinTimeBufferSize + 200);
								lblBufferErrMessage.Text = GUIResource.STR_ERRMSG_TIME_BUFFER + " " + Convert.ToString(ui32Time);
							}
						}
						GlobalCANMonitoringOptions_RegistryKey.Close();	
					}
				}
				else
				{
					// With no stored buffer value, record-size type is chosen with a spin value of
					// 0. Pressing OK then raises it to m_ui32MinRecordSizeBuffer.
					rdbtnRecordSizeBuffer.Checked = true;
					spinValue.Value = 0;
					lblBufferErrMessage.Text = GUIResource.STR_ERRMSG_RECORDSIZE_BUFFER + " " + Convert.ToString(m_GlobalCANMonitoringData.m_ui32MinRecordSizeBuffer);
				}
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// Method to check weather the ring buffer is one of its type or not.
		/// </summary>
		private bool CheckRingBufferValues()
		{
			RegistryKey GlobalCANMonitoringOptions_RegistryKey = Registry.CurrentUser.OpenSubKey(GUIResource.STR_GLOBALCAN_RegistrySubKeyPath);
			bool retVal = false;
			
			if (GlobalCANMonitoringOptions_RegistryKey != null)
			{
				string[] KeyNames = GlobalCANMonitoringOptions_RegistryKey.GetValueNames();
				
				foreach(string strValueName in KeyNames)
				{
					// Either buffer value is enough; the key's other values are ignored.
					if(strValueName == GUIResource.STR_GLOBALCAN_RecordSizeBuffer || strValueName == GUIResource.STR_GLOBALCAN_TimeBuffer)
					{
						retVal = true;
						break;
					}
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// Validation For OK button.
		/// </summary>
		private bool ValidateData()
		{
			// Becomes OK only in the blank case, because MessageBox.Show with text alone offers a
			// single OK button.
			DialogResult result = DialogResult.Cancel;
			bool retVal = true;
			
			if (spinValue.Text == string.Empty)
			{
				result = MessageBox.Show("Spin Control should not be blank");
				retVal = false;
			
			}
			//Check for the maximum buffer
			else if (Convert.ToUInt64(spinValue.Value) > Convert.ToUInt32(GUIResource.STR_GLOBALCAN_MaxBuffer))
			{
				// Only the label changes here; the spin value is left as entered.
				lblBufferErrMessage.Text = "Enter the value less than 2147483647";
				retVal = false;
			}
			//if Time Buffer
			else if(rdbtnTimeBuffer.Checked == true )
			{
				// Example: a minimum time of 1000 gives a threshold of 1200, so 900 is rejected.
				if( spinValue.Value < (Decimal) (Convert.ToUInt32(m_GlobalCANMonitoringData.m_dMinTimeBufferSize + 200)))
				{
					UInt32 ui32Time = Convert.ToUInt32(m_GlobalCANMonitoringData.m_dMinTimeBufferSize + 200);
					lblBufferErrMessage.Text = GUIResource.STR_ERRMSG_TIME_BUFFER + " " + Convert.ToString(ui32Time);
					retVal = false;
					// The value is raised to the minimum, but retVal stays false, so the user must
					// press OK again to accept it.
					spinValue.Value = ui32Time;
				}
			}
			//if RecordSize buffer
			else if(rdbtnRecordSizeBuffer.Checked == true)
			{
				if(spinValue.Value < m_GlobalCANMonitoringData.m_ui32MinRecordSizeBuffer)
				{
					lblBufferErrMessage.Text = GUIResource.STR_ERRMSG_RECORDSIZE_BUFFER + " " + Convert.ToString(m_GlobalCANMonitoringData.m_ui32MinRecordSizeBuffer);
					retVal = false;
					spinValue.Value = m_GlobalCANMonitoringData.m_ui32MinRecordSizeBuffer;
				}
			}
			// True only for the blank case, which clears the text and returns focus to the spin
			// control.
			if((retVal == false) && (result.Equals(DialogResult.OK)))
			{
				spinValue.Text = null;
				spinValue.Focus();
			}
			return retVal;
		}
		

		/// <summary>
		/// Only in this monitoring mode can FlexRay be enabled, and only while synchronization is
		/// checked.
		/// </summary>
		private void rdbtnStartMonitoringWhenAnimationStarts_Click(object sender, System.EventArgs e)
		{

			 chkboxSynchronizeToGlobalTime.Enabled = true;
			 chkboxUseFlexRay.Enabled = chkboxSynchronizeToGlobalTime.Checked;
		}

		/// <summary>
		/// This mode and the next two disable both sync and FlexRay but keep their checked state,
		/// which OK still saves.
		/// </summary>
		private void rdbtnStartMonitoringImmediately_Click(object sender, System.EventArgs e)
		{
			chkboxSynchronizeToGlobalTime.Enabled = false;
			chkboxUseFlexRay.Enabled = false;

		}

		private void rdbtnStopMonitoring_Click(object sender, System.EventArgs e)
		{

			chkboxSynchronizeToGlobalTime.Enabled = false;
			chkboxUseFlexRay.Enabled = false;
		}

		private void rdbtnStartMonitoringOnTriggeredEvent_Click(object sender, System.EventArgs e)
		{
			chkboxSynchronizeToGlobalTime.Enabled = false;
			chkboxUseFlexRay.Enabled = false;
		}


		/// <summary>
		/// The label shows the new minimum before ValidateSpinData raises the value to it.
		/// </summary>
		private void rdbtnTimeBuffer_Click(object sender, System.EventArgs e)
		{
			UInt32 ui32Time = Convert.ToUInt32(m_GlobalCANMonitoringData.m_dMinTimeBufferSize + 200);
			lblBufferErrMessage.Text = GUIResource.STR_ERRMSG_TIME_BUFFER + " " + Convert.ToString(ui32Time);
			lblUnit.Text = GUIResource.STR_GLOBALCAN_Unit_Time;
			ValidateSpinData();
		}

		/// <summary>
		/// Switching type keeps the number. A value below the record minimum is raised, and a
		/// larger one is kept as it stands.
		/// </summary>
		private void rdbtnRecordSizeBuffer_Click(object sender, System.EventArgs e)
		{
			lblBufferErrMessage.Text = GUIResource.STR_ERRMSG_RECORDSIZE_BUFFER + " " + Convert.ToString(m_GlobalCANMonitoringData.m_ui32MinRecordSizeBuffer);
			lblUnit.Text = GUIResource.STR_GLOBALCAN_Unit_Record;
			ValidateSpinData();
		}

		/// <summary>
		/// Click fires after Checked has toggled, so this tests the new state.
		/// </summary>
		private void chkboxSynchronizeToGlobalTime_Click(object sender, System.EventArgs e)
		{
			if(rdbtnStartMonitoringWhenAnimationStarts.Checked == true && chkboxSynchronizeToGlobalTime.Checked == true)
			{
				chkboxUseFlexRay.Enabled = true;
			}
			else
			{
				chkboxUseFlexRay.Enabled = false;
			}
		}

		/// <summary>
		/// Passes this window's handle so help opens for this dialog's topic.
		/// </summary>
		private void btn_Help_Click(object sender, System.EventArgs e)
		{
			// display the help..
			m_ErrorModuleSupporter.DisplayHelp(this.Handle, DsHelpIDConstants.HIDD_GLOBAL_CANMONITORINGDATA_DIALOG);
		}

		/// <summary>
		/// Runs when focus leaves the spin control. Setting e.Cancel keeps focus there after the
		/// value has been corrected.
		/// </summary>
		private void spinValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Decimal spin = spinValue.Value;
			
			//Check for the maximum buffer
			if (spin > Convert.ToUInt32(GUIResource.STR_GLOBALCAN_MaxBuffer))
			{
				lblBufferErrMessage.Text = "Enter the value less than 2147483647";
				// The value is clamped to the configured maximum rather than cleared.
				spinValue.Value = Convert.ToUInt32(GUIResource.STR_GLOBALCAN_MaxBuffer);
				e.Cancel = true;
			}
			//if Time Buffer
			else if(rdbtnTimeBuffer.Checked == true )
			{
				UInt32 ui32Time = Convert.ToUInt32(m_GlobalCANMonitoringData.m_dMinTimeBufferSize + 200);
	
				if( spin < ui32Time)
				{	
					lblBufferErrMessage.Text = GUIResource.STR_ERRMSG_TIME_BUFFER + " " + Convert.ToString(ui32Time);
					spinValue.Value = ui32Time;
					e.Cancel = true;
				}
			}
			//if RecordSize buffer
			else if(rdbtnRecordSizeBuffer.Checked == true)
			{
				if(spin < m_GlobalCANMonitoringData.m_ui32MinRecordSizeBuffer)
				{
					lblBufferErrMessage.Text = GUIResource.STR_ERRMSG_RECORDSIZE_BUFFER + " " + Convert.ToString(m_GlobalCANMonitoringData.m_ui32MinRecordSizeBuffer);
					spinValue.Value = m_GlobalCANMonitoringData.m_ui32MinRecordSizeBuffer;
					e.Cancel = true;
				}
			}
		}

		
		/// <summary>
		/// Method to validate the data when timerbuffer or recordsize buffer are checked
		/// </summary>
		private void ValidateSpinData()
		{
			// Applies the same limits as spinValue_Validating but cannot cancel, since it runs
			// from the type radio buttons and not from a focus change.
			Decimal spin = spinValue.Value;
			
			//Check for the maximum buffer
			if (spin > Convert.ToUInt32(GUIResource.STR_GLOBALCAN_MaxBuffer))
			{
				lblBufferErrMessage.Text = "Enter the value less than 2147483647";
				spinValue.Value = Convert.ToUInt32(GUIResource.STR_GLOBALCAN_MaxBuffer);
			}
			//if Time Buffer
			else if(rdbtnTimeBuffer.Checked == true )
			{
				// Uses the same threshold as ValidateData, the time minimum plus 200 rounded to an
				// integer.
				UInt32 ui32Time = Convert.ToUInt32(m_GlobalCANMonitoringData.m_dMinTimeBufferSize + 200);
	
				if( spin < ui32Time)
				{	
					lblBufferErrMessage.Text = GUIResource.STR_ERRMSG_TIME_BUFFER + " " + Convert.ToString(ui32Time);
					spinValue.Value = ui32Time;
				}
			}
			//if RecordSize buffer
			else if(rdbtnRecordSizeBuffer.Checked == true)
			{
				if(spin < m_GlobalCANMonitoringData.m_ui32MinRecordSizeBuffer)
				{
					lblBufferErrMessage.Text = GUIResource.STR_ERRMSG_RECORDSIZE_BUFFER + " " + Convert.ToString(m_GlobalCANMonitoringData.m_ui32MinRecordSizeBuffer);
					spinValue.Value = m_GlobalCANMonitoringData.m_ui32MinRecordSizeBuffer;
				}
			}
		}

		#endregion
	}
}
