/*
 * Keeps the registered scanners in ScannerList.json, with their Password and ScannerPW values
 * encrypted, and shows one list row per scanner. It also runs the toolbar commands on the selected
 * rows. In interactive mode the list is loaded and shown when the form is built; in any other
 * RunMode the window only runs a task file on the first idle event and then exits. Each command
 * goes through RunCommand, which logs the command and shows any exception as a message. Adding or
 * refreshing scanners stores each scanner's fetched data with ScannerSettingsCtrl, keyed by
 * scanner ID, and copies the name and serial number back into its ScannerInfo. Exports and imports
 * build a parameter object and hand it, with the selection, to Form_Confirmation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using Newtonsoft.Json.Linq;

using DRScannerAdministrationTool.Utility;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.Param;
using DRScannerAdministrationTool.Properties;
using DRScannerAdministrationTool.ResAgentClient;
using DRScannerAdministrationTool.ResNetworkClient;
using DRScannerAdministrationTool.ScannerPropertyD19;

namespace DRScannerAdministrationTool.UI
{
    /// <summary>
    /// The main window: the registered scanners, kept in one file under Dir.SaveDataFileDir, and
    /// the commands on them.
    /// </summary>
    public partial class Form_Main : Form
    {
        /// <summary>
        /// Key the stored passwords are encrypted with, as in the task files.
        /// </summary>
        private const string PasswordAesKey = Form_RegistTask.PasswordAesKey;

        /// <summary>
        /// The ScannerInfo properties that are stored encrypted.
        /// </summary>
        private static readonly string[] EncryptedProperties = { "Password", "ScannerPW" };

        /// <summary>
        /// 登録済みスキャナー
        /// </summary>
        public List<ScannerInfo> ScannerInfoList { get; private set; } = new List<ScannerInfo>();

        /// <summary>
        /// The last refresh's outcome of each scanner, by ID (not stored).
        /// </summary>
        private readonly Dictionary<string, string> RefreshResults = new Dictionary<string, string>();

        /// <summary>
        /// Static and recomputed on every read, so it follows Dir.SaveDataFileDir. LoadScannerList
        /// and SaveScannerList both use it, so the read and write paths always match.
        /// </summary>
        public static string ScannerListFilePath
        {
            get { return Path.Combine(Dir.SaveDataFileDir, "ScannerList.json"); }
        }

        /// <summary>
        /// RunMode 0 is the interactive window. Any other value skips loading the list and defers
        /// the task run until the message loop is idle.
        /// </summary>
        public Form_Main()
        {
            InitializeComponent();
            InitializeLocalize();

            // Loading here is not wrapped in a try, so an unreadable or malformed list file throws
            // out of the constructor.
            if (Program.RunMode == 0)
            {
                LoadScannerList();
                ShowScannerList();
            }
            else
            {
                // Windowless run of the task file named on the command line, once the message
                // loop has started; then the program ends.
                Application.Idle += RunTask;
            }
        }

        /// <summary>
        /// Application.Idle is raised again each time the queue empties, so the handler removes
        /// itself first. That way the task runs exactly once.
        /// </summary>
        private void RunTask(object sender, EventArgs e)
        {
            Application.Idle -= RunTask;
            try
            {
                new TaskProcessMain().TaskProcess();
            }
            finally
            {
                // Called from finally, so the program still ends when TaskProcess throws; the
                // exception then continues up from this handler.
                Application.Exit();
            }
        }

        /// <summary>
        /// ローカライズ
        /// </summary>
        private void InitializeLocalize()
        {
            // Program.UIFont may be null, in which case the designer's font stays. The font is set
            // before the texts are assigned.
            this.Font = Program.UIFont ?? this.Font;
            this.Text = Resources.DR_scanner_management_tool;

            toolStripButton_Add.Text = Resources.Add_a_scanner;
            toolStripButton_Delete.Text = Resources.Delete;
            toolStripButton_AddCSV.Text = Resources.Add_scanners_from_CSV_file;
            toolStripButton_AddMDNS.Text = Resources.Add_scanners_using_mDNS;
            toolStripButton_ConnectSetting.Text = Resources.Connection_settings;
            toolStripButton_Refresh.Text = Resources.Scanner_information;
            toolStripButton_Detail.Text = Resources.See_detailed_information;
            toolStripButton_ExportSetting.Text = Resources.Export_scanner_settings;
            toolStripButton_ExportJob.Text = Resources.Export_jobs;
            toolStripButton_ExportLog.Text = Resources.Export_logs;
            toolStripButton_ImportSetting.Text = Resources.Import_scanner_settings;
            toolStripButton_ImportJob.Text = Resources.Import_jobs;
            toolStripButton_ImportCertificate.Text = Resources.Import_certificate;
            toolStripButton_VersionUp.Text = Resources.Version_upgrade;
            toolStripButton_TaskLogs.Text = Resources.Task_result;

            columnHeader_DeviceName.Text = Resources.Scanner_name;
            columnHeader_IPv4.Text = Resources.IP_address_IPv4;
            columnHeader_IPv6.Text = Resources.IP_address_IPv6;
            columnHeader_Port.Text = Resources.Port_number;
            columnHeader_Connection.Text = Resources.Connection_method;
            columnHeader_SerialNumber.Text = Resources.Serial_number;
            columnHeader_Result.Text = Resources.Result;
        }

        /// <summary>
        /// Application.ApplicationExit (RunMode 1)
        /// </summary>
        public void OnApplicationExit(object sender, EventArgs e)
        {
            // Logs this method's own name, "OnApplicationExit", as the operation record.
            Program.WriteLogOperation(System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        #region 登録済みスキャナー

        /// <summary>
        /// Reads the registered scanners; a missing file is an empty list.
        /// </summary>
        public void LoadScannerList()
        {
            // The list is replaced by a new instance, not cleared. References taken earlier, such
            // as rows' Tags or a list passed to a dialog, point to the old objects after a reload.
            ScannerInfoList = new List<ScannerInfo>();
            if (!File.Exists(ScannerListFilePath))
            {
                return;
            }

            // The file is a JSON array of scanner objects, in the shape SaveScannerList writes.
            // Each element must be an object, or the cast throws.
            foreach (JObject jScanner in JArray.Parse(File.ReadAllText(ScannerListFilePath)))
            {
                foreach (string name in EncryptedProperties)
                {
                    // Decrypted in the JObject before conversion, so ScannerInfo only ever
                    // receives the plain values.
                    jScanner[name] = COTCrypt.DecryptString((string)jScanner[name], PasswordAesKey);
                }
                ScannerInfoList.Add(jScanner.ToObject<ScannerInfo>());
            }
        }

        /// <summary>
        /// Writes the registered scanners, passwords encrypted.
        /// </summary>
        public void SaveScannerList()
        {
            JArray jList = new JArray();
            foreach (ScannerInfo scannerInfo in ScannerInfoList)
            {
                // Serialized first, then the encrypted fields are overwritten in the JObject. The
                // ScannerInfo objects in memory keep their plain values.
                JObject jScanner = JObject.FromObject(scannerInfo);
                foreach (string name in EncryptedProperties)
                {
                    // A null value is encrypted as an empty string, so the stored field is never
                    // null.
                    jScanner[name] = COTCrypt.EncryptString((string)jScanner[name] ?? "", PasswordAesKey);
                }
                jList.Add(jScanner);
            }
            // The whole file is rewritten on each save; there is no merge with what is on disk.
            File.WriteAllText(ScannerListFilePath, jList.ToString());
        }

        /// <summary>
        /// One row a scanner, in the order of the list.
        /// </summary>
        private void ShowScannerList()
        {
            // The selection is captured before Items.Clear drops it. Rows whose ScannerInfo is in
            // the captured list are selected again.
            List<ScannerInfo> selected = SelectedScanners;
            listView_Scanner.BeginUpdate();
            listView_Scanner.Items.Clear();
            for (int i = 0; i < ScannerInfoList.Count; i++)
            {
                ScannerInfo scannerInfo = ScannerInfoList[i];
                // RowIndex is renumbered on every redraw. For example, after deleting the first of
                // three scanners, the former third one gets RowIndex 1.
                scannerInfo.RowIndex = i;
                // The Result column comes from RefreshResults, which lives only in memory. A
                // scanner not refreshed since start shows an empty cell.
                ListViewItem item = new ListViewItem(new string[] {
                    scannerInfo.DeviceName, scannerInfo.IPv4, scannerInfo.IPv6, scannerInfo.PortNumber,
                    scannerInfo.ConnectionMethod.ToString(), scannerInfo.SerialNumber,
                    RefreshResults.TryGetValue(scannerInfo.ID, out string result) ? result : "" });
                // The Tag holds the list's own ScannerInfo object. SelectedScanners returns these,
                // so commands change the registered entries directly.
                item.Tag = scannerInfo;
                listView_Scanner.Items.Add(item).Selected = selected.Contains(scannerInfo);
            }
            listView_Scanner.EndUpdate();
        }

        /// <summary>
        /// The scanners of the selected rows.
        /// </summary>
        public List<ScannerInfo> SelectedScanners
        {
            // Returns an empty list, never null, when nothing is selected. The order follows the
            // ListView's selected items.
            get { return listView_Scanner.SelectedItems.Cast<ListViewItem>().Select(item => (ScannerInfo)item.Tag).ToList(); }
        }

        /// <summary>
        /// Adds scanners to the list, saves and shows it.
        /// </summary>
        private void AddScanners(List<ScannerInfo> scannerInfos)
        {
            // Nothing here checks whether a scanner is already registered, so adding the same
            // scanner twice gives two entries.
            ScannerInfoList.AddRange(scannerInfos);
            // Saved before the refresh so the new entries persist even if every refresh fails.
            // RefreshScanners saves again with the fetched names and serials.
            SaveScannerList();
            RefreshScanners(scannerInfos);
        }

        /// <summary>
        /// Reads each scanner's information into its data folder and shows its name, serial
        /// number and outcome; a scanner that fails is reported on its row.
        /// </summary>
        private void RefreshScanners(List<ScannerInfo> scannerInfos)
        {
            // Everything below runs synchronously on the UI thread, so the window does not respond
            // until all scanners are done. The finally block restores the cursor even if saving or
            // showing throws.
            Cursor = Cursors.WaitCursor;
            try
            {
                foreach (ScannerInfo scannerInfo in scannerInfos)
                {
                    try
                    {
                        // Any connection method other than LAN takes the USB agent path.
                        if (scannerInfo.ConnectionMethod == ScannerInfo.CONNECTION.LAN)
                        {
                            RefreshLanScanner(scannerInfo);
                        }
                        else
                        {
                            RefreshUsbScanner(scannerInfo);
                        }
                        // Success is recorded only when the whole refresh of this scanner returned
                        // without throwing.
                        RefreshResults[scannerInfo.ID] = Resources.success;
                    }
                    catch (Exception ex)
                    {
                        // Each scanner's exception is caught here, so one failing scanner does not
                        // stop the rest. Its row then reads, for example, "Failure : " followed by
                        // the exception message.
                        Program.WriteLogException(ex);
                        RefreshResults[scannerInfo.ID] = string.Format("{0} : {1}", Resources.Failure, ex.Message);
                    }
                }
                // Saved even when every scanner failed. A scanner that failed part way may already
                // have a changed name or serial.
                SaveScannerList();
                ShowScannerList();
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The LAN scanner's resources, each stored under the data type Form_DetailInfo reads.
        /// </summary>
        private static readonly Dictionary<ScannerSettingsCtrl.DATA_TYPE, string> LanResources = new Dictionary<ScannerSettingsCtrl.DATA_TYPE, string>
        {
            { ScannerSettingsCtrl.DATA_TYPE.LAN_HARDWARE, NetworkClient.HARDWARE },
            { ScannerSettingsCtrl.DATA_TYPE.LAN_DEVICE, NetworkClient.DEVICE },
            { ScannerSettingsCtrl.DATA_TYPE.LAN_SCANCOUNT, NetworkClient.SCANCOUNT },
            { ScannerSettingsCtrl.DATA_TYPE.LAN_ROLLERCOUNT, NetworkClient.ROLLER },
            { ScannerSettingsCtrl.DATA_TYPE.LAN_VERSION, NetworkClient.VERSION },
            { ScannerSettingsCtrl.DATA_TYPE.LAN_NW_V4, NetworkClient.NETWORK_V4 },
            { ScannerSettingsCtrl.DATA_TYPE.LAN_NW_V6, NetworkClient.NETWORK_V6 },
        };

        /// <summary>
        /// Pings first, then tries the web menu. If the web menu answers, only its hardware data is
        /// stored. Otherwise each D19 resource, the settings and the localize data are fetched and
        /// stored, and the name and serial are read from the stored device and hardware data.
        /// </summary>
        private void RefreshLanScanner(ScannerInfo scannerInfo)
        {
            ProcessSettingForNetworkClient client = new ProcessSettingForNetworkClient();
            // An unreachable scanner fails before any stored data is touched, with PING_Failed as
            // the row's message.
            if (!client.PingCheck(scannerInfo))
            {
                throw new Exception(Resources.PING_Failed);
            }
            // The second family answers on its web menu; its hardware data routes it to WebMenuClient.
            ResNetworkClientForS150.WebApiClient webMenu = new ResNetworkClientForS150.WebApiClient { ServerUrl = ResNetworkClientForS150.WebMenuClient.CreateURL(scannerInfo, ResNetworkClientForS150.WebMenuClient.DEVICE) };
            // A failed GET or an empty body falls through to the D19 path, without an error.
            if (webMenu.GET() && webMenu.RespBodyStr != null)
            {
                JObject hardware = JObject.Parse(webMenu.RespBodyStr);
                ScannerSettingsCtrl.Save_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_D06_HARDWARE, scannerInfo.ID, hardware);
                // A missing "product_id" or "serial_number" key casts to null, so the row shows an
                // empty cell.
                scannerInfo.DeviceName = (string)hardware["product_id"];
                scannerInfo.SerialNumber = (string)hardware["serial_number"];
                return;
            }
            // Removes hardware data left by an earlier web-menu answer, so the scanner is no
            // longer routed as the second family.
            ScannerSettingsCtrl.Delete_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_D06_HARDWARE, scannerInfo.ID);

            foreach (KeyValuePair<ScannerSettingsCtrl.DATA_TYPE, string> resource in LanResources)
            {
                // Resources are fetched and saved one at a time. If one fetch throws, the
                // resources saved before it stay stored and the rest keep their previous data.
                ScannerSettingsCtrl.Save_Data(resource.Key, scannerInfo.ID, client.GetInfoFromD19(scannerInfo, resource.Value));
            }
            ScannerSettingsCtrl.Save_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_SETTINGS, scannerInfo.ID, client.GetSetting(scannerInfo));
            // The language passed is the two-letter code of the current UI culture, for example
            // "ja" under a Japanese culture.
            ScannerSettingsCtrl.Save_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_D19_LOCALIZE, scannerInfo.ID,
                new ProcessLocalizeForNetworkClient().GetLocalize(scannerInfo, Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName));

            // Name and serial are read back from the data just saved, not from the fetch results.
            scannerInfo.DeviceName = ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_DEVICE, scannerInfo.ID).ToObject<Device>().Name;
            scannerInfo.SerialNumber = ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_HARDWARE, scannerInfo.ID).ToObject<Hardware>().Serial;
        }

        /// <summary>
        /// The agent's service information (USB_AGENT), and the scanner's settings and localize
        /// files, exported through the agent (USB_D19_SETTINGS, USB_D19_LOCALIZE).
        /// </summary>
        private void RefreshUsbScanner(ScannerInfo scannerInfo)
        {
            ProcessScannerServiceInfoForAgentClient client = new ProcessScannerServiceInfoForAgentClient();
            // The agent's reply must be JSON, or JObject.Parse throws and the scanner is reported
            // as failed.
            JObject serviceInfo = JObject.Parse(client.GETRequest(client.CreateRequestURL(scannerInfo, AgentClient.SCANNERSERVICE_INFO_SCANNER), scannerInfo));
            ScannerSettingsCtrl.Save_Data(ScannerSettingsCtrl.DATA_TYPE.USB_AGENT, scannerInfo.ID, serviceInfo);

            // Only the folder of a fresh temp file name is used, as the export output folder. The
            // finally block deletes that folder with all its contents, even when an export fails.
            string folder = Path.GetDirectoryName(Dir.CreateTempFileName(".json"));
            try
            {
                ProcessScannerSettingFileForAgentClient settingFile = new ProcessScannerSettingFileForAgentClient();
                foreach (var export in new[] {
                    (PROCESS_TYPE.EXPORT_SCANNER_SETTING, ScannerSettingsCtrl.DATA_TYPE.USB_D19_SETTINGS),
                    (PROCESS_TYPE.EXPORT_LOC, ScannerSettingsCtrl.DATA_TYPE.USB_D19_LOCALIZE) })
                {
                    // The file name is the data type's enum name plus ".json", for example
                    // "USB_D19_SETTINGS.json". Save_Data then reads it back from the same folder.
                    ExportScannerSettingParam param = new ExportScannerSettingParam { OutputPath = folder, OutputFileName = export.Item2 + ".json" };
                    settingFile.ExportScannerFile(scannerInfo, export.Item1, param, true);
                    // If the export did not write the file, ReadAllText throws and the refresh of
                    // this scanner fails.
                    ScannerSettingsCtrl.Save_Data(export.Item2, scannerInfo.ID, JObject.Parse(File.ReadAllText(Path.Combine(folder, param.OutputFileName))));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }

            // Name and serial come from the service info fetched at the start, not from the
            // exported files.
            ScannerAgentProperty.CeDeviceInfo device = client.GetCeDeviceInfo(serviceInfo);
            scannerInfo.DeviceName = device.CeDvInfoDeviceName;
            scannerInfo.SerialNumber = device.CeDvInfoSerialNumber;
        }

        #endregion

        #region イベント処理メソッド

        /// <summary>
        /// スキャナー追加
        /// </summary>
        private void ToolStripButton_Add_Click(object sender, EventArgs e)
        {
            RunCommand(() =>
            {
                using (Form_AddScanner form = new Form_AddScanner())
                {
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        // The single scanner from the dialog goes through the same add, save and
                        // refresh path as a list from CSV or mDNS.
                        AddScanners(new List<ScannerInfo> { form._ScannerInfo });
                    }
                }
            });
        }

        /// <summary>
        /// CSVファイルからスキャナー追加
        /// </summary>
        private void ToolStripButton_AddCSV_Click(object sender, EventArgs e)
        {
            RunCommand(() =>
            {
                using (Form_AddScannerCSV form = new Form_AddScannerCSV())
                {
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        AddScanners(form.ScannerInfoList);
                    }
                }
            });
        }

        /// <summary>
        /// mDNSでスキャナー探索
        /// </summary>
        private void ToolStripButton_AddMDNS_Click(object sender, EventArgs e)
        {
            RunCommand(() =>
            {
                using (Form_AddScannerMDNS form = new Form_AddScannerMDNS())
                {
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        AddScanners(form.ScannerInfoList);
                    }
                }
            });
        }

        /// <summary>
        /// 選択したスキャナーの接続設定
        /// </summary>
        private void ToolStripButton_ConnectSetting_Click(object sender, EventArgs e)
        {
            RunCommand(() =>
            {
                // A null result means the user was already warned, so the command just ends.
                List<ScannerInfo> selected = SelectedScannersOrWarn();
                if (selected == null)
                {
                    return;
                }

                // The dialog edits the registered entries in place: they are saved on OK and
                // read again from the file otherwise.
                using (Form_ScannerConnectSetting form = new Form_ScannerConnectSetting(selected, ScannerInfoList))
                {
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        SaveScannerList();
                    }
                    else
                    {
                        LoadScannerList();
                    }
                }
                // Redrawn on both OK and Cancel, so the rows match whichever state was saved or
                // reloaded.
                ShowScannerList();
            });
        }

        /// <summary>
        /// 選択したスキャナーの情報を取得する
        /// </summary>
        private void ToolStripButton_Refresh_Click(object sender, EventArgs e)
        {
            RunCommand(() =>
            {
                List<ScannerInfo> selected = SelectedScannersOrWarn();
                if (selected == null)
                {
                    return;
                }
                // Only the selected scanners are refreshed; other rows keep their last result.
                RefreshScanners(selected);
            });
        }

        /// <summary>
        /// 選択したスキャナーの詳細情報
        /// </summary>
        private void ToolStripButton_Detail_Click(object sender, EventArgs e)
        {
            RunCommand(() =>
            {
                List<ScannerInfo> selected = SelectedScannersOrWarn();
                if (selected == null)
                {
                    return;
                }
                // The detail form gets the selected list entries themselves, not copies.
                using (Form_DetailInfo form = new Form_DetailInfo(selected))
                {
                    form.ShowDialog(this);
                }
            });
        }

        #region エクスポート・インポート

        /// <summary>
        /// The selected scanners, or null after telling the user to select one.
        /// </summary>
        private List<ScannerInfo> SelectedScannersOrWarn()
        {
            List<ScannerInfo> selected = SelectedScanners;
            if (selected.Count == 0)
            {
                // Shown without a caption or owner window; callers treat the null that follows as
                // "stop".
                MessageBox.Show(Resources.Please_select_a_scanner);
                return null;
            }
            return selected;
        }

        /// <summary>
        /// Asks for the output folder, then runs the export on the selected scanners.
        /// </summary>
        private void Export(PROCESS_TYPE processType, string processName)
        {
            List<ScannerInfo> selected = SelectedScannersOrWarn();
            if (selected == null)
            {
                return;
            }
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // Carries the export kind, its display name and the chosen folder.
                // Form_Confirmation receives this and the selection.
                ExportScannerSettingParam param = new ExportScannerSettingParam { ProcessType = processType, ProcessName = processName, OutputPath = dialog.SelectedPath };
                using (Form_Confirmation form = new Form_Confirmation(selected, param))
                {
                    form.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Shared by the import commands: settings, jobs, version-up and certificates all end in a
        /// Form_Confirmation with the selection and the parameter.
        /// </summary>
        private void Import(List<ScannerInfo> selected, UpdateSettingParam param)
        {
            using (Form_Confirmation form = new Form_Confirmation(selected, param))
            {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// Import jobs or version-up: the file for each kind of selected scanner, then the run.
        /// </summary>
        private void RunUpdate(UPDATETYPE updateType)
        {
            List<ScannerInfo> selected = SelectedScannersOrWarn();
            if (selected == null)
            {
                return;
            }
            // The two flags tell the dialog whether any USB and any LAN scanner is selected. For
            // example, two LAN scanners give false for USB and true for LAN.
            using (Form_UpdateSetting form = new Form_UpdateSetting(updateType,
                selected.Any(s => s.ConnectionMethod == ScannerInfo.CONNECTION.USB), selected.Any(s => s.ConnectionMethod == ScannerInfo.CONNECTION.LAN)))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    Import(selected, form.ProcessInfo);
                }
            }
        }

        /// <summary>
        /// A .pfx or .p12 file is a server certificate and asks for its password; any other file
        /// is a root certificate. The file is sent from a folder of its own.
        /// </summary>
        private void ImportCertificate()
        {
            List<ScannerInfo> selected = SelectedScannersOrWarn();
            if (selected == null)
            {
                return;
            }
            using (OpenFileDialog dialog = new OpenFileDialog { Title = Resources.File_selection, Filter = Resources.Import_file + "(*.cer;*.crt;*.pem;*.der;*.pfx;*.p12)|*.cer;*.crt;*.pem;*.der;*.pfx;*.p12" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // Lower-cased so ".PFX" or ".P12" also counts as a server certificate.
                string extension = Path.GetExtension(dialog.FileName).ToLower();
                UpdateSettingParam param = new UpdateSettingParam
                {
                    ProcessType = PROCESS_TYPE.IMPORT_CERTIFICATE,
                    ProcessName = Resources.Import_certificate,
                    UpdateType = UPDATETYPE.SETTINGFILE,
                    UpdateSubTypeForSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_CERTIFICATE,
                    CertType = extension == ".pfx" || extension == ".p12" ? UpdateSettingParam.CERT_TYPE.SERVER : UpdateSettingParam.CERT_TYPE.ROOT,
                };
                if (param.CertType == UpdateSettingParam.CERT_TYPE.SERVER)
                {
                    // Cancelling gives null and abandons the import. An empty password is the
                    // empty string, not null, so it still goes ahead.
                    param.Password = AskPassword(Path.GetFileName(dialog.FileName));
                    if (param.Password == null)
                    {
                        return;
                    }
                }
                // A new temp folder holds a copy of the certificate under its original file name.
                // FileName and NetworkFilePath both point to that copy.
                param.FolderPath = Path.GetDirectoryName(Dir.CreateTempFileName(extension));
                param.FileName = Path.Combine(param.FolderPath, Path.GetFileName(dialog.FileName));
                param.NetworkFilePath = param.FileName;
                File.Copy(dialog.FileName, param.FileName);
                Import(selected, param);
            }
        }

        /// <summary>
        /// The password typed, or null when cancelled.
        /// </summary>
        private string AskPassword(string title)
        {
            // The dialog is built in code. Disposing the form also disposes the controls added to
            // it.
            using (Form form = new Form { Text = title, Font = Font, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new System.Drawing.Size(320, 90) })
            {
                Label label = new Label { Text = Resources.password, Location = new System.Drawing.Point(10, 14), AutoSize = true };
                TextBox textBox = new TextBox { Name = "textBox_Password", UseSystemPasswordChar = true, Location = new System.Drawing.Point(110, 10), Width = 200 };
                Button ok = new Button { Text = Resources.OK, DialogResult = DialogResult.OK, Location = new System.Drawing.Point(150, 50), Size = new System.Drawing.Size(75, 30) };
                Button cancel = new Button { Text = Resources.Cancel, DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(235, 50), Size = new System.Drawing.Size(75, 30) };
                form.Controls.AddRange(new Control[] { label, textBox, ok, cancel });
                // Enter presses OK and Escape presses Cancel.
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                // The text is read while the form still exists, before the using block disposes
                // it.
                return form.ShowDialog(this) == DialogResult.OK ? textBox.Text : null;
            }
        }

        private void ToolStripButton_ExportSetting_Click(object sender, EventArgs e)
        {
            // Each export button differs only in the process type and the display name passed to
            // Export.
            RunCommand(() => Export(PROCESS_TYPE.EXPORT_SCANNER_SETTING, Resources.Export_scanner_settings));
        }

        private void ToolStripButton_ExportJob_Click(object sender, EventArgs e)
        {
            RunCommand(() => Export(PROCESS_TYPE.EXPORT_JOB, Resources.Export_jobs));
        }

        private void ToolStripButton_ExportLog_Click(object sender, EventArgs e)
        {
            RunCommand(() => Export(PROCESS_TYPE.EXPORT_LOG, Resources.Export_logs));
        }

        private void ToolStripButton_ImportSetting_Click(object sender, EventArgs e)
        {
            RunCommand(() =>
            {
                List<ScannerInfo> selected = SelectedScannersOrWarn();
                if (selected == null)
                {
                    return;
                }
                using (Form_ImportScannerSetting form = new Form_ImportScannerSetting())
                {
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        Import(selected, form.SettingParam);
                    }
                }
            });
        }

        private void ToolStripButton_ImportJob_Click(object sender, EventArgs e)
        {
            // Importing jobs uses the setting-file update type, so it shares its dialog and flow
            // with version-up.
            RunCommand(() => RunUpdate(UPDATETYPE.SETTINGFILE));
        }

        private void ToolStripButton_VersionUp_Click(object sender, EventArgs e)
        {
            RunCommand(() => RunUpdate(UPDATETYPE.VERSION_UP));
        }

        private void ToolStripButton_ImportCertificate_Click(object sender, EventArgs e)
        {
            // Passed as a method group, so RunCommand logs the name "ImportCertificate".
            RunCommand(ImportCertificate);
        }

        private void ToolStripButton_TaskLogs_Click(object sender, EventArgs e)
        {
            RunCommand(() =>
            {
                using (Form_TaskLogsViewer form = new Form_TaskLogsViewer())
                {
                    form.ShowDialog(this);
                }
            });
        }

        /// <summary>
        /// Logs the command and shows what it throws.
        /// </summary>
        private void RunCommand(Action command)
        {
            try
            {
                // The log entry is written before the command runs, so a command that throws is
                // still recorded.
                Program.WriteLogOperation(command.Method.Name);
                command();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                // The user sees only the exception's message; the full exception goes to the log.
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// 選択したスキャナーを削除する
        /// </summary>
        private void ToolStripButton_Delete_Click(object sender, EventArgs e)
        {
            RunCommand(() =>
            {
                List<ScannerInfo> selected = SelectedScannersOrWarn();
                if (selected == null)
                {
                    return;
                }
                // Nothing is removed unless the user answers Yes.
                if (MessageBox.Show(Resources.MSG_Scanner_remove, Resources.confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return;
                }

                foreach (ScannerInfo scannerInfo in selected)
                {
                    // The selected objects come from the rows' Tags, so they are the list's own
                    // entries and Remove finds them.
                    ScannerInfoList.Remove(scannerInfo);
                    // The scanner's stored data is removed along with its entry.
                    ScannerSettingsCtrl.RemoveScanSettingDir(scannerInfo.ID);
                }
                SaveScannerList();
                ShowScannerList();
            });
        }

        #endregion
    }
}
