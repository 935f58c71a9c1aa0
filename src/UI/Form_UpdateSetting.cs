/*
 * Collects the inputs for either a version upgrade or a job import, depending on the UPDATETYPE
 * given to the constructor. The constructor fills the sub-type combo box and enables the USB and
 * network sections. The two browse handlers pick files, and Button_BrowseFolder_Click also checks
 * signed executables through CheckEXEProperty. Button_OK_Click checks that each enabled section
 * has a file, copies the paths and the chosen sub-type into ProcessInfo, and sets DialogResult.OK.
 * UpdateSubItem pairs each combo entry's display text with its numeric sub-type ID.
 */
using System;
using System.Windows.Forms;
using DRScannerAdministrationTool.Param;
using DRScannerAdministrationTool.ResAgentClient;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using DRScannerAdministrationTool.Properties;
using System.Drawing;
using System.ComponentModel;
using DRScannerAdministrationTool.Utility;

namespace DRScannerAdministrationTool.UI
{
    public partial class Form_UpdateSetting : Form
    {
        /// <summary>
        /// Holds the dialog's result; Button_OK_Click fills in the paths and sub-type, so it is
        /// only complete after OK succeeds.
        /// </summary>
        public UpdateSettingParam ProcessInfo;
        public bool ImportToUSBScanner { get; set; }
        public bool ImportToNetworkScanenr { get; set; }

        /// <summary>
        /// The two flags decide which sections are active; a section that is turned off skips the
        /// empty-path check in Button_OK_Click.
        /// </summary>
        public Form_UpdateSetting(UPDATETYPE updateType, bool importToUSBScanner, bool importToNetworkScanenr)
        {
            InitializeComponent();

            try
            {
                // ProcessInfo must exist before InitializeLocalize, which switches on
                // ProcessInfo.UpdateType and sets ProcessType.
                ProcessInfo = new UpdateSettingParam() { UpdateType = updateType, Password = "" };
                ImportToUSBScanner = importToUSBScanner;
                ImportToNetworkScanenr = importToNetworkScanenr;

                Font = Program.UIFont;
                InitializeLocalize();
                // Selecting index 0 only works after InitializeLocalize has added the items, so
                // the first sub-type is always the default.
                comboBox_SubType.SelectedIndex = 0;

                // The file text boxes are read-only, so turning off a browse button leaves that
                // path empty for the whole session.
                button_BrowseFile.Enabled = ImportToNetworkScanenr;
                button_BrowseFolder.Enabled = ImportToUSBScanner;
                comboBox_SubType.Enabled = ImportToUSBScanner;
                label_Type.Enabled = ImportToUSBScanner;

            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }

        }

        /// <summary>
        /// Besides translating captions, sets the combo contents and ProcessType for the update
        /// type, which the later handlers branch on.
        /// </summary>
        private void InitializeLocalize()
        {
            switch (ProcessInfo.UpdateType)
            {
                case UPDATETYPE.VERSION_UP:
                    {
                        Text = Resources.Version_upgrade;
                        label_Type.Text = Resources.Types_of_software_to_be_upgraded;
                        // Each item stores its enum value as an int ItemID; the handlers cast it
                        // back to UPDATESUBTYPE or UPDATESUBTYPE_SETTING_FILE depending on the
                        // mode.
                        comboBox_SubType.Items.Add(new UpdateSubItem(Resources.driver, (int)UPDATESUBTYPE.DRIVER));
                        comboBox_SubType.Items.Add(new UpdateSubItem(Resources.application, (int)UPDATESUBTYPE.APPLICATION));
                        comboBox_SubType.Items.Add(new UpdateSubItem(Resources.firmware, (int)UPDATESUBTYPE.FIRMWARWE));
                        comboBox_SubType.Items.Add(new UpdateSubItem(Resources.Firmware_for_D19, (int)UPDATESUBTYPE.LUA_FIRMWARWE));
                        ProcessInfo.ProcessType = PROCESS_TYPE.VERSION_UP;
                        break;
                    }
                case UPDATETYPE.SETTINGFILE:
                    {
                        Text = Resources.Import_jobs;
                        label_Type.Text = Resources.Types_of_jobs_to_import;
                        // The first entry stays a fixed literal rather than a resource string, so
                        // it is the same in every language.
                        comboBox_SubType.Items.Add(new UpdateSubItem("CaptureOnTouch", (int)UPDATESUBTYPE_SETTING_FILE.CAPTUREONTOUCH));
                        comboBox_SubType.Items.Add(new UpdateSubItem(Resources.Scanner, (int)UPDATESUBTYPE_SETTING_FILE.SCANNER_JOB));
                        ProcessInfo.ProcessType = PROCESS_TYPE.IMPORT_JOB;
                        break;
                    }
            }

            groupBox_Network.Text = Resources.Target_Scanner_LAN;
            groupBox_USB.Text = Resources.Target_Scanner_USB;

            label_NetworkFile.Text = Resources.File_name1;
            // Both sections share one caption, even though the USB side is reached through
            // button_BrowseFolder.
            label_USBFile.Text = Resources.File_name1;
            button_BrowseFile.Text = Resources.Reference1;
            button_BrowseFolder.Text = Resources.Reference;
            button_OK.Text = Resources.OK;
            button_Cancel.Text = Resources.Cancel;
        }

