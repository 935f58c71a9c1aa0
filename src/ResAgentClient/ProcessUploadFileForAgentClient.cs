/*
 * Sends an update folder or file from the PC to a scanner's agent service, either as one zipped
 * PUT (PutUploadFile) or as a resumable upload (ResumableUploadFile). The resumable path calls
 * CreateResumableUploadFile and then WriteResumableUploadFile, in that order, because they hand
 * data to each other through the UploadFileID, UploadFilePath and UploadCryptoTempFile properties.
 * CreateResumableUploadFile copies the folder to a temporary place and may encrypt and zip the
 * file there. It then POSTs the file's metadata and keeps the returned FileID.
 * WriteResumableUploadFile sends the prepared file in 10 MiB ranges, one PUT per range, with
 * UploadFieRange.
 */
using DRScannerAdministrationTool.Param;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.Utility;
using DRScannerAdministrationTool.ResNetworkClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Text;
using DRScannerAdministrationTool.Properties;

namespace DRScannerAdministrationTool.ResAgentClient
{
    /// <summary>
    /// スキャナへファイルを送信するためのクライアント
    /// </summary>
    public class ProcessUploadFileForAgentClient : AgentClient
    {
        /// <summary>
        /// アップロードファイルID
        /// </summary>
        public string UploadFileID { get; set; } = "";

        /// <summary>
        /// アップロードファイルパス
        /// </summary>
        public string UploadFilePath { get; set; }

        /// <summary>
        /// Path of the file as it sits in the temporary copy folder, either the plain copy or its
        /// encrypted version; ResumableUploadFile's finally block deletes that file's whole
        /// directory through it.
        /// </summary>
        public string UploadCryptoTempFile { get; set; }

        public ProcessUploadFileForAgentClient()
        {
        }

        /// <summary>
        /// スキャナへファイルを送信する
        /// </summary>
        /// <param name="scannerInfo"></param>
        /// <param name="param"></param>
        public string PutUploadFile(ScannerInfo scannerInfo, UpdateSettingParam param)
        {
            Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);

            // Created before the try block so that the finally block can always remove the
            // directory holding the zip, even when the upload fails.
            string TempFileName = Dir.CreateTempFileName(".zip");

            try
            {
                //URL作成
                UPDATETYPE type = param.UpdateType;
                UPDATESUBTYPE subType = param.UpdateSubType;
                UPDATESUBTYPE_SETTING_FILE subTypeForSettingsFile = param.UpdateSubTypeForSettingsFile;
                string Url = CreateRequestURL(scannerInfo, "");
                // Settings-file updates carry their subtype in a separate enum; every other type
                // uses UpdateSubType. Both are written into the URL as integers.
                if (type == UPDATETYPE.SETTINGFILE)
                {
                    Url += string.Format(SCANNERSERVICE_UPDATE_TYPE_SUBTYPE, (int)type, (int)subTypeForSettingsFile);
                }
                else
                {
                    Url += string.Format(SCANNERSERVICE_UPDATE_TYPE_SUBTYPE, (int)type, (int)subType);
                }

                Program.WriteLogDebug("URL : " + Url);

                //ZIPファイル作成
                ZipFile.CreateFromDirectory(param.FolderPath, TempFileName, CompressionLevel.Optimal, false);

                // The whole zip is read into memory and sent as one request body.
                using (FileStream fs = new FileStream(TempFileName, FileMode.Open))
                {
                    byte[] buffer = new byte[fs.Length];

                    int offset = 0;
                    int read_size = 0;

                    // Read may return fewer bytes than asked, so the loop keeps filling from
                    // offset until Read returns 0.
                    while ((read_size = fs.Read(buffer, offset, (int)fs.Length - offset)) > 0)
                    {
                        offset += read_size;
                    }
                    //送信実行
                    JObject agentresult = JObject.Parse(PUTRequest(Url, buffer, TempFileName, scannerInfo));

                    // Only a Status of COMPLETE counts as success; any other value is reported as
                    // a send failure.
                    if (Int32.Parse(agentresult["Status"].ToString()) != (int)LOGSTATUS.COMPLETE)
                    {
                        // Thrown inside the try, so it is logged by the catch below and passed on
                        // to the caller.
                        throw new System.Exception(Properties.Resources.MSG_error_send_file);                        
                    }

                    return Properties.Resources.success;
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                throw ex;
            }
            finally
            {
                // Deletes the directory containing the temporary zip, with all its contents,
                // whether the send succeeded or not.
                Directory.Delete(Path.GetDirectoryName(TempFileName), true);
            }
        }

