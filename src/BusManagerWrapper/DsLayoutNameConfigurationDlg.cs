/*
 * Dialog that lets the user edit two layout-name templates, one for TX and one for RX messages,
 * seeded from the constructor arguments and read back through TXLayoutName and RXLayoutName. Macro
 * buttons append their caption, minus the mnemonic '&', to whichever boxes have their checkbox
 * ticked, and Reset restores resource defaults the same way. Each text change strips backslash,
 * dot and double quote and shows a tooltip, which later key, mouse, click, enter or move events
 * deactivate or hide. OK fills empty names with defaults, then validates length, required macros
 * and allowed characters, and closes with DialogResult.OK only if all pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;


namespace BusManagerWrapper
{
	public class DsLayoutNameConfigurationDlg : Form
	{

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private Button btnOK;
        private Button btnCancel;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Button btnCan;
        private Button btnMsgName;
        private Button btnMsgID;
        private Button btnController;
        private Button btnReset;
        private Button btnEcu;
        private TextBox txtTXLayoutName;
        private TextBox txtRXLayoutName;
        /// <summary>
        /// Both checkboxes start checked; they pick which text boxes the macro buttons and Reset
        /// act on, and with neither checked those actions only show an error.
        /// </summary>
        private CheckBox chkbxTXMacro;
        private CheckBox chkbxRXMacro;
        /// <summary>
        /// Created on the components container, so Dispose releases it with the form.
        /// </summary>
        private ToolTip toolTipLayoutName;

        /// <summary>
		/// Constructor
		/// </summary>
        /// <param name="a_TXDefaultName"></param>
        /// <param name="a_RXDefaultName"></param>
		public DsLayoutNameConfigurationDlg(string a_TXDefaultName, string a_RXDefaultName)
		{
			// Must run first: it creates the text boxes and wires their TextChanged handlers, so
			// the assignments below already strip restricted characters from the defaults.
			InitializeComponent();

            txtTXLayoutName.Text = a_TXDefaultName;
            txtRXLayoutName.Text = a_RXDefaultName;
        }

        /// <summary>
        /// Returns the tx layout name
        /// </summary>
        public string TXLayoutName
        {
            get
            {
                // Read after the dialog closes; on OK it holds the validated text, including any
                // default filled in for an empty box.
                return txtTXLayoutName.Text;
            }
        }

        /// <summary>
        /// Returns the rx layout name
        /// </summary>
        public string RXLayoutName
        {
            get
            {
                return txtRXLayoutName.Text;
            }
        }

        private void ProcessMacroButtons(object sender, EventArgs e)
        {
            Button button = new Button();
            // The sender must be a Button; any other sender throws InvalidCastException.
            button = (Button)(sender);
            string buttonName = string.Empty;
            // Removes the first '&', the mnemonic marker, so '%&MsgName' yields '%MsgName' and
            // '%Msg&ID' yields '%MsgID'; a caption without '&' leaves buttonName empty and nothing
            // is appended.
            if (button.Text.ToString().Contains("&"))
            {
                int opr = button.Text.IndexOf("&");
                buttonName = button.Text.Remove(opr, 1);    
            }
            // Appending changes Text, which raises TextChanged; the macro captions hold only '%'
            // and letters, so nothing is stripped.
            if(chkbxTXMacro.Checked == true && chkbxRXMacro.Checked == true)
            {
                StringBuilder sb = new StringBuilder(txtTXLayoutName.Text);
                sb.Append(buttonName);
                txtTXLayoutName.Text = sb.ToString();
                StringBuilder bs = new StringBuilder(txtRXLayoutName.Text);
                bs.Append(buttonName);
                txtRXLayoutName.Text = bs.ToString();            
            }
            else if(chkbxTXMacro.Checked == true)
            {
                StringBuilder sb = new StringBuilder(txtTXLayoutName.Text);
                sb.Append(buttonName);
                txtTXLayoutName.Text = sb.ToString();            
            }
            else if(chkbxRXMacro.Checked == true)
            {
                StringBuilder sb = new StringBuilder(txtRXLayoutName.Text);
                sb.Append(buttonName);
                txtRXLayoutName.Text = sb.ToString();            
            }
            else
            {
                DsUtils.ShowErrorMessage(GUIResource.STR_CONFIGURE_LAYOUTNAME_IsnotChecked);
            }
            // Places the caret at the end of both boxes so further typing continues after the
            // appended macro.
            txtTXLayoutName.Select(txtTXLayoutName.Text.Length, 0);
            txtRXLayoutName.Select(txtRXLayoutName.Text.Length, 0);
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            // Restores resource defaults only in boxes whose checkbox is ticked, mirroring
            // ProcessMacroButtons.
            if (chkbxTXMacro.Checked == true && chkbxRXMacro.Checked == true)
            {
                txtTXLayoutName.Text = GUIResource.STR_CONFIGURE_TX_DefaultLayoutName;
                txtRXLayoutName.Text = GUIResource.STR_CONFIGURE_RX_DefaultLayoutName;
            }
            else if (chkbxTXMacro.Checked == true)
            {
                txtTXLayoutName.Text = GUIResource.STR_CONFIGURE_TX_DefaultLayoutName;
            }
            else if (chkbxRXMacro.Checked == true)
            {
                txtRXLayoutName.Text = GUIResource.STR_CONFIGURE_RX_DefaultLayoutName;
            }
            else
            {
                DsUtils.ShowErrorMessage(GUIResource.STR_CONFIGURE_LAYOUTNAME_IsnotChecked);
            }
        }

        /// <summary>
        /// Each macro button handler forwards to ProcessMacroButtons, which reads the caption from
        /// sender.
        /// </summary>
        private void btnController_Click(object sender, EventArgs e)
        {
            ProcessMacroButtons(sender, e);
        }

        private void btnCan_Click(object sender, EventArgs e)
        {
            ProcessMacroButtons(sender, e);
        }

        private void btnEcu_Click(object sender, EventArgs e)
        {
            ProcessMacroButtons(sender, e);
        }

        private void btnMsgName_Click(object sender, EventArgs e)
        {
            ProcessMacroButtons(sender, e);
        }

        private void btnMsgID_Click(object sender, EventArgs e)
        {
            ProcessMacroButtons(sender, e);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string txSource = txtTXLayoutName.Text;
            string rxSource = txtRXLayoutName.Text;
            // Empty names are replaced by the defaults before any check, so an empty box never
            // fails validation by itself.
            if (string.IsNullOrEmpty(txSource) == true)
            {
                txtTXLayoutName.Text = GUIResource.STR_CONFIGURE_TX_DefaultLayoutName;
            }
            if (string.IsNullOrEmpty(rxSource) == true)
            {
                txtRXLayoutName.Text = GUIResource.STR_CONFIGURE_RX_DefaultLayoutName;
            }
            // Checks run TX before RX, and length, macros, characters in that order; the first
            // failure shows its message, selects that box and returns without setting
            // DialogResult, so the dialog stays open.
            if (IsValidLength(txtTXLayoutName) == false)
            {
                DsUtils.ShowInfoMessage(GUIResource.STR_CONFIGURE_LAYOUTNAME_SingleCharacter);
                txtTXLayoutName.Select();
                return;
            }
            if (IsValidLength(txtRXLayoutName) == false)
            {
                DsUtils.ShowInfoMessage(GUIResource.STR_CONFIGURE_LAYOUTNAME_SingleCharacter);
                txtRXLayoutName.Select();
                return;
            }
            if (HasRequiredMacros(txtTXLayoutName.Text) == false)
            {
                DsUtils.ShowInfoMessage(GUIResource.STR_CONFIGURE_LAYOUTNAME_ContainsMacro);
                txtTXLayoutName.Select();
                return;
            }
            if (HasRequiredMacros(txtRXLayoutName.Text) == false)
            {
                DsUtils.ShowInfoMessage(GUIResource.STR_CONFIGURE_LAYOUTNAME_ContainsMacro);
                txtRXLayoutName.Select();
                return;
            }
            if (IsNameValid(txtTXLayoutName.Text) == false)
			{
				DsUtils.ShowInfoMessage(GUIResource.STR_CONFIGURE_LAYOUTNAME_InvalidCharacters);
				txtTXLayoutName.Select();
				return;
			}
			if (IsNameValid(txtRXLayoutName.Text) == false)
			{
				DsUtils.ShowInfoMessage(GUIResource.STR_CONFIGURE_LAYOUTNAME_InvalidCharacters);
				txtRXLayoutName.Select();
				return;
			}

			// Setting DialogResult on a form shown modally closes it and returns OK to the caller.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Checks whether the Layout name contains the %MsgName or %MsgID macro
		/// </summary>
		/// <param name="LayoutName"></param>
		private bool HasRequiredMacros(string LayoutName)
		{
			// Lower-casing makes the check case-insensitive: 'Tx_%MSGID' passes, 'Tx_%Msg' fails.
			String msg = LayoutName.ToLower();
			return msg.Contains("%msgname") || msg.Contains("%msgid"); 
		}

		/// <summary>
		/// This function checks whether the Layout name contains only valid characters
		/// </summary>
		/// <param name="LayoutName"></param>
		/// <returns></returns>
		private bool IsNameValid(string LayoutName)
		{
			// Each character must be an ASCII letter or digit, or appear in specialChar; anything
			// else, such as a space or a non-ASCII letter, makes the name invalid.
			Regex valiedChar = new Regex("[a-zA-Z0-9]");
			String specialChar = "^~`!@#$%&*()_-+={}|:;'<,>/?[]";

			// The loop does not stop at the first bad character; once false the flag stays false.
			// An empty name returns true.
			bool flag = true;
			char[] findchar = LayoutName.ToCharArray();
			for (int i = 0; i < findchar.Length; i++)
			{
				if ((valiedChar.IsMatch(findchar[i].ToString()) == false) && (specialChar.Contains(findchar[i].ToString()) == false))
				{
					flag = false;
				}
			}
			return flag;
		}


        /// <summary>
        /// Function to validation Layout Name
        /// </summary>
        /// <param name="Layout Name"></param>
        /// <returns></returns>
        private bool IsValidLength(TextBox LayoutName)
        {
            // Only a length of exactly one is rejected; zero and any longer length pass.
            string strLayoutName = LayoutName.Text;
            bool bLayout = true;
            if (strLayoutName.Length == 1)
                bLayout = false;
            return bLayout;
        }

        private void txtTXLayoutName_TextChanged(object sender, EventArgs e)
        {
            // Handles one restricted character per call, checked in the order backslash, dot,
            // quote. Rewriting Text inside ReplaceRestrictedCharacters raises TextChanged again,
            // so 'a.b"c' becomes 'ab"c' and then 'abc' over two passes.
            if (txtTXLayoutName.Text.Contains("\\"))
            {
                ReplaceRestrictedCharacters(txtTXLayoutName, '\\');
            }
            else if (txtTXLayoutName.Text.Contains("."))
            {
                ReplaceRestrictedCharacters(txtTXLayoutName, '.');
            }
            else if (txtTXLayoutName.Text.Contains("\""))
            {
                ReplaceRestrictedCharacters(txtTXLayoutName, '"');
            }
                
        }

        //ReplaceRestrictedCharacters
        private void ReplaceRestrictedCharacters(TextBox LayoutName, char RestrictedChar)
        {
            // Re-activates the tooltip, which key and mouse presses in the boxes turn off, before
            // showing the warning.
            toolTipLayoutName.Active = true;
            int selectionStart = 0;
            toolTipLayoutName.Show("A LayoutName cannot contain any of the following characters:\r\n . \" \\", LayoutName);
            // The index of the first occurrence is taken before removal; Replace then drops every
            // occurrence, and the caret goes back to that index: 'ab.c' becomes 'abc' with the
            // caret at 2.
            selectionStart = LayoutName.Text.IndexOf(RestrictedChar);
            LayoutName.Text = LayoutName.Text.Replace(RestrictedChar.ToString(), "");
            LayoutName.Select(selectionStart, 0);
        }

        /// <summary>
        /// Same stripping as for the TX box, applied to the RX box.
        /// </summary>
        private void txtRXLayoutName_TextChanged(object sender, EventArgs e)
        {
            if (txtRXLayoutName.Text.Contains("\\"))
            {
                ReplaceRestrictedCharacters(txtRXLayoutName, '\\');
            }
            else if (txtRXLayoutName.Text.Contains("."))
            {
                ReplaceRestrictedCharacters(txtRXLayoutName, '.');
            }
            else if (txtRXLayoutName.Text.Contains("\""))
            {
                ReplaceRestrictedCharacters(txtRXLayoutName, '"');
            }
        }

        private void txtTXLayoutName_KeyDown(object sender, KeyEventArgs e)
        {
            // Deactivates the tooltip on any key press; it becomes active again only when a
            // restricted character is next removed.
            toolTipLayoutName.Active = false;
        }

        private void txtTXLayoutName_MouseDown(object sender, MouseEventArgs e)
        {
            toolTipLayoutName.Active = false;
        }

        private void txtRXLayoutName_MouseDown(object sender, MouseEventArgs e)
        {
            toolTipLayoutName.Active = false;
        }

        private void txtRXLayoutName_KeyDown(object sender, KeyEventArgs e)
        {
            toolTipLayoutName.Active = false;
        }

        /// <summary>
        /// Shared handler wired in the Load event to form and control events.
        /// </summary>
        private void HideToolTip(object sender, EventArgs e)
        {
            toolTipLayoutName.Hide(this);
        }

        private void DsLayoutNameConfigurationDlg_Load(object sender, EventArgs e)
        {
            // Wires HideToolTip to form Move and Click, and to Click and Enter of each top-level
            // control and of their direct children; controls nested deeper are not wired.
            this.Move += new System.EventHandler(HideToolTip);
            this.Click += new System.EventHandler(HideToolTip);
            foreach (Control ControlObj in this.Controls)
            {
                ControlObj.Click += new System.EventHandler(HideToolTip);
                ControlObj.Enter += new System.EventHandler(HideToolTip);
                if (ControlObj.Controls != null && ControlObj.Controls.Count>0)
                {
                    foreach (Control ChildControlObj in ControlObj.Controls)
                    {
                        ChildControlObj.Click += new System.EventHandler(HideToolTip);
                        ChildControlObj.Enter += new System.EventHandler(HideToolTip);
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be 
        /// disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes the tooltip created on it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer Supported code
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtTXLayoutName = new System.Windows.Forms.TextBox();
            this.txtRXLayoutName = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkbxRXMacro = new System.Windows.Forms.CheckBox();
            this.chkbxTXMacro = new System.Windows.Forms.CheckBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnEcu = new System.Windows.Forms.Button();
            this.btnCan = new System.Windows.Forms.Button();
            this.btnMsgName = new System.Windows.Forms.Button();
            this.btnMsgID = new System.Windows.Forms.Button();
            this.btnController = new System.Windows.Forms.Button();
            this.toolTipLayoutName = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(332, 227);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(77, 23);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(424, 227);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "C&ancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // txtTXLayoutName
            // 
            this.txtTXLayoutName.Location = new System.Drawing.Point(104, 19);
            this.txtTXLayoutName.Name = "txtTXLayoutName";
            this.txtTXLayoutName.Size = new System.Drawing.Size(346, 20);
            this.txtTXLayoutName.TabIndex = 1;
            this.txtTXLayoutName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtTXLayoutName_MouseDown);
            this.txtTXLayoutName.TextChanged += new System.EventHandler(this.txtTXLayoutName_TextChanged);
            this.txtTXLayoutName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTXLayoutName_KeyDown);
            // 
            // txtRXLayoutName
            // 
            this.txtRXLayoutName.Location = new System.Drawing.Point(104, 52);
            this.txtRXLayoutName.Name = "txtRXLayoutName";
            this.txtRXLayoutName.Size = new System.Drawing.Size(346, 20);
            this.txtRXLayoutName.TabIndex = 3;
            this.txtRXLayoutName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtRXLayoutName_MouseDown);
            this.txtRXLayoutName.TextChanged += new System.EventHandler(this.txtRXLayoutName_TextChanged);
            this.txtRXLayoutName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtRXLayoutName_KeyDown);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkbxRXMacro);
            this.groupBox1.Controls.Add(this.chkbxTXMacro);
            this.groupBox1.Controls.Add(this.txtTXLayoutName);
            this.groupBox1.Controls.Add(this.btnReset);
            this.groupBox1.Controls.Add(this.txtRXLayoutName);
            this.groupBox1.Location = new System.Drawing.Point(12, 24);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(489, 110);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "MACRO";
            // 
            // chkbxRXMacro
            // 
            this.chkbxRXMacro.AutoSize = true;
            this.chkbxRXMacro.Checked = true;
            this.chkbxRXMacro.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkbxRXMacro.Location = new System.Drawing.Point(9, 54);
            this.chkbxRXMacro.Name = "chkbxRXMacro";
            this.chkbxRXMacro.Size = new System.Drawing.Size(74, 17);
            this.chkbxRXMacro.TabIndex = 2;
            this.chkbxRXMacro.Text = "&RX Macro";
            this.chkbxRXMacro.UseVisualStyleBackColor = true;
            // 
            // chkbxTXMacro
            // 
            this.chkbxTXMacro.AutoSize = true;
            this.chkbxTXMacro.Checked = true;
            this.chkbxTXMacro.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkbxTXMacro.Location = new System.Drawing.Point(9, 19);
            this.chkbxTXMacro.Name = "chkbxTXMacro";
            this.chkbxTXMacro.Size = new System.Drawing.Size(73, 17);
            this.chkbxTXMacro.TabIndex = 0;
            this.chkbxTXMacro.Text = "&TX Macro";
            this.chkbxTXMacro.UseVisualStyleBackColor = true;
            // 
            // btnReset
            // 
            this.btnReset.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnReset.Location = new System.Drawing.Point(373, 81);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(77, 23);
            this.btnReset.TabIndex = 4;
            this.btnReset.Text = "R&eset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnEcu);
            this.groupBox2.Controls.Add(this.btnCan);
            this.groupBox2.Controls.Add(this.btnMsgName);
            this.groupBox2.Controls.Add(this.btnMsgID);
            this.groupBox2.Controls.Add(this.btnController);
            this.groupBox2.Location = new System.Drawing.Point(12, 140);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(489, 81);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Select";
            // 
            // btnEcu
            // 
            this.btnEcu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEcu.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEcu.Location = new System.Drawing.Point(199, 31);
            this.btnEcu.Name = "btnEcu";
            this.btnEcu.Size = new System.Drawing.Size(89, 23);
            this.btnEcu.TabIndex = 7;
            this.btnEcu.Text = "%EC&U";
            this.btnEcu.UseVisualStyleBackColor = true;
            this.btnEcu.Click += new System.EventHandler(this.btnEcu_Click);
            // 
            // btnCan
            // 
            this.btnCan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCan.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCan.Location = new System.Drawing.Point(104, 31);
            this.btnCan.Name = "btnCan";
            this.btnCan.Size = new System.Drawing.Size(89, 23);
            this.btnCan.TabIndex = 6;
            this.btnCan.Text = "%CA&N";
            this.btnCan.UseVisualStyleBackColor = true;
            this.btnCan.Click += new System.EventHandler(this.btnCan_Click);
            // 
            // btnMsgName
            // 
            this.btnMsgName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMsgName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMsgName.Location = new System.Drawing.Point(295, 31);
            this.btnMsgName.Name = "btnMsgName";
            this.btnMsgName.Size = new System.Drawing.Size(89, 23);
            this.btnMsgName.TabIndex = 8;
            this.btnMsgName.Text = "%&MsgName";
            this.btnMsgName.UseVisualStyleBackColor = true;
            this.btnMsgName.Click += new System.EventHandler(this.btnMsgName_Click);
            // 
            // btnMsgID
            // 
            this.btnMsgID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMsgID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMsgID.Location = new System.Drawing.Point(390, 31);
            this.btnMsgID.Name = "btnMsgID";
            this.btnMsgID.Size = new System.Drawing.Size(89, 23);
            this.btnMsgID.TabIndex = 9;
            this.btnMsgID.Text = "%Msg&ID";
            this.btnMsgID.UseVisualStyleBackColor = true;
            this.btnMsgID.Click += new System.EventHandler(this.btnMsgID_Click);
            // 
            // btnController
            // 
            this.btnController.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnController.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnController.Location = new System.Drawing.Point(9, 31);
            this.btnController.Name = "btnController";
            this.btnController.Size = new System.Drawing.Size(89, 23);
            this.btnController.TabIndex = 5;
            this.btnController.Text = "%&Controller";
            this.btnController.UseVisualStyleBackColor = true;
            this.btnController.Click += new System.EventHandler(this.btnController_Click);
            // 
            // DsLayoutNameConfigurationDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(523, 271);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DsLayoutNameConfigurationDlg";
            this.ShowIcon = false;
            this.Text = "Configure Layout Names";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

		}
	}
}
