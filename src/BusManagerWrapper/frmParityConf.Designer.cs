namespace BusManagerWrapper
{
    partial class frmParityConf
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ListBox lstBoxSignal;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSignal;
        private System.Windows.Forms.DataGridViewComboBoxColumn colParity;
        private System.Windows.Forms.DataGridViewComboBoxColumn colSignals;
    
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.lstBoxSignal = new System.Windows.Forms.ListBox();
            this.colCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colSignal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colParity = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colSignals = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Signal with Parity :";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCheck,
            this.colSignal,
            this.colParity,
            this.colSignals});
            this.dataGridView1.Location = new System.Drawing.Point(12, 31);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(508, 155);
            this.dataGridView1.TabIndex = 1;
            this.dataGridView1.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellLeave);
            this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            this.dataGridView1.Click += new System.EventHandler(this.dataGridView1_Click);
            // 
            // lstBoxSignal
            // 
            this.lstBoxSignal.FormattingEnabled = true;
            this.lstBoxSignal.Location = new System.Drawing.Point(324, 58);
            this.lstBoxSignal.Name = "lstBoxSignal";
            this.lstBoxSignal.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstBoxSignal.Size = new System.Drawing.Size(184, 108);
            this.lstBoxSignal.TabIndex = 2;
            this.lstBoxSignal.Leave += new System.EventHandler(this.lstBoxSignal_Leave);
            // 
            // colCheck
            // 
            this.colCheck.HeaderText = "";
            this.colCheck.Name = "colCheck";
            this.colCheck.Width = 25;
            // 
            // colSignal
            // 
            this.colSignal.HeaderText = "Signal";
            this.colSignal.Name = "colSignal";
            this.colSignal.ReadOnly = true;
            this.colSignal.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colSignal.Width = 150;
            // 
            // colParity
            // 
            this.colParity.HeaderText = "Parity";
            this.colParity.Name = "colParity";
            this.colParity.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colParity.Width = 150;
            // 
            // colSignals
            // 
            this.colSignals.HeaderText = "Signals";
            this.colSignals.Name = "colSignals";
            this.colSignals.Width = 150;
            // 
            // frmParityConf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(532, 203);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lstBoxSignal);
            this.Name = "frmParityConf";
            this.Text = "Parity Configuration";
            this.Click += new System.EventHandler(this.frmParityConf_Click);
            this.Load += new System.EventHandler(this.frmParityConf_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
       
    }
}
