using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Jalvefen.Windows.WorkingSetProcessManager;
using Xunit;

namespace Tests.WorkingSet
{
    public class WorkingSetSearchTests
    {
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        [Fact]
        public void SearchButtonListsTheMatchingProcessesWithTheirPid()
        {
            var self = Process.GetCurrentProcess();
            using (var form = new MainForm())
            {
                form.Show();
                Field<TextBox>(form, "TB_ProcToSearch").Text = self.ProcessName.ToUpper();
                Field<Button>(form, "BTN_SearchProcs").PerformClick();

                var rows = (List<ProcView>)Field<DataGridView>(form, "dGV_Processes").DataSource;
                Assert.Contains(rows, r => r.PID == self.Id && r.Name == self.ProcessName);
                Assert.All(rows, r => Assert.Contains(self.ProcessName.ToLower(), r.Name.ToLower()));
            }
        }
    }
}
