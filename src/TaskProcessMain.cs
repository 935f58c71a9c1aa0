/*
 * Runs one scheduled task without a user interface. It reads a JSON task file named by the first
 * command-line argument and applies one stored operation to each listed scanner: exporting
 * settings, jobs or logs, or importing settings, jobs, a certificate or firmware. TaskProcess
 * fixes the order of the steps: read the process type, read the parameters for that type, read the
 * scanner list, run each scanner, save the updated task file, write a CSV result log, and
 * optionally email that log. ScannerInfoList and CSVOutputList share the same ScannerInfoForTask
 * objects, so a result set during the run reaches both the saved file and the CSV. Stored
 * passwords are decrypted with CRYPT_KEY on reading and encrypted again on saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.IO;
using System.Reflection;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DRScannerAdministrationTool.ResAgentClient;
using DRScannerAdministrationTool.Param;
using DRScannerAdministrationTool.SMTP;
using DRScannerAdministrationTool.Utility;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.ResNetworkClient;
using DRScannerAdministrationTool.ResNetworkClientForS150;
using System.Reflection.Emit;
using System.Windows.Forms;

namespace DRScannerAdministrationTool
{
    /// <summary>
    /// Providing functions for scheduled task mode
    /// </summary>
    public class TaskProcessMain
    {
        /// <summary>
        /// Key used to encrypt and decrypt stored passwords
        /// </summary>
        private const string CRYPT_KEY = UI.Form_RegistTask.PasswordAesKey;

        /// <summary>
        /// Filled only for the EXPORT_* process types, by ReadExportParam. The same instance is
        /// passed to whichever export client handles each scanner.
        /// </summary>
        private ExportScannerSettingParam _ExportScannerSettingParam;
        /// <summary>
        /// Filled by ReadImportParam for the import, certificate and version-up types. For a
        /// certificate import with a password, its FileName and FolderPath are changed to point at
        /// a temporary decrypted copy of the package.
        /// </summary>
        private UpdateSettingParam _UpdateSettingParam;

        /// <summary>
        /// Temporary folder of the decrypted certificate package, removed when the task has run
        /// </summary>
        private string CertificatePackageFolder;

        /// <summary>
        /// Store PROCESS_TYPE
        /// </summary>
        private PROCESS_TYPE ProcessType { get; set; }

        /// <summary>
        /// Store information for the selected scanner
        /// </summary>
        private List<ScannerInfoForTask> ScannerInfoList { get; set; }

        /// <summary>
        /// Store processing results until CSV output
        /// </summary>
        private List<ScannerInfoForTask> CSVOutputList { get; set; }

        /// <summary>
        /// constructor
        /// </summary>
        public TaskProcessMain()
        {
            _ExportScannerSettingParam = new ExportScannerSettingParam();
            _UpdateSettingParam = new UpdateSettingParam();
            // Both lists start empty and are only ever appended to. Running TaskProcess a second
            // time on the same instance would add the scanners and their CSV rows again.
            ScannerInfoList = new List<ScannerInfoForTask>();
            CSVOutputList = new List<ScannerInfoForTask>();
        }

        /// <summary>
        /// Execution process in task mode
        /// </summary>
        /// <exception cref="Exception"></exception>
        public void TaskProcess()
        {
            // The finally block below removes the temporary certificate folder, whether the task
            // ends normally or with an exception.
            try {
                Program.WriteLogOperation("TaskProcess START");

                // 1. Read setting file for Task
                string[] commandLineArgs = Environment.GetCommandLineArgs();
                // The task file is found under the common application data folder, in a fixed
                // subfolder. Its file name is taken from commandLineArgs[1], because index 0 holds
                // the program path. If no argument is given, indexing throws
                // IndexOutOfRangeException, which the catch block logs and rethrows.
                string SettingFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string SettingFolderTask = Path.Combine(SettingFolderPath, "Selnevel Electronics\\DRAdminTool\\Task");
                string SettingFilePath = Path.Combine(SettingFolderTask, commandLineArgs[1]);
                if (!File.Exists(SettingFilePath)) {
                    Program.WriteLogError("TaskProcess SettingFilePath not exist");
                    throw new FileNotFoundException();
                }
                // The whole file is read as text and parsed in one step. Malformed JSON makes
                // JObject.Parse throw a JsonReaderException, which is caught below.
                string SettingFileText = File.ReadAllText(SettingFilePath);

                // 2. Checking Task Parameters
                JObject TaskObj = JObject.Parse(SettingFileText);
                if (TaskObj == null) {
                    Program.WriteLogError("TaskProcess JObject.Parse null");
                    throw new OutOfMemoryException();
                }

                // process_info must be a JSON object. A missing key gives null, which is reported
                // as InvalidDataException. A key holding some other token kind makes the cast
                // throw InvalidCastException.
                JObject ProcessInfoObj = (JObject)TaskObj["process_info"];
                if (ProcessInfoObj == null) {
                    Program.WriteLogError("TaskProcess process_info null");
                    throw new InvalidDataException();
                }

                // 2.1 Read Process Type
                ReadProcessType(ProcessInfoObj);

                // 2.2 Read Process Parameter
                if ((ProcessType == PROCESS_TYPE.EXPORT_SCANNER_SETTING) || (ProcessType == PROCESS_TYPE.EXPORT_JOB) || (ProcessType == PROCESS_TYPE.EXPORT_LOG)) {
                    // The three export types share a single parameter object,
                    // _ExportScannerSettingParam.
                    ReadExportParam(ProcessInfoObj);
                }
                else if ((ProcessType == PROCESS_TYPE.IMPORT_SCANNER_SETTING) || (ProcessType == PROCESS_TYPE.IMPORT_JOB)
                    || (ProcessType == PROCESS_TYPE.IMPORT_CERTIFICATE) || (ProcessType == PROCESS_TYPE.VERSION_UP))  {
                    // VERSION_UP is grouped with the imports because it also sends a file to the
                    // scanner, and it reads the same keys.
                    ReadImportParam(ProcessInfoObj);
                }
                else {
                    // The type is logged as its integer value, because a number from the file that
                    // matches no enum member has no name to print.
                    Program.WriteLogError(string.Format("TaskProcess not supported ProcessType = {0}", (int)ProcessType));
                    throw new NotSupportedException();
                }

                // 2.3 Read Target Scanner Parameter
                ReadScannerParam(TaskObj);

                // 3. Run Task
                RunTask();
                Program.WriteLogOperation("TaskProcess ran the task successfully.");

                // 4. Update and add setting file
                UpdateSettingFile(TaskObj);
                // The whole JSON tree, changed in place, is written back over the same task file.
                File.WriteAllText(SettingFilePath, TaskObj.ToString());
                Program.WriteLogOperation("TaskProcess updated the setteing file successfully.");

                // 5. Write a log file
                string LogFilePath = "";
                // LogFilePath is set only after the CSV has been written completely.
                // NotfiyTaskResult then attaches that file.
                WriteEventLog(TaskObj, ref LogFilePath);
                Program.WriteLogOperation("TaskProcess Task process wrote a log file successfully.");

                // 6. Notification Processing
                NotfiyTaskResult(TaskObj, LogFilePath);
                Program.WriteLogOperation("TaskProcess processed notification message process successfully.");
            }
            catch (Exception ex) {
                // Every step that reaches this block ends the task. The exception is logged here
                // and then passed on to the caller.
                Program.WriteLogException(ex);
                throw ex;
            }
            finally {
                // CertificatePackageFolder is non-null only when ReadImportParam decrypted a
                // certificate package. The folder and everything in it are deleted recursively.
                if (CertificatePackageFolder != null) {
                    Directory.Delete(CertificatePackageFolder, true);
                }
            }
        }

        #region Reading Task Parameters

        /// <summary>
        /// Read the process type from the setting file and store it in a variable
        /// </summary>
        /// <param name="ProcessObj">Task's process information</param>
        /// <exception cref="Exception"></exception>
        private void ReadProcessType(JObject ProcessObj)
        {
            try {
                // A missing processtype key gives null and is treated as invalid data.
                JValue ProcessTypeVal = (JValue)ProcessObj["processtype"];
                if (ProcessTypeVal == null) {
                    Program.WriteLogError("processtype null");
                    throw new InvalidDataException();
                }
                // Json.NET stores JSON integers as Int64, so the value is unboxed as long before
                // the enum cast. For example, 3 becomes (PROCESS_TYPE)3 even if no member has that
                // value, and then falls into TaskProcess's NotSupportedException branch. A string
                // or floating-point value fails the unboxing with InvalidCastException.
                ProcessType = (PROCESS_TYPE)(long)ProcessTypeVal.Value;
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Read the process parameter from the setting file and store it in a variable
        /// </summary>
        /// <remarks>
        /// Store process parameters when performing EXPORT process(PROCESS_TYPE.EXPORT_○○○)
        /// </remarks>
        /// <param name="ProcessObj">Task's process information</param>
        /// <exception cref="Exception"></exception>
        private void ReadExportParam(JObject ProcessObj)
        {
            try {
                JValue JV;
                // Each key is optional. When a key is absent, the field keeps the value the
                // parameter object was constructed with.
                JV = (JValue)ProcessObj["outputpath"];
                if (JV != null) {
                    _ExportScannerSettingParam.OutputPath = (string)JV.Value;
                }
                JV = (JValue)ProcessObj["outputfilename"];
                if (JV != null) {
                    _ExportScannerSettingParam.OutputFileName = (string)JV.Value;
                }
                JV = (JValue)ProcessObj["processname"];
                if (JV != null) {
                    _ExportScannerSettingParam.ProcessName = (string)JV.Value;
                }
                JV = (JValue)ProcessObj["requestbody"];
                if (JV != null) {
                    _ExportScannerSettingParam.RequestBody = (string)JV.Value;
                }
                // The process type is copied in as well, so a client that handles several export
                // kinds can tell them apart.
                _ExportScannerSettingParam.ProcessType = ProcessType;
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Read the process parameter from the setting file and store it in a variable
        /// </summary>
        /// <remarks>
        /// In the case of IMPORT processing (PROCESS_TYPE.IMPORT_○○○) Store the process parameter
        /// </remarks>
        /// <param name="ProcessObj">Task's process information</param>
        /// <exception cref="Exception"></exception>
        private void ReadImportParam(JObject ProcessObj)
        {
            try {
                JValue JV;
                JV = (JValue)ProcessObj["certtype"];
                if (JV != null) {
                    // The integer from the file is cast straight to CERT_TYPE, so the file must
                    // use the enum's numeric values.
                    _UpdateSettingParam.CertType = (UpdateSettingParam.CERT_TYPE)(long)JV.Value;
                }
                JV = (JValue)ProcessObj["password"];
                if (JV != null) {
                    // The password is stored encrypted in the task file and held decrypted only in
                    // memory.
                    _UpdateSettingParam.Password = COTCrypt.DecryptString((string)JV.Value, CRYPT_KEY);
                }
                JV = (JValue)ProcessObj["filename"];
                if (JV != null) {
                    _UpdateSettingParam.FileName = (string)JV.Value;
                }
                JV = (JValue)ProcessObj["folderpath"];
                if (JV != null) {
                    _UpdateSettingParam.FolderPath = (string)JV.Value;
                }
                JV = (JValue)ProcessObj["networkfilepath"];
                if (JV != null) {
                    _UpdateSettingParam.NetworkFilePath = (string)JV.Value;
                }
                JV = (JValue)ProcessObj["updatetype"];
                if (JV != null) {
                    _UpdateSettingParam.UpdateType = (UPDATETYPE)(long)JV.Value;
                }
                JV = (JValue)ProcessObj["updatesubtype"];
                if (JV != null) {
                    _UpdateSettingParam.UpdateSubType = (UPDATESUBTYPE)(long)JV.Value;
                }
                JV = (JValue)ProcessObj["updatesubtypeforsettingsfile"];
                if (JV != null) {
                    _UpdateSettingParam.UpdateSubTypeForSettingsFile = (UPDATESUBTYPE_SETTING_FILE)(long)JV.Value;
                }
                JV = (JValue)ProcessObj["processname"];
                if (JV != null) {
                    _UpdateSettingParam.ProcessName = (string)JV.Value;
                }
                // A temporary copy is made only for a certificate import that has a non-empty
                // password. Any other certificate import uses FileName exactly as stored.
                if (ProcessType == PROCESS_TYPE.IMPORT_CERTIFICATE && !string.IsNullOrEmpty(_UpdateSettingParam.Password)) {
                    // The package holding the passphrase is kept encrypted in the task folder; the
                    // run sends a decrypted copy from a temporary folder of its own.
                    CertificatePackageFolder = Path.GetDirectoryName(Dir.CreateTempFileName(".zip"));
                    // The decrypted copy keeps the original file name but sits inside the
                    // temporary folder.
                    string package = Path.Combine(CertificatePackageFolder, Path.GetFileName(_UpdateSettingParam.FileName));
                    // The encrypted file at the stored FileName is decrypted with CRYPT_KEY into
                    // that copy, and the stored file is left unchanged.
                    D19Crypto.FileDecrypt(_UpdateSettingParam.FileName, package, CRYPT_KEY);
                    // From here on, both the agent client and the network client see the decrypted
                    // copy and its folder instead of the stored paths.
                    _UpdateSettingParam.FileName = package;
                    _UpdateSettingParam.FolderPath = CertificatePackageFolder;
                }
                _UpdateSettingParam.ProcessType = ProcessType;
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Read target scanner information from setting file and store in variable ScannerInfoList
        /// </summary>
        /// <param name="ProcessObj">Task's process information</param>
        /// <exception cref="Exception"></exception>
        private void ReadScannerParam(JObject ProcessObj)
        {
            try {
                // scanner_info must be a JSON array. If the key is missing, the cast gives null
                // and the foreach throws NullReferenceException, which is logged and rethrown.
                var Scanners = (JArray)ProcessObj["scanner_info"];
                foreach (var jt in Scanners) {
                    // A fresh object is created for each array entry. Any key missing from an
                    // entry leaves that property at its default value.
                    ScannerInfoForTask ScannerData = new ScannerInfoForTask();

                    JValue JV;
                    JV = (JValue)jt["rowindex"];
                    if (JV != null) {
                        // Integers arrive as Int64 and are narrowed to int. A JSON null value here
                        // is present as a JValue but fails the unboxing.
                        ScannerData.RowIndex = (int)(long)JV.Value;
                    }
                    JV = (JValue)jt["active"];
                    if (JV != null) {
                        ScannerData.Active = (bool)JV.Value;
                    }
                    JV = (JValue)jt["visible"];
                    if (JV != null) {
                        ScannerData.Visible = (bool)JV.Value;
                    }
                    JV = (JValue)jt["ipv4"];
                    if (JV != null) {
                        ScannerData.IPv4 = (string)JV.Value;
                    }
                    JV = (JValue)jt["ipv6"];
                    if (JV != null) {
                        ScannerData.IPv6 = (string)JV.Value;
                    }
                    JV = (JValue)jt["portnumber"];
                    if (JV != null) {
                        // The port is stored as a string, not as a number.
                        ScannerData.PortNumber = (string)JV.Value;
                    }
                    JV = (JValue)jt["connectionmethod"];
                    if (JV != null) {
                        // The connection value decides later, in ProcessCore, whether the agent
                        // client or the network client is used.
                        ScannerData.ConnectionMethod = (ScannerInfo.CONNECTION)(long)JV.Value;
                    }
                    JV = (JValue)jt["protocol"];
                    if (JV != null) {
                        ScannerData.Protocol = (ScannerInfo.PROTOCOL)(long)JV.Value;
                    }
                    JV = (JValue)jt["authmethod"];
                    if (JV != null) {
                        ScannerData.AuthMethod = (ScannerInfo.AUTH_METHOD)(long)JV.Value;
                    }
                    JV = (JValue)jt["username"];
                    if (JV != null) {
                        ScannerData.UserName = (string)JV.Value;
                    }
                    JV = (JValue)jt["password"];
                    if (JV != null) {
                        // The decrypted password stays in memory only. UpdateSettingFile encrypts
                        // it again before the file is saved.
                        ScannerData.Password = COTCrypt.DecryptString((string)JV.Value, CRYPT_KEY);
                    }
                    JV = (JValue)jt["devicename"];
                    if (JV != null) {
                        ScannerData.DeviceName = (string)JV.Value;
                    }
                    JV = (JValue)jt["serialnumber"];
                    if (JV != null) {
                        ScannerData.SerialNumber = (string)JV.Value;
                    }
                    JV = (JValue)jt["time"];
                    if (JV != null) {
                        // JObject.Parse turns ISO-formatted date strings into DateTime by default,
                        // so this cast succeeds only when the stored time uses that format.
                        ScannerData.Time = (DateTime)JV.Value;
                    }
                    JV = (JValue)jt["result"];
                    if (JV != null) {
                        ScannerData.Result = (string)JV.Value;
                    }
                    JV = (JValue)jt["scannerpw"];
                    if (JV != null) {
                        // An empty scanner password is kept empty and never passed to
                        // DecryptString.
                        if (((string)JV.Value).Length > 0) {
                            ScannerData.ScannerPW = COTCrypt.DecryptString((string)JV.Value, CRYPT_KEY);
                        }
                        else {
                            ScannerData.ScannerPW = "";
                        }
                    }
                    JV = (JValue)jt["run_times"];
                    if (JV != null) {
                        // run_times counts runs for this scanner alone. It is separate from the
                        // task-wide times_runs.
                        ScannerData.run_times = (long)JV.Value;
                    }
                    JV = (JValue)jt["id"];
                    if (JV != null) {
                        ScannerData.ID = (string)JV.Value;
                    }
                    // Scanners keep the order they have in the file. RunTask processes them in
                    // that order, and the CSV rows follow it too.
                    ScannerInfoList.Add(ScannerData);
                }
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                throw ex;
            }
        }

        #endregion

        #region Update setting file

        /// <summary>
        /// Update and store task information and scanner information
        /// </summary>
        /// <param name="TaskObj">Task setting file information</param>
        /// <exception cref="Exception"></exception>
        private void UpdateSettingFile(JObject TaskObj)
        {
            try {
                JValue JV;
                // The key is spelled exactly as it appears in the task file, and it is updated
                // only when it already exists. The format gives local time with its offset from
                // UTC.
                JV = (JValue)TaskObj["lastmodefied_datetime"];
                if (JV != null) {
                    // The value is stored as a string. NotfiyTaskResult later turns it back into a
                    // DateTime with DateTime.Parse.
                    JV.Value = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzzz", System.Globalization.CultureInfo.InvariantCulture);
                }
                JV = (JValue)TaskObj["times_runs"];
                if (JV != null) {
                    // For example, a stored 4 becomes 5. WriteEventLog then puts 05 into the log
                    // file name. A missing key is left missing.
                    JV.Value = (long)JV.Value + 1;
                }
                // The original array is replaced by one rebuilt from ScannerInfoList, which now
                // holds this run's results. Because the key is removed and added again,
                // scanner_info moves to the end of the object.
                TaskObj.Remove("scanner_info");
                var sca = new JArray();
                foreach (var sc in ScannerInfoList) {
                    var scannerinfotext = new JObject();
                    // Every public property of ScannerInfoForTask is saved under its lower-cased
                    // name, for example RowIndex as rowindex. This matches the keys
                    // ReadScannerParam reads back, and a new public property would be saved the
                    // same way.
                    foreach (var prop in sc.GetType().GetProperties()) {
                        // Password and ScannerPW are the two properties decrypted on reading, so
                        // these two are encrypted again here before saving.
                        if (string.Compare(prop.Name.ToLower(), "password") == 0 || string.Compare(prop.Name.ToLower(), "scannerpw") == 0) {
                            string encrypted = COTCrypt.EncryptString((string)prop.GetValue(sc), CRYPT_KEY);
                            scannerinfotext.Add(prop.Name.ToLowerInvariant(), new JValue(encrypted));
                        }
                        else {
                            scannerinfotext.Add(prop.Name.ToLowerInvariant(), new JValue(prop.GetValue(sc)));
                        }

                    }
                    sca.Add(scannerinfotext);
                }
                TaskObj.Add("scanner_info", sca);
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                throw ex;
            }
        }

        #endregion

        #region Process execution method

        /// <summary>
        /// The processing method of processing execution and storing of processing results
        /// </summary>
        /// <exception cref="Exception"></exception>
        private void RunTask()
        {
            try {
                foreach (var ScannerData in ScannerInfoList) {
                    // A scanner whose stored result already contains the completed message
                    // followed by " :" is treated as finished. It is not contacted again on later
                    // runs.
                    string FastMsg = string.Format("{0} :", Properties.Resources.MSG_task_completed);
                    // If Result is null, Contains throws. The exception is rethrown and ends the
                    // whole task.
                    if (ScannerData.Result.Contains(FastMsg)) {
                        string TaskOperationMsg = string.Format("{0} :", Properties.Resources.MSG_task_done);
                        // The result is wrapped only once. For example, a stored "C : x" becomes
                        // "D : [C : x]", where C is the completed text and D is the done text. On
                        // later runs the done marker is already present, so the result stays
                        // unchanged. Time and run_times are not updated for skipped scanners.
                        if (ScannerData.Result.Contains(TaskOperationMsg) == false) {
                            var ResultMsg = string.Format("{0} : [{1}]", Properties.Resources.MSG_task_done, ScannerData.Result);
                            ScannerData.Result = ResultMsg;
                        }
                        // The report entry and the ScannerInfoList entry are the same object, so
                        // anything that changes ScannerData later also changes the CSV row.
                        CSVOutputList.Add(ScannerData);
                    }
                    else {
                        // ProcessCore turns its own exceptions into a result string, so one
                        // failing scanner does not stop the loop.
                        string Result = ProcessCore(ScannerData);
                        ScannerData.Result = Result;
                        // The time is recorded after processing, so it marks when this scanner's
                        // work ended.
                        ScannerData.Time = DateTime.Now;
                        ScannerData.run_times += 1;
                        CSVOutputList.Add(ScannerData);
                    }
                }
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Check communication with scanner and select processing method
        /// </summary>
        /// <param name="ScannerData">Scanner information</param>
        /// <returns>Process result string</returns>
        private string ProcessCore(ScannerInfoForTask ScannerData)
        {
            string Message = "";
            try {
                // Communication check
                if (DRPing.TryPing(ScannerData.IPv4) == false && DRPing.TryPing(ScannerData.IPv6) == false) {
                    return Properties.Resources.Failure_cannot_communicate_with_scanner;
                }

                // USB scanners are handled through the agent client and LAN scanners through the
                // network client. Any other connection value gets a failure text.
                if (ScannerData.ConnectionMethod == ScannerInfo.CONNECTION.USB) {
                    Message = ProcessCoreForAgentClient(ScannerData);
                }
                else if (ScannerData.ConnectionMethod == ScannerInfo.CONNECTION.LAN) {
                    Message = ProcessCoreForWebClient(ScannerData);
                }
                else {
                    return Properties.Resources.Failure_Unable_to_get_connection_method;
                }
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                // Results from exceptions take the form "<Failure text> : <exception message>".
                // The same form is used in every processing method below.
                Message = string.Format("{0} : {1}", Properties.Resources.Failure, ex.Message);
            }
            return Message;
        }

        /// <summary>
        /// Process selection of ResAgentClient
        /// </summary>
        /// <param name="ScannerData">Scanner information</param>
        private string ProcessCoreForAgentClient(ScannerInfoForTask ScannerData)
        {
            try {
                // The agent client path needs just three calls: settings and job export share one
                // method, and all four import-like types share one upload.
                switch (ProcessType) {
                    case PROCESS_TYPE.EXPORT_LOG:
                        return ExportLogProcessForAgentClient(ScannerData);
                    case PROCESS_TYPE.EXPORT_SCANNER_SETTING:
                    case PROCESS_TYPE.EXPORT_JOB:
                        return ExportScannerFileProcessForAgentClient(ScannerData);
                    case PROCESS_TYPE.IMPORT_SCANNER_SETTING:
                    case PROCESS_TYPE.IMPORT_JOB:
                    case PROCESS_TYPE.IMPORT_CERTIFICATE:
                    case PROCESS_TYPE.VERSION_UP:
                        return UpdateSettingProcessForAgentClient(ScannerData);
                    default:
                        // Process types with no case here return the same text used for an unknown
                        // connection method.
                        return Properties.Resources.Failure_Unable_to_get_connection_method;
                }
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                return string.Format("{0} : {1}", Properties.Resources.Failure, ex.Message);
            }
        }

        /// <summary>
        /// Process selection of ResNetworkClient
        /// </summary>
        /// <param name="ScannerData">Scanner information</param>
        private string ProcessCoreForWebClient(ScannerInfoForTask ScannerData)
        {
            try {
                // The network client path has a separate method for each process type.
                switch (ProcessType) {
                    case PROCESS_TYPE.EXPORT_JOB:
                        return ExportJobProcessForWebClient(ScannerData);
                    case PROCESS_TYPE.EXPORT_SCANNER_SETTING:
                        return ExportScannerSettingProcessForWebClient(ScannerData);
                    case PROCESS_TYPE.EXPORT_LOG:
                        return ExportLogProcessForWebClient(ScannerData);
                    case PROCESS_TYPE.IMPORT_CERTIFICATE:
                        return ImportCertificateProcessForWebClient(ScannerData);
                    case PROCESS_TYPE.IMPORT_JOB:
                        return ImportJobProcessForWebClient(ScannerData);
                    case PROCESS_TYPE.IMPORT_SCANNER_SETTING:
                        return ImportScannerSettingProcessForWebClient(ScannerData);
                    case PROCESS_TYPE.VERSION_UP:
                        return VersionUpProcessForWebClient(ScannerData);
                    default:
                        return Properties.Resources.Failure_Unable_to_get_connection_method;
                }
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                return string.Format("{0} : {1}", Properties.Resources.Failure, ex.Message);
            }
        }

        /// <summary>
        /// ResAgentClient - Process of exporting a log file
        /// </summary>
        /// <param name="ScannerData">Scanner information</param>
        private string ExportLogProcessForAgentClient(ScannerInfoForTask ScannerData)
        {
            string Message = "";
            try {
                var ProcessClass = new ResAgentClient.ProcessLogFileForAgentClient();
                Message = ProcessClass.ExportLogFile(ScannerData, _ExportScannerSettingParam);
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                Message = string.Format("{0} : {1}", Properties.Resources.Failure, ex.Message);
            }
            return Message;
        }

        /// <summary>
        /// ResAgentClient - Setting file and Job file export process
        /// </summary>
        /// <param name="ScannerData">Scanner information</param>
        private string ExportScannerFileProcessForAgentClient(ScannerInfoForTask ScannerData)
        {
            string Message = "";
            try {
                var ProcessClass = new ProcessScannerSettingFileForAgentClient();
                // ProcessType is passed through so that one call can export either the settings
                // file or the job file.
                Message = ProcessClass.ExportScannerFile(ScannerData, ProcessType, _ExportScannerSettingParam, false);
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                Message = string.Format("{0} : {1}", Properties.Resources.Failure, ex.Message);
            }
            return Message;
        }

        /// <summary>
        /// ResAgentClient - Setting file, Job file, and certificate import process
        /// </summary>
        /// <param name="ScannerData">Scanner information</param>
        private string UpdateSettingProcessForAgentClient(ScannerInfoForTask ScannerData)
        {
            string Message = "";
            try {
                var ProcessClass = new ResAgentClient.ProcessUploadFileForAgentClient();
                // For a certificate import, _UpdateSettingParam may already point at the decrypted
                // temporary package.
                Message = ProcessClass.ResumableUploadFile(ScannerData, _UpdateSettingParam);
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                Message = string.Format("{0} : {1}", Properties.Resources.Failure, ex.Message);
            }
            return Message;
        }

        /// <summary>
        /// ResNetworkClient - Job file export process
        /// </summary>
        /// <param name="ScannerData">Scanner information</param>
        private string ExportJobProcessForWebClient(ScannerInfoForTask ScannerData)
        {           
            Program.WriteLogDebug("ExportJobProcessForWebClient START");
            string Message = "";
            try {
                // The job export goes through WebMenuClient only when IsDRS150 finds the stored
                // hardware file for this scanner ID. Otherwise the standard network client is
                // used.
                if (IsDRS150(ScannerData.ID)) {
                    Program.WriteLogDebug("IsDRS150 = TRUE");
                    WebMenuClient ProcessClass = new WebMenuClient();
                    Message = ProcessClass.GetScannerJobs(ScannerData, _ExportScannerSettingParam);
                }
                else {
                    var ProcessClass = new ResNetworkClient.ProcessExportJobsForNetworkClient();
                    // The output location and file name come from the export parameters read from
                    // process_info.
                    Message = ProcessClass.GetJobsFIle(ScannerData, _ExportScannerSettingParam);
                }
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                Message = string.Format("{0} : {1}", Properties.Resources.Failure, ex.Message);
            }
            return Message;
        }

        /// <summary>
        /// ResNetworkClient - Setting file export process
        /// </summary>
        /// <param name="ScannerData">Scanner information</param>
        private string ExportScannerSettingProcessForWebClient(ScannerInfoForTask ScannerData)
        {
            string Message = "";
            try {
                var ProcessClass = new ResNetworkClient.ProcessSettingForNetworkClient();
                // The same export parameter object is shared by every scanner in the loop.
                Message = ProcessClass.GetSettingFile(ScannerData, _ExportScannerSettingParam);
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                Message = string.Format("{0} : {1}", Properties.Resources.Failure, ex.Message);
            }
            return Message;
        }

        /// <summary>
        /// ResNetworkClient - Log file export process
        /// </summary>
        /// <param name="ScannerData">Scanner information</param>
        private string ExportLogProcessForWebClient(ScannerInfoForTask ScannerData)
        {
            string Message = "";
            try {
                var ProcessClass = new ResNetworkClient.ProcessExportLogForNetworkClient();
                // The returned string becomes this scanner's Result, and later its CSV field.
                Message = ProcessClass.GetLogFile(ScannerData, _ExportScannerSettingParam);
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                Message = string.Format("{0} : {1}", Properties.Resources.Failure, ex.Message);
            }
            return Message;
        }

        /// <summary>
        /// ResNetworkClient - Certificate import process
        /// </summary>
        /// <param name="ScannerData">Scanner information</param>
        private string ImportCertificateProcessForWebClient(ScannerInfoForTask ScannerData)
        {
            string Message = "";
            try {
                var ProcessClass = new ProcessCertificateForNetworkClient();
                // The certificate files are sent using the import parameters, whose FileName and
                // FolderPath may refer to the decrypted copy.
                Message = ProcessClass.PostCertRootFiles(ScannerData, _UpdateSettingParam);
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                Message = string.Format("{0} : {1}", Properties.Resources.Failure, ex.Message);
            }
            return Message;
        }

        /// <summary>
        /// ResNetworkClient - Job file import process
        /// </summary>
        /// <param name="ScannerData">Scanner information</param>
        private string ImportJobProcessForWebClient(ScannerInfoForTask ScannerData)
        {
            Program.WriteLogDebug("ImportJobProcessForWebClient START");
            string Message = "";
            try {
                if (IsDRS150(ScannerData.ID)) {
                    Program.WriteLogDebug("IsDRS150 = TRUE");
                    WebMenuClient ProcessClass = new WebMenuClient();
                    // Only NetworkFilePath is used for a job import. The other import parameters
                    // are not passed.
                    Message = ProcessClass.SetScannerJobs(ScannerData, _UpdateSettingParam.NetworkFilePath);
                }
                else {
                    var ProcessClass = new ResNetworkClient.ProcessImportJobsForNetworkClient();
                    // The same NetworkFilePath is used for every scanner, so one job file is sent
                    // to all of them.
                    Message = ProcessClass.UploadJobsFIle(ScannerData, _UpdateSettingParam.NetworkFilePath);
                }
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                Message = string.Format("{0} : {1}", Properties.Resources.Failure, ex.Message);
            }
            return Message;
        }

        /// <summary>
        /// ResNetworkClient - Setting file import process
        /// </summary>
        /// <param name="ScannerData">Scanner information</param>
        private string ImportScannerSettingProcessForWebClient(ScannerInfoForTask ScannerData)
        {
            string Message = "";
            try {
                var ProcessClass = new ProcessSettingForNetworkClient();
                // Both the scanner data and the whole import parameter object are passed to the
                // settings upload.
                Message = ProcessClass.PutSetting(ScannerData, _UpdateSettingParam);
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                Message = string.Format("{0} : {1}", Properties.Resources.Failure, ex.Message);
            }
            return Message;
        }

        /// <summary>
        /// ResNetworkClient - Firmware upgrade process
        /// </summary>
        /// <param name="ScannerData">Scanner information</param>
        private string VersionUpProcessForWebClient(ScannerInfoForTask ScannerData)
        {
            Program.WriteLogDebug("VersionUpProcessForWebClient START");
            string Message = "";
            try {
                if (IsDRS150(ScannerData.ID)) {
                    Program.WriteLogDebug("IsDRS150 = TRUE");
                    WebMenuClient ProcessClass = new WebMenuClient();
                    // IsDRS150 picks the client here in the same way it does for the job export
                    // and import.
                    Message = ProcessClass.VersionUp(ScannerData, _UpdateSettingParam.NetworkFilePath);
                }
                else {
                    var ProcessClass = new ResNetworkClient.ProcessVersionUpForNetworkClient();
                    Message = ProcessClass.PostVersionUp(ScannerData, _UpdateSettingParam.NetworkFilePath);
                }
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                Message = string.Format("{0} : {1}", Properties.Resources.Failure, ex.Message);
                // Since the CSV output target specification cannot be changed, convert commas to underscores and return
                Message = Message.Replace(",", "_").Replace("\r\n", "");
            }
            return Message;
        }
        #endregion

        #region Process after task execution completion

        /// <summary>
        /// Write processing results of task to log file
        /// </summary>
        /// <param name="TaskObj">Task setting file information</param>
        /// <exception cref="Exception"></exception>
        private void WriteEventLog(JObject TaskObj, ref string LogFilePath)
        {
            try {
                JValue JV;
                string CntStr = "";
                JV = (JValue)TaskObj["times_runs"];
                if (JV != null) {
                    // D2 pads the count to at least two digits, so 5 becomes "05" and 123 stays
                    // "123".
                    CntStr = string.Format("{0:D2}", (long)JV.Value).Replace(",", "_");
                }
                string StrID = "";
                JV = (JValue)TaskObj["id"];
                if (JV != null) {
                    StrID = (string)JV.Value;
                }
                string StrTaskName = "";
                JV = (JValue)TaskObj["name"];
                if (JV != null) {
                    // Commas become underscores, because the name appears both in the log file
                    // name and in every CSV row.
                    StrTaskName = string.Format("{0}", (string)JV.Value).Replace(",", "_");
                }

                // 1. Log folder construction
                string SettingFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                // The log folder sits beside the task folder and is created on first use.
                string SettingFolderTaskLogs = Path.Combine(SettingFolderPath, "Selnevel Electronics\\DRAdminTool\\TaskLogs");
                if (Directory.Exists(SettingFolderTaskLogs) == false) {
                    Directory.CreateDirectory(SettingFolderTaskLogs);
                }

                // 2. Make a FilePath (LogPath + LogName)
                string LogFileName = string.Format("{0}_{1}_{2}.csv", DateTime.Now.ToString("yyyyMMddHHmm"), StrTaskName, CntStr);
                string LogFullPath = Path.Combine(SettingFolderTaskLogs, LogFileName);

                // 3. CSV setting
                Encoding enc = Encoding.GetEncoding(System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ANSICodePage);

                // 4. Create a log file
                using (StreamWriter sw = new StreamWriter(LogFullPath, false, enc)) {
                    // The header has nine columns, and their order must match the nine fields each
                    // row writes below.
                    string HeaderLine = Properties.Resources.Task_last_run_time;
                    HeaderLine += string.Format(",{0}", "ID");
                    HeaderLine += string.Format(",{0}", Properties.Resources.Task_reserved_name);
                    HeaderLine += string.Format(",{0}", Properties.Resources.Task_Executed_numbers);
                    HeaderLine += string.Format(",{0}", Properties.Resources.IP_address);
                    HeaderLine += string.Format(",{0}", Properties.Resources.IP_address_IPv6);
                    HeaderLine += string.Format(",{0}", Properties.Resources.Scanner_name);
                    HeaderLine += string.Format(",{0}", Properties.Resources.Serial_number);
                    HeaderLine += string.Format(",{0}", Properties.Resources.Result);
                    sw.WriteLine(HeaderLine);

                    foreach (var activity in CSVOutputList) {
                        // Time.ToString() uses the current culture's date format. run_times is the
                        // per-scanner count, not the task-wide count.
                        var activityString = activity.Time.ToString() + "," + StrID + "," + StrTaskName + "," + activity.run_times.ToString() + ",";
                        // Replace needs a non-null string. A null address, device name or result
                        // would throw here and end the task after the task file has already been
                        // saved.
                        activityString += string.Format("{0},", activity.IPv4.Replace(",", "_"));
                        activityString += string.Format("{0},", activity.IPv6.Replace(",", "_"));
                        activityString += string.Format("{0},", activity.DeviceName.Replace(",", "_"));
                        activityString += string.Format("{0},", activity.SerialNumber);
                        activityString += string.Format("{0}", activity.Result.Replace(",", "_"));
                        sw.WriteLine(activityString);
                    }
                }
                // The path is handed back only after the writer has been closed, so the attachment
                // is complete.
                LogFilePath = LogFullPath;
            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Task processing results notification e-mail transmission process
        /// </summary>
        /// <param name="TaskObj">Task setting file information</param>
        /// <param name="LogFilePath">System Log file path</param>
        /// <exception cref="Exception"></exception>
        private void NotfiyTaskResult(JObject TaskObj, string LogFilePath)
        {
            try {
                // notification_info must be present even when mail is switched off. A missing
                // object is treated as invalid data.
                JObject NotificationObj = (JObject)TaskObj["notification_info"];
                if (NotificationObj == null) {
                    Program.WriteLogError("notification_info null");
                    throw new InvalidDataException();
                }
                JValue JV;
                JV = (JValue)NotificationObj["enable_notify"];
                // enable_notify must exist and be a boolean. When it is false, no mail is built
                // and the method returns.
                if ((bool)JV.Value == false) {
                    Program.WriteLogDebug("NotfiyTaskResult not need to send");
                    return;
                }
                COTSMTPAccountInfo AccountInfo = new COTSMTPAccountInfo();
                // Every SMTP key is required once notification is on. A missing key makes the cast
                // or the .Value access throw.
                AccountInfo.SMPThost = (string)((JValue)NotificationObj["smtp_server"]).Value;
                AccountInfo.SMTPPort = (int)(long)((JValue)NotificationObj["smtp_port"]).Value;
                AccountInfo.SSLConnectionType = (int)(long)((JValue)NotificationObj["smtp_connection_type"]).Value;
                AccountInfo.SMTPAccount = (string)((JValue)NotificationObj["smtp_account"]).Value;
                AccountInfo.SMTPTo = (string)((JValue)NotificationObj["smtp_to"]).Value;
                // The SMTP password is stored encrypted like the scanner passwords and is
                // decrypted with the same key.
                AccountInfo.SMTPPassword = COTCrypt.DecryptString((string)((JValue)NotificationObj["smtp_password"]).Value, CRYPT_KEY);

                string MessageText = Properties.Resources.MSG_task_send_mail_1;
                MessageText += "\r\n\r\n";
                var TaskName = (string)((JValue)TaskObj["name"]).Value;
                MessageText += string.Format("{0} : {1}\r\n", Properties.Resources.Task_reserved_name, TaskName);
                // This reads the timestamp UpdateSettingFile has just written. Parse turns the
                // stored offset into local time, and in the format "/" prints as the culture's
                // date separator.
                var LastModifiedDateTime = DateTime.Parse(((JValue)TaskObj["lastmodefied_datetime"]).Value.ToString());
                MessageText += string.Format("{0} : {1}\r\n", Properties.Resources.Task_last_run_time, LastModifiedDateTime.ToString("yyyy/MM/dd HH:mm"));
                MessageText += Properties.Resources.MSG_task_send_mail_2;

                // SMTP mail transmission process
                var SendMail = new COTSendMail();
                // Only these five fields are copied into the sender's account. SMTPTo is used
                // separately to build the recipient list.
                SendMail.AccountInfo.SMPThost = AccountInfo.SMPThost;
                SendMail.AccountInfo.SMTPPort = AccountInfo.SMTPPort;
                SendMail.AccountInfo.SMTPAccount = AccountInfo.SMTPAccount;
                SendMail.AccountInfo.SMTPPassword = AccountInfo.SMTPPassword;
                SendMail.AccountInfo.SSLConnectionType = AccountInfo.SSLConnectionType;
                // From
                SendMail.FromMailAddress = COTSendMailUtility.CreateAddressObjwithCheck(AccountInfo.SMTPAccount);
                // To
                string[] ToList = AccountInfo.SMTPTo.Split(new char[] { ',' });
                foreach (var item in ToList) {
                    if (string.IsNullOrEmpty(item) == false) {
                        SendMail.ToMailAddressList.Add(COTSendMailUtility.CreateAddressObjwithCheck(item));
                    }
                }
                // Subjct
                SendMail.Subject = string.Format("{0} : {1}", Properties.Resources.DR_scanner_management_tool, Properties.Resources.SMTP_send_test_Title);
                // Message
                SendMail.MessageText = MessageText;
                // Attachment file
                SendMail.FileList.Add(LogFilePath);
                SendMail.EnableSslCertification = true;
                // Send mail
                SendMail.SendMail();

            }
            catch (Exception ex) {
                Program.WriteLogException(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Check whether hardware information for a DR-S150 model is stored for the scanner
        /// </summary>
        /// <returns>true if the DR-S150 hardware information file exists, otherwise false</returns>
        private bool IsDRS150(string ID)
        {
            bool b = false;
            try {
                // The answer depends only on whether the LAN_D06_HARDWARE settings file exists for
                // this ID. Any exception while building or checking the path also gives false, so
                // the caller uses the standard network client.
                if (File.Exists(ScannerSettingsCtrl.GetSettingFilePath(ScannerSettingsCtrl.DATA_TYPE.LAN_D06_HARDWARE, ID))) {
                    b = true;
                }
            }
            catch (Exception) {
                b = false;
            }
            return b;
        }
        #endregion

    }
}