        public string ResumableUploadFile(ScannerInfo scannerInfo, UpdateSettingParam param)
        {
            try
            {
                // Clears values left by an earlier call, so a stale ID or path is never reused. It
                // also keeps UploadCryptoTempFile non-null, because the finally block reads its
                // Length.
                UploadFileID = "";
                UploadFilePath = "";
                UploadCryptoTempFile = "";

                //ADMツールコネクタに一時ファイルを作成：スキャナ -> ADM
                CreateResumableUploadFile(scannerInfo, param);
                // Stops before any data is written if the POST gave no FileID or the file path was
                // not set.
                if (string.IsNullOrWhiteSpace(UploadFileID) || string.IsNullOrWhiteSpace(UploadFilePath))
                {
                    Program.WriteLogError("CreateResumableUploadFile Error アップロードIDかパスが取得できません");
                    throw new System.Exception(Properties.Resources.MSG_error_upload_id);
                }
                //アップロードファイル作成：ADM -> ADMツールコネクタに一時ディレクトリ
                WriteResumableUploadFile(scannerInfo, param);

                // Directory.Delete without recursion only removes an empty directory. Any failure
                // here is swallowed, and the finally block tries the file again.
                if (File.Exists(UploadFilePath))
                {
                    try
                    {
                        File.Delete(UploadFilePath);
                        Directory.Delete(Path.GetDirectoryName(UploadFilePath));
                    }
                    catch (Exception) { }
                }
                return $"{Resources.MSG_task_completed} :  {Resources.MSG_task_sendfile_scanner_to_pc}";
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                throw ex;
            }
            finally
            {
                // This cleanup runs again after a failure; both checks are guarded by File.Exists
                // or Directory.Exists, so files already deleted cause no error. The temporary copy
                // of the source folder, which holds UploadCryptoTempFile, is removed whole.
                if (File.Exists(UploadFilePath))
                {
                    File.Delete(UploadFilePath);
                }

                // The directory of UploadCryptoTempFile is the timestamped copy folder, which is
                // removed recursively.
                if (UploadCryptoTempFile.Length > 0 && Directory.Exists(Path.GetDirectoryName(UploadCryptoTempFile)))
                {
                    Directory.Delete(Path.GetDirectoryName(UploadCryptoTempFile), true);
                }
            }
        }

