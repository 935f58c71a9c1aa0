using System;
using System.IO;
using System.Net;
using System.Text;
using DRScannerAdministrationTool.Scanner;

namespace DRScannerAdministrationTool.ResAgentClient
{
    /// <summary>
    /// Base of the clients of the scanner agent, the HTTP service beside a USB scanner (default
    /// port 7957). Requests go to {http|https}://{IPv4, else [IPv6]}:{port}{path}, with the
    /// user name and password as credentials for Basic or Windows authentication.
    /// </summary>
    public class AgentClient
    {
        public enum HTTP_METHOD
        {
            GET,
            PUT,
            POST
        }

        /// <summary>GET: the service information and the state of the requested file; PUT: start collecting the log file.</summary>
        public const string SCANNERSERVICE_INFO_SCANNER = "/ScannerService/Info/Scanner";
        /// <summary>GET: the requested file.</summary>
        public const string SCANNERSERVICE_INFO_SCANNER_FILE = "/ScannerService/Info/Scanner/File";
        /// <summary>PUT: request a settings file ({0} type, {1} subtype).</summary>
        public const string SCANNERSERVICE_INFO_SCANNER_TYPE_SUBTYPE = "/ScannerService/Info/Scanner/{0}/{1}";
        /// <summary>PUT: send a file in one request ({0} type, {1} subtype).</summary>
        public const string SCANNERSERVICE_UPDATE_TYPE_SUBTYPE = "/ScannerService/Update/{0}/{1}";
        /// <summary>POST: announce a file, which gives its FileID; PUT /{FileID}: send a range of it.</summary>
        public const string SCANNERSERVICE_UPDATE_RESUMABLE = "/ScannerService/Update/Resumable";

        public string CreateRequestURL(ScannerInfo scannerInfo, string path)
        {
            string host = scannerInfo.IPv4.Length > 1 ? scannerInfo.IPv4 : "[" + scannerInfo.IPv6 + "]";
            string scheme = scannerInfo.Protocol == ScannerInfo.PROTOCOL.HTTP ? "http" : "https";
            return string.Format("{0}://{1}:{2}{3}", scheme, host, scannerInfo.PortNumber, path);
        }

        private HttpWebRequest CreateRequest(string url, HTTP_METHOD method, ScannerInfo scannerInfo)
        {
            Program.WriteLogDebug(string.Format("{0} {1}", method, url));
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method.ToString();
            request.Timeout = 60000;
            request.Accept = "application/json";
            if (scannerInfo.AuthMethod == ScannerInfo.AUTH_METHOD.BASIC || scannerInfo.AuthMethod == ScannerInfo.AUTH_METHOD.WINDOWS)
            {
                request.PreAuthenticate = true;
                request.Credentials = new NetworkCredential(scannerInfo.UserName, scannerInfo.Password);
            }
            return request;
        }

        public string GETRequest(string url, ScannerInfo scannerInfo)
        {
            return ReadResponseData(CreateRequest(url, HTTP_METHOD.GET, scannerInfo));
        }

        /// <summary>
        /// Writes the reply's body to filePath.
        /// </summary>
        public void GETRequestForZip(string url, ScannerInfo scannerInfo, string filePath)
        {
            using (HttpWebResponse response = (HttpWebResponse)CreateRequest(url, HTTP_METHOD.GET, scannerInfo).GetResponse())
            using (Stream responseStream = response.GetResponseStream())
            using (FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                responseStream.CopyTo(file);
            }
        }

        public string PUTRequest(string url, ScannerInfo scannerInfo)
        {
            HttpWebRequest request = CreateRequest(url, HTTP_METHOD.PUT, scannerInfo);
            request.ContentLength = 0;
            return ReadResponseData(request);
        }

        /// <summary>
        /// Sends the file's bytes; an .exe goes as application/octet-stream, anything else as a zip.
        /// </summary>
        public string PUTRequest(string url, byte[] body, string fileName, ScannerInfo scannerInfo)
        {
            HttpWebRequest request = CreateRequest(url, HTTP_METHOD.PUT, scannerInfo);
            request.ContentType = Path.GetExtension(fileName).ToLower() == ".exe" ? "application/octet-stream" : "application/zip";
            request.ContentLength = body.Length;
            using (Stream st = request.GetRequestStream())
            {
                st.Write(body, 0, body.Length);
            }
            return ReadResponseData(request);
        }

        /// <summary>
        /// Sends the prepared request and returns the reply's body as text.
        /// </summary>
        public string ReadResponseData(HttpWebRequest request)
        {
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                string body = reader.ReadToEnd();
                Program.WriteLogDebug("Response : " + body);
                return body;
            }
        }
    }
}
