/*
 * Uploads a file to a scanner's VERSIONUP resource. After getting a token and a session, it first
 * sends a GET to that resource with the session ID in the URL and ignores the reply. It then POSTs
 * multipart/form-data built as in the job import: a "sid" part, the file streamed from disk, and a
 * closing delimiter, with Content-Length computed beforehand. A "result" of "0" in the JSON reply
 * gives a completion message; any other value is thrown as a NetworkClinetException.
 */
using DRScannerAdministrationTool.Param;
using DRScannerAdministrationTool.Scanner;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;

namespace DRScannerAdministrationTool.ResNetworkClient
{
    /// <summary>
    /// versionUp情報 for NetWorkClient
    /// </summary>
    public class ProcessVersionUpForNetworkClient : NetworkClient
    {
        /// <summary>
        /// 実行処理
        /// </summary>
        /// <param name="scannerInfo"></param>
        /// <param name="file"></param>
        /// <exception cref="Exception"></exception>
        public string PostVersionUp(ScannerInfo scannerInfo, string file)
        {
            try
            {
                Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);

                // スキャナーにトークンを要求
                var token = GetToken(scannerInfo);

                // セッション要求
                var sid = CreateSessionID(scannerInfo, token);

                string url = CreateRequestURL(scannerInfo, VERSIONUP, sid);
                // The reply text is not used, but an exception from this GET stops the method
                // before the upload starts.
                GETRequest(url, "");

                // The second URL has no session in it because the POST carries the session ID in
                // its "sid" form part.
                url = CreateRequestURL(scannerInfo, VERSIONUP, null);

                var enc = Encoding.UTF8;
                Program.WriteLogDebug("enc : " + enc);
                //境界線は適当な文字列にする。
                String boundary = "------DRScannerAdministrationTool";
                // Delimiter lines put "--" in front of this text; under multipart rules the
                // boundary must not appear inside the uploaded file.
                Program.WriteLogDebug("boundary : " + boundary);

                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
                request.Method = HTTP_METHOD.POST.ToString();
                Program.WriteLogDebug("Method : " + request.Method);
                // 1800000 ms is 30 minutes, applied to GetRequestStream and GetResponse.
                request.Timeout = 1800000; //ミリ秒で指定
                Program.WriteLogDebug("Timeout : " + request.Timeout);
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                Program.WriteLogDebug("ContentType : " + request.ContentType);

                /* 送信データの準備を開始します。 */
                //ヘッダー部
                string headerPart1 = "--" + boundary + "\r\n";
                headerPart1 += "Content-Disposition: form-data; name=\"sid\"\r\n";
                headerPart1 += "Content-Type: text/plain\r\n\r\n";
                headerPart1 += sid + "\r\n";

                headerPart1 += "--";
                headerPart1 += boundary + "\r\n";
                headerPart1 += "Content-Disposition: form-data; name=\"file\"; filename=\"" + Path.GetFileName(file) + "\"\r\n";
                headerPart1 += "Content-Type: application/octet-stream\r\n";
                headerPart1 += "Content-Transfer-Encoding: binary\r\n\r\n";
                byte[] startData = enc.GetBytes(headerPart1);
                // The masking needs the empty check because string.Replace throws when asked to
                // replace an empty string.
                Program.WriteLogDebug("startData : " + (string.IsNullOrEmpty(sid) ? headerPart1 : headerPart1.Replace(sid, "********")));

                //終了部
                string endPart = "\r\n--" + boundary + "--\r\n";
                // The leading CRLF closes the file data, and the trailing "--" marks the final
                // delimiter.
                Byte[] endData = enc.GetBytes(endPart);
                Program.WriteLogDebug("endData : " + endPart);

                //ファイルを開く
                using (FileStream reqStream = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    //送信するファイルのデータ長を取得
                    request.ContentLength = startData.Length + endData.Length + reqStream.Length;
                    // The Content-Length just set must equal header, file and tail bytes exactly,
                    // e.g. 300 + 10,000 + 50 = 10,350; writing a different count makes the request
                    // fail.
                    Program.WriteLogDebug("ContentLength : " + request.ContentLength);

                    //データ送信に使用するストリームを取得
                    using (Stream st = request.GetRequestStream())
                    {
                        //書き込む、ヘッダー部を代入
                        st.Write(startData, 0, startData.Length);
                        //書き込む、ファイルデータを代入
                        byte[] bufferData = new byte[4096];
                        // The file goes out in 4096-byte chunks, so it is never loaded whole; the
                        // loop ends when Read returns 0.
                        int readSize = 0;
                        while (true)
                        {
                            readSize = reqStream.Read(bufferData, 0, bufferData.Length);
                            if (readSize == 0)
                                break;
                            st.Write(bufferData, 0, readSize);
                        }
                        //書き込む、終了部を代入
                        st.Write(endData, 0, endData.Length);
                    }
                }
                string resStream = "";
                //応答情報の取得
                using (HttpWebResponse res = (HttpWebResponse)request.GetResponse())
                {
                    //応答ストリームの取得
                    using (Stream resSt = res.GetResponseStream())
                    using (StreamReader sr = new StreamReader(resSt, enc))
                    {
                        resStream = sr.ReadToEnd();
                        Program.WriteLogDebug("resStream : " + resStream);
                    }
                }

                // The result is compared as text; for any value other than "0", int.Parse supplies
                // the exception's code and throws itself if the value is not an integer.
                var resultStr = JObject.Parse(resStream)["result"].ToString();
                if (resultStr == "0")
                {
                    resStream = string.Format("{0} :  {1}",  DRScannerAdministrationTool.Properties.Resources.MSG_task_completed, DRScannerAdministrationTool.Properties.Resources.MSG_task_sendfile_scanner);
                }
                else
                {
                    throw new NetworkClinetException(ConvertErrorCodeToString(int.Parse(resultStr)), int.Parse(resultStr));
                }
                return resStream;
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
