/*
 * Shows a confirmation dialog that lists the target scanners in a grid and, on execution, runs one
 * chosen process against each scanner, writing a status into each row. Each constructor stores one
 * parameter object and leaves the other null, and the ProcessCore dispatch reads the export
 * parameter for export types and the update parameter for imports and version-up. Execution starts
 * a task that runs ParallelProcess, which handles up to three scanners at once, sends each row
 * update to the UI thread through Invoke, and switches buttons through RestoreControls. IsStopped,
 * IsStarted and IsProcessFinished are shared between the UI handlers and the worker threads: they
 * let a run be interrupted and block closing while a run is in progress. The Register button
 * instead hands the same list and parameters to Form_RegistTask.
 */
using DRScannerAdministrationTool.Param;
using DRScannerAdministrationTool.ResAgentClient;
using DRScannerAdministrationTool.ResNetworkClient;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using static DRScannerAdministrationTool.Scanner.ScannerInfo;

namespace DRScannerAdministrationTool.UI
{
    /// <summary>
    /// Form_Confirmationクラス
    /// </summary>
    public class Form_Confirmation : Form
    {
        #region "プロパティ"

        /// <summary>
        /// 処理の種類を取得/設定します。
        /// </summary>
        private PROCESS_TYPE ProcessType { get; set; }

        #endregion "プロパティ"

        #region "フィールド"
        /// <summary>
        /// スキャナー情報一覧
        /// </summary>
        private readonly List<ScannerInfo> _ScannerInfoList;
        /// <summary>
        /// 設定出力パラム
        /// </summary>
        private readonly ExportScannerSettingParam _ExportScannerSettingParam;
        /// <summary>
        /// 設定登録パラム
        /// </summary>
        private readonly UpdateSettingParam _UpdateSettingParam;
        /// <summary>
        /// 処理開始したかどうか
        /// </summary>
        private bool IsStarted;
        /// <summary>
        /// 処理停止させるかどうか
        /// </summary>
        private bool IsStopped;
        /// <summary>
        /// 処理用タスク
        /// </summary>
        private Task ProcessTask;
        /// <summary>
        /// 処理が全て終了したか
        /// </summary>
        private bool IsProcessFinished;

        #endregion

        /// <summary>
        /// Form_Confirmationクラスのコンストラクタ
        /// </summary>
        /// <param name="scannerInfoList">スキャナー情報リスト</param>
        /// <param name="processInfo">情報出力パラム</param>
        public Form_Confirmation(List<ScannerInfo> scannerInfoList, ExportScannerSettingParam processInfo)
        {
            // デザイナー初期化
            InitializeComponent();

            // Any exception during setup is only logged, so the dialog still opens, possibly with
            // an incomplete grid or the designer's default labels.
            try
            {
                //フィールド初期化
                IsStarted = false;
                IsStopped = false;
                // ProcessType must be an export type here, because the export handlers read
                // _ExportScannerSettingParam, while _UpdateSettingParam stays null after this
                // constructor.
                ProcessType = processInfo.ProcessType;

                // The list reference is stored, so InitializeGridView and DataGridView_Sorted
                // write RowIndex into the caller's own ScannerInfo objects.
                _ScannerInfoList = scannerInfoList;
                _ExportScannerSettingParam = processInfo;

                //ラベル初期化
                InitializeLabel(processInfo.ProcessName);
                //グリッドビュー初期化
                InitializeGridView();
                //表示初期化
                InitializeLocalize();
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
            }
        }
        /// <summary>
        /// 表示初期化
        /// </summary>
        private void InitializeLocalize()
        {
            //フォント
            Font = Program.UIFont;
            //タイトル
            Text = Properties.Resources.confirmation;
            //ラベル
            label_ConfirmationMsg.Text = Properties.Resources.Perform_the_following_processing_Is_it_OK;
            // These localized texts replace the designer's default texts; label_ProcessName is not
            // touched here, so the text set by InitializeLabel survives in either constructor's
            // call order.
            label_Scanner.Text = Properties.Resources.Scanner + " :";
            //グリッド属性
            Column_NetworkV4_Ip.HeaderText = Properties.Resources.IP_address_IPv4;
            Column_NetworkV6_Ip.HeaderText = Properties.Resources.IP_address_IPv6;
            Column_PortNumber.HeaderText = Properties.Resources.Port_number;
            Column_Result.HeaderText = Properties.Resources.Result;
            Column_ScannerName.HeaderText = Properties.Resources.Scanner_name;
            //ボタン
            button_Register.Text = Properties.Resources.Reserve_processing;
            button_Execution.Text = Properties.Resources.Execute_processing;
            button_Cancel.Text = Properties.Resources.Cancel;
            button_Stop.Text = Properties.Resources.Suspension;
        }

