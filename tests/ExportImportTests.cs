/*
 * Runs export, import, firmware and certificate jobs through Form_Confirmation against one StandIn
 * process serving a LAN scanner on port 18090 and an agent for a USB scanner on 17990, then checks
 * each row's result text and the files the process keeps under its data folder. xUnit builds a new
 * instance for every test, so each test gets its own process and fresh data and output folders,
 * which Dispose removes. Run is the shared driver: it starts the dialog's process, waits for its
 * task and reads back the Result column in the order the scanners were passed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using DRScannerAdministrationTool.Param;
using DRScannerAdministrationTool.ResAgentClient;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.UI;
using DRScannerAdministrationTool.Utility;
using Xunit;

namespace DRScannerAdministrationTool.Tests
{
    /// <summary>
    /// Each job through Form_Confirmation's own run, on a LAN and a USB stand-in scanner.
    /// </summary>
    public sealed class ExportImportTests : IDisposable
    {
        /// <summary>
        /// Guid-named folders keep repeated or overlapping runs apart; data is handed to the
        /// StandIn process and output receives the exports.
        /// </summary>
        private readonly string data = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));
        private readonly string output = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N"));
        private readonly StandIn standIn;
        /// <summary>
        /// The ports and passwords must match the StandIn arguments in the constructor, or the jobs
        /// fail against it.
        /// </summary>
        private readonly ScannerInfo lan = LanScannerTests.LanScanner(18090, "pw");
        private readonly ScannerInfo usb = UsbScannerTests.UsbScanner(17990, "admin", "adminpw", "scanpw");

        public ExportImportTests()
        {
            Directory.CreateDirectory(output);
            standIn = new StandIn($"--lan 18090 --password pw --agent 17990 --user admin --user-password adminpw --scanner-password scanpw --data {data}");
        }

        public void Dispose()
        {
            standIn.Dispose();
            Directory.Delete(output, true);
            Directory.Delete(data, true);
        }

        /// <summary>Runs the confirmation dialog's process and returns each row's result.</summary>
        internal static string[] Run(Form_Confirmation form, List<ScannerInfo> scanners)
        {
            using (form)
            {
                form.Show();
                UiDriver.Click(form, "button_Execution");
                // The task is polled for at most two minutes while DoEvents lets the form handle
                // its pending window messages; the results are read even if the wait ran out.
                var started = DateTime.Now;
                while (!UiDriver.Field<System.Threading.Tasks.Task>(form, "ProcessTask").IsCompleted && DateTime.Now - started < TimeSpan.FromMinutes(2))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                var grid = UiDriver.Field<DataGridView>(form, "dataGridView");
                // Each result is found through the scanner's RowIndex, so the array follows the
                // order of the list passed in, not the grid's order.
                return scanners.Select(s => (string)grid.Rows[s.RowIndex].Cells["Column_Result"].Value).ToArray();
            }
        }

        private string[] Export(PROCESS_TYPE type, params ScannerInfo[] scanners)
        {
            var list = scanners.ToList();
            // ProcessName is the type's enum name, which the label check below relies on.
            var form = new Form_Confirmation(list, new ExportScannerSettingParam { ProcessType = type, ProcessName = type.ToString(), OutputPath = output });
            // The export dialog names the process it runs.
            Assert.Equal(Properties.Resources.Process_name + " : " + type, UiDriver.Field<Label>(form, "label_ProcessName").Text);
            return Run(form, list);
        }

        private string[] Import(UpdateSettingParam param, params ScannerInfo[] scanners)
        {
            var list = scanners.ToList();
            var form = new Form_Confirmation(list, param);
            // The import dialog speaks the program's language, as the export one does.
            Assert.Equal(Properties.Resources.confirmation, form.Text);
            return Run(form, list);
        }

        private static void AssertCompleted(string[] results)
        {
            // A row counts as done only if its text begins with the completed message and a colon;
            // what follows, such as a file path, may vary.
            Assert.All(results, r => Assert.StartsWith(Properties.Resources.MSG_task_completed + " :", r));
        }

        /// <summary>The agent's copy of an upload: unzipped where the client zipped it, decrypted where it encrypted it.</summary>
        private byte[] Received(string subType, bool encrypted, bool zipped)
        {
            // Single needs exactly one upload of this subtype in the agent folder, so a test may
            // send each subtype only once.
            string file = Directory.GetFiles(Path.Combine(data, "agent"), $"upload_{subType}_*").Single();
            // The zip is the outer layer: it is opened first, and the single file inside is what
            // gets decrypted.
            if (zipped)
            {
                string dir = file + "_unzipped";
                ZipFile.ExtractToDirectory(file, dir);
                file = Directory.GetFiles(dir).Single();
            }
            if (encrypted)
            {
                // The key is the SHA-256 string of the scanner password the process was started
                // with, scanpw, not the admin or user password.
                D19Crypto.FileDecrypt(file, file + ".plain", ResNetworkClient.DRSHA256.ToSHA256String("scanpw"));
                file += ".plain";
            }
            return File.ReadAllBytes(file);
        }

        [Fact]
        public void ExportSettingsWritesEachScannersSettings_AnUnreachableScannerIsReported()
        {
            // Nothing listens on its port: the scanner is not running.
            var down = LanScannerTests.LanScanner(18099, "pw");
            // Results 0 and 1 belong to the LAN and USB scanners, result 2 to the one that cannot
            // be reached.
            string[] results = Export(PROCESS_TYPE.EXPORT_SCANNER_SETTING, lan, usb, down);
            AssertCompleted(results.Take(2).ToArray());
            Assert.StartsWith(Properties.Resources.Failure + "(", results[2]);
            var files = Directory.GetFiles(output, "DATA_*.json");
            Assert.Equal(2, files.Length);
            // Each written file's path appears in one of the first two results, which is how the
            // next lines pair a file with its scanner: the LAN file holds volume 2, the USB file
            // volume 1.
            Assert.All(files, f => Assert.Contains(f, results[0] + results[1]));
            Assert.Equal(2, (int)Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(files.Single(f => results[0].Contains(f))))["buzzer"]["volume"]);
            Assert.Equal(1, (int)Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(files.Single(f => results[1].Contains(f))))["buzzer"]["volume"]);

            // Stopped during a run, the dialog processes the scanners again when executed once more.
            var again = new List<ScannerInfo> { lan };
            var form = new Form_Confirmation(again, new ExportScannerSettingParam { ProcessType = PROCESS_TYPE.EXPORT_SCANNER_SETTING, ProcessName = "again", OutputPath = output });
            form.Show();
            UiDriver.Click(form, "button_Execution");
            // Stop is pressed right after Execution; the loop waits for the task with no time
            // limit, and Run then executes the same form again and expects the scanner to
            // complete.
            UiDriver.Click(form, "button_Stop");
            while (!UiDriver.Field<System.Threading.Tasks.Task>(form, "ProcessTask").IsCompleted)
            {
                Application.DoEvents();
            }
            AssertCompleted(Run(form, again));
        }

        [Fact]
        public void ExportJobsAndLogsWriteTheZipsTheScannersHold()
        {
            string[] jobs = Export(PROCESS_TYPE.EXPORT_JOB, lan, usb);
            string[] logs = Export(PROCESS_TYPE.EXPORT_LOG, lan, usb);
            AssertCompleted(jobs.Concat(logs).ToArray());
            // Cutting each result at the output folder assumes the text ends with the saved file's
            // full path.
            string Path(string result) => result.Substring(result.IndexOf(output, StringComparison.Ordinal));
            // Each exported zip must match byte for byte the one the process holds: index 0 from
            // its LAN folder, index 1 from its agent folder.
            Assert.Equal(File.ReadAllBytes(System.IO.Path.Combine(data, "lan", "jobs.zip")), File.ReadAllBytes(Path(jobs[0])));
            Assert.Equal(File.ReadAllBytes(System.IO.Path.Combine(data, "agent", "jobs.zip")), File.ReadAllBytes(Path(jobs[1])));
            Assert.Equal(File.ReadAllBytes(System.IO.Path.Combine(data, "lan", "log.zip")), File.ReadAllBytes(Path(logs[0])));
            Assert.Equal(File.ReadAllBytes(System.IO.Path.Combine(data, "agent", "log.zip")), File.ReadAllBytes(Path(logs[1])));
        }

        [Fact]
        public void ImportSettingsAndJobsReachTheScanners()
        {
            // The import window labels a section from the Turkish localization file, which Mono, having
            // no Program Files folder, reads from beside the working folder.
            string loc = Path.Combine("Selnevel Electronics", "DRScannerAdministrationTool", "ScannerLoc");
            // The folder path is relative, so it lands in the current working folder, and the
            // finally block deletes it whatever happens.
            Directory.CreateDirectory(loc);
            File.WriteAllText(Path.Combine(loc, "D19_loc_tr.json"), "{\"TIMEZONE\":\"Saat dilimi\"}");
            string zone = Dir.CreateTempFileName(".json");
            File.WriteAllText(zone, "{\"timezone\":{\"gmtoff\":\"+09:00\"}}");
            var own = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The Turkish culture is set only around the window and restored in finally, so later
            // steps run under the thread's own culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("tr-TR");
            try
            {
                using (var window = new Form_ImportScannerSetting())
                using (var ui = new UiDriver().ChooseFile(zone))
                {
                    window.Show();
                    UiDriver.Click(window, "button_Browse");
                    // The zone file has one top-level section, timezone, so the first tree node
                    // must show the TIMEZONE label from the localization file.
                    Assert.Equal("Saat dilimi", UiDriver.Field<TreeView>(window, "treeView1").Nodes[0].Text);
                }
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = own;
                Directory.Delete("Selnevel Electronics", true);
            }

            string settings = Dir.CreateTempFileName(".json");
            File.WriteAllText(settings, "{\"buzzer\":{\"volume\":3}}");
            AssertCompleted(Import(new UpdateSettingParam
            {
                ProcessType = PROCESS_TYPE.IMPORT_SCANNER_SETTING, FileName = settings, FolderPath = Path.GetDirectoryName(settings),
                UpdateType = UPDATETYPE.SETTINGFILE, UpdateSubTypeForSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_SETTING,
            }, lan, usb));
            // The LAN scanner's stored settings take the imported volume 3, and the agent must
            // receive the same file, zipped and encrypted, as upload subtype 6.
            Assert.Equal(3, (int)Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(data, "lan", "settings.json")))["buzzer"]["volume"]);
            Assert.Equal(File.ReadAllBytes(settings), Received("6", encrypted: true, zipped: true));

            string jobs = Path.Combine(output, "jobs.zip");
            File.WriteAllBytes(jobs, new byte[] { 0x50, 0x4B, 5, 6, 7, 8, 9 });
            string usbFolder = Path.GetDirectoryName(Dir.CreateTempFileName(".zip"));
            // The same bytes go in as NetworkFilePath and, copied into their own folder as
            // USB_jobs.zip, as FileName; both scanners must end up with exactly these bytes, the
            // agent's copy encrypted but not zipped.
            File.Copy(jobs, Path.Combine(usbFolder, "USB_jobs.zip"));
            AssertCompleted(Import(new UpdateSettingParam
            {
                ProcessType = PROCESS_TYPE.IMPORT_JOB, NetworkFilePath = jobs, FileName = Path.Combine(usbFolder, "USB_jobs.zip"), FolderPath = usbFolder,
                UpdateType = UPDATETYPE.SETTINGFILE, UpdateSubTypeForSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_JOB,
            }, lan, usb));
            Assert.Equal(File.ReadAllBytes(jobs), File.ReadAllBytes(Path.Combine(data, "lan", "jobs.zip")));
            Assert.Equal(File.ReadAllBytes(jobs), Received("5", encrypted: true, zipped: false));
        }

        [Fact]
        public void VersionUpAndCertificateImportReachTheScanners()
        {
            string folder = Path.GetDirectoryName(Dir.CreateTempFileName(".bin"));
            string firmware = Path.Combine(folder, "firmware.bin");
            // The byte cast keeps the low eight bits, so the 3000 bytes count 0 to 255 and wrap,
            // giving content longer than one 256-byte cycle.
            File.WriteAllBytes(firmware, Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray());
            AssertCompleted(Import(new UpdateSettingParam
            {
                ProcessType = PROCESS_TYPE.VERSION_UP, NetworkFilePath = firmware, FileName = firmware, FolderPath = folder,
                UpdateType = UPDATETYPE.VERSION_UP, UpdateSubType = UPDATESUBTYPE.LUA_FIRMWARWE,
            }, lan, usb));
            // The LAN side stores the firmware as firmware_firmware.bin; the agent gets it zipped
            // but not encrypted.
            Assert.Equal(File.ReadAllBytes(firmware), File.ReadAllBytes(Path.Combine(data, "lan", "firmware_firmware.bin")));
            Assert.Equal(File.ReadAllBytes(firmware), Received("3", encrypted: false, zipped: true));

            string certFolder = Path.GetDirectoryName(Dir.CreateTempFileName(".cer"));
            string cert = Path.Combine(certFolder, "root.cer");
            File.WriteAllText(cert, "-----BEGIN CERTIFICATE-----\nstand-in\n-----END CERTIFICATE-----\n");
            AssertCompleted(Import(new UpdateSettingParam
            {
                ProcessType = PROCESS_TYPE.IMPORT_CERTIFICATE, NetworkFilePath = cert, FileName = cert, FolderPath = certFolder, CertType = UpdateSettingParam.CERT_TYPE.ROOT,
                UpdateType = UPDATETYPE.SETTINGFILE, UpdateSubTypeForSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_CERTIFICATE,
            }, lan, usb));
            // A root certificate lands as cert_root_root.cer on the LAN side and reaches the agent
            // zipped and encrypted.
            Assert.Equal(File.ReadAllBytes(cert), File.ReadAllBytes(Path.Combine(data, "lan", "cert_root_root.cer")));
            Assert.Equal(File.ReadAllBytes(cert), Received("7", encrypted: true, zipped: true));
        }
    }
}
