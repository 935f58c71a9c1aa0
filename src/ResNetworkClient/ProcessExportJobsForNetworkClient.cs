/*
 * Downloads the job file from a scanner and saves the embedded binary as a zip. GetJobsFIle opens
 * a session, GETs the job resource and buffers the whole multipart response in memory.
 * GetResultValue then finds the first part, parses its JSON "result" and reports where that part
 * ends, and GetBoundary starts from that offset to locate the next part's body. CreateFileBody
 * slices those bytes and CreateFile writes them under a generated name. Each helper logs an
 * exception and rethrows it to GetJobsFIle, which logs it again and rethrows it to its caller.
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
    /// Job情報出力 for NetWorkClient
    /// </summary>
    public class ProcessExportJobsForNetworkClient : NetworkClient
    {
        /// <summary>
        /// 実行処理
        /// </summary>
        /// <param name="scannerInfo"></param>
        /// <param name="settingParam"></param>
        /// <exception cref="Exception"></exception>
        public string GetJobsFIle(ScannerInfo scannerInfo, ExportScannerSettingParam settingParam)
        {
            try
            {
                Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);

                // The token is needed to open the session, and the resulting session ID travels in
                // the request URL.
                var token = GetToken(scannerInfo);
                var sid = CreateSessionID(scannerInfo, token);
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(CreateRequestURL(scannerInfo, JOBS_FILE, sid));
                httpWebRequest.Method = HTTP_METHOD.GET.ToString();
                httpWebRequest.ContentType = "";
                httpWebRequest.Accept = "";
                // 60000 ms limits GetResponse to 60 seconds; Expect100Continue false means no
                // "Expect: 100-continue" header is sent.
                httpWebRequest.Timeout = 60000;
                httpWebRequest.ServicePoint.Expect100Continue = false;
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    string bodyStartToken = "multipart/form-data; boundary=";
                    // The boundary is whatever follows the fixed prefix length, e.g.
                    // "multipart/form-data; boundary=abc" gives "abc"; the prefix text itself is
                    // not compared, and a Content-Type shorter than the prefix makes Substring
                    // throw.
                    string boundary = httpWebResponse.ContentType.Substring(bodyStartToken.Length);
                    using (Stream responseStream = httpWebResponse.GetResponseStream())
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        // The response is fully buffered because every later step indexes
                        // positions within one byte array.
                        WriteResponseData(responseStream, memoryStream);
                        byte[] responseBytes = memoryStream.ToArray();
                        int resultEndPosition = -1;
                        // resultEndPosition comes back as the offset of the CRLF before the
                        // delimiter that follows the result part.
                        int result = GetResultValue(responseBytes, boundary, ref resultEndPosition);
                        // A nonzero result stops here with a NetworkClinetException carrying the
                        // code and its text, before any file is written.
                        if (result != 0)
                        {
                            throw new NetworkClinetException(ConvertErrorCodeToString(result), result);
                        }
                        int binaryStartPosition = 0;
                        int binaryEndPosition = 0;
                        // Scanning resumes at resultEndPosition, so the first delimiter found is
                        // the one opening the file part; only the two ref positions are used, not
                        // the return value.
                        GetBoundary(responseBytes, boundary, resultEndPosition, ref binaryStartPosition, ref binaryEndPosition);
                        byte[] writeBytes = CreateFileBody(responseBytes, binaryStartPosition, binaryEndPosition);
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
                // 10485760 is 10 × 1024 × 1024 bytes; each Read fills up to that much, and the
                // loop ends when Read returns 0 at end of stream, whose zero-length Write adds
                // nothing.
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
                // A value counts as present only when it is longer than one character; otherwise
                // the IPv6 address is used.
                var ip = scannerInfo.IPv4.Length > 1 ? scannerInfo.IPv4 : scannerInfo.IPv6;
                var serial = "";
                // The serial number is preferred, then the device name; with neither, the name has
                // no suffix. With serial AB1 the name is JOB_<ip>_AB1_<timestamp>.zip before
                // TranslateToSafeFileName.
                if (scannerInfo.SerialNumber.Length > 1)
                {
                    serial = "_" + scannerInfo.SerialNumber;
                }
                else if (scannerInfo.DeviceName.Length > 1)
                {
                    serial = "_" + scannerInfo.DeviceName;
                }

                // "HH" is the 24-hour clock, so 09:05:00 gives ...090500.zip and 21:05:00 gives
                // ...210500.zip. An existing file with that name is overwritten by WriteAllBytes.
                settingParam.OutputFileName = Utility.Dir.TranslateToSafeFileName(string.Format("JOB_{0}{1}_{2}.zip", ip, serial, DateTime.Now.ToString("yyyyMMddHHmmss")));
                // The chosen name is stored back in settingParam, so the caller can read it after
                // the call.
                string path = Path.Combine(settingParam.OutputPath, settingParam.OutputFileName);

                File.WriteAllBytes(path, writeBytes);
                // The returned text pairs the completion and save-location resources with the full
                // path.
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
                // The slice covers bytes from startPos up to but not including endPos, e.g.
                // positions 200 and 1200 give a 1000-byte file; an endPos below startPos makes the
                // array allocation throw.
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
        /// <param name="Boundary"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private int GetResultValue(byte[] responseBytes, string Boundary, ref int endPosition)
        {
            try
            {
                int startPos = -1;
                // Multipart delimiter lines are "--" followed by the boundary, so this byte
                // sequence is what each scan below matches.
                string tmpBoundary = string.Format("--{0}", Boundary);
                byte[] tmpBoundaryByte = Encoding.UTF8.GetBytes(tmpBoundary);
                // Byte-by-byte search: at each offset the first byte is checked, then the
                // remaining delimiter bytes in turn, and b stays true only on a full match.
                for (int i = 0; i < responseBytes.Length; i++)
                {
                    bool b = true;
                    int j = 0;
                    if (responseBytes[i] == tmpBoundaryByte[j])
                    {
                        j = 1;
                        for (; j < tmpBoundaryByte.Length; j++)
                        {
                            if (responseBytes[i + j] != tmpBoundaryByte[j])
                            {
                                b = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        b = false;
                    }

                    if (b)
                    {
                        // Adding the delimiter length and 2 skips the delimiter and the CRLF that
                        // ends its line, e.g. boundary "abc" found at offset 0 gives startPos 7.
                        startPos = i + tmpBoundaryByte.Length + 2;
                        break;
                    }
                }

                if (startPos < 0)
                {
                    Program.WriteLogError("ProcessExportJobsForNetworkClient GetResultValue not found startPos [result] name");
                    throw new InvalidDataException();
                }

                int tmpPos = -1;
                // The first CR LF CR LF sequence marks the end of the part's header lines, so
                // tmpPos is the first byte of the part body, e.g. a match at 40 gives 44.
                for (int i = startPos + 1; i < responseBytes.Length; i++)
                {
                    if ((responseBytes[i] == 0x0D) && (responseBytes[i + 1] == 0x0A) && (responseBytes[i + 2] == 0x0D) && (responseBytes[i + 3] == 0x0A))
                    {
                        tmpPos = i + 4;
                        break;
                    }
                }
                if (tmpPos < 0)
                {
                    Program.WriteLogError("ProcessExportJobsForNetworkClient GetResultValue not found curPos [result] name");
                    throw new InvalidDataException();
                }

                startPos = tmpPos;

                int curPos = -1;
                // The next delimiter ends the result part; subtracting 2 leaves out the CRLF that
                // precedes it.
                for (int i = startPos; i < responseBytes.Length; i++)
                {
                    bool b = true;
                    int j = 0;
                    if (responseBytes[i] == tmpBoundaryByte[j])
                    {
                        j = 1;
                        for (; j < tmpBoundaryByte.Length; j++)
                        {
                            if (responseBytes[i + j] != tmpBoundaryByte[j])
                            {
                                b = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        b = false;
                    }

                    if (b)
                    {
                        curPos = i - 2;
                        break;
                    }
                }

                if (curPos < 0)
                {
                    Program.WriteLogError("ProcessExportJobsForNetworkClient GetResultValue not found endPos");
                    throw new InvalidDataException();
                }

                // Bytes from startPos up to curPos are decoded as UTF-8 JSON; a missing "result"
                // property or a non-integer value makes this line throw.
                int result = int.Parse(JObject.Parse(Encoding.UTF8.GetString(responseBytes, startPos, curPos - startPos))["result"].ToString());
                // endPosition is set only on success and points at the CRLF before the second
                // delimiter, which is where GetBoundary begins its search.
                endPosition = curPos;

                return result;
            }
            catch (Exception e)
            {
                Program.WriteLogException(e);
                // 上位に返却
                throw e;
            }
        }


        /// <summary>
        /// 指定されたBoundaryのデータ境界線位置を取得
        /// </summary>
        /// <param name="responseBytes"></param>
        /// <param name="Boundary"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private int GetBoundary(byte[] responseBytes, string Boundary, int StartPos, ref int startPosData, ref int endPosData)
        {
            try
            {
                // result is never changed, so the method always returns 0; the positions are
                // delivered through the ref parameters.
                int result = 0;

                int startPos = -1;
                string tmpBoundary = string.Format("--{0}", Boundary);
                byte[] tmpBoundaryByte = Encoding.UTF8.GetBytes(tmpBoundary);
                // Starting at StartPos, the first delimiter found is the one right after the
                // result part, because StartPos sits on the CRLF just before it.
                for (int i = StartPos; i < responseBytes.Length; i++)
                {
                    bool b = true;
                    int j = 0;
                    if (responseBytes[i] == tmpBoundaryByte[j])
                    {
                        j = 1;
                        for (; j < tmpBoundaryByte.Length; j++)
                        {
                            if (responseBytes[i + j] != tmpBoundaryByte[j])
                            {
                                b = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        b = false;
                    }

                    if (b)
                    {
                        // Same arithmetic as in GetResultValue: skip the delimiter and the CRLF
                        // after it.
                        startPos = i + tmpBoundaryByte.Length + 2;
                        break;
                    }
                }

                if (startPos < 0)
                {
                    Program.WriteLogError("ProcessExportJobsForNetworkClient GetResultValue not found startPos [result] name");
                    throw new InvalidDataException();
                }
                int tmpPos = -1;
                for (int i = startPos + 1; i < responseBytes.Length; i++)
                {
                    if ((responseBytes[i] == 0x0D) && (responseBytes[i + 1] == 0x0A) && (responseBytes[i + 2] == 0x0D) && (responseBytes[i + 3] == 0x0A))
                    {
                        tmpPos = i + 4;
                        break;
                    }
                }
                if (tmpPos < 0)
                {
                    Program.WriteLogError("ProcessExportJobsForNetworkClient GetResultValue not found curPos [result] name");
                    throw new InvalidDataException();
                }

                // startPosData is the first byte of the file content, just past the part's blank
                // line.
                startPosData = tmpPos;

                int curPos = -1;
                for (int i = startPosData; i < responseBytes.Length; i++)
                {
                    bool b = true;
                    int j = 0;
                    if (responseBytes[i] == tmpBoundaryByte[j])
                    {
                        j = 1;
                        for (; j < tmpBoundaryByte.Length; j++)
                        {
                            if (responseBytes[i + j] != tmpBoundaryByte[j])
                            {
                                b = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        b = false;
                    }

                    if (b)
                    {
                        // The closing delimiter "--boundary--" also begins with "--boundary", so
                        // it matches here; minus 2 drops the CRLF, so the slice ends on the file's
                        // last byte.
                        curPos = i - 2;
                        break;
                    }
                }

                if (curPos < 0)
                {
                    Program.WriteLogError("ProcessExportJobsForNetworkClient GetResultValue not found endPos");
                    throw new InvalidDataException();
                }

                endPosData = curPos;

                return result;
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
