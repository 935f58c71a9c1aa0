/*
 * Checks host reachability with ICMP ping, exposes localized result messages, and rewrites valid
 * IPv6 text in its canonical short form. The IPv6 rewrite leaves any other input unchanged.
 */
using DRScannerAdministrationTool.Properties;
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;

namespace DRScannerAdministrationTool.Utility
{
    public class DRPing
    {
        public static bool TryPing(string text)
        {
            try
            {
                Program.WriteLogDebug(string.Format("{0}, text = {1}", MethodBase.GetCurrentMethod().Name, text));
                using (Ping p = new Ping())
                {
                    var replyList = new System.Collections.Generic.List<PingReply>();
                    // Makes at most three attempts with a 2500 ms timeout each and stops at the
                    // first success, so an unreachable host can take about 7.5 seconds.
                    for (int i = 0; i < 3; i++)
                    {
                        var reply = p.Send(text, 2500);
                        replyList.Add(reply);

                        if (reply.Status == IPStatus.Success)
                        {
                            break;
                        }
                    }

                    // Since the loop stops on success, this is true exactly when the last reply
                    // collected succeeded.
                    return replyList.Any(reply => reply.Status == IPStatus.Success);
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a host name that cannot be resolved, is logged and
                // reported as unreachable.
                Program.WriteLogException(ex);
                return false;
            }
        }

        public static string PingSuccessMessage
        {
            get { return Resources.PING_Success; }
        }

        public static string PingFailedMessage
        {
            get { return Resources.PING_Failed; }
        }

        public static string IPv6AddrToShortAddr(string IPv6Addr)
        {
            // The input is the fallback result, so IPv4 or malformed text comes back exactly as
            // given.
            var returnText = IPv6Addr;

            try
            {
                IPAddress addr;
                if (!IPAddress.TryParse(IPv6Addr, out addr))
                {
                    throw new InvalidOperationException();
                }

                if (addr.AddressFamily != AddressFamily.InterNetworkV6)
                {
                    throw new InvalidOperationException();
                }

                // IPAddress.ToString produces the canonical short form, dropping leading zeros in
                // each group and collapsing a run of zero groups into "::".
                returnText = addr.ToString();
            }
            catch (Exception)
            {
                //不正な形式のIPアドレスなら何もしない
            }

            return returnText;
        }
    }
}