        /// <summary>
        /// Form_Confirmationクラスのコンストラクタ
        /// </summary>
        /// <param name="scannerInfoList">スキャナー情報リスト</param>
        /// <param name="processInfo">更新処理パラム</param>
        public Form_Confirmation(List<ScannerInfo> scannerInfoList, UpdateSettingParam processInfo)
        {
            // デザイナー初期化
            InitializeComponent();

            // Same setup as the export constructor, but for update-type processes;
            // _ExportScannerSettingParam stays null here.
            try
            {
                // Calling this before the fields are set does no harm, because it uses only the
                // name passed in.
                InitializeLabel(processInfo.ProcessName);
                //フィールド初期化
                IsStarted = false;
                IsStopped = false;
                ProcessType = processInfo.ProcessType;

                _ScannerInfoList = scannerInfoList;
                _UpdateSettingParam = processInfo;

                //グリッドビュー初期化
                InitializeGridView();
                //表示初期化
                InitializeLocalize();
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
            }
        }
        /// <summary>
        /// グリッドビュー初期化
        /// </summary>
        private void InitializeGridView()
        {
            try
            {
                // Rows are added in list order, and RowIndex records each entry's row, so the
                // third scanner gets RowIndex 2; ParallelProcess writes results through RowIndex
                // so they reach the right row even after a sort.
                for (int i = 0; i < _ScannerInfoList.Count; i++)
                {
                    _ScannerInfoList[i].RowIndex = i;
                    // With AllowUserToAddRows off there is no placeholder row, so the row just
                    // added is Rows[i]; the scanner-name column is left empty.
                    dataGridView.Rows.Add();
                    // Index and Name address the same kind of cell; the IPv4 text written here is
                    // also the key DataGridView_Sorted uses to find each scanner's row again.
                    dataGridView.Rows[i].Cells[Column_NetworkV4_Ip.Index].Value = _ScannerInfoList[i].IPv4;
                    dataGridView.Rows[i].Cells[Column_NetworkV6_Ip.Name].Value = _ScannerInfoList[i].IPv6;
                    dataGridView.Rows[i].Cells[Column_PortNumber.Name].Value = _ScannerInfoList[i].PortNumber;
                }
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
            }
        }
        /// <summary>
        /// ラベル初期化
        /// </summary>
        /// <param name="processName">プロセス名</param>
        private void InitializeLabel(string processName)
        {
            try
            {
                // The label becomes the Process_name resource, then " : ", then the given name.
                label_ProcessName.Text = Properties.Resources.Process_name + " : ";
                label_ProcessName.Text += processName;

            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
            }
        }
        /// <summary>
        /// グリッドの結果列へ書き込みするデリゲート
        /// </summary>
        /// <param name="index">表示行index</param>
        /// <param name="result">メッセージ</param>
        private delegate void ShowMessageDelegate(int index, string result);
        /// <summary>
        /// メッセージを表示する
        /// </summary>
        /// <param name="index">index</param>
        /// <param name="result">メッセージ</param>
        private void ShowResultMessage(int index, string result)
        {
            try
            {
                // index is a grid row (ScannerInfo.RowIndex), not a list position; because this
                // touches a control, worker threads reach it only through Invoke.
                dataGridView.Rows[index].Cells[Column_Result.Name].Value = result;
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
            }
        }
        /// <summary>
        /// 全スキャナーに対する処理を並列で処理する
        /// </summary>
        private void ParallelProcess()
        {
            try
            {
                // Reset before the first RestoreControls so that the running state is shown (wait
                // cursor, buttons disabled) and FormClosing refuses to close until the run ends.
                IsProcessFinished = false;

                //コントロールの表示/非表示を設定
                Invoke(new Action(RestoreControls));

                //一つのスキャナー処理に時間がかかるため,
                //並行数3で処理します。
                ParallelOptions parallelOptions = new ParallelOptions { MaxDegreeOfParallelism = 3 };
                // Iterates list positions 0 to RowCount-1, which match _ScannerInfoList because
                // the grid has one row per entry. With six scanners, at most three run ProcessCore
                // at once and the rest wait for a free slot.
                Parallel.For(0, dataGridView.RowCount, parallelOptions,
                    (index) =>
                    {
                        ShowMessageDelegate showMessage = new ShowMessageDelegate(ShowResultMessage);
                        // Invoke blocks this worker until the UI thread has written the cell, so
                        // "processing" shows before the scanner work begins; the row comes from
                        // RowIndex because a sort may have moved it away from its list position.
                        Invoke(showMessage, _ScannerInfoList[index].RowIndex, Properties.Resources.processing);

                        // ProcessCore catches its own exceptions and returns text, so one failing
                        // scanner does not stop the others.
                        var result = ProcessCore(index);
                        Invoke(showMessage, _ScannerInfoList[index].RowIndex, result);
                    });

                // Set only after Parallel.For returns, that is, after every scanner has reported;
                // if an exception reaches the catch below, this line and the final RestoreControls
                // are skipped.
                IsProcessFinished = true;

                //コントロールの表示/非表示を設定
                Invoke(new Action(RestoreControls));
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
            }
        }
        /// <summary>
        /// コントロールの表示/非表示を設定
        /// </summary>
        private void RestoreControls()
        {
            //処理結果を出力
            if (IsProcessFinished)
            {
                // When the run has finished, the Stop button becomes an enabled end button that
                // closes the form.
                Cursor = Cursors.Default;
                button_Stop.Text = Properties.Resources.end;
                button_Stop.Enabled = IsProcessFinished;
            }
            else
            {
                // While running, button_Stop's enabled state is left as Button_Execution_Click or
                // Button_Stop_Click set it.
                Cursor = Cursors.WaitCursor;
                button_Stop.Text = Properties.Resources.Suspension;
            }

            // All three action buttons stay disabled for the whole run and come back together at
            // the end, which also allows another run.
            button_Register.Enabled = IsProcessFinished;
            button_Execution.Enabled = IsProcessFinished;
            button_Cancel.Enabled = IsProcessFinished;
        }

