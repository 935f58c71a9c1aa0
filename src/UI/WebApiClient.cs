/*
 * Finds scanners on the local network by multicast DNS and keeps a caller-owned list of them up to
 * date. GetHostList runs Receive on the calling thread, bound to the group address and port, while
 * a second thread waits two seconds and then calls Send, which multicasts one query for the
 * _scanner._tcp.local name built by SetMulticastDnsQuery. Each reply holding a SERIAL= entry
 * becomes a ScannerInfoFormDNS matched by serial number, and entries not heard from for over a
 * minute are dropped, so one list can be passed to repeated searches. The constructor also sets
 * process-wide HTTP settings and an Origin header on one HttpClient shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;
using System.Xml.Serialization;
using DRScannerAdministrationTool.Scanner;
using Newtonsoft.Json.Serialization;
using MimeKit;
using MailKit;
using MailKit.Net.Smtp;

namespace DRScannerAdministrationTool.UI
{
    /// <summary>
    /// Instance state is only the fixed multicast address and port used by both Send and Receive;
    /// the HttpClient below is static and shared by every instance.
    /// </summary>
    public class WebApiClient
    {
        private readonly string FmDnsIp;
        /// <summary>
        /// Used both as the destination port of the query and as the local port Receive binds to.
        /// </summary>
        private readonly int FmDnsPort;

        public WebApiClient()
        {
            Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
                FmDnsIp = "224.0.0.251";
                Program.WriteLogDebug("MultiCastDNS IP : " + FmDnsIp);

                FmDnsPort = 5353;

                Program.WriteLogDebug("MultiCastDNS Port : " + FmDnsPort.ToString());

                // Process-wide setting: HTTP requests no longer carry an Expect: 100-continue
                // header, so bodies go out without waiting for the server's go-ahead.
                System.Net.ServicePointManager.Expect100Continue = false;

            // The callback lives in a static property, so it covers connections made anywhere in
            // the process, and each new instance replaces the delegate set by the one before.
            ServicePointManager.ServerCertificateValidationCallback =
                    new System.Net.Security.RemoteCertificateValidationCallback(
                        OnRemoteCertificateValidationCallback);
            // The client is static, so this constructor can run many times against the same header
            // collection; the check keeps Origin from being added twice. An exception from the
            // host lookup in GetIpAddress is not caught here and aborts construction.
            if (!client.DefaultRequestHeaders.Contains("Origin"))
            {
                IPAddress set_ip = GetIpAddress(string.Empty);
                client.DefaultRequestHeaders.Add("Origin", set_ip.ToString());
            }
        }

        /// <summary>
        /// Only logs; nothing is released.
        /// </summary>
        ~WebApiClient()
        {
            Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Accepts a server certificate only when the platform's own checks report no policy error
        /// at all; a name mismatch or an untrusted chain makes the connection fail.
        /// </summary>
        private bool OnRemoteCertificateValidationCallback(
                        object sender,
                        X509Certificate certificate,
                        X509Chain chain,
                        System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Created by the static initializer, so it exists before the first constructor runs and is
        /// reused for the life of the process.
        /// </summary>
        static readonly HttpClient client = new HttpClient();


        private IPAddress GetIpAddress(string hostname)
        {
            Program.WriteLogDebug(string.Format("{0}, hostname = {1}", MethodBase.GetCurrentMethod().Name, hostname));
            IPAddress[] ipAddress = Dns.GetHostEntry(hostname).AddressList;
            IPAddress ipV6 = IPAddress.None;

            for (int i = 0; i < ipAddress.Length; i++)
            {
                if (AddressFamily.InterNetwork == ipAddress[i].AddressFamily)
                {
                    return ipAddress[i];
                }
                else if (AddressFamily.InterNetworkV6 == ipAddress[i].AddressFamily && IPAddress.None == ipV6)
                {
                    ipV6 = ipAddress[i];
                }
            }

            if (IPAddress.None == ipV6)
            {
                Program.WriteLogDebug("Could not detect ip address.");
            }

            return ipV6;
        }

        /// <summary>
        /// Builds the query packet: a fixed header, then the name _scanner._tcp.local as labels,
        /// each preceded by a byte holding its length, then fixed type and class bytes. "_scanner"
        /// has 8 characters, so its prefix is 0x08; "_tcp" gets 0x04 and "local" 0x05. Changing a
        /// label's text means changing its prefix byte to match.
        /// </summary>
        private Byte[] SetMulticastDnsQuery()
        {
            Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
            Byte[] dnsMode = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

            string qnameFirst = "_scanner";
            Byte[] qnameFirstByte = { 0x08 };
            Byte[] qnameFirstTemp = Encoding.UTF8.GetBytes(qnameFirst);
            Byte[] qnameFirstConcat = qnameFirstByte.Concat(qnameFirstTemp).ToArray();

            string qnameSecond = "_tcp";
            Byte[] qnameSecondByte = { 0x04 };
            Byte[] qnameSecondTemp = Encoding.UTF8.GetBytes(qnameSecond);
            Byte[] qnameSecondConcat = qnameSecondByte.Concat(qnameSecondTemp).ToArray();

            string qnameThird = "local";
            Byte[] qnameThirdByte = { 0x05 };
            Byte[] qnameThirdTemp = Encoding.UTF8.GetBytes(qnameThird);
            Byte[] qnameThirdConcat = qnameThirdByte.Concat(qnameThirdTemp).ToArray();


            Byte[] qType = { 0x00, 0x00, 0x0c };
            Byte[] qClass = { 0x00, 0x01 };

            // The order is fixed: header, the three labels left to right, then type and class.
            return dnsMode.Concat(qnameFirstConcat).ToArray().Concat(qnameSecondConcat).ToArray().Concat(qnameThirdConcat).ToArray().Concat(qType).ToArray().Concat(qClass).ToArray();
        }


        /// <summary>
        /// Returns true once SendTo completes; any exception is logged and gives false. It only
        /// sends, and replies are read by the separate socket in Receive.
        /// </summary>
        private bool Send(string ip, int port)
        {
            Program.WriteLogDebug(string.Format("{0}, ip = {1}, RowIndex = {2}",
                MethodBase.GetCurrentMethod().Name, ip, port.ToString()));
            Socket socket = null;
            try
            {
                bool result = false;

                socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP);

                IPAddress address = IPAddress.Parse(ip);
                // The local machine's preferred address picks the interface the query leaves from,
                // both for the group membership and as the outgoing multicast interface.
                IPAddress ipAddress = GetIpAddress(string.Empty);

                MulticastOption option = new MulticastOption(address, ipAddress);
                socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, option);
                socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, ipAddress.GetAddressBytes());
                // A time-to-live of 1 keeps the packet on the local subnet, so only scanners on
                // the same segment see it.
                socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 1);

                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);

                IPEndPoint endPoint = new IPEndPoint(address, port);
                byte[] bMulticastDnsQuery = SetMulticastDnsQuery();
                socket.SendTo(bMulticastDnsQuery, bMulticastDnsQuery.Length, SocketFlags.None, endPoint);

                socket.Close();
                socket = null;

                result = true;
                return result;

            }
            catch (SocketException se)
            {
                Program.WriteLogException(se);
            }
            catch (Exception exp)
            {
                Program.WriteLogException(exp);
            }

            // Reached only after an exception; closes whatever socket was created before the
            // failure.
            if (!(socket == null))
            {
                socket.Close();
            }
            return false;
        }

        /// <summary>
        /// Merges replies into scannerList until about 5 s have passed when a packet arrives, or 10
        /// s pass with no packet; both count as success. Any other error, including a reply whose
        /// parsing throws, ends the search with false but keeps entries already merged.
        /// </summary>
        private bool Receive(string ip, int port, List<ScannerInfoFormDNS> scannerList)
        {
            Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);

            Socket socket = null;

            bool result = false;

            try
            {
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

                // A reply longer than 512 bytes is cut to fit the buffer.
                byte[] receiveData = new byte[512];

                string hexModelName = "mdl=CANON ";
                string hexMfg = "mfg=Canon";
                string hexDeviceName = "device=";
                string hexMac = "ethaddr=";
                string hexDeviceSerial = "SERIAL=";
                string hexIpv6 = "ipv6addr=";


                long elapsedMilliSec = 0;
                IPEndPoint endPoint = new IPEndPoint(IPAddress.Any, port);
                EndPoint localEndPoint = endPoint;

                // ReuseAddress must be set before Bind so this socket can share the port with
                // other listeners on the machine.
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 10000);
                socket.Bind(endPoint);

                IPAddress address = IPAddress.Parse(ip);
                MulticastOption option = new MulticastOption(address, IPAddress.Any);
                socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, option);
                Stopwatch sw = new Stopwatch();

                sw.Start();
                while (true)
                {
                    // The sender's endpoint is written into localEndPoint. When nothing arrives
                    // within the 10 s ReceiveTimeout, a SocketException ends the loop, which is the
                    // normal end of the search once the scanners have answered. Only the bytes of
                    // this packet are read, not those an earlier, longer one left in the buffer.
                    int receivedLength = socket.ReceiveFrom(receiveData, receiveData.Length, SocketFlags.None, ref localEndPoint);
                    string reply = Encoding.UTF8.GetString(receiveData, 0, receivedLength);

                    int modelNameIndex = reply.IndexOf(hexModelName);
                    int mfgIndex = reply.IndexOf(hexMfg);
                    int deviceNameIndex = reply.IndexOf(hexDeviceName);
                    int deviceSerialIndex = reply.IndexOf(hexDeviceSerial);
                    int macIndex = reply.IndexOf(hexMac);
                    int ipv6Index = reply.IndexOf(hexIpv6);

                    if (0 <= deviceSerialIndex)
                    {
                        string newDeviceSerial = string.Empty;
                        string newDeviceName = string.Empty;
                        string newScannerName = string.Empty;
                        string newIpv6 = "-";
                        // Seek the serial number
                        int deviceSerialLast = reply[(deviceSerialIndex - 1)];
                        // The character just before the key is read as a number giving the length
                        // of the whole key=value entry, so the value length is that number minus
                        // the key length. A prefix of 17 before "SERIAL=" (7 characters) takes the
                        // next 10 characters. If the key starts the reply, or the length runs past
                        // its end, an exception ends the search.
                        newDeviceSerial = reply.Substring((deviceSerialIndex + hexDeviceSerial.Length), (deviceSerialLast - hexDeviceSerial.Length));

                        if (0 <= deviceNameIndex)
                        {
                            // Seek the Device Name
                            int deviceNameLast = reply[(deviceNameIndex - 1)];
                            newDeviceName = reply.Substring((deviceNameIndex + hexDeviceName.Length), (deviceNameLast - hexDeviceName.Length));
                        }

                        if (0 <= modelNameIndex)
                        {
                            // Seek the Model Name
                            int deviceModelLast = reply[(modelNameIndex - 1)];
                            // The key includes "CANON " with its space, so 10 is subtracted and
                            // the value is only the text after it.
                            newScannerName = reply.Substring((modelNameIndex + hexModelName.Length), (deviceModelLast - hexModelName.Length));
                        }


                        if (0 <= ipv6Index)
                        {
                            int newIpv6Last = reply[(ipv6Index - 1)];
                            // The IPv6 address stays "-" when the reply has no ipv6addr entry.
                            newIpv6 = reply.Substring((ipv6Index + hexIpv6.Length), (newIpv6Last - hexIpv6.Length));
                        }

                        Program.WriteLogDebug(string.Format("Receive newScannerName={0}, newDeviceName={1}, newDeviceSerial={2}",
                                        newScannerName, newDeviceName, newDeviceSerial));

                        // A known serial only gets its Time refreshed; name, model and addresses
                        // keep their first values, even if the scanner now answers from another
                        // IP.
                        if (scannerList.Exists(x => x.SerialNumber == newDeviceSerial))
                        {
                            int holdScannerIndex = scannerList.FindIndex(x => x.SerialNumber == newDeviceSerial);
                            scannerList[holdScannerIndex].Time = DateTime.Now;
                        }
                        else
                        {
                            ScannerInfoFormDNS newScanner = new ScannerInfoFormDNS()
                            {
                                ProdcutName = newScannerName,
                                DeviceName = newDeviceName,
                                SerialNumber = newDeviceSerial,
                                IPv4 = ((IPEndPoint)localEndPoint).Address.ToString(),
                                IPv6 = newIpv6,
                                Time = DateTime.Now,
                            };
                            scannerList.Add(newScanner);

                        }

                    }
                    reply = string.Empty;

                    // The stopwatch restarts at the end of each round, so the sum includes time
                    // blocked in ReceiveFrom. The check runs only after a packet, so on a quiet
                    // network the loop waits for the 10 s timeout instead.
                    sw.Stop();
                    elapsedMilliSec += sw.ElapsedMilliseconds;

                    Program.WriteLogDebug("elapsedMilliSec : " + elapsedMilliSec.ToString());
                    if (elapsedMilliSec >= (5 * 1000))
                    {
                        break;
                    }

                    // A single search lasts at most about 15 s, so entries older than 60 s can
                    // only come from an earlier call that passed the same list.
                    for (int rowIndex = 0; rowIndex < scannerList.Count; rowIndex++)
                    {
                        TimeSpan timeSpan = (DateTime.Now - scannerList[rowIndex].Time);

                        if (timeSpan.TotalSeconds > 60)
                        {
                            Program.WriteLogDebug("Elapsed seconds > 30");
                            Program.WriteLogDebug("Removed : " + scannerList[rowIndex].DeviceName + "," + scannerList[rowIndex].IPv4 + "," + scannerList[rowIndex].SerialNumber);
                            scannerList.RemoveAt(rowIndex);
                            // Stepping back after RemoveAt keeps the entry that moved into this
                            // index from being skipped.
                            rowIndex--;
                        }
                    }
                    sw.Restart();
                }

                result = true;
            }
            catch (SocketException ex)
            {
                // A timeout counts as success, though it is still written to the error log.
                result = ex.SocketErrorCode == SocketError.TimedOut;
                Program.WriteLogError("Message : " + ex.Message + "\r\n\r\n" +
                                        "ErrorCode : " + ex.ErrorCode.ToString() + "\r\n\r\n" +
                                        "StackTrace : " + ex.StackTrace + "\r\n\r\n" +
                                        "HResult : " + ex.HResult.ToString() + "\r\n\r\n" +
                                        "Source : " + ex.Source);
            }
            catch (Exception ex)
            {
                Program.WriteLogError("Message : " + ex.Message + "\r\n\r\n" +
                                        "StackTrace : " + ex.StackTrace + "\r\n\r\n" +
                                        "HResult : " + ex.HResult.ToString());
            }
            finally
            {
                if (!(socket == null))
                {
                    socket.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Listens, sends one mDNS query after a 2 s pause, and goes on listening for about 5 s,
        /// updating scannerList in place. Returns false if the send or the receive fails.
        /// </summary>
        public bool GetHostList(List<ScannerInfoFormDNS> scannerList)
        {
            Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);

            // Written by the sender thread; the Join below comes before the read, so the value is
            // final when returned.
            bool result = false;
            // The query goes out on its own thread after this 2 s pause, when Receive below is
            // already listening, so the replies that come at once are kept.
            Thread sender = new Thread(() =>
            {
                Thread.Sleep(2 * 1000);
                result = Send(FmDnsIp, FmDnsPort);
            });
            sender.Start();

            bool received = Receive(FmDnsIp, FmDnsPort, scannerList);
            // Waits for Send even when Receive failed early, and makes the sender's write to
            // result visible here.
            sender.Join();

            // When this is false, scannerList may still have been changed.
            return result && received;
        }
    }
}
