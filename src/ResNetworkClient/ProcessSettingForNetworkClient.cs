/*
 * Reads, saves and sends scanner settings and checks reachability. GetSetting and GetInfoFromD19
 * share one pattern: token, session, a GET with the session ID in the URL, deletion of the session
 * in a finally block, then a check of "result" before returning the "info" token. GetSettingFile
 * reuses GetSetting and writes its output to disk. PutSetting reads a JSON file, adds the session
 * ID to it and sends it by PUT, and PingCheck reports false when a ping fails or throws.
 */
using DRScannerAdministrationTool.Param;
using DRScannerAdministrationTool.Scanner;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;

namespace DRScannerAdministrationTool.ResNetworkClient
{
    /// <summary>
    /// スキャナー情報出力 for NetWorkClient
    /// </summary>
    public class ProcessSettingForNetworkClient : NetworkClient
    {
        /// <summary>
        /// 実行処理
        /// </summary>
        /// <param name="scannerInfo"></param>
        /// <exception cref="Exception"></exception>
        public JToken GetSetting(ScannerInfo scannerInfo)
        {
            try
            {
                Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);

                // スキャナーにトークンを要求
                var token = GetToken(scannerInfo);
                // セッション要求
                var sid = CreateSessionID(scannerInfo, token);
                // スキャナーの情報を要求
                var reqUrl = CreateRequestURL(scannerInfo, SETTING, sid);
                string resInfo;
                try
                {
                    resInfo = GETRequest(reqUrl, "");
                }
                finally
                {
                    // The session is deleted before the result is checked, so it is released even
                    // when the device reports an error or GETRequest throws.
                    DeleteSessionID(scannerInfo, sid);
                }

                var jRes = JObject.Parse(resInfo);

                // The result is compared as text; a missing "result" key throws here, and a value
                // other than "0" is converted with int.Parse for the exception's code.
                var result = jRes["result"].ToString();
                if (result == "0")
                {
                    // Only the "info" subtree is returned; the result field is dropped once it has
                    // been checked.
                    return jRes["info"];
                }
                else
                {
                    throw new NetworkClinetException(ConvertErrorCodeToString(int.Parse(result)), int.Parse(result));
                }
            }
            catch (Exception e)
            {
                Program.WriteLogException(e);
                // 上位に返却
                throw e;
            }
        }


