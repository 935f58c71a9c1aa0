/*
 * Finds scanners on the network over mDNS, lists them in a grid with a checkbox column, and hands
 * the ticked ones back to the caller. A search clears the grid, locks the controls, and gathers
 * hosts on a worker thread in UpdateScannerList. It then fills one row per scanner and unlocks the
 * controls. Ticking boxes, either by hand or with the select-all toggle, enables the Add button.
 * Add rebuilds ScannerInfo objects from the rows and confirms them in Form_ScannerConnectSetting.
 * Only when that dialog returns OK does the form publish ScannerInfoList and close with
 * DialogResult.OK. IsSearching blocks closing while a search runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.Utility;
using DRScannerAdministrationTool.Properties;
using System.Reflection;

namespace DRScannerAdministrationTool.UI
{

    public partial class Form_AddScannerMDNS : Form
    {
        //Pushされたかどうかのフラグ
        private bool IsChecked = false;

        //探索中かどうかのフラグ
        private bool IsSearching = false;

        //ImportするScaner
        public List<ScannerInfo> ScannerInfoList { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Form_AddScannerMDNS()
        {
            // Created before InitializeComponent so callers never read null. It is replaced only
            // after a confirmed import.
            ScannerInfoList = new List<ScannerInfo>();
            InitializeComponent();

            //最初、大部分のコントロールは無効になっている
            button_SelectAll.Enabled = false;
            // Add stays off until a checkbox is ticked, because DataGridView_CellValueChanged is
            // the only place that turns it back on.
            button_Import.Enabled = false;
            button_Close.Enabled = true;

            //選択列のみ編集可
            for (int i = 0; i < this.dataGridView.ColumnCount; i++)
            {
                // Compares against the column's index rather than a fixed number, so reordering
                // the designer columns keeps only the checkbox column editable.
                if (i == Column_Active.Index)
                {
                    //選択列
                    this.dataGridView.Columns[i].ReadOnly = false;
                }
                else
                {
                    //表示のみの列
                    this.dataGridView.Columns[i].ReadOnly = true;
                }
            }

            // Runs after InitializeComponent so the resource strings overwrite the designer's
            // fixed texts.
            this.InitializeLocalize();
        }

        /// <summary>
        /// 文字列ローカライズ
        /// </summary>
        private void InitializeLocalize()
        {
            // The whole form uses the font from Program.UIFont, replacing the one set in the
            // designer.
            this.Font = Program.UIFont;

            this.Text = Properties.Resources.Add_scanners_using_mDNS;
            label_Scanner.Text = Properties.Resources.Scanner_UI;

            //コントロールのテキストをローカライズ
            button_Search.Text = Properties.Resources.Start_exploration;
            button_SelectAll.Text = Properties.Resources.Check_Select_All;
            button_Import.Text = Properties.Resources.Add;
            // The close button is labelled Cancel, matching its designer DialogResult of Cancel.
            button_Close.Text = Properties.Resources.Cancel;

            Column_NetworkV4_Ip.HeaderText = Properties.Resources.IP_address_IPv4;
            Column_ProductName.HeaderText = Properties.Resources.product_name;
            Column_ScannerName.HeaderText = Properties.Resources.Scanner_name;
            Column_SerialNumber.HeaderText = Properties.Resources.Serial_number;
            Column_NetworkV6_Ip.HeaderText = Properties.Resources.IP_address_IPv6;
        }

        /// <summary>
        /// スキャナ探索前に前回の探索結果をクリアにして、今回の探索を開始するメソッド
        /// </summary>
        private void Button_Search_Click(object sender, EventArgs e)
        {
            try
            {
                // Logs this handler's own name as the operation performed.
                Program.WriteLogOperation(System.Reflection.MethodBase.GetCurrentMethod().Name);

                //探索内容でデータが一新する
                //探索開始をしてデータをクリア
                GetScannerListFromNetwork();

            }
            catch (Exception ex)
            {
                //コンソールに出力
                Program.WriteLogException(ex);
                // This catch sees only exceptions raised before the search's first await. After
                // that point, GetScannerListFromNetwork runs on as an async void method.
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// ネットワーク上のスキャナを探索してテーブルに表示するメソッド
        /// </summary>
        public async void GetScannerListFromNetwork()
        {
            try
            {
                // Set before anything else so that Form_AddScannerMDNS_FormClosing refuses to
                // close the form for the whole search.
                IsSearching = true;
                //カーソルを待ち状態にする
                this.Cursor = Cursors.WaitCursor;
                //スキャナー探索を行っているため、下記コントロールを無効にする
                button_Search.Enabled = false;
                button_SelectAll.Enabled = false;
                button_Import.Enabled = false;
                button_Close.Enabled = false;
                dataGridView.Enabled = false;
                // Clearing the rows and resetting IsChecked makes the next select-all click tick
                // every row again. It also keeps row i aligned with ScannerList[i] in the loop
                // below.
                this.dataGridView.Rows.Clear();
                IsChecked = false;
                button_SelectAll.Text = Properties.Resources.Check_Select_All;

                List<ScannerInfoFormDNS> ScannerList = new List<ScannerInfoFormDNS>();

                //デバイスをListに格納する
                await Task.Run(() =>
                {
                    // Runs on a thread-pool thread, so UpdateScannerList touches only the list and
                    // never the controls. The await resumes on the UI thread before the grid is
                    // filled.
                    UpdateScannerList(ScannerList);
                });

                //Mdnsで探索できなかった場合
                if (ScannerList.Count == 0)
                {
                    // Also reached when discovery failed, since UpdateScannerList logs its
                    // exceptions and leaves the list empty. The return still runs the finally
                    // block, which re-enables the controls.
                    MessageBox.Show(Properties.Resources.No_scanner_was_found_on_the_network);
                    return;
                }

                //何かしら探索されたら全選択部分を有効にする
                button_SelectAll.Enabled = true;
                //リストにあるスキャナの数だけ
                lock (ScannerList)
                {
                    //リストにあるスキャナを全てデータグリッドビューに設定
                    for (int i = 0; i < ScannerList.Count; i++)
                    {
                        //検知した数だけデータグリッドビューの列追加
                        this.dataGridView.Rows.Add();
                        //指定項目にデータを格納する
                        dataGridView.Rows[i].Cells[this.Column_NetworkV4_Ip.Index].Value = ScannerList[i].IPv4;
                        dataGridView.Rows[i].Cells[this.Column_ScannerName.Index].Value = ScannerList[i].DeviceName;
                        dataGridView.Rows[i].Cells[this.Column_SerialNumber.Index].Value = ScannerList[i].SerialNumber;
                        dataGridView.Rows[i].Cells[this.Column_ProductName.Index].Value = ScannerList[i].ProdcutName;
                        // The IPv6 address is shown in the short form from
                        // DRPing.IPv6AddrToShortAddr. Because CreateImportScannersList reads this
                        // cell, the imported IPv6 is that short form too.
                        dataGridView.Rows[i].Cells[this.Column_NetworkV6_Ip.Index].Value = DRPing.IPv6AddrToShortAddr(ScannerList[i].IPv6);
                    }
                }
            }
            catch (Exception ex)
            {
                //コンソールに出力
                Program.WriteLogException(ex);
                throw ex;
            }
            finally
            {
                // Runs on success, on the empty-result return and on error alike. Import is not
                // re-enabled here; it waits for a checkbox change.
                IsSearching = false;
                //画面有効、カーソルを元に戻す
                button_Search.Enabled = true;
                button_Close.Enabled = true;
                dataGridView.Enabled = true;
                // Select-all is offered again only when there are rows to toggle.
                if (this.dataGridView.RowCount > 0)
                {
                    button_SelectAll.Enabled = true;
                }
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// MDNSで対応スキャナを探すメソッド
        /// </summary>
        /// <param name="ScannerList"></param>
        private void UpdateScannerList(List<ScannerInfoFormDNS> ScannerList)
        {
            try
            {
                Program.WriteLogOperation(System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Counts passes, not errors. It starts at 0 and increments after each non-final
                // pass, so GetHostList is called six times: at counts 0 through 5, with a break at
                // 5.
                int Error_count = 0;

                WebApiClient webApiClient = new WebApiClient();
                // Empties the shared list once before the passes. Each GetHostList call then works
                // on the same list.
                ScannerList.Clear();

                while (true)
                {
                    // MDNS で対応スキャナを取得
                    webApiClient.GetHostList(ScannerList);

                    if (Error_count == 5)
                    {
                        break;
                    }
                    else
                    {
                        // スリープ
                        System.Threading.Thread.Sleep(1);
                        // Each pass is followed by a 1 ms sleep, except the last one.
                        Error_count++;
                    }
                }
                // Reports how many hosts the six passes left in the list.
                Program.WriteLogDebug($"UpdateScannerList ScannerList.Count = {ScannerList.Count}です");
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// テーブルから選択されたスキャナをリストに挿入するメソッド
        /// </summary>
        private void Button_Import_Click(object sender, EventArgs e)
        {
            try
            {
                Program.WriteLogOperation(MethodBase.GetCurrentMethod().Name);

                List<ScannerInfoFormDNS> importScannersItems = new List<ScannerInfoFormDNS>();
                // Builds one entry per row whose checkbox value is a boxed true. Rows never ticked
                // hold null and are skipped.
                for (int i = 0; i < dataGridView.RowCount; i++)
                {
                    if (dataGridView.Rows[i].Cells[Column_Active.Index].Value != null &&
                        (bool)(dataGridView.Rows[i].Cells[Column_Active.Index].Value))
                    {
                        CreateImportScannersList(importScannersItems, i);
                    }
                }

                // 未選択時のエラーチェック
                if (importScannersItems.Count == 0)
                {
                    // Guards the case of zero ticked rows.
                    MessageBox.Show(Properties.Resources.Please_select_a_scanner, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                List<ScannerInfo> scannerInfoItems = new List<ScannerInfo>();
                foreach (ScannerInfoFormDNS info in importScannersItems)
                {
                    // Each ScannerInfoFormDNS is stored as a ScannerInfo, the type
                    // Form_ScannerConnectSetting and the caller take.
                    scannerInfoItems.Add(info);
                }

                Form_ScannerConnectSetting dlg = new Form_ScannerConnectSetting(scannerInfoItems, null);
                // If the settings dialog is cancelled, this form stays open with its selection
                // intact and ScannerInfoList unchanged.
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // The caller reads ScannerInfoList only after this form's DialogResult is OK.
                // Setting DialogResult on a modal form closes it.
                this.ScannerInfoList = scannerInfoItems;
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// スキャナーリストを作成する
        /// </summary>
        /// <param name="scannerInfoItems">スキャナーリスト</param>
        /// <param name="index">追加位置</param>
        private void CreateImportScannersList(List<ScannerInfoFormDNS> scannerInfoItems, int index)
        {
            try
            {
                // Every text cell of the row must hold a value, because a null one makes ToString
                // throw. Such an exception is logged and rethrown to Button_Import_Click, which
                // shows its message.
                ScannerInfoFormDNS importScannerInfo = new ScannerInfoFormDNS
                {
                    IPv4 = dataGridView.Rows[index].Cells[Column_NetworkV4_Ip.Index].Value.ToString(),
                    DeviceName = dataGridView.Rows[index].Cells[Column_ScannerName.Index].Value.ToString(),
                    SerialNumber = dataGridView.Rows[index].Cells[Column_SerialNumber.Index].Value.ToString(),
                    ProdcutName = dataGridView.Rows[index].Cells[Column_ProductName.Index].Value.ToString(),
                    IPv6 = dataGridView.Rows[index].Cells[Column_NetworkV6_Ip.Index].Value.ToString(),
                    Protocol = ScannerInfo.PROTOCOL.HTTPS
                };
                // Connection method, port "80" and timestamp are fixed for every mDNS import. None
                // of them come from the grid.
                importScannerInfo.ConnectionMethod = ScannerInfo.CONNECTION.LAN;
                importScannerInfo.PortNumber = "80";
                importScannerInfo.Time = DateTime.Now;
                scannerInfoItems.Add(importScannerInfo);
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                throw ex;
            }
        }

        /// <summary>
        /// スキャナーを全選択・全選択解除する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_SelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                Program.WriteLogOperation(System.Reflection.MethodBase.GetCurrentMethod().Name);
                // With an empty grid, the toggle does nothing and IsChecked keeps its value.
                if (this.dataGridView.RowCount < 1)
                {
                    return;
                }

                //すでにスキャナーを全選択済みかどうかのフラグ判定
                bool bol = IsChecked;
                // Example: IsChecked false → all rows set to true, IsChecked becomes true, and the
                // button offers Deselect All. The next click sets all rows false. Each assignment
                // raises CellValueChanged, which updates the Add button.
                for (int i = 0; i < this.dataGridView.RowCount; i++)
                {
                    //全選択の処理
                    dataGridView.Rows[i].Cells[Column_Active.Index].Value = !bol;
                }

                //フラグが逆転する
                IsChecked = !bol;

                // The label describes what the next click will do.
                button_SelectAll.Text = IsChecked
                    ? Properties.Resources.Check_Deselect_All
                    : Properties.Resources.Check_Select_All;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 閉じるボタンを押した時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Close_Click(object sender, EventArgs e)
        {
            // Esc also reaches this handler, because the designer makes this button the form's
            // CancelButton.
            try
            {
                Program.WriteLogOperation(System.Reflection.MethodBase.GetCurrentMethod().Name);

                // 親フォームでは、警告がないためこのフォームのみ警告
                if ((this.dataGridView.RowCount > 0) && (MessageBox.Show(Properties.Resources.Check_Operation_Cancel, Properties.Resources.confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) != DialogResult.Yes))
                {
                    // The button's designer DialogResult of Cancel would otherwise close the modal
                    // form after this handler returns. Resetting it to None keeps the form open
                    // when the user declines.
                    DialogResult = DialogResult.None;
                    return;
                }
                // When the grid is empty, the form closes with no question asked.
                this.Close();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        ///  チェックボックスがONになったか判定するメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                //index:0(チックボックス列)でIsCurrentCellDirtyがtrueの場合、ValueChangedイベントを発生させる
                if (dataGridView.CurrentCellAddress.X == this.Column_Active.Index && dataGridView.IsCurrentCellDirty == true)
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
        /// テーブルのチェックボックスが変更になったかの判定メソッド
        /// </summary>
        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Recounts every row on each change instead of tracking a running total. A boxed
                // bool's ToString gives "True" or "False", which bool.Parse accepts.
                int cnt = 0;
                for (int i = 0; i < this.dataGridView.RowCount; i++)
                {
                    //チェックボタンオンの数を判定する
                    if (dataGridView.Rows[i].Cells[Column_Active.Index].Value != null &&
                        bool.Parse(dataGridView.Rows[i].Cells[Column_Active.Index].Value.ToString()))
                    {
                        cnt++;
                    }
                }

                // Add is enabled exactly when at least one row is ticked.
                button_Import.Enabled = cnt > 0;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// 探索途中に画面を閉じようとした場合のエラー
        /// </summary>
        private void Form_AddScannerMDNS_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Covers every way of closing, including the title-bar close box. The Close button
                // is also disabled during a search.
                if (IsSearching)
                {
                    MessageBox.Show(Properties.Resources.Unable_to_close_screen_while_exploring_scanner);
                    // Cancelling here keeps the form open until the finally block in
                    // GetScannerListFromNetwork clears IsSearching.
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// ヘルプを出力
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_AddScannerMDNS_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Setting Cancel stops WinForms from entering its default help-cursor mode. The help
            // page opens in the browser instead.
            try
            {
                // ボタンが押されたことを示す値を返す
                e.Cancel = true;

                // ヘルプ表示
                ZallaRel.ShowHelpUsingBrowser("scantoolwin_016.html");

            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }
    }
}
