/*
 * Uploads a certificate file to a scanner as a multipart/form-data POST and turns the scanner's
 * JSON reply into a completion message or an exception. PostCertRootFiles first gets a token and
 * derives a session ID from it. It then picks the root or server certificate endpoint and streams
 * a session-ID part, the file bytes and a closing boundary. The reply's "result" field decides the
 * outcome: "0" yields a localized success string, and any other numeric code is raised as a
 * NetworkClinetException.
 */
using DRScannerAdministrationTool.Param;
using DRScannerAdministrationTool.Properties;
using DRScannerAdministrationTool.Scanner;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace DRScannerAdministrationTool.ResNetworkClient
{
    /// <summary>
    /// 証明書処理用ネットワークライブラリ
    /// </summary>
    public class ProcessCertificateForNetworkClient : NetworkClient
    {
        public string PostCertRootFiles(ScannerInfo scannerInfo, UpdateSettingParam param)
        {
            // リクエストしてデータを取得
            try
            {
                // Only the method name is logged on entry; each later step logs its value, so a
                // debug log shows the whole request, with the session ID masked.
                Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
                // The session ID is derived from this token, so the token has to be fetched first;
                // both are requested on every upload.
                string token = this.GetToken(scannerInfo);
                string sessionID = this.CreateSessionID(scannerInfo, token);
                string url;
                // Only CERT_TYPE.ROOT selects the root-certificate endpoint; any other type falls
                // through to CERT_SERVER_FILES.
                if (param.CertType == UpdateSettingParam.CERT_TYPE.ROOT)
                {
                    url = this.CreateRequestURL(scannerInfo, NetworkClient.CERT_ROOT_FILES);
                }
                else
                {
                    url = this.CreateRequestURL(scannerInfo, NetworkClient.CERT_SERVER_FILES);
                }

                var enc = System.Text.Encoding.UTF8;
                Program.WriteLogDebug("enc : " + enc);

                // バウンダリを決める
                var boundary = "------DRScannerAdministrationTool";
                Program.WriteLogDebug("boundary : " + boundary);

                //リクエストの作成
                var req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = NetworkClient.HTTP_METHOD.POST.ToString();
                Program.WriteLogDebug("Method : " + req.Method);

                // 1000 ms × 60 × 30 = 1,800,000 ms, a 30-minute limit that applies both to getting
                // the request stream and to waiting for the response.
                req.Timeout = 1000 * 60 * 30;
                Program.WriteLogDebug("Timeout : " + req.Timeout.ToString());

                // The body prefixes this boundary with two more dashes in every part marker and in
                // the closing marker, so all of them must use this same string.
                req.ContentType = "multipart/form-data; boundary=" + boundary;
                Program.WriteLogDebug("ContentType : " + req.ContentType);

                // 送り先情報
                string startData = "--" + boundary + "\r\n";
                startData = startData + "Content-Disposition: form-data; name=\"sid\"" + "\r\n";
                startData = startData + "Content-Type: text/plain" + "\r\n\r\n";
                startData = startData + sessionID + "\r\n";

                // バイナリの情報をリクエストに入れる
                startData = startData + "--";
                startData = startData + boundary + "\r\n";
                // Path.GetFileName keeps only the last path segment, so a FileName of
                // C:\certs\ca.pem is sent as ca.pem; the full path is used only to open the file.
                startData = startData + "Content-Disposition: form-data; name=\"file\"; filename=\"" + Path.GetFileName(param.FileName) + "\"" + "\r\n";
                startData = startData + "Content-Type: application/octet-stream" + "\r\n";
                startData = startData + "Content-Transfer-Encoding: binary" + "\r\n\r\n";
                byte[] startByte = enc.GetBytes(startData);
                // The IsNullOrEmpty guard is needed because string.Replace throws on a null or
                // empty search string.
                Program.WriteLogDebug("startData : " + (string.IsNullOrEmpty(sessionID) ? startData : startData.Replace(sessionID, "****")));

                // 終了情報
                string endData = "\r\n--" + boundary + "--\r\n";
                byte[] endByte = enc.GetBytes(endData);
                Program.WriteLogDebug("endData : " + endData);



                // The file is opened before the request stream so that its length can go into
                // ContentLength; a missing file throws here, before anything is sent.
                using (FileStream fs = new FileStream(param.FileName, FileMode.Open, FileAccess.Read))
                {
                    // Bodyの長さを決める
                    req.ContentLength = startByte.Length + endByte.Length + fs.Length;
                    Program.WriteLogDebug("ContentLength : " + req.ContentLength.ToString());
                    //リクエストストリームに書き込む
                    using (Stream reqStream = req.GetRequestStream())
                    {
                        // The bytes written must total exactly the ContentLength set above:
                        // prefix, then file, then closing marker. Any other count makes the
                        // request fail.
                        reqStream.Write(startByte, 0, startByte.Length);
                        byte[] buf = new byte[4096];
                        int size;
                        while (true)
                        {

                            // Read returns 0 only at end of file, so the loop copies chunks of at
                            // most 4096 bytes, and a short read writes only the bytes it got.
                            size = fs.Read(buf, 0, buf.Length);
                            if (size == 0) { break; }
                            reqStream.Write(buf, 0, size);

                        }
                        reqStream.Write(endByte, 0, endByte.Length);
                    }
                }
                string res = "";
                // GetResponse throws a WebException for a non-success HTTP status, so such replies
                // go straight to the catch block without being parsed.
                using (var response = (HttpWebResponse)req.GetResponse())
                using (Stream resStream = response.GetResponseStream())
                using (StreamReader readerRes = new StreamReader(resStream, enc))
                {
                    res = readerRes.ReadToEnd();
                    Program.WriteLogDebug("resStream : " + res);
                }

                // A missing "result" field makes ToString on null throw, and a non-numeric
                // non-zero value makes int.Parse throw; both end in the catch block.
                string jobResult = JObject.Parse(res)["result"].ToString();
                if (jobResult == "0")
                {
                    res = string.Format("{0} :  {1}", Resources.MSG_task_completed, Resources.MSG_task_sendfile_scanner);
                }
                else
                {
                    // A reply code such as 5 becomes an exception carrying both the text from
                    // ConvertErrorCodeToString and the number itself.
                    throw new NetworkClinetException(this.ConvertErrorCodeToString(int.Parse(jobResult)), (int.Parse(jobResult)));
                }

                return res;
            }
            catch (Exception ex)
            {
                // Every failure, including the exception thrown just above, is logged here and
                // then passed on to the caller.
                Program.WriteLogException(ex);
                throw ex;
            }
        }
    }
}
