/*
 * Checks scanners reached through the USB agent and the detail window. Scanners registered with
 * LanScannerTests.Registered are refreshed from the main window against StandIn processes. The
 * data ScannerSettingsCtrl stores and the main list's rows are then compared with the options
 * StandIn was given. DetailRows opens the detail window through UiDriver, copies its rows and
 * closes it, and WebMenuTests reuses it.
 */
using System.Linq;
using System.Windows.Forms;
using DRScannerAdministrationTool.ResAgentClient;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.UI;
using Xunit;

namespace DRScannerAdministrationTool.Tests
{
    public class UsbScannerTests
    {
        /// <summary>
        /// Builds a USB entry for a local agent over HTTP with basic authentication. user and
        /// password authenticate to the agent, and scannerPassword is kept apart as ScannerPW.
        /// </summary>
        internal static ScannerInfo UsbScanner(int port, string user, string password, string scannerPassword)
        {
            return new ScannerInfo
            {
                IPv4 = "127.0.0.1", PortNumber = port.ToString(), ConnectionMethod = ScannerInfo.CONNECTION.USB, Protocol = ScannerInfo.PROTOCOL.HTTP,
                AuthMethod = ScannerInfo.AUTH_METHOD.BASIC, UserName = user, Password = password, ScannerPW = scannerPassword,
            };
        }

        /// <summary>
        /// Two entries for one agent differ only in the basic password. The one with guess is
        /// refused, its row shows a failure carrying 401, and nothing is stored for it.
        /// </summary>
        [Fact]
        public void RefreshStoresTheAgentsDataAndDecryptedSettings_AWrongBasicPasswordIsReported()
        {
            using (new SavedScannerList())
            using (new StandIn("--agent 17957 --user admin --user-password adminpw --scanner-password scanpw --serial USB0815"))
            using (var main = LanScannerTests.Registered(UsbScanner(17957, "admin", "adminpw", "scanpw"), UsbScanner(17957, "admin", "guess", "scanpw")))
            {
                ScannerInfo good = main.ScannerInfoList[0], wrong = main.ScannerInfoList[1];
                // Selecting every row makes one Refresh click act on both scanners.
                UiDriver.Select(main, row => true);
                UiDriver.Click(main, "toolStripButton_Refresh");

                var stored = ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.USB_AGENT, good.ID);
                Assert.Equal("USB0815", new ProcessScannerServiceInfoForAgentClient().GetCeDeviceInfo(stored).CeDvInfoSerialNumber);
                // The settings are read back decrypted, so the buzzer volume is reached directly
                // as a number.
                Assert.Equal(1, (int)ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.USB_D19_SETTINGS, good.ID)["buzzer"]["volume"]);
                var rows = UiDriver.Rows(main);
                // Columns 0, 5 and 6 of the good scanner's row must hold these three texts.
                Assert.Equal(new[] { "Stub USB USB0815", "USB0815", Properties.Resources.success }, new[] { rows[0][0], rows[0][5], rows[0][6] });

                Assert.StartsWith(Properties.Resources.Failure, rows[1][6]);
                Assert.Contains("401", rows[1][6]);
                Assert.Null(ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.USB_AGENT, wrong.ID));

                ScannerSettingsCtrl.RemoveScanSettingDir(good.ID);
                ScannerSettingsCtrl.RemoveScanSettingDir(wrong.ID);
            }
        }

        /// <summary>The rows the main window's detail command shows for the selected scanners.</summary>
        internal static string[][] DetailRows(Form_Main main)
        {
            string[][] shown = null;
            using (var ui = new UiDriver().On<Form_DetailInfo>(f =>
            {
                shown = UiDriver.Field<ListView>(f, "listView_ScannerInfo").Items.Cast<ListViewItem>()
                    .Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray();
                f.Close();
            }))
            {
                // Done is asserted right after the click, so the step copying the rows must have
                // run; shown stays null if the window never opened.
                UiDriver.Click(main, "toolStripButton_Detail");
                Assert.True(ui.Done);
            }
            return shown;
        }

        [Fact]
        public void DetailWindowListsTheHardwareRowsOfARefreshedLanScanner()
        {
            using (new SavedScannerList())
            using (new StandIn("--lan 18082 --password pw --serial SN0042"))
            using (var main = LanScannerTests.Registered(LanScannerTests.LanScanner(18082, "pw")))
            {
                UiDriver.Select(main, row => true);
                UiDriver.Click(main, "toolStripButton_Refresh");
                string[][] shown = DetailRows(main);
                // Rows are compared by their first two cells, label and value.
                Assert.Contains(new[] { Properties.Resources.Serial_number, "SN0042" }, shown.Select(r => r.Take(2).ToArray()));
                Assert.Contains(new[] { Properties.Resources.MAIN_version, "1.2.3" }, shown.Select(r => r.Take(2).ToArray()));
                ScannerSettingsCtrl.RemoveScanSettingDir(main.ScannerInfoList[0].ID);
            }
        }
    }
}
