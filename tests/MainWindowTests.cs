/*
 * Drives the main window and Form_AddScanner through UiDriver: a scanner added in the dialog is
 * shown, saved, read back on the next start and removed along with its data folder, and the dialog
 * refuses OK when no address is given. FillAddScanner sets the dialog's fields as a person would,
 * always choosing HTTP.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.UI;
using DRScannerAdministrationTool.Utility;
using Xunit;

namespace DRScannerAdministrationTool.Tests
{
    public class MainWindowTests
    {
        /// <summary>Fills Form_AddScanner as a person would and presses OK.</summary>
        internal static void FillAddScanner(Form_AddScanner form, string ipv4, bool lan, int port, string password = "")
        {
            UiDriver.Field<TextBox>(form, "textBox_IPv4").Text = ipv4;
            UiDriver.Field<RadioButton>(form, lan ? "radioButton_LAN" : "radioButton_USB").Checked = true;
            UiDriver.Field<RadioButton>(form, "radioButton_HTTP").Checked = true;
            UiDriver.Field<NumericUpDown>(form, "num_Port").Value = port;
            UiDriver.Field<TextBox>(form, "textBox_Password").Text = password;
            UiDriver.Click(form, "button_OK");
        }

        [Fact]
        public void AddedScannerIsListedSavedAndLoadedOnNextStart_RemoveTakesItAndItsFolder()
        {
            using (new SavedScannerList())
            {
                string id;
                using (var main = new Form_Main())
                using (var ui = new UiDriver().On<Form_AddScanner>(f => FillAddScanner(f, "127.0.0.1", true, 8080, "secret")))
                {
                    main.Show();
                    UiDriver.Click(main, "toolStripButton_Add");
                    Assert.True(ui.Done);
                    // The new row shows its address, port and LAN, with dashes in the other
                    // compared columns.
                    Assert.Equal(new[] { "-", "127.0.0.1", "-", "8080", "LAN", "-" }, UiDriver.Rows(main).Single().Take(6));
                    id = main.ScannerInfoList.Single().ID;
                }
                // The password must not appear as plain text in the saved list file, yet the next
                // start reads back secret, so it is stored in some other form.
                Assert.DoesNotContain("secret", File.ReadAllText(Form_Main.ScannerListFilePath));

                using (var main = new Form_Main())
                using (var ui = new UiDriver().Answer(DialogResult.Yes))
                {
                    main.Show();
                    ScannerInfo loaded = main.ScannerInfoList.Single();
                    Assert.Equal(id, loaded.ID);
                    Assert.Equal("secret", loaded.Password);
                    Assert.Equal(ScannerInfo.CONNECTION.LAN, loaded.ConnectionMethod);

                    // A data folder is made for the entry first, so the delete can be seen to
                    // remove it as well.
                    string dataDir = ScannerSettingsCtrl.CreateScanSettingDir(id);
                    UiDriver.Select(main, row => row[1] == "127.0.0.1");
                    UiDriver.Click(main, "toolStripButton_Delete");
                    Assert.True(ui.Done);
                    Assert.Empty(UiDriver.Rows(main));
                    Assert.False(Directory.Exists(dataDir));
                }
                // A third start sees an empty list, so the removal was saved.
                using (var main = new Form_Main())
                {
                    Assert.Empty(main.ScannerInfoList);
                }
            }
        }

        [Fact]
        public void AddScannerRefusesNoAddress()
        {
            using (var form = new Form_AddScanner())
            using (var ui = new UiDriver().Answer(DialogResult.OK))
            {
                form.Show();
                UiDriver.Click(form, "button_OK");
                Assert.True(ui.Done);
                Assert.Contains(Properties.Resources.Please_enter_the_IP_address, ui.MessageTexts.Single());
                // DialogResult stays None, so the dialog does not close after the refusal.
                Assert.Equal(DialogResult.None, form.DialogResult);
            }
        }
    }
}
