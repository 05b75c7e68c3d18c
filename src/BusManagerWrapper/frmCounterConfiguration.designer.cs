namespace BusManagerWrapper
{
    partial class frmCounterConfiguration
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.label18 = new System.Windows.Forms.Label();
            this.dGViewCounterConfig = new System.Windows.Forms.DataGridView();
            this.colCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.clmSignal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmStart = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmStop = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmStep = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmStepLen = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmMax = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dGViewCounterConfig)).BeginInit();
            this.SuspendLayout();
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(10, 10);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(144, 13);
            this.label18.TabIndex = 11;
            this.label18.Text = "&User-defined counter signals:";
            // 
            // dGViewCounterConfig
            // 
            this.dGViewCounterConfig.AllowUserToAddRows = false;
            this.dGViewCounterConfig.AllowUserToResizeColumns = false;
            this.dGViewCounterConfig.AllowUserToResizeRows = false;
            this.dGViewCounterConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dGViewCounterConfig.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.dGViewCounterConfig.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dGViewCounterConfig.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCheck,
            this.clmSignal,
            this.clmStart,
            this.clmStop,
            this.clmStep,
            this.clmStepLen,
            this.clmMax});
            this.dGViewCounterConfig.Location = new System.Drawing.Point(11, 32);
            this.dGViewCounterConfig.Name = "dGViewCounterConfig";
            this.dGViewCounterConfig.RowHeadersVisible = false;
            this.dGViewCounterConfig.ShowEditingIcon = false;
            this.dGViewCounterConfig.Size = new System.Drawing.Size(597, 176);
            this.dGViewCounterConfig.TabIndex = 12;
            // 
            // colCheck
            // 
            this.colCheck.HeaderText = "";
            this.colCheck.Name = "colCheck";
            this.colCheck.Width = 25;
            // 
            // clmSignal
            // 
            this.clmSignal.HeaderText = "Signal";
            this.clmSignal.Name = "clmSignal";
            this.clmSignal.ReadOnly = true;
            this.clmSignal.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // clmStart
            // 
            this.clmStart.HeaderText = "Start";
            this.clmStart.Name = "clmStart";
            this.clmStart.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // clmStop
            // 
            this.clmStop.HeaderText = "Stop";
            this.clmStop.Name = "clmStop";
            this.clmStop.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // clmStep
            // 
            this.clmStep.HeaderText = "Step";
            this.clmStep.Name = "clmStep";
            this.clmStep.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // clmStepLen
            // 
            this.clmStepLen.HeaderText = "Step Length";
            this.clmStepLen.Name = "clmStepLen";
            this.clmStepLen.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // clmMax
            // 
            this.clmMax.HeaderText = "Max";
            this.clmMax.Name = "clmMax";
            this.clmMax.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // frmCounterConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(620, 227);
            this.Controls.Add(this.dGViewCounterConfig);
            this.Controls.Add(this.label18);
            this.Name = "frmCounterConfiguration";
            this.Text = "Counter Configuration";
            this.Load += new System.EventHandler(this.frmCounterConfiguration_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dGViewCounterConfig)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.DataGridView dGViewCounterConfig;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmSignal;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmStart;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmStop;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmStep;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmStepLen;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmMax;
        

    }
}
