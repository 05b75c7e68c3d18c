/*
 * Shows a list of platforms made of "NoBoard" followed by the names passed to the constructor, and
 * lets the user pick one. The constructor fills m_arrConfiuredPlatforms, Load copies it into the
 * list box and selects the first entry, and OK or a double-click accepts the choice only if the
 * selected text is found in that field; otherwise an error is reported through the error module
 * and the dialog stays open. The caller should read GetSelectedPlatform only after ShowDialog
 * returned OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;


namespace BusManagerWrapper
{ 
    /// <summary>
    /// Dialog to select a platform
    /// </summary>
    public class DsPlatformSelectionDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Always starts with "NoBoard", then the caller's names in order; it is filled before the
        /// controls exist and read by Load and by the OK check.
        /// </summary>
        private System.Collections.ArrayList m_arrConfiuredPlatforms = new System.Collections.ArrayList(); 
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox lstPlatformList;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Used both to report the not-configured error and to open the help topic for this dialog.
        /// </summary>
        private ErrorModuleSupporter.IErrorModuleSupporter m_ErrorModuleSupporter;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Label lblPlatform;
    
        /// <summary> 
        /// Clean up any resources being used.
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
            this.lstPlatformList = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.lblPlatform = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lstPlatformList
            // 
            this.lstPlatformList.FormattingEnabled = true;
            this.lstPlatformList.Location = new System.Drawing.Point(12, 31);
            this.lstPlatformList.Name = "lstPlatformList";
            this.lstPlatformList.Size = new System.Drawing.Size(312, 108);
            this.lstPlatformList.TabIndex = 1;
            this.lstPlatformList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstPlatformList_MouseDoubleClick);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(61, 155);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(155, 155);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(249, 155);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 4;
            this.btnHelp.Text = "&Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // lblPlatform
            // 
            this.lblPlatform.AutoSize = true;
            this.lblPlatform.Location = new System.Drawing.Point(12, 13);
            this.lblPlatform.Name = "lblPlatform";
            this.lblPlatform.Size = new System.Drawing.Size(98, 13);
            this.lblPlatform.TabIndex = 0;
            this.lblPlatform.Text = "Available platforms:";
            // 
            // DsPlatformSelectionDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(338, 204);
            this.Controls.Add(this.lblPlatform);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstPlatformList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DsPlatformSelectionDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Platform";
            this.Load += new System.EventHandler(this.DsPlatformSelectionDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

//---------------------- interface --------------------

        /// <summary>
        /// Returns the selected platform from the listbox.  
        /// This method should be called only of the return value of the ShowDialog
        /// of this form is DialogResult.OK.  Otherwise the behavior is undefined.
        /// </summary>
        /// <returns>selected platform</returns>
        public string GetSelectedPlatform()
        {
            // Indexes Items with SelectedIndex, so nothing may be selected when it is called; Load
            // selects index 0.
            return this.lstPlatformList.Items[lstPlatformList.SelectedIndex].ToString();
        }

        public DsPlatformSelectionDialog( string[] a_arrConfiguredPlatforms ,ErrorModuleSupporter.IErrorModuleSupporter AErrorModuleSupporter )
        {
            this.m_ErrorModuleSupporter = AErrorModuleSupporter;

            // "NoBoard" is added unconditionally, so the list is never empty even when the array
            // is null or has no entries.
            this.m_arrConfiuredPlatforms.Add("NoBoard");
            if(a_arrConfiguredPlatforms != null)
            {
                foreach(String item in a_arrConfiguredPlatforms)
                {
                    this.m_arrConfiuredPlatforms.Add(item);
                }
            }
            // The controls are created after the list is built, and Load later copies the list
            // into them.
            InitializeComponent();
        }




        private void btnOK_Click(object sender, System.EventArgs e)
        {
            bool bPresent = false;
            // Load fills the list box from this same field, so any item shown in the list box has
            // a match here.
            foreach(String item in m_arrConfiuredPlatforms)
            {
                if( item == this.lstPlatformList.Items[lstPlatformList.SelectedIndex].ToString() )
                {
                    bPresent = true;
                    break;
                }
            }

            if( bPresent == true )
            {
                // Setting DialogResult closes the modal dialog and makes ShowDialog return OK.
                this.DialogResult = DialogResult.OK;
            }
            else 
            {
                ErrorModuleSupporter.DSERRBMW_UserEnum enumUserInput = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
                // CreateError fills key, and DisplayLastError shows the error registered under
                // that key; the user's answer in enumUserInput is not read and the dialog remains
                // open.
                long key = 0L;

                m_ErrorModuleSupporter.CreateError( (long)DSErrorConstants.IDS_NOTCONFIGURED_ERROR, null, null, 
                ErrorModuleSupporter.DSERRBMW_DialogEnum.DSERRBMW_DIALOG_OK_CANCEL, ref key);
                m_ErrorModuleSupporter.DisplayLastError(key, true, ref enumUserInput);
                return;
            }
        }

        private void DsPlatformSelectionDialog_Load(object sender, System.EventArgs e)
        {
            // Rebuilds the list box contents from the field so it matches exactly what the
            // constructor collected.
            lstPlatformList.Items.Clear();
            foreach(String item in m_arrConfiuredPlatforms)
            {
                lstPlatformList.Items.Add(item);
            }
            if(lstPlatformList.Items.Count > 0)
                lstPlatformList.SelectedIndex = 0;
        }

        private void lstPlatformList_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A double-click runs the same check as the OK button, including the error for a name
            // that is not in the list.
            btnOK_Click(sender,e);
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            // Passes the form's window handle so the help topic is shown for this dialog.
            m_ErrorModuleSupporter.DisplayHelp( (object)this.Handle, (long)DsHelpIDConstants.HIDD_PLATFORM_SELECTION_DIALOG );
        }
    }
}