        /// <summary>
        /// index.jsonファイル出力
        /// </summary>
        /// <param name="scannerInfo"></param>
        /// <exception cref="Exception"></exception>
        public string GetSettingFile(ScannerInfo scannerInfo, ExportScannerSettingParam settingParam)
        {
            // Writes the "info" JSON from GetSetting to a DATA_*.json file. The name has a 24-hour
            // timestamp; an existing file with the same name is overwritten.
            try
            {
                Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);

                // GetSetting opens and deletes its own session, so no session is held while the
                // file is written.
                var jInfo = GetSetting(scannerInfo);

                var ip = scannerInfo.IPv4.Length > 1 ? scannerInfo.IPv4 : scannerInfo.IPv6;
                var serial = "";
                if (scannerInfo.SerialNumber.Length > 1)
                {
                    serial = "_" + scannerInfo.SerialNumber;
                }
                else if (scannerInfo.DeviceName.Length > 1)
                {
                    serial = "_" + scannerInfo.DeviceName;
                }

                // The chosen name is written back into settingParam so the caller sees it.
                settingParam.OutputFileName = Utility.Dir.TranslateToSafeFileName(string.Format("DATA_{0}{1}_{2}.json", ip, serial, DateTime.Now.ToString("yyyyMMddHHmmss")));
                string path = Path.Combine(settingParam.OutputPath, settingParam.OutputFileName);

                // JToken.ToString writes indented JSON.
                File.WriteAllText(path, jInfo.ToString());
                return string.Format("{0} :  {1}: {2}", DRScannerAdministrationTool.Properties.Resources.MSG_task_completed, DRScannerAdministrationTool.Properties.Resources.File_save_location, path);
            }
            catch (Exception e)
            {
                Program.WriteLogException(e);
                // 上位に返却
                throw e;
            }
        }


        /// <summary>
        /// スキャナーに設定情報を送信
        /// </summary>
        /// <param name="scannerInfo"></param>
        /// <param name="settingParam"></param>
        /// <exception cref="Exception"></exception>
        public string PutSetting(ScannerInfo scannerInfo, UpdateSettingParam settingParam)
        {
            try
            {
                Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
                // スキャナーにトークンを要求
                var token = GetToken(scannerInfo);
                // セッション要求
                var sid = CreateSessionID(scannerInfo, token);

                string resInfo;
                try
                {
                    // 送信データ作成
                    string url = CreateRequestURL(scannerInfo, SETTING, null);

                    // The URL carries a null session because the session ID goes into the JSON
                    // body; the settings file must exist and hold a JSON object at its root, or
                    // parsing throws before anything is sent.
                    JObject j = null;
                    if (File.Exists(settingParam.FileName))
                    {
                        j = JObject.Parse(File.ReadAllText(settingParam.FileName));
                    }
                    else
                    {
                        throw new FileNotFoundException();
                    }
                    // JObject.Add throws if the file already has a "sid" property, so the file
                    // must not contain one.
                    j.Add("sid", sid);
                    var body = j.ToString();

                    byte[] b = Encoding.UTF8.GetBytes(body);
                    // The session ID is masked in the log; the empty check avoids string.Replace
                    // throwing on an empty search string.
                    Program.WriteLogDebug("Body : " + (string.IsNullOrEmpty(sid) ? body : body.Replace(sid, "********")));

                    // スキャナーの情報を送信
                    resInfo = PUTRequest(url, b, scannerInfo);
                }
                finally
                {
                    // The session is released before the result check, also when the file is
                    // missing or PUTRequest throws.
                    DeleteSessionID(scannerInfo, sid);
                }

                // An unparsable reply makes JObject.Parse throw, and the outer catch logs and
                // rethrows it.
                var jRes = JObject.Parse(resInfo);

                var result = jRes["result"].ToString();
                if (result == "0")
                {
                    return string.Format("{0} :  {1}",  DRScannerAdministrationTool.Properties.Resources.MSG_task_completed, DRScannerAdministrationTool.Properties.Resources.MSG_task_sendfile_scanner);
                }
                else
                {
                    throw new NetworkClinetException(ConvertErrorCodeToString(int.Parse(result)), int.Parse(result));
                }
            }
            catch (Exception e)
            {
                Program.WriteLogException(e);
                // 上位に返却
                throw e;
            }
        }


        /// <summary>
        /// Same sequence as GetSetting, but for a resource path the caller supplies: the session is
        /// deleted in finally, and "info" is returned when result is "0".
        /// </summary>
        public JToken GetInfoFromD19(ScannerInfo scannerInfo, string resource)
        {
            try
            {
                Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);

                // スキャナーにトークンを要求
                var token = GetToken(scannerInfo);
                // セッション要求
                var sid = CreateSessionID(scannerInfo, token);
                // スキャナーの情報を要求
                var reqUrl = CreateRequestURL(scannerInfo, resource, sid);
                string resInfo;
                try
                {
                    resInfo = GETRequest(reqUrl, "");
                }
                finally
                {
                    DeleteSessionID(scannerInfo, sid);
                }

                // The reply is parsed only after the session is deleted, so a parse failure still
                // leaves no session open.
                var jRes = JObject.Parse(resInfo);

                var result = jRes["result"].ToString();
                if (result == "0")
                {
                    return jRes["info"];
                }
                else
                {
                    throw new NetworkClinetException(ConvertErrorCodeToString(int.Parse(result)), int.Parse(result));
                }
            }
            catch (Exception e)
            {
                Program.WriteLogException(e);
                // 上位に返却
                throw e;
            }
        }

        public Boolean PingCheck(ScannerInfo scannerInfo)
        {
            try
            {
                // An IPv4 value longer than one character is pinged, and a failed ping returns
                // false; otherwise the IPv6 branch runs.
                if (scannerInfo.IPv4.Length > 1)
                {
                    if (!Utility.DRPing.TryPing(scannerInfo.IPv4))
                    {
                        Program.WriteLogError("TryPing error :" + scannerInfo.IPv4);
                        return false;
                    }
                }
                else
                {
                    IPAddress ip;
                    // IPv6 is pinged only if it parses as an IPv6 address; an empty, unparsable or
                    // IPv4-form value skips the ping, and the method returns true.
                    if (IPAddress.TryParse(scannerInfo.IPv6, out ip)
                        && ip.AddressFamily == AddressFamily.InterNetworkV6
                        && !Utility.DRPing.TryPing(scannerInfo.IPv6))
                    {
                        Program.WriteLogError("TryPing error:" + scannerInfo.IPv6);
                        return false;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // Any exception, such as one from a null address string, is logged and reported as
                // false.
                Program.WriteLogException(e);
                return false;
            }
        }
    }

}
