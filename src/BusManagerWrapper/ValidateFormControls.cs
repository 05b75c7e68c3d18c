/*
 * Validates text typed into WinForms controls and grid cells against a named numeric type, and
 * shows or clears the error on that control. Each typed check goes through CheckValidity, which
 * matches the type name case-insensitively against INT32, UINT32, DOUBLE, UINT16 and UINT64,
 * treats null or empty text as valid and rejects unknown type names. The bool methods return true
 * when the value passes and write the message to an ErrorProvider or to a row's or cell's
 * ErrorText.
 */
using System;
using System.Windows.Forms;

namespace BusManagerWrapper
{
    public sealed class ValidateFormControls
    {
        public ValidateFormControls()
        {
        }

        /// <summary>
        /// Passing an empty string to SetError clears the provider's error for that control.
        /// </summary>
        public static bool  IsFieldValid(ErrorProvider errorNotifier, 
                                                    Control control, 
                                                    string sValue, 
                                                    string sDataType)
        {
            string sErrorMessage = string.Empty;
            bool bResult = false;
            if (!CheckValidity(sValue, sDataType, out sErrorMessage))
            {
                errorNotifier.SetError(control, sErrorMessage);
            }
            else
            {
                errorNotifier.SetError(control, string.Empty);
                bResult = true;
            }
            return bResult;
        }

        public static bool IsRowValid(DataGridViewRow control,
            string sValue,
            string sDataType)
        {
            string sErrorMessage = string.Empty;
            bool bResult = false;
            // Both branches assign the message, which is empty on success, so a passing row has
            // any earlier error cleared; an unknown type name returns false with an empty message,
            // so the row is marked invalid but shows no text.
            if (!CheckValidity(sValue, sDataType, out sErrorMessage))
            {
                control.ErrorText = sErrorMessage;
            }
            else
            {
                control.ErrorText = sErrorMessage;
                bResult = true;
            }
            return bResult;
        }

        public static bool IsGridCellValid(DataGridViewCell control,
            string sValue,
            string sDataType)
        {
            string sErrorMessage = string.Empty;
            bool bResult = false;
            // Works like IsRowValid on a single cell: for example, "abc" with type "int32" fails
            // Int32.TryParse and the cell shows "Not a valid value."
            if (!CheckValidity(sValue, sDataType, out sErrorMessage))
            {
                control.ErrorText = sErrorMessage;
            }
            else
            {
                control.ErrorText = sErrorMessage;
                bResult = true;
            }
            return bResult;
        }

        public static bool IsControlValueEmpty(ErrorProvider errorNotifier, 
                                               Control control, 
                                               string sValue, 
                                               string errorMessage)
        {
            // Returns false and shows errorMessage when the text is null, empty or only
            // whitespace; otherwise it clears the error and returns true.
            if (sValue == null)
            {
                errorNotifier.SetError(control, errorMessage);
                return false;
            }

            if (sValue.Trim() == string.Empty)
            {
                errorNotifier.SetError(control, errorMessage);
                return false;
            }
            else
            {
                errorNotifier.SetError(control, string.Empty);
                return true;
            }
        }

        public static void ClearErrorMessage(System.Windows.Forms.ErrorProvider errorNotifier, System.Windows.Forms.Control control)
        {
            errorNotifier.SetError(control, "");
        }

        private static bool CheckValidity(string sValue, string sDataType, out string sErrorMessage)
        {
            bool bResult = false;
            // The out message stays empty on every path except a failed parse.
            sErrorMessage = string.Empty;
            // A null sDataType throws here, because ToUpper is called on it.
            switch (sDataType.ToUpper())
            {
                case "INT32":
                 
                       // Null or empty text counts as valid for every known type, so an empty
                       // field never fails this check.
                       if (sValue != string.Empty && sValue != null)
                       {
                           int result;
                           bResult = Int32.TryParse(sValue, out result);
                           if (bResult != true)
                           {
                               sErrorMessage = "Not a valid value.";
                           }
                       }
                       else
                       {
                           bResult = true;
                       }

                       break;
                case "UINT32":
                       if (sValue != string.Empty && sValue != null)
                       {
                           uint result;
                           bResult = UInt32.TryParse(sValue, out result);
                           if (bResult != true)
                           {
                               sErrorMessage = "Not a valid value.";
                           }
                       }
                       else
                       {
                           bResult = true;
                       }
                       
                       break;
                case "DOUBLE":
                       if (sValue != string.Empty && sValue != null)
                       {
                           // A lone minus sign passes for DOUBLE, UINT16 and UINT64; INT32 and
                           // UINT32 have no such case, so TryParse rejects it.
                           if (sValue != "-")
                           {
                               double result;
                               // TryParse without a format provider uses the current culture, so
                               // the accepted decimal separator follows the user's settings.
                               bResult = Double.TryParse(sValue, out result);
                               if (bResult != true)
                               {
                                   sErrorMessage = "Not a valid value.";
                               }
                           }
                           else
                           {
                               bResult = true;
                           }
                       }
                       else
                       {
                           bResult = true;
                       }

                       break;
                case "UINT16":
                       if (sValue != string.Empty && sValue != null)
                       {
                           if (sValue != "-")
                           {
                               ushort result;
                               bResult = UInt16.TryParse(sValue, out result);
                               if (bResult != true)
                               {
                                   sErrorMessage = "Not a valid value.";
                               }
                           }
                           else
                           {
                               bResult = true;
                           }
                       }
                       else
                       {
                           bResult = true;
                       }
                       
                       break;
                case "UINT64":
                       if (sValue != string.Empty && sValue != null)
                       {
                           if (sValue != "-")
                           {
                               ulong result;
                               bResult = UInt64.TryParse(sValue, out result);
                               if (bResult != true)
                               {
                                   sErrorMessage = "Not a valid value.";
                               }
                           }
                           else
                           {
                               bResult = true;
                           }
                       }
                       else
                       {
                           bResult = true;
                       }

                       break;
                default:
                    // Unknown type names fail without setting a message.
                    bResult = false;
                    break;

            }
            return bResult;
        }

        public static bool IsGridCellFitToBitRange(DataGridViewCell control, string sValue, string sDataType)
        {

            string sErrorMessage = string.Empty;
            bool bResult = false;

            // Empty or whitespace text passes; a null sValue throws at Trim.
            if (sValue.Trim() != string.Empty)
            {
                // Contains is case-sensitive, so only an upper-case BOOLEAN or UINT8 in the type
                // name skips parsing and accepts any text.
                if (sDataType.Contains("BOOLEAN") || sDataType.Contains("UINT8"))
                {
                    control.ErrorText = "";
                    bResult = true;
                }
                else if (sDataType.Trim() == string.Empty)
                {
                    // A blank type name is checked as DOUBLE.
                    if (!CheckValidity(sValue, "DOUBLE", out sErrorMessage))
                    {
                        sErrorMessage = "Value is out of range.";
                        control.ErrorText = sErrorMessage;
                    }
                    else
                    {
                        control.ErrorText = "";
                        bResult = true;
                    }
                }

                else if (!CheckValidity(sValue, sDataType, out sErrorMessage))
                {
                    // Every failure, including an unknown type name, is reported as out of range
                    // instead of with CheckValidity's message; for example, "70000" with UINT16
                    // fails UInt16.TryParse.
                    sErrorMessage = "Value is out of range.";
                    control.ErrorText = sErrorMessage;
                }
                else
                {
                    control.ErrorText = "";
                    bResult = true;
                }               
            }
            else
            {
                bResult = true;
            }

            return bResult;

        }

    }
}
