/*
 * Asks the scanner agent to collect its log, then polls the same Info/Scanner address until the
 * reply's Status reports completion or failure. After that it downloads the collected file as a
 * zip into the task's output folder. As a side effect it sets settingParam.OutputFileName, and it
 * returns the completion message with the saved path.
 */
using System;
using System.IO;
using System.Threading;
using DRScannerAdministrationTool.Param;
using DRScannerAdministrationTool.Properties;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.Utility;
using Newtonsoft.Json.Linq;

namespace DRScannerAdministrationTool.ResAgentClient
{
    /// <summary>
    /// ログファイル出力 for AgentClient: the agent collects the log file, which is then
    /// downloaded as LOG_{IP}_{serial}_{time}.zip into the output folder.
    /// </summary>
    public class ProcessLogFileForAgentClient : AgentClient
    {
        public string ExportLogFile(ScannerInfo scannerInfo, ExportScannerSettingParam settingParam)
        {
            try
            {
                Program.WriteLogDebug(System.Reflection.MethodBase.GetCurrentMethod().Name);

                // ログ収集要求
                PUTRequest(CreateRequestURL(scannerInfo, SCANNERSERVICE_INFO_SCANNER), scannerInfo);

                // 収集完了待ち (at most ten polls, five seconds apart)
                LOGSTATUS status = LOGSTATUS.WATING;
                // The first wait is 1 s and each later one is 5 s, so the ten polls give up after
                // about 1 + 9 × 5 = 46 seconds.
                for (int i = 0; i < 10; i++)
                {
                    Thread.Sleep(i == 0 ? 1000 : 5000);
                    status = (LOGSTATUS)int.Parse(JObject.Parse(GETRequest(CreateRequestURL(scannerInfo, SCANNERSERVICE_INFO_SCANNER), scannerInfo))["Status"].ToString());
                    if (status == LOGSTATUS.COMPLETE || status == LOGSTATUS.FAILED)
                    {
                        break;
                    }
                }
                // The code also reaches this check when all ten polls still report waiting, so a
                // timeout and a FAILED status end in the same exception.
                if (status != LOGSTATUS.COMPLETE)
                {
                    throw new Exception(Resources.MSG_ERROR_EXPORT_CREATE_FILE);
                }

                string ip = scannerInfo.IPv4.Length > 1 ? scannerInfo.IPv4 : scannerInfo.IPv6;
                string serial = "";
                if (scannerInfo.SerialNumber.Length > 1)
                {
                    serial = "_" + scannerInfo.SerialNumber;
                }
                else if (scannerInfo.DeviceName.Length > 1)
                {
                    serial = "_" + scannerInfo.DeviceName;
                }
                settingParam.OutputFileName = Dir.TranslateToSafeFileName(string.Format("LOG_{0}{1}_{2}.zip", ip, serial, DateTime.Now.ToString("yyyyMMddHHmmss")));
                string path = Path.Combine(settingParam.OutputPath, settingParam.OutputFileName);
                GETRequestForZip(CreateRequestURL(scannerInfo, SCANNERSERVICE_INFO_SCANNER_FILE), scannerInfo, path);

                return string.Format("{0} :  {1}: {2}", Resources.MSG_task_completed, Resources.File_save_location, path);
            }
            catch (Exception ex)
            {
                // The exception is logged here and then thrown again, so the caller still sees the
                // failure.
                Program.WriteLogException(ex);
                throw ex;
            }
        }
    }
}