        /// <summary>
        /// スキャナーに対する処理を行う
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>処理結果</returns>
        private string ProcessCore(int index)
        {
            try
            {
                // This runs on worker threads, so up to three of these log calls can happen at the
                // same time.
                Program.WriteLogOperation(MethodBase.GetCurrentMethod().Name);

                var connectMethod = _ScannerInfoList[index].ConnectionMethod;
                var ipv4 = _ScannerInfoList[index].IPv4;
                var ipv6 = _ScannerInfoList[index].IPv6;

                // Checked once per scanner before any network work: a stop affects only scanners
                // not yet begun, and those already past this point run to completion.
                if (IsStopped)
                {
                    return Properties.Resources.Was_interrupted;
                }

                // IPv6 is pinged only when IPv4 does not answer; a reply on either address is
                // enough to go on.
                if (!DRPing.TryPing(ipv4) && !DRPing.TryPing(ipv6))
                {
                    return Properties.Resources.Failure_cannot_communicate_with_scanner;
                }

                // USB scanners go through the agent client and LAN scanners through the network
                // client; any other value is reported as an unknown connection method.
                if (connectMethod == CONNECTION.USB)
                {
                    return ProcessCoreForAgentClient(index);
                }
                else if (connectMethod == CONNECTION.LAN)
                {
                    return ProcessCoreForWebClient(index);
                }
                else
                {
                    return Properties.Resources.Failure_Unable_to_get_connection_method;
                }
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
                // The exception message itself becomes the row's result text.
                return ee.Message;
            }
        }

