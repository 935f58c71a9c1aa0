/*
 * Builds URLs for the LAN scanner's web API and sends requests through HttpWebRequest, returning
 * each reply body as text. Login follows a fixed order: GetToken, then CreateSessionID with that
 * token. The resulting sid goes to CreateRequestURL for later calls, and DeleteSessionID ends the
 * session. CheckResult turns a nonzero "result" into NetworkClinetException carrying the code, so
 * each session method either returns its value or throws.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using DRScannerAdministrationTool.Scanner;
using Newtonsoft.Json.Linq;

namespace DRScannerAdministrationTool.ResNetworkClient
{
    /// <summary>
    /// Base of the LAN scanner's web API clients. Every request goes to
    /// {http|https}://{IPv4, else [IPv6]}:{port}/api/{resource}, the session ID as the query
    /// parameter "sid". Replies are JSON with "result" ("0" is success) and "info".
    /// Login: GET token, then POST session with the SHA-256 of token + password; PUT session
    /// with the sid ends it.
    /// </summary>
    public class NetworkClient
    {
        public enum HTTP_METHOD
        {
            GET,
            PUT,
            POST
        }

        /// <summary>
        /// These resource names are appended after "/api/"; for example, NETWORK_V4 gives
        /// {base}/api/network/v4.
        /// </summary>
        public const string TOKEN = "token";
        public const string SESSION = "session";
        public const string SETTING = "setting";
        public const string HARDWARE = "hardware";
        public const string DEVICE = "device";
        public const string SCANCOUNT = "scancount";
        public const string ROLLER = "roller";
        public const string VERSION = "version";
        public const string NETWORK_V4 = "network/v4";
        public const string NETWORK_V6 = "network/v6";
        public const string JOBS_FILE = "jobs/file";
        public const string LOG_FILE = "log/file";
        public const string VERSIONUP = "versionup";
        public const string CERT_ROOT_FILES = "cert/root/files";
        public const string CERT_SERVER_FILES = "cert/server/files";

        /// <summary>
        /// CreateRequestURLForLocalize appends the language straight after this prefix, so the
        /// trailing slash is needed: "ja" gives {base}/api/localize/ja.
        /// </summary>
        protected string localizePath = "/api/localize/";

        /// <summary>
        /// The scanner's base address, e.g. http://192.0.2.1:80 or http://[fd00::2]:80.
        /// </summary>
        private static string BaseURL(ScannerInfo scannerInfo)
        {
            // An IPv4 value of length 0 or 1 counts as absent. IPv6 is then wrapped in brackets,
            // as URL syntax requires for an address with colons.
            string host = scannerInfo.IPv4.Length > 1 ? scannerInfo.IPv4 : "[" + scannerInfo.IPv6 + "]";
            string scheme = scannerInfo.Protocol == ScannerInfo.PROTOCOL.HTTP ? "http" : "https";
            return string.Format("{0}://{1}:{2}", scheme, host, scannerInfo.PortNumber);
        }

        public string CreateRequestURL(ScannerInfo scannerInfo, string resource, string sid = null)
        {
            string url = BaseURL(scannerInfo) + "/api/" + resource;
            // The sid is escaped so that characters such as + or / survive in the query string. A
            // null or empty sid leaves the URL without a query.
            return string.IsNullOrEmpty(sid) ? url : url + "?sid=" + Uri.EscapeDataString(sid);
        }

        public string CreateRequestURLForLocalize(ScannerInfo scannerInfo, string language)
        {
            return BaseURL(scannerInfo) + localizePath + language;
        }

        /// <summary>
        /// スキャナーにトークンを要求
        /// </summary>
        public string GetToken(ScannerInfo scannerInfo)
        {
            Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
            // The token request carries no session. GETRequest passes an empty content type, so no
            // Content-Type header is set.
            return (string)CheckResult(GETRequest(CreateRequestURL(scannerInfo, TOKEN), ""))["token"];
        }

        /// <summary>
        /// セッション要求 (login with the scanner password)
        /// </summary>
        public string CreateSessionID(ScannerInfo scannerInfo, string token)
        {
            Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
            // The body holds the token and the hash of token followed by password, not the
            // password text itself.
            JObject body = new JObject
            {
                ["token"] = token,
                ["password"] = DRSHA256.ToSHA256String(token + scannerInfo.Password),
            };
            string res = Request(CreateRequestURL(scannerInfo, SESSION), HTTP_METHOD.POST, Encoding.UTF8.GetBytes(body.ToString()), scannerInfo);
            return (string)CheckResult(res)["sid"];
        }

        /// <summary>
        /// セッション削除
        /// </summary>
        public void DeleteSessionID(ScannerInfo scannerInfo, string sid)
        {
            Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
            JObject body = new JObject { ["sid"] = sid };
            // The session is ended with the sid in the JSON body rather than in the query; a
            // nonzero result throws.
            CheckResult(PUTRequest(CreateRequestURL(scannerInfo, SESSION), Encoding.UTF8.GetBytes(body.ToString()), scannerInfo));
        }

        public string GETRequest(string url, string contentType)
        {
            // Request never reads its scannerInfo argument, so passing null here has no effect.
            return Request(url, HTTP_METHOD.GET, null, null, contentType);
        }

        public string PUTRequest(string url, byte[] body, ScannerInfo scannerInfo)
        {
            return Request(url, HTTP_METHOD.PUT, body, scannerInfo);
        }

        public string ConvertErrorCodeToString(int errorCode)
        {
            return string.Format("{0} (result = {1})", Properties.Resources.MSG_error, errorCode);
        }

        /// <summary>
        /// The reply as JSON, or a NetworkClinetException for a result other than "0".
        /// </summary>
        private JObject CheckResult(string response)
        {
            JObject jRes = JObject.Parse(response);
            // A missing or non-numeric "result" makes this line throw a parsing or null exception
            // rather than NetworkClinetException.
            int result = int.Parse(jRes["result"].ToString());
            if (result != 0)
            {
                throw new NetworkClinetException(ConvertErrorCodeToString(result), result);
            }
            return jRes;
        }

        private string Request(string url, HTTP_METHOD method, byte[] body, ScannerInfo scannerInfo, string contentType = "application/json")
        {
            // The query is cut off before logging, which keeps the sid out of the debug log.
            Program.WriteLogDebug(string.Format("{0} {1}", method, url.Split('?')[0]));
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method.ToString();
            request.Timeout = 60000;
            if (!string.IsNullOrEmpty(contentType))
            {
                request.ContentType = contentType;
            }
            // GET calls pass a null body, so they get no ContentLength and no request stream. When
            // a body is present, it must be written before GetResponse sends the request.
            if (body != null)
            {
                request.ContentLength = body.Length;
                using (Stream st = request.GetRequestStream())
                {
                    st.Write(body, 0, body.Length);
                }
            }
            // An HTTP error status makes GetResponse throw WebException. A successful reply's body
            // is decoded as UTF-8.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }

    /// <summary>
    /// The scanner's reply carried a result other than success.
    /// </summary>
    public class NetworkClinetException : Exception
    {
        /// <summary>
        /// This is the scanner's own result value; for example, result 3 produces the message
        /// "{MSG_error} (result = 3)".
        /// </summary>
        public int ErrorCode { get; }

        public NetworkClinetException(string message, int errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}
