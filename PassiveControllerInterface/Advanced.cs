/*
 * Shows the device parameter table held by PCData in four grids and keeps them current through a
 * repeating refresh loop. A BackgroundWorker only sleeps for uiRefreshDelay ms, and its completion
 * handler does the real work: it checks the connection and access level, applies queued pin
 * toggles, syncs the grids with a snapshot of the table, fills the revision and model boxes, and
 * then restarts the worker until the form is disposed. Grid clicks and the buttons only queue
 * reads and writes on ParamTable, or record pin toggles in pinEventQueue for the next pass. Load
 * Table sets overwriteReqVal so that the next pass copies the table's Requested values into the
 * grids. Other code can pause the loop through the Gate with SuspendBackgroundProcess and
 * ReleaseBackgroundProcess.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using PassiveControllerEntites;
using PassiveControllerLogic;
using PassiveControllerData;

namespace PassiveControllerInterface
{
    public partial class Advanced : Form
    {
        // Update the UI this often (in milliseconds).
        private int uiRefreshDelay = 500;
        private Enter_Password frmPassword;
        /// <summary>
        /// The refresh handler runs a pass only when Enter() returns true and calls Exit() on every
        /// path out. SuspendBackgroundProcess and ReleaseBackgroundProcess lock and unlock it.
        /// </summary>
        private Gate backgroundLoopGate;
        private PCLogic logic;
        private PCData data;

        /// <summary>
        /// Held around managePinEvents and updateParamTables so that grid rebuilding and pin
        /// reconciliation do not interleave.
        /// </summary>
        private object tableMutex;
        /// <summary>
        /// Guards overwriteReqVal, which btnLoad_Click sets and each refresh pass clears.
        /// </summary>
        private object flagMutex;
        /// <summary>
        /// When true, updateRow copies each parameter's Requested value into the Requested cell.
        /// When false, whatever the user typed there is left alone.
        /// </summary>
        private bool overwriteReqVal;

        /// <summary>
        /// The refresh pass closes the form when the access-level parameter reads below this value.
        /// </summary>
        private const Int32 MIN_SECURITY_LEVEL = 2;
        private readonly string[] ValidPasswords = new string[] { "PASSWORD_PLACEHOLDER" };

        /// <summary>
        /// Key is a parameter address and Value is its new pinned state. Grid check box clicks fill
        /// it, and managePinEvents drains it in order.
        /// </summary>
        private ConcurrentQueue<KeyValuePair<int, bool>> pinEventQueue;

        #region Form Objects and Methods

        public Advanced(PCData data, PCLogic logic)
        {
            InitializeComponent();
            backgroundLoopGate = new Gate();
            frmPassword = new Enter_Password();

            // The table-location row starts hidden and disabled, and the controls box is shrunk
            // from its designer height of 111 to 96 to drop that row.
            lblTableLocation.Visible = false;
            tbxTableLocation.Visible = false;
            btnOpenTableLocation.Visible = false;
            tbxTableLocation.Enabled = false;
            btnOpenTableLocation.Enabled = false;
            gbxAdvancedControls.Height = 96;

            this.data = data;
            this.logic = logic;

            tableMutex = new object();
            flagMutex = new object();
            overwriteReqVal = false;

            pinEventQueue = new ConcurrentQueue<KeyValuePair<int, bool>>();
            // Starts the loop, so the first refresh runs after about uiRefreshDelay ms.
            bwRefresher.RunWorkerAsync();
        }

        #endregion

        #region Events
        // LoadTable Tab

        private void cbxLoadParameterTable_MouseEnter(object sender, EventArgs e)
        {
            // Rebuilt on every mouse enter so the list matches the current RatingNames.
            cbxRating.Items.Clear();
            foreach (string loadName in data.ParamTable.RatingNames)
            {
                cbxRating.Items.Add(loadName);
            }
        }

        // Advanced Controls

        private void btnLoad_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is chosen, so the click does nothing.
            if (cbxRating.SelectedIndex >= 0)
            {
                data.ParamTable.LoadWriteValueSet(cbxRating.SelectedItem.ToString());
                lock (flagMutex)
                {
                    // The values are only loaded into the table here; the next refresh pass copies
                    // them into the Requested cells once.
                    overwriteReqVal = true;
                }
            }
        }

        private void btnOpenTableLocation_Click(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(tbxTableLocation.Text))
            {
                // Opens the folder that holds the table file by keeping the text up to and
                // including the last backslash, e.g. "dir\\table.csv" becomes "dir\\".
                Process.Start(tbxTableLocation.Text.Substring(0, tbxTableLocation.Text.LastIndexOf("\\") + 1));
            }
        }

        private void btnWriteAll_Click(object sender, EventArgs e)
        {
            // Only queues the operation; new values reach the grids on a later refresh pass.
            data.ParamTable.EnqueueWriteAllParams();
        }

        private void btnReadAll_Click(object sender, EventArgs e)
        {
            data.ParamTable.EnqueueReadAllParams();
        }

        // Data Grid Buttons

        private void btnReadWritePin_Click(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Shared by all four grids, so every branch below works out which grid raised the
                // event.
                var senderGrid = (DataGridView)sender;

                if (e.RowIndex >= 0)
                {
                    if (e.RowIndex <= dgvSetpoints.Rows.Count || e.RowIndex <= dgvFeedbacks.Rows.Count)
                    {
                        // Text columns are ignored; only button and check box cells act.
                        if (!(senderGrid.Columns[e.ColumnIndex] is DataGridViewTextBoxColumn))
                        {
                            int targetAddress = -1;
                            // Column 1 holds the address in every grid, because addRows always
                            // puts Address second.
                            if (senderGrid == dgvSetpoints)
                            {
                                targetAddress = (int)dgvSetpoints[1, e.RowIndex].Value;
                            }
                            else if (senderGrid == dgvFeedbacks)
                            {
                                targetAddress = (int)dgvFeedbacks[1, e.RowIndex].Value;
                            }
                            else if (senderGrid == dgvPinnedSP)
                            {
                                targetAddress = (int)dgvPinnedSP[1, e.RowIndex].Value;
                            }
                            else if (senderGrid == dgvPinnedFB)
                            {
                                targetAddress = (int)dgvPinnedFB[1, e.RowIndex].Value;
                            }

                            if (senderGrid.Columns[e.ColumnIndex] is DataGridViewButtonColumn)
                            {
                                // Index 4 queues a device read; index 5 writes the number in the
                                // row's Requested cell (column 2).
                                if (e.ColumnIndex == 4)
                                {
                                    data.ParamTable.EnqueueReadParam(targetAddress, true);
                                }
                                else if (e.ColumnIndex == 5)
                                {
                                    int requested = -1;
                                    // If the Requested text is not an integer, no write is queued.
                                    if (Int32.TryParse(senderGrid.Rows[e.RowIndex].Cells[2].Value.ToString(), out requested))
                                    {
                                        data.ParamTable.EnqueueWriteParam(targetAddress, requested);
                                    }
                                }
                            }
                            else if (senderGrid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
                            {
                                // The code below is used to ensure windows does not check off all checkboxes in a column despite only one being selected.
                                senderGrid.EndEdit();
                                // The pin columns use TrueValue "1" and FalseValue "0", so the
                                // committed cell value is compared with the string "1".
                                if ((string)senderGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == "1")
                                {
                                    // The toggle is only queued, so the refresh pass applies it to
                                    // the table and the pinned grids together under tableMutex.
                                    pinEventQueue.Enqueue(new KeyValuePair<int, bool>(targetAddress, true));
                                }
                                else
                                {
                                    pinEventQueue.Enqueue(new KeyValuePair<int, bool>(targetAddress, false));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a cast of a non-int address, is logged to the console and
                // swallowed.
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
            }
        }

        private void RequestedVal_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        { // seperate from read/write because this interacts with the manager, not the device
            try
            {
                // Only the Requested column (index 2) is handled, and only edits in dgvSetpoints
                // or dgvPinnedSP set an address.
                if (e.ColumnIndex == 2 && e.RowIndex >= 0)
                {
                    if (e.RowIndex <= dgvSetpoints.Rows.Count || e.RowIndex <= dgvFeedbacks.Rows.Count)
                    {
                        var senderGrid = (DataGridView)sender;

                        int targetAddress = -1;
                        int requestedValue = -1;
                        if (senderGrid == dgvSetpoints)
                        {
                            targetAddress = int.Parse(dgvSetpoints[1, e.RowIndex].Value.ToString());
                            // int.Parse throws on non-numeric text; the catch below logs it and
                            // Requested stays unchanged.
                            requestedValue = int.Parse(dgvSetpoints[e.ColumnIndex, e.RowIndex].Value.ToString());
                        }
                        else if (senderGrid == dgvPinnedSP)
                        {
                            targetAddress = int.Parse(dgvPinnedSP[1, e.RowIndex].Value.ToString());
                            requestedValue = int.Parse(dgvPinnedSP[e.ColumnIndex, e.RowIndex].Value.ToString());
                        }

                        data.ParamTable[targetAddress].Requested = requestedValue;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
            }
        }

        // Datagrid updaters

        private void updateParamTables()
        {
            // Works from a snapshot dictionary keyed by address instead of reading the live table
            // cell by cell.
            Dictionary<int, ParameterManager.Parameter> paramTable = data.ParamTable.ExportTable();
            try
            {
                // Pinned grids are left out of the count because their rows duplicate rows in the
                // main grids. Any mismatch forces a full rebuild.
                if (paramTable.Count != (dgvSetpoints.Rows.Count + dgvFeedbacks.Rows.Count))
                {
                    throw new ParamListsOutOfDateException("Number of rows in grids does not match number of parameters.");
                }

                foreach (DataGridViewRow dgvr in dgvSetpoints.Rows)
                {
                    int paramAddress;
                    // The address in column 1 is the key into the snapshot; an address that is no
                    // longer present throws KeyNotFoundException, which also triggers a rebuild.
                    Int32.TryParse(dgvr.Cells[1].Value.ToString(), out paramAddress);
                    updateRow(dgvr, paramTable[paramAddress]);
                }
                foreach (DataGridViewRow dgvr in dgvFeedbacks.Rows)
                {
                    int paramAddress;
                    Int32.TryParse(dgvr.Cells[1].Value.ToString(), out paramAddress);
                    updateRow(dgvr, paramTable[paramAddress]);
                }
                foreach (DataGridViewRow dgvr in dgvPinnedSP.Rows)
                {
                    int paramAddress;
                    Int32.TryParse(dgvr.Cells[1].Value.ToString(), out paramAddress);
                    updateRow(dgvr, paramTable[paramAddress]);
                }
                foreach (DataGridViewRow dgvr in dgvPinnedFB.Rows)
                {
                    int paramAddress;
                    Int32.TryParse(dgvr.Cells[1].Value.ToString(), out paramAddress);
                    updateRow(dgvr, paramTable[paramAddress]);
                }
            }
            catch (KeyNotFoundException ex)
            {
                Console.WriteLine("Unknowwn parameter in grid. " + ex.Message + " Reloading grids.");
                reloadParamTables();
            }
            catch (ParamListsOutOfDateException ex)
            {
                Console.WriteLine(ex.Message + " Reloading grids.");
                reloadParamTables();
            }
        }

        private void reloadParamTables()
        {
            // Sorting by Address gives every grid its rows in ascending address order after a
            // rebuild.
            var paramList = data.ParamTable.ExportTable().Values.OrderBy(entry => entry.Address);
            dgvSetpoints.Rows.Clear();
            dgvFeedbacks.Rows.Clear();
            dgvPinnedSP.Rows.Clear();
            dgvPinnedFB.Rows.Clear();

            foreach (var p in paramList)
            {
                addRows(p);
            }
        }

        /// <summary>
        /// Writable parameters get a 7-cell setpoint row and others a 5-cell feedback row. A pinned
        /// parameter is added a second time to the matching pinned grid.
        /// </summary>
        private void addRows(ParameterManager.Parameter param)
        {
            if (param.IsWritable)
            {
                if (param.IsPinned)
                {
                    dgvSetpoints.Rows.Add(param.Description, param.Address, param.Requested, param.Value, "Read", "Write", true);
                    dgvPinnedSP.Rows.Add(param.Description, param.Address, param.Requested, param.Value, "Read", "Write", true);
                }
                else
                {
                    dgvSetpoints.Rows.Add(param.Description, param.Address, param.Requested, param.Value, "Read", "Write", false);
                }
            }
            else
            {
                if (param.IsPinned)
                {
                    dgvFeedbacks.Rows.Add(param.Description, param.Address, param.Value, "Read", true);
                    dgvPinnedFB.Rows.Add(param.Description, param.Address, param.Value, "Read", true);
                }
                else
                {
                    dgvFeedbacks.Rows.Add(param.Description, param.Address, param.Value, "Read", false);
                }
            }
        }

        private void updateRow(DataGridViewRow dgvrToUpdate, ParameterManager.Parameter param)
        {
            if (param.IsWritable)
            {
                // Without the flag, Requested cells keep the user's edits across refreshes.
                if (overwriteReqVal)
                {
                    dgvrToUpdate.Cells[2].Value = param.Requested;
                }
                dgvrToUpdate.Cells[3].Value = param.Value;
                dgvrToUpdate.Cells[6].Value = param.IsPinned;

                // Value is highlighted when it differs from Requested, e.g. Requested 50 and Value
                // 48 gives OrangeRed. Equal values, or an empty Requested cell, give White.
                if (dgvrToUpdate.Cells[2].Value != null && param.Value != Convert.ToInt32(dgvrToUpdate.Cells[2].Value))
                {
                    // The color is assigned only when it changes, which avoids restyling the cell
                    // on every pass.
                    if (dgvrToUpdate.Cells[3].Style.BackColor != Color.OrangeRed)
                    {
                        dgvrToUpdate.Cells[3].Style.BackColor = Color.OrangeRed;
                    }
                }
                else
                {
                    if (dgvrToUpdate.Cells[3].Style.BackColor != Color.White)
                    {
                        dgvrToUpdate.Cells[3].Style.BackColor = Color.White;
                    }
                }
            }
            else
            {
                // Feedback rows have no Requested column, so Value sits at index 2 and the pin at
                // index 4.
                dgvrToUpdate.Cells[2].Value = param.Value;
                dgvrToUpdate.Cells[4].Value = param.IsPinned;
            }
        }

        /// <summary>
        /// Applies queued pin toggles to the table, then makes the pinned grids match. Each queued
        /// address is collected in bouncedEvents. An address whose row already exists in a pinned
        /// grid is removed from the set, and rows of unpinned parameters are deleted. Addresses
        /// still in the set get new rows if they are now pinned. Example: pinning address 12 with
        /// no row leaves 12 in the set, so a row is added. Unpinning 12 finds its row, drops 12
        /// from the set and removes the row.
        /// </summary>
        private void managePinEvents()
        {
            HashSet<int> bouncedEvents = new HashSet<int>();
            KeyValuePair<int, bool> pinEvent;
            while (pinEventQueue.TryDequeue(out pinEvent))
            {
                var param = data.ParamTable[pinEvent.Key];
                // Events apply in queue order, so when one address is toggled several times the
                // last state wins, and the set holds it once.
                param.IsPinned = pinEvent.Value;
                if (!bouncedEvents.Contains(param.Address))
                {
                    bouncedEvents.Add(param.Address);
                }
            }
            // Delete the reconciled events and remaining unpinned params.
            foreach (DataGridViewRow dgvr in dgvPinnedSP.Rows.Cast<DataGridViewRow>().ToList()) // a copy: rows are removed on the way
            {
                var dgvAddress = (int)dgvr.Cells[1].Value;
                if (bouncedEvents.Contains(dgvAddress))
                {
                    bouncedEvents.Remove(dgvAddress);
                }
                if (!data.ParamTable[dgvAddress].IsPinned)
                {
                    dgvPinnedSP.Rows.RemoveAt(dgvr.Index);
                }
            }
            foreach (DataGridViewRow dgvr in dgvPinnedFB.Rows.Cast<DataGridViewRow>().ToList())
            {
                var dgvAddress = (int)dgvr.Cells[1].Value;
                if (bouncedEvents.Contains(dgvAddress))
                {
                    bouncedEvents.Remove(dgvAddress);
                }
                if (!data.ParamTable[dgvAddress].IsPinned)
                {
                    dgvPinnedFB.Rows.RemoveAt(dgvr.Index);
                }
            }

            // Add pinned params if necessary.
            foreach (var paramAddress in bouncedEvents)
            {
                var param = data.ParamTable[paramAddress];
                if (param.IsPinned && param.IsWritable)
                {
                    dgvPinnedSP.Rows.Add(
                        param.Description,
                        param.Address,
                        param.Requested,
                        param.Value,
                        "Read",
                        "Write",
                        true
                    );
                }
                if (param.IsPinned && !param.IsWritable)
                {
                    dgvPinnedFB.Rows.Add(
                        param.Description,
                        param.Address,
                        param.Value,
                        "Read",
                        true
                    );
                }
            }
        }

        #endregion

        #region Background Tasks
        
        private void bwRefresher_DoWork(object sender, DoWorkEventArgs e)
        {
            // The worker only waits; all grid and control updates happen in the completion
            // handler, back on the form's thread.
            Thread.Sleep(uiRefreshDelay);
        }

        private void bwRefresher_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // When Enter() fails the pass is skipped, but the finally block still schedules
                // the next one.
                if (backgroundLoopGate.Enter())
                {
                    // Losing the connection or dropping below MIN_SECURITY_LEVEL closes the form.
                    if (!data.IsCommActive() || data.ParamTable[(int)UiParameterMap.PARAM_ACCESS_LEVEL_RO].Value < MIN_SECURITY_LEVEL)
                    {
                        this.Close();
                        backgroundLoopGate.Exit();
                        return;
                    }

                    tbxTableLocation.Text = data.ParamTable.CurrentTable;

                    // Pin changes are applied before the grid update, so updateParamTables sees
                    // pinned rows that already match the table.
                    lock (tableMutex)
                    {
                        managePinEvents();
                    }
                    lock (tableMutex)
                    {
                        updateParamTables();
                    }
                    // Cleared after the pass so Load Table's values are copied into the Requested
                    // cells only once.
                    lock (flagMutex)
                    {
                        overwriteReqVal = false;
                    }

                    // The revision parameter's bytes are read as ASCII characters, and zero bytes
                    // are stripped.
                    byte[] revisionBytes = BitConverter.GetBytes(data.ParamTable[data.RevisionAddress].Value);
                    tbxSoftwareRev.Text = Encoding.ASCII.GetString(revisionBytes).Replace("\0", "");

                    // The Models enum name is split on '_' into model, voltage and frequency
                    // parts. When the second part is "Datasim", the voltage box is left unchanged.
                    // A name with fewer than three parts throws, which the catch logs.
                    var modelName = ((Models)data.ParamTable[data.ModelAddress].Value).ToString().Split('_');
                    tbxModel.Text = modelName[0];
                    if (modelName[1] != "Datasim") { tbxVoltage.Text = modelName[1]; }
                    tbxFrequency.Text = modelName[2];

                    backgroundLoopGate.Exit();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);

                // The gate is released on failure too, so later passes can still enter.
                backgroundLoopGate.Exit();
            }
            finally
            {
                // Rescheduling stops once the form is disposed, which ends the loop.
                if (!this.IsDisposed)
                {
                    bwRefresher.RunWorkerAsync();
                }
            }
        }

        public void SuspendBackgroundProcess()
        {
            // Locks only once; a second call while locked does nothing.
            if (backgroundLoopGate.IsLocked) { return; }
            backgroundLoopGate.Lock();
        }

        public void ReleaseBackgroundProcess()
        {
            // Calls Unlock until IsLocked reports false, so the loop resumes even if it was locked
            // more than once.
            while (backgroundLoopGate.IsLocked)
            {
                backgroundLoopGate.Unlock();
            }
        }

        #endregion

    }
}
