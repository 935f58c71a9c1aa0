/*
 * Checks the network client against a LAN StandIn process: a refresh of two registrations of one
 * address, one with the right password and one with a wrong one, and how a request URL is built
 * from an IPv6 address. LanScanner and Registered build a loopback scanner and start the main
 * window with scanners already saved.
 */
using System.Linq;
using DRScannerAdministrationTool.ResNetworkClient;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.UI;
using Xunit;

namespace DRScannerAdministrationTool.Tests
{
    public class LanScannerTests
    {
        internal static ScannerInfo LanScanner(int port, string password)
        {
            return new ScannerInfo { IPv4 = "127.0.0.1", PortNumber = port.ToString(), ConnectionMethod = ScannerInfo.CONNECTION.LAN, Protocol = ScannerInfo.PROTOCOL.HTTP, Password = password };
        }

        /// <summary>The main window as it starts with these scanners registered.</summary>
        internal static Form_Main Registered(params ScannerInfo[] scanners)
        {
            // One window saves the list and a second one reads it back, so the returned window
            // starts as it would after a restart.
            using (var main = new Form_Main())
            {
                main.ScannerInfoList.AddRange(scanners);
                main.SaveScannerList();
            }
            var started = new Form_Main();
            started.Show();
            return started;
        }

        [Fact]
        public void RefreshStoresTheScannersDataAndShowsItsNameAndSerial_AWrongPasswordIsReportedOnItsRow()
        {
            using (new SavedScannerList())
            using (new StandIn("--lan 18080 --password secret --serial SN4711"))
            using (var main = Registered(LanScanner(18080, "secret"), LanScanner(18080, "guess")))
            {
                ScannerInfo good = main.ScannerInfoList[0], wrong = main.ScannerInfoList[1];
                // Every row is selected, so the refresh covers both registrations.
                UiDriver.Select(main, row => true);
                UiDriver.Click(main, "toolStripButton_Refresh");

                var rows = UiDriver.Rows(main);
                // Columns 0, 1, 5 and 6 of the good row show name, address, serial and status.
                Assert.Equal(new[] { "Stub LAN SN4711", "127.0.0.1", "SN4711", Properties.Resources.success }, new[] { rows[0][0], rows[0][1], rows[0][5], rows[0][6] });
                Assert.Equal("SN4711", (string)ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_HARDWARE, good.ID)["serial"]);
                Assert.NotNull(ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_SETTINGS, good.ID)["buzzer"]);

                Assert.Equal("-", rows[1][5]);
                // The wrong password leaves the serial as a dash, the status carries the client's
                // text for error code 2, and no hardware data is stored for that entry.
                Assert.Contains(new NetworkClient().ConvertErrorCodeToString(2), rows[1][6]);
                Assert.Null(ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_HARDWARE, wrong.ID));

                ScannerSettingsCtrl.RemoveScanSettingDir(good.ID);
                ScannerSettingsCtrl.RemoveScanSettingDir(wrong.ID);
            }
        }

        [Fact]
        public void RequestUrlUsesTheBracketedIPv6AddressWhenThereIsNoIPv4()
        {
            var scanner = new ScannerInfo { IPv6 = "fd00::2", PortNumber = "80" };
            // The brackets keep the colons of the IPv6 address apart from the colon before the
            // port.
            Assert.Equal("http://[fd00::2]:80/api/setting?sid=S1", new NetworkClient().CreateRequestURL(scanner, NetworkClient.SETTING, "S1"));
        }
    }
}
