/*
 * Holds IPv4 settings from JSON in two sets, the current address, mask and gateway and the static
 * ones, plus a DHCP flag. Every value, the flag included, is a string. The display accessors pass
 * most values through. The IP accessors replace blanks with "-", and the DHCP accessor turns the
 * flag into an ON or OFF label.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class NetworkV4 : SharedParams
    {
        [JsonProperty("ip")]
        public string Ip { get; set; }

        [JsonProperty("mask")]
        public string Mask { get; set; }

        [JsonProperty("gateway")]
        public string Gateway { get; set; }

        [JsonProperty("static_ip")]
        public string static_Ip { get; set; }

        [JsonProperty("static_mask")]
        public string static_Mask { get; set; }

        [JsonProperty("static_gateway")]
        public string static_Gateway { get; set; }

        /// <summary>
        /// DHCP is a string here, so only the exact text "1" counts as enabled.
        /// </summary>
        [JsonProperty("dhcp")]
        public string Dhcp { get; set; }

        public string IpToDisplay
        {
            get
            {
                // A null, empty or whitespace-only Ip is overwritten with "-" on the object
                // itself. Later reads of Ip, including serializing this object, then return "-"
                // instead of the original blank.
                if (string.IsNullOrWhiteSpace(Ip))
                {
                    Ip = "-";
                }

                return Ip;
            }
        }

        public string MaskToDisplay
        {
            get
            {
                // Passed through as is; unlike the IP accessors, a blank mask is not replaced with
                // "-".
                return Mask;
            }
        }

        public string GatewayToDisplay
        {
            get
            {
                return Gateway;
            }
        }

        public string StaticIpToDisplay
        {
            get
            {
                // Works the same way as IpToDisplay: a blank static_Ip is stored back as "-"
                // before it is returned.
                if (string.IsNullOrWhiteSpace(static_Ip))
                {
                    static_Ip = "-";
                }
                return static_Ip;
            }
        }

        public string StaticMaskToDisplay
        {
            get
            {
                return static_Mask;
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
                // The comparison is ordinal. "1" shows ON, while null, "0", " 1" or any other text
                // shows OFF.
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


    }
}
