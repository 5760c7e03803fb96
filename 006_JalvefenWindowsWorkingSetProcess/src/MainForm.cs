/*
 * Lists the running processes whose name contains a search text, shows their current minimum and
 * maximum working set, applies new limits and probes how far those limits can move. Each search
 * fills the grid with a List of ProcView. _getsSelectedProcesses casts that list back and matches
 * rows to it by the PID shown in the third column. The Set button and the constructor that takes
 * process names both hand their targets to _setWorkingSet. The probe runs on a background task
 * kept in _searchWorkingSetLimits and writes its progress to the form through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Jalvefen.Windows.WorkingSetProcessManager
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Holds the last started probe so that a click while it is running does not start a second
        /// one on the same form.
        /// </summary>
        private Task _searchWorkingSetLimits = null;

        /// <summary>
        /// The designer starts the form minimized and hidden from the taskbar, so this constructor
        /// reverses both for interactive use.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            this.WindowState = FormWindowState.Normal;
            this.ShowInTaskbar = true;
        }

        /// <summary>
        /// For each name, every process whose name contains it gets this process's own minimum and
        /// maximum working set. A failure for one name is swallowed so the remaining names are
        /// still handled.
        /// </summary>
        public MainForm(string[] procToReset)
        {
            this.Visible = false;

            foreach (string p in procToReset)
            {
                try
                {
                    this._setWorkingSet(this._loadProcs(p),
                        Process.GetCurrentProcess().MinWorkingSet.ToInt64().ToString(),
                        Process.GetCurrentProcess().MaxWorkingSet.ToInt64().ToString());
                }
                catch
                {
                    /* do nothing */
                }
            }
        }

        private void BTN_SetWorkingSet_Click(object sender, EventArgs e)
        {
            string minWorkingSet = this.TB_MinWorkingSet.Text;
            string maxWorkingSet = this.TB_MaxWorkingSet.Text;

            this._setWorkingSet(this._getsSelectedProcesses(), minWorkingSet, maxWorkingSet);
        }

        private void dGV_Processes_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            List<ProcView> procs = this._getsSelectedProcesses();
            // Zero or several selected rows give no single process to read, so both boxes are
            // cleared instead.
            if (procs.Count != 1)
            {
                this.TB_MinWorkingSet.Text = TB_MaxWorkingSet.Text = "";
                return;
            }

            this.TB_MinWorkingSet.Text = procs[0].SourceProcess.MinWorkingSet.ToInt64().ToString();
            this.TB_MaxWorkingSet.Text = procs[0].SourceProcess.MaxWorkingSet.ToInt64().ToString();
        }

        private void BTN_CheckMaxWorkingSet_Click(object sender, EventArgs e)
        {
            var selectedProcs = this._getsSelectedProcesses();
            // The probe changes the real limits of the process, so it is only allowed on exactly
            // one selected process.
            if (selectedProcs == null || selectedProcs.Count != 1)
            {
                MessageBox.Show("Seleziona un singolo processo da analizzare");
                return;
            }

            var procView = selectedProcs[0];
            long minCt = procView.SourceProcess.MinWorkingSet.ToInt64();
            long maxCt = procView.SourceProcess.MaxWorkingSet.ToInt64();
            bool minFound = false;
            bool maxFound = false;
            int minInterval = 100;
            int maxInterval = 100;

            // Only a task in the Running state blocks a new probe; a finished or faulted task is
            // simply replaced.
            if (this._searchWorkingSetLimits != null && this._searchWorkingSetLimits.Status == TaskStatus.Running)
            {
                return;
            }

            // Each pass lowers the minimum and raises the maximum by the current step and applies
            // them to the process. When a setter throws, the value steps back and the step is
            // divided by ten: 100, then 10, then 1. A failure at step 1 ends that side. For
            // example, from 204800 the minimum tries 204700 and then 204600; if 204600 throws, it
            // returns to 204700 and the next try is 204690. The loop stops only when both sides
            // are done.
            this._searchWorkingSetLimits = new Task(() =>
            {
                do
                {
                    try
                    {
                        if (!minFound)
                        {
                            minCt -= minInterval;

                            procView.SourceProcess.MinWorkingSet = new IntPtr(minCt);
                            // The task runs off the UI thread, so the text box is updated through
                            // Invoke on the form.
                            this.Invoke(new MethodInvoker(() => this.TB_MinPossibleWorkingSet.Text = minCt.ToString()));
                        }
                    }
                    catch
                    {
                        minCt += minInterval;
                        if (minInterval == 1)
                        {
                            minFound = true;
                        }
                        else
                        {
                            minInterval = minInterval / 10;
                        }
                    }

                    try
                    {
                        if (!maxFound)
                        {
                            maxCt += maxInterval;

                            procView.SourceProcess.MaxWorkingSet = new IntPtr(maxCt);
                            this.Invoke(new MethodInvoker(() => this.TB_ProcMaxPossibleWorkingSet.Text = maxCt.ToString()));
                        }
                    }
                    catch
                    {
                        maxCt -= maxInterval;
                        if (maxInterval == 1)
                        {
                            maxFound = true;
                        }
                        else
                        {
                            maxInterval = maxInterval / 10;
                        }
                    }

                    // Spaces the probes 50 ms apart, since each pass changes the live process
                    // limits.
                    Thread.Sleep(50);
                }
                while (!(maxFound && minFound));
            });
            this._searchWorkingSetLimits.Start();
        }

        private void TB_ProcToSearch_KeyUp(object sender, KeyEventArgs e)
        {
            // Pressing Enter in the search box runs the same search as the button.
            if (e.KeyCode == Keys.Return)
            {
                this.BTN_SearchProcs_Click(this.BTN_SearchProcs, EventArgs.Empty);
            }
        }

        private void BTN_SearchProcs_Click(object sender, EventArgs e)
        {
            // The grid is reset to an empty list first. An empty search then leaves it cleared,
            // and DataSource stays a List<ProcView> for the cast in _getsSelectedProcesses.
            this.dGV_Processes.DataSource = new List<ProcView>();
            if (String.IsNullOrEmpty(this.TB_ProcToSearch.Text))
            {
                return;
            }

            this.dGV_Processes.DataSource = this._loadProcs(this.TB_ProcToSearch.Text);
        }

        private void _setWorkingSet(List<ProcView> processes, string minWorkingSet, string maxWorkingSet)
        {
            // Both values are required and must parse as long; otherwise nothing is changed and no
            // message is shown. The Process working set setters take the values in bytes.
            if (String.IsNullOrEmpty(minWorkingSet) || String.IsNullOrEmpty(maxWorkingSet))
            {
                return;
            }

            long min = 0;
            long max = 0;
            if (!(long.TryParse(minWorkingSet, out min) && (long.TryParse(maxWorkingSet, out max))))
            {
                return;
            }

            foreach (var proc in processes)
            {
                if (proc != null)
                {
                    // Min is set before max, each in its own try, so a rejected min still lets max
                    // be attempted. Each failure is reported separately. A min above the current
                    // max is only valid once the new max is set, so max goes first then.
                    try
                    {
                        if (min > proc.SourceProcess.MaxWorkingSet.ToInt64())
                            proc.SourceProcess.MaxWorkingSet = new IntPtr(max);
                        var newMin = new IntPtr(min);
                        proc.SourceProcess.MinWorkingSet = newMin;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Errore impostando il valore 'MinWorkingSet' del processo a '" + min + "'.\r\nDettagli:\r\n" + ex.Message);
                    }

                    try
                    {
                        var newMax = new IntPtr(max);
                        proc.SourceProcess.MaxWorkingSet = newMax;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Errore impostando il valore 'MaxWorkingSet' del processo a '" + max + "'.\r\nDettagli:\r\n" + ex.Message);
                    }
                }
            }
        }

        private List<ProcView> _getsSelectedProcesses()
        {
            // Each selected row is matched back to its ProcView by comparing the PID text in cell
            // index 2 with each PID as a string. Rows that match nothing are skipped.
            var procs = (List<ProcView>)this.dGV_Processes.DataSource;
            var selectedProcs = new List<ProcView>();

            foreach (DataGridViewRow row in this.dGV_Processes.SelectedRows)
            {
                string pid = row.Cells[2].Value.ToString();
                var proc = procs.Find(p => p.PID.ToString() == pid);

                if (proc != null)
                {
                    selectedProcs.Add(proc);
                }
            }

            return selectedProcs;
        }

        private List<ProcView> _loadProcs(string procToSearch)
        {
            var result = new List<ProcView>();
            // Lowercasing both the search text and the process name makes the match
            // case-insensitive. An empty search text matches every process.
            string search = procToSearch.ToLower();

            // A process that ends while the list is read has no name any more and is left out.
            Process[] processes = Process.GetProcesses()
                .Where(p => { try { return p.ProcessName.ToLower().Contains(search); } catch (InvalidOperationException) { return false; } })
                .ToArray();
            try
            {
                // If building any ProcView throws, the whole list is dropped. The error and stack
                // trace are shown, the form is disposed and closed, and the empty list is
                // returned.
                result = processes.Select(proc => new ProcView(proc)).ToList();
            }
            catch (Exception ex)
            {
                string message = "Eccezione non gestita durante il caricamento dei processi.\r\n"
                    + "Dettagli:\r\n" + ex.Message + "\r\n"
                    + "Stack trace:\r\n" + ex.StackTrace;

                MessageBox.Show(message, "",
                   MessageBoxButtons.OK, MessageBoxIcon.Hand);

                this.Dispose();
                this.Close();
            }

            return result;
        }
    }
}