        /// <summary>
        /// エージェントクライアント経由で処理を行う
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>処理結果</returns>
        private string ProcessCoreForAgentClient(int index)
        {
            try
            {
                // The process types map to three agent handlers; an unlisted type returns the same
                // resource message used for an unknown connection method.
                switch (ProcessType)
                {
                    case PROCESS_TYPE.EXPORT_LOG:
                        return ExportLogProcessForAgentClient(index);
                    case PROCESS_TYPE.EXPORT_SCANNER_SETTING:
                    case PROCESS_TYPE.EXPORT_JOB:
                        // ProcessType is passed on so that the single handler can tell a settings
                        // export from a job export.
                        return ExportScannerFileProcessForAgentClient(index, ProcessType);
                    case PROCESS_TYPE.IMPORT_SCANNER_SETTING:
                    case PROCESS_TYPE.IMPORT_JOB:
                    case PROCESS_TYPE.IMPORT_CERTIFICATE:
                    case PROCESS_TYPE.VERSION_UP:
                        return UpdateSettingProcessForAgentClient(index);
                    default:
                        return Properties.Resources.Failure_Unable_to_get_connection_method;
                }
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
                return ee.Message;
            }
        }

        /// <summary>
        /// EXPORT_LOG処理を行う
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>処理結果</returns>
        private string ExportLogProcessForAgentClient(int index)
        {
            try
            {
                ProcessLogFileForAgentClient processLogFile = new ProcessLogFileForAgentClient();
                // Reads _ExportScannerSettingParam, which is set only by the export constructor.
                string result = processLogFile.ExportLogFile(_ScannerInfoList[index], _ExportScannerSettingParam);
                return result;
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
                // The result is the Failure resource followed by the exception message in
                // parentheses; a message "timeout" gives the Failure text then "(timeout)".
                return Properties.Resources.Failure + "(" + ee.Message + ")";
            }
        }

        /// <summary>
        /// EXPORT_JOB,EXPORT_SCANNER_SETTING処理を行う
        /// </summary>
        /// <param name="index">index</param>
        /// <param name="processType">プロセスタイプ</param>
        /// <returns>処理結果</returns>
        private string ExportScannerFileProcessForAgentClient(int index, PROCESS_TYPE processType)
        {
            try
            {
                ProcessScannerSettingFileForAgentClient processScannerFile = new ProcessScannerSettingFileForAgentClient();
                string result = processScannerFile.ExportScannerFile(_ScannerInfoList[index], processType, _ExportScannerSettingParam, false);
                return result;
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
                return Properties.Resources.Failure + "(" + ee.Message + ")";
            }
        }

        /// <summary>
        /// UpdateSetting処理を行う
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>処理結果</returns>
        private string UpdateSettingProcessForAgentClient(int index)
        {
            try
            {
                ProcessUploadFileForAgentClient processUploadFile = new ProcessUploadFileForAgentClient();
                // Unlike the export handlers, a failure here returns the bare exception message
                // without the Failure prefix.
                string result = processUploadFile.ResumableUploadFile(_ScannerInfoList[index], _UpdateSettingParam);
                return result;
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
                return ee.Message;
            }
        }

        /// <summary>
        /// ネットワーククライアント経由で処理を行う
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>処理結果</returns>
        private string ProcessCoreForWebClient(int index)
        {
            try
            {
                // Each process type has its own network handler; import job and version-up receive
                // only NetworkFilePath, and the others receive a whole parameter object.
                switch (ProcessType)
                {
                    case PROCESS_TYPE.EXPORT_JOB:
                        return ExportJobProcessForWebClient(index);
                    case PROCESS_TYPE.EXPORT_SCANNER_SETTING:
                        return ExportScannerSettingProcessForWebClient(index);
                    case PROCESS_TYPE.EXPORT_LOG:
                        return ExportLogProcessForWebClient(index);
                    case PROCESS_TYPE.IMPORT_CERTIFICATE:
                        return ImportCertificateProcessForWebClient(index);
                    case PROCESS_TYPE.IMPORT_JOB:
                        return ImportJobProcessForWebClient(index);
                    case PROCESS_TYPE.IMPORT_SCANNER_SETTING:
                        return ImportScannerSettingProcessForWebClient(index);
                    case PROCESS_TYPE.VERSION_UP:
                        return VersionUpProcessForWebClient(index);
                    default:
                        return Properties.Resources.Failure_Unable_to_get_connection_method;
                }
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
                return ee.Message;
            }
        }

