/*
 * Tests WebMenuClient against a StandIn process serving the web-menu host on port 18150 with job
 * password jobpw. xUnit builds a new instance for each test, so each test gets its own StandIn and
 * data folder. Dispose stops the process and deletes that folder. The StandIn keeps its jobs and
 * received firmware under the folder's webmenu subfolder, which the tests read back.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRScannerAdministrationTool.Param;
using DRScannerAdministrationTool.ResNetworkClientForS150;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.UI;
using Xunit;

namespace DRScannerAdministrationTool.Tests
{
    public sealed class WebMenuTests : IDisposable
    {
        /// <summary>
        /// A fresh folder for each instance, passed to StandIn with --data.
        /// </summary>
        private readonly string data = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));
        private readonly StandIn standIn;

        public WebMenuTests()
        {
            standIn = new StandIn($"--webmenu 18150 --scanner-password jobpw --serial WM0007 --data {data}");
        }

        public void Dispose()
        {
            standIn.Dispose();
            Directory.Delete(data, true);
        }

        /// <summary>
        /// Only the job password varies; every entry targets the StandIn's port over HTTP as a LAN
        /// scanner.
        /// </summary>
        private static ScannerInfoForTask Scanner(string jobPassword)
        {
            return new ScannerInfoForTask { IPv4 = "127.0.0.1", PortNumber = "18150", Protocol = ScannerInfo.PROTOCOL.HTTP, ConnectionMethod = ScannerInfo.CONNECTION.LAN, ScannerPW = jobPassword };
        }

        [Fact]
        public void GetScannerJobsWritesTheScannersJobs_VersionUpSendsTheFirmware()
        {
            string output = Path.GetDirectoryName(Utility.Dir.CreateTempFileName(".json"));
            var param = new ExportScannerSettingParam { OutputPath = output };
            // The jobs are written into the output folder under param.OutputFileName, and the
            // first one read back must be named Web Job.
            string result = new WebMenuClient().GetScannerJobs(Scanner("jobpw"), param);
            Assert.StartsWith(Properties.Resources.MSG_task_completed + " :", result);
            Assert.Equal("Web Job", (string)Newtonsoft.Json.Linq.JArray.Parse(File.ReadAllText(Path.Combine(output, param.OutputFileName)))[0]["name"]);

            string firmware = Path.Combine(output, "s150.bin");
            // These bytes are arbitrary; the copy the StandIn keeps must match them exactly.
            File.WriteAllBytes(firmware, new byte[] { 1, 2, 3, 250 });
            Assert.StartsWith(Properties.Resources.MSG_task_completed + " :", new WebMenuClient().VersionUp(Scanner("jobpw"), firmware));
            Assert.Equal(File.ReadAllBytes(firmware), File.ReadAllBytes(Path.Combine(data, "webmenu", "firmware_s150.bin")));
        }

        [Fact]
        public void SetScannerJobsWithAWrongJobPasswordOrTheScannersInternalCodeIsReported()
        {
            string jobs = Utility.Dir.CreateTempFileName(".json");
            File.WriteAllText(jobs, "[{\"job_id\":2,\"name\":\"New Job\"}]");
            string before = File.ReadAllText(Path.Combine(data, "webmenu", "jobs.json"));
            // A wrong job password fails with the password message and leaves the StandIn's jobs
            // file as it was.
            string result = new WebMenuClient().SetScannerJobs(Scanner("guess"), jobs);
            Assert.Equal(Properties.Resources.Failure + " : " + Properties.Resources.password, result);
            Assert.Equal(before, File.ReadAllText(Path.Combine(data, "webmenu", "jobs.json")));
            string notAList = Utility.Dir.CreateTempFileName(".json");
            // A JSON object where a list is expected is refused by the scanner, and the client
            // reports the code it returned in parentheses.
            File.WriteAllText(notAList, "{\"job_id\":2}");
            Assert.Equal(Properties.Resources.Failure + " : " + Properties.Resources.MSG_error + " (4)", new WebMenuClient().SetScannerJobs(Scanner("jobpw"), notAList));
            // With the right password and a list, the new job is written to the StandIn's jobs
            // file.
            Assert.StartsWith(Properties.Resources.MSG_task_completed + " :", new WebMenuClient().SetScannerJobs(Scanner("jobpw"), jobs));
            Assert.Contains("New Job", File.ReadAllText(Path.Combine(data, "webmenu", "jobs.json")));
        }

        [Fact]
        public void RefreshStoresTheWebMenuHardwareThatTheDetailWindowShows()
        {
            using (new SavedScannerList())
            using (var main = LanScannerTests.Registered(Scanner("jobpw")))
            {
                UiDriver.Select(main, row => true);
                UiDriver.Click(main, "toolStripButton_Refresh");
                string id = main.ScannerInfoList[0].ID;
                // Refresh stores the hardware data under LAN_D06_HARDWARE, and the detail window
                // then shows its serial number beside the SNMP location.
                Assert.Equal("WM0007", (string)ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_D06_HARDWARE, id)["serial_number"]);
                string[][] shown = UsbScannerTests.DetailRows(main);
                Assert.Contains(new[] { Properties.Resources.Serial_number, "WM0007" }, shown.Select(r => r.Take(2).ToArray()));
                Assert.Contains(new[] { Properties.Resources.SNMP_location, "stand-in rack" }, shown.Select(r => r.Take(2).ToArray()));
                ScannerSettingsCtrl.RemoveScanSettingDir(id);
            }
        }
    }
}