        private void Button_BrowseFile_Click(object sender, EventArgs e)
        {
            try
            {
                string filter;
                // The network side only uses the update type, not the sub-type: .bin files for
                // upgrades, .zip files for job imports.
                if (ProcessInfo.UpdateType == UPDATETYPE.VERSION_UP)
                    filter = Resources.Import_file + "(*.bin)|*.bin;";
                else
                    filter = Resources.Import_file + "(*.zip)|*.zip;";

                OpenFileDialog ofd = new OpenFileDialog
                {
                    FileName = "",
                    Filter = filter,
                    FilterIndex = 0,
                    Title = Resources.File_selection,
                    RestoreDirectory = true
                };
                // If the dialog is cancelled, the earlier path stays in the text box.
                if (ofd.ShowDialog() == DialogResult.OK)
                    textBox_FileName.Text = ofd.FileName;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Picks a single file for the USB side, not a folder; the filter depends on both the
        /// update type and the selected sub-type.
        /// </summary>
        private void Button_BrowseFolder_Click(object sender, EventArgs e)
        {
            try
            {
                string filter;
                if (ProcessInfo.UpdateType == UPDATETYPE.VERSION_UP)
                {
                    // For upgrades, only LUA_FIRMWARWE takes a .bin file; DRIVER, APPLICATION and
                    // FIRMWARWE expect .exe installers.
                    if (((UpdateSubItem)comboBox_SubType.SelectedItem).ItemID == (int)UPDATESUBTYPE.LUA_FIRMWARWE)
                        filter = Resources.Import_file + "(*.bin)|*.bin;";
                    else
                        filter = Resources.EXE_file + "(*.exe)|*.exe;";
                }
                else
                {
                    switch ((UPDATESUBTYPE_SETTING_FILE)((UpdateSubItem)comboBox_SubType.SelectedItem).ItemID)
                    {
                        case UPDATESUBTYPE_SETTING_FILE.SCANNER_JOB:
                            filter = Resources.Import_file + "(*.zip)|*.zip;";
                            break;
                        case UPDATESUBTYPE_SETTING_FILE.CAPTUREONTOUCH:
                            filter = Resources.Import_file + "(*.cot)|*.cot;";
                            break;
                        // Any other job sub-type ID allows both extensions through a two-pattern
                        // filter.
                        default:
                            filter = Resources.Import_file + "(*.zip, *.cot)|*.zip;*.cot;";
                            break;
                    }
                }

                OpenFileDialog ofd = new OpenFileDialog
                {
                    FileName = "",
                    Filter = filter,
                    FilterIndex = 0,
                    Title = Resources.File_selection,
                    RestoreDirectory = true
                };
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    if (ProcessInfo.UpdateType == UPDATETYPE.VERSION_UP)
                    {
                        // Only the three .exe sub-types are checked; LUA_FIRMWARWE .bin files are
                        // accepted without checking.
                        switch ((UPDATESUBTYPE)((UpdateSubItem)comboBox_SubType.SelectedItem).ItemID)
                        {
                            case UPDATESUBTYPE.DRIVER:
                            case UPDATESUBTYPE.APPLICATION:
                            case UPDATESUBTYPE.FIRMWARWE:
                                if (!CheckEXEProperty(ofd.FileName))
                                {
                                    MessageBox.Show(Resources.MSG_error_unsuport_file);
                                    // Returning here keeps the previous textBox_FolderName value,
                                    // so a rejected file never reaches ProcessInfo.
                                    return;
                                }
                                break;
                        }
                    }

                    textBox_FolderName.Text = ofd.FileName;
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns true if the file's signer subject or its version-resource CompanyName contains
        /// the marker text, compared in upper case.
        /// </summary>
        private bool CheckEXEProperty(string FilePath)
        {
            bool result = false;
            try
            {
                string subjectCN;
                // An unsigned file makes CreateFromSignedFile throw; the inner catch only logs it,
                // so checking falls through to the version-info test.
                try
                {
                    subjectCN = X509Certificate.CreateFromSignedFile(FilePath).Subject.ToUpper();
                    Program.WriteLogOperation(string.Format("CheckEXEProperty subject = {0}", subjectCN));
                    if (subjectCN.Contains("SELNEVEL"))                        
                        return true;
                }
                catch (Exception ex)
                {
                    Program.WriteLogException(ex);
                }

                // A file with no CompanyName gives null here, ToUpper throws, and the outer catch
                // leaves result false.
                string company = System.Diagnostics.FileVersionInfo.GetVersionInfo(FilePath).CompanyName.ToUpper();
                Program.WriteLogOperation(string.Format("CheckEXEProperty CompayName = {0}", company));
                if (company.Contains("SELNEVEL"))                        
                    result = true;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
            return result;
        }

        private void Button_OK_Click(object sender, EventArgs e)
        {
            try
            {
                Program.WriteLogOperation(MethodBase.GetCurrentMethod().Name);
                // Leaving DialogResult unset on these early returns keeps the modal dialog open so
                // the user can pick the missing file.
                if (ImportToUSBScanner && string.IsNullOrWhiteSpace(textBox_FolderName.Text))
                {
                    string message = Resources.Select_file_forUSB;
                    string title = Resources.confirmation;
                    MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (ImportToNetworkScanenr && string.IsNullOrWhiteSpace(textBox_FileName.Text))
                {
                    string message = Resources.Select_file_forLAN;
                    string title = Resources.confirmation;
                    MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                ProcessInfo.ProcessName = Text;
                ProcessInfo.NetworkFilePath = textBox_FileName.Text;
                // Job imports copy the USB file into a new random temp folder. For example,
                // C:\jobs\a.zip becomes <temp>\<random>\USB_a.zip, and FolderPath is that folder.
                if (ProcessInfo.ProcessType == PROCESS_TYPE.IMPORT_JOB)
                {
                    string tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    Directory.CreateDirectory(tempFolder);

                    string usbfile = "";
                    if (textBox_FolderName.Text.Length > 0)
                    {
                        usbfile = Path.Combine(tempFolder, "USB_" + Path.GetFileName(textBox_FolderName.Text));
                        // The third argument (true) allows overwriting; the folder is new, so this
                        // only matters if the names clash.
                        File.Copy(textBox_FolderName.Text, usbfile, true);
                    }
                    // FolderPath is set to the temp folder even when no USB file was chosen;
                    // FileName is then empty.
                    ProcessInfo.FileName = usbfile;
                    ProcessInfo.FolderPath = tempFolder;
                    
                }
                else
                {
                    // Upgrades use the chosen path in place; if no USB file was picked, FileName
                    // and FolderPath keep whatever UpdateSettingParam started with.
                    if (textBox_FolderName.Text.Length > 0)
                    {
                        ProcessInfo.FileName = textBox_FolderName.Text;                        
                        ProcessInfo.FolderPath = Path.GetDirectoryName(textBox_FolderName.Text);
                    }
                }

                if (ProcessInfo.ProcessType == PROCESS_TYPE.IMPORT_JOB)                    
                {
                    ProcessInfo.UpdateSubTypeForSettingsFile = (UPDATESUBTYPE_SETTING_FILE)((UpdateSubItem)comboBox_SubType.SelectedItem).ItemID;
                }
                else if (ProcessInfo.ProcessType == PROCESS_TYPE.VERSION_UP)
                {
                    ProcessInfo.UpdateSubType = (UPDATESUBTYPE)((UpdateSubItem)comboBox_SubType.SelectedItem).ItemID;
                }

                // Setting DialogResult closes the modal dialog and returns OK to ShowDialog.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        private void Button_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                Program.WriteLogOperation(MethodBase.GetCurrentMethod().Name);
                // button_Cancel already has DialogResult.Cancel, so Close returns Cancel to
                // ShowDialog.
                Close();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }


        private void Form_UpdateSetting_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            try
            {
                // Cancelling the event stops the form from entering the pointer-based context-help
                // mode; instead, a help page is opened for the current ProcessType.
                e.Cancel = true;
                if (ProcessInfo.ProcessType == PROCESS_TYPE.IMPORT_JOB)
                    ZallaRel.ShowHelpUsingBrowser("scantoolwin_021.html");
                else if (ProcessInfo.ProcessType == PROCESS_TYPE.VERSION_UP)
                    ZallaRel.ShowHelpUsingBrowser("scantoolwin_020.html");

            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }
    }
    /// <summary>
    /// The combo box shows each item through ToString, so ItemName is what the user sees while
    /// ItemID carries the value.
    /// </summary>
    class UpdateSubItem
    {
        public int ItemID { get; set; }
        public string ItemName { get; set; }
        public UpdateSubItem(string Name, int ID)
        {
            ItemID = ID;
            ItemName = Name;
        }

        public override string ToString()
        {
            return ItemName;
        }
    }
}
