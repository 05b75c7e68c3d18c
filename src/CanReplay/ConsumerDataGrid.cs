/*
 * Shows a CAN replay's progress as one row in a grid that all instances share. ActivateUI sets the
 * static grid, DeActivateUI clears it, and EnableNotification reports whether one is set. Each
 * instance adds its own row on its first progress or state update, fills controller, status, file
 * and percentage, and tags the row with itself. Cells are found by column name, so the grid must
 * use the column names held in these constants.
 */
using System;
using System.Windows.Forms;
using BusManagerWrapper.UserControls;

namespace CanReplay
{
    class ConsumerDataGrid : CanReplay.Consumer
    {
        public const string ColController = "Controller";
        public const string ColPercentage = "Percentage";
        public const string ColLogFile = "Filename";
        public const string ColStatus = "Status";
        public const string ColError = "Error";

        private DataGridViewRow m_DataGridViewRow = null;
        /// <summary>
        /// Static, so every consumer writes into the same grid and one ActivateUI call switches all
        /// of them.
        /// </summary>
        public static eGridView m_DataGridView;
        protected override void UpdateProgress(CanReplay.ICanReplayer oCanReplayer)
        {
            // If the first notification is a progress update, the row is created with the status
            // "Running".
            if (m_DataGridViewRow == null)
            {
                Initialize(oCanReplayer, "Running");
            }
            AddColumValue(ColPercentage, oCanReplayer.PercentageProgress);
        }
        protected override void UpdateState(CanReplay.ICanReplayer oCanReplayer, string StatusText)
        {
            if (m_DataGridViewRow == null)
            {
                Initialize(oCanReplayer, StatusText);
            }
            AddColumValue(ColStatus, StatusText);
            AddColumValue(ColPercentage, oCanReplayer.PercentageProgress);
            // An error column is only written when the replayer has a message, so an earlier error
            // text stays until replaced.
            if (!String.IsNullOrEmpty(oCanReplayer.ErrorMsg))
            {
                AddColumValue(ColError, oCanReplayer.ErrorMsg);
            }
            m_DataGridView.Refresh();
        }
        protected void Initialize(CanReplay.ICanReplayer oCanReplayer, string StatusText)
        {
            // The guard keeps one row per consumer; calling Initialize again only fills the cells
            // again.
            if (m_DataGridViewRow == null)
            {
                int RowId = m_DataGridView.Rows.Add();
                m_DataGridViewRow = m_DataGridView.Rows[RowId];
            }
            AddColumValue(ColController, oCanReplayer.ControllerId);
            AddColumValue(ColStatus, StatusText);
            AddColumValue(ColLogFile, oCanReplayer.FilePath);
            AddColumValue(ColPercentage, 0);
            // The Tag links the row back to this consumer for code that starts from the grid.
            m_DataGridViewRow.Tag = this;
        }
        /// <summary>
        /// Does nothing until the row exists, and column names with no matching column are skipped.
        /// </summary>
        private void AddColumValue(String ColumnId, String Value)
        {
            if (m_DataGridViewRow == null)
            {
                return;
            }
            DataGridViewColumn oColumn = m_DataGridView.Columns[ColumnId];
            if (oColumn != null)
            {
                m_DataGridViewRow.Cells[oColumn.Index].Value = Value;
            }
        }
        /// <summary>
        /// Only a progress-bar column takes the int, through ProgressValue; other column types get
        /// no value, only a repaint of the cell.
        /// </summary>
        private void AddColumValue(String ColumnId, int Value)
        {
            if (m_DataGridViewRow == null)
            {
                return;
            }
            int ColIndex = m_DataGridView.Columns[ColumnId].Index;
            if (m_DataGridView.Columns[ColumnId] is eDataGridViewProgressBarColumn)
            {
                ((eDataGridViewProgressBarCell)m_DataGridViewRow.Cells[ColIndex]).ProgressValue = Value;
            }
            // Repaints just this cell so the new progress shows; UpdateState instead refreshes the
            // whole grid.
            m_DataGridView.InvalidateCell(ColIndex,m_DataGridViewRow.Index);
        }

        public static void ActivateUI(eGridView oDataGridView)
        {
            m_DataGridView = oDataGridView;
        }
        public static void DeActivateUI()
        {
            m_DataGridView = null;
        }
        public override bool EnableNotification
        {
            get
            {
                if (m_DataGridView == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

    }
}
