/*
 * Collects the settings for one scheduled scanner job and registers it with Windows Task
 * Scheduler. The constructor fills the choice lists, derives the task ID from the creation time
 * and loads the saved notification settings; Shown then pre-fills the task name from the export or
 * import parameters the caller set. On OK, the input is checked, CreateSettingFile writes a JSON
 * file named after the task ID, and RegistTask then registers a time-triggered task that runs this
 * same executable with that file name as its argument. Passwords in the JSON are encrypted with
 * PasswordAesKey, and the SMTP settings are kept in a separate file between dialogs.
 * RegisterCloseFlag tells FormClosing whether the user must still confirm closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DRScannerAdministrationTool.UI
{
    public partial class Form_RegistTask : Form
    {
        /// <summary>
        /// Shared key for every EncryptString, DecryptString and FileEncrypt call here, so a value
        /// written by SaveSMTPSetting or CreateSettingFile can only be read back with the same key.
        /// </summary>
        internal const string PasswordAesKey = "AES_KEY_PLACEHOLDER";

        /// <summary>
        /// Set in the constructor from CreationTime; it names the JSON file, the per-task folder
        /// and the temporary zip, so all three stay linked through this one value.
        /// </summary>
        public string TaskID        { get; set; }
        /// <summary>
        /// Chooses which parameter object CreateSettingFile serializes; a type outside the export
        /// and import groups makes it throw NotSupportedException.
        /// </summary>
        public DRScannerAdministrationTool.Param.PROCESS_TYPE ProcessType { get; set; }
        public DRScannerAdministrationTool.Param.ExportScannerSettingParam ExportScannerSetting { get; set; }
        public DRScannerAdministrationTool.Param.UpdateSettingParam UpdateScannerSetting { get; set; }
        /// <summary>
        /// A value of 1 makes Shown pre-fill the power-setting name, and this takes precedence over
        /// ProcessType.
        /// </summary>
        public int RegisterMode { get; set; }
        public List<Scanner.ScannerInfo> ScannerInfoList { get; set; }
        /// <summary>
        /// Created empty in the constructor, then filled by LoadSMTPSetting and by the notification
        /// dialog; its values are also copied into the task JSON.
        /// </summary>
        public DRScannerAdministrationTool.SMTP.COTSMTPAccountInfo SMTPNotificationInfo { get; set; }
        /// <summary>
        /// Set just before a close the code starts itself, so FormClosing does not ask the user to
        /// confirm a second time.
        /// </summary>
        private bool RegisterCloseFlag { get; set; }
        /// <summary>
        /// Folder under the scheduler root that the task is registered in. CheckSameTaskNameExists
        /// reads a folder given by its own literal, not this property.
        /// </summary>
        public string TaskLibrary { get; set; } = "DR-Scanner Admin";
        /// <summary>
        /// One timestamp used for the task ID, the registration date and "creation_datetime", so
        /// all three agree.
        /// </summary>
        private DateTime CreationTime;
        
        public Form_RegistTask()
        {
            // The designer's controls must exist before InitializeLocalize sets their text and
            // adds the list items.
            InitializeComponent();
            InitializeLocalize();

            ExportScannerSetting = new Param.ExportScannerSettingParam();
            UpdateScannerSetting = new Param.UpdateSettingParam();
            ScannerInfoList     = new List<Scanner.ScannerInfo>();
            SMTPNotificationInfo = new SMTP.COTSMTPAccountInfo();

            // Drops seconds from the designer's format; RegistTask also writes the seconds as 00
            // for a scheduled start.
            dateTimePicker_Task_date.CustomFormat = "yyyy/MM/dd/ HH:mm";
            CreationTime = DateTime.Now;
            // Seventeen digits down to milliseconds, so two dialogs opened within the same
            // millisecond would get the same ID.
            TaskID = CreationTime.ToString("yyyyMMddHHmmssfff");
            // Only valid after InitializeLocalize has added the items; at that point index 0
            // exists. Setting the index fires the change handlers, which put the controls in the
            // "start now" state.
            comboBox_start_type.SelectedIndex = 0;
            comboBox_repetition_duration.SelectedIndex = 0;
            // Set after the start type, so its handler disables the duration controls again for
            // interval 0.
            comboBox_repetition_interval.SelectedIndex = 0;
            // Runs after SMTPNotificationInfo is created, because the loader writes into that
            // object.
            LoadSMTPSetting();
        }

        /// <summary>
        /// Pre-fills the task name when the form is first shown, which is after the caller has set
        /// RegisterMode, ProcessType and the parameter objects.
        /// </summary>
        private void Form_RegistTask_Shown(object sender, EventArgs e)
        {
            try
            {
                // Power-setting mode wins regardless of ProcessType.
                if (RegisterMode == 1)
                {
                    textBox_TaskName.Text = Properties.Resources.Import_power_setting;
                }
                else if (ProcessType == Param.PROCESS_TYPE.EXPORT_SCANNER_SETTING
                    || ProcessType == Param.PROCESS_TYPE.EXPORT_JOB
                    || ProcessType == Param.PROCESS_TYPE.EXPORT_LOG)
                {
                    // A null object or a blank ProcessName leaves the text box empty, and OK then
                    // asks for a name.
                    if (ExportScannerSetting != null
                        && !string.IsNullOrWhiteSpace(ExportScannerSetting.ProcessName))
                    {
                        textBox_TaskName.Text = ExportScannerSetting.ProcessName;
                    }
                }
                else if (ProcessType == Param.PROCESS_TYPE.IMPORT_SCANNER_SETTING
                    || ProcessType == Param.PROCESS_TYPE.IMPORT_JOB
                    || ProcessType == Param.PROCESS_TYPE.IMPORT_CERTIFICATE
                    || ProcessType == Param.PROCESS_TYPE.VERSION_UP)
                {
                    if (UpdateScannerSetting != null
                        && !string.IsNullOrWhiteSpace(UpdateScannerSetting.ProcessName))
                    {
                        textBox_TaskName.Text = UpdateScannerSetting.ProcessName;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged; the dialog stays usable with an empty name.
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// UIの表示言語
        /// </summary>
        private void InitializeLocalize()
        {
            // Sets the font and the texts from resources, and adds the list items in the order
            // that RegistTask and the handlers read as indexes.
            this.Font = DRScannerAdministrationTool.Program.UIFont;
            this.Text                                   = DRScannerAdministrationTool.Properties.Resources.Task_add;
            label_TaskName.Text                         = DRScannerAdministrationTool.Properties.Resources.Task_reserved_name_UI;
            label_TaskComment.Text                      = DRScannerAdministrationTool.Properties.Resources.Task_comment;
            label_TaskStartDate.Text                    = DRScannerAdministrationTool.Properties.Resources.Task_start_date;
            label_StartType.Text                        = DRScannerAdministrationTool.Properties.Resources.Task_start_type;
            label_repetition_interval.Text              = DRScannerAdministrationTool.Properties.Resources.Task_repetition_interval;
            label_repetition_duration.Text              = DRScannerAdministrationTool.Properties.Resources.Task_repetition_duration;
            checkBox_Notify.Text                        = DRScannerAdministrationTool.Properties.Resources.SMTP_Enable_notify;
            button_Notify.Text                          = DRScannerAdministrationTool.Properties.Resources.Task_nofity;
            button_OpenTaskScheduler.Text               = DRScannerAdministrationTool.Properties.Resources.Task_show_scheduler;
            button_OK.Text                              = DRScannerAdministrationTool.Properties.Resources.OK;
            button_Cancel.Text                          = DRScannerAdministrationTool.Properties.Resources.Cancel;

            // Index 0 is "run now" and index 1 is "run at date"; RegistTask and
            // comboBox_start_type_SelectedIndexChanged test index 0.
            comboBox_start_type.Items.Add(DRScannerAdministrationTool.Properties.Resources.Task_start_schedule_now);
            comboBox_start_type.Items.Add(DRScannerAdministrationTool.Properties.Resources.Task_start_schedule_date);

            // Index 0 means no repetition, 1 means every hour and 2 means every two hours,
            // matching the mapping to PT1H and PT2H in RegistTask.
            comboBox_repetition_interval.Items.Add(DRScannerAdministrationTool.Properties.Resources.Task_interval_0h);
            comboBox_repetition_interval.Items.Add(DRScannerAdministrationTool.Properties.Resources.Task_interval_1h);
            comboBox_repetition_interval.Items.Add(DRScannerAdministrationTool.Properties.Resources.Task_interval_2h);

            // Indexes 0, 1 and 2 map to PT4H, PT8H and PT12H in RegistTask.
            comboBox_repetition_duration.Items.Add(DRScannerAdministrationTool.Properties.Resources.Task_duration_4h);
            comboBox_repetition_duration.Items.Add(DRScannerAdministrationTool.Properties.Resources.Task_duration_8h);
            comboBox_repetition_duration.Items.Add(DRScannerAdministrationTool.Properties.Resources.Task_duration_12h);
        }

        /// <summary>
        /// タスクスケジューラにタスクを登録する
        /// </summary>
        /// 
        private void RegistTask()
        {
            // Declared outside the try so that finally can release whatever was created before a
            // failure.
            TaskScheduler.ITaskService taskService = null;
            TaskScheduler.ITaskFolder taskFolder = null;
            try
            {
                //タスクスケジューラに接続
                taskService = new TaskScheduler.TaskScheduler();
                // With no arguments, this connects to the local Task Scheduler service as the
                // current user.
                taskService.Connect();

                //ルートフォルダを取得
                taskFolder = taskService.GetFolder(@"\");

                //登録するパスを作成(\DR-Scanner Admin\[タスク名])
                string taskPath = System.IO.Path.Combine(TaskLibrary, textBox_TaskName.Text);
                // 定義からタスクを作成
                TaskScheduler.ITaskDefinition taskDefinition = taskService.NewTask(0);

                // ＲｅｇｉｓｔｒａｔｉｏｎInfoの取得
                TaskScheduler.IRegistrationInfo regInfo = taskDefinition.RegistrationInfo;
                // 管理 > アクション の取得
                TaskScheduler.IExecAction action = (TaskScheduler.IExecAction)taskDefinition.Actions.Create(TaskScheduler._TASK_ACTION_TYPE.TASK_ACTION_EXEC);
                // 管理 > トリガー の取得
                TaskScheduler.ITimeTrigger trigger = (TaskScheduler.ITimeTrigger)taskDefinition.Triggers.Create(TaskScheduler._TASK_TRIGGER_TYPE2.TASK_TRIGGER_TIME);
                // ｾｯﾃｨﾝｸﾞの取得
                TaskScheduler.ITaskSettings settings = taskDefinition.Settings;

                // プリンシパルの取得
                TaskScheduler.IPrincipal principal = taskDefinition.Principal;
                // タスクの説明を設定
                regInfo.Author = Environment.UserDomainName + @"\" + Environment.UserName;
                // The scheduler expects an ISO-style date string, and the invariant culture keeps
                // the year Gregorian.
                regInfo.Date = CreationTime.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                regInfo.Description = textBox_TaskComment.Text;
                // The task runs under the account of the user who registered it, taken from the
                // domain and user name above.
                principal.UserId = regInfo.Author;
                // S4U logon lets the task run whether or not the user is logged on, without a
                // stored password, and the highest run level gives it elevated rights.
                principal.LogonType = TaskScheduler._TASK_LOGON_TYPE.TASK_LOGON_S4U;
                principal.RunLevel = TaskScheduler._TASK_RUNLEVEL.TASK_RUNLEVEL_HIGHEST;

                // トリガの内容を取得し、一回即時実行、繰り返し間隔無し
                if (comboBox_start_type.SelectedIndex == 0)
                {

                    // Ten seconds from now, so a one-time trigger whose start time is still in the
                    // future fires shortly after registration.
                    DateTime dt = DateTime.Now.AddSeconds(10);
                    // Under a Thai culture, DateTime.ToString writes the year in the Thai Buddhist
                    // calendar, 543 years ahead of the Gregorian one, so the string is written in
                    // the invariant culture, which keeps the Gregorian date, 29 February included.
                    if (System.Threading.Thread.CurrentThread.CurrentCulture.Name.StartsWith("th"))
                    {//TaiYear
                        trigger.StartBoundary = dt.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        trigger.StartBoundary = dt.ToString("yyyy-MM-ddTHH:mm:ss");
                    }
                    // A "run now" task gets no repetition, so it runs exactly once.
                    trigger.Enabled = true;
                }
                else
                {
                    // The same Gregorian year as the immediate case, for the picker value.
                    if (System.Threading.Thread.CurrentThread.CurrentCulture.Name.StartsWith("th"))
                    {//TaiYear
                        DateTime dt = dateTimePicker_Task_date.Value;
                        // Seconds are written as 00, matching the picker format that shows no
                        // seconds.
                        trigger.StartBoundary = dt.ToString("yyyy-MM-ddTHH:mm:00", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        DateTime dt = dateTimePicker_Task_date.Value;
                        // Uses the current culture, because only Thai cultures are routed to the
                        // invariant branch.
                        trigger.StartBoundary = dt.ToString("yyyy-MM-ddTHH:mm:00");
                    }
                    trigger.Enabled = true;

                    // 「今すぐ実行」以外の場合

                    if (comboBox_repetition_interval.SelectedIndex > 0)
                    {
                        // トリガの繰り返し間隔を指定
                        trigger.Repetition.Interval = ((comboBox_repetition_interval.SelectedIndex == 1) ? "PT1H" : "PT2H");

                        // トリガの継続時間を指定
                        switch (comboBox_repetition_duration.SelectedIndex)
                        {
                            // An index outside 0 to 2 sets no Duration.
                            case 0:
                                trigger.Repetition.Duration = "PT4H";
                                break;
                            case 1:
                                trigger.Repetition.Duration = "PT8H";
                                break;
                            case 2:
                                trigger.Repetition.Duration = "PT12H";
                                break;
                        }
                    }
                }// 実行するプログラムの情報を入力
                // The task starts this same executable, and its only argument is the bare JSON
                // file name, not a full path.
                action.Path = System.Windows.Forms.Application.ExecutablePath;
                action.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                // This file name matches the one CreateSettingFile wrote, because both come from
                // TaskID; that is why OK writes the file before registering.
                action.Arguments = SettingFileName();

                // tapタスク登録
                taskFolder.RegisterTaskDefinition(
                    taskPath,
                    taskDefinition,
                    (int)TaskScheduler._TASK_CREATION.TASK_CREATE,
                    null,
                    null,
                    TaskScheduler._TASK_LOGON_TYPE.TASK_LOGON_NONE,
                    null);
            }
            catch (Exception ex)
            {
                // The exception is logged here and then rethrown, so Button_OK_Click can show it
                // and keep the dialog open.
                Program.WriteLogException(ex);
                throw;
            }
            finally
            {
                // Releases the COM references on success and on failure; objects taken from the
                // definition are not released here.
                if (taskService != null && System.Runtime.InteropServices.Marshal.IsComObject(taskService))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(taskService);
                }
                if (taskFolder != null && System.Runtime.InteropServices.Marshal.IsComObject(taskFolder))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(taskFolder);
                }
            }
        }

        /// <summary>
        /// 同名タスクの登録確認
        /// </summary> 
        /// <param name="name">指定タスク名</param>
        /// <returns>同一あり:true/同一なし: false</returns>
        private bool CheckSameTaskNameExists(string name)
        {
            // Stays false when anything fails, so an unreadable or missing folder counts as "no
            // duplicate".
            bool ret = false;
            TaskScheduler.ITaskService taskService = null;
            TaskScheduler.ITaskFolder taskFolder = null;
            TaskScheduler.IRegisteredTaskCollection taskCollection = null;
            try
            {
                // 照会するタスク パスを指定
                string taskPath = System.IO.Path.Combine("DR-Scanner Admin");

                taskService = new TaskScheduler.TaskScheduler();
                taskService.Connect();

                taskFolder = taskService.GetFolder(taskPath);
                // Passing 0 to GetTasks leaves out hidden tasks.
                taskCollection = taskFolder.GetTasks(0);

                foreach (TaskScheduler.IRegisteredTask task in taskCollection)
                {
                    try
                    {
                        // Case-insensitive, so "Job" and "job" count as the same name.
                        if (string.Compare(task.Name, name, true) == 0)
                        {
                            ret = true;
                            break;
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Each enumerated task is released as it is passed, including the one
                        // matched at break.
                        if (task != null && System.Runtime.InteropServices.Marshal.IsComObject(task))
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(task);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only logged; the caller then goes on as if no duplicate were found.
                Program.WriteLogException(ex);
            }
            finally
            {
                if (taskCollection != null && System.Runtime.InteropServices.Marshal.IsComObject(taskCollection))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(taskCollection);
                }
                if (taskService != null && System.Runtime.InteropServices.Marshal.IsComObject(taskService))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(taskService);
                }
                if (taskFolder != null && System.Runtime.InteropServices.Marshal.IsComObject(taskFolder))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(taskFolder);
                }
            }
            return (ret);
        }

        /// <summary>
        /// 登録情報を含んだスケジュールファイル（json）を作成
        /// </summary>
        private void CreateSettingFile()
        {
            // The file is first written to the temp folder and copied into place at the end.
            string tempFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), SettingFileName());

            Newtonsoft.Json.Linq.JObject root = new Newtonsoft.Json.Linq.JObject();
            // All keys below are written exactly as spelled here.
            root.Add("id", new Newtonsoft.Json.Linq.JValue(TaskID));
            root.Add("name", new Newtonsoft.Json.Linq.JValue(textBox_TaskName.Text));
            root.Add("creation_datetime", new Newtonsoft.Json.Linq.JValue(CreationTime.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)));
            DateTime now = DateTime.Now;
            // Unlike creation_datetime, this time carries the UTC offset; the same "now" is reused
            // for each scanner's "time" value.
            root.Add("lastmodefied_datetime", new Newtonsoft.Json.Linq.JValue(now.ToString("yyyy-MM-ddTHH:mm:sszzzz", System.Globalization.CultureInfo.InvariantCulture)));
            root.Add("status", new Newtonsoft.Json.Linq.JValue(@"nomal"));
            // Written as a long, so the JSON holds an integer 0.
            root.Add("times_runs", new Newtonsoft.Json.Linq.JValue(0L));

            if (ProcessType == Param.PROCESS_TYPE.EXPORT_SCANNER_SETTING
                || ProcessType == Param.PROCESS_TYPE.EXPORT_JOB
                || ProcessType == Param.PROCESS_TYPE.EXPORT_LOG)
            {
                Newtonsoft.Json.Linq.JObject process_info = new Newtonsoft.Json.Linq.JObject();
                // Every public property is written under its lower-cased name; the password
                // property goes in encrypted and the rest as their plain values.
                foreach (System.Reflection.PropertyInfo p in ExportScannerSetting.GetType().GetProperties())
                {
                    if (string.Compare(p.Name.ToLower(), "password") == 0)
                    {
                        string encStr = DRScannerAdministrationTool.Utility.COTCrypt.EncryptString(
                            (string)p.GetValue(ExportScannerSetting), PasswordAesKey);

                        process_info.Add(p.Name.ToLowerInvariant(), new Newtonsoft.Json.Linq.JValue(encStr));
                    }
                    else
                    {// ProcessName, TaskName
                        process_info.Add(p.Name.ToLowerInvariant(), new Newtonsoft.Json.Linq.JValue(p.GetValue(ExportScannerSetting)));
                    }
                }
                root.Add("process_info", process_info);
            }
            else if (ProcessType == Param.PROCESS_TYPE.IMPORT_SCANNER_SETTING
                || ProcessType == Param.PROCESS_TYPE.IMPORT_JOB
                || ProcessType == Param.PROCESS_TYPE.IMPORT_CERTIFICATE
                || ProcessType == Param.PROCESS_TYPE.VERSION_UP)
            {
                Newtonsoft.Json.Linq.JObject process_info = new Newtonsoft.Json.Linq.JObject();
                foreach (System.Reflection.PropertyInfo p in UpdateScannerSetting.GetType().GetProperties())
                {
                    // These two properties are left out of the file altogether.
                    if (string.Compare(p.Name.ToLower(), "paramlist") == 0
                        || string.Compare(p.Name.ToLower(), "requestbody") == 0)
                    {
                        // 登録を保留ファイルに保留では、必ずパラメータ指定で終了するのでAddするものがない。
                        continue;
                    }
                    if (string.Compare(p.Name.ToLower(), "password") == 0)
                    {
                        string encStr = DRScannerAdministrationTool.Utility.COTCrypt.EncryptString(
                            (string)p.GetValue(UpdateScannerSetting), PasswordAesKey);

                        process_info.Add(p.Name.ToLowerInvariant(), new Newtonsoft.Json.Linq.JValue(encStr));
                    }
                    else
                    {// ProcessName, TaskName
                        process_info.Add(p.Name.ToLowerInvariant(), new Newtonsoft.Json.Linq.JValue(p.GetValue(UpdateScannerSetting)));
                    }
                }
                root.Add("process_info", process_info);
            }
            else
            {
                // Any other process type stops here, before anything is written; the OK handler
                // shows the message and keeps the form open.
                throw (new NotSupportedException());
            }


            {
                Newtonsoft.Json.Linq.JObject notification_info = new Newtonsoft.Json.Linq.JObject();
                // The SMTP block is written even when notification is off, with enable_notify
                // false.
                notification_info.Add("enable_notify", new Newtonsoft.Json.Linq.JValue(checkBox_Notify.Checked));
                notification_info.Add("smtp_server", new Newtonsoft.Json.Linq.JValue(SMTPNotificationInfo.SMPThost));
                notification_info.Add("smtp_port", new Newtonsoft.Json.Linq.JValue(SMTPNotificationInfo.SMTPPort));
                notification_info.Add("smtp_connection_type", new Newtonsoft.Json.Linq.JValue(SMTPNotificationInfo.SSLConnectionType));
                notification_info.Add("smtp_account", new Newtonsoft.Json.Linq.JValue(SMTPNotificationInfo.SMTPAccount));
                {
                    // The SMTP password is encrypted with the same key LoadSMTPSetting uses to
                    // decrypt it.
                    string encStr = Utility.COTCrypt.EncryptString(SMTPNotificationInfo.SMTPPassword, PasswordAesKey);
                    notification_info.Add("smtp_password", new Newtonsoft.Json.Linq.JValue(encStr));
                    notification_info.Add("smtp_to", new Newtonsoft.Json.Linq.JValue(SMTPNotificationInfo.SMTPTo));
                    root.Add("notification_info", notification_info);
                }


                {
                    Newtonsoft.Json.Linq.JArray scanner_list = new Newtonsoft.Json.Linq.JArray();
                    // Writes one object per scanner. Both "password" and "scannerpw" are
                    // encrypted, "time" is replaced by the current time with offset, and a
                    // "result" entry is added with the queued text.
                    foreach (Scanner.ScannerInfo s in ScannerInfoList)
                    {
                        Newtonsoft.Json.Linq.JObject scanner = new Newtonsoft.Json.Linq.JObject();
                        foreach (System.Reflection.PropertyInfo p in s.GetType().GetProperties())
                        {
                            if ((string.Compare(p.Name.ToLower(), "password") == 0) || (string.Compare(p.Name.ToLower(), "scannerpw") == 0))
                            {
                                string encStr = Utility.COTCrypt.EncryptString((string)p.GetValue(s), PasswordAesKey);

                                scanner.Add(p.Name.ToLowerInvariant(), new Newtonsoft.Json.Linq.JValue(encStr));
                            }
                            else if (string.Compare(p.Name.ToLower(), "time") == 0)
                            {
                                scanner.Add(p.Name.ToLowerInvariant(), new Newtonsoft.Json.Linq.JValue(now.ToString("yyyy-MM-ddTHH:mm:sszzzz", System.Globalization.CultureInfo.InvariantCulture)));
                            }
                            else
                            {
                                scanner.Add(p.Name.ToLowerInvariant(), new Newtonsoft.Json.Linq.JValue(p.GetValue(s)));
                            }
                        }
                        // The queued status text comes from the UI resources, so it is in the
                        // current UI language.
                        scanner.Add("result", new Newtonsoft.Json.Linq.JValue(Properties.Resources.Task_status_queued));
                        scanner_list.Add(scanner);
                    }

                    root.Add("scanner_info", scanner_list);

                    string taskFolderPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        @"Selnevel Electronics\DRAdminTool\Task");
                    // Creates the task folder before anything below copies into it or writes the
                    // JSON.
                    if (!System.IO.Directory.Exists(taskFolderPath))
                    {
                        System.IO.Directory.CreateDirectory(taskFolderPath);
                    }
                }
            }

            // For imports that take a file, the chosen file is copied into a folder named by
            // TaskID. The JSON then points to that copy, so the task does not depend on the
            // original location.
            if (ProcessType == Param.PROCESS_TYPE.IMPORT_SCANNER_SETTING || ProcessType == Param.PROCESS_TYPE.IMPORT_CERTIFICATE)
            {
                if (!string.IsNullOrWhiteSpace(UpdateScannerSetting.FileName))
                {
                    string taskFolderPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        @"Selnevel Electronics\DRAdminTool\Task");
                    string idFolderPath = System.IO.Path.Combine(taskFolderPath, TaskID);
                    if (!System.IO.Directory.Exists(idFolderPath))
                    {
                        System.IO.Directory.CreateDirectory(idFolderPath);
                    }
                    // Overwrite is on, so copying the same name again replaces the old copy.
                    System.IO.File.Copy(UpdateScannerSetting.FileName, System.IO.Path.Combine(idFolderPath, System.IO.Path.GetFileName(UpdateScannerSetting.FileName)), true);

                    // The rewrite below needs process_info to hold "filename" and "folderpath"; if
                    // either is missing, the lookup returns null and setting Value throws.
                    Newtonsoft.Json.Linq.JObject process_info = (Newtonsoft.Json.Linq.JObject)root["process_info"];
                    if (process_info != null)
                    {
                        ((Newtonsoft.Json.Linq.JValue)process_info["filename"]).Value = System.IO.Path.Combine(idFolderPath, System.IO.Path.GetFileName(UpdateScannerSetting.FileName));
                        ((Newtonsoft.Json.Linq.JValue)process_info["folderpath"]).Value = idFolderPath;
                    }

                    if (ProcessType == Param.PROCESS_TYPE.IMPORT_CERTIFICATE && !string.IsNullOrEmpty(UpdateScannerSetting.Password))
                    {//パスフレーズありの場合、ファイル移動してから再圧縮。
                        // The passphrase goes into the archive in plain form next to the
                        // certificate, as the scanner reads it. Both loose files are deleted after
                        // zipping, and the zip is kept in the task folder encrypted with the task
                        // key; the task run decrypts it.
                        Newtonsoft.Json.Linq.JObject additional = new Newtonsoft.Json.Linq.JObject();
                        additional.Add("password", new Newtonsoft.Json.Linq.JValue(UpdateScannerSetting.Password));
                        System.IO.File.WriteAllText(System.IO.Path.Combine(idFolderPath,"additional_data.json"), additional.ToString());

                        // Any old temp zip is removed first, because CreateFromDirectory throws
                        // when its target file already exists.
                        string tmpzipfilename = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"{TaskID}.zip");
                        if(System.IO.File.Exists(tmpzipfilename))
                        {
                            System.IO.File.Delete(tmpzipfilename);
                        }
                        // A package left by an earlier attempt with this TaskID is not packed again.
                        System.IO.File.Delete(System.IO.Path.Combine(idFolderPath, $"{TaskID}.zip"));
                        // The archive is built in the temp folder because it cannot be written
                        // into the folder it packs. It is written encrypted into the task folder
                        // afterwards.
                        System.IO.Compression.ZipFile.CreateFromDirectory(idFolderPath, tmpzipfilename, System.IO.Compression.CompressionLevel.Optimal, false);

                        string newzip = System.IO.Path.Combine(idFolderPath, $"{TaskID}.zip");
                        // Only this encrypted zip stays in the task folder; the temp zip and both
                        // loose files are deleted next.
                        Utility.D19Crypto.FileEncrypt(tmpzipfilename, newzip, PasswordAesKey);
                        System.IO.File.Delete(tmpzipfilename);
                        System.IO.File.Delete(System.IO.Path.Combine(idFolderPath, System.IO.Path.GetFileName(UpdateScannerSetting.FileName)));
                        System.IO.File.Delete(System.IO.Path.Combine(idFolderPath, "additional_data.json"));
                        // "filename" in the file points to the zip inside the task folder, while
                        // FileName keeps the chosen certificate for another attempt.
                        if (process_info != null)
                        {
                            ((Newtonsoft.Json.Linq.JValue)process_info["filename"]).Value = newzip;
                        }
                    }
                }
            }
            else if (ProcessType == Param.PROCESS_TYPE.IMPORT_JOB || ProcessType == Param.PROCESS_TYPE.VERSION_UP)
            {
                // A job or firmware import can have a network file, a local file or both; each one
                // is copied into the same TaskID folder and points its own JSON key there.
                if(!string.IsNullOrWhiteSpace(UpdateScannerSetting.NetworkFilePath))
                {
                    string taskFolderPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        @"Selnevel Electronics\DRAdminTool\Task");
                    string idFolderPath = System.IO.Path.Combine(taskFolderPath, TaskID);
                    if (!System.IO.Directory.Exists(idFolderPath))
                    {
                        System.IO.Directory.CreateDirectory(idFolderPath);
                    }
                    System.IO.File.Copy(UpdateScannerSetting.NetworkFilePath, System.IO.Path.Combine(idFolderPath, System.IO.Path.GetFileName(UpdateScannerSetting.NetworkFilePath)), true);

                    Newtonsoft.Json.Linq.JObject process_info = (Newtonsoft.Json.Linq.JObject)root["process_info"];
                    if (process_info != null)
                    {
                        ((Newtonsoft.Json.Linq.JValue)process_info["networkfilepath"]).Value = System.IO.Path.Combine(idFolderPath, System.IO.Path.GetFileName(UpdateScannerSetting.NetworkFilePath));
                        ((Newtonsoft.Json.Linq.JValue)process_info["folderpath"]).Value = idFolderPath;
                    }
                }
                //else → 一覧選択
                if (!string.IsNullOrWhiteSpace(UpdateScannerSetting.FileName))
                {
                    string taskFolderPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        @"Selnevel Electronics\DRAdminTool\Task");
                    string idFolderPath = System.IO.Path.Combine(taskFolderPath, TaskID);
                    if (!System.IO.Directory.Exists(idFolderPath))
                    {
                        System.IO.Directory.CreateDirectory(idFolderPath);
                    }
                    // Same copy-and-point step as the network file, this time for "filename".
                    System.IO.File.Copy(UpdateScannerSetting.FileName, System.IO.Path.Combine(idFolderPath, System.IO.Path.GetFileName(UpdateScannerSetting.FileName)), true);

                    Newtonsoft.Json.Linq.JObject process_info = (Newtonsoft.Json.Linq.JObject)root["process_info"];
                    if (process_info != null)
                    {
                        ((Newtonsoft.Json.Linq.JValue)process_info["filename"]).Value = System.IO.Path.Combine(idFolderPath, System.IO.Path.GetFileName(UpdateScannerSetting.FileName));
                        ((Newtonsoft.Json.Linq.JValue)process_info["folderpath"]).Value = idFolderPath;
                    }
                }
            }


            // File.Delete does nothing when the file is missing, so leftovers from an earlier run
            // with this ID are cleared without error.
            System.IO.File.Delete(tempFile);
            System.IO.File.WriteAllText(tempFile, root.ToString());

            string taskFolderRealPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                @"Selnevel Electronics\DRAdminTool\Task");
            string realSettingFile = System.IO.Path.Combine(taskFolderRealPath, SettingFileName());

            // Overwrites any existing file of the same name in the task folder, so the folder
            // always ends up with the final JSON.
            System.IO.File.Copy(tempFile, realSettingFile, true);
            System.IO.File.Delete(tempFile);
        }

        /// <summary>
        /// 登録情報を含んだスケジュールファイル名（json）を取得
        /// </summary>
        private string SettingFileName()
        {
            // For example, a 17-digit TaskID gives "<id>.json"; RegistTask passes this same string
            // as the task argument.
            return (string.Format("{0}{1}", TaskID, @".json"));
        }

        /// <summary>
        /// OKボタンが押下されたときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_OK_Click(object sender, EventArgs e)
        {
            try
            {
                Program.WriteLogOperation(System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Only an empty name is rejected here; a name made only of spaces gets through.
                if (this.textBox_TaskName.Text.Length == 0)
                {
                    MessageBox.Show(DRScannerAdministrationTool.Properties.Resources.MSG_input_taskname, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.DialogResult = DialogResult.None;
                    return;
                }

                // Rejects a name already in use in the task folder, ignoring case, before any file
                // is written.
                if (this.CheckSameTaskNameExists(this.textBox_TaskName.Text))
                {
                    MessageBox.Show(DRScannerAdministrationTool.Properties.Resources.MSG_same_taskname, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.DialogResult = DialogResult.None;
                    return;
                }

                if (checkBox_Notify.Checked)
                {
                    // These checks throw instead of showing a message box directly; the catch
                    // below shows the message and keeps the form open. A port of 0 is rejected.
                    if (SMTPNotificationInfo.SMPThost.Length == 0)
                    {
                        throw new Exception(DRScannerAdministrationTool.Properties.Resources.MSG_E_ServerName);
                    }
                    if (SMTPNotificationInfo.SMTPPort == 0)
                    {
                        throw new Exception(DRScannerAdministrationTool.Properties.Resources.MSG_E_Port);
                    }
                    if (SMTPNotificationInfo.SMTPAccount.Length == 0)
                    {
                        throw new Exception(DRScannerAdministrationTool.Properties.Resources.MSG_E_Account);
                    }
                    if (SMTPNotificationInfo.SMTPTo.Length == 0)
                    {
                        throw new Exception(DRScannerAdministrationTool.Properties.Resources.MSG_E_To);
                    }
                }

                // The JSON must exist before the task is registered, since an immediate task can
                // start ten seconds later and reads it by name.
                CreateSettingFile();
                this.RegistTask();
                string msg = string.Format("{0}\n\n{1}",
                    DRScannerAdministrationTool.Properties.Resources.MSG_task_add_success,
                    DRScannerAdministrationTool.Properties.Resources.MSG_task_add_info);

                // For a "run now" task, the message points the user to the result instead of the
                // general task info.
                if (comboBox_start_type.SelectedIndex == 0)
                {
                    msg = string.Format("{0}\n\n{1}",
                        DRScannerAdministrationTool.Properties.Resources.MSG_task_add_success,
                        DRScannerAdministrationTool.Properties.Resources.MSG_task_check_result);
                }

                MessageBox.Show(msg,
                 DRScannerAdministrationTool.Properties.Resources.success, MessageBoxButtons.OK, MessageBoxIcon.Information);

                // Set before the form closes as DialogResult.OK, so FormClosing does not ask for
                // confirmation.
                this.RegisterCloseFlag = true;
                try
                {
                    // A source file under the temp folder is deleted together with its folder.
                    // Deleting the folder fails if it still holds other files, and that failure is
                    // ignored.
                    if (UpdateScannerSetting != null
                        && UpdateScannerSetting.FileName != null
                        && UpdateScannerSetting.FileName.Contains(System.IO.Path.GetTempPath()))
                    {
                        System.IO.File.Delete(UpdateScannerSetting.FileName);
                        System.IO.Directory.Delete(System.IO.Path.GetDirectoryName(UpdateScannerSetting.FileName));
                    }
                }
                catch (Exception)
                {
                }
                // The SMTP settings are kept for the next dialog only when notification was used.
                if (checkBox_Notify.Checked)
                {
                    SaveSMTPSetting();
                }
            }
            catch (Exception ex)
            {
                // Catches the validation exceptions above and anything rethrown by
                // CreateSettingFile or RegistTask.
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// キャンセルボタンが押下された時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Cancel_Click(object sender, EventArgs e)
        {
            Program.WriteLogOperation(System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Esc also gets here, because the form's CancelButton is this button.
            if (MessageBox.Show(DRScannerAdministrationTool.Properties.Resources.Check_Operation_Cancel, DRScannerAdministrationTool.Properties.Resources.confirmation, MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                // Overrides the designer's Cancel result so that answering No keeps the form open.
                this.DialogResult = DialogResult.None;
                return;
            }
            // Set before Close so FormClosing does not ask the same question again.
            this.RegisterCloseFlag = true;
            this.Close();
        }

        private void button_OpenTaskScheduler_Click(object sender, EventArgs e)
        {
            try
            {
                // The button is hidden and disabled in the designer.
                System.Diagnostics.Process.Start(@"C:\WINDOWS\system32\taskschd.msc");
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Also runs when the constructor sets the first index, which gives the initial enabled
        /// state.
        /// </summary>
        private void comboBox_start_type_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (comboBox_start_type.SelectedIndex == 0)
                {
                    label_TaskStartDate.Enabled = false;
                    label_repetition_interval.Enabled = false;
                    dateTimePicker_Task_date.Enabled = false;
                    comboBox_repetition_interval.Enabled = false;
                    comboBox_repetition_duration.Enabled = false;
                    label_repetition_duration.Enabled = false;
                }
                else
                {
                    label_TaskStartDate.Enabled = true;
                    label_repetition_interval.Enabled = true;
                    dateTimePicker_Task_date.Enabled = true;
                    comboBox_repetition_interval.Enabled = true;
                    label_repetition_duration.Visible = true;
                    // The duration controls are enabled only when a repetition interval is chosen,
                    // as in the interval handler.
                    if (comboBox_repetition_interval.SelectedIndex != 0)
                    {
                        label_repetition_duration.Enabled = true;
                        comboBox_repetition_duration.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void comboBox_repetition_interval_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Interval index 0 means no repetition, so the duration has nothing to apply to.
                if (comboBox_repetition_interval.SelectedIndex == 0)
                {
                    label_repetition_duration.Enabled = false;
                    comboBox_repetition_duration.Enabled = false;
                }
                else
                {
                    label_repetition_duration.Enabled = true;
                    comboBox_repetition_duration.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void Form_RegistTask_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Cancelling stops the standard help cursor mode; the help page opens in the
                // browser instead.
                e.Cancel = true;
                DRScannerAdministrationTool.Utility.ZallaRel.ShowHelpUsingBrowser("scantoolwin_025.html");
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        private void button_Notify_Click(object sender, EventArgs e)
        {
            try
            {
                // The settings dialog is filled with the current values, and they are copied back
                // only when it returns OK.
                UI.Form_TaskSMTPSetting f = new UI.Form_TaskSMTPSetting();
                f.SMTP_ServerName       = SMTPNotificationInfo.SMPThost;
                f.SMTP_PortNum          = SMTPNotificationInfo.SMTPPort;
                f.SMTP_Connection       = SMTPNotificationInfo.SSLConnectionType;
                f.SMTP_Accouint         = SMTPNotificationInfo.SMTPAccount;
                f.SMTP_Password         = SMTPNotificationInfo.SMTPPassword;
                f.SMTP_To               = SMTPNotificationInfo.SMTPTo;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    SMTPNotificationInfo.SMPThost = f.SMTP_ServerName;
                    SMTPNotificationInfo.SMTPPort = f.SMTP_PortNum;
                    SMTPNotificationInfo.SSLConnectionType = f.SMTP_Connection;
                    SMTPNotificationInfo.SMTPAccount = f.SMTP_Accouint;
                    SMTPNotificationInfo.SMTPPassword = f.SMTP_Password;
                    SMTPNotificationInfo.SMTPTo = f.SMTP_To;

                    if (
                        SMTPNotificationInfo.SMPThost.Length == 0
                        && SMTPNotificationInfo.SMTPAccount.Length == 0
                        && SMTPNotificationInfo.SMTPPassword.Length == 0
                        && SMTPNotificationInfo.SMTPTo.Length == 0
                        )
                    {
                        SaveSMTPSetting();
                    }
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        private void checkBox_Notify_CheckedChanged(object sender, EventArgs e)
        {
            // The settings button is available only while notification is checked, which matches
            // the designer's initial disabled state.
            button_Notify.Enabled = checkBox_Notify.Checked;
        }

        /// <summary>
        /// Overwrites the settings file with the current SMTP values and the encrypted password;
        /// errors are only logged.
        /// </summary>
        private void SaveSMTPSetting()
        {
            try
            {
                Newtonsoft.Json.Linq.JObject root = new Newtonsoft.Json.Linq.JObject();

                // SMTPサービスにて使用するサーバー名
                root.Add("smtp_server", new Newtonsoft.Json.Linq.JValue(SMTPNotificationInfo.SMPThost));
                // SMTPポート
                root.Add("smtp_port", new Newtonsoft.Json.Linq.JValue(SMTPNotificationInfo.SMTPPort));
                // SSL接続か否か(0:TLS　1:SSL　2以上:指定なし)
                root.Add("smtp_connection_type", new Newtonsoft.Json.Linq.JValue(SMTPNotificationInfo.SSLConnectionType));
                // 送信元アドレス、サーバーへの認証
                root.Add("smtp_account", new Newtonsoft.Json.Linq.JValue(SMTPNotificationInfo.SMTPAccount));

                string encStr = Utility.COTCrypt.EncryptString(SMTPNotificationInfo.SMTPPassword, PasswordAesKey);
                root.Add("smtp_password", new Newtonsoft.Json.Linq.JValue(encStr));

                // 送信先アドレス（カンマ区切り:複数可）
                root.Add("smtp_to", new Newtonsoft.Json.Linq.JValue(SMTPNotificationInfo.SMTPTo));

                // The file name is appended to SaveDataFileDir by plain concatenation, so that
                // value must already end with a path separator.
                string settingFilePath = Utility.Dir.SaveDataFileDir + "TaskNotificationInfo.json";

                System.IO.File.WriteAllText(settingFilePath, root.ToString());
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// Reads the same file SaveSMTPSetting writes. Any error is logged, and the values read
        /// before it stay in SMTPNotificationInfo.
        /// </summary>
        private void LoadSMTPSetting()
        {
            try
            {
                string settingFilePath = Utility.Dir.SaveDataFileDir + "TaskNotificationInfo.json";

                if (!System.IO.File.Exists(settingFilePath))
                {
                    // A missing file, for example on first use, goes straight to the catch and
                    // leaves the defaults in place.
                    throw new System.IO.FileNotFoundException();
                }

                Newtonsoft.Json.Linq.JObject root = Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(settingFilePath));
                if (root == null)
                {
                    Program.WriteLogError("LoadSMTPSetting JObject.Parse null");
                    throw (new System.OutOfMemoryException());
                }

                Newtonsoft.Json.Linq.JValue jValue;

                jValue = (Newtonsoft.Json.Linq.JValue)root["smtp_server"];
                // A missing key leaves that field at its current value.
                if (jValue != null)
                {
                    SMTPNotificationInfo.SMPThost = (string)jValue.Value;
                }
                jValue = (Newtonsoft.Json.Linq.JValue)root["smtp_port"];
                if (jValue != null)
                {
                    // Json.NET stores JSON integers as long, so the value is unboxed as long and
                    // then narrowed; a stored string or decimal makes the cast throw.
                    SMTPNotificationInfo.SMTPPort = (int)(long)jValue.Value;
                }
                jValue = (Newtonsoft.Json.Linq.JValue)root["smtp_connection_type"];
                if (jValue != null)
                {
                    SMTPNotificationInfo.SSLConnectionType = (int)(long)jValue.Value;
                }
                jValue = (Newtonsoft.Json.Linq.JValue)root["smtp_account"];
                if (jValue != null)
                {
                    SMTPNotificationInfo.SMTPAccount = (string)jValue.Value;
                }
                jValue = (Newtonsoft.Json.Linq.JValue)root["smtp_password"];
                if (jValue != null)
                {
                    // The stored password is decrypted with the same key it was encrypted with.
                    string decStr = DRScannerAdministrationTool.Utility.COTCrypt.DecryptString((string)jValue.Value, PasswordAesKey);
                    SMTPNotificationInfo.SMTPPassword = decStr;
                }
                jValue = (Newtonsoft.Json.Linq.JValue)root["smtp_to"];
                if (jValue != null)
                {
                    SMTPNotificationInfo.SMTPTo = (string)jValue.Value;
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// Catches every close the code did not start itself, such as the title-bar close button,
        /// and asks for confirmation.
        /// </summary>
        private void Form_RegistTask_FormClosing(object sender, FormClosingEventArgs e)
        {
            // OK (after success) and Cancel (after Yes) have already been confirmed, so they close
            // without asking.
            if (this.RegisterCloseFlag)
            {
                return;
            }

            if (MessageBox.Show(DRScannerAdministrationTool.Properties.Resources.Check_Operation_Cancel, DRScannerAdministrationTool.Properties.Resources.confirmation, MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                // Answering No cancels the close and keeps the form open.
                e.Cancel = true;
                return;
            }
        }
    }
}
