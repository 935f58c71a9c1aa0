/*
 * Holds IPv6 settings from JSON in two sets, current and static: address, prefix length and
 * gateway, plus a DHCP flag. Every value is a string. As in NetworkV4, blank addresses display as
 * "-", DHCP shows ON only for "1", and the other values pass through.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class NetworkV6 : SharedParams
    {
        [JsonProperty("static_ip")]
        public string static_Ip { get; set; }

        /// <summary>
        /// The prefix length is kept as text and never parsed, so a value such as "64" is shown
        /// exactly as it was received.
        /// </summary>
        [JsonProperty("static_len")]
        public string static_Len { get; set; }

        [JsonProperty("static_gateway")]
        public string static_Gateway { get; set; }

        [JsonProperty("dhcp")]
        public string Dhcp { get; set; }

        [JsonProperty("ip")]
        public string Ip { get; set; }

        [JsonProperty("len")]
        public string Len { get; set; }

        [JsonProperty("gateway")]
        public string Gateway { get; set; }

        public string StaticIpToDisplay
        {
            get
            {
                // A blank static_Ip is written back as "-". From then on the property itself holds
                // "-", not the received value.
                if (string.IsNullOrWhiteSpace(static_Ip))
                {
                    static_Ip = "-";
                }
                return static_Ip;
            }
        }

        public string StaticLenToDisplay
        {
            get
            {
                return static_Len;
            }
        }

        public string StaticGatewayToDisplay
        {
            get
            {
                return static_Gateway;
            }
        }

        public string DhcpToDisplay
        {
            get
            {
                // Only the exact string "1" shows ON; null or any other text shows OFF.
                if (Dhcp == "1")
                {
                    return Properties.Resources.ON;
                }
                else
                {
                    return Properties.Resources.OFF;
                }
            }
        }

        public string IpToDisplay
        {
            get
            {
                // Same write-back as above: a null or whitespace-only Ip becomes "-" on the object
                // before it is returned.
                if (string.IsNullOrWhiteSpace(Ip))
                {
                    Ip = "-";
                }
                return Ip;
            }
        }

        public string LenToDisplay
        {
            get
            {
                return Len;
            }
        }

        public string GatewayToDisplay
        {
            get
            {
                return Gateway;
            }
        }


    }
}