        /// <summary>
        /// EXPORT_LOG処理を行います。
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>処理結果</returns>
        private string ExportLogProcessForWebClient(int index)
        {
            try
            {
                ProcessExportLogForNetworkClient processExportLog = new ProcessExportLogForNetworkClient();
                string result = processExportLog.GetLogFile(_ScannerInfoList[index], _ExportScannerSettingParam);
                return result;
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
                return Properties.Resources.Failure + "(" + ee.Message + ")";
            }
        }

        /// <summary>
        /// EXPORT_JOB処理 (Web情報処理専用サーバー通信)を行います。
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>処理結果</returns>
        private string ExportJobProcessForWebClient(int index)
        {
            try
            {
                ProcessExportJobsForNetworkClient processExportJob = new ProcessExportJobsForNetworkClient();
                // Each call creates its own handler instance, one per scanner, so parallel workers
                // do not share the instance made here.
                string result = processExportJob.GetJobsFIle(_ScannerInfoList[index], _ExportScannerSettingParam);
                return result;
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
                return Properties.Resources.Failure + "(" + ee.Message + ")";
            }
        }

        /// <summary>
        /// EXPORT_SCANNER_SETTING処理 (設定管理HTTPサーバー通信および設定管理I/Fの通信)を行います。
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>処理結果</returns>
        private string ExportScannerSettingProcessForWebClient(int index)
        {
            try
            {
                ProcessSettingForNetworkClient processSetting = new ProcessSettingForNetworkClient();
                // The same ProcessSettingForNetworkClient type also serves the settings import
                // through PutSetting.
                string result = processSetting.GetSettingFile(_ScannerInfoList[index], _ExportScannerSettingParam);
                return result;
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
                return Properties.Resources.Failure + "(" + ee.Message + ")";
            }
        }

        /// <summary>
        /// IMPORT_CERTIFICATE処理 (設定管理HTTPサーバー通信)を行います。
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>処理結果</returns>
        private string ImportCertificateProcessForWebClient(int index)
        {
            try
            {
                ProcessCertificateForNetworkClient processCert = new ProcessCertificateForNetworkClient();
                // Takes the whole update parameter, unlike the job import and version-up, which
                // pass only its file path.
                string result = processCert.PostCertRootFiles(_ScannerInfoList[index], _UpdateSettingParam);
                return result;
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
                return Properties.Resources.Failure + "(" + ee.Message + ")";
            }
        }

        /// <summary>
        /// IMPORT_JOB処理 (Web情報処理専用サーバー通信)を行います。
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>処理結果</returns>
        private string ImportJobProcessForWebClient(int index)
        {
            try
            {
                ProcessImportJobsForNetworkClient processImportFiles = new ProcessImportJobsForNetworkClient();
                // Needs _UpdateSettingParam to be non-null, which holds only after the update
                // constructor.
                string result = processImportFiles.UploadJobsFIle(_ScannerInfoList[index], _UpdateSettingParam.NetworkFilePath);
                return result;
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
                return Properties.Resources.Failure + "(" + ee.Message + ")";
            }
        }

        /// <summary>
        /// IMPORT_SCANNER_SETTING処理 (設定管理アプリケーション)を行います。
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>処理結果</returns>
        private string ImportScannerSettingProcessForWebClient(int index)
        {
            try
            {
                ProcessSettingForNetworkClient processSetting = new ProcessSettingForNetworkClient();
                string result = processSetting.PutSetting(_ScannerInfoList[index], _UpdateSettingParam);
                return result;
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
                return Properties.Resources.Failure + "(" + ee.Message + ")";
            }
        }

