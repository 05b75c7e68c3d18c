/*
 * Input mask kinds for a text box: None, or a positive or negative variant of the decimal and
 * digit masks.
 */
using System.Windows.Forms;


namespace CustomTextBox
{
    public enum Mask
    {
        None,
        DecimalPositive,
        DecimalNegative,
        DigitPositive,
        DigitNegative
    }
}
