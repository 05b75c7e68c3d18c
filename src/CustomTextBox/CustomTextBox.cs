using System;
using System.Windows.Forms;


namespace CustomTextBox
{
    /// <summary>
    /// A text box that filters key presses by the Masked setting; Mask.None lets every key through.
    /// </summary>
    internal class CustomTextBox : System.Windows.Forms.TextBox
    {
        #region "Variables"
        Mask m_mask;
        System.Windows.Forms.ErrorProvider m_ErrorProvider;
       
        #endregion //Variables
        

        /// <summary>
        /// Constructor.
        /// Set Event Handler.
        /// </summary>
        public CustomTextBox()
        {
            this.KeyPress += new KeyPressEventHandler(MyTextBox_KeyPress);
            MouseDown += new MouseEventHandler(CustomTextBox_MouseDown);
        }
        /// <summary>
        /// MouseDown event handler
        /// Used to disable Short cuts - Paste.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustomTextBox_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click turns shortcuts off for good, so the context menu cannot paste
            // unfiltered text; nothing turns them back on.
            if (e.Button == MouseButtons.Right)
            {
                ShortcutsEnabled = false;
            }
                
        }
        /// <summary>
        /// Property of Mask(Enum Class) to be applied.
        /// On Set, Text is made empty.
        /// </summary>
        public Mask Masked
        {
            get
            {
                return m_mask;
            }
            set
            {
                m_mask = value;
                //on set make the Text filed Empty
                this.Text = "";
            }
        }
        /// <summary>
        /// Set the ErroProvider appropriately
        /// </summary>
        public System.Windows.Forms.ErrorProvider errProvider
        {
            get
            {
                return m_ErrorProvider;
            }
            set
            {
                m_ErrorProvider = value;
            }
        }

        /// <summary>
        /// Event Handler for KeyPress event.
        /// Checks are made depending upon Mask type.
        /// If no mask is set, no checks are made.
        /// This event is used to mask a TextBox to be of any of following types
        /// 1) DecimalPositive 2) DecimalNegative
        /// 3)DigitPositive 4)DigitNegative
        /// Before Each check, it ensures that this checking is reqd. i.e. Some key's like Ctrl+v,Ctrl+z,Ctrl+c, Ctrl+c,Esc are required to be processed.
        /// but not OnDigitPositive etc handlers functions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MyTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Mask.None == m_mask)
                return;

            // Casting sender is only safe while this handler is attached to this control alone, as
            // the constructor does.
            CustomTextBox tb = (CustomTextBox)sender;

            if (!IsProcessingRequired(e))
                return;
            