        /// <summary>
        /// ADMツールコネクタに一時ファイルを作成してアップロード情報を取得する
        /// </summary>
        /// <param name="scannerInfo"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public string CreateResumableUploadFile(ScannerInfo scannerInfo, UpdateSettingParam param)
        {
            try
            {
                UploadFilePath = param.FileName;
                String ContentType = "application/zip";

                //アップロードファイルをエクスポート
                //変更する可能性があるので、フォルダごとドンと置いておく
                String SubPath = Path.Combine(Path.GetTempPath(), DateTime.Now.ToString("yyyyMMddhhmmssfff"));
                // A folder with the same timestamp name is emptied before reuse. "hh" is the
                // 12-hour clock, so 14:05:09.123 gives a name ending in 020509123.
                if (Directory.Exists(SubPath))
                {
                    Dir.Delete_all_files(SubPath);
                }
                Directory.CreateDirectory(SubPath);

                // Work is done on a copy, so encrypting or deleting files never touches
                // param.FolderPath.
                Dir.CopyDirectory(param.FolderPath, SubPath);
                // From here on, UploadFilePath points at the copied file inside SubPath.
                UploadFilePath = Path.Combine(SubPath, Path.GetFileName(param.FileName));

                //暗号化対応
                if (param.UpdateType == UPDATETYPE.SETTINGFILE
                    && (param.UpdateSubTypeForSettingsFile == UPDATESUBTYPE_SETTING_FILE.SCANNER_SETTING
                    || param.UpdateSubTypeForSettingsFile == UPDATESUBTYPE_SETTING_FILE.SCANNER_JOB
                    || param.UpdateSubTypeForSettingsFile == UPDATESUBTYPE_SETTING_FILE.SCANNER_CERTIFICATE))
                {
                    //スキャナのパスワードから作成したキーでファイルを暗号化
                    string TempFile = UploadFilePath + "_" +Path.GetExtension(UploadFilePath);
                    // The encryption key is the SHA-256 string of the scanner password.
                    string key = DRSHA256.ToSHA256String(scannerInfo.ScannerPW);
                    D19Crypto.FileEncrypt(UploadFilePath, TempFile, key);
                    // The plain copy is deleted so that only the encrypted version remains in
                    // SubPath, which matters because a later step may zip all of SubPath.
                    File.Delete(UploadFilePath);
                    UploadFilePath = TempFile;
                }

                //暗号化したphpファイルを削除するために参照持っておく
                UploadCryptoTempFile = UploadFilePath;

                //証明書はphpファイルかもしれないので条件に入れておく
                if (String.Compare(Path.GetExtension(UploadFilePath), ".zip", true) != 0)
                {
                    //ジップ形式ファイル（ファームウェアのexeも含む）でないときはジップ形式ファイルに変更
                    string TempFile = Dir.CreateTempFileName(".zip");
                    // Zips the entire copy folder, not just the one file, into a new temporary
                    // .zip. The comparison above ignores case, so ".ZIP" files are sent unchanged.
                    ZipFile.CreateFromDirectory(SubPath, TempFile, CompressionLevel.Optimal, false);
                    UploadFilePath = TempFile;
                }

                // The length of the file that will really be sent, whether zip, encrypted or
                // original, goes into the metadata.
                FileInfo fi = new FileInfo(UploadFilePath);

                //アップリク実行
                String type = ((long)param.UpdateType).ToString();
                // Settings files use the settings-file subtype, and other types use UpdateSubType,
                // mirroring PutUploadFile.
                String subType = (param.UpdateType == UPDATETYPE.SETTINGFILE) ? ((long)param.UpdateSubTypeForSettingsFile).ToString() : ((long)param.UpdateSubType).ToString();
                if (param.UpdateType == UPDATETYPE.SETTINGFILE && param.CertType == UpdateSettingParam.CERT_TYPE.SERVER)
                {
                    // A server certificate overrides the settings-file subtype with the certificate
                    // subtype rather than the value held in UpdateSubTypeForSettingsFile.
                    subType = ((long)UPDATESUBTYPE_SETTING_FILE.SCANNER_CERTIFICATE).ToString();
                }
                // Built by concatenation; only numbers and a fixed content type are inserted, so
                // nothing needs escaping. With type 3, subtype 1 and a 2048-byte file, the body is
                // { "Type":3, "SubType":1, "Length":2048, "ContentType":"application/zip"}.
                String postData = "{ \"Type\":" + type + ", \"SubType\":" + subType + ", \"Length\":" + fi.Length.ToString() + ", \"ContentType\":\"" + ContentType + "\"}";

                // アップデートタイプによって可変
                byte[] data = new UTF8Encoding().GetBytes(postData);

                string Url = CreateRequestURL(scannerInfo, "");
                Url += SCANNERSERVICE_UPDATE_RESUMABLE;

                Program.WriteLogDebug("URL : " + Url);

                HttpWebRequest req;
                req = (HttpWebRequest)WebRequest.Create(Url);
                req.Method = HTTP_METHOD.POST.ToString();

                // With Basic or Windows authentication, write buffering is kept on, so the body
                // can be sent again after an authentication challenge.
                if (scannerInfo.AuthMethod == ScannerInfo.AUTH_METHOD.BASIC
                    || scannerInfo.AuthMethod == ScannerInfo.AUTH_METHOD.WINDOWS)
                {                    
                    req.PreAuthenticate = true;
                    NetworkCredential credential = new NetworkCredential(scannerInfo.UserName, scannerInfo.Password);
                    req.Credentials = credential;
                    req.AllowWriteStreamBuffering = true;
                }
                else
                {
                    req.AllowWriteStreamBuffering = false;
                }

                req.ContentType = "application/json";
                req.Accept = "application/json";
                // ContentLength must be set before GetRequestStream, because the body length is
                // fixed once the stream is opened.
                req.ContentLength = data.Length;
                // -1 is an infinite timeout, so the request waits for the scanner without limit.
                req.Timeout = -1;

                using (Stream reqStream = req.GetRequestStream())
                {
                    reqStream.Write(data, 0, data.Length);
                }

                String receivedData;
                using (WebResponse checkClient = req.GetResponse())
                using (StreamReader sr = new StreamReader(checkClient.GetResponseStream(), Encoding.UTF8))
                {
                    receivedData = sr.ReadToEnd();
                }

                JObject j = JObject.Parse(receivedData);

                //結果のチェックは行わない
                
                UploadFileID = j["FileID"].ToString();

                return receivedData;
            }
            catch (WebException e)
            {
                // Only WebException is logged here. Other exceptions pass straight to the caller.
                Program.WriteLogException(e);
                throw e;
            }
        }

