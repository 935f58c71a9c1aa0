/*
 * Drives the main window and its CSV and connection-setting dialogs through UiDriver to check how
 * scanners enter the saved list: from a CSV file, by editing an entry's address and port, and by
 * an mDNS search against the StandIn process. Each window is disposed at the end of its using
 * block, and SavedScannerList wraps each test that saves scanners.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.UI;
using Xunit;

namespace DRScannerAdministrationTool.Tests
{
    public class AddScannerTests
    {
        [Fact]
        public void CsvRowsBecomeScannersAndABadAddressIsReported()
        {
            string csv = Path.Combine(Path.GetTempPath(), "scanners-test.csv");
            // The four rows are a quoted row with lower-case lan, a blank line, a USB row with no
            // port, and a row whose IPv6 field is not an address; only the first and third may
            // become scanners.
            File.WriteAllLines(csv, new[] { "\"127.0.0.5\",\"\",\"8080\",\"lan\"", "", "127.0.0.6,,,USB", "127.0.0.7,zz::1,80,LAN" });
            // The handlers answer what the toolbar click opens: the CSV window browses to the
            // file, selects every row and imports, the single message is closed with OK, and the
            // connection dialog is accepted.
            using (new SavedScannerList())
            using (var main = new Form_Main())
            using (var ui = new UiDriver()
                .On<Form_AddScannerCSV>(f =>
                {
                    UiDriver.Click(f, "button_Browse");
                    UiDriver.Click(f, "button_SelectAll");
                    UiDriver.Click(f, "button_Import");
                })
                .ChooseFile(csv)
                .Answer(DialogResult.OK)
                .On<Form_ScannerConnectSetting>(f => UiDriver.Click(f, "button_OK")))
            {
                main.Show();
                UiDriver.Click(main, "toolStripButton_AddCSV");
                Assert.True(ui.Done);
                // Exactly one message is shown, and it names the bad IPv6 value.
                Assert.Contains("zz::1", ui.MessageTexts.Single());
                List<ScannerInfo> added = main.ScannerInfoList;
                Assert.Equal(2, added.Count);
                Assert.Equal(("127.0.0.5", "8080", ScannerInfo.CONNECTION.LAN), (added[0].IPv4, added[0].PortNumber, added[0].ConnectionMethod));
                // The empty port field ends up as 7957, and the blank line adds nothing.
                Assert.Equal(("127.0.0.6", "7957", ScannerInfo.CONNECTION.USB), (added[1].IPv4, added[1].PortNumber, added[1].ConnectionMethod));
            }
        }
    
        [Fact]
        public void ConnectionSettingsRefuseARegisteredAddressAndKeepAnEditedPort()
        {
            using (new SavedScannerList())
            {
                using (var main = LanScannerTests.Registered(new ScannerInfo { IPv4 = "127.0.0.8", PortNumber = "80" }, new ScannerInfo { IPv4 = "127.0.0.9", PortNumber = "80" }))
                using (var ui = new UiDriver()
                    .On<Form_ScannerConnectSetting>(f =>
                    {
                        // The other registered address is tried first and must be refused with one
                        // message; the handler then goes on with the same dialog, so it stays open
                        // after the refusal.
                        UiDriver.Field<TextBox>(f, "textBox_IPv4").Text = "127.0.0.8";
                        UiDriver.Click(f, "button_OK");
                        UiDriver.Field<TextBox>(f, "textBox_IPv4").Text = "127.0.0.9";
                        UiDriver.Field<NumericUpDown>(f, "num_Port").Value = 9090;
                        UiDriver.Click(f, "button_OK");
                    })
                    .Answer(DialogResult.OK))
                {
                    UiDriver.Select(main, row => row[1] == "127.0.0.9");
                    UiDriver.Click(main, "toolStripButton_ConnectSetting");
                    Assert.True(ui.Done);
                    Assert.Contains(Properties.Resources.This_IP_address_has_already_been_added + "\r\n127.0.0.8", ui.MessageTexts.Single());
                }
                // A fresh main window reads the list back, so the edited port 9090 must have been
                // saved and the first entry left at 80.
                using (var main = new Form_Main())
                {
                    Assert.Equal(new[] { "80", "9090" }, main.ScannerInfoList.Select(s => s.PortNumber));
                }
            }
        }

        /// <summary>Needs the stand-in's announcer, so it runs inside stubs/isolated.sh's namespace.</summary>
        [Fact]
        public void MdnsSearchFindsTheStandInsTwoScanners()
        {
            using (new StandIn("--mdns"))
            {
                var found = new List<ScannerInfoFormDNS>();
                Assert.True(new WebApiClient().GetHostList(found));
                // OrderBy makes the check independent of the order in which the two scanners are
                // found.
                Assert.Equal(new[] { "127.0.0.2 STUB0001 Stub Scanner A fd00::2", "127.0.0.3 STUB0002 Stub Scanner B -" },
                    found.Select(s => string.Join(" ", s.IPv4, s.SerialNumber, s.DeviceName, s.IPv6)).OrderBy(s => s));
            }
        }
    }
}
