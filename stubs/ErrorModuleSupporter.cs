// Stand-in for the host application's ErrorModuleSupporter library: the error module that
// collects errors, warnings and log entries and shows them. This one prints each entry to the
// console and answers every dialog with its first choice.
using System;
using System.Collections.Generic;

namespace ErrorModuleSupporter
{
    /// <summary>How an entry is shown. Several names denote the same kind.</summary>
    public enum DSERRBMW_DialogEnum
    {
        e_DSERRBMW_None = 0, DSERRBMW_DIALOG_NONE = 0, DSERRBMW_LOG = 0, DSERRBMW_LOG_ONLY = 0,
        DSERRBMW_DialogEnum_LogFile = 0, DSERRENUM_STATUSBAR = 0,
        e_DSERRBMW_OK = 1, ERRBMW_DIALOG_OK = 1, DSERRBMW_DLG_OK = 1, DSERRBMW_DLOK = 1, DSERRBMW_DIALOG0 = 1,
        STDDIALOG = 1, UIDLG_II = 1, eDlgERROR = 1, DSERRBMW_DIALOG_POPUP = 1, DSERRBMW_DIALOG_ANSI = 1,
        DSERRBMW_MESSAGEBOX = 1, DSERRBMW_DIALOG_MSGBOX = 1, DSERRBMW_DialogEnum_MessageBox = 1,
        DSERRBMW_MESSAGE_AND_DIALOG = 1,
        DSERRBMW_DIALOG_OKCANCEL = 2, DSERRBMW_DIALOG_OK_CANCEL = 2,
        DSERRBMW_DIALOG_YESNO = 3,
        DSERRBMW_DE_YesNoCancel = 4
    }

    /// <summary>The user's answer to a dialog.</summary>
    public enum DSERRBMW_UserEnum
    {
        eNothing = 0,
        DSERRBMW_USEROK = 1, DSERRBMW_USER_OK = 1,
        DSERRBMW_UE_Yes = 2, DSERRBMW_USER_YES = 2,
        DSERRBMW_UE_Cancel = 3
    }

    public interface IErrorModuleSupporter
    {
        void CreateError(long lErrorId, string sText1, string sText2, DSERRBMW_DialogEnum eDialog, ref long lHandle);
        void CreateWarning(long lErrorId, string sText1, string sText2, DSERRBMW_DialogEnum eDialog, ref long lHandle);
        void CreateLog(long lErrorId, string sText1, string sText2, DSERRBMW_DialogEnum eDialog, ref long lHandle);
        void DisplayLastError(long lHandle, bool bShow, ref DSERRBMW_UserEnum eUserAnswer);
        void DisplayHelp(object hwnd, long lHelpId);
    }

    /// <summary>Keeps every entry (handle = position + 1) and writes it to the console.</summary>
    public class ConsoleErrorModuleSupporter : IErrorModuleSupporter
    {
        public class Entry
        {
            public string Kind;
            public long Id;
            public string Text1, Text2;
            public DSERRBMW_DialogEnum Dialog;
        }

        public readonly List<Entry> Entries = new List<Entry>();

        private long Add(string kind, long id, string t1, string t2, DSERRBMW_DialogEnum dialog)
        {
            lock (Entries)
            {
                Entries.Add(new Entry { Kind = kind, Id = id, Text1 = t1, Text2 = t2, Dialog = dialog });
                Console.WriteLine("[{0}] id {1}: {2} {3}", kind, id, t1, t2);
                return Entries.Count;
            }
        }

        public void CreateError(long lErrorId, string sText1, string sText2, DSERRBMW_DialogEnum eDialog, ref long lHandle)
        {
            lHandle = Add("error", lErrorId, sText1, sText2, eDialog);
        }

        public void CreateWarning(long lErrorId, string sText1, string sText2, DSERRBMW_DialogEnum eDialog, ref long lHandle)
        {
            lHandle = Add("warning", lErrorId, sText1, sText2, eDialog);
        }

        public void CreateLog(long lErrorId, string sText1, string sText2, DSERRBMW_DialogEnum eDialog, ref long lHandle)
        {
            lHandle = Add("log", lErrorId, sText1, sText2, eDialog);
        }

        /// <summary>Shows the entry with this handle and answers with the dialog's first choice.</summary>
        public void DisplayLastError(long lHandle, bool bShow, ref DSERRBMW_UserEnum eUserAnswer)
        {
            Entry entry = null;
            lock (Entries)
            {
                if (lHandle >= 1 && lHandle <= Entries.Count) entry = Entries[(int)lHandle - 1];
            }
            if (entry == null) { eUserAnswer = DSERRBMW_UserEnum.eNothing; return; }
            eUserAnswer = (entry.Dialog == DSERRBMW_DialogEnum.DSERRBMW_DIALOG_YESNO || entry.Dialog == DSERRBMW_DialogEnum.DSERRBMW_DE_YesNoCancel)
                ? DSERRBMW_UserEnum.DSERRBMW_UE_Yes : DSERRBMW_UserEnum.DSERRBMW_USER_OK;
            if (bShow) Console.WriteLine("[dialog] {0} id {1}: {2} {3} -> {4}", entry.Kind, entry.Id, entry.Text1, entry.Text2, eUserAnswer);
        }

        public void DisplayHelp(object hwnd, long lHelpId)
        {
            Console.WriteLine("[help] topic {0}", lHelpId);
        }
    }
}