        /// <summary>
        /// VERSION_UP処理 (設定管理HTTPサーバー通信)を行います。
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>処理結果</returns>
        private string VersionUpProcessForWebClient(int index)
        {
            try
            {
                ProcessVersionUpForNetworkClient processVersionUp = new ProcessVersionUpForNetworkClient();
                // Uses the same path-only call shape as the job import.
                string result = processVersionUp.PostVersionUp(_ScannerInfoList[index], _UpdateSettingParam.NetworkFilePath);
                return result;
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
                return Properties.Resources.Failure + "(" + ee.Message + ")";
            }
        }

        /// <summary>
        /// 実行クリックイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Button_Execution_Click(object sender, EventArgs e)
        {
            try
            {
                Program.WriteLogOperation(MethodBase.GetCurrentMethod().Name);

                // IsStarted is never cleared, so once a run has begun FormClosing always checks
                // IsProcessFinished.
                IsStarted = true;
                // A stop asked for during an earlier run does not carry over to this one.
                IsStopped = false;

                //実行と閉じるボタンを無効化
                button_Execution.Enabled = false;
                // button_Register is not disabled here; RestoreControls disables it once
                // ParallelProcess starts on the worker.
                button_Cancel.Enabled = false;
                button_Stop.Enabled = true;

                // ParallelProcess runs off the UI thread so the form stays responsive and can
                // serve the Invoke calls the workers make; a UI thread waiting on this task could
                // not serve them.
                ProcessTask = new Task(ParallelProcess);
                ProcessTask.Start();
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
                MessageBox.Show(ee.Message);
            }
        }
        /// <summary>
        /// 閉じるクリックイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Button_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                Program.WriteLogOperation(MethodBase.GetCurrentMethod().Name);

