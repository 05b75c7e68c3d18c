using System;
using System.Collections.Generic;

namespace BusManagerWrapper
{
    /// <summary>
    /// Tells which application (by its SDF file) is on which board and whether it runs there, as
    /// the host reports it through SetCurrentAppBoardStatus.
    /// </summary>
    public class ApplicationBoardStatus
    {
        #region Enums

        public enum EAPPSTATUS
        {
            /// <summary>The application is not on the board.</summary>
            APP_NOT_AVAILABLE = 0,
            /// <summary>The application is on the board but does not run.</summary>
            APP_STOPPED_ONBOARD = 1,
            APP_RUNNING_ONBOARD = 2,
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// One entry per application: SDF file, board name and running state.
        /// </summary>
        private struct tagAppBoard
        {
            public string sSDFFile;
            public string sPlatform;
            public bool bRunning;
        }

        private List<tagAppBoard> m_listAppBoards = new List<tagAppBoard>();

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the entries of the parallel arrays, a_iCount of them at most; a running state
        /// other than 0 means the application runs.
        /// </summary>
        public void Add(int a_iCount, string[] a_arrSDFFiles, string[] a_arrPlatforms, int[] a_arrRunningStates)
        {
            if (a_arrSDFFiles == null || a_arrPlatforms == null || a_arrRunningStates == null)
            {
                return;
            }
            int iCount = Math.Min(a_iCount, Math.Min(a_arrSDFFiles.Length, Math.Min(a_arrPlatforms.Length, a_arrRunningStates.Length)));
            for (int i = 0; i < iCount; i++)
            {
                tagAppBoard appBoard;
                appBoard.sSDFFile = a_arrSDFFiles[i];
                appBoard.sPlatform = a_arrPlatforms[i];
                appBoard.bRunning = (a_arrRunningStates[i] != 0);
                m_listAppBoards.Add(appBoard);
            }
        }

        /// <summary>
        /// Status of the application of a_sSDFFile on board a_sBoard. File and board names are
        /// compared ignoring case and surrounding blanks.
        /// </summary>
        public EAPPSTATUS GetAppBoardStatus(string a_sSDFFile, string a_sBoard)
        {
            EAPPSTATUS eStatus = EAPPSTATUS.APP_NOT_AVAILABLE;
            foreach (tagAppBoard appBoard in m_listAppBoards)
            {
                if (IsSameName(appBoard.sSDFFile, a_sSDFFile) && IsSameName(appBoard.sPlatform, a_sBoard))
                {
                    if (appBoard.bRunning)
                    {
                        return EAPPSTATUS.APP_RUNNING_ONBOARD;
                    }
                    eStatus = EAPPSTATUS.APP_STOPPED_ONBOARD;
                }
            }
            return eStatus;
        }

        #endregion

        #region Private Methods

        private static bool IsSameName(string a_sFirst, string a_sSecond)
        {
            if (a_sFirst == null || a_sSecond == null)
            {
                return false;
            }
            return string.Equals(a_sFirst.Trim(), a_sSecond.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