             switch (Masked)
            {
                    // case D + ve : Only +Ve normal digits are allowed after +Ve - sign is not allowed.

                case Mask.DecimalPositive:
                   tb.OnDecimalPositive(e);
                   break;

                //case DC -ve : Only +ve and -ve normal digits are allowed. + sign is allowed only as 1st char.
                case Mask.DecimalNegative:
                    tb.OnDecimalNegative(e);
                    break;

                // case D + ve : Only +Ve normal digits are allowed. -ve & '.' are not allowed.
                case Mask.DigitPositive:
                    tb.OnDigitPositive(e);
                    break;

                // case D -ve : Only +ve and -ve normal digits are allowed.  '.' is not allowed.
                case Mask.DigitNegative:
                    tb.OnDigitNegative(e);
                    break;
            }
            // Any accepted key clears the error marker shown by an earlier rejected key.
            if (false == e.Handled)
            {
                tb.ShowError("");
            }
        }


        // UTF Bugg# 2541049
        /// <summary>
        /// 	Checks Whether an input character, KeyChar of type char has to be processed.
        /// 0x16 = Ctrl + v
        /// </summary>
        /// <param name="e"></param>
        private bool IsProcessingRequired(KeyPressEventArgs e)
        {
            bool bProceed = true;

            switch (e.KeyChar)
            {
                case '\x0016': //Ctrl + v paste event
                    e.Handled = true;
                    bProceed = false;
                    break;
                case '\x001B': // Esc
                    e.Handled = false;
                    bProceed = false;
                    break;
                case '\x0003': // Ctrl + c copy
                case '\x0018': // Ctrl + x cut
                case '\x001A': // Ctrl + z undo
                    e.Handled = false;
                    bProceed = false;
                    break;                    
        
                // These two control characters fall through to the mask checks.
                case '\x0017':
                    break;

                case '\x0019':
                    break;
            }
      
            return bProceed;
        }

        /// <summary>
        /// Shows error from the input if too long. No-error if proper string
        /// </summary>
        /// <param name="ErrorText">Error message to be shown.</param>
        private void ShowError(string ErrorText)
        {
            if (m_ErrorProvider != null)
            {
                m_ErrorProvider.SetError(this, ErrorText);
            }
        }

        /// <summary>
        /// Handler for event when Mask is, Digit + / Negative.
        /// only -ve,+ve numbers(digits, 0-9) are taken as input.
        /// 
        /// Only digits (0-9)g. 456.78, 6066
        /// </summary>
        /// <param name="e"></param>
        private void OnDigitNegative(KeyPressEventArgs e)
        {
           
            // 8 is Backspace; it is checked like a digit, so it cannot be used to the left of a
            // '-'.
            if ((char.IsDigit(e.KeyChar)) || (8 == e.KeyChar))// Key like 'Backspace'
            { 
                e.Handled = false;
                HandleDigit(this.Text, e);
            }
            else if ('-' == e.KeyChar)
            {
                HandleNegativeSign(this.Text, e);
            }
            else 
            {
                e.Handled = true;
                ShowError("Only valid for Digits");
            }
        }
        /// <summary>
        /// Handler for event when Mask is, Digit + ve.
        /// Only +ve numbers(digits, 0-9) are taken as input.
        /// 
        /// Only ve digits (0-9)g. 456.78, 6066
        /// </summary>
        /// <param name="e"></param>
        private void OnDigitPositive(KeyPressEventArgs e)
        {
            if ((char.IsDigit(e.KeyChar)) || (8 == e.KeyChar))// Key like 'Backspace'
            { 
                    e.Handled = false;
                    HandleDigit(this.Text, e);
            }
            else if ('-' == e.KeyChar)
            {
                // A minus sign is dropped without showing an error.
                e.Handled = true;
            }
            else
            {
                e.Handled = true;
                ShowError("Only valid for Digits");
            }
        }
 
        /// <summary>
        /// Handler for event when Mask is, Decimal + / Negative.
        /// only -ve,+ve, '.' chars are taken as input.
        /// Initially - sign
        /// 
        /// Only digits (0-9) with decimals e.g. 456.78, 6066
        /// </summary>
        /// <param name="e"></param>
        private void OnDecimalNegative(KeyPressEventArgs e)
        {
            if (false == IsValidCharacter(e.KeyChar))
            {
                e.Handled = true;
                ShowError("Only valid for Digits and dot(- sign also allowed.)");
                return;
            }

            // For pasting the pasted string will first be effective.
            string key = this.Text;
            key = key.Remove(this.SelectionStart, this.SelectionLength);

            e.Handled = false;
        
            // digits allowed in decimal negative Mask.
            if (char.IsDigit(e.KeyChar))
            {
                HandleDigit(key, e);
                return;
            }
            
            if ('.' == e.KeyChar)
            {
                HandleDecimal(key, e);
            }
            else if ('-' == e.KeyChar)
            {
                HandleNegativeSign(key, e);
            }
        }

        /// <summary>
        /// Handle if key pressed is  Mask is, Decimal + / Negative.
        /// only -ve,+ve, '.' chars are taken as input.
        /// 
        /// Only digits (0-9) with decimals e.g. 456.78, 6066
        /// </summary>
        /// <param name="e"></param>
        private void OnDecimalPositive(KeyPressEventArgs e)
        {
            if (false == IsValidCharacter(e.KeyChar))
            {
                e.Handled = true;
                ShowError("Only valid for Digits and dot(- sign also allowed.)");
                return;
            }

            // For pasting the pasted string will first be effective.
            string key = this.Text;
            key = key.Remove(this.SelectionStart, this.SelectionLength);
            
            e.Handled = false;
            // digits allowed in decimal positive Mask.
            if (char.IsDigit(e.KeyChar))
            {
                HandleDigit(key, e);
                return;
            }
            
            if ('.' == e.KeyChar)
            {
                HandleDecimal(key, e);
            }
            else if ('-' == e.KeyChar)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Rejects a digit typed at or before an existing '-'; for "-12", the caret at 0 or 1 is
        /// refused, while at 2 or 3 it is allowed.
        /// </summary>
        private void HandleDigit(string str, KeyPressEventArgs e)
        {
            int index = str.IndexOf('-', 0);

            // If - begins from 0th position(+1 taken for  indices 0-length-1) then Disallow integer to enter before it. i.e. -2134 no 1,2,3,4 can be added. But then can be added to create 223-4 or 2345-
            if (index != -1)
            {
                if (SelectionStart <= index)
                {
                    e.Handled = true;
                    ShowError("'-' can be at start position only");
                }
            }
        }

        /// <summary>
        /// Only one '.' is allowed; its position is not checked.
        /// </summary>
        private void HandleDecimal(string str, KeyPressEventArgs e)
        {
            int index = str.IndexOf('.', 0);
            
            // Exists already so cannot add more.
            if (index != -1)
            {
                ShowError("Decimal can't have more than one dot");
                e.Handled = true;
            }

            // Can put decimal anywhere but not necessarily -ve negative.
        }

        /// <summary>
        /// A '-' is allowed only at position 0 and only when none is present yet.
        /// </summary>
        private void HandleNegativeSign(string str, KeyPressEventArgs e)
        {
            // not exists & Sel start position is given and '-' is added then its given  anyway.
            if ((str.IndexOf('-', 0) != -1) ||
                SelectionStart != 0)
            {
                e.Handled = true;

                ShowError("'-' can be at start position only");
            }
        }


        /// <summary>
        /// Backspace (8) counts as valid so the decimal masks allow deleting.
        /// </summary>
        private bool IsValidCharacter(char ch)
        {
            return ((char.IsDigit(ch)) || ('.' == ch) || (8 == ch) || ('-' == ch));
        }
    }
}
