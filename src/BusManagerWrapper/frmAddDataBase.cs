/*
 * Implements the first wizard page. The user picks a .dbc file, either by typing or browsing a
 * path or as a user-defined database with its own name, and chooses a variation index. On Next the
 * page validates this input, parses the file on a BackgroundWorker, and stores the results in the
 * shared ConfigureMessageManager.configueManagerInstance. The radio buttons decide which text box
 * is editable and which browse button is enabled. m_sFileDialogFilePath carries the chosen path to
 * the parser and to the parse-status and database-key lookups. DoNext parses only paths with no
 * recorded parse status, and either ShowStatusMessage or a missing database key can veto moving on
 * by clearing _DoNext.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BusManagerWrapper.Properties;

using System.Resources;
using System.IO;
using BusManagerWrapper.Lib;
using DSCanDatabaseParser_V_2;
using Microsoft.Win32;

namespace BusManagerWrapper
{
    public class frmAddDataBase : BaseWizardPage, IWizardViewTransition
    {
        #region Designer Variables

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton rdbtnDBCFile;
        private System.Windows.Forms.TextBox txtDBCFile;
        private System.Windows.Forms.Button btnSelectDBCFile;
        private System.Windows.Forms.Button btnImportDataBase;
        private System.Windows.Forms.TextBox txtDataBase;
        private System.Windows.Forms.RadioButton rdbtnDataBase;
        private System.Windows.Forms.ErrorProvider _errNotifier;
        private System.ComponentModel.BackgroundWorker BackgroundWorker;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ProgressBar progressBarParse;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblPercentageCount;
        private System.Windows.Forms.Label lblPercentage;
        private System.Windows.Forms.Label lblVariationIndex;
        private System.Windows.Forms.ComboBox cmbxVariationIndex;
        private System.Windows.Forms.ToolTip dbcToolTip;

        #endregion Designer Variables

        #region Private Variables

        private string m_sDBCFileName = string.Empty;
        /// <summary>
        /// Path that is parsed and used as the key for the parse-status and database-key lookups.
        /// Either browse button sets it, and so does IsFileValid, from the text box, for the
        /// DBC-file option.
        /// </summary>
        private string m_sFileDialogFilePath = string.Empty;
        /// <summary>
        /// Milliseconds the selected-file tooltip stays visible, so 5000 is five seconds.
        /// </summary>
        private int timeDuration = 5000;

        /// <summary>
        /// Backing field for _DoNext. DoNext sets it to true before parsing; a show-stopping status
        /// or an empty database key clears it, and DoNext then returns false.
        /// </summary>
        private bool m_bDoNext = true;
        /// <summary>
        /// Set by IsFileValid for the DBC-file option and read by DoNext to choose between the
        /// "File does not exist" and "Invalid File" messages.
        /// </summary>
        private bool IsValidDbcExtn = true;
        /// <summary>
        /// Becomes true once the variation combo box has been filled, so WizardActivated fills it
        /// only once.
        /// </summary>
        private bool IsAddDBFormLoaded;
        private bool IsFileExist;

        #endregion Private Variables

        #region Ctor

        public frmAddDataBase()
        {
            InitializeComponent();
        }

        #endregion Ctor

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. It also wires the radio, button, mouse-enter, Load and worker events
        /// the handlers below rely on, and it enables progress reporting, which
        /// BackgroundWorker_ProgressChanged needs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.rdbtnDBCFile = new System.Windows.Forms.RadioButton();
            this.txtDBCFile = new System.Windows.Forms.TextBox();
            this.btnSelectDBCFile = new System.Windows.Forms.Button();
            this.btnImportDataBase = new System.Windows.Forms.Button();
            this.txtDataBase = new System.Windows.Forms.TextBox();
            this.rdbtnDataBase = new System.Windows.Forms.RadioButton();
            this._errNotifier = new System.Windows.Forms.ErrorProvider(this.components);
            this.BackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.progressBarParse = new System.Windows.Forms.ProgressBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblPercentageCount = new System.Windows.Forms.Label();
            this.lblPercentage = new System.Windows.Forms.Label();
            this.lblVariationIndex = new System.Windows.Forms.Label();
            this.cmbxVariationIndex = new System.Windows.Forms.ComboBox();
            this.dbcToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._errNotifier)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdbtnDBCFile
            // 
            this.rdbtnDBCFile.AutoSize = true;
            this.rdbtnDBCFile.Checked = true;
            this.rdbtnDBCFile.Location = new System.Drawing.Point(12, 10);
            this.rdbtnDBCFile.Name = "rdbtnDBCFile";
            this.rdbtnDBCFile.Size = new System.Drawing.Size(98, 17);
            this.rdbtnDBCFile.TabIndex = 0;
            this.rdbtnDBCFile.TabStop = true;
            this.rdbtnDBCFile.Text = "Import &DBC File";
            this.rdbtnDBCFile.UseVisualStyleBackColor = true;
            this.rdbtnDBCFile.CheckedChanged += new System.EventHandler(this.rdbtnDBCFile_CheckedChanged);
            // 
            // txtDBCFile
            // 
            this.txtDBCFile.Location = new System.Drawing.Point(183, 8);
            this.txtDBCFile.Name = "txtDBCFile";
            this.txtDBCFile.Size = new System.Drawing.Size(178, 20);
            this.txtDBCFile.TabIndex = 1;
            // 
            // btnSelectDBCFile
            // 
            this.btnSelectDBCFile.Location = new System.Drawing.Point(368, 8);
            this.btnSelectDBCFile.Name = "btnSelectDBCFile";
            this.btnSelectDBCFile.Size = new System.Drawing.Size(30, 20);
            this.btnSelectDBCFile.TabIndex = 2;
            this.btnSelectDBCFile.Text = ". . .";
            this.btnSelectDBCFile.UseVisualStyleBackColor = true;
            this.btnSelectDBCFile.Click += new System.EventHandler(this.btnSelectDBCFile_Click);
            // 
            // btnImportDataBase
            // 
            this.btnImportDataBase.Location = new System.Drawing.Point(368, 34);
            this.btnImportDataBase.Name = "btnImportDataBase";
            this.btnImportDataBase.Size = new System.Drawing.Size(30, 20);
            this.btnImportDataBase.TabIndex = 5;
            this.btnImportDataBase.Text = ". . .";
            this.btnImportDataBase.UseVisualStyleBackColor = true;
            this.btnImportDataBase.Click += new System.EventHandler(this.btnImportDataBase_Click);
            this.btnImportDataBase.MouseEnter += new System.EventHandler(this.btnImportDataBase_MouseEnter);
            // 
            // txtDataBase
            // 
            this.txtDataBase.Location = new System.Drawing.Point(183, 34);
            this.txtDataBase.Name = "txtDataBase";
            this.txtDataBase.Size = new System.Drawing.Size(179, 20);
            this.txtDataBase.TabIndex = 4;
            // 
            // rdbtnDataBase
            // 
            this.rdbtnDataBase.AutoSize = true;
            this.rdbtnDataBase.Location = new System.Drawing.Point(12, 36);
            this.rdbtnDataBase.Name = "rdbtnDataBase";
            this.rdbtnDataBase.Size = new System.Drawing.Size(169, 17);
            this.rdbtnDataBase.TabIndex = 3;
            this.rdbtnDataBase.TabStop = true;
            this.rdbtnDataBase.Text = "Import &User Defined DataBase";
            this.rdbtnDataBase.UseVisualStyleBackColor = true;
            this.rdbtnDataBase.CheckedChanged += new System.EventHandler(this.rdbtnDataBase_CheckedChanged);
            // 
            // _errNotifier
            // 
            this._errNotifier.ContainerControl = this;
            // 
            // BackgroundWorker
            // 
            this.BackgroundWorker.WorkerReportsProgress = true;
            this.BackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DoWork);
            this.BackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
            this.BackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BackgroundWorker_ProgressChanged);
            // 
            // progressBarParse
            // 
            this.progressBarParse.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBarParse.Location = new System.Drawing.Point(0, 0);
            this.progressBarParse.Name = "progressBarParse";
            this.progressBarParse.Size = new System.Drawing.Size(404, 23);
            this.progressBarParse.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.progressBarParse);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 196);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(404, 23);
            this.panel1.TabIndex = 7;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblPercentageCount);
            this.panel2.Controls.Add(this.lblPercentage);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 151);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(404, 45);
            this.panel2.TabIndex = 8;
            // 
            // lblPercentageCount
            // 
            this.lblPercentageCount.AutoSize = true;
            this.lblPercentageCount.Location = new System.Drawing.Point(72, 28);
            this.lblPercentageCount.Name = "lblPercentageCount";
            this.lblPercentageCount.Size = new System.Drawing.Size(0, 13);
            this.lblPercentageCount.TabIndex = 1;
            // 
            // lblPercentage
            // 
            this.lblPercentage.AutoSize = true;
            this.lblPercentage.Location = new System.Drawing.Point(3, 28);
            this.lblPercentage.Name = "lblPercentage";
            this.lblPercentage.Size = new System.Drawing.Size(68, 13);
            this.lblPercentage.TabIndex = 0;
            this.lblPercentage.Text = "Percentage :";
            // 
            // lblVariationIndex
            // 
            this.lblVariationIndex.AutoSize = true;
            this.lblVariationIndex.Location = new System.Drawing.Point(12, 70);
            this.lblVariationIndex.Name = "lblVariationIndex";
            this.lblVariationIndex.Size = new System.Drawing.Size(83, 13);
            this.lblVariationIndex.TabIndex = 6;
            this.lblVariationIndex.Text = "&Variation Index :";
            // 
            // cmbxVariationIndex
            // 
            this.cmbxVariationIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxVariationIndex.FormattingEnabled = true;
            this.cmbxVariationIndex.Location = new System.Drawing.Point(183, 67);
            this.cmbxVariationIndex.Name = "cmbxVariationIndex";
            this.cmbxVariationIndex.Size = new System.Drawing.Size(178, 21);
            this.cmbxVariationIndex.TabIndex = 7;
            // 
            // frmAddDataBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(404, 219);
            this.Controls.Add(this.cmbxVariationIndex);
            this.Controls.Add(this.lblVariationIndex);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnImportDataBase);
            this.Controls.Add(this.txtDataBase);
            this.Controls.Add(this.rdbtnDataBase);
            this.Controls.Add(this.btnSelectDBCFile);
            this.Controls.Add(this.txtDBCFile);
            this.Controls.Add(this.rdbtnDBCFile);
            this.Name = "frmAddDataBase";
            this.Text = "Add DataBase";
            this.Load += new System.EventHandler(this.frmAddDataBase_Load);
            ((System.ComponentModel.ISupportInitialize)(this._errNotifier)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer generated code

        #region  IWizardViewTransition Impl.

        /// <summary>
        /// Always allows finishing and reports this page's name as the step.
        /// </summary>
        public bool DoFinish(out string sStepName)
        {
            sStepName = "frmAddDataBase";
            return true;
        }

        public bool DoCancel()
        {
            return true;
        }

        /// <summary>
        /// Returns true only when the controls and file are valid, the worker was idle, and _DoNext
        /// is still true after the parse and the database-key lookup. Otherwise it may set an error
        /// on the relevant text box and returns false.
        /// </summary>
        public bool DoNext()
        {
            bool isFormControlsValid, isFileValid;
            isFormControlsValid = isFileValid = false;

            isFormControlsValid = IsFormControlsValid();

            isFileValid = IsFileValid();
            // The work below needs valid controls, an existing file and an idle worker. When only
            // the worker is busy, control falls to the else branch, which sets no error in that
            // case.
            if (isFileValid && isFormControlsValid != false && BackgroundWorker.IsBusy != true)
            {
                // Reset before parsing, so that only this attempt's ShowStatusMessage or
                // SetDatabaseKey can veto moving on.
                _DoNext = true;
                // Convert.ToInt32 of a null selection gives 0, so an empty combo box stores index
                // 0. The stored index then selects the CRC and TRC settings.
                ConfigureMessageManager.configueManagerInstance.SelectedVariationIndex = Convert.ToInt32(cmbxVariationIndex.SelectedItem);
                ConfigureMessageManager.configueManagerInstance.SetCRCInfoSettings(ConfigureMessageManager.configueManagerInstance.SelectedVariationIndex);
                ConfigureMessageManager.configueManagerInstance.SetTRCInfoSettings(ConfigureMessageManager.configueManagerInstance.SelectedVariationIndex);

                // Parses only when the path has no recorded parse status. RunWorkerCompleted
                // records a status after a successful parse, so choosing the same file again skips
                // parsing.
                bool IsFileParseStatus = IsFileParseStatusValid();
                if (IsFileParseStatus)
                {
                    SetDBCFileName();
                    // RunWorkerAsync returns at once. The loop holds DoNext in 200 ms steps until
                    // the worker is done, while Application.DoEvents lets the ProgressChanged and
                    // RunWorkerCompleted events run on this UI thread.
                    BackgroundWorker.RunWorkerAsync();
                    while (BackgroundWorker.IsBusy)
                    {
                        System.Threading.Thread.Sleep(200);
                        Application.DoEvents();
                    }
                }
                // Runs whether or not a parse happened: it records the import mode, then looks up
                // the path's database key, and an empty key clears _DoNext.
                SetDBCFileName();
                SetDatabaseKey();
            }
            else
            {
                // Error text is chosen here only when the file check failed but the controls
                // passed. Control errors were already set by IsFormControlsValid.
                if (!isFileValid)
                {
                    if (isFormControlsValid)
                    {
                        // For the database option, an empty path means nothing was browsed; a
                        // non-empty path means the browsed file does not exist.
                        if ((true == rdbtnDataBase.Checked) && (m_sFileDialogFilePath == string.Empty))
                        {
                            _errNotifier.SetError(txtDataBase, "DBC file is not selected");
                        }
                        else if ((true == rdbtnDataBase.Checked) && (m_sFileDialogFilePath != string.Empty))
                        {
                            _errNotifier.SetError(txtDataBase, "File does not exist");
                        }
                        else if ((true == rdbtnDBCFile.Checked) && (IsFileExist == false))
                        {
                            _errNotifier.SetError(txtDBCFile, "File does not exist");
                            // The second SetError replaces the first on the same text box, so
                            // "Invalid File" is shown when the last check found a non-.dbc
                            // extension.
                            if (IsValidDbcExtn == false)
                            {
                                _errNotifier.SetError(txtDBCFile, "Invalid File");
                            }
                        }
                    }
                }
            }
            // _DoNext may have been cleared during the parse or by SetDatabaseKey. Only while it
            // is still true and the controls passed does the file check decide the result.
            if (_DoNext)
            {
                if (isFormControlsValid)
                    return isFileValid;
            }
            return false;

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
            get { return true; }
        }

        public bool SupportsPrevious
        {
            get { return false; }
        }

        /// <summary>
        /// Step 0 of the wizard, which is why SupportsPrevious is false.
        /// </summary>
        public int StepIndex
        {
            get { return 0; }
        }

        public bool DoBack()
        {
            return true;
        }

        /// <summary>
        /// Clears the progress display each time the page is shown. The variation list is loaded
        /// only until it has been filled once, so it is retried on later activations while the
        /// manager has no settings.
        /// </summary>
        public void WizardActivated(string sNavigationGraphName)
        {
            #region Reset Values

            progressBarParse.Value = 0;
            lblPercentageCount.Text = string.Empty;

            #endregion


            if (IsAddDBFormLoaded != true)
            {
                this.LoadRTDBVariationIndex();
            }



        }
        #endregion IWizardViewTransition Impl.

        #region New implementation Form Functionalities

        /// <summary>
        /// Clears old errors, then checks only the text box of the selected option. A database name
        /// must be non-blank and alphanumeric after trimming; a DBC path only has to be non-blank.
        /// </summary>
        public bool IsFormControlsValid()
        {
            bool flag = true;
            ClearErrorMessages();
            if (this.rdbtnDataBase.Checked)
            {
                flag = ValidateFormControls.IsControlValueEmpty(_errNotifier, txtDataBase, txtDataBase.Text, "Database Name can not be blank.");
                if (flag)
                {
                    if (!Utilities.IsAlphaNumeric(txtDataBase.Text.Trim()))
                    {
                        _errNotifier.SetError(txtDataBase, "Invalid Name");
                        flag = false;
                    }
                    else
                    {
                        // ErrorProvider.Clear removes every error this provider shows, not only
                        // the one on txtDataBase.
                        _errNotifier.Clear();
                        flag = true;
                    }
                }
            }
            else if (this.rdbtnDBCFile.Checked)
            {
                flag = ValidateFormControls.IsControlValueEmpty(_errNotifier, txtDBCFile, txtDBCFile.Text, "Value can not be blank.");
            }
            return flag;
        }

        public void SaveState()
        {
            if (rdbtnDataBase.Checked)
            {
                return;
            }
            else if (rdbtnDBCFile.Checked)
            {
            }
        }

        public void ClearErrorMessages()
        {
            ValidateFormControls.ClearErrorMessage(_errNotifier, txtDataBase);
            ValidateFormControls.ClearErrorMessage(_errNotifier, txtDBCFile);
        }

        #endregion New implementation Form Functionalities

        #region Local Functions

        private bool _DoNext
        {
            get
            {
                return m_bDoNext;
            }
            set
            {
                m_bDoNext = value;
            }
        }
        /// <summary>
        /// dbcfile controls whether txtDBCFile is editable, and importdb controls txtDataBase.
        /// </summary>
        private void TextBoxStatus(bool dbcfile, bool importdb, bool uddb)
        {
            this.txtDBCFile.ReadOnly = !dbcfile;
            this.txtDataBase.ReadOnly = !importdb;

        }

        /// <summary>
        /// Starts in the DBC-file state, because InitializeComponent checks that radio button by
        /// default.
        /// </summary>
        private void frmAddDataBase_Load(object sender, EventArgs e)
        {
            ClearErrorMessages();
            #region Reset Values

            progressBarParse.Value = 0;
            lblPercentageCount.Text = string.Empty;

            #endregion
            if (rdbtnDBCFile.Checked == true)
            {
                TextBoxStatus(true, false, false);
                FileDlgButtonStatus(true, false);
            }



        }

        /// <summary>
        /// Switching to the DBC-file option empties the database name, then enables only the DBC
        /// path box and its browse button.
        /// </summary>
        private void rdbtnDBCFile_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbtnDBCFile.Checked == true)
            {
                txtDataBase.Text = string.Empty;
                TextBoxStatus(true, false, false);
                FileDlgButtonStatus(true, false);
            }
        }

        private void FileDlgButtonStatus(bool dbcFile, bool userDB)
        {
            this.btnSelectDBCFile.Enabled = dbcFile;
            this.btnImportDataBase.Enabled = userDB;
        }

        /// <summary>
        /// Switching to the database option clears errors and the typed DBC path, then enables only
        /// the name box and the import browse button.
        /// </summary>
        private void rdbtnDataBase_CheckedChanged(object sender, EventArgs e)
        {
            this.ClearErrorMessages();
            if (rdbtnDataBase.Checked == true)
            {
                txtDBCFile.Text = string.Empty;
                this.TextBoxStatus(false, true, false);
                FileDlgButtonStatus(false, true);
            }
        }

        /// <summary>
        /// The full path of the chosen file fills the text box and m_sFileDialogFilePath. A path
        /// typed afterwards is still used, because IsFileValid copies the text box into
        /// m_sFileDialogFilePath.
        /// </summary>
        private void btnSelectDBCFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.Multiselect = false;
            fd.Filter = "DBC Files|*.dbc";
            if (DialogResult.OK == fd.ShowDialog(this))
            {
                m_sFileDialogFilePath = Convert.ToString(Path.GetFullPath(fd.FileName));
                txtDBCFile.Text = m_sDBCFileName = m_sFileDialogFilePath; ;
            }
        }

        /// <summary>
        /// Stores the chosen path and shows it in a tooltip. txtDataBase keeps the user's database
        /// name rather than the path.
        /// </summary>
        private void btnImportDataBase_Click(object sender, EventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.Multiselect = false;
            fd.Filter = "DBC Files|*.dbc";
            if (DialogResult.OK == fd.ShowDialog(this))
            {
                m_sFileDialogFilePath = Convert.ToString(Path.GetFullPath(fd.FileName));
                dbcToolTip.Show("Selected File : " + fd.FileName, btnImportDataBase, timeDuration);
            }
        }

        #region Parse Events

        /// <summary>
        /// Parse errors are logged and swallowed; only a parse that completes sets a result, so
        /// RunWorkerCompleted records the file as parsed only then.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DsCDBCHandlerClientParse dsDBCParse = new DsCDBCHandlerClientParse(m_sFileDialogFilePath, this);
                dsDBCParse.Parse(BackgroundWorker);
                e.Result = true;
            }
            catch (Exception ex)
            {
                DsUtils.SetStackTraceMessage("Error:......Error parsing DBC file." + ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs on the UI thread. ProgressPercentage must stay within the bar's range, 0 to 100 by
        /// default, or setting Value throws.
        /// </summary>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBarParse.Value = e.ProgressPercentage;
            lblPercentageCount.Text = e.ProgressPercentage.ToString() + "%";
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Marks the path as parsed only when the parse completed, so a later DoNext skips
            // parsing this path.
            if (e.Error == null && e.Result != null)
                ConfigureMessageManager.configueManagerInstance.SetFileParseStatus(m_sFileDialogFilePath, true);
        }

        #endregion Parse Events

        #region ToolTips

        /// <summary>
        /// Shows the last chosen file again whenever the pointer enters the import button.
        /// </summary>
        private void btnImportDataBase_MouseEnter(object sender, EventArgs e)
        {
            if (m_sFileDialogFilePath != string.Empty && m_sFileDialogFilePath != null)
            {
                dbcToolTip.Show("Selected File : " + m_sFileDialogFilePath, btnImportDataBase, timeDuration);
            }
        }
        #endregion ToolTips

        /// <summary>
        /// Sets the bar without updating the percentage label, unlike
        /// BackgroundWorker_ProgressChanged.
        /// </summary>
        public void SetProgress(int iPercentage)
        {
            progressBarParse.Value = iPercentage;
        }

        /// <summary>
        /// For the DBC-file option, the typed path must exist and the text after its last dot must
        /// equal "dbc" in any case. For example, "C:\data\bus.DBC" gives "DBC", which lowers to
        /// "dbc" and passes, while a path with no dot compares the whole string and fails. For the
        /// database option, only whether the browsed path exists matters.
        /// </summary>
        private bool IsFileValid()
        {
            bool flag = false;
            string dbFileName = txtDBCFile.Text.Trim();
            if (rdbtnDBCFile.Checked == true)
            {
                if (File.Exists(dbFileName))
                {
                    int index = dbFileName.LastIndexOf(".");
                    string extensionstr = dbFileName.Substring(index + 1);
                    if (extensionstr.ToLower() == "dbc")
                    {
                        // Only here does the typed path replace m_sFileDialogFilePath, so the
                        // later parse and key lookups use it.
                        flag = IsValidDbcExtn = IsFileExist = true;
                        m_sFileDialogFilePath = txtDBCFile.Text.Trim();
                    }
                    else
                    {
                        IsValidDbcExtn = false;
                    }
                }
                else
                {
                    IsFileExist = false;
                }

            }
            else if (rdbtnDataBase.Checked == true)
            {
                // File.Exists returns false for an empty path, so the database option fails here
                // when nothing was browsed.
                flag = File.Exists(this.m_sFileDialogFilePath);
            }
            return flag;
        }

        /// <summary>
        /// True when the path has no recorded parse status, meaning it still needs parsing.
        /// </summary>
        private bool IsFileParseStatusValid()
        {
            return (ConfigureMessageManager.configueManagerInstance.HasFilePathParseStatus(m_sFileDialogFilePath) == true ? false : true);
        }

        /// <summary>
        /// A show-stopper clears _DoNext, resets the progress display, logs the status and shows a
        /// message box, so the pending DoNext returns false. Any other status is only logged as a
        /// warning.
        /// </summary>
        public void ShowStatusMessage(string strStatus, string strTitle, MessageBoxButtons msgBoxBtns, MessageBoxIcon msgBoxIcon, bool bShowStopper)
        {
            _DoNext = !bShowStopper;

            if (_DoNext != true)
            {
                #region Reset Values

                progressBarParse.Value = 0;
                lblPercentageCount.Text = string.Empty;

                #endregion
                DsUtils.SetStackTraceMessage("Error :.....Error occurred while parsing DBC file.:File may not be in correct format." + strStatus);
                MessageBox.Show("DBC File may not be in correct format." + strStatus,
                                strTitle, msgBoxBtns, msgBoxIcon);
            }
            else
            {
                DsUtils.SetStackTraceMessage("Warning :.....DBC Parsing." + strStatus);
            }
        }

        /// <summary>
        /// Adds each variation index setting to the combo box and selects the first. With no
        /// settings, the combo box and IsAddDBFormLoaded are left unchanged.
        /// </summary>
        private void LoadRTDBVariationIndex()
        {
            if (ConfigureMessageManager.configueManagerInstance.GetVariationIndexSettings.Count > 0)
            {
                cmbxVariationIndex.Items.Clear();
                cmbxVariationIndex.DropDownStyle = ComboBoxStyle.DropDownList;
                foreach (ConfigureMessageManager.RTDBVariationIndexSettings rtdbArxmlInfo in ConfigureMessageManager.configueManagerInstance.GetVariationIndexSettings)
                {
                    cmbxVariationIndex.Items.Add(rtdbArxmlInfo.sVariationIndex);
                }
                cmbxVariationIndex.SelectedIndex = 0;
                IsAddDBFormLoaded = true;
            }
        }

        /// <summary>
        /// Records in the manager whether the user-defined database option is in use and, if so,
        /// its trimmed name.
        /// </summary>
        private void SetDBCFileName()
        {
            if (rdbtnDataBase.Checked)
            {
                ConfigureMessageManager.configueManagerInstance.IsImportDatabase = true;
                ConfigureMessageManager.configueManagerInstance.ImportDatabaseName = txtDataBase.Text.Trim();
            }
            else
            {
                ConfigureMessageManager.configueManagerInstance.IsImportDatabase = false;
            }
        }

        /// <summary>
        /// Looks up the database key stored for the parsed path. An empty result blocks moving on
        /// by clearing _DoNext; otherwise the result becomes Utilities.DatabaseKey.
        /// </summary>
        private void SetDatabaseKey()
        {
            string dbName = ConfigureMessageManager.configueManagerInstance.GetFilePathDatabaseKey(m_sFileDialogFilePath);
            if (dbName != string.Empty)
            {
                Utilities.DatabaseKey = dbName;
            }
            else
            {
                _DoNext = false;
            }
        }

        #endregion Local Functions
    }
}
