/*
 * Requests localization data with plain GETs, without a token or session. The one-argument
 * GetLocalize builds its URL from localizePath and the language, discards the response and only
 * logs failures. The two-argument overload builds the URL from the scanner and returns the parsed
 * JSON object, rethrowing errors.
 */
using DRScannerAdministrationTool.Param;
using DRScannerAdministrationTool.Scanner;
using Newtonsoft.Json.Linq;
using System;
using System.Reflection;

namespace DRScannerAdministrationTool.ResNetworkClient
{
    /// <summary>
    /// ローカライズ情報出力 for NetWorkClient
    /// </summary>
    public class ProcessLocalizeForNetworkClient : NetworkClient
    {
        public void GetLocalize(string language)
        {
            try
            {
                // スキャナーにローカライズデータ要求
                var url = localizePath + language;
                // The response text is discarded, and any exception is logged without reaching the
                // caller.
                GETRequest(url, "");
            }
            catch (Exception e)
            {
                Program.WriteLogException(e);
            }
        }

        /// <summary>
        /// 実行処理
        /// </summary>
        /// <param name="scannerInfo"></param>
        /// <param name="language"></param>
        /// <exception cref="Exception"></exception>
        public JToken GetLocalize(ScannerInfo scannerInfo, string language)
        {
            try
            {
                Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);

                // スキャナーにローカライズデータ要求
                var url = CreateRequestURLForLocalize(scannerInfo, language);
                string responseStr = GETRequest(url, "");

                // JObject.Parse throws unless the response is a single JSON object.
                return JObject.Parse(responseStr);
            }
            catch (Exception e)
            {
                Program.WriteLogException(e);
                // 上位に返却
                throw e;
            }
        }
    }
}
