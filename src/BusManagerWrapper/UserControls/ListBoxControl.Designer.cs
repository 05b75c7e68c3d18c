namespace BusManagerWrapper.UserControls
{
    partial class ListBoxControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAddAll = new System.Windows.Forms.Button();
            this.btnRemoveAll = new System.Windows.Forms.Button();
            this.LeftListBox = new System.Windows.Forms.ListBox();
            this.RightListBox = new System.Windows.Forms.ListBox();
            this.LeftLabel = new System.Windows.Forms.Label();
            this.RightLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(151, 42);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.Text = "&Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(151, 82);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 23);
            this.btnRemove.TabIndex = 4;
            this.btnRemove.Text = "&Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAddAll
            // 
            this.btnAddAll.Location = new System.Drawing.Point(151, 122);
            this.btnAddAll.Name = "btnAddAll";
            this.btnAddAll.Size = new System.Drawing.Size(75, 23);
            this.btnAddAll.TabIndex = 5;
            this.btnAddAll.Text = "A&dd All";
            this.btnAddAll.UseVisualStyleBackColor = true;
            this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
            // 
            // btnRemoveAll
            // 
            this.btnRemoveAll.Location = new System.Drawing.Point(151, 164);
            this.btnRemoveAll.Name = "btnRemoveAll";
            this.btnRemoveAll.Size = new System.Drawing.Size(75, 23);
            this.btnRemoveAll.TabIndex = 6;
            this.btnRemoveAll.Text = "R&emove All";
            this.btnRemoveAll.UseVisualStyleBackColor = true;
            this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
            // 
            // LeftListBox
            // 
            this.LeftListBox.AllowDrop = true;
            this.LeftListBox.FormattingEnabled = true;
            this.LeftListBox.Location = new System.Drawing.Point(14, 27);
            this.LeftListBox.Name = "LeftListBox";
            this.LeftListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.LeftListBox.Size = new System.Drawing.Size(120, 173);
            this.LeftListBox.TabIndex = 2;
            this.LeftListBox.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.LeftListBox_QueryContinueDrag);
            this.LeftListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LeftListBox_MouseDown);
            // 
            // RightListBox
            // 
            this.RightListBox.AllowDrop = true;
            this.RightListBox.FormattingEnabled = true;
            this.RightListBox.Location = new System.Drawing.Point(243, 27);
            this.RightListBox.Name = "RightListBox";
            this.RightListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.RightListBox.Size = new System.Drawing.Size(123, 173);
            this.RightListBox.TabIndex = 7;
            this.RightListBox.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.RightListBox_QueryContinueDrag);
            this.RightListBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.RightListBox_DragEnter);
            this.RightListBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.RightListBox_DragDrop);
            this.RightListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RightListBox_MouseDown);
            this.RightListBox.DragOver += new System.Windows.Forms.DragEventHandler(this.RightListBox_DragOver);
            // 
            // LeftLabel
            // 
            this.LeftLabel.AutoSize = true;
            this.LeftLabel.Location = new System.Drawing.Point(20, 9);
            this.LeftLabel.Name = "LeftLabel";
            this.LeftLabel.Size = new System.Drawing.Size(35, 13);
            this.LeftLabel.TabIndex = 0;
            this.LeftLabel.Text = "label1";
            // 
            // RightLabel
            // 
            this.RightLabel.AutoSize = true;
            this.RightLabel.Location = new System.Drawing.Point(254, 9);
            this.RightLabel.Name = "RightLabel";
            this.RightLabel.Size = new System.Drawing.Size(35, 13);
            this.RightLabel.TabIndex = 1;
            this.RightLabel.Text = "label2";
            // 
            // ListBoxControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.RightLabel);
            this.Controls.Add(this.LeftLabel);
            this.Controls.Add(this.RightListBox);
            this.Controls.Add(this.LeftListBox);
            this.Controls.Add(this.btnRemoveAll);
            this.Controls.Add(this.btnAddAll);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Name = "ListBoxControl";
            this.Size = new System.Drawing.Size(379, 214);
            this.Load += new System.EventHandler(this.ListBoxControl_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LeftListBox_MouseDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAddAll;
        private System.Windows.Forms.Button btnRemoveAll;
        private System.Windows.Forms.ListBox LeftListBox;
        private System.Windows.Forms.ListBox RightListBox;
        private System.Windows.Forms.Label LeftLabel;
        private System.Windows.Forms.Label RightLabel;
    }
}
