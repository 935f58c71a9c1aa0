using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using DRScannerAdministrationTool.Param;
using DRScannerAdministrationTool.Properties;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.Utility;

namespace DRScannerAdministrationTool.ResNetworkClientForS150
{
    /// <summary>
    /// The second LAN scanner family's web menu, through WebApiClient: the job list (read with
    /// and written with the job password, the scanner password of ScannerInfo), the firmware
    /// upload after a login, and the device information. Each job returns the row's result text.
    /// </summary>
    public class WebMenuClient
    {
        public const string LOGIN = "/webmenu/login";
        public const string JOBS = "/webmenu/api/jobs";
        public const string FIRMWARE = "/webmenu/api/firmware";
        public const string DEVICE = "/webmenu/api/device";

        /// <summary>Internal code of WebApiClient for an invalid job password.</summary>
        private const int INVALID_JOB_PASSWORD = 0x15;

        public static Uri CreateURL(ScannerInfo scannerInfo, string path)
        {
            string host = scannerInfo.IPv4.Length > 1 ? scannerInfo.IPv4 : "[" + scannerInfo.IPv6 + "]";
            string scheme = scannerInfo.Protocol == ScannerInfo.PROTOCOL.HTTP ? "http" : "https";
            return new Uri(string.Format("{0}://{1}:{2}{3}", scheme, host, scannerInfo.PortNumber, path));
        }

        private static string Failure(int internalCode)
        {
            return string.Format("{0} : {1}", Resources.Failure, internalCode == INVALID_JOB_PASSWORD ? Resources.password : Resources.MSG_error + " (" + internalCode + ")");
        }

        /// <summary>
        /// Writes the scanner's job list to JOB_{IP}_{serial}_{time}.json in the output folder.
        /// </summary>
        public string GetScannerJobs(ScannerInfoForTask scannerInfo, ExportScannerSettingParam settingParam)
        {
            WebApiClient client = new WebApiClient { ServerUrl = CreateURL(scannerInfo, JOBS) };
            object jobs = null;
            int result = client.Restore(scannerInfo.ScannerPW, ref jobs);
            if (result != 0 || jobs == null)
            {
                return Failure(result);
            }

            string ip = scannerInfo.IPv4.Length > 1 ? scannerInfo.IPv4 : scannerInfo.IPv6;
            string serial = scannerInfo.SerialNumber.Length > 1 ? "_" + scannerInfo.SerialNumber : "";
            settingParam.OutputFileName = Dir.TranslateToSafeFileName(string.Format("JOB_{0}{1}_{2}.json", ip, serial, DateTime.Now.ToString("yyyyMMddHHmmss")));
            string path = Path.Combine(settingParam.OutputPath, settingParam.OutputFileName);
            File.WriteAllText(path, jobs.ToString());
            return string.Format("{0} :  {1}: {2}", Resources.MSG_task_completed, Resources.File_save_location, path);
        }

        /// <summary>
        /// Registers the job list held in the file.
        /// </summary>
        public string SetScannerJobs(ScannerInfoForTask scannerInfo, string file)
        {
            WebApiClient client = new WebApiClient { ServerUrl = CreateURL(scannerInfo, JOBS) };
            int result = client.Register(File.ReadAllText(file), scannerInfo.ScannerPW);
            return result == 0 ? string.Format("{0} :  {1}", Resources.MSG_task_completed, Resources.MSG_task_sendfile_scanner) : Failure(result);
        }

        /// <summary>
        /// Logs in with the job password, then sends the firmware file.
        /// </summary>
        public string VersionUp(ScannerInfoForTask scannerInfo, string file)
        {
            WebApiClient client = new WebApiClient
            {
                ServerUrl = CreateURL(scannerInfo, LOGIN),
                EndodedCont = new FormUrlEncodedContent(new Dictionary<string, string> { { "password", scannerInfo.ScannerPW } }),
            };
            if (!client.POST())
            {
                return string.Format("{0} : {1}", Resources.Failure, client.ExceptionErrorStr);
            }
            client.ServerUrl = CreateURL(scannerInfo, FIRMWARE);
            // Named with the cookie too, or the call binds to POST(cookie).
            if (!client.POST(file, null))
            {
                return string.Format("{0} : {1}", Resources.Failure, client.ExceptionErrorStr);
            }
            return string.Format("{0} :  {1}", Resources.MSG_task_completed, Resources.MSG_task_sendfile_scanner);
        }
    }
}
