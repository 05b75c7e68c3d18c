/*
 * Shows one monitor filter in a modal dialog and writes the edits back into the
 * DsFilterSettingsData object the caller passed by reference. The constructor fills the controls
 * through LoadFilterSettings. OK runs ValidateFilterName, ReadFilterItems and, for a non-global
 * filter, ValidateLogSettings in that order, and stops at the first message. Only when all three
 * pass does it write the name, active state, items and log settings back. Name and log file
 * uniqueness checks go through the static DsBusManagerWrapper.m_BusMonitorHelper and are skipped
 * while it is null. Cancel closes the dialog without touching the settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BusManagerWrapper
{
    /// <summary>
    /// Dialog that creates or edits one monitor filter: its name, its items and, for a filter of a
    /// single controller, its log settings. The settings handed in are changed only on OK, after
    /// the input passed every check.
    /// </summary>
    public class DsFilterSettingsDlg : System.Windows.Forms.Form
    {
        #region Constants

        /// <summary>
        /// These direction and mode texts serve both as combo items and as the values read back on
        /// OK, so changing one changes both sides.
        /// </summary>
        private const string STR_DIR_RX = "RX";
        private const string STR_DIR_TX = "TX";
        private const string STR_DIR_RXTX = "RX/TX";
        private const string STR_MODE_PASS = "Pass";
        private const string STR_MODE_BLOCKING = "Blocking";
        /// <summary>
        /// Highest CAN identifier (29 bit).
        /// </summary>
        private const uint MAX_IDENTIFIER = 0x1FFFFFFF;
        /// <summary>
        /// ValidateLogSettings refuses trimmed log file names with more characters than this.
        /// </summary>
        private const int MAX_LOGFILE_NAME_LENGTH = 260;
        /// <summary>
        /// Valid characters of filter and filter item names: A-Z, a-z, 0-9, -, _ and blank.
        /// </summary>
        private static readonly Regex m_regexValidName = new Regex(@"^[A-Za-z0-9_\- ]+$");

        #endregion

        #region Private Variables

        /// <summary>
        /// The caller's own object, not a copy. OK writes into it directly, so the caller sees the
        /// changes through its reference.
        /// </summary>
        private DsFilterSettingsData m_FilterSettingsData;
        /// <summary>
        /// May be null. FillControllerNames then offers no configuration controllers.
        /// </summary>
        private DsBusManagerWrapper m_BusManagerWrapper;
        private ErrorModuleSupporter.IErrorModuleSupporter m_ErrorModuleSupporter;
        /// <summary>
        /// Databases of the filter's controller; null for a global filter.
        /// </summary>
        private string[] m_arrDBNames;
        private string m_sDisplayedFilterName;

        #endregion

        #region Controls

        private System.Windows.Forms.Label lblFilterName;
        private System.Windows.Forms.TextBox txtFilterName;
        private System.Windows.Forms.CheckBox chkFilterActive;
        private System.Windows.Forms.Label lblDatabases;
        private System.Windows.Forms.DataGridView gridFilterItems;
        private System.Windows.Forms.DataGridViewTextBoxColumn colItemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIdFrom;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIdTo;
        private System.Windows.Forms.DataGridViewComboBoxColumn colDirection;
        private System.Windows.Forms.DataGridViewComboBoxColumn colMode;
        private System.Windows.Forms.DataGridViewComboBoxColumn colType;
        private System.Windows.Forms.DataGridViewComboBoxColumn colController;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPriority;
        private System.Windows.Forms.GroupBox grpLogSettings;
        private System.Windows.Forms.CheckBox chkLogActive;
        private System.Windows.Forms.RadioButton rdoContinuous;
        private System.Windows.Forms.RadioButton rdoTimed;
        private System.Windows.Forms.TextBox txtLogDuration;
        private System.Windows.Forms.Label lblLogDuration;
        private System.Windows.Forms.Label lblLogFileName;
        private System.Windows.Forms.TextBox txtLogFileName;
        private System.Windows.Forms.Button btnBrowseLogFile;
        private System.Windows.Forms.RadioButton rdoAppend;
        private System.Windows.Forms.RadioButton rdoOverwrite;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        #endregion

        #region Constructor

        /// <summary>
        /// Dialog for a filter of one controller; a_arrDBNames are that controller's databases.
        /// </summary>
        public DsFilterSettingsDlg(string[] a_arrDBNames, DsBusManagerWrapper a_BusManagerWrapper,
            ErrorModuleSupporter.IErrorModuleSupporter a_ErrorModuleSupporter, ref DsFilterSettingsData a_FilterSettingsData)
        {
            m_arrDBNames = a_arrDBNames;
            m_BusManagerWrapper = a_BusManagerWrapper;
            m_ErrorModuleSupporter = a_ErrorModuleSupporter;
            // A null reference is replaced by a new settings object, which the caller receives
            // back through the ref parameter.
            if (a_FilterSettingsData == null)
            {
                a_FilterSettingsData = new DsFilterSettingsData();
            }
            m_FilterSettingsData = a_FilterSettingsData;
            m_sDisplayedFilterName = m_FilterSettingsData.FilterName;

            // The controls must exist before LoadFilterSettings fills them.
            InitializeComponent();
            LoadFilterSettings();
        }

        /// <summary>
        /// Dialog for a global filter, whose items may name any controller.
        /// </summary>
        public DsFilterSettingsDlg(DsBusManagerWrapper a_BusManagerWrapper,
            ErrorModuleSupporter.IErrorModuleSupporter a_ErrorModuleSupporter, ref DsFilterSettingsData a_FilterSettingsData)
            : this(null, a_BusManagerWrapper, a_ErrorModuleSupporter, ref a_FilterSettingsData)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Name the tree shows for the filter: the name accepted with OK, else the one handed in.
        /// </summary>
        public string GetDisplayedFilterSettingsName
        {
            get { return m_sDisplayedFilterName; }
        }

        #endregion

        #region Form Layout

        /// <summary>
        /// Builds the controls and wires their events. A new grid row gets its defaults through
        /// DefaultValuesNeeded, and combo values outside their lists are tolerated through
        /// DataError. Cancel closes through its DialogResult, while OK sets the result only in
        /// btnOK_Click after the checks pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblFilterName = new System.Windows.Forms.Label();
            this.txtFilterName = new System.Windows.Forms.TextBox();
            this.chkFilterActive = new System.Windows.Forms.CheckBox();
            this.lblDatabases = new System.Windows.Forms.Label();
            this.gridFilterItems = new System.Windows.Forms.DataGridView();
            this.colItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIdFrom = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIdTo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDirection = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colMode = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colController = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colPriority = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.grpLogSettings = new System.Windows.Forms.GroupBox();
            this.chkLogActive = new System.Windows.Forms.CheckBox();
            this.rdoContinuous = new System.Windows.Forms.RadioButton();
            this.rdoTimed = new System.Windows.Forms.RadioButton();
            this.txtLogDuration = new System.Windows.Forms.TextBox();
            this.lblLogDuration = new System.Windows.Forms.Label();
            this.lblLogFileName = new System.Windows.Forms.Label();
            this.txtLogFileName = new System.Windows.Forms.TextBox();
            this.btnBrowseLogFile = new System.Windows.Forms.Button();
            this.rdoAppend = new System.Windows.Forms.RadioButton();
            this.rdoOverwrite = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridFilterItems)).BeginInit();
            this.grpLogSettings.SuspendLayout();
            this.SuspendLayout();

            this.lblFilterName.AutoSize = true;
            this.lblFilterName.Location = new System.Drawing.Point(12, 15);
            this.lblFilterName.Name = "lblFilterName";
            this.lblFilterName.Text = "Filter name:";
            this.txtFilterName.Location = new System.Drawing.Point(90, 12);
            this.txtFilterName.Name = "txtFilterName";
            this.txtFilterName.Size = new System.Drawing.Size(260, 20);
            this.txtFilterName.TabIndex = 0;
            this.chkFilterActive.AutoSize = true;
            this.chkFilterActive.Location = new System.Drawing.Point(370, 14);
            this.chkFilterActive.Name = "chkFilterActive";
            this.chkFilterActive.TabIndex = 1;
            this.chkFilterActive.Text = "Filter active";
            this.lblDatabases.AutoSize = true;
            this.lblDatabases.Location = new System.Drawing.Point(12, 42);
            this.lblDatabases.Name = "lblDatabases";

            // Filter items, one row each, in priority order.
            this.colItemName.HeaderText = "Name";
            this.colItemName.Name = "colItemName";
            this.colIdFrom.HeaderText = "Identifier from";
            this.colIdFrom.Name = "colIdFrom";
            this.colIdTo.HeaderText = "Identifier to";
            this.colIdTo.Name = "colIdTo";
            this.colDirection.HeaderText = "Direction";
            this.colDirection.Name = "colDirection";
            this.colDirection.Items.AddRange(new object[] { STR_DIR_RXTX, STR_DIR_RX, STR_DIR_TX });
            this.colMode.HeaderText = "Mode";
            this.colMode.Name = "colMode";
            this.colMode.Items.AddRange(new object[] { STR_MODE_PASS, STR_MODE_BLOCKING });
            this.colType.HeaderText = "Type";
            this.colType.Name = "colType";
            this.colType.Items.AddRange(new object[] { GUIResource.STR_FILTERNODE_TYPE_RANGE,
                GUIResource.STR_FILTERNODE_TYPE_MESSAGE, GUIResource.STR_FILTERNODE_TYPE_NODE });
            this.colController.HeaderText = "Controller";
            this.colController.Name = "colController";
            this.colPriority.HeaderText = "Priority";
            this.colPriority.Name = "colPriority";
            this.colPriority.ReadOnly = true;
            this.gridFilterItems.AllowUserToAddRows = true;
            this.gridFilterItems.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridFilterItems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                this.colItemName, this.colIdFrom, this.colIdTo, this.colDirection,
                this.colMode, this.colType, this.colController, this.colPriority });
            this.gridFilterItems.Location = new System.Drawing.Point(12, 62);
            this.gridFilterItems.Name = "gridFilterItems";
            this.gridFilterItems.Size = new System.Drawing.Size(616, 200);
            this.gridFilterItems.TabIndex = 2;
            this.gridFilterItems.DefaultValuesNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.gridFilterItems_DefaultValuesNeeded);
            this.gridFilterItems.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.gridFilterItems_DataError);

            // Log settings, for a filter of one controller only.
            this.chkLogActive.AutoSize = true;
            this.chkLogActive.Location = new System.Drawing.Point(12, 22);
            this.chkLogActive.Name = "chkLogActive";
            this.chkLogActive.Text = "Logging active";
            this.chkLogActive.CheckedChanged += new System.EventHandler(this.LogControls_Changed);
            this.rdoContinuous.AutoSize = true;
            this.rdoContinuous.Location = new System.Drawing.Point(12, 50);
            this.rdoContinuous.Name = "rdoContinuous";
            this.rdoContinuous.Text = "Continuous";
            this.rdoContinuous.CheckedChanged += new System.EventHandler(this.LogControls_Changed);
            this.rdoTimed.AutoSize = true;
            this.rdoTimed.Location = new System.Drawing.Point(120, 50);
            this.rdoTimed.Name = "rdoTimed";
            this.rdoTimed.Text = "Duration:";
            this.rdoTimed.CheckedChanged += new System.EventHandler(this.LogControls_Changed);
            this.txtLogDuration.Location = new System.Drawing.Point(200, 49);
            this.txtLogDuration.Name = "txtLogDuration";
            this.txtLogDuration.Size = new System.Drawing.Size(80, 20);
            this.lblLogDuration.AutoSize = true;
            this.lblLogDuration.Location = new System.Drawing.Point(285, 52);
            this.lblLogDuration.Name = "lblLogDuration";
            this.lblLogDuration.Text = "s";
            this.lblLogFileName.AutoSize = true;
            this.lblLogFileName.Location = new System.Drawing.Point(12, 82);
            this.lblLogFileName.Name = "lblLogFileName";
            this.lblLogFileName.Text = "Log file:";
            this.txtLogFileName.Location = new System.Drawing.Point(80, 79);
            this.txtLogFileName.Name = "txtLogFileName";
            this.txtLogFileName.Size = new System.Drawing.Size(480, 20);
            this.btnBrowseLogFile.Location = new System.Drawing.Point(566, 77);
            this.btnBrowseLogFile.Name = "btnBrowseLogFile";
            this.btnBrowseLogFile.Size = new System.Drawing.Size(30, 23);
            this.btnBrowseLogFile.Text = "...";
            this.btnBrowseLogFile.Click += new System.EventHandler(this.btnBrowseLogFile_Click);
            this.rdoAppend.AutoSize = true;
            this.rdoAppend.Name = "rdoAppend";
            this.rdoAppend.Text = GUIResource.STR_FILTERLOGSETTINGS_APPEND;
            this.rdoOverwrite.AutoSize = true;
            this.rdoOverwrite.Name = "rdoOverwrite";
            this.rdoOverwrite.Text = GUIResource.STR_FILTERLOGSETTINGS_OVERWRITE;
            // The mode pair sits in a panel of its own, so it does not share the radio group of
            // continuous and timed logging.
            System.Windows.Forms.Panel pnlLogMode = new System.Windows.Forms.Panel();
            pnlLogMode.Name = "pnlLogMode";
            pnlLogMode.Location = new System.Drawing.Point(0, 105);
            pnlLogMode.Size = new System.Drawing.Size(600, 30);
            this.rdoAppend.Location = new System.Drawing.Point(80, 5);
            this.rdoOverwrite.Location = new System.Drawing.Point(200, 5);
            pnlLogMode.Controls.Add(this.rdoAppend);
            pnlLogMode.Controls.Add(this.rdoOverwrite);
            this.grpLogSettings.Controls.Add(this.chkLogActive);
            this.grpLogSettings.Controls.Add(this.rdoContinuous);
            this.grpLogSettings.Controls.Add(this.rdoTimed);
            this.grpLogSettings.Controls.Add(this.txtLogDuration);
            this.grpLogSettings.Controls.Add(this.lblLogDuration);
            this.grpLogSettings.Controls.Add(this.lblLogFileName);
            this.grpLogSettings.Controls.Add(this.txtLogFileName);
            this.grpLogSettings.Controls.Add(this.btnBrowseLogFile);
            this.grpLogSettings.Controls.Add(pnlLogMode);
            this.grpLogSettings.Location = new System.Drawing.Point(12, 272);
            this.grpLogSettings.Name = "grpLogSettings";
            this.grpLogSettings.Size = new System.Drawing.Size(616, 140);
            this.grpLogSettings.TabIndex = 3;
            this.grpLogSettings.Text = "Log settings";

            this.btnOK.Location = new System.Drawing.Point(472, 424);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(553, 424);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "&Cancel";

            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(640, 459);
            this.Controls.Add(this.lblFilterName);
            this.Controls.Add(this.txtFilterName);
            this.Controls.Add(this.chkFilterActive);
            this.Controls.Add(this.lblDatabases);
            this.Controls.Add(this.gridFilterItems);
            this.Controls.Add(this.grpLogSettings);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DsFilterSettingsDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Filter Settings";
            ((System.ComponentModel.ISupportInitialize)(this.gridFilterItems)).EndInit();
            this.grpLogSettings.ResumeLayout(false);
            this.grpLogSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Loading

        /// <summary>
        /// Fills the controls from the settings handed in. A filter being created starts active.
        /// </summary>
        private void LoadFilterSettings()
        {
            // Read once. It decides the controller column, the log group and, through the later
            // checks, whether log settings are validated and written on OK.
            bool bGlobal = m_FilterSettingsData.IsGlobalFilter;
            txtFilterName.Text = m_FilterSettingsData.FilterName;
            chkFilterActive.Checked = (m_FilterSettingsData.DialogActor == EActor.EActor_Create) || m_FilterSettingsData.FilterActive;
            // Without databases, as for a global filter, the label keeps its empty text.
            if (m_arrDBNames != null && m_arrDBNames.Length > 0)
            {
                lblDatabases.Text = "Databases: " + string.Join(", ", m_arrDBNames);
            }

            // Only a global filter names a controller per item; it has no log settings.
            colController.Visible = bGlobal;
            grpLogSettings.Visible = !bGlobal;
            if (bGlobal)
            {
                // The configuration's controllers are listed before any row is added. A stored
                // controller missing from that list is added row by row below.
                FillControllerNames();
            }

            foreach (DSFilterItemData item in m_FilterSettingsData.FilterItemData)
            {
                // Null entries are skipped, so the grid can show fewer rows than the array holds.
                // OK renumbers priorities from the rows shown.
                if (item == null)
                {
                    continue;
                }
                int iRow = gridFilterItems.Rows.Add();
                DataGridViewRow row = gridFilterItems.Rows[iRow];
                row.Cells[colItemName.Index].Value = item.FilterItemName;
                // Node items show blank identifier cells, because ReadFilterItems reads no
                // identifiers for them.
                if (item.FilterType != EFilterType.EFilterType_Node)
                {
                    // Identifiers show as 0x plus eight hex digits, and ParseIdentifier reads that
                    // form back. For example, 2047 shows as 0x000007FF.
                    row.Cells[colIdFrom.Index].Value = FormatIdentifier(item.IdentifierRangeFrom);
                    row.Cells[colIdTo.Index].Value = FormatIdentifier(item.IdentifierRangeTo);
                }
                row.Cells[colDirection.Index].Value = GetDirectionText(item.FilterDirection);
                // Any mode other than blocking shows as Pass.
                row.Cells[colMode.Index].Value = (item.FilterMode == EFilterMode.EFilterMode_Blocking) ? STR_MODE_BLOCKING : STR_MODE_PASS;
                row.Cells[colType.Index].Value = GetTypeText(item.FilterType);
                if (bGlobal && !string.IsNullOrEmpty(item.ControllerName))
                {
                    // A controller the configuration did not list is added, so the combo cell can
                    // hold the stored name.
                    if (!colController.Items.Contains(item.ControllerName))
                    {
                        colController.Items.Add(item.ControllerName);
                    }
                    row.Cells[colController.Index].Value = item.ControllerName;
                }
                // Shown read-only, since OK recomputes the priority from the row order.
                row.Cells[colPriority.Index].Value = item.FilterPriority.ToString();
            }

            DsFilterLogSettings logSettings = m_FilterSettingsData.FilterLogSettings;
            chkLogActive.Checked = logSettings.ActiveLogging;
            rdoContinuous.Checked = logSettings.ContinuousLogging;
            // Exactly one of the continuous and timed buttons starts checked.
            rdoTimed.Checked = !logSettings.ContinuousLogging;
            txtLogDuration.Text = logSettings.LogDuration.ToString(CultureInfo.InvariantCulture);
            txtLogFileName.Text = logSettings.FilterLogFileName;
            // Append is selected only when the stored mode equals the append text exactly. Any
            // other text, empty included, selects Overwrite.
            rdoAppend.Checked = (logSettings.LogMode == GUIResource.STR_FILTERLOGSETTINGS_APPEND);
            rdoOverwrite.Checked = !rdoAppend.Checked;
            // Setting Checked above fires LogControls_Changed only when a value actually changes,
            // so this call enables the controls when nothing changed.
            UpdateLogControls();
        }

        /// <summary>
        /// Offers the controllers of the configuration in the controller column.
        /// </summary>
        private void FillControllerNames()
        {
            string[] arrControllers = null;
            // Any exception from the wrapper is caught and leaves the column without configuration
            // controllers. Stored controller names are still added per row.
            try
            {
                if (m_BusManagerWrapper != null)
                {
                    arrControllers = m_BusManagerWrapper.GetAllControllerNames();
                }
            }
            catch (Exception)
            {
                arrControllers = null;
            }
            if (arrControllers != null)
            {
                colController.Items.AddRange(arrControllers);
            }
        }

        #endregion

        #region Event Handlers

        private void gridFilterItems_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // These are the same defaults ReadFilterItems applies to blank or unknown cells:
            // RX/TX, Pass and Range.
            e.Row.Cells[colDirection.Index].Value = STR_DIR_RXTX;
            e.Row.Cells[colMode.Index].Value = STR_MODE_PASS;
            e.Row.Cells[colType.Index].Value = GUIResource.STR_FILTERNODE_TYPE_RANGE;
        }

        /// <summary>
        /// A value outside a combo column's list is kept; OK reports it.
        /// </summary>
        private void gridFilterItems_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
        }

        private void LogControls_Changed(object sender, EventArgs e)
        {
            UpdateLogControls();
        }

        private void btnBrowseLogFile_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog fileDlg = new SaveFileDialog())
            {
                fileDlg.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
                // No prompt appears for an existing file; append or overwrite is chosen with the
                // mode buttons.
                fileDlg.OverwritePrompt = false;
                // The dialog starts at the current text, and a cancelled dialog leaves the text
                // unchanged.
                fileDlg.FileName = txtLogFileName.Text;
                if (fileDlg.ShowDialog() == DialogResult.OK)
                {
                    txtLogFileName.Text = fileDlg.FileName;
                }
            }
        }

        /// <summary>
        /// Checks the input; if it is valid, writes it into the settings handed in and closes the
        /// dialog with OK, else shows what is wrong and leaves the dialog open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            DSFilterItemData[] arrItems = null;
            // The checks stop at the first message, so a bad name hides any item errors. A global
            // filter's log settings are never checked.
            string sMessage = ValidateFilterName();
            if (sMessage == null)
            {
                sMessage = ReadFilterItems(out arrItems);
            }
            if (sMessage == null && !m_FilterSettingsData.IsGlobalFilter)
            {
                sMessage = ValidateLogSettings();
            }
            if (sMessage != null)
            {
                // The dialog stays open with the settings untouched, since nothing has been
                // written before this return.
                DsUtils.ShowErrorMessage(sMessage);
                return;
            }

            // The name is trimmed the same way ValidateFilterName checked it.
            string sName = txtFilterName.Text.Trim();
            m_FilterSettingsData.FilterName = sName;
            m_FilterSettingsData.FilterActive = chkFilterActive.Checked;
            // The items array is replaced whole. A grid with only blank rows gives an empty array.
            m_FilterSettingsData.FilterItemData = arrItems;
            if (!m_FilterSettingsData.IsGlobalFilter)
            {
                WriteLogSettings(m_FilterSettingsData.FilterLogSettings, sName);
            }
            m_sDisplayedFilterName = sName;
            // Setting DialogResult closes the modal dialog and returns OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        #endregion

        #region Checks

        /// <summary>
        /// Returns the message for a blank, invalid or already used filter name, or null.
        /// </summary>
        private string ValidateFilterName()
        {
            string sName = txtFilterName.Text.Trim();
            if (sName.Length == 0)
            {
                return GUIResource.STR_MSG_FILTER_BLANK_FILTER_NAME;
            }
            // For example, "Filter_1 A" passes, while "Filter.1" fails because of the dot.
            if (!m_regexValidName.IsMatch(sName))
            {
                return GUIResource.STR_MSG_FILTER_INVALID_FILTER_NAME;
            }
            // Without the static helper, the name is not checked for uniqueness.
            DsFilterSettingsDataHandler handler = GetFilterSettingsDataHandler();
            if (handler != null)
            {
                // An edited filter may keep its own name.
                bool bExists = IsEditMode()
                    ? handler.CheckFilterNames(m_FilterSettingsData.ControllerName, sName, m_FilterSettingsData.FilterID.ToString())
                    : handler.CheckFilterNames(m_FilterSettingsData.ControllerName, sName);
                if (bExists)
                {
                    return GUIResource.STR_MSG_FILTER_FILTERNAME_EXISTS;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the grid rows into filter items; the priority is the row position, starting at
        /// 1. Blank rows at the end are dropped. Returns the message for the first wrong row, or
        /// null.
        /// </summary>
        private string ReadFilterItems(out DSFilterItemData[] a_arrItems)
        {
            a_arrItems = null;
            List<DSFilterItemData> listItems = new List<DSFilterItemData>();
            List<string> listNames = new List<string>();
            // Once a fully blank row is seen, any later filled row is an error, so blank rows may
            // only come last.
            bool bBlankRowSeen = false;

            foreach (DataGridViewRow row in gridFilterItems.Rows)
            {
                // The grid's uncommitted new row is never read.
                if (row.IsNewRow)
                {
                    continue;
                }
                string sName = GetCellText(row, colItemName);
                string sFrom = GetCellText(row, colIdFrom);
                string sTo = GetCellText(row, colIdTo);
                // A row counts as blank when its name and both identifiers are empty. Its combo
                // cells are ignored, since they hold defaults anyway.
                if (sName.Length == 0 && sFrom.Length == 0 && sTo.Length == 0)
                {
                    bBlankRowSeen = true;
                    continue;
                }
                if (bBlankRowSeen)
                {
                    return GUIResource.STR_MSG_GRIDROW_BLANK;
                }
                if (sName.Length == 0)
                {
                    return GUIResource.STR_MSG_FILTER_FILTERITEM_NAME_BLANK;
                }
                if (!m_regexValidName.IsMatch(sName))
                {
                    return GUIResource.STR_MSG_GRIDROW_INVALID_FILTERITEM_NAME;
                }
                // Names are compared lowercased, so "Item" and "item" clash.
                if (listNames.Contains(sName.ToLower()))
                {
                    return GUIResource.STR_MSG_GRIDROW_FILTERITEM_NAME_ALREADY_EXIST;
                }
                listNames.Add(sName.ToLower());

                DSFilterItemData item = new DSFilterItemData();
                item.FilterItemName = sName;
                // A blank type, direction or mode takes the default of a new row.
                string sType = GetCellText(row, colType);
                item.FilterType = (sType.Length == 0) ? EFilterType.EFilterType_Range : GetFilterType(sType);
                if (item.FilterType == EFilterType.EFilterType_Invalid)
                {
                    // GetFilterType gives EFilterType_Invalid for any text other than the three
                    // type names, and the message shows that text.
                    return string.Format(GUIResource.STR_MSG_GRIDROW_INVALID_TYPE, sType);
                }

                // A node item matches the node's messages, so it has no identifiers. A blank
                // "to" makes a single identifier.
                if (item.FilterType != EFilterType.EFilterType_Node)
                {
                    uint ui32From;
                    uint ui32To;
                    // A blank "from" fails to parse. For example, from 7FF with a blank "to" gives
                    // 0x7FF..0x7FF, and from 100 to 0x1FF gives 256..511.
                    if (!ParseIdentifier(sFrom, out ui32From) || !ParseIdentifier(sTo.Length == 0 ? sFrom : sTo, out ui32To))
                    {
                        return GUIResource.STR_MSG_GRIDROW_INVALID_IDENTIFIER_RANGE_VALUES;
                    }
                    // Values above 0x1FFFFFFF and reversed ranges are refused; equal ends are
                    // allowed.
                    if (ui32From > MAX_IDENTIFIER || ui32To > MAX_IDENTIFIER || ui32From > ui32To)
                    {
                        return string.Format(GUIResource.STR_MSG_GRIDROW_INVALID_IDENTIFIER_RANGE, Environment.NewLine);
                    }
                    item.IdentifierRangeFrom = ui32From;
                    item.IdentifierRangeTo = ui32To;
                }

                string sDirection = GetCellText(row, colDirection);
                // Any text other than exactly RX or TX, blank included, becomes RX/TX, while the
                // mode below is compared ignoring case.
                item.FilterDirection = (sDirection == STR_DIR_RX) ? EMessageDirection.ERXmessage
                    : (sDirection == STR_DIR_TX) ? EMessageDirection.ETXMessage : EMessageDirection.ERXTXMessage;
                item.FilterMode = string.Equals(GetCellText(row, colMode), STR_MODE_BLOCKING, StringComparison.OrdinalIgnoreCase)
                    ? EFilterMode.EFilterMode_Blocking : EFilterMode.EFilterMode_Pass;

                // In a global filter, message and node items belong to one controller.
                if (m_FilterSettingsData.IsGlobalFilter)
                {
                    string sController = GetCellText(row, colController);
                    // Range items may leave the controller blank; they then keep an empty
                    // controller name and no CAN unique ID.
                    if (sController.Length == 0 && item.FilterType != EFilterType.EFilterType_Range)
                    {
                        return GUIResource.STR_MSG_FILTER_INCOMPLETEFORM_INFORMATION;
                    }
                    item.ControllerName = sController;
                    // The unique ID is looked up only while the static helper exists; otherwise
                    // CANUniqueID stays as the new item had it.
                    if (sController.Length > 0 && DsBusManagerWrapper.m_BusMonitorHelper != null)
                    {
                        item.CANUniqueID = DsUtils.GetCANUniqueID(sController);
                    }
                }
                // The priority is the position among accepted rows, so three filled rows get 1, 2
                // and 3. Trailing blank rows take no number.
                item.FilterPriority = Convert.ToUInt16(listItems.Count + 1);
                // Every item is marked dirty on OK, whether or not it changed.
                item.IsFilterItemDirty = true;
                listItems.Add(item);
            }
            a_arrItems = listItems.ToArray();
            return null;
        }

        /// <summary>
        /// Returns the message for wrong log settings, or null. Nothing is checked while logging
        /// is off, and the duration only for timed logging.
        /// </summary>
        private string ValidateLogSettings()
        {
            if (!chkLogActive.Checked)
            {
                return null;
            }
            // WriteLogSettings later stores this same trimmed name.
            string sFileName = txtLogFileName.Text.Trim();
            if (sFileName.Length == 0)
            {
                return GUIResource.STR_MSG_FILTER_BLANK_LOGFILE_NAME;
            }
            if (sFileName.Length > MAX_LOGFILE_NAME_LENGTH)
            {
                return GUIResource.STR_MSG_FILTER_TOOLONG_LOGFILE_NAME;
            }
            DsFilterSettingsDataHandler handler = GetFilterSettingsDataHandler();
            if (handler != null)
            {
                // An edited filter may keep its own log file name, since its ID is passed to the
                // check.
                bool bExists = IsEditMode()
                    ? handler.CheckLogFileName(sFileName, m_FilterSettingsData.FilterID.ToString())
                    : handler.CheckLogFileName(sFileName);
                if (bExists)
                {
                    return GUIResource.STR_MSG_FILTER_LOGFILENAME_EXISTS;
                }
            }
            // Only an existing read-only file is refused; a file that does not exist yet passes.
            if (File.Exists(sFileName) && (File.GetAttributes(sFileName) & FileAttributes.ReadOnly) != 0)
            {
                return GUIResource.STR_MSG_FILTER_WRITEPROTECTED_FILE;
            }
            if (rdoTimed.Checked)
            {
                string sDuration = txtLogDuration.Text.Trim();
                double dDuration;
                if (sDuration.Length == 0)
                {
                    return GUIResource.STR_MSG_FILTER_BLANK_LOGDURATION;
                }
                // The duration is parsed with the invariant culture and without thousands
                // separators, so "1.5" passes and "1,5" does not.
                if (!double.TryParse(sDuration, NumberStyles.Float, CultureInfo.InvariantCulture, out dDuration))
                {
                    return GUIResource.STR_MSG_FILTER_NONNUMERIC_DURATION;
                }
                // Zero, negative and infinite durations are refused.
                if (dDuration <= 0 || double.IsInfinity(dDuration))
                {
                    return GUIResource.STR_MSG_FILTER_INVALID_LOGDURATION;
                }
            }
            return null;
        }

        #endregion

        #region Helpers

        private bool IsEditMode()
        {
            // Only EActor_Edit counts as editing. Every other actor uses the check overloads
            // without the filter ID.
            return m_FilterSettingsData.DialogActor == EActor.EActor_Edit;
        }

        private static DsFilterSettingsDataHandler GetFilterSettingsDataHandler()
        {
            // Null while the static helper is not set; callers then skip the uniqueness checks.
            return (DsBusManagerWrapper.m_BusMonitorHelper != null)
                ? DsBusManagerWrapper.m_BusMonitorHelper.m_FilterSettingsDataHandler : null;
        }

        /// <summary>
        /// Writes the checked log controls into a_LogSettings and marks them changed if they
        /// differ. The duration is kept while logging is continuous.
        /// </summary>
        private void WriteLogSettings(DsFilterLogSettings a_LogSettings, string a_sFilterName)
        {
            // Starts from the stored duration, so inactive or continuous logging keeps it.
            double dDuration = a_LogSettings.LogDuration;
            if (chkLogActive.Checked && rdoTimed.Checked)
            {
                // Parse succeeds here because ValidateLogSettings checked the same text under the
                // same condition before OK got this far.
                dDuration = double.Parse(txtLogDuration.Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            string sLogMode = rdoAppend.Checked ? GUIResource.STR_FILTERLOGSETTINGS_APPEND : GUIResource.STR_FILTERLOGSETTINGS_OVERWRITE;
            string sFileName = txtLogFileName.Text.Trim();
            // The changed flag is only ever set here, never cleared, so an earlier unsaved change
            // stays marked.
            if (a_LogSettings.ActiveLogging != chkLogActive.Checked || a_LogSettings.ContinuousLogging != rdoContinuous.Checked ||
                a_LogSettings.LogDuration != dDuration || a_LogSettings.FilterLogFileName != sFileName || a_LogSettings.LogMode != sLogMode)
            {
                a_LogSettings.IsLogSettingsChanged = true;
            }
            // The filter name is stored without counting as a change.
            a_LogSettings.FilterName = a_sFilterName;
            a_LogSettings.ActiveLogging = chkLogActive.Checked;
            a_LogSettings.ContinuousLogging = rdoContinuous.Checked;
            a_LogSettings.LogDuration = dDuration;
            a_LogSettings.FilterLogFileName = sFileName;
            a_LogSettings.LogMode = sLogMode;
        }

        private void UpdateLogControls()
        {
            bool bActive = chkLogActive.Checked;
            // The file, mode and timing controls follow the active box. The duration is editable
            // only when logging is active and timed.
            rdoContinuous.Enabled = rdoTimed.Enabled = txtLogFileName.Enabled = btnBrowseLogFile.Enabled = bActive;
            rdoAppend.Enabled = rdoOverwrite.Enabled = bActive;
            txtLogDuration.Enabled = bActive && rdoTimed.Checked;
        }

        private static string GetCellText(DataGridViewRow a_Row, DataGridViewColumn a_Column)
        {
            // A null cell value gives an empty string, so callers can test Length without a null
            // check.
            return Convert.ToString(a_Row.Cells[a_Column.Index].Value).Trim();
        }

        /// <summary>
        /// Reads a hex identifier such as 0x000007FF or 7FF.
        /// </summary>
        private static bool ParseIdentifier(string a_sText, out uint a_ui32Value)
        {
            // AllowHexSpecifier takes digits only, so the 0x prefix is stripped first. "0x7FF" and
            // "7ff" both read as 2047, while "", "0x" and values above 0xFFFFFFFF fail.
            string sHex = a_sText.Trim();
            if (sHex.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                sHex = sHex.Substring(2);
            }
            return uint.TryParse(sHex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out a_ui32Value);
        }

        private static string FormatIdentifier(uint a_ui32Value)
        {
            return "0x" + a_ui32Value.ToString("X8");
        }

        /// <summary>
        /// Any value other than RX or TX shows as RX/TX.
        /// </summary>
        private static string GetDirectionText(EMessageDirection a_eDirection)
        {
            if (a_eDirection == EMessageDirection.ERXmessage)
            {
                return STR_DIR_RX;
            }
            return (a_eDirection == EMessageDirection.ETXMessage) ? STR_DIR_TX : STR_DIR_RXTX;
        }

        /// <summary>
        /// Any type other than Message or Node shows as Range.
        /// </summary>
        private static string GetTypeText(EFilterType a_eType)
        {
            if (a_eType == EFilterType.EFilterType_Message)
            {
                return GUIResource.STR_FILTERNODE_TYPE_MESSAGE;
            }
            return (a_eType == EFilterType.EFilterType_Node) ? GUIResource.STR_FILTERNODE_TYPE_NODE : GUIResource.STR_FILTERNODE_TYPE_RANGE;
        }

        /// <summary>
        /// Compares the text against the three type names, ignoring case. Any other text yields
        /// EFilterType_Invalid, which ReadFilterItems reports.
        /// </summary>
        private static EFilterType GetFilterType(string a_sType)
        {
            if (string.Equals(a_sType, GUIResource.STR_FILTERNODE_TYPE_RANGE, StringComparison.OrdinalIgnoreCase))
            {
                return EFilterType.EFilterType_Range;
            }
            if (string.Equals(a_sType, GUIResource.STR_FILTERNODE_TYPE_MESSAGE, StringComparison.OrdinalIgnoreCase))
            {
                return EFilterType.EFilterType_Message;
            }
            if (string.Equals(a_sType, GUIResource.STR_FILTERNODE_TYPE_NODE, StringComparison.OrdinalIgnoreCase))
            {
                return EFilterType.EFilterType_Node;
            }
            return EFilterType.EFilterType_Invalid;
        }

        #endregion
    }
}
