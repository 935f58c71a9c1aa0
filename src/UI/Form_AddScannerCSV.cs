/*
 * Lets the user load scanner entries from a CSV file into a grid, tick rows, optionally test each
 * ticked address in the background, and then pass the ticked rows on as ScannerInfo objects.
 * Browsing parses the file into grid rows, the check boxes drive whether the import button is
 * enabled, and the import button builds the list, confirms it through Form_ScannerConnectSetting
 * and only then publishes it in ScannerInfoList with DialogResult.OK. The connection test runs on
 * a worker task that reads and writes grid cells through Invoke. IsProcessFinished is shared
 * between that worker and the UI handlers to lock the buttons and to suppress check recounting
 * while tests run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRScannerAdministrationTool.Properties;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.Utility;

namespace DRScannerAdministrationTool.UI
{
    public partial class Form_AddScannerCSV : Form
    {
        /// <summary>
        /// Remembers what the last select-all click set, so the next click sets the opposite; it is
        /// not recomputed from the cells when the user ticks rows by hand.
        /// </summary>
        private bool IsChecked;
        /// <summary>
        /// The caller reads this after the dialog closes with OK; until then it holds the empty
        /// list created in the constructor.
        /// </summary>
        public List<ScannerInfo> ScannerInfoList { get; set; }
        private Task ProcessTask;
        /// <summary>
        /// Starts as true so that check-box changes update the import button before any connection
        /// test has run.
        /// </summary>
        private bool IsProcessFinished = true;

        /// <summary>
        /// Sets up the controls, keeps the import button disabled until a row is ticked, and leaves
        /// only the check-box column editable.
        /// </summary>
        public Form_AddScannerCSV()
        {
            // Created before anything else so the property is never null, even when the dialog is
            // cancelled.
            ScannerInfoList = new List<ScannerInfo>();

            // ダイアログコントロールの初期化
            InitializeComponent();

            // ダイアログコントロールの名称初期化
            InitializeLocalize();

            // Matches the grid having no ticked rows, so the first select-all click ticks every
            // row.
            IsChecked = false;
            button_Import.Enabled = false;

            // テキストボックスの入力の禁止
            textBox_FileName.ReadOnly = true;

            // Every column except the check-box column becomes read-only, so the parsed addresses,
            // port and method cannot be edited in the grid.
            for (var i = 0; i < dataGridView.ColumnCount; i++)
            {
                dataGridView.Columns[i].ReadOnly = i != Column_Active.Index;
            }
        }

        /// <summary>
        /// Replaces the designer's fixed Japanese texts with resource strings; it must run after
        /// InitializeComponent, because before that the controls do not exist.
        /// </summary>
        private void InitializeLocalize()
        {
            Font = Program.UIFont;
            Text = Resources.Add_scanners_from_CSV_file;
            label_FileName.Text = Resources.File_name1;
            label_Scanner.Text = Resources.Scanner_UI;
            button_Browse.Text = Resources.Reference;
            button_SelectAll.Text = Resources.Check_Select_All;
            button_Ping.Text = Resources.Connection_test_UI1;
            button_Import.Text = Resources.Add;
            button_Close.Text = Resources.Cancel;

            Column_NetworkV4_Ip.HeaderText = Resources.IP_address_IPv4;
            Column_NetworkV6_Ip.HeaderText = Resources.IP_address_IPv6;
            Column_PortNumber.HeaderText = Resources.Port_number;
            Column_ConnectionMethod.HeaderText = Resources.Connection_method;
            Column_ConnectionTest.HeaderText = Resources.Connection_check;
        }

        /// <summary>
        /// [参照]ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Browse_Click(object sender, EventArgs e)
        {
            // Any exception that escapes the parser is logged and shown instead of closing the
            // dialog.
            try
            {
                GetScannerListFromCSV();
                // This runs even when the file dialog was cancelled, because the parser returns
                // normally in that case.
                button_SelectAll.Enabled = true;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// CSVファイルから取得し、スキャナー情報を追加する
        /// </summary>
        private void GetScannerListFromCSV()
        {
            // Reads the chosen file line by line into grid rows, in the field order IPv4, IPv6,
            // port, connection method. A problem with any line shows a message and stops the load,
            // so rows added before that line stay in the grid and the file name box keeps its old
            // text.
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Title = Resources.File_selection;
                openFileDialog.Filter = Resources.Task_Log_file + "(*.csv)|*.csv;";
                // Cancelling the file dialog leaves the grid and file name exactly as they were.
                if (openFileDialog.ShowDialog() != DialogResult.OK) return;

                // The existing rows are cleared only after a file has been chosen.
                Cursor = Cursors.WaitCursor;
                dataGridView.Rows.Clear();

                // The file is decoded with the ANSI code page of the current thread's culture, not
                // as UTF-8.
                Encoding enc = Encoding.GetEncoding(Thread.CurrentThread.CurrentCulture.TextInfo.ANSICodePage);
                using (var sr = new StreamReader(openFileDialog.FileName, enc))
                {
                    try
                    {
                        // Blank lines are skipped. Each field that is left empty falls back to its
                        // default: "-" for an address, 7957 for the port and USB for the method.
                        while (!sr.EndOfStream)
                        {
                            string line = sr.ReadLine();
                            if (line.Length == 0) continue;

                            var strIpv4 = "-";
                            string strIpv6 = "-";
                            string strPortNumber = "7957";
                            string strConnectionMethod = "USB";

                            // 文字列の先頭が[""]になっている行か判別
                            if (line[0] == '"')
                            {
                                // ""で囲われた文字列を分割(IPv4アドレス、IPv6アドレス、ポート番号、接続方法)
                                // 分割処理
                                string[] delimiterString = { "\",\"" };
                                // A line that starts with a quote is split on the three-character
                                // separator quote-comma-quote. For "a","b","c","d" this yields "a,
                                // b, c and d" each still carrying at most one stray quote at an
                                // outer end, which Trim('"') removes. A comma inside quotes
                                // therefore stays in its field.
                                string[] arrData = line.Split(delimiterString, StringSplitOptions.None);
                                // With fewer than four fields the whole load stops here; any
                                // fields beyond the fourth are ignored.
                                if (arrData.Length < 4)
                                {
                                    MessageBox.Show(Resources.MSG_csv_format_error, Resources.confirmation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }

                                // IPv4アドレス
                                if (arrData[0].Trim('"').Length > 0) strIpv4 = arrData[0].Trim('"');

                                // IPv6アドレス
                                if (arrData[1].Trim('"').Length > 0) strIpv6 = arrData[1].Trim('"');

                                // ポート番号
                                if (arrData[2].Trim('"').Length > 0) strPortNumber = arrData[2].Trim('"');

                                // 接続方法
                                if (arrData[3].Trim('"').Length > 0) strConnectionMethod = arrData[3].Trim('"');
                            }
                            else
                            {
                                // ,で区切られた文字列を分割(IPv4アドレス、IPv6アドレス、ポート番号、接続方法)
                                // 分割処理
                                string[] delimiterString = { "," };
                                // An unquoted line is split on every comma, so a comma inside a
                                // field shifts the later fields along.
                                string[] arrData = line.Split(delimiterString, StringSplitOptions.None);
                                if (arrData.Length < 4)
                                {
                                    MessageBox.Show(Resources.MSG_csv_format_error, Resources.confirmation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }

                                // IPv4アドレス
                                if (arrData[0].Length > 0) strIpv4 = arrData[0].Trim('"');

                                // IPv6アドレス
                                if (arrData[1].Length > 0) strIpv6 = arrData[1].Trim('"');

                                // ポート番号
                                if (arrData[2].Length > 0) strPortNumber = arrData[2].Trim('"');

                                // 接続方法
                                if (arrData[3].Length > 0) strConnectionMethod = arrData[3].Trim('"');
                            }

                            // IP formatting
                            if (!(strIpv4.Length > 1 || strIpv6.Length > 1))
                            {
                                // An address counts as present only when it is longer than one
                                // character, so "-" or a single character means absent. A line
                                // where neither address is present stops the load.
                                MessageBox.Show(string.Format("{0}\n{1}", Resources.The_IP_address_is_not_formatted_correctly, Resources.Check_the_IP_address_you_entered), Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            if (strIpv6.Length > 1)
                            {
                                IPAddress ipAddress;
                                if (!IPAddress.TryParse(strIpv6, out ipAddress))
                                {
                                    MessageBox.Show(string.Format("{0}\n{1} : {2}", Resources.The_IP_address_is_not_formatted_correctly, Resources.IP_address_IPv6, strIpv6), Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }

                                if (ipAddress.AddressFamily != System.Net.Sockets.AddressFamily.InterNetworkV6)
                                {
                                    MessageBox.Show(string.Format("{0}\n{1} : {2}", Resources.The_IP_address_is_not_formatted_correctly, Resources.IP_address_IPv6, strIpv6), Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                            else if (strIpv6.Length == 1 && strIpv6 != "-")
                                strIpv6 = "-";
                            
                            // Check port number
                            try
                            {
                                // A port that fails to parse or lies outside 1 to 65535 silently
                                // becomes 7957. For example, "70000" and "abc" both end up as
                                // 7957.
                                var nPortNumber = int.Parse(strPortNumber);
                                if (nPortNumber <= 0 || nPortNumber > 65535)
                                    strPortNumber = "7957";
                            }
                            catch (Exception)
                            {
                                strPortNumber = "7957";
                            }

                            // Set the connection method
                            strConnectionMethod = string.Compare(strConnectionMethod, ScannerInfo.CONNECTION.LAN.ToString(), true) == 0
                                ? ScannerInfo.CONNECTION.LAN.ToString() : ScannerInfo.CONNECTION.USB.ToString();

                            // Add to the list
                            dataGridView.Rows.Add();
                            // The new row is always the last row, so RowCount - 1 addresses it.
                            dataGridView.Rows[dataGridView.RowCount - 1].Cells[Column_NetworkV4_Ip.Index].Value = strIpv4;
                            dataGridView.Rows[dataGridView.RowCount - 1].Cells[Column_NetworkV6_Ip.Index].Value = strIpv6;
                            dataGridView.Rows[dataGridView.RowCount - 1].Cells[Column_PortNumber.Index].Value = strPortNumber;
                            dataGridView.Rows[dataGridView.RowCount - 1].Cells[Column_ConnectionMethod.Index].Value = strConnectionMethod;
                        }

                        // Reached only when every line was accepted. The file name is shown only
                        // for a complete load.
                        if (dataGridView.RowCount > 0)
                            button_SelectAll.Enabled = true;

                        textBox_FileName.Text = openFileDialog.FileName;
                    }
                    catch (Exception ex)
                    {
                        Program.WriteLogException(ex);
                        MessageBox.Show(ex.Message, Resources.confirmation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    finally
                    {
                        // Resets the wait cursor after success, an early return or an exception
                        // alike.
                        Cursor = Cursors.Default;
                    }
                }
            }
        }

        /// <summary>
        /// 「閉じる」ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Close_Click(object sender, EventArgs e)
        {
            // Closes the dialog, asking for confirmation first when the grid holds any rows.
            try
            {
                //画面操作ログ
                Program.WriteLogOperation(MethodBase.GetCurrentMethod().Name);

                // Do a cancel confirmation if there are added scanners
                if (dataGridView.RowCount > 0 && MessageBox.Show(Resources.Check_Operation_Cancel, Resources.confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Information) != DialogResult.Yes)
                {
                    // button_Close carries DialogResult.Cancel from the designer, so the click
                    // would close the form anyway; setting None keeps it open when the user does
                    // not answer Yes.
                    DialogResult = DialogResult.None;
                    return;
                }

                // Close after checking
                Close();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// [Select all]ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_SelectAll_Click(object sender, EventArgs e)
        {
            // Toggles every row's check box to the opposite of the last select-all state and
            // relabels the button to match.
            try
            {
                //画面操作ログ
                Program.WriteLogOperation(MethodBase.GetCurrentMethod().Name);

                // With an empty grid the stored state and the button label stay unchanged.
                if (dataGridView.RowCount < 1) return;

                var bCheck = IsChecked;
                for (var i = 0; i < dataGridView.RowCount; i++)
                    dataGridView.Rows[i].Cells[Column_Active.Index].Value = !bCheck;
                IsChecked = !bCheck;

                button_SelectAll.Text = IsChecked ? Resources.Check_Deselect_All : Resources.Check_Select_All;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// スキャナーリストのItemChecked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScannerListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            try
            {
                button_Import.Enabled = dataGridView.RowCount > 0;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 「追加」ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Import_Click(object sender, EventArgs e)
        {
            // Collects the ticked rows as ScannerInfo objects and hands them to
            // Form_ScannerConnectSetting. The result is published only when that dialog returns
            // OK.
            try
            {
                //画面操作ログ
                Program.WriteLogOperation(MethodBase.GetCurrentMethod().Name);

                // 取得候補リスト情報を初期化
                var scannerInfoList = new List<ScannerInfo>();

                // A check box that was never touched has a null value, which counts the same as
                // unticked.
                for (var i = 0; i < dataGridView.RowCount; i++)
                {
                    // チェック無しは除外
                    if (dataGridView.Rows[i].Cells[Column_Active.Index].Value == null
                        || (bool)dataGridView.Rows[i].Cells[Column_Active.Index].Value == false)
                        continue;

                    CreateImportScannersList(scannerInfoList, i);
                }

                // This is also reached when every ticked row failed to convert in
                // CreateImportScannersList.
                if(scannerInfoList.Count == 0)
                {
                    MessageBox.Show(Resources.Please_select_a_scanner, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Add scanner dialog
                Form_ScannerConnectSetting scannerConnectDialog = new Form_ScannerConnectSetting(scannerInfoList, null);
                // If the settings dialog is cancelled, this dialog stays open and ScannerInfoList
                // stays unchanged.
                if (scannerConnectDialog.ShowDialog() != DialogResult.OK) return;

                ScannerInfoList = scannerInfoList;
                // Setting DialogResult on a modal form closes it, and the caller then reads
                // ScannerInfoList.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// スキャナー取得候補リスト情報を作成する
        /// </summary>
        private void CreateImportScannersList(List<ScannerInfo> scannerInfoList, int i)
        {
            // Builds one ScannerInfo from grid row i and appends it to the list. If a cell read
            // fails, the row is logged, shown and skipped, and the remaining rows are still
            // processed. The cell text is always "LAN" or "USB" after parsing, so an exact
            // comparison is enough here. The protocol is always HTTPS and the timestamp is the
            // local time at import.
            try
            {
                // 取得候補情報を作成
                var scannerInfo = new ScannerInfo
                {
                    IPv4 = dataGridView.Rows[i].Cells[Column_NetworkV4_Ip.Index].Value.ToString(),
                    IPv6 = dataGridView.Rows[i].Cells[Column_NetworkV6_Ip.Index].Value.ToString(),
                    PortNumber = dataGridView.Rows[i].Cells[Column_PortNumber.Index].Value.ToString(),
                    ConnectionMethod = dataGridView.Rows[i].Cells[Column_ConnectionMethod.Index].Value.ToString() == ScannerInfo.CONNECTION.LAN.ToString() ? ScannerInfo.CONNECTION.LAN : ScannerInfo.CONNECTION.USB,
                    Protocol = ScannerInfo.PROTOCOL.HTTPS
                };
                // 登録時のタイムスタンプ
                scannerInfo.Time = DateTime.Now;
                scannerInfoList.Add(scannerInfo);
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        private void Form_AddScannerCSV_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Matches ShowMessage so it can be passed to Invoke with a row index and text.
        /// </summary>
        private delegate void ShowMessageDelegate(int index, string message);

        /// <summary>
        /// [Connection check]button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Ping_Click(object sender, EventArgs e)
        {
            // Checks that at least one row is ticked, then starts the connection test on a task so
            // the form stays responsive while it runs.
            try
            {
                if (dataGridView.RowCount <= 0)
                {
                    string url = Resources.Add_a_scanner;
                    string title = Resources.confirmation;
                    MessageBox.Show(url, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                var count = 0;
                // Ticked rows are counted by parsing the text of each check-box value; null counts
                // as unticked.
                for (var i = 0; i < dataGridView.RowCount; i++)
                {
                    if (dataGridView.Rows[i].Cells[Column_Active.Index].Value != null)
                        if (bool.Parse(dataGridView.Rows[i].Cells[Column_Active.Index].Value.ToString()))
                            count++;
                }

                if (count == 0)
                {
                    string url = Resources.Please_select_a_scanner;
                    string title = Resources.confirmation;
                    MessageBox.Show(url, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The pings run off the UI thread. Each grid read and update goes through Invoke,
                // which blocks the worker until the UI thread has applied it.
                ProcessTask = new Task(ParallelProcess);
                ProcessTask.Start();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Sets the cursor and all five buttons from IsProcessFinished alone. While a test runs,
        /// everything is disabled and the wait cursor is shown; when it ends, all five buttons are
        /// enabled whatever the current tick count is.
        /// </summary>
        private void RestoreControls()
        {
            Cursor = IsProcessFinished ? Cursors.Default : Cursors.WaitCursor;
            button_Browse.Enabled = IsProcessFinished;
            button_SelectAll.Enabled = IsProcessFinished;
            button_Ping.Enabled = IsProcessFinished;
            button_Import.Enabled = IsProcessFinished;
            button_Close.Enabled = IsProcessFinished;
        }

        /// <summary>
        /// Reads a cell for the worker threads on the UI thread, where the user edits the grid.
        /// </summary>
        private object CellValue(int index, int column)
        {
            // Invoke runs the lambda on the UI thread and blocks until it returns the value, so
            // worker threads never touch the grid directly.
            return Invoke(new Func<object>(() => dataGridView.Rows[index].Cells[column].Value));
        }

        /// <summary>
        /// Runs on the UI thread through Invoke. It writes the status text into the row's
        /// connection-test column and only logs a failure, so one bad row does not stop the others.
        /// </summary>
        private void ShowMessage(int index, string message)
        {
            try
            {
                Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
                dataGridView.Rows[index].Cells[Column_ConnectionTest.Index].Value = message;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// Parallel process
        /// </summary>
        private void ParallelProcess()
        {
            // Worker-thread body. It locks the controls, tests the rows with at most three running
            // at once, then unlocks the controls.
            try
            {
                Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
                // Cleared before the controls are locked so that the status writes that follow do
                // not trigger a recount in DataGridView_CellValueChanged.
                IsProcessFinished = false;

                Invoke(new Action(RestoreControls));

                var po = new ParallelOptions();
                po.MaxDegreeOfParallelism = 3;
                // Every row is visited, ticked or not. Each row is first marked as processing,
                // then given ProcessCore's text, which is empty for an unticked row, so leftover
                // status text from an earlier run is cleared.
                Parallel.For(0, dataGridView.RowCount, po, index =>
                {
                    var invoker = new ShowMessageDelegate(ShowMessage);
                    Invoke(invoker, index, Resources.processing);
                    var result = ProcessCore(index);
                    Invoke(invoker, index, result);
                });

                // Set back to true before unlocking, so check-box changes once again update the
                // import button.
                IsProcessFinished = true;
                Invoke(new Action(RestoreControls));
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// Core process
        /// </summary>
        private string ProcessCore(int index)
        {
            // Returns the status text for one row: the test result for a ticked row, an empty
            // string for an unticked or never-touched row, or the exception message if reading the
            // row fails.
            try
            {
                Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);

                // Check if the scanner is selected
                var active = CellValue(index, Column_Active.Index);
                if (active == null)
                    return "";

                var bChecked = bool.Parse(active.ToString());
                string strResult = bChecked ? DataGridView_SetPingResult(index) : "";
                return strResult;
        }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                return ex.Message;
            }
        }

        /// <summary>
        /// Tests IPv4 when it is present, meaning longer than one character, and otherwise IPv6.
        /// The IPv6 text is parsed again before use. A row with neither address returns an empty
        /// string, and an exception becomes a failure text containing its message.
        /// </summary>
        private string DataGridView_SetPingResult(int i)
        {
            try
            {
                // Get IP address from datagridview
                var strIpv4 = CellValue(i, Column_NetworkV4_Ip.Index).ToString();
                var strIpv6 = CellValue(i, Column_NetworkV6_Ip.Index).ToString();

                var strResult = "";
                if (strIpv4.Length > 1)
                {
                    // The success or failure text depends only on the bool returned by
                    // DRPing.TryPing.
                    if (!DRPing.TryPing(strIpv4))
                        strResult = Resources.PING_failed_Make;
                    else
                        strResult = Resources.success;
                }
                else if (strIpv6.Length > 1)
                {
                    // Check if the IP address is entered correctly
                    IPAddress ipAddress;
                    if (!IPAddress.TryParse(strIpv6, out ipAddress))
                    {
                        strResult = Resources.The_IP_address_is_not_formatted_correctly;
                        Program.WriteLogDebug(strResult);
                    }
                    else if (!DRPing.TryPing(strIpv6))
                        strResult = Resources.PING_failed_Make;
                    else
                        strResult = Resources.success;
                }
                return strResult;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                return Resources.Failure + "(" + ex.Message + ")";
            }
        }

        /// <summary>
        /// A check-box edit is otherwise committed only when the cell loses focus. Committing it at
        /// once makes CellValueChanged fire as soon as the box is clicked.
        /// </summary>
        private void DataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (dataGridView.CurrentCellAddress.X == Column_Active.Index
                    && dataGridView.IsCurrentCellDirty)
                {
                    dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }


        /// <summary>
        /// Enables the import button only when at least one row is ticked.
        /// </summary>
        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // While a test runs, ShowMessage writes to the grid and raises this event;
                // skipping here keeps the import button disabled as RestoreControls set it.
                if (!IsProcessFinished) return;

                var count = 0;

                for (var i = 0; i < dataGridView.RowCount; i++)
                {
                    if (dataGridView.Rows[i].Cells[Column_Active.Index].Value != null)
                        if (bool.Parse(dataGridView.Rows[i].Cells[Column_Active.Index].Value.ToString()))
                            count++;
                }

                button_Import.Enabled = count > 0;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// Setting Cancel stops the form's built-in context-help mode, and the help page is opened
        /// through ZallaRel instead.
        /// </summary>
        private void Form_AddScannerCSV_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            try
            {
                e.Cancel = true;
                ZallaRel.ShowHelpUsingBrowser("scantoolwin_015.html");
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }
    }
}
