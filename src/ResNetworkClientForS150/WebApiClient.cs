/*
 * Finds scanners on the local network by multicasting a query and parsing the text replies, and
 * talks to a scanner's web API over HTTP. GetHostList drives discovery: Send builds the query with
 * SetMulticastDnsQuery and sends it on the interface picked by GetIpAddress, then Receive listens
 * on the same group and port and merges replies into a list the caller owns. All HTTP methods
 * share one static HttpClient, so its Origin header and timeout, together with the process-wide
 * certificate callback set in the constructor, affect every instance. Callers set ServerUrl (and
 * EndodedCont for a form POST) before a request; text results come back through RespBodyStr, and
 * errors through ExceptionErrorStr or an integer code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using DRScannerAdministrationTool.ResNetworkClientForS150;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DRScannerAdministrationTool.ResNetworkClientForS150
{
    public class WebApiClient
    {
        /// <summary>
        /// Shared by every instance and every request. Default headers and Timeout set through it
        /// apply to all callers, which is why the constructor checks for an existing Origin header
        /// before adding one.
        /// </summary>
        private static HttpClient client = new HttpClient();

        /// <summary>
        /// Multicast group address and UDP port that both Send and Receive use in GetHostList. The
        /// constructor fixes them and nothing else changes them.
        /// </summary>
        private string FmDnsIp;
        private int FmDnsPort;

        /// <summary>
        /// Target of every HTTP method. It must be set before calling POST, GET, Restore, Register
        /// or DeleteJob.
        /// </summary>
        public Uri ServerUrl { get; set; }
        /// <summary>
        /// Body of the last text response, decoded as UTF-8. Each request resets it to null first,
        /// so it stays null after a failure or an empty body. GET with a file name always leaves it
        /// null.
        /// </summary>
        public string RespBodyStr { get; set; }

        /// <summary>
        /// Fixes the discovery group and port, then configures process-wide and shared-client
        /// settings. Host resolution in GetIpAddress is not caught here, so a resolution failure
        /// throws out of the constructor.
        /// </summary>
        public WebApiClient( )
        {
            this.FmDnsIp = "224.0.0.251";
            this.FmDnsPort = 5353;
            // Both settings live on ServicePointManager and are process-wide, so creating any
            // instance changes them for the whole application.
            System.Net.ServicePointManager.Expect100Continue = false;
            ServicePointManager.ServerCertificateValidationCallback = OnRemoteCertificateValidationCallback;
            // The header is added once per process. A later instance finds it already on the
            // shared client and keeps the first value.
            if (!client.DefaultRequestHeaders.Contains("Origin"))
            {
                // The Origin value is the local host's preferred address from GetIpAddress,
                // written as plain address text such as 192.168.0.5.
                IPAddress ipAddress = GetIpAddress(string.Empty);
                var sendHostRemote = ipAddress.ToString();
                client.DefaultRequestHeaders.Add("Origin", sendHostRemote);
            }
        }
        ~WebApiClient()
        {
            
        }

        /// <summary>
        /// Accepts a server certificate only when the platform reports no policy errors at all, for
        /// example no name mismatch and no untrusted chain.
        /// </summary>
        private bool OnRemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        private System.Net.IPAddress GetIpAddress(string hostname)
        {
            IPAddress[] retAddr = Dns.GetHostEntry(hostname).AddressList;
            IPAddress retAddress = System.Net.IPAddress.None;
            for (int i = 0; i < retAddr.Length; i++)
            {
                if (System.Net.Sockets.AddressFamily.InterNetwork == retAddr[i].AddressFamily)
                {
                    return retAddr[i];
                }
                // Only the first IPv6 address is kept, because retAddress stops matching None once
                // it has been assigned.
                if ((System.Net.Sockets.AddressFamily.InterNetworkV6 == retAddr[i].AddressFamily) && (System.Net.IPAddress.None == retAddress))
                {
                    retAddress = retAddr[i];
                }
            }
            return retAddress;
        }

        /// <summary>
        /// Reverse-resolves an address text to a host name. Any failure, including a malformed or
        /// null argument, yields an empty string rather than an exception.
        /// </summary>
        private string GetHostName(string ip)
        {
            string retName = "";
            try
            {
                IPHostEntry host = System.Net.Dns.GetHostEntry(ip);
                retName = host.HostName;
            }
            catch (System.Net.Sockets.SocketException)
            {
            }
            catch (ArgumentNullException)
            {
            }
            catch (Exception)
            {
            }
            return retName;
        }

        /// <summary>
        /// Builds the query packet as a fixed header block, then three labels, then a fixed
        /// trailing block. Each label is prefixed by a length byte that must match its UTF-8 byte
        /// count (8, 4 and 5 here). Changing a label's text without changing its prefix corrupts
        /// the packet.
        /// </summary>
        private byte[] SetMulticastDnsQuery()
        {
            byte[] firstBytes = new byte[] {
                0x00, 0x00, 0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
            };
            {
                string service = "_scanner";
                byte[] serviceLen = new byte[]{ 0x08 };
                byte[] servicebyte = Encoding.UTF8.GetBytes(service);
                byte[] servicelist = serviceLen.Concat(servicebyte).ToArray();


                string tcp = "_tcp";
                byte[] tcpLen = new byte[] { 0x04 };
                byte[] tcpbyte = Encoding.UTF8.GetBytes(tcp);
                byte[] tcplist = tcpLen.Concat(tcpbyte).ToArray();


                string local = "local";
                byte[] localLen = new byte[] { 0x05 };
                byte[] localbyte = Encoding.UTF8.GetBytes(local);
                byte[] locallist = localLen.Concat(localbyte).ToArray();



                byte[] lastBytes = new byte[] {
                    0x00, 0x00, 0x0c, 0x00, 0x01
                };
                // The order must stay header, service label, protocol label, domain label,
                // trailing bytes. The packet is 12 + 9 + 5 + 6 + 5 = 37 bytes.
                return firstBytes.Concat(servicelist).Concat(tcplist).Concat(locallist).Concat(lastBytes).ToArray();
            }
        }

        /// <summary>
        /// Runs one discovery round: it sends a query and collects replies only if sending
        /// succeeded. The list is updated in place and carries over between calls, so Receive
        /// refreshes, keeps or prunes entries found earlier. Returns false when sending fails or
        /// when receiving ends with any error other than a timeout.
        /// </summary>
        public bool GetHostList(List<ScannerData> scannerList)
        {
            bool ret = this.Send(FmDnsIp, FmDnsPort);
            if (ret)
            {
                ret = this.Receive(FmDnsIp, FmDnsPort, scannerList);
            }
            return ret;
        }

        /// <summary>
        /// Sends the query once to the multicast group. Returns true only if SendTo completes; any
        /// exception is swallowed and reported as false.
        /// </summary>
        private bool Send(string ip, int port)
        {
            Socket fmDns = null;
            bool retBool = false;
            try
            {
                fmDns = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP);
                System.Net.IPAddress multicastAddress = System.Net.IPAddress.Parse(ip);
                // The outgoing interface is whichever address GetIpAddress prefers. On a host with
                // several IPv4 addresses, the query leaves through the first one that resolution
                // lists.
                System.Net.IPAddress interfaceAddress = GetIpAddress(string.Empty);

            

                MulticastOption mcastOption = new MulticastOption(multicastAddress, interfaceAddress);
                fmDns.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, mcastOption);

                fmDns.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, interfaceAddress.GetAddressBytes());

                // A time-to-live of 1 keeps the datagram on the local network segment, because
                // routers do not forward it.
                fmDns.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 1);

                fmDns.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                IPEndPoint ipEnd = new IPEndPoint(multicastAddress, port);
                byte[] dat = SetMulticastDnsQuery();
                fmDns.SendTo(dat, dat.Length, SocketFlags.None, ipEnd);

                // Closing and nulling here means the close after the catch blocks runs only when
                // an exception left the socket open.
                fmDns.Close();
                fmDns = null;
                retBool = true;
            }
            catch (System.Net.Sockets.SocketException)
            {
            }
            catch (Exception)
            {
            }
            if (null != fmDns)
            {
                fmDns.Close();
            }
            return retBool;
        }

        /// <summary>
        /// Listens on the multicast group. It merges each reply that carries the serial, model,
        /// device and MAC markers into scannerList, keyed by the text model:device:serial.
        /// Listening stops after about 3 seconds of accumulated receive-and-parse time, or when no
        /// datagram arrives for 3 seconds; both count as success.
        /// </summary>
        private bool Receive(string ip, int port, List<ScannerData> scannerList)
        {
            Socket fmDns = null;
            bool retBool = false;
            try
            {
                fmDns = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // Replies are read into a 512-byte buffer, so at most the first 512 bytes of a
                // reply can be parsed.
                byte[] dat = new byte[512];

                string scannerNameNum = "mdl=CANON ";
                string scannerType = "device=";
                string scannerMacAddress = "ethaddr=";
                string scannerSerialNumber = "SERIAL=";
                // Milliseconds accumulated by the stopwatch across loop passes, compared with the
                // 3000 ms budget below.
                long BUSY_WAIT_TIME = 0;
                


                System.Net.IPAddress any = System.Net.IPAddress.Any;
                IPEndPoint ipEnd = new IPEndPoint(any, port);
                EndPoint remote = ipEnd;
                // Address reuse must be enabled before Bind so the port can be shared with other
                // listeners on it.
                fmDns.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);                
                // After 3000 ms without a datagram, ReceiveFrom throws a SocketException with
                // TimedOut. The catch below treats that as the normal end of listening.
                fmDns.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 3000);
                fmDns.Bind(ipEnd);	// ソケットに割り当てる
                System.Net.IPAddress multicastAddress = System.Net.IPAddress.Parse(ip);
                // Joining the group lets datagrams sent to the group reach this socket. The bind
                // to Any already admits datagrams addressed to this host on that port.
                fmDns.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(multicastAddress, System.Net.IPAddress.Any));

                Stopwatch sw = new Stopwatch();
                sw.Start();

                while (true)
                {
                    // remote is overwritten with the sender's endpoint, which later supplies the
                    // scanner's IP address.
                    int dataSize = fmDns.ReceiveFrom(dat, dat.Length, SocketFlags.None, ref remote);

                    // Only the received bytes are decoded. The buffer is reused, and bytes past
                    // dataSize from a longer earlier datagram are ignored.
                    string ret = Encoding.UTF8.GetString(dat, 0, dataSize);

                    int scannerNameNumIndex = ret.IndexOf(scannerNameNum);
                    int scannerSerialNumIndex = ret.IndexOf(scannerSerialNumber);
                    // A reply without the serial marker is ignored entirely, even if it carries
                    // the other markers. The serial is taken as exactly 8 characters after its
                    // marker, so a reply that ends sooner throws, and the general catch ends the
                    // search with false.
                    if (0 <= scannerSerialNumIndex)
                    {
                        //シリアルナンバーが必要な機種用に追加
                        string scannerSerialNum = ret.Substring(scannerSerialNumIndex + scannerSerialNumber.Length, 8);
                        if (0 <= scannerNameNumIndex)
                        {
                            int scannerNameNumPos = scannerNameNumIndex + scannerNameNum.Length;
                            int endPos1 = ret.IndexOf(scannerType, scannerNameNumPos);
                            if (0 <= endPos1)
                            {
                                // The model text runs from just after the model marker up to the
                                // device marker, minus one character, which drops the separator
                                // before the marker. For example, with the model text starting at
                                // 20 and the device marker at 26, the length is 26 - 21 = 5, which
                                // takes characters 20 to 24 and skips the one at 25.
                                string scannerModelNameNum = ret.Substring(scannerNameNumPos, endPos1 - (scannerNameNumPos + 1));
                                int scannerModelStartPos = endPos1 + scannerType.Length;
                                int scannerMacAddressLen = ret.IndexOf(scannerMacAddress, scannerModelStartPos);
                                // The MAC marker only marks where the device text ends; its value
                                // is not stored. The same minus-one rule drops the separator
                                // before it.
                                if (0 < scannerMacAddressLen)
                                {
                                    string scannerModelName = ret.Substring(scannerModelStartPos, scannerMacAddressLen - (scannerModelStartPos + 1));
                                    //モジュール番号とデバイス名を連結する。
                                    string newScannerName = scannerModelNameNum + ":" + scannerModelName + ":" + scannerSerialNum;
                                    // A scanner already in the list only has its last-seen time
                                    // refreshed. Its stored IP address is kept even if this reply
                                    // came from another address.
                                    if (scannerList.Exists(x => x.scannerName == newScannerName))
                                    {
                                        int updateTime = scannerList.FindIndex(x => x.scannerName == newScannerName);
                                        scannerList[updateTime].time = DateTime.Now;
                                    }
                                    else
                                    {
                                        ScannerData scanner = new ScannerData();
                                        scanner.scannerName = newScannerName;
                                        // The address comes from the endpoint that ReceiveFrom
                                        // filled in, so it is where the reply was sent from, not
                                        // something parsed from the text.
                                        scanner.scannerIp = ((IPEndPoint)remote).Address.ToString();
                                        scanner.time = DateTime.Now;
                                        scannerList.Add(scanner);
                                    }
                                }
                            }
                        }
                    }

                    ret = string.Empty;
                    // Only time spent waiting for and parsing datagrams counts, because the
                    // stopwatch is stopped before pruning and restarted after it. For example,
                    // passes lasting 1200, 700 and 1200 ms reach 3100 ms, so the loop ends right
                    // after the third reply is merged.
                    sw.Stop();
                    BUSY_WAIT_TIME += sw.ElapsedMilliseconds;

                    // When the budget is reached the loop exits before pruning, so pruning is
                    // skipped on that final pass.
                    if (BUSY_WAIT_TIME >= 3000)
                    {
                        break;
                    }
                    // Drops entries not seen for more than 30 seconds. Decrementing cnt after
                    // RemoveAt re-checks the index the next entry has shifted into. For a list A,
                    // B, C with B stale: B is removed at index 1, cnt drops back to 0, and the
                    // next pass checks C at index 1.
                    for (int cnt=0; cnt< scannerList.Count; cnt++)
                    {
                        if((DateTime.Now - scannerList[cnt].time).TotalSeconds>30)
                        {
                            scannerList.RemoveAt(cnt);
                            cnt--;
                        }
                    }
                    sw.Restart();
                }
                // Reached only through the time-budget break.
                retBool = true;
            }
            catch (System.Net.Sockets.SocketException se)
            {
                // No reply within the receive timeout is the normal end of the search.
                retBool = SocketError.TimedOut == se.SocketErrorCode;
            }
            catch (Exception)
            {
                // A failure that is not a socket error, such as the serial Substring running past
                // the end of a reply, ends the search with false. The finally block still closes
                // the socket, and entries merged before the failure stay in the list.
                return retBool;
            }
            finally
            {
                if (null != fmDns)
                {
                    fmDns.Close();
                }
            }
            return retBool;
        }

        /// <summary>
        /// Text of the last error from POST or GET: "ERROR = " followed by a status code name or an
        /// exception message. Success does not clear it, so it is meaningful only right after a
        /// call returned false.
        /// </summary>
        public string ExceptionErrorStr { get; set; }

        // Send HTTP POST
        public bool POST(string cookie = null)
        {

            // Posts EndodedCont to ServerUrl and stores the UTF-8 body in RespBodyStr. EndodedCont
            // must be set first, because this overload sends it as the whole request body. Any
            // status other than 200 counts as failure, including other 2xx codes. A call with one
            // string argument binds to this overload rather than the upload one, because C#
            // prefers the candidate that needs no default arguments filled in.
            try
            {
                RespBodyStr = null;
                HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, ServerUrl) { Content = EndodedCont };
                if (null != cookie)
                {
                    // The cookie goes on this request only; the shared client's default headers
                    // stay unchanged.
                    req.Headers.Add("Cookie", cookie);
                }
                // Blocking on Result wraps failures from the send in an AggregateException, which
                // a catch below unwraps.
                HttpResponseMessage rsp = client.SendAsync(req).Result;
                
                if (System.Net.HttpStatusCode.OK != rsp.StatusCode)
                {
                    ExceptionErrorStr = string.Format("ERROR = {0}", rsp.StatusCode);
                    return false;
                }
                Stream dat = rsp.Content.ReadAsStreamAsync().Result;
                // The body is read in one Read call sized from the stream's Length. An empty body
                // leaves RespBodyStr null while the method still returns true.
                if (0 < dat.Length)
                {
                    byte[] bin = new byte[dat.Length];
                    dat.Read(bin, 0, (int)dat.Length);
                    RespBodyStr = System.Text.Encoding.UTF8.GetString(bin);
                }
            }
            catch (System.Net.Http.HttpRequestException se)
            {

                ExceptionErrorStr = string.Format("ERROR = {0}", se.Message);
                return false;
            }
            catch (AggregateException e)
            {
                // Walks the InnerException chain and overwrites the message at each step, so
                // ExceptionErrorStr ends up holding the innermost exception's message.
                for (Exception ex = e; ex != null; ex = ex.InnerException)
                {                    
                    ExceptionErrorStr = string.Format("ERROR = {0}", ex.Message);
                }
                return false;
            }
            catch (OverflowException oe)
            {
                
                ExceptionErrorStr = string.Format("ERROR = {0}", oe.Message);
                return false;
            }
            catch (FormatException fe)
            {
                
                ExceptionErrorStr = string.Format("ERROR = {0}", fe.Message);
                return false;
            }
            catch (System.Exception ex)
            {
                
                ExceptionErrorStr = string.Format("ERROR = {0}", ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Form body sent by POST(cookie); set it before that call. The file-upload overload does
        /// not use it.
        /// </summary>
        public FormUrlEncodedContent EndodedCont { get; set; }
        /// <summary>
        /// Uploads one file as the single part of a multipart form, with an attachment disposition
        /// that carries only the file's name, not its directory. Both arguments must be given to
        /// reach this overload; pass null for no cookie. A missing or locked file throws from
        /// File.OpenRead, and the error is reported through ExceptionErrorStr.
        /// </summary>
        public bool POST(string fileName, string cookie = null)
        {
            try
            {
                RespBodyStr = null;
                HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, ServerUrl);
                if (null != cookie)
                {
                    req.Headers.Add("Cookie", cookie);
                }
                var formDatCont = new MultipartFormDataContent();
                var streamCont = new StreamContent(File.OpenRead(fileName));
                streamCont.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
                {
                    FileName = Path.GetFileName(fileName)
                };
                formDatCont.Add(streamCont);
                req.Content = formDatCont;
                HttpResponseMessage rsp = client.SendAsync(req).Result;
                if (HttpStatusCode.OK != rsp.StatusCode)
                {
                    ExceptionErrorStr = string.Format("ERROR = {0}", rsp.StatusCode);
                    return false;
                }
                Stream dat = rsp.Content.ReadAsStreamAsync().Result;
                if (0 < dat.Length)
                {
                    byte[] bin = new byte[dat.Length];
                    dat.Read(bin, 0, (int)dat.Length);
                    RespBodyStr = System.Text.Encoding.UTF8.GetString(bin);
                }
            }
            catch (System.Net.Http.HttpRequestException se)
            {
                ExceptionErrorStr = string.Format("ERROR = {0}", se.Message);
                return false;
            }
            catch (AggregateException e)
            {
                for (Exception ex = e; ex != null; ex = ex.InnerException)
                {
                    ExceptionErrorStr = string.Format("ERROR = {0}", ex.Message);
                }
                return false;
            }
            catch (OverflowException oe)
            {
                ExceptionErrorStr = string.Format("ERROR = {0}", oe.Message);
                return false;
            }
            catch (FormatException fe)
            {
                ExceptionErrorStr = string.Format("ERROR = {0}", fe.Message);
                return false;
            }
            catch (System.Exception ex)
            {
                ExceptionErrorStr = string.Format("ERROR = {0}", ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same flow as POST(cookie), but sends a GET with no request body and leaves the UTF-8
        /// body in RespBodyStr.
        /// </summary>
        public bool GET(string cookie = null)
        {
            try
            {
                RespBodyStr = null;
                HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, ServerUrl);
                if (null != cookie)
                {
                    req.Headers.Add("Cookie", cookie);
                }
                HttpResponseMessage rsp = client.SendAsync(req).Result;
                if (HttpStatusCode.OK != rsp.StatusCode)
                {
                    ExceptionErrorStr = string.Format("ERROR = {0}", rsp.StatusCode);
                    return false;
                }
                Stream dat = rsp.Content.ReadAsStreamAsync().Result;
                if (0 < dat.Length)
                {
                    byte[] bin = new byte[dat.Length];
                    dat.Read(bin, 0, (int)dat.Length);
                    RespBodyStr = System.Text.Encoding.UTF8.GetString(bin);
                }
            }
            catch (System.Net.Http.HttpRequestException se)
            {
                ExceptionErrorStr = string.Format("ERROR = {0}", se.Message);
                return false;
            }
            catch (AggregateException e)
            {
                for (Exception ex = e; ex != null; ex = ex.InnerException)
                {
                    ExceptionErrorStr = string.Format("ERROR = {0}", ex.Message);
                }
                return false;
            }
            catch (OverflowException oe)
            {
                ExceptionErrorStr = string.Format("ERROR = {0}", oe.Message);
                return false;
            }
            catch (FormatException fe)
            {
                ExceptionErrorStr = string.Format("ERROR = {0}", fe.Message);
                return false;
            }
            catch (System.Exception ex)
            {
                ExceptionErrorStr = string.Format("ERROR = {0}", ex.Message);
                return false;
            }
            return true;
        }
        // Send HTTP GET and receive Binary File
        public bool GET(string filename, string cookie = null)
        {
            // Downloads the response body into filename, creating or overwriting the file;
            // RespBodyStr stays null. An empty body writes no file, so an older file with that
            // name is left as it was. As with POST, a call with one string argument binds to
            // GET(cookie), so both arguments are needed here.
            try
            {
                RespBodyStr = null;
                HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, ServerUrl);
                if (null != cookie)
                {
                    req.Headers.Add("Cookie", cookie);
                }
                HttpResponseMessage rsp = client.SendAsync(req).Result;
                if (HttpStatusCode.OK != rsp.StatusCode)
                {
                    ExceptionErrorStr = string.Format("ERROR = {0}", rsp.StatusCode);
                    return false;
                }
                Stream dat = rsp.Content.ReadAsStreamAsync().Result;
                if (0 < dat.Length)
                {
                    // FileShare.None keeps other openers out until the copy finishes. The using
                    // block closes the file even if CopyTo throws.
                    using (FileStream fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        dat.CopyTo(fileStream);
                    }
                }
            }
            catch (System.Net.Http.HttpRequestException se)
            {
                ExceptionErrorStr = string.Format("ERROR = {0}", se.Message);
                return false;
            }
            catch (AggregateException e)
            {
                for (Exception ex = e; ex != null; ex = ex.InnerException)
                {
                    ExceptionErrorStr = string.Format("ERROR = {0}", ex.Message);
                }
                return false;
            }
            catch (OverflowException oe)
            {
                ExceptionErrorStr = string.Format("ERROR = {0}", oe.Message);
                return false;
            }
            catch (FormatException fe)
            {
                ExceptionErrorStr = string.Format("ERROR = {0}", fe.Message);
                return false;
            }
            catch (System.Exception ex)
            {
                ExceptionErrorStr = string.Format("ERROR = {0}", ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Sets the timeout in milliseconds on the shared client, so it applies to every instance.
        /// HttpClient throws InvalidOperationException for a Timeout change after it has started a
        /// request, and nothing here catches that, so this must run before the process's first
        /// request.
        /// </summary>
        public void SetTimeout(double val)
        {
            client.Timeout = TimeSpan.FromMilliseconds(val);
        }

        /// <summary>
        /// Asks the server for its stored jobs with a PUT body of get_only = 1 and the job
        /// password, and returns them through jobs. Returns 0 on success and 1 on an HTTP, parse or
        /// transport failure or a nonzero internal_code. A result of -1 gives 0x15, -2 gives -2,
        /// and any other result value is returned as it is.
        /// </summary>
        public int Restore(string ScannerPW, ref object jobs)
        {
            int retInternalCode = 0;
            try
            {
                RespBodyStr = null;
                dynamic parameter = new DynamicJson();                               
                parameter.get_only = 1;
                parameter.job_password = ScannerPW;

                var StringCont = new StringContent(parameter.ToString(), Encoding.UTF8, @"application/json");
                HttpResponseMessage rsp = client.PutAsync(ServerUrl, StringCont).Result;

                if (HttpStatusCode.OK != rsp.StatusCode)
                {
                    Program.WriteLogError(String.Format("Restore client.PutAsync StatusCode:{0}", rsp.StatusCode.ToString()));
                    return 1;
                }
                Stream dat = rsp.Content.ReadAsStreamAsync().Result;
                if (0 < dat.Length)
                {
                    byte[] bin = new byte[dat.Length];
                    dat.Read(bin, 0, (int)dat.Length);
                    RespBodyStr = Encoding.UTF8.GetString(bin);

                    dynamic obj = DynamicJson.Parse(RespBodyStr);
                    // internal_code is compared as text with "0" and checked before result. A
                    // nonzero value returns 1 without looking at result or jobs. A value that
                    // int.Parse cannot read throws FormatException, which also ends in 1.
                    if (obj.IsDefined("internal_code") && ("0" != obj.internal_code))
                    {
                        int internalCode = int.Parse(obj.internal_code);
                        Program.WriteLogError(String.Format("Error:(Restore) internal_code is {0}", internalCode.ToString()));
                        return 1;
                    }
                    // A present result field returns at once, even when it is 0, so jobs is filled
                    // only from a reply that has no result field.
                    if (obj.IsDefined("result"))
                    {
                        switch ((int)obj.result)
                        {
                            case 0:
                                retInternalCode = 0;
                                break;

                            case -1:// Invalid job password.
                                Program.WriteLogError(string.Format("Error: (Restore)Invalid password."));
                                retInternalCode = 0x15;
                                break;

                            case -2:
                                Program.WriteLogError(string.Format("Error:(Restore). obj.result = -2"));
                                retInternalCode = -2;
                                break;

                            default:
                                Program.WriteLogError(string.Format("Error:(Restore) Invalid result code. {0}", obj.result));
                                retInternalCode = (int)obj.result;                                    
                                break;
                        }
                        return retInternalCode;
                    }

                    if (obj.IsDefined("jobs"))
                    {
                        // jobs receives the parsed value as a dynamic object, not text. It stays
                        // unchanged when the field is missing or the body is empty, and the method
                        // then returns 0.
                        jobs = obj.jobs;
                    }
                }
            }
            catch (System.Net.Http.HttpRequestException se)
            {
                Program.WriteLogException(se);
                retInternalCode = 1;
            }
            catch (AggregateException e)
            {                
                for (Exception ex = e; ex != null; ex = ex.InnerException)
                {
                    Program.WriteLogException(ex);
                }
                retInternalCode = 1;

            }
            catch (OverflowException oe)
            {
                retInternalCode = 1;
                Program.WriteLogException(oe);
            }
            catch (FormatException fe)
            {
                retInternalCode = 1;
                Program.WriteLogException(fe);
            }
            catch (System.Exception ex)
            {
                retInternalCode = 1;
                Program.WriteLogException(ex);
            }
            return retInternalCode;
        }

        /// <summary>
        /// Uploads job settings with a PUT whose body is built by hand as {"job_password":
        /// &lt;password&gt;, "jobs": &lt;settings&gt;}. JsonConvert.ToString quotes and escapes the
        /// password, so ab"c becomes "ab\"c", but settings is inserted as raw text and must already
        /// be valid JSON. Return codes match Restore, except that a nonzero internal_code replaces
        /// the result code with its own parsed value.
        /// </summary>
        public int Register(string settings, string password)
        {
            int retInternalCode = 0;
            try
            {
                dynamic parameter = new DynamicJson();           
                parameter.jobs = settings;
                // For example, password pw and settings [] produce {"job_password": "pw","jobs":
                // []}.
                string writeString = "{\"job_password\": "
                    + String.Format("{0},", JsonConvert.ToString(password))
                    + "\"jobs\": "
                    + settings + "}";




                var StringCont = new StringContent(writeString, Encoding.UTF8, "application/json");
                HttpResponseMessage rsp = client.PutAsync(ServerUrl, StringCont).Result;
                if (HttpStatusCode.OK != rsp.StatusCode)
                {
                    Program.WriteLogError(String.Format("Register client.PutAsync StatusCode:{0}", rsp.StatusCode.ToString()));
                    return 1;
                }
                Stream dat = rsp.Content.ReadAsStreamAsync().Result;
                // An empty body with status 200 skips this block, and the method returns 0.
                if (0 < dat.Length)
                {
                    byte[] bin = new byte[dat.Length];
                    dat.Read(bin, 0, (int)dat.Length);

                    dynamic obj = DynamicJson.Parse(System.Text.Encoding.UTF8.GetString(bin));
                    if (obj.IsDefined("result"))
                    {
                        switch ((int)obj.result)
                        {
                            case 0:
                                retInternalCode = 0;
                                break;
                            case -1:// Invalid job password.
                                Program.WriteLogError(string.Format("Error: (Register)Invalid password."));
                                retInternalCode = 0x15;
                                break;

                            case -2:
                                Program.WriteLogError(string.Format("Error:(Register). obj.result = -2"));
                                retInternalCode = -2;
                                break;

                            default:
                                Program.WriteLogError(string.Format("Error:(Register) Invalid result code. {0}", obj.result));
                                retInternalCode = (int)obj.result;
                                break;
                        }
                    }
                    // Checked after result, so a nonzero internal_code wins: result 0 with
                    // internal_code "5" returns 5.
                    if (obj.IsDefined("internal_code") && ("0" != obj.internal_code))
                    {
                        Program.WriteLogError(string.Format("Error:(Register) obj.IsDefined(internal_code) code. {0}", obj.internal_code));
                        retInternalCode = int.Parse(obj.internal_code);
                    }
                    return retInternalCode;
                }
            }
            catch (System.Net.Http.HttpRequestException se)
            {
                Program.WriteLogException(se);
                retInternalCode = 1;
            }
            catch (AggregateException e)
            {
                for (Exception ex = e; ex != null; ex = ex.InnerException)
                {
                    Program.WriteLogException(ex);
                }
                retInternalCode = 1;
            }
            catch (OverflowException oe)
            {
                Program.WriteLogException(oe);
                retInternalCode = 1;
            }
            catch (FormatException fe)
            {
                Program.WriteLogException(fe);
                retInternalCode = 1;
            }
            catch (System.Exception ex)
            {
                Program.WriteLogException(ex);
                retInternalCode = 1;
            }
            return retInternalCode;
        }

        /// <summary>
        /// Deletes one job by id by sending job_password and job_id as a JSON body on a DELETE
        /// request. Return codes follow Register: result maps to 0, 0x15, -2 or its own value, a
        /// nonzero internal_code overrides that, and failures give 1.
        /// </summary>
        public int DeleteJob(string password, int jobid)
        {
            int retInternalCode = 0;
            try
            {
                dynamic parameter = new DynamicJson();
                parameter.job_password = password;
                parameter.job_id = jobid;
                //DELETE命令を使うにはHttpRequestMessageを使用しないとできない。
                System.Net.Http.HttpRequestMessage req = new System.Net.Http.HttpRequestMessage();
                req.Method = System.Net.Http.HttpMethod.Delete;
                req.RequestUri = ServerUrl;
                var StringCont = new StringContent(parameter.ToString(), Encoding.UTF8, @"application/json");
                req.Content = StringCont;

                // Sent on the shared client, so it uses the same Origin header and timeout as
                // every other request.
                HttpResponseMessage rsp = client.SendAsync(req).Result;

                if (HttpStatusCode.OK != rsp.StatusCode)
                {
                    Program.WriteLogError(String.Format("DeleteJob client.PutAsync StatusCode:{0}", rsp.StatusCode.ToString()));
                    return 1;
                }
                Stream dat = rsp.Content.ReadAsStreamAsync().Result;
                // An empty body with status 200 skips parsing, and the method returns 0.
                if (0 < dat.Length)
                {
                    byte[] bin = new byte[dat.Length];
                    dat.Read(bin, 0, (int)dat.Length);

                    dynamic obj = DynamicJson.Parse(Encoding.UTF8.GetString(bin));
                    if (obj.IsDefined("result"))
                    {
                        switch ((int)obj.result)
                        {
                            case 0:
                                retInternalCode = 0;
                                break;
                            case -1:// Invalid job password.
                                Program.WriteLogError(string.Format("Error: (DeleteJob)Invalid password."));
                                retInternalCode = 0x15;
                                break;

                            case -2:
                                Program.WriteLogError(string.Format("Error:(DeleteJob). obj.result = -2"));
                                retInternalCode = -2;
                                break;

                            default:
                                Program.WriteLogError(string.Format("Error:(DeleteJob) Invalid result code. {0}", obj.result));
                                retInternalCode = (int)obj.result;
                                break;
                        }
                    }
                    // As in Register, this runs after the result switch, so its parsed value
                    // replaces the code chosen there.
                    if (obj.IsDefined("internal_code") && ("0" != obj.internal_code))
                    {
                        Program.WriteLogError(string.Format("Error:(DeleteJob) obj.IsDefined(internal_code) code. {0}", obj.internal_code));
                        retInternalCode = int.Parse(obj.internal_code);
                    }
                    return retInternalCode;
                }
            }
            catch (System.Net.Http.HttpRequestException se)
            {
                Program.WriteLogException(se);
                retInternalCode = 1;
            }
            catch (AggregateException e)
            {
                for (Exception ex = e; ex != null; ex = ex.InnerException)
                {
                    Program.WriteLogException(ex);
                }
                retInternalCode = 1;
            }
            catch (OverflowException oe)
            {
                Program.WriteLogException(oe);
                retInternalCode = 1;

            }
            catch (FormatException fe)
            {
                Program.WriteLogException(fe);
                retInternalCode = 1;
            }
            catch (System.Exception ex)
            {
                Program.WriteLogException(ex);
                retInternalCode = 1;
            }
            return retInternalCode;
        }

    }
}
