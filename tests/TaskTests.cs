/*
 * Exercises scheduled tasks end to end. A confirmation window registers a task through
 * Form_RegistTask. The scheduler state under TASKSCHEDULER_STUB_DIR and the task's JSON file under
 * TaskFolder are then read back. The program is then started windowless with that file name as its
 * argument to do the work. Runs report by SMTP to a local aiosmtpd whose printed output is polled,
 * and they write CSV logs under TaskLogFolder that the task-log viewer lists. StandIn processes
 * serve the scanners, SavedScannerList sets machine-wide files aside, and UiDriver answers modal
 * dialogs in the order its steps are queued.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRScannerAdministrationTool.Param;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.UI;
using DRScannerAdministrationTool.Utility;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DRScannerAdministrationTool.Tests
{
    /// <summary>
    /// These tests share the machine-wide task and log folders and the TASKSCHEDULER_STUB_DIR
    /// variable of this process, so they rely on xUnit running the tests of one class one after
    /// another.
    /// </summary>
    public class TaskTests
    {
        /// <summary>
        /// Registered tasks' JSON files sit here. The scheduler action's argument is a file name
        /// relative to this folder, and a folder of the same name without extension holds a task's
        /// packaged data.
        /// </summary>
        private static readonly string TaskFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Selnevel Electronics", "DRAdminTool", "Task");
        /// <summary>
        /// CSV logs of windowless runs land here. The export test moves this folder aside to open
        /// the viewer without it, and later takes the newest CSV here as its run's log.
        /// </summary>
        private static readonly string TaskLogFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Selnevel Electronics", "DRAdminTool", "TaskLogs");

        /// <summary>Starts the program as the scheduler would, with the task file, and waits for it to end.</summary>
        private static int RunProgram(string taskFile)
        {
            // The program as built, with the logging stand-in beside it.
            string exe = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Form_Main).Assembly.Location), "..", "..", "..", "..", "src", "bin", "Debug", "net48", "DRScannerAdministrationTool.exe"));
            // The task file name is the only argument, as the scheduler action passes it. The
            // working directory is the executable's own folder.
            var start = new ProcessStartInfo("mono", $"\"{exe}\" {taskFile}") { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(exe) };
            // Under a Turkish locale, where "I" lower-cases to a dotless "ı".
            start.EnvironmentVariables["LANG"] = "tr_TR.UTF-8";
            using (var process = Process.Start(start))
            {
                // Two minutes bound the run, so a hang fails the test instead of blocking the
                // suite. ExitCode is read only after WaitForExit has returned true.
                Assert.True(process.WaitForExit(120000), "the windowless run did not end");
                return process.ExitCode;
            }
        }

        /// <summary>Registers the confirmation window's process as a task: fill sets the task window, whose OK is then
        /// clicked while this thread runs under the named culture, and the close and the success message are answered.</summary>
        private static void RegisterTask(Form_Confirmation form, Action<Form_RegistTask> fill, string culture)
        {
            // The caller's culture is saved so that only the OK click runs under the given
            // culture; fill and the confirmation window's steps keep the test's culture.
            var own = System.Threading.Thread.CurrentThread.CurrentCulture;
            using (form)
            using (var ui = new UiDriver()
                .On<Form_RegistTask>(f =>
                {
                    fill(f);
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(culture);
                    try
                    {
                        UiDriver.Click(f, "button_OK");
                    }
                    finally
                    {
                        // Restored in finally even if the click throws, so later steps and tests
                        // never inherit the test culture.
                        System.Threading.Thread.CurrentThread.CurrentCulture = own;
                    }
                })
                // Under Mono the OK button's DialogResult starts the close, and its confirmation,
                // before the click handler's success message.
                .Answer(DialogResult.Yes)
                .Answer(DialogResult.OK))
            {
                form.Show();
                UiDriver.Click(form, "button_Register");
                // Done is checked right after Register returns, so every queued step, the task
                // window and both answers, must already have run; a step still waiting fails here.
                Assert.True(ui.Done);
            }
        }

        /// <summary>
        /// Flattens the tree depth-first, each node before its children, so that nodes at any depth
        /// can be searched in one sequence.
        /// </summary>
        private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(AllNodes(n.Nodes)));
        }

        /// <summary>Debian's aiosmtpd on 127.0.0.1:8025; what it prints of the mails it receives goes into received.</summary>
        private static Process StartMailServer(System.Text.StringBuilder received)
        {
            // -n skips setuid and -l sets the listening host and port, which match the SMTP
            // settings the tests enter.
            var server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:8025") { UseShellExecute = false, RedirectStandardOutput = true });
            // Output lines arrive on another thread, so appends lock the builder. When the stream
            // ends, e.Data is null and only a newline is appended.
            server.OutputDataReceived += (s, e) => { lock (received) received.AppendLine(e.Data); };
            server.BeginOutputReadLine();
            // This fixed pause is the only wait for the server to start listening before a test
            // connects to it.
            System.Threading.Thread.Sleep(1500);
            return server;
        }

        private static void WaitFor(System.Text.StringBuilder received, string text)
        {
            var waited = Stopwatch.StartNew();
            // Polls every 100 ms until the text appears or 10 seconds pass. It returns quietly on
            // timeout, so the assertions after it report missing text.
            while (!received.ToString().Contains(text) && waited.Elapsed < TimeSpan.FromSeconds(10))
            {
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Fills the SMTP window for the local server on port 8025 and sends a test mail. The
        /// message box that follows must report success, and the server's output must show the
        /// recipient and the test mail's title.
        /// </summary>
        [Fact]
        public void SmtpTestMailReachesTheMailServer()
        {
            var received = new System.Text.StringBuilder();
            var server = StartMailServer(received);
            try
            {
                using (var form = new Form_TaskSMTPSetting())
                using (var ui = new UiDriver().Answer(DialogResult.OK))
                {
                    form.Show();
                    UiDriver.Field<TextBox>(form, "textBox_Server").Text = "127.0.0.1";
                    UiDriver.Field<NumericUpDown>(form, "numericUpDown_Port").Value = 8025;
                    UiDriver.Field<TextBox>(form, "textBox_Account").Text = "admin@example.org";
                    UiDriver.Field<TextBox>(form, "textBox_To").Text = "operator@example.org";
                    UiDriver.Field<ComboBox>(form, "comboBox_Method").SelectedIndex = 3;
                    UiDriver.Click(form, "button_Test");
                    Assert.True(ui.Done);
                    // Single also proves that exactly one message box appeared during the send.
                    Assert.Contains(Properties.Resources.MSG_Send_Success, ui.MessageTexts.Single());
                }
                // The server prints the mail on its own thread, so the title is awaited before the
                // output is checked.
                WaitFor(received, Properties.Resources.SMTP_send_test_Title);
                Assert.Contains("operator@example.org", received.ToString());
                Assert.Contains(Properties.Resources.SMTP_send_test_Title, received.ToString());
            }
            finally
            {
                // Killed in finally so that port 8025 is free for the next test that starts a
                // server.
                server.Kill();
            }
        }

        [Fact]
        public void ReservedExportTaskIsKeptByTheScheduler_TheWindowlessRunExportsLogsAndSkipsACompletedScanner()
        {
            // Each test gets its own scheduler folder. The variable is set on this process, and
            // the program started by RunProgram inherits it through ProcessStartInfo.
            string scheduler = Path.Combine(Path.GetTempPath(), "scheduler-" + Guid.NewGuid().ToString("N"));
            // The temp file's folder becomes the export output folder and is deleted at the end.
            string output = Path.GetDirectoryName(Dir.CreateTempFileName(".json"));
            Environment.SetEnvironmentVariable("TASKSCHEDULER_STUB_DIR", scheduler);
            // A random suffix keeps the name unique, so the cleanup can find this test's files by
            // their content.
            string taskName = "nightly " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Before any run has made the log folder, the task-log window opens with an empty tree.
            string aside = TaskLogFolder + ".aside";
            // An existing log folder is moved aside and restored in finally, so the missing-folder
            // case can be seen without losing logs.
            if (Directory.Exists(TaskLogFolder)) Directory.Move(TaskLogFolder, aside);
            try
            {
                using (var ui = new UiDriver().Answer(DialogResult.OK))
                using (var viewer = new Form_TaskLogsViewer())
                {
                    // With no folder no message box appears, and the tree's first node has no
                    // children.
                    Assert.Empty(ui.MessageTexts);
                    Assert.Empty(UiDriver.Field<TreeView>(viewer, "treeView_LogFiles").Nodes[0].Nodes);
                }
                // A file named otherwise is reported, and the list still sorts by a column clicked.
                Directory.CreateDirectory(TaskLogFolder);
                // An empty CSV with a name the viewer does not read as a log must raise exactly
                // one message box.
                File.WriteAllText(Path.Combine(TaskLogFolder, "notes.csv"), "");
                using (var ui = new UiDriver().Answer(DialogResult.OK).Answer(DialogResult.OK))
                using (var viewer = new Form_TaskLogsViewer())
                {
                    // OnColumnClick is protected, so it is invoked by reflection to raise
                    // ColumnClick as a click on the second column header would.
                    typeof(ListView).GetMethod("OnColumnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(UiDriver.Field<ListView>(viewer, "listView_Log"), new object[] { new ColumnClickEventArgs(1) });
                    Assert.Single(ui.MessageTexts);
                }
            }
            finally
            {
                // The folder made by this test is removed before any original one is moved back
                // into its place.
                if (Directory.Exists(TaskLogFolder)) Directory.Delete(TaskLogFolder, true);
                if (Directory.Exists(aside)) Directory.Move(aside, TaskLogFolder);
            }
            // Registering with notification saves the SMTP settings machine-wide.
            using (new SavedScannerList(Path.Combine(Dir.SaveDataFileDir, "TaskNotificationInfo.json")))
            using (new StandIn("--lan 18095 --password pw --serial TASK01"))
            {
                // Port 18095 and password pw match the options the StandIn above was started with.
                var scanners = new List<ScannerInfo> { LanScannerTests.LanScanner(18095, "pw") };
                var param = new ExportScannerSettingParam { ProcessType = PROCESS_TYPE.EXPORT_SCANNER_SETTING, ProcessName = "Export", OutputPath = output };
                RegisterTask(new Form_Confirmation(scanners, param), f =>
                {
                    UiDriver.Field<TextBox>(f, "textBox_TaskName").Text = taskName;
                    UiDriver.Field<CheckBox>(f, "checkBox_Notify").Checked = true;
                    // These settings point at the local aiosmtpd on port 8025 that the windowless
                    // run reports to later.
                    f.SMTPNotificationInfo = new SMTP.COTSMTPAccountInfo { SMPThost = "127.0.0.1", SMTPPort = 8025, SSLConnectionType = 3, SMTPAccount = "admin@example.org", SMTPTo = "operator@example.org" };
                }, "tr-TR");

                // A second task of the same name is refused. Under Mono the OK and Cancel buttons'
                // DialogResult asks to confirm the close before their click handlers run: "No" keeps
                // the dialog open for OK, "Yes" lets Cancel close it.
                using (var form = new Form_Confirmation(scanners, param))
                using (var ui = new UiDriver()
                    .On<Form_RegistTask>(f =>
                    {
                        UiDriver.Field<TextBox>(f, "textBox_TaskName").Text = taskName;
                        // After the answered prompts the same-name message appears and the window
                        // stays open, so Cancel is clicked to leave it.
                        UiDriver.Click(f, "button_OK");
                        UiDriver.Click(f, "button_Cancel");
                    })
                    .Answer(DialogResult.No)
                    .Answer(DialogResult.OK)
                    .Answer(DialogResult.Yes)
                    .Answer(DialogResult.Yes))
                {
                    form.Show();
                    UiDriver.Click(form, "button_Register");
                    Assert.Contains(ui.MessageTexts, text => text.Contains(Properties.Resources.MSG_same_taskname));
                }
                // Exactly one task carries the name in the folder, so the refused attempt
                // registered nothing.
                Assert.Single(new TaskScheduler.TaskScheduler().GetFolder("DR-Scanner Admin").GetTasks(0).Cast<TaskScheduler.RegisteredTask>(), t => t.Name == taskName);

                var task = new TaskScheduler.TaskScheduler().GetFolder("DR-Scanner Admin").GetTasks(0).Cast<TaskScheduler.RegisteredTask>().Single(t => t.Name == taskName);
                // The action's arguments hold only the task file name, relative to TaskFolder, and
                // RunProgram passes it on unchanged.
                string taskFile = task.Definition.Actions.Exec.Single().Arguments;
                JObject stored = JObject.Parse(File.ReadAllText(Path.Combine(TaskFolder, taskFile)));
                // The scanner password is stored encrypted with Form_RegistTask.PasswordAesKey;
                // decrypting it must give back pw.
                Assert.Equal("pw", COTCrypt.DecryptString((string)stored["scanner_info"][0]["password"], Form_RegistTask.PasswordAesKey));

                var received = new System.Text.StringBuilder();
                var mailServer = StartMailServer(received);
                try
                {
                    // Exit code 0 marks a successful run. The mail is then awaited, and its text
                    // must carry both the recipient and the task name.
                    Assert.Equal(0, RunProgram(taskFile));
                    WaitFor(received, "operator@example.org");
                    Assert.Contains("operator@example.org", received.ToString());
                    Assert.Contains(taskName, received.ToString());
                }
                finally
                {
                    mailServer.Kill();
                }
                // The run must have written exactly one DATA_*.json export into the output folder.
                Assert.Single(Directory.GetFiles(output, "DATA_*.json"));
                // The newest CSV by write time is taken as this run's log.
                string log = Directory.GetFiles(TaskLogFolder, "*.csv").OrderBy(File.GetLastWriteTime).Last();
                Assert.Contains(taskName, File.ReadAllText(log));
                // The log's name carries the run's time with the 24-hour hour the viewer reads.
                Assert.InRange(File.GetLastWriteTime(log) - DateTime.ParseExact(Path.GetFileName(log).Substring(0, 12), "yyyyMMddHHmm", null), TimeSpan.Zero, TimeSpan.FromMinutes(2));
                // The log records the completed message followed by its " :" separator.
                Assert.Contains(Properties.Resources.MSG_task_completed + " :", File.ReadAllText(log));

                // A second run adds no export. The stored counters show why: times_runs counts
                // both runs, while the scanner's run_times stays 1, so the scanner already done is
                // skipped.
                Assert.Equal(0, RunProgram(taskFile));
                Assert.Single(Directory.GetFiles(output, "DATA_*.json"));
                stored = JObject.Parse(File.ReadAllText(Path.Combine(TaskFolder, taskFile)));
                Assert.Equal(2L, (long)stored["times_runs"]);
                Assert.Equal(1L, (long)stored["scanner_info"][0]["run_times"]);
                // The registered IPv4 address is kept in the task file through both runs.
                Assert.Equal("127.0.0.1", (string)stored["scanner_info"][0]["ipv4"]);

                // The main window's task-log command lists the run's CSV.
                string[] nodes = null;
                // With no path, SavedScannerList sets the registered-scanner list aside, so the
                // main window opens without this test's scanners.
                using (new SavedScannerList())
                using (var main = new Form_Main())
                using (var ui = new UiDriver().On<Form_TaskLogsViewer>(f =>
                {
                    // Tags hold file paths. A node without a string tag becomes an empty string so
                    // that EndsWith can run on every entry.
                    nodes = AllNodes(UiDriver.Field<TreeView>(f, "treeView_LogFiles").Nodes).Select(n => n.Tag as string ?? "").ToArray();
                    f.Close();
                }))
                {
                    main.Show();
                    UiDriver.Click(main, "toolStripButton_TaskLogs");
                    Assert.True(ui.Done);
                }
                // Matched by file name alone, since the tag may hold the full path.
                Assert.Contains(nodes, tag => tag.EndsWith(Path.GetFileName(log)));
            }
            // Cleanup is reached only when every assertion passed. It deletes the task JSON files
            // and CSV logs that mention this task name.
            Directory.Delete(scheduler, true);
            Directory.Delete(output, true);
            foreach (string file in Directory.GetFiles(TaskFolder, "*.json").Concat(Directory.GetFiles(TaskLogFolder, "*.csv")).Where(f => File.ReadAllText(f).Contains(taskName)))
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ReservedCertificateTaskKeepsThePassphraseOutOfPlainSight_ThaiLeapDayStart_TheRunSendsItToTheScanner()
        {
            string scheduler = Path.Combine(Path.GetTempPath(), "scheduler-" + Guid.NewGuid().ToString("N"));
            // Passed to StandIn with --data. The LAN host writes what it receives under its lan
            // subfolder, and the zip checks below extract here too.
            string data = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("TASKSCHEDULER_STUB_DIR", scheduler);
            string taskName = "certificate " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // A distinctive string, so any plain copy of it in a file is found by a simple text
            // search.
            const string passphrase = "pfx-passphrase-42";
            using (new StandIn($"--lan 18096 --password pw --serial CERT01 --data {data}"))
            {
                var scanners = new List<ScannerInfo> { LanScannerTests.LanScanner(18096, "pw") };
                // The temp file's folder holds server.pfx, and NetworkFilePath is then set to the
                // same path.
                string folder = Path.GetDirectoryName(Dir.CreateTempFileName(".pfx"));
                var param = new UpdateSettingParam
                {
                    ProcessType = PROCESS_TYPE.IMPORT_CERTIFICATE, ProcessName = "Certificate", FileName = Path.Combine(folder, "server.pfx"), FolderPath = folder,
                    CertType = UpdateSettingParam.CERT_TYPE.SERVER, Password = passphrase,
                    UpdateType = ResAgentClient.UPDATETYPE.SETTINGFILE, UpdateSubTypeForSettingsFile = ResAgentClient.UPDATESUBTYPE_SETTING_FILE.SCANNER_CERTIFICATE,
                };
                param.NetworkFilePath = param.FileName;
                // The content is compared after the run to show the file reached the scanner
                // unchanged.
                File.WriteAllText(param.FileName, "stand-in server certificate");
                RegisterTask(new Form_Confirmation(scanners, param), f =>
                {
                    UiDriver.Field<TextBox>(f, "textBox_TaskName").Text = taskName;
                    UiDriver.Field<ComboBox>(f, "comboBox_start_type").SelectedIndex = 1;
                    // The leap day is chosen under th-TH, whose default calendar counts years in
                    // the Buddhist era; the trigger must still store it in Gregorian ISO form.
                    UiDriver.Field<DateTimePicker>(f, "dateTimePicker_Task_date").Value = new DateTime(2028, 2, 29, 10, 30, 0);
                }, "th-TH");
                var task = new TaskScheduler.TaskScheduler().GetFolder("DR-Scanner Admin").GetTasks(0).Cast<TaskScheduler.RegisteredTask>().Single(t => t.Name == taskName);
                // StartBoundary is compared as text, so the year must be Gregorian and the hour in
                // 24-hour form.
                Assert.Equal("2028-02-29T10:30:00", task.Definition.Triggers.Time.Single().StartBoundary);
                string taskFile = task.Definition.Actions.Exec.Single().Arguments;
                // The task's packaged data sits in a folder named after the task file without its
                // extension.
                string taskData = Path.Combine(TaskFolder, Path.GetFileNameWithoutExtension(taskFile));
                // Neither the task file nor the package in the task folder, unpacked where it unpacks, shows the passphrase.
                foreach (string file in Directory.GetFiles(taskData).Append(Path.Combine(TaskFolder, taskFile)))
                {
                    // Each file is searched as text first. If it opens as a zip, its entries are
                    // searched too; a file that is not a zip throws InvalidDataException and is
                    // skipped.
                    Assert.DoesNotContain(passphrase, File.ReadAllText(file));
                    string unzipped = Path.Combine(data, Path.GetFileName(file) + "_unzipped");
                    try
                    {
                        System.IO.Compression.ZipFile.ExtractToDirectory(file, unzipped);
                    }
                    catch (InvalidDataException)
                    {
                        continue;
                    }
                    Assert.All(Directory.GetFiles(unzipped), f => Assert.DoesNotContain(passphrase, File.ReadAllText(f)));
                }

                Assert.Equal(0, RunProgram(taskFile));
                // Exactly one file whose name starts with cert_server_ must reach the LAN host; it
                // is a zip holding the certificate and additional_data.json.
                string received = Directory.GetFiles(Path.Combine(data, "lan"), "cert_server_*").Single();
                System.IO.Compression.ZipFile.ExtractToDirectory(received, received + "_unzipped");
                Assert.Equal("stand-in server certificate", File.ReadAllText(Path.Combine(received + "_unzipped", "server.pfx")));
                // The run recovers the passphrase and sends it to the scanner in the package's
                // password field.
                Assert.Equal(passphrase, (string)JObject.Parse(File.ReadAllText(Path.Combine(received + "_unzipped", "additional_data.json")))["password"]);
                // This test deletes its own task data here, so the loop below only has logs left
                // to remove.
                Directory.Delete(taskData, true);
                File.Delete(Path.Combine(TaskFolder, taskFile));
            }
            Directory.Delete(scheduler, true);
            Directory.Delete(data, true);
            foreach (string file in Directory.GetFiles(TaskLogFolder, "*.csv").Where(f => File.ReadAllText(f).Contains(taskName)))
            {
                File.Delete(file);
            }
        }
    }
}