                // The designer also gives button_Cancel DialogResult.Cancel; setting DialogResult
                // on a modal form closes it.
                DialogResult = DialogResult.Cancel;
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
                MessageBox.Show(ee.Message);
            }
        }
        /// <summary>
        /// 終了/中断クリックイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Button_Stop_Click(object sender, EventArgs e)
        {
            try
            {
                Program.WriteLogOperation(MethodBase.GetCurrentMethod().Name);

                //「終了」の場合はフォームを閉じる
                if (IsProcessFinished)
                {
                    // Close raises FormClosing, which lets the form close now that the run has
                    // finished.
                    Close();
                }
                else
                {   //「中断」の場合は処理中断の旨を通知し,中断ボタンを無効化
                    // Workers read this flag in ProcessCore, and scanners not yet begun report the
                    // interrupted message; the button stays disabled until RestoreControls turns
                    // it into the end button.
                    IsStopped = true;
                    button_Stop.Enabled = false;
                }
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
                MessageBox.Show(ee.Message);
            }
        }

        /// <summary>
        /// フォームクローズイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Form_Confirmation_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                Program.WriteLogOperation(MethodBase.GetCurrentMethod().Name);

                // Before any run has started, the dialog can be closed freely, by Cancel or by the
                // title bar.
                if (!IsStarted)
                {
                    return;
                }

                if (!IsProcessFinished)
                {
                    MessageBox.Show(Properties.Resources.MSG_screen_cannot_close);
                    // Cancelling the close keeps the form alive while worker threads still call
                    // Invoke on it.
                    e.Cancel = true;
                }
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
            }
        }

        /// <summary>
        /// 処理を予約クリックイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Button_Register_Click(object sender, EventArgs e)
        {
            try
            {
                var formRegistTask = new Form_RegistTask
                {
                    ProcessType = this.ProcessType,
                    UpdateScannerSetting = this._UpdateSettingParam,
                    ExportScannerSetting = this._ExportScannerSettingParam,
                    ScannerInfoList = this._ScannerInfoList
                };
                // The reservation dialog receives both parameter fields; which of them is null
                // depends on the constructor that built this form.
                formRegistTask.ShowDialog();

                // OK is returned whatever the reservation dialog returned, and setting it closes
                // this modal form.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
                MessageBox.Show(ee.Message);
            }
        }

        private void DataGridView_Sorted(object sender, EventArgs e)
        {
            // For each grid row j, every list entry whose IPv4 equals that row's IPv4 text gets
            // RowIndex j; if a sort moves a scanner from row 0 to row 2, its later results go to
            // row 2. When two entries share an IPv4, both end up with the last matching row.
            for (int j = 0; j < dataGridView.RowCount; j++)
            {
                for (int i = 0; i < _ScannerInfoList.Count; i++)
                {
                    if (_ScannerInfoList[i].IPv4 == dataGridView.Rows[j].Cells[Column_NetworkV4_Ip.Index].Value.ToString())
                    {
                        _ScannerInfoList[i].RowIndex = j;
                    }
                }
            }
        }
        /// <summary>
        /// DataGrid編集許可イベント
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">e</param>
        private void DataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Column 0 is Column_ScannerName, going by the designer's AddRange order; a dirty
                // edit there is committed at once instead of when the cell loses focus.
                if (dataGridView.CurrentCellAddress.X == 0) // 0列目
                {
                    if (dataGridView.IsCurrentCellDirty)
                    {
                        dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    }
                }
            }
            catch (Exception ee)
            {
                Program.WriteLogException(ee);
            }
        }

        /// <summary>
        /// 破棄
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components; the child controls are disposed by
            // base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private IContainer components;
        private Label label_ProcessName;
        private Label label_ConfirmationMsg;
        private Button button_Cancel;
        private Button button_Execution;
        private Button button_Stop;
        /// <summary>
        /// label8 is the 2-pixel, 3D-bordered strip drawn as a separator between the header area
        /// and the scanner list.
        /// </summary>
        private Label label8;
        private Label label_Scanner;
        private DataGridView dataGridView;
        private Button button_Register;
        private DataGridViewTextBoxColumn Column_ScannerName;
        private DataGridViewTextBoxColumn Column_NetworkV4_Ip;
        private DataGridViewTextBoxColumn Column_NetworkV6_Ip;
        private DataGridViewTextBoxColumn Column_PortNumber;
        private DataGridViewTextBoxColumn Column_Result;

        /// <summary>
        /// コンポーネント デザイナーのサポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.label_ProcessName = new System.Windows.Forms.Label();
            this.label_ConfirmationMsg = new System.Windows.Forms.Label();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_Execution = new System.Windows.Forms.Button();
            this.button_Stop = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.label_Scanner = new System.Windows.Forms.Label();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.Column_ScannerName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_NetworkV4_Ip = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_NetworkV6_Ip = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_PortNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Result = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.button_Register = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // label_ProcessName
            // 
            this.label_ProcessName.AutoSize = true;
            this.label_ProcessName.Location = new System.Drawing.Point(19, 63);
            this.label_ProcessName.Name = "label_ProcessName";
            this.label_ProcessName.Size = new System.Drawing.Size(55, 15);
            this.label_ProcessName.TabIndex = 1;
            this.label_ProcessName.Text = "処理名：";
            // 
            // label_ConfirmationMsg
            // 
            this.label_ConfirmationMsg.AutoSize = true;
            this.label_ConfirmationMsg.Location = new System.Drawing.Point(9, 15);
            this.label_ConfirmationMsg.Name = "label_ConfirmationMsg";
            this.label_ConfirmationMsg.Size = new System.Drawing.Size(211, 15);
            this.label_ConfirmationMsg.TabIndex = 0;
            this.label_ConfirmationMsg.Text = "下記の処理を実行します。よろしいですか？";
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(430, 63);
            this.button_Cancel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(180, 22);
            this.button_Cancel.TabIndex = 3;
            this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.Button_Cancel_Click);
            // 
            // button_Execution
            // 
            this.button_Execution.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Execution.Location = new System.Drawing.Point(430, 37);
            this.button_Execution.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_Execution.Name = "button_Execution";
            this.button_Execution.Size = new System.Drawing.Size(180, 22);
            this.button_Execution.TabIndex = 2;
            this.button_Execution.Text = "今すぐ実行";
            this.button_Execution.UseVisualStyleBackColor = true;
            this.button_Execution.Click += new System.EventHandler(this.Button_Execution_Click);
            // 
            // button_Stop
            // 
            this.button_Stop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Stop.Enabled = false;
            this.button_Stop.Location = new System.Drawing.Point(510, 428);
            this.button_Stop.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_Stop.Name = "button_Stop";
            this.button_Stop.Size = new System.Drawing.Size(100, 22);
            this.button_Stop.TabIndex = 8;
            this.button_Stop.Text = "中断";
            this.button_Stop.UseVisualStyleBackColor = true;
            this.button_Stop.Click += new System.EventHandler(this.Button_Stop_Click);
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label8.Location = new System.Drawing.Point(12, 97);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(598, 2);
            this.label8.TabIndex = 4;
            // 
            // label_Scanner
            // 
            this.label_Scanner.AutoSize = true;
            this.label_Scanner.Location = new System.Drawing.Point(12, 108);
            this.label_Scanner.Name = "label_Scanner";
            this.label_Scanner.Size = new System.Drawing.Size(62, 15);
            this.label_Scanner.TabIndex = 5;
            this.label_Scanner.Text = "スキャナー：";
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Yu Gothic UI", 9F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_ScannerName,
            this.Column_NetworkV4_Ip,
            this.Column_NetworkV6_Ip,
            this.Column_PortNumber,
            this.Column_Result});
            this.dataGridView.Cursor = System.Windows.Forms.Cursors.Default;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Yu Gothic UI", 9F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView.Location = new System.Drawing.Point(12, 126);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.Height = 21;
            this.dataGridView.Size = new System.Drawing.Size(598, 297);
            this.dataGridView.TabIndex = 6;
            this.dataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.DataGridView_CurrentCellDirtyStateChanged);
            this.dataGridView.Sorted += new System.EventHandler(this.DataGridView_Sorted);
            // 
            // Column_ScannerName
            // 
            this.Column_ScannerName.HeaderText = "スキャナー名";
            this.Column_ScannerName.MinimumWidth = 100;
            this.Column_ScannerName.Name = "Column_ScannerName";
            this.Column_ScannerName.ReadOnly = true;
            // 
            // Column_NetworkV4_Ip
            // 
            this.Column_NetworkV4_Ip.HeaderText = "IPv4";
            this.Column_NetworkV4_Ip.MinimumWidth = 100;
            this.Column_NetworkV4_Ip.Name = "Column_NetworkV4_Ip";
            this.Column_NetworkV4_Ip.ReadOnly = true;
            // 
            // Column_NetworkV6_Ip
            // 
            this.Column_NetworkV6_Ip.HeaderText = "IPv6";
            this.Column_NetworkV6_Ip.MinimumWidth = 100;
            this.Column_NetworkV6_Ip.Name = "Column_NetworkV6_Ip";
            this.Column_NetworkV6_Ip.ReadOnly = true;
            // 
            // Column_PortNumber
            // 
            this.Column_PortNumber.HeaderText = "ポート番号";
            this.Column_PortNumber.MinimumWidth = 100;
            this.Column_PortNumber.Name = "Column_PortNumber";
            this.Column_PortNumber.ReadOnly = true;
            // 
            // Column_Result
            // 
            this.Column_Result.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column_Result.HeaderText = "処理状況・結果";
            this.Column_Result.Name = "Column_Result";
            this.Column_Result.ReadOnly = true;
            // 
            // button_Register
            // 
            this.button_Register.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Register.Location = new System.Drawing.Point(430, 11);
            this.button_Register.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_Register.Name = "button_Register";
            this.button_Register.Size = new System.Drawing.Size(180, 22);
            this.button_Register.TabIndex = 9;
            this.button_Register.Text = "処理を予約";
            this.button_Register.UseVisualStyleBackColor = true;
            this.button_Register.Click += new System.EventHandler(this.Button_Register_Click);
            // 
            // Form_Confirmation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(622, 461);
            this.Controls.Add(this.button_Register);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.label_Scanner);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.button_Stop);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_Execution);
            this.Controls.Add(this.label_ProcessName);
            this.Controls.Add(this.label_ConfirmationMsg);
            this.Font = new System.Drawing.Font("Yu Gothic UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Confirmation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "確認";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Confirmation_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Windows フォーム デザイナーで生成されたコード
    }
}
