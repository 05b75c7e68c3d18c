/*
 * Gathers the static helpers that the bus manager wrapper relies on. Most calls hand off to shared
 * objects on DsBusManagerWrapper: controller lookups go to m_BusMonitorHelper, message lookups go
 * to m_DocumentManager, and errors, warnings, logs and help go to m_ErrorModuleSupporter. Other
 * helpers turn raw message data and direction into display text, show message boxes, and run an
 * open-file dialog that rejects paths lacking an expected substring. A trace log under the startup
 * folder's ExceptionLog directory is set up on first use and kept in a static listener. A single
 * shared instance holds the monitoring and replay flags, and the ErrorLog struct pairs a
 * description with a line number.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Reflection;

namespace BusManagerWrapper
{
    public class DsUtils
    {
        /// <summary>
        /// Shared instance that carries the monitoring and replay flags; the helper methods
        /// themselves are static and do not use it.
        /// </summary>
        public static readonly DsUtils instance = new DsUtils();

        public const uint BackGroundColor = 14215660;
        public const uint DirectionColor = 16646144;
        public const uint FilterColor = 13160660;
        /// <summary>
        /// Places 255 in each of the three low bytes, so the value is 0xFFFFFF (16777215).
        /// </summary>
        public const uint FontWhiteColor = 255 << 16 | 255 << 8 | 255;

        #region local variables

        private bool m_bIsReplayStarted = false;

        private bool m_bIsBusMonitoringStarted = false;

        private bool m_bIsMonitoringOrReplayStarted = false;

        #endregion local variables

        /// <summary>
        /// To get the number format information with ','.
        /// </summary>
        /// <returns>NumberFormatInfo</returns>
        public static NumberFormatInfo GetNumberFormatInfo()
        {
            // Stays null only when the constructor below throws, because the catch swallows the
            // exception and falls through to the return.
            NumberFormatInfo numberInfo = null;
            try
            {
                numberInfo = new NumberFormatInfo();
                // The culture name is matched by substring, so "de-DE" or "de-CH" switches to a
                // comma decimal separator with no grouping. Any other culture keeps the defaults
                // of a new NumberFormatInfo, which are a "." decimal separator and a "," group
                // separator.
                if (CultureInfo.CurrentCulture.Name.IndexOf("de") > -1)
                {
                    numberInfo.NumberDecimalSeparator = ",";
                    numberInfo.NumberGroupSeparator = "";
                }
            }
            catch
            {
            }
            return numberInfo;
        }

        /// <summary>
        /// To get the ControllerName
        /// </summary>
        /// <param name="CANUniqueID">uint</param>
        /// <returns>String</returns>
        public static string GetControllerName(uint CANUniqueID)
        {
            return DsBusManagerWrapper.m_BusMonitorHelper.GetControllerName(CANUniqueID);
        }

        /// <summary>
        /// To get the unique ID of the CAN Controller
        /// </summary>
        /// <param name="ControllerName">string</param>
        /// <returns>uint</returns>
        public static uint GetCANUniqueID(string ControllerName)
        {
            return DsBusManagerWrapper.m_BusMonitorHelper.GetCANUniqueID(ControllerName);
        }

        /// <summary>
        /// Finds a message definition by controller ID and numeric message ID. It first resolves
        /// the controller name, then searches each CANMM main block of that controller in order and
        /// returns the first message whose ID text matches. It returns null when no blocks exist,
        /// when nothing matches, or when the search throws.
        /// </summary>
        public static dSPACE.CANMMGUI.DSElements.DSRTIMessage GetRTIMessage(uint CANUniquID, uint MsgID)
        {
            // This call sits outside the try block, so an exception from the name lookup reaches
            // the caller and is not turned into null.
            string strControllername = GetControllerName(CANUniquID);

            try
            {
                dSPACE.CANMMGUI.DSElements.DSRTICANMMMainBlock[] cntmainblock = DsBusManagerWrapper.m_DocumentManager.GetControllerCANMMMainBlock(strControllername);

                if (cntmainblock == null)
                {
                    return null;
                }

                foreach (dSPACE.CANMMGUI.DSElements.DSRTICANMMMainBlock controlinfo in cntmainblock)
                {
                    foreach (dSPACE.CANMMGUI.DSElements.DSRTIMessage Message in controlinfo.m_Settings.m_Messages.m_arrMsg)
                    {
                        // The ID is compared as decimal text, so MsgID 291 matches only m_sID
                        // "291". An ID stored in another form, such as hex, never matches.
                        if (Message.m_sID == MsgID.ToString())
                        {
                            return Message;
                        }
                    }
                }
            }
            catch
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// To Get the real data.
        /// </summary>
        /// <param name="Msg">MessageStruct</param>
        /// <returns>string</returns>
        public static string GetRealData(MessageStruct Msg)
        {
            // Builds one string from both data words, with each byte written as two uppercase hex
            // digits and preceded by a space.
            string stData2 = "";
            string stData1 = "";
            string stValue = "";
            string stValue2 = "";
            try
            {
                // BitConverter emits bytes in machine byte order. On a little-endian machine a
                // 32-bit value 0x12345678 therefore becomes " 78 56 34 12", least significant byte
                // first.
                byte[] result1 = BitConverter.GetBytes(Msg.m_ui32MsgData1);
                byte[] result2 = BitConverter.GetBytes(Msg.m_ui32MsgData2);
                for (int i = 0; i < result1.Length; i++)
                {
                    stValue = result1[i].ToString("X");
                    // Byte.ToString("X") drops the leading zero, so 0x0A gives "A" and is padded
                    // here to "0A" to keep every byte two characters wide.
                    if (stValue.Length == 1)
                    {
                        stValue = "0" + stValue;
                    }
                    stData1 = stData1 + " " + stValue;
                }
                for (int i = 0; i < result2.Length; i++)
                {
                    stValue2 = result2[i].ToString("X");
                    if (stValue2.Length == 1)
                    {
                        stValue2 = "0" + stValue2;
                    }
                    stData2 = stData2 + " " + stValue2;
                }
            }
            catch
            {
            }

            // The result starts with a space, and the second word follows the first directly
            // because each of its bytes already carries a leading space.
            return stData1 + stData2;
        }

        /// <summary>
        /// To Get Message Direction.
        /// </summary>
        /// <param name="Msg">MessageStruct</param>
        /// <returns>string</returns>
        public static string GetMsgDirection(MessageStruct Msg)
        {
            // Adding 1 and comparing against 1 and 2 is the same as testing for a direction of 0
            // (RX) or 1 (TX); any other value yields "RXTX".
            if (1 == Msg.m_byDirection + 1)
                return "RX";
            else if (2 == Msg.m_byDirection + 1)
                return "TX";
            else
                return "RXTX";
        }
        
        /// <summary>
        /// Show the Error Message
        /// </summary>
        /// <param name="ErrorID">ErrorID</param>
        public static void ShowError(int ErrorID)
        {
            // Every error helper returns silently when no error supporter is set, so errors raised
            // before it exists are neither shown nor logged.
            if (null == DsBusManagerWrapper.m_ErrorModuleSupporter)
            {
                return;
            }
            long ErrorNum = 0;

            // CreateError fills ErrorNum, and that number is what DisplayLastError uses to pick
            // the entry to show. The call order therefore has to stay create, display, then log.
            DsBusManagerWrapper.m_ErrorModuleSupporter.CreateError(ErrorID,
                                                                    null, null,
                                                                    ErrorModuleSupporter.DSERRBMW_DialogEnum.e_DSERRBMW_OK,
                                                                    ref ErrorNum);

            ErrorModuleSupporter.DSERRBMW_UserEnum result = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
            DsBusManagerWrapper.m_ErrorModuleSupporter.DisplayLastError(ErrorNum, true, ref result);

            //To Create the log in ExceptionLog folder.
            DsBusManagerWrapper.m_ErrorModuleSupporter.CreateLog(ErrorID,
                                                                    null, null,
                                                                    ErrorModuleSupporter.DSERRBMW_DialogEnum.e_DSERRBMW_None,
                                                                    ref ErrorNum);
        }

        /// <summary>
        /// Show the Error Message
        /// </summary>
        /// <param name="ErrorID">ErrorID</param>
        public static void ShowError(int ErrorID, string ErrorText)
        {
            if (null == DsBusManagerWrapper.m_ErrorModuleSupporter)
            {
                return;
            }
            // Mirrors the one-argument overload, except that ErrorText travels into both the
            // displayed error and the log entry.
            long ErrorNum = 0;

            // Unlike the one-argument overload, this creates the error with no dialog buttons;
            // ErrorText is passed on as the first parameter.
            DsBusManagerWrapper.m_ErrorModuleSupporter.CreateError(ErrorID,
                                                                    ErrorText, null,
                                                                    ErrorModuleSupporter.DSERRBMW_DialogEnum.e_DSERRBMW_None,
                                                                    ref ErrorNum);

            ErrorModuleSupporter.DSERRBMW_UserEnum result = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
            DsBusManagerWrapper.m_ErrorModuleSupporter.DisplayLastError(ErrorNum, true, ref result);

            //To Create the log in ExceptionLog folder.
            DsBusManagerWrapper.m_ErrorModuleSupporter.CreateLog(ErrorID,
                                                                    ErrorText, null,
                                                                    ErrorModuleSupporter.DSERRBMW_DialogEnum.e_DSERRBMW_None,
                                                                    ref ErrorNum);
        }

        /// <summary>
        /// Show the Error Message
        /// </summary>
        /// <param name="ErrorID">ErrorID</param>
        /// <param name="DialogButtons">DSERRBMW_DialogEnum</param>
        public static void ShowError(int ErrorID, ErrorModuleSupporter.DSERRBMW_DialogEnum DialogButtons)
        {
            if (null == DsBusManagerWrapper.m_ErrorModuleSupporter)
            {
                return;
            }
            long ErrorNum = 0;

            // Lets the caller choose the dialog buttons. The user's choice is written to result,
            // but the method does not return it.
            DsBusManagerWrapper.m_ErrorModuleSupporter.CreateError(ErrorID,
                                                                    null, null,
                                                                    DialogButtons,
                                                                    ref ErrorNum);

            ErrorModuleSupporter.DSERRBMW_UserEnum result = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
            DsBusManagerWrapper.m_ErrorModuleSupporter.DisplayLastError(ErrorNum, true, ref result);// true to Display a Dialog.

            //To Create the log in ExceptionLog folder.
            DsBusManagerWrapper.m_ErrorModuleSupporter.CreateLog(ErrorID,
                                                                    null, null,
                                                                    ErrorModuleSupporter.DSERRBMW_DialogEnum.e_DSERRBMW_None,
                                                                    ref ErrorNum);
        }

        /// <summary>
        /// Show given LogID in Silent Mode, Just to notify user for UI Event.
        /// </summary>
        /// <param name="LogID">int</param>
        public static void CreateLog(int LogID)
        {
            // Writes a log entry only; unlike ShowError, nothing is displayed.
            if (null == DsBusManagerWrapper.m_ErrorModuleSupporter)
            {
                return;
            }
            long ErrorNum = 0;

            DsBusManagerWrapper.m_ErrorModuleSupporter.CreateLog(LogID,
                                                                    null, null,
                                                                    ErrorModuleSupporter.DSERRBMW_DialogEnum.e_DSERRBMW_None,
                                                                    ref ErrorNum);
        }

        /// <summary>
        /// Same as the one-argument CreateLog, but strParameter1 is passed along to the log entry.
        /// </summary>
        public static void CreateLog(int LogID, string strParameter1)
        {
            if (null == DsBusManagerWrapper.m_ErrorModuleSupporter)
            {
                return;
            }

            long ErrorNum = 0;

            DsBusManagerWrapper.m_ErrorModuleSupporter.CreateLog(LogID,
                strParameter1, null,
                ErrorModuleSupporter.DSERRBMW_DialogEnum.e_DSERRBMW_None,
                ref ErrorNum);
        }

        /// <summary>
        /// Creates a warning and displays it at once. No separate log entry is written, unlike
        /// ShowError.
        /// </summary>
        public static void CreateWarning(int WarningID, string strParameter1)
        {
            if (null == DsBusManagerWrapper.m_ErrorModuleSupporter)
            {
                return;
            }
            long ErrorNum = 0;

            DsBusManagerWrapper.m_ErrorModuleSupporter.CreateWarning(WarningID, strParameter1, null,
                                                                    ErrorModuleSupporter.DSERRBMW_DialogEnum.e_DSERRBMW_None,
                                                                    ref ErrorNum);

            ErrorModuleSupporter.DSERRBMW_UserEnum result = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
            DsBusManagerWrapper.m_ErrorModuleSupporter.DisplayLastError(ErrorNum, true, ref result);
        }

        /// <summary>
        /// Same as the overload above, but without a parameter string.
        /// </summary>
        public static void CreateWarning(int WarningID)
        {
            if (null == DsBusManagerWrapper.m_ErrorModuleSupporter)
            {
                return;
            }
            long ErrorNum = 0;

            DsBusManagerWrapper.m_ErrorModuleSupporter.CreateWarning(WarningID, null, null,
                                                                    ErrorModuleSupporter.DSERRBMW_DialogEnum.e_DSERRBMW_None,
                                                                    ref ErrorNum);

            ErrorModuleSupporter.DSERRBMW_UserEnum result = default(ErrorModuleSupporter.DSERRBMW_UserEnum);
            DsBusManagerWrapper.m_ErrorModuleSupporter.DisplayLastError(ErrorNum, true, ref result);
        }

        /// <summary>
        /// To Show the HelpDoc
        /// </summary>
        /// <param name="WinHandle"></param>
        /// <param name="HelpID"></param>
        public static void ShowHelp(object WinHandle, int HelpID)
        {
            // Requires m_ErrorModuleSupporter to be set, because this helper has no null guard
            // like the others.
            DsBusManagerWrapper.m_ErrorModuleSupporter.DisplayHelp(WinHandle, HelpID);
        }

        /// <summary>
        /// To Load AssemblyInfo
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <param name="sSearchAssemblyName"></param>
        /// <returns></returns>
        public static bool LoadAssemblies(string assemblyName, string sSearchAssemblyName)
        {
            Assembly assemblyObj = null;
            string CurrentDir = string.Empty;
            bool bStatus = true;
            string ResourceAssemblyPath = string.Empty;
            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            CurrentDir = Assembly.GetExecutingAssembly().Location;
            // Cuts the path at the last backslash, so CurrentDir has no trailing separator.
            CurrentDir = CurrentDir.Substring(0, CurrentDir.LastIndexOf('\\'));
            AssemblyName[] assemblies = currentAssembly.GetReferencedAssemblies();

            try
            {
                // The name is appended directly to the folder path. It must therefore begin with a
                // backslash, as in "\Example.dll", to land inside that folder.
                assemblyObj = Assembly.LoadFrom(CurrentDir + sSearchAssemblyName);
                if (null == assemblyObj)
                {
                    bStatus = false;
                }
                else
                {
                    bStatus = true;
                }
            }
            catch
            {
                bStatus = false;
            }
            return bStatus;
        }

        /// <summary>
        /// To Show the Message Box.
        /// </summary>
        /// <param name="message">string</param>
        /// <param name="caption">string</param>
        /// <param name="msgBoxIcon">MessageBoxIcon</param>
        /// <param name="msgBoxButton">MessageBoxButtons</param>
        /// <returns></returns>
        public static DialogResult ShowMessage(string message, string caption, MessageBoxIcon msgBoxIcon, MessageBoxButtons msgBoxButton)
        {
            // MessageBox.Show takes buttons before icon, while this wrapper takes icon before
            // buttons, so callers must follow the wrapper's order.
            return MessageBox.Show(message, caption, msgBoxButton, msgBoxIcon);
        }

        /// <summary>
        /// To Show the ErrorMessage.
        /// </summary>
        /// <param name="message">string</param>
        /// <returns></returns>
        public static DialogResult ShowErrorMessage(string message)
        {
            return ShowMessage(message, Convert.ToString(GUIResource.STR_ErrorMsgBox_Caption),
                MessageBoxIcon.Error, MessageBoxButtons.OK);
        }

        /// <summary>
        /// To Show the Information Message.
        /// </summary>
        /// <param name="message">string</param>
        /// <returns></returns>
        public static DialogResult ShowInfoMessage(string message)
        {
            // Uses the same caption resource as ShowErrorMessage; only the icon differs.
            return ShowMessage(message, Convert.ToString(GUIResource.STR_ErrorMsgBox_Caption),
                MessageBoxIcon.Information, MessageBoxButtons.OK);
        }

        private void saveFileDlg_FileOk(object sender, CancelEventArgs e)
        {

        }

        /// <summary>
        /// These static fields carry the current dialog's settings into the static FileOk handler,
        /// which receives only the sender and event arguments. Each ShowFileDialog call overwrites
        /// them.
        /// </summary>
        private static OpenFileDialog fileAssemblyDlg = null;

        private static string m_sFileDialogFileName = string.Empty;

        private static string m_sFileDialogFileOKMSG = string.Empty;

        /// <summary>
        /// To Show File Dialog based on input parametrrs.
        /// </summary>
        /// <param name="sTitle"></param>
        /// <param name="sFilter"></param>
        /// <param name="sDefaultExtension"></param>
        /// <param name="sOutFileName"></param>
        /// <returns></returns>
        public static DialogResult ShowFileDialog(string sTitle, string sFilter, string sDefaultExtension,
            string sFileDialogFileName, string sFileDialogFileMSGOK, out string sOutFileName)
        {
            sOutFileName = string.Empty;

            m_sFileDialogFileName = sFileDialogFileName;
            m_sFileDialogFileOKMSG = sFileDialogFileMSGOK;

            fileAssemblyDlg = new OpenFileDialog();
            fileAssemblyDlg = new OpenFileDialog();

            fileAssemblyDlg.Title = sTitle;
            fileAssemblyDlg.Filter = sFilter;
            fileAssemblyDlg.DefaultExt = sDefaultExtension;
            // A new dialog is built on every call, so this handler is attached only once per
            // dialog instance.
            fileAssemblyDlg.FileOk += new CancelEventHandler(fileAssemblyDlg_FileOk);
            fileAssemblyDlg.Multiselect = false;

            DialogResult result = fileAssemblyDlg.ShowDialog();

            // The file name is copied whatever the result is, so callers must check the returned
            // DialogResult before using it.
            sOutFileName = fileAssemblyDlg.FileName;

            return result;
        }

        /// <summary>
        /// Runs when the user confirms a file. Setting e.Cancel keeps the dialog open so the user
        /// can choose again.
        /// </summary>
        private static void fileAssemblyDlg_FileOk(object sender, CancelEventArgs e)
        {
            if (sender is OpenFileDialog)
            {
                string strFileNameToCheck = Convert.ToString(Path.GetFullPath(((OpenFileDialog)
                    (sender)).FileName));

                // String.Contains is ordinal and case-sensitive, so an expected name "Example.dll"
                // rejects a chosen file "example.dll".
                if (!strFileNameToCheck.Contains(m_sFileDialogFileName))
                {
                    MessageBox.Show(m_sFileDialogFileOKMSG);
                    e.Cancel = true;
                }
            }

        }

        /// <summary>
        /// The one listener this class attaches to System.Diagnostics.Trace; when it is null, the
        /// next log write starts a new one.
        /// </summary>
        private static System.Diagnostics.TextWriterTraceListener m_oTraceListner = null;

        /// <summary>
        /// To Initailizer TraceListener.
        /// </summary>
        public static void IntializeTraceListner()
        {
            string sLogFolder = Path.Combine(Application.StartupPath, "ExceptionLog");

            if (!Directory.Exists(sLogFolder))
                Directory.CreateDirectory(sLogFolder);

            string sDate, sLogFileName, futureDir;
            DateTime myDateTime = DateTime.Now;
            // The short date follows the current culture, and slashes are replaced so the name is
            // valid, e.g. "d/M/yyyy" turns into underscore-separated parts. Cultures that use '.'
            // or '-' keep those characters.
            sDate = myDateTime.ToShortDateString();
            sLogFileName = "ExceptionLog" + sDate;
            sLogFileName += ".log";
            sLogFileName = sLogFileName.Replace("/", "_");
            futureDir = Path.Combine(Application.StartupPath, "ExceptionLog");

            // A missing file for today means this is the first start or the day has changed. Any
            // previous listener is then detached so trace output goes only to the new file.
            if (!File.Exists((Path.Combine(Application.StartupPath, "ExceptionLog") + "\\" + sLogFileName)))
            {
                if (null != m_oTraceListner)
                {
                    System.Diagnostics.Trace.Listeners.Remove(m_oTraceListner);
                    m_oTraceListner = null;
                }
                // The field is assigned before SetStackTraceMessage is called. That call sees a
                // non-null listener and does not call back into this method, which avoids endless
                // recursion.
                m_oTraceListner = new System.Diagnostics.TextWriterTraceListener(futureDir + "\\" + sLogFileName);
                m_oTraceListner.IndentSize = 10;
                System.Diagnostics.Trace.Listeners.Add(m_oTraceListner);
                // AutoFlush makes each Trace write reach the file immediately, so entries survive
                // a crash.
                System.Diagnostics.Trace.AutoFlush = true;
                DsUtils.SetStackTraceMessage("New BusManager Session Started......:" + DateTime.Now.ToString() + Environment.NewLine);
            }
            else if (null == m_oTraceListner)
            {
                m_oTraceListner = new System.Diagnostics.TextWriterTraceListener(futureDir + "\\" + sLogFileName);
                m_oTraceListner.IndentSize = 10;
                System.Diagnostics.Trace.Listeners.Add(m_oTraceListner);
                System.Diagnostics.Trace.AutoFlush = true;
                DsUtils.SetStackTraceMessage("New BusManager Session Started......:" + DateTime.Now.ToString() + Environment.NewLine);
            }
        }

        /// <summary>
        /// To Set StackTrace Message.
        /// </summary>
        /// <param name="stackTraceMessage"></param>
        public static void SetStackTraceMessage(string stackTraceMessage)
        {
            if (m_oTraceListner == null)
            {
                IntializeTraceListner();
            }

            // Null or empty messages are skipped, although the listener may still have been
            // created above.
            if (string.IsNullOrEmpty(stackTraceMessage) == false)
            {
                System.Diagnostics.Trace.WriteLine(stackTraceMessage);
            }
        }

        /// <summary>
        /// To CreateInternalLog.
        /// </summary>
        /// <param name="stackTraceMessage"></param>
        public static void CreateInternalLog(string stackTraceMessage)
        {
            if (m_oTraceListner == null)
            {
                IntializeTraceListner();
            }

            if (string.IsNullOrEmpty(stackTraceMessage) == false)
            {
                System.Diagnostics.Trace.WriteLine(stackTraceMessage);
            }
        }

        public bool IsReplayStarted
        {
            get { return m_bIsReplayStarted; }
            set { m_bIsReplayStarted = value; }
        }

        public bool IsBusMonitoringStarted
        {
            get { return m_bIsBusMonitoringStarted; }
            set { m_bIsBusMonitoringStarted = value; }
        }

        /// <summary>
        /// Read-only and computed from the two flags, so it is true whenever monitoring or replay
        /// is marked as started.
        /// </summary>
        public bool IsMonitoringOrReplayStarted
        {
            get { return this.IsBusMonitoringStarted || this.IsReplayStarted; }
        }
    }

    /// <summary>
    /// To hold Error Log..
    /// </summary>
    public struct ErrorLog
    {
        String m_Description;
        int m_LineNumber;

        public ErrorLog(String Desc, int LineNumber)
        {
            m_Description = Desc;
            m_LineNumber = LineNumber;
        }

        public override string ToString()
        {
            // Puts the line number first, then a run of spaces, then the description. For example,
            // ("Bad", 12) formats as "12" followed by spaces and "Bad".
            return String.Format("{0}              {1}", m_LineNumber, m_Description);
        }

        public string ErrorDescription
        {
            get
            {
                return this.m_Description;
            }
            set
            {
                this.m_Description = value;
            }
        }
        public int LineNumber
        {
            get
            {
                return this.m_LineNumber;
            }
            set
            {
                this.m_LineNumber = value;
            }
        }
    }
}
