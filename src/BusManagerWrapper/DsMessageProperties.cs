/*
 * Holds two parts of one program. The first is a modal properties dialog for one bus message: it
 * shows the message ID in hexadecimal, its configuration and source database, and a read-only
 * checkbox the caller can read back. The second reads and writes MessageStruct records as CSV
 * text. In that text each record is one line of twelve comma-separated fields ending in ";", with
 * an optional "MsgID,…" header line first. Initialize sets the target file, and WriteData then
 * opens or creates it, writes the header if the file is empty, appends the records and closes it.
 * ReadData parses such a file back through GetMessageData, and IntializeStream uses the
 * two-argument ReadData to rewrite a headerless file so that it starts with a header.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using DSDocumentManager;
using System.Resources;
using System.Text;
using DSParAccessAssembly;
using DataAcquisition;
using System.Globalization;

namespace BusManagerWrapper
{
	/// <summary>
	/// Summary description for DsMessageProperties.
	/// </summary>
	public class DsMessageProperties : System.Windows.Forms.Form
	{
        /// <summary>
        /// The setters of CANID, ExtendedID and Configuration ignore null, so a field keeps its
        /// earlier value or stays null; Database and MessageName accept null.
        /// </summary>
        private string m_sCANID;
        private string m_sExtendedID;
        private string m_sConfiguration;
        private string m_sDatabase;
        private bool m_blnReadOnly;
        private string m_sMessageName;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabGeneral;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
        private Label lblIDCaption;
        private Label lblIDValue;
        private Label lblConfigVal;
        private Label lblConfigurationCaption;
        private CheckBox checkReadOnly;
        private Label lblDatabaseCaption;
        private Label lblDatabaseVal;

        /// <summary>
        /// The text fields must be set before the form is shown, because the Load handler copies
        /// them into the labels once.
        /// </summary>
        public DsMessageProperties()
		{
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
		}

        public string CANID {
            set {
                if (value != null)
                    this.m_sCANID = value;
            }
        }

        public string ExtendedID {
            set {
                if (value != null)
                    this.m_sExtendedID = value;
            }
        }

        public string Configuration {
            set {
                if (value != null)
                    this.m_sConfiguration = value;
            }
        }

        public string Database {
            set {
                this.m_sDatabase = value;
            }
        }

        /// <summary>
        /// The only property with a getter; the caller reads it after the dialog closes to learn
        /// the checkbox state.
        /// </summary>
        public bool ReadOnly {
            get {
                return this.m_blnReadOnly;
            }
            set {
                this.m_blnReadOnly = value;
            }
        }


        public string MessageName {
            set {
                this.m_sMessageName = value;
            }
        }

        /// <summary>
        /// Runs once from the Load event. The title becomes the message name plus " Properties",
        /// and the ID is converted from decimal text to uppercase hex; for example, "2024" becomes
        /// 2024, which shows as "7E8".
        /// </summary>
        private void SetParameters() {
            this.Text = this.m_sMessageName + " Properties";

            // If this changes the checkbox, CheckedChanged fires and writes the same value back
            // into m_blnReadOnly.
            checkReadOnly.Checked = this.m_blnReadOnly;
            NumberFormatInfo numberInfo = new CultureInfo("en-US", false).NumberFormat;

            // m_sCANID must be decimal integer text: Convert.ToInt32 returns 0 for null and throws
            // on non-numeric text, and that exception would leave Load.
            int intVal = Convert.ToInt32(this.m_sCANID);
            string hexValue = intVal.ToString("X", numberInfo);
            lblIDValue.Text = hexValue;
            lblConfigVal.Text = this.m_sConfiguration;
            lblDatabaseVal.Text = this.m_sDatabase;
        }
        private void DsMessageProperties_Load(object sender, EventArgs e)
        {
            SetParameters();
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it, and ShowDialog returns OK to the caller.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void checkReadOnly_CheckedChanged(object sender, EventArgs e)
        {
            m_blnReadOnly = checkReadOnly.Checked;
        }

        /// <summary>
        /// The designer also gives btnCancel DialogResult.Cancel and makes it the form's
        /// CancelButton, so Esc gives the same result.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is released here; the controls are disposed
            // by the base Form.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.lblDatabaseVal = new System.Windows.Forms.Label();
            this.lblDatabaseCaption = new System.Windows.Forms.Label();
            this.checkReadOnly = new System.Windows.Forms.CheckBox();
            this.lblConfigVal = new System.Windows.Forms.Label();
            this.lblConfigurationCaption = new System.Windows.Forms.Label();
            this.lblIDValue = new System.Windows.Forms.Label();
            this.lblIDCaption = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabGeneral);
            this.tabControl1.Location = new System.Drawing.Point(12, 21);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(309, 294);
            this.tabControl1.TabIndex = 0;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.lblDatabaseVal);
            this.tabGeneral.Controls.Add(this.lblDatabaseCaption);
            this.tabGeneral.Controls.Add(this.checkReadOnly);
            this.tabGeneral.Controls.Add(this.lblConfigVal);
            this.tabGeneral.Controls.Add(this.lblConfigurationCaption);
            this.tabGeneral.Controls.Add(this.lblIDValue);
            this.tabGeneral.Controls.Add(this.lblIDCaption);
            this.tabGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tabGeneral.Size = new System.Drawing.Size(301, 268);
            this.tabGeneral.TabIndex = 1;
            this.tabGeneral.Text = "General";
            this.tabGeneral.ToolTipText = "Displays General Properties";
            this.tabGeneral.UseVisualStyleBackColor = true;
            // 
            // lblDatabaseVal
            // 
            this.lblDatabaseVal.AutoSize = true;
            this.lblDatabaseVal.Location = new System.Drawing.Point(160, 117);
            this.lblDatabaseVal.Name = "lblDatabaseVal";
            this.lblDatabaseVal.Size = new System.Drawing.Size(83, 13);
            this.lblDatabaseVal.TabIndex = 8;
            this.lblDatabaseVal.Text = "Database Value";
            // 
            // lblDatabaseCaption
            // 
            this.lblDatabaseCaption.AutoSize = true;
            this.lblDatabaseCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDatabaseCaption.Location = new System.Drawing.Point(16, 117);
            this.lblDatabaseCaption.Name = "lblDatabaseCaption";
            this.lblDatabaseCaption.Size = new System.Drawing.Size(100, 13);
            this.lblDatabaseCaption.TabIndex = 7;
            this.lblDatabaseCaption.Text = "Source DBC File";
            // 
            // checkReadOnly
            // 
            this.checkReadOnly.AutoSize = true;
            this.checkReadOnly.Location = new System.Drawing.Point(19, 212);
            this.checkReadOnly.Name = "checkReadOnly";
            this.checkReadOnly.Size = new System.Drawing.Size(74, 17);
            this.checkReadOnly.TabIndex = 6;
            this.checkReadOnly.Text = "Read-only";
            this.checkReadOnly.UseVisualStyleBackColor = true;
            this.checkReadOnly.CheckedChanged += new System.EventHandler(this.checkReadOnly_CheckedChanged);
            // 
            // lblConfigVal
            // 
            this.lblConfigVal.AutoSize = true;
            this.lblConfigVal.Location = new System.Drawing.Point(160, 78);
            this.lblConfigVal.Name = "lblConfigVal";
            this.lblConfigVal.Size = new System.Drawing.Size(99, 13);
            this.lblConfigVal.TabIndex = 5;
            this.lblConfigVal.Text = "Configuration Value";
            // 
            // lblConfigurationCaption
            // 
            this.lblConfigurationCaption.AutoSize = true;
            this.lblConfigurationCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConfigurationCaption.Location = new System.Drawing.Point(16, 78);
            this.lblConfigurationCaption.Name = "lblConfigurationCaption";
            this.lblConfigurationCaption.Size = new System.Drawing.Size(82, 13);
            this.lblConfigurationCaption.TabIndex = 4;
            this.lblConfigurationCaption.Text = "Configuration";
            // 
            // lblIDValue
            // 
            this.lblIDValue.AutoSize = true;
            this.lblIDValue.Location = new System.Drawing.Point(160, 39);
            this.lblIDValue.Name = "lblIDValue";
            this.lblIDValue.Size = new System.Drawing.Size(48, 13);
            this.lblIDValue.TabIndex = 1;
            this.lblIDValue.Text = "ID Value";
            // 
            // lblIDCaption
            // 
            this.lblIDCaption.AutoSize = true;
            this.lblIDCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIDCaption.Location = new System.Drawing.Point(16, 39);
            this.lblIDCaption.Name = "lblIDCaption";
            this.lblIDCaption.Size = new System.Drawing.Size(49, 13);
            this.lblIDCaption.TabIndex = 0;
            this.lblIDCaption.Text = "CAN ID";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(242, 331);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(145, 331);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // DsMessageProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(340, 378);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.tabControl1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DsMessageProperties";
            this.ShowIcon = false;
            this.Text = "Properties";
            this.Load += new System.EventHandler(this.DsMessageProperties_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		
	}
	/// <summary>
	/// Summary description for DSCSVFileHandler.
	/// </summary>
	public class DsCSVFileHandler :IDisposable
	{
		
		private System.IO.StreamWriter m_swLogWriter;
		private System.IO.StreamReader m_swLogReader;
		private ErrorModuleSupporter.IErrorModuleSupporter m_ErrorModuleSupporter = null;
		long lStackID=0;
		private System.IO.FileStream m_fstream;
		private string m_sWriteFileName = String.Empty;
		/// <summary>
		/// Set by Initialize; while it is true, every WriteData call opens a new stream on
		/// m_sWriteFileName.
		/// </summary>
		private bool m_bFileNameInitialized=false;
		bool m_bIsHeaderWritten =false;

		/// The custom culture info here is needed in German locale, since the locale by default uses , as the default decimal separator and its not acceptable in a csv file
		NumberFormatInfo  m_customNumberInfo = null;
		CultureInfo m_customCultureInfo = null;
		
		public DsCSVFileHandler(ErrorModuleSupporter.IErrorModuleSupporter AErrorModuleSupporter)
		{
			m_ErrorModuleSupporter = AErrorModuleSupporter;
			SetUICultureInfo();
		}
		public DsCSVFileHandler()
		{
			SetUICultureInfo();
		}
		#region setUICUltureInfo
		/// <summary>
		/// Every culture gets the "." number format for time values. A culture name that contains
		/// "de" or "en" also sets the UI culture; other cultures leave it as it is.
		/// </summary>
		private void SetUICultureInfo()
		{
			// Doubles are written and parsed with this format, so 1234.5 stays "1234.5" and no ","
			// enters a field; a "," would split the value into two fields.
			m_customNumberInfo = new NumberFormatInfo();
			m_customNumberInfo.NumberDecimalSeparator = ".";
			m_customNumberInfo.NumberGroupSeparator = "";
			// Name is matched by substring, so for example "de-AT" and "de-CH" both make de-DE the
			// UI culture.
			if(CultureInfo.CurrentCulture.Name.IndexOf("de")>-1)
			{
				m_customCultureInfo = new CultureInfo("de-DE");
				m_customCultureInfo.NumberFormat = m_customNumberInfo;
				System.Threading.Thread.CurrentThread.CurrentUICulture = m_customCultureInfo;
			}
			else if(CultureInfo.CurrentCulture.Name.IndexOf("en")>-1)
			{
				m_customCultureInfo = new CultureInfo("en-US");
				m_customCultureInfo.NumberFormat = m_customNumberInfo;
				System.Threading.Thread.CurrentThread.CurrentUICulture = m_customCultureInfo;
			}
		}
		#endregion

        #region IDisposable Members

        /// <summary>
        /// Closes the writer and then its file stream if they exist; ReadData closes its own
        /// reader, so no reader is handled here.
        /// </summary>
        public void Dispose()
        {
            if(m_swLogWriter!=null)
            {
                m_swLogWriter.Close();
                m_swLogWriter.Dispose();
            }
            if(m_fstream!=null)
            {
                m_fstream.Close();
                m_fstream.Dispose();
            }
            GC.SuppressFinalize(this);
        }

        #endregion

		/// <summary>
		/// Only records the file name and clears the header flag; the file itself is opened by the
		/// next WriteData call.
		/// </summary>
		public bool Initialize(string a_sFileName)
		{
			bool bRetVal=true;
			m_sWriteFileName = a_sFileName;
			m_bFileNameInitialized = true;
			m_bIsHeaderWritten = false;
			return bRetVal;
		}
        /// <summary>
        /// Returns how many non-null records were written, or 0 on an empty array or any failure,
        /// after showing an error.
        /// </summary>
        public uint WriteData(MessageStruct[] a_ArrMessageStruct, System.IO.FileMode a_FileMode)
		{
			if (a_ArrMessageStruct.Length == 0)
			{
				return 0;
			}
			if(m_bFileNameInitialized)
			{
				try
				{
					// The culture is set again on each call, because the thread's UI culture may
					// have changed since construction.
					SetUICultureInfo();
					
					// Each call reopens the file: Append keeps existing lines only if the file
					// exists, and any other mode truncates or creates it.
					FileStreamOpenCreate(m_sWriteFileName, a_FileMode);
				}
				catch(System.IO.IOException)
				{
                    DsUtils.ShowError(DSErrorConstants.IDS_ERROR_INTIALIZING_LOGFILE, String.Empty);
					return 0;
				}
			}
			
			uint iMessageStructWritten=0;
			string sTrcPackageString;
			try
			{
				// A stream closed by an earlier write reports CanWrite false; IntializeStream then
				// reopens the same file.
				if(!m_fstream.CanWrite)
				{
					IntializeStream();
				}
				sTrcPackageString = GetFileLoggingString(a_ArrMessageStruct, out iMessageStructWritten);
				m_swLogWriter.Write(sTrcPackageString);
                // Closing flushes the buffered text and also closes m_fstream, so each call is one
                // complete open, write and close cycle.
                m_swLogWriter.Close();
			}
			catch(System.IO.IOException)
			{
                DsUtils.ShowError(DSErrorConstants.IDS_ERROR_WRITING_DATA_LOGFILE, String.Empty);
				iMessageStructWritten = 0;
			}
			catch(System.Exception)
			{
                DsUtils.ShowError(DSErrorConstants.IDS_ERROR_WRITING_DATA_LOGFILE, String.Empty);
				iMessageStructWritten = 0;
			}
			
			
			return iMessageStructWritten;
			
		}
		
		
        /// <summary>
        /// Returns one slot per non-empty line. Records that fail to parse are skipped, so slots
        /// after the last parsed record stay null; the result is null if reading fails before the
        /// array is built.
        /// </summary>
        public MessageStruct[] ReadData(string a_sFileName)
		{
			SetUICultureInfo();
			m_swLogReader = new System.IO.StreamReader(a_sFileName.Trim(),System.Text.Encoding.ASCII);
			string [] a_sItemsArray=new string[12];
            MessageStruct[] ArrTrcMsgPackage = null;
			uint iCount = 0;
			int iTrcMsgPackageIndex=0;
			// The first line is read and tested for the header text "MsgID"; a file without a
			// header is rewound so that its first line is read as data.
			m_swLogReader.BaseStream.Position = 0;
			try
			{
				System.Collections.Generic.List<string[]> arrLines = new System.Collections.Generic.List<string[]>();
				
				string[] a_sLineArray = m_swLogReader.ReadLine().Split(Environment.NewLine.ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
				//Check whether the file has headers in it
				if (a_sLineArray [0].IndexOf("MsgID") < 0)
				{
					m_swLogReader.BaseStream.Position = 0;	// it is used further in reading the file data also
					// The reader has already buffered past the first line, so its buffer must be
					// dropped after the rewind, or the next ReadLine would resume from stale data.
					m_swLogReader.DiscardBufferedData();
				}
				while (!m_swLogReader.EndOfStream)
                {

					// Splitting on ";" with empty entries removed turns "…,2;" into one piece, so
					// each record line normally yields one element.
					a_sLineArray = m_swLogReader.ReadLine().Split(";".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
					
					// Blank lines yield an empty array and are skipped.
					if(a_sLineArray !=null && a_sLineArray.Length>0 && a_sLineArray[0]!=string.Empty)
					{
						// This counts pieces, not lines; three record lines give an array of three
						// slots.
						iCount+=(uint)a_sLineArray.Length;
						arrLines.Add(a_sLineArray);
					}
					
				}
				
                ArrTrcMsgPackage = new MessageStruct[iCount];
				
				for(int i = 0;i<arrLines.Count;i++)
				{
                    MessageStruct arrTrcMsgPackage;
					foreach (string sVal in arrLines[i])
					{
						// Empty fields are dropped by the split, so "5,,8,…" gives fewer than
						// twelve items, and GetMessageData rejects it.
						a_sItemsArray= sVal.Split(",".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
                        arrTrcMsgPackage = GetMessageData(a_sItemsArray);
						if(arrTrcMsgPackage !=null)
						{
                            ArrTrcMsgPackage[iTrcMsgPackageIndex] = arrTrcMsgPackage;
							iTrcMsgPackageIndex++;
						}
						
					}
					
				}
			}
			catch (System.Exception)
			{
                DsUtils.ShowError(DSErrorConstants.IDS_ERROR_READING_DATA_LOGFILE, String.Empty);
			}
			// The reader is closed after the catch, so it is closed after a parse error as well,
			// and the partly filled array is returned.
			m_swLogReader.Close();
			if(m_swLogReader !=null)
			{
				m_swLogReader.Dispose();
			}

			return ArrTrcMsgPackage;
		}
		// Used to read the file after stoping the DNP
		public string  ReadData(string sFileName, bool bStatus)
		{
			string trcMsgPackString = String.Empty;
			// Used by IntializeStream; the result is "0" for an empty file, the records
			// re-serialized without a header for a headerless file, or empty if the file already
			// has a header or reading fails.
			m_swLogReader = new System.IO.StreamReader(sFileName, false);
			string [] a_sItemsArray=new string[ 12];
            MessageStruct[] ArrTrcMsgPackage = null;
			uint iCount = 0;
			int iTrcMsgPackageIndex=0;

			try
			{
				System.Collections.Generic.List<string[]> arrLines = new System.Collections.Generic.List<string[]>();
				
				
				//" The below condition is used because while writing the data to the CSV file, it enters here when the Length == 0"
				if(m_swLogReader.BaseStream.Length >0)
				{
					// Rewinds to the start so that CheckFileHeaders reads the first line; if it
					// returns false, the field refers to a new reader it opened at the start.
					m_swLogReader.BaseStream.Position = 0;
					// Check whether the file already contains headers or a new file needs to be created with headers oterwise it MAY result into corrupt logging
					if(!CheckFileHeaders(ref m_swLogReader, sFileName))
					{
						while (!m_swLogReader.EndOfStream)
						{

							string[] a_sLineArray = m_swLogReader.ReadLine().Split(";".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
					
							if(a_sLineArray !=null && a_sLineArray.Length>0 && a_sLineArray[0]!=string.Empty)
							{
								iCount+=(uint)a_sLineArray.Length;
								arrLines.Add(a_sLineArray);
							}
					
						}
				
                        ArrTrcMsgPackage = new MessageStruct[iCount];
						for(int i = 0;i<arrLines.Count;i++)
						{
                            MessageStruct arrTrcMsgPackage;
							foreach (string sVal in arrLines[i])
							{
								a_sItemsArray= sVal.Split(",".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
								arrTrcMsgPackage = GetMessageData(a_sItemsArray);
								if(arrTrcMsgPackage !=null)
								{
									ArrTrcMsgPackage[iTrcMsgPackageIndex] = arrTrcMsgPackage;
									iTrcMsgPackageIndex++;
								}
						
							}
					
						}				
					
						uint iMessageStructWritten = 0;
						// Writing the parsed records back through the same formatter drops any
						// line that failed to parse.
						trcMsgPackString = GetFileLoggingString(ArrTrcMsgPackage,out iMessageStructWritten);
					}
				}
				else
				{
					// "0" marks an empty file, so the caller recreates it with only a header.
					trcMsgPackString = "0";
				}
			}
			catch (System.Exception)
			{
                DsUtils.ShowError(DSErrorConstants.IDS_ERROR_READING_DATA_LOGFILE, String.Empty);
			}
			m_swLogReader.Close();
			if(m_swLogReader !=null)
			{
				m_swLogReader.Dispose();
			}
			return trcMsgPackString;
		}
        
		/// <summary>
		/// The field order here, GetHeaderString and GetMessageData must match; null entries are
		/// skipped and not counted. For example, a record gives "5,1,8,0,10,20,0.5,0.1,0,3,1,2;"
		/// plus a newline.
		/// </summary>
		public string GetFileLoggingString(MessageStruct[] a_ArrMessageStruct, out uint a_iMessageStructWritten)
		{
			StringBuilder sLoggingString = new StringBuilder();

			a_iMessageStructWritten = 0;
			foreach(MessageStruct  MessageStructObj in a_ArrMessageStruct)
			{

                if (MessageStructObj != null)
				{
                    sLoggingString.Append(MessageStructObj.m_ui32MsgID + "," + MessageStructObj.m_byDirection + "," + MessageStructObj.m_byDataLen + "," + MessageStructObj.m_ui32CANUnqiueID + "," + MessageStructObj.m_ui32MsgData1 + "," + MessageStructObj.m_ui32MsgData2 + "," + System.Convert.ToString(MessageStructObj.m_dTime, m_customNumberInfo) + "," + System.Convert.ToString(MessageStructObj.m_dDeltatime, m_customNumberInfo) + "," + MessageStructObj.m_ui32Dppf + "," +MessageStructObj.m_byPrio + "," +MessageStructObj.m_bySource + "," +MessageStructObj.m_byPs + ";"+System.Environment.NewLine);
					a_iMessageStructWritten++;
				}
			}
			return sLoggingString.ToString();
		}
		private string GetHeaderString()
		{
            string sLoggingHeaderString = "MsgID,Direction,DataLen,CANUnqiueID,MsgData1,MsgData2,Time,Deltatime,Dppf,Prio,Source,Ps" + Environment.NewLine;
			return sLoggingHeaderString;
		}


        /// <summary>
        /// Returns null unless there are exactly twelve items and every conversion succeeds; every
        /// caller shown skips null. The two time fields are parsed with the "." format, and the
        /// others use the current culture.
        /// </summary>
        public MessageStruct GetMessageData(string[] a_ItemData)
        {
            try
            {
                if (a_ItemData.Length == (12))
                {

                    MessageStruct newMessageStruct = new MessageStruct();
                    newMessageStruct.m_ui32MsgID = Convert.ToUInt32(a_ItemData[0]);
                    newMessageStruct.m_byDirection = Convert.ToSByte(a_ItemData[1]);
                    newMessageStruct.m_byDataLen = Convert.ToByte(a_ItemData[2]);
                    newMessageStruct.m_ui32CANUnqiueID = Convert.ToUInt32(a_ItemData[3]);
                    newMessageStruct.m_ui32MsgData1 = Convert.ToUInt32(a_ItemData[4]);
                    newMessageStruct.m_ui32MsgData2 = Convert.ToUInt32(a_ItemData[5]);
                    newMessageStruct.m_dTime = Convert.ToDouble(a_ItemData[6], m_customNumberInfo);
                    newMessageStruct.m_dDeltatime = Convert.ToDouble(a_ItemData[7], m_customNumberInfo);
                    newMessageStruct.m_ui32Dppf = Convert.ToUInt32(a_ItemData[8]);
                    newMessageStruct.m_byPrio =Convert.ToSByte(a_ItemData[9]);
                    newMessageStruct.m_bySource = Convert.ToSByte(a_ItemData[10]);
                    newMessageStruct.m_byPs = Convert.ToSByte(a_ItemData[11]);
                    return newMessageStruct;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }
		
		/// <summary>
		/// Reads the file named by the current stream. When the file has no header, or is empty, it
		/// deletes the file, creates it again with a header, and writes the records back.
		/// </summary>
		public void IntializeStream()
		{
			string sOldFileName = m_fstream.Name.Trim();
			if(System.IO.File.Exists(sOldFileName))
			{
				string TrcMsgString = ReadData(sOldFileName,true);
				// Empty text means the header is already present or the read failed, and the file
				// is left as it is.
				if(TrcMsgString != string.Empty)
				{
					System.IO.File.Delete(m_fstream.Name);
					
					m_fstream= null;
					
					// The new file has length 0, so FileStreamOpenCreate writes the header before
					// the old records are written back.
					FileStreamOpenCreate(sOldFileName, System.IO.FileMode.Create);
					if(TrcMsgString != "0")
					{
						m_swLogWriter.Write(TrcMsgString);						
					}
				}
			}
			else
			{
				// The file is gone, so the target is set again and a new file with only the header
				// is created.
				if(sOldFileName != string.Empty)
				{
					Initialize(sOldFileName);
					m_fstream= null;
					FileStreamOpenCreate(sOldFileName, System.IO.FileMode.Create);

				}
			}
		}

		private void FileStreamOpenCreate(string sFileName, System.IO.FileMode fileMode)
		{
			System.IO.FileMode currentFileMode = System.IO.FileMode.Create;
			// Only Append on an existing file keeps its content; any other requested mode, Open
			// for example, becomes Create and truncates.
			if(System.IO.File.Exists(sFileName) && (fileMode == System.IO.FileMode.Append))
			{
				currentFileMode = System.IO.FileMode.Append;
			}
			m_fstream = new System.IO.FileStream(sFileName, currentFileMode);

			m_swLogWriter = new System.IO.StreamWriter(m_fstream, System.Text.Encoding.ASCII);
			
			// The header goes only into an empty file, so appending to an existing log does not
			// repeat it.
			if(0 == m_swLogWriter.BaseStream.Length)
			{
				m_swLogWriter.Write(GetHeaderString());
			}
			m_bIsHeaderWritten = true;
		}


		/// <summary>
		/// Names are compared ignoring case; a different non-empty name becomes the target of the
		/// next WriteData. Nothing happens before a stream has been opened.
		/// </summary>
		public void CheckFileName(string sFileName)
		{
			if(m_fstream != null)
			{
				if(sFileName != String.Empty)
				{
					if(m_fstream.Name.ToUpper() != sFileName.ToUpper())
					{
						Initialize(sFileName);
					}
				}
			}
		}
		/// <summary>
		/// On return false, the caller's reader is replaced by a new one at the file start. The old
		/// reader is closed here.
		/// </summary>
		private bool CheckFileHeaders(ref System.IO.StreamReader sReader, string sFileName)
		{
			// The first line counts as a header when it contains "MsgID"; the stream position is
			// left after that line.
			bool bHeaderExists = false;
			if(sReader != null)
			{
				string[] sFData = sReader.ReadLine().Split(System.Environment.NewLine.ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
				if(sFData[0].ToString().IndexOf("MsgID") >-1)
				{
					bHeaderExists = true;
				}
				else
				{
					sReader.Close();
					sReader = null;
					// The new reader starts at byte 0, so the caller reads the first line again as
					// data.
					sReader = new System.IO.StreamReader(sFileName);
					sReader.BaseStream.Position = 0;
				}
			}
			return bHeaderExists;
		}

		
		#region "Over Writing Info Alert "
		public void ShowAlertForOverwrite(string a_sFileName, System.IO.FileMode a_FileMode)
		{
			if(System.IO.File.Exists(a_sFileName))
			{
				//File already exists
			}
		}
		#endregion
	}
}
