/*
 * Downloads the log file from a scanner and saves it as a zip. Unlike the job export, it ignores
 * the Content-Type boundary and locates each piece by fixed byte patterns. GetResultValue finds a
 * JSON line starting with {"res right after a CRLF, GetBinaryDataStartPosition finds the first
 * "PK" at the start of a line, and GetBinaryDataEndPosition finds the first run of ten dashes
 * after that. CreateFileBody slices the bytes between these points and CreateFile writes them, and
 * each helper logs and rethrows its exceptions.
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
    /// ログ情報出力 for NetWorkClient
    /// </summary>
    public class ProcessExportLogForNetworkClient : NetworkClient
    {
        /// <summary>
        /// 実行処理
        /// </summary>
        /// <param name="scannerInfo"></param>
        /// <param name="settingParam"></param>
        /// <exception cref="Exception"></exception>
        public string GetLogFile(ScannerInfo scannerInfo, ExportScannerSettingParam settingParam)
        {
            try
            {
                Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);

                // The token opens the session whose ID is placed in the request URL.
                var token = GetToken(scannerInfo);
                var sid = CreateSessionID(scannerInfo, token);
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(CreateRequestURL(scannerInfo, LOG_FILE, sid));
                httpWebRequest.Method = HTTP_METHOD.GET.ToString();
                httpWebRequest.ContentType = "";
                httpWebRequest.Accept = "";
                // 60000 ms limits GetResponse to 60 seconds.
                httpWebRequest.Timeout = 60000;
                httpWebRequest.ServicePoint.Expect100Continue = false;
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (Stream responseStream = httpWebResponse.GetResponseStream())
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        // The whole response is buffered first because each search below indexes
                        // into one byte array.
                        WriteResponseData(responseStream, memoryStream);
                        byte[] responseBytes = memoryStream.ToArray();
                        // The result JSON is located by byte pattern rather than by multipart
                        // parsing; a nonzero value throws below, before the binary is searched
                        // for.
                        int result = GetResultValue(responseBytes);
                        if (result != 0)
                        {
                            throw new NetworkClinetException(ConvertErrorCodeToString(result), result);
                        }
                        int binaryStartPosition = 0;
                        // If no "PK" is found at a line start, the passed-in 0 comes back
                        // unchanged and the slice starts at the response's first byte.
                        binaryStartPosition = GetBinaryDataStartPosition(responseBytes, binaryStartPosition);
                        int binaryEndPosition = 0;
                        // The search begins at the binary's start; if no dash run follows it, the
                        // passed-in 0 is returned.
                        binaryEndPosition = GetBinaryDataEndPosition(responseBytes, binaryStartPosition, binaryEndPosition);
                        byte[] writeBytes = CreateFileBody(responseBytes, binaryStartPosition, binaryEndPosition);
                        // The generated file name is returned inside the completion message.
                        return this.CreateFile(writeBytes, settingParam, scannerInfo);

                    }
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
        /// response情報メモリストリームに格納
        /// </summary>
        /// <param name="st"></param>
        /// <param name="memoryStream"></param>
        /// <exception cref="Exception"></exception>
        private void WriteResponseData(Stream st, MemoryStream memoryStream)
        {
            try
            {
                // Same 10 × 1024 × 1024-byte chunked read as in the job export, looping until Read
                // returns 0.
                byte[] dwnLoadByte = new byte[10485760];
                int len = 0;
                // 最大10Mbyte単位で読み込み
                do
                {
                    len = st.Read(dwnLoadByte, 0, dwnLoadByte.Length);
                    memoryStream.Write(dwnLoadByte, 0, len);

                } while (len != 0);
            }
            catch (Exception e)
            {
                Program.WriteLogException(e);
                // 上位に返却
                throw e;
            }
        }

        /// <summary>
        /// 取得したデータのバイナリ開始位置を開始ポインタを調整して返却
        /// </summary>
        /// <param name="responseBytes"></param>
        /// <param name="startPos"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private int GetBinaryDataStartPosition(byte[] responseBytes, int startPos)
        {
            try
            {
                for (int i = 0; i < responseBytes.Length; i++)
                {
                    // 0x50 0x4B is "PK", the bytes a zip file begins with; requiring 0x0A before
                    // them accepts a match only at the start of a line.
                    if ((responseBytes[i] == 0x50) && (responseBytes[i + 1] == 0x4B) && (responseBytes[i - 1] == 0x0A))
                    {
                        startPos = i;
                        break;
                    }
                }

                return startPos;
            }
            catch (Exception e)
            {
                Program.WriteLogException(e);
                // 上位に返却
                throw e;
            }
        }

        /// <summary>
        /// 取得したデータのバイナリ終了位置を終了ポインタを調整して返却
        /// </summary>
        /// <param name="responseBytes"></param>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private int GetBinaryDataEndPosition(byte[] responseBytes, int startPos, int endPos)
        {
            try
            {
                // Ten 0x2D bytes: the first such run at or after startPos is taken as the start of
                // the next delimiter line, so the file content must not itself contain ten
                // consecutive 0x2D bytes.
                byte[] signatureBoundary = { 0x2D, 0x2D, 0x2D, 0x2D, 0x2D, 0x2D, 0x2D, 0x2D, 0x2D, 0x2D };
                for (int i = startPos; i < responseBytes.Length; i++)
                {
                    if ((responseBytes[i] == signatureBoundary[0]) && (responseBytes[i + 1] == signatureBoundary[1]) && (responseBytes[i + 2] == signatureBoundary[2]) && (responseBytes[i + 3] == signatureBoundary[3]) &&
                        (responseBytes[i + 4] == signatureBoundary[4]) && (responseBytes[i + 5] == signatureBoundary[5]) && (responseBytes[i + 6] == signatureBoundary[6]) && (responseBytes[i + 7] == signatureBoundary[7]) &&
                        (responseBytes[i + 8] == signatureBoundary[8]) && (responseBytes[i + 9] == signatureBoundary[9]))
                    {
                        // The -2 drops the CRLF before the dashes.
                        endPos = i - 2;
                        break;
                    }
                }

                return endPos;
            }
            catch (Exception e)
            {
                Program.WriteLogException(e);
                // 上位に返却
                throw e;
            }
        }

        /// <summary>
        /// 取得データをファイルに保存して完了メッセージを返却
        /// </summary>
        /// <param name="writeBytes"></param>
        /// <param name="settingParam"></param>
        /// <param name="scannerInfo"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private string CreateFile(byte[] writeBytes, ExportScannerSettingParam settingParam, ScannerInfo scannerInfo)
        {
            try
            {
                // Naming follows the job export: IPv4 if it is longer than one character,
                // otherwise IPv6, and the serial number is preferred over the device name for the
                // suffix.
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

                // The name uses the same IP/serial pattern as the job export, with a 24-hour "HH"
                // timestamp; on a name clash, the existing file is overwritten.
                settingParam.OutputFileName = Utility.Dir.TranslateToSafeFileName(string.Format("LOG_{0}{1}_{2}.zip", ip, serial, DateTime.Now.ToString("yyyyMMddHHmmss")));
                // OutputFileName is written back into settingParam before the path is built, so
                // the caller can read the chosen name.
                string path = Path.Combine(settingParam.OutputPath, settingParam.OutputFileName);

                File.WriteAllBytes(path, writeBytes);
                return string.Format("{0} :  {1}: {2}", DRScannerAdministrationTool.Properties.Resources.MSG_task_completed, DRScannerAdministrationTool.Properties.Resources.File_save_location, path);
            }
            catch (Exception exception)
            {
                Program.WriteLogException(exception);
                // 上位に返却
                throw exception;
            }

        }

        /// <summary>
        /// 取得したデータのバイナリ部分を切り出して返却
        /// </summary>
        /// <param name="responseBytes"></param>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private byte[] CreateFileBody(byte[] responseBytes, int startPos, int endPos)
        {
            try
            {
                // Copies bytes from startPos up to endPos exclusive; with the -2 applied in
                // GetBinaryDataEndPosition this is the zip content, e.g. start 300 and dashes at
                // 5302 give 5000 bytes.
                byte[] writeBytes = new byte[endPos - startPos];
                Array.Copy(responseBytes, startPos, writeBytes, 0, (endPos - startPos));

                return writeBytes;
            }
            catch (Exception e)
            {
                Program.WriteLogException(e);
                // 上位に返却
                throw e;
            }
        }


        /// <summary>
        /// 取得ファイルの処理結果(resultの値)を取得
        /// </summary>
        /// <param name="responseBytes"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private int GetResultValue(byte[] responseBytes)
        {
            try
            {
                int startPos = -1;
                for (int i = 0; i < responseBytes.Length; i++)
                {
                    // 0x7B 0x22 0x72 0x65 0x73 spell {"res, and the two preceding bytes must be CR
                    // LF, so only a JSON object that starts a line with a "res..." key matches.
                    if ((responseBytes[i] == 0x7B) && (responseBytes[i + 1] == 0x22) && (responseBytes[i + 2] == 0x72) && (responseBytes[i + 3] == 0x65) && (responseBytes[i + 4] == 0x73) && (responseBytes[i - 1] == 0x0A) && (responseBytes[i - 2] == 0x0D))
                    {
                        startPos = i;
                        break;
                    }
                }

                if (startPos < 0)
                {
                    Program.WriteLogError("ProcessExportJobsForNetworkClient GetResultValue not found startPos [result] name");
                    throw new InvalidDataException();
                }

                int curPos = -1;
                for (int i = startPos + 1; i < responseBytes.Length; i++)
                {
                    // The JSON is taken to end at the first CRLF, so it must sit on one line;
                    // curPos = i + 2 keeps the CRLF, which the parser treats as whitespace, e.g.
                    // start 100 and CR at 140 give 42 bytes.
                    if ((responseBytes[i] == 0x0D) && (responseBytes[i + 1] == 0x0A))
                    {
                        curPos = i + 2;
                        break;
                    }
                }

                if (curPos < 0)
                {
                    Program.WriteLogError("ProcessExportJobsForNetworkClient GetResultValue not found endPos");
                    throw new InvalidDataException();
                }

                // The "result" value is read as text and parsed as an integer; a missing key or a
                // non-integer value throws here.
                return int.Parse(JObject.Parse(Encoding.UTF8.GetString(responseBytes, startPos, curPos - startPos))["result"].ToString());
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
