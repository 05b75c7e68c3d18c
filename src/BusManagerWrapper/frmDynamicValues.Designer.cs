namespace BusManagerWrapper
{
    partial class frmDynamicValues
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
            this.dGViewDynamicValues = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.colCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.clmSignal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmCountdown = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dGViewDynamicValues)).BeginInit();
            this.SuspendLayout();
            // 
            // dGViewDynamicValues
            // 
            this.dGViewDynamicValues.AllowUserToAddRows = false;
            this.dGViewDynamicValues.AllowUserToResizeColumns = false;
            this.dGViewDynamicValues.AllowUserToResizeRows = false;
            this.dGViewDynamicValues.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dGViewDynamicValues.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.dGViewDynamicValues.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dGViewDynamicValues.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCheck,
            this.clmSignal,
            this.clmValue,
            this.clmCountdown});
            this.dGViewDynamicValues.Location = new System.Drawing.Point(12, 27);
            this.dGViewDynamicValues.Name = "dGViewDynamicValues";
            this.dGViewDynamicValues.RowHeadersVisible = false;
            this.dGViewDynamicValues.Size = new System.Drawing.Size(503, 216);
            this.dGViewDynamicValues.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Dynamic Values :";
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
            this.clmSignal.Width = 158;
            // 
            // clmValue
            // 
            this.clmValue.HeaderText = "Value";
            this.clmValue.Name = "clmValue";
            this.clmValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clmValue.Width = 151;
            // 
            // clmCountdown
            // 
            this.clmCountdown.HeaderText = "Count Down";
            this.clmCountdown.Name = "clmCountdown";
            this.clmCountdown.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clmCountdown.Width = 151;
            // 
            // frmDynamicValues
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(530, 255);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dGViewDynamicValues);
            this.Name = "frmDynamicValues";
            this.Text = "Dynamic Values";
            this.Load += new System.EventHandler(this.frmDynamicValues_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dGViewDynamicValues)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dGViewDynamicValues;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmSignal;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmCountdown;
    }
}
