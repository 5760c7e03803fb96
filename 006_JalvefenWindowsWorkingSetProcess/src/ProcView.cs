using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Jalvefen.Windows.WorkingSetProcessManager
{
    /// <summary>
    /// One row of the process grid: the process it was built from, and the columns ENV (the
    /// machine the process runs on), Name and PID.
    /// </summary>
    public class ProcView
    {
        public ProcView(Process process)
        {
            this.SourceProcess = process;
            this.Name = process.ProcessName;
            this.PID = process.Id;
            this.ENV = Environment.MachineName;
        }

        [Browsable(false)]
        public Process SourceProcess { get; private set; }

        public string ENV { get; private set; }

        public string Name { get; private set; }

        public int PID { get; private set; }
    }
}
