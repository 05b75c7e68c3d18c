/*
 * Modal dialog that shows an author and a description, lets the user edit them, and hands the
 * edited text back through read-only properties. The constructor fills the text boxes after
 * InitializeComponent has created them. OK sets DialogResult.OK, and Cancel closes the dialog
 * through its own DialogResult.
 */
using System;
using System.Windows.Forms;

namespace BusManagerWrapper
{
    /// <summary>
    /// Properties dialog of the CAN configuration document: shows and edits its author and
    /// description.
    /// </summary>
    public class DsPropPageCAN : System.Windows.Forms.Form
    {
        #region Controls

        private System.Windows.Forms.Label lblAuthor;
        private System.Windows.Forms.TextBox txtAuthor;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        #endregion

        #region Constructor

        public DsPropPageCAN(string a_sAuthor, string a_sDescription)
        {
            // Must run first, because the text boxes assigned below are created here.
            InitializeComponent();
            // Null arguments become empty strings, so Author and Description never return null.
            txtAuthor.Text = (a_sAuthor != null) ? a_sAuthor : string.Empty;
            txtDescription.Text = (a_sDescription != null) ? a_sDescription : string.Empty;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Author as entered; read it after the dialog returned OK.
        /// </summary>
        public string Author
        {
            get { return txtAuthor.Text; }
        }

        /// <summary>
        /// Description as entered; read it after the dialog returned OK.
        /// </summary>
        public string Description
        {
            get { return txtDescription.Text; }
        }

        #endregion

        #region Form Layout

        private void InitializeComponent()
        {
            this.lblAuthor = new System.Windows.Forms.Label();
            this.txtAuthor = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.lblAuthor.AutoSize = true;
            this.lblAuthor.Location = new System.Drawing.Point(12, 15);
            this.lblAuthor.Name = "lblAuthor";
            this.lblAuthor.Text = "Author:";

            this.txtAuthor.Location = new System.Drawing.Point(90, 12);
            this.txtAuthor.Name = "txtAuthor";
            this.txtAuthor.Size = new System.Drawing.Size(290, 20);
            this.txtAuthor.TabIndex = 0;

            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(12, 45);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Text = "Description:";

            this.txtDescription.Location = new System.Drawing.Point(90, 42);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Size = new System.Drawing.Size(290, 100);
            this.txtDescription.TabIndex = 1;

            this.btnOK.Location = new System.Drawing.Point(224, 155);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);

            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(305, 155);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(394, 190);
            this.Controls.Add(this.lblAuthor);
            this.Controls.Add(this.txtAuthor);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DsPropPageCAN";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Properties";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Event Handlers

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a dialog shown with ShowDialog; Enter also lands here
            // because btnOK is the AcceptButton.
            this.DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
