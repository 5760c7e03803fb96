using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using cmdatahandler;
using mivarex;
using pelvozo;
using Xunit;

namespace Tests.CustomerManagement
{
    /// <summary>
    /// The service menu (-settings) as the program opens it, driven from the test thread.
    /// </summary>
    public sealed partial class CmApp
    {
        /// <summary>
        /// Runs Main with -settings on a thread of its own and waits until the menu lists its rows.
        /// </summary>
        public string[] StartSettings()
        {
            // Mono's file dialog opens on the folder it last used, else on the desktop, and stops
            // on a message box when that folder is missing, as on a new machine.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            Assembly exe = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CustomerManagement.exe"));
            ui = new Thread(() =>
            {
                try { exe.GetType("customermanagement.Program").GetMethod("Main", Any).Invoke(null, new object[] { new[] { "-settings" } }); }
                catch (Exception e) { failure = e.ToString(); }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();

            var until = DateTime.Now.AddSeconds(60);
            while (main == null && ui.IsAlive && DateTime.Now < until)
            {
                Thread.Sleep(100);
                main = OpenForms().FirstOrDefault(f => f.GetType().Name == "FormSettings" && f.Visible);
            }

            if (main == null)
                throw new InvalidOperationException("The service menu did not open: " + failure);

            // The rows are bound when the menu has loaded, after it shows; a read while they are
            // being bound is tried again.
            string[] rows;
            while ((rows = OnUi(() =>
            {
                try { return ((DataGridView)Get(main, "dgvSettings")).Rows.Cast<DataGridViewRow>().Select(r => ((SettingRow)r.DataBoundItem).Name).ToArray(); }
                catch (InvalidOperationException) { return new string[0]; }
            })).Length == 0 && DateTime.Now < until)
                Thread.Sleep(100);
            return rows;
        }

        /// <summary>
        /// Runs a row of the menu with its Run button, or with a double click on it, and answers
        /// the dialogs it opens: "field=value" fills a text box or check box of the row's own
        /// dialog and presses OK, "file=path" picks a file in a file dialog. Returns the outcome
        /// the menu shows.
        /// </summary>
        public string RunRow(string name, bool doubleClick, params string[] answers)
        {
            var grid = OnUi(() => (TgrDataGridView)Get(main, "dgvSettings"));
            int row = OnUi(() => grid.Rows.Cast<DataGridViewRow>().First(r => ((SettingRow)r.DataBoundItem).Name == name).Index);
            var done = new ManualResetEvent(false);
            Exception error = null;
            main.BeginInvoke((MethodInvoker)delegate
            {
                try
                {
                    grid.Rows[row].Selected = true;
                    if (doubleClick)
                        typeof(DataGridView).GetMethod("OnCellDoubleClick", Any).Invoke(grid, new object[] { new DataGridViewCellEventArgs(1, row) });
                    else
                        main.GetType().GetMethod("btnRunSetting_Click", Any).Invoke(main, new object[] { null, EventArgs.Empty });
                }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });

            var until = DateTime.Now.AddSeconds(30);
            var answered = new System.Collections.Generic.List<Form>();
            while (!done.WaitOne(100) && DateTime.Now < until)
            {
                Form dialog = OpenForms().FirstOrDefault(f => f != main && f.Visible && !answered.Contains(f));
                if (dialog == null)
                    continue;
                answered.Add(dialog);
                dialog.BeginInvoke((MethodInvoker)(() => Answer(dialog, answers)));
            }

            if (!done.WaitOne(0) || error != null)
                throw new InvalidOperationException(name + " failed: " + error);
            return OnUi(() => ((Label)Get(main, "lblMessageSettings")).Text);
        }

        /// <summary>
        /// The open windows, read from the test thread while the program's thread opens and closes
        /// them.
        /// </summary>
        private static Form[] OpenForms()
        {
            while (true)
            {
                try { return Application.OpenForms.Cast<Form>().ToArray(); }
                catch (InvalidOperationException) { }
            }
        }

        private static void Answer(Form dialog, string[] answers)
        {
            foreach (string[] answer in answers.Select(a => a.Split(new[] { '=' }, 2)))
            {
                if (dialog.GetType().Name == "DialogForm" && answer[0] == "file")
                {
                    var fileDialog = (FileDialog)Get(dialog, "owner");
                    ((ComboBox)Get(fileDialog, "fileNameComboBox")).Text = answer[1];
                    typeof(FileDialog).GetMethod("OnClickOpenSaveButton", Any).Invoke(fileDialog, new object[] { null, EventArgs.Empty });
                    return;
                }

                FieldInfo field = dialog.GetType().GetField(answer[0], Any);
                if (field == null)
                    continue;
                if (field.GetValue(dialog) is CheckBox check)
                    check.Checked = bool.Parse(answer[1]);
                else
                    ((Control)field.GetValue(dialog)).Text = answer[1];
            }

            dialog.GetType().GetMethod("btnOk_Click", Any).Invoke(dialog, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Starts Main as Start does, pressing OK in each question asked before the main window
        /// opens; returns the messages of the dialogs shown, in order.
        /// </summary>
        public string[] StartAgreeing(params string[] args)
        {
            var messages = new System.Collections.Generic.List<string>();
            var seen = new System.Collections.Generic.List<Form>();
            bool started = false;
            var answering = new Thread(() =>
            {
                while (!started)
                {
                    Thread.Sleep(5);
                    var dialog = OpenForms().OfType<FormMessageTemplate>().FirstOrDefault(f => f.Visible && !seen.Contains(f));
                    if (dialog == null)
                        continue;
                    seen.Add(dialog);
                    messages.Add((string)dialog.Invoke((Func<string>)(() => dialog.Message)));
                    if (dialog.GetType().Name == "FormMessageYesNo")
                        dialog.BeginInvoke((MethodInvoker)(() => dialog.GetType().GetMethod("BtnOk_Click", Any).Invoke(dialog, new object[] { null, EventArgs.Empty })));
                }
            });
            answering.IsBackground = true;
            answering.Start();
            try { Start(args); }
            finally { started = true; answering.Join(); }
            return messages.ToArray();
        }

        /// <summary>
        /// An old database file where the program looks for one (its content doesn't matter: no
        /// Jet engine reads it here).
        /// </summary>
        public void WriteOldDb()
        {
            string path = Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Data, "customermanagement", "customermanagement.mdb");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "Standard Jet DB");
        }

        public string Setting(string name) => GlobalStringSettingsHandler.GetValue(name);

        public bool Flag(string name) => GlobalBooleanSettingsHandler.GetValue(name);

        public string DbInUse => PathResolver.SQLiteDbPath;

        public string WorksDir => PathResolver.WorksStorageDir;

        /// <summary>
        /// Creates a database file with the program's schema, as another run would have.
        /// </summary>
        public void CreateDb(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            Startup.ForceInitialize(path);
        }

        /// <summary>
        /// The tables of a database file, opened with the program's password.
        /// </summary>
        public string[] Tables(string path)
        {
            using (var db = new CmSQLiteHelper(path, false))
            using (var reader = db.ExecuteReader("SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name"))
                return Enumerable.Range(0, int.MaxValue).TakeWhile(i => reader.Read()).Select(i => reader.GetString(0)).ToArray();
        }

        public string ScalarIn(string path, string sql)
        {
            using (var db = new CmSQLiteHelper(path, false))
                return Convert.ToString(db.ExecuteScalar(sql));
        }

        /// <summary>
        /// Runs SettingsHelper.BackupDb with the files FormBackupDb hands to the menu: the source
        /// and the destination it has already made empty.
        /// </summary>
        public int BackupDb(string source, string destination, bool setAsDbInUse)
        {
            File.Create(destination).Close();
            var helper = new SettingsHelper();
            helper.DbBackupRequested += (s, e) =>
            {
                e.DbFileInfo = new FileInfo(source);
                e.BackupDbFileInfo = new FileInfo(destination);
                e.SetAsDbInUse = setAsDbInUse;
            };
            return helper.BackupDb();
        }

        /// <summary>
        /// Whether the file opens as a database without any password.
        /// </summary>
        public bool OpensWithoutPassword(string path)
        {
            try
            {
                using (var conn = new SQLiteConnection("Data Source=" + path))
                {
                    conn.Open();
                    using (var cmd = new SQLiteCommand("SELECT COUNT(*) FROM sqlite_master", conn))
                        cmd.ExecuteScalar();
                }

                return true;
            }
            catch (SQLiteException)
            {
                return false;
            }
        }
    }

    [Collection("005_customermanagement")]
    public class SettingsMenuTests
    {
        private static readonly string[] Schema = { "tbl_customer", "tbl_operation", "tbl_vehicle", "tbl_vehicle_variant", "tbl_vv_linked", "tbl_work", "v_c_w" };

        [Fact]
        public void CreateRowMakesANewDatabaseAndSetsItInUse()
        {
            using (var host = new CmHost())
            {
                Assert.Equal(new[] { "CreateNewDb", "SelectDb", "RenameDb", "BackupDb", "DeleteDb" }, host.App.StartSettings());
                string path = Path.Combine(host.DataRoot, "dbs", "shop.db3");
                Directory.CreateDirectory(Path.GetDirectoryName(path));

                string outcome = host.App.RunRow("CreateNewDb", false, "txbFilePath=" + path, "chkSetAsDbInUse=True");

                Assert.Equal(host.App.Text("IDS_SETTINGS_CREATE_NEW_DB_SUCCESS"), outcome);
                Assert.Equal(Schema, host.App.Tables(path));
                Assert.Equal(path, host.App.Setting("DATABASE_FILE_PATH"));
                Assert.Equal("0", host.App.Scalar("SELECT COUNT(*) FROM tbl_customer"));
            }
        }

        [Fact]
        public void RenameRowRenamesTheFileAndSetsItInUse()
        {
            using (var host = new CmHost())
            {
                host.App.StartSettings();
                string path = Path.Combine(host.DataRoot, "dbs", "shop.db3");
                host.App.CreateDb(path);

                string outcome = host.App.RunRow("RenameDb", true, "txbFilePath=" + path, "txbNewFileName=garage", "chkSetAsDbInUse=True");

                string renamed = Path.Combine(host.DataRoot, "dbs", "garage.db3");
                Assert.Equal(host.App.Text("IDS_SETTINGS_RENAME_DB_SUCCESS"), outcome);
                Assert.False(File.Exists(path));
                Assert.Equal(Schema, host.App.Tables(renamed));
                Assert.Equal(renamed, host.App.Setting("DATABASE_FILE_PATH"));
            }
        }

        [Fact]
        public void SelectRowSetsTheChosenDatabaseInUseWithTheWorksFolder()
        {
            using (var host = new CmHost())
            {
                host.App.StartSettings();
                Directory.CreateDirectory(Path.Combine(host.App.WorksDir, "12"));
                File.WriteAllText(Path.Combine(host.App.WorksDir, "12", "work.zip"), "PK");
                string path = Path.Combine(host.DataRoot, "dbs", "branch.db3");
                host.App.CreateDb(path);

                string outcome = host.App.RunRow("SelectDb", false, "file=" + path);

                Assert.Equal(host.App.Text("IDS_SETTINGS_SELECT_DB_SUCCESS"), outcome);
                Assert.Equal(path, host.App.Setting("DATABASE_FILE_PATH"));
                Assert.Equal(path, host.App.DbInUse);
                string works = Path.Combine(host.DataRoot, "dbs", "works");
                Assert.Equal(works, host.App.WorksDir);
                Assert.Equal("PK", File.ReadAllText(Path.Combine(works, "12", "work.zip")));

                // A database beside the one in use shares its works folder, which stays as it is.
                string other = Path.Combine(host.DataRoot, "dbs", "other.db3");
                host.App.CreateDb(other);
                Assert.Equal(host.App.Text("IDS_SETTINGS_SELECT_DB_SUCCESS"), host.App.RunRow("SelectDb", false, "file=" + other));
                Assert.Equal(other, host.App.DbInUse);
                Assert.Equal("PK", File.ReadAllText(Path.Combine(works, "12", "work.zip")));
            }
        }

        [Fact]
        public void SelectRowRefusesAFileThatIsNotADatabase()
        {
            using (var host = new CmHost())
            {
                host.App.StartSettings();
                string inUse = host.App.DbInUse;
                string path = Path.Combine(host.DataRoot, "notes.db3");
                File.WriteAllText(path, "These are not the customers.");

                string outcome = host.App.RunRow("SelectDb", false, "file=" + path);

                Assert.Equal(host.App.Text("IDS_SETTINGS_SELECT_DB_FAILURE"), outcome);
                Assert.Equal(inUse, host.App.DbInUse);
            }
        }

        [Fact]
        public void DeleteRowRemovesADatabaseNotInUse()
        {
            using (var host = new CmHost())
            {
                host.App.StartSettings();
                host.App.AddPair("Bianchi", "ZZ999ZZ");
                string path = Path.Combine(host.DataRoot, "dbs", "old.db3");
                host.App.CreateDb(path);

                string outcome = host.App.RunRow("DeleteDb", false, "file=" + path);

                Assert.Equal(host.App.Text("IDS_SETTINGS_DELETE_DB_SUCCESS"), outcome);
                Assert.False(File.Exists(path));
                Assert.Equal("Bianchi", host.App.Scalar("SELECT surname FROM tbl_customer"));
            }
        }

        [Fact]
        public void FailedMigrationOfTheOldDatabaseRecreatesAnEmptyOne()
        {
            using (var host = new CmHost())
            {
                host.App.AddPair("Bianchi", "ZZ999ZZ");
                host.App.WriteOldDb();

                string[] messages = host.App.StartAgreeing("-t:2");

                Assert.Equal(new[] { "IDS_DATA_MIGRATION_REQUEST", "IDS_DATA_MIGRATION_IN_PROGRESS", "IDS_DATA_MIGRATION_FAILURE_QUESTION" }.Select(host.App.Text), messages);
                Assert.Equal("Search", host.App.MainView);
                Assert.Equal("0", host.App.Scalar("SELECT COUNT(*) FROM tbl_customer"));
                Assert.False(host.App.Flag("MS_DB_MIGRATION_DONE"));
            }
        }

        [Fact]
        public void BackupWritesACopyThatOpensWithThePassword()
        {
            using (var host = new CmHost())
            {
                host.App.StartSettings();
                host.App.AddPair("Bianchi", "ZZ999ZZ");
                string source = host.App.DbInUse;
                string backup = Path.Combine(host.DataRoot, "backup.db3");

                Assert.Equal(1, host.App.BackupDb(source, backup, true));

                Assert.Equal("Bianchi", host.App.ScalarIn(backup, "SELECT surname FROM tbl_customer"));
                Assert.Equal("ZZ999ZZ", host.App.ScalarIn(backup, "SELECT plate FROM tbl_vehicle"));
                Assert.False(host.App.OpensWithoutPassword(backup));
                Assert.Equal(backup, host.App.Setting("DATABASE_FILE_PATH"));
            }
        }
    }
}