        /// <summary>
        /// アップロードファイルを作成する
        /// </summary>
        /// <param name="scannerInfo"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public string WriteResumableUploadFile(ScannerInfo scannerInfo, UpdateSettingParam param)
        {
            try
            {
                String CheckURL = CreateRequestURL(scannerInfo, "");
                // Each range is PUT to the resumable endpoint followed by "/" and the FileID
                // returned by CreateResumableUploadFile.
                CheckURL += string.Format("{0}/{1}", SCANNERSERVICE_UPDATE_RESUMABLE, UploadFileID);

                Program.WriteLogDebug("URL : " + CheckURL);
               
                FileInfo fileInfo = new FileInfo(UploadFilePath);
                int fileSize = (int)fileInfo.Length;
                int startPosition = 0;
                // 10 MiB is 10,485,760 bytes per request.
                int RangeSize = 1024 * 1024 * 10;

                // The end position is exclusive. A 25 MiB file (26,214,400 bytes) is sent as
                // 0–10485760, 10485760–20971520 and 20971520–26214400. An empty file sends no PUT
                // at all.
                while (startPosition < fileSize)
                {
                    int endPosition;

                    //ファイルサイズは切り上げ
                    if (startPosition + RangeSize < fileSize)
                    {
                        endPosition = startPosition + RangeSize;
                    }
                    else
                    {
                        endPosition = fileSize;
                    }

                    //アップロード
                    UploadFieRange(scannerInfo, param, CheckURL, UploadFilePath, startPosition, endPosition);
                    // The next range starts exactly where the last one ended, so no byte is sent
                    // twice or skipped.
                    startPosition = endPosition;
                }

                return Resources.success;
            }
            catch (WebException e)
            {
                Program.WriteLogException(e);
                throw e;
            }
        }

        /// <summary>
        /// アップロードファイルを作成し完了通知を送信する
        /// </summary>
        /// <param name="scannerInfo"></param>
        /// <param name="param"></param>
        /// <param name="Url"></param>
        /// <param name="FilePath"></param>
        /// <param name="StartPos"></param>
        /// <param name="EndPos"></param>
        /// <returns></returns>
        private string UploadFieRange(ScannerInfo scannerInfo, UpdateSettingParam param, string Url, string FilePath, long StartPos, long EndPos)
        {
            HttpWebRequest req;
            long contentlength;
            FileInfo fi;

            fi = new FileInfo(FilePath);
            // The total file length goes into the "/length" part of Content-Range for every range.
            contentlength = fi.Length;
            using (FileStream fs = new FileStream(FilePath, FileMode.Open))
            {
                long length = EndPos - StartPos;
                // A zero-length range falls back to reading through to the end of the file. From
                // WriteResumableUploadFile, start is always below end, so the fallback is not
                // reached from there.
                if (length == 0)
                {
                    length = fs.Length - StartPos;
                }

                byte[] buffer = new byte[length];

                int offset = 0;
                int read_size = 0;
                // Seeks to the range start before filling the buffer.
                fs.Position = StartPos;

                // Loops because Read may return a partial count. It stops when the buffer is full,
                // since the requested count then reaches 0.
                while ((read_size = fs.Read(buffer, offset, (int)length - offset)) > 0)
                {
                    offset += read_size;
                }

                req = (HttpWebRequest)WebRequest.Create(Url);
                req.Method = HTTP_METHOD.PUT.ToString();

                if (scannerInfo.AuthMethod == ScannerInfo.AUTH_METHOD.BASIC
                    || scannerInfo.AuthMethod == ScannerInfo.AUTH_METHOD.WINDOWS)
                {                    
                    req.PreAuthenticate = true;
                    NetworkCredential credential = new NetworkCredential(scannerInfo.UserName, scannerInfo.Password);
                    req.Credentials = credential;
                }
                req.Accept = "application/json";
                // Executable files are sent as a generic byte stream, and everything else is sent
                // as zip.
                if(Path.GetExtension(FilePath).ToLower() == ".exe")
                {
                    req.ContentType = "application/octet-stream";
                }
                else
                {
                    req.ContentType = "application/zip";
                }
                req.ContentLength = buffer.Length;

                // For the second 10 MiB range of a 25 MiB file, this gives
                // "10485760-20971520/26214400", where the end is exclusive.
                String RequestHeader = StartPos.ToString() + "-" + EndPos.ToString() + "/" + contentlength.ToString(); // 先頭 - 末尾 / ファイル長
                req.Headers.Add("Content-Range", RequestHeader);

                using (Stream reqStream = req.GetRequestStream())
                {
                    reqStream.Write(buffer, 0, buffer.Length);
                }

                //アップロード完了レスポンスは見ない
                return ReadResponseData(req);
            }
        }
    }
}
