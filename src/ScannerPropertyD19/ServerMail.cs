/*
 * Holds mail server settings from JSON: protocol code, server, port and type code. It maps both
 * codes to resource labels for display.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class ServerMail : SharedParams
    {
        [JsonProperty("protocol")]
        public int Protocol { get; set; }

        [JsonProperty("server")]
        public string Server { get; set; }

        [JsonProperty("port")]
        public int Port { get; set; }

        [JsonProperty("type")]
        public int Type { get; set; }

        public string ProtocolToDisplay
        {
            get
            {
                // Codes 0, 1 and 2 pick the SMTP, SMTPS and STARTTLS labels. Any other code shows
                // "-".
                switch (Protocol)
                {
                    case 0: return Properties.Resources.SMTP;
                    case 1: return Properties.Resources.SMTPS;
                    case 2: return Properties.Resources.SMTP_Protocol_STARTTLS;
                    default: return "-";
                }
            }
        }
        /// <summary>
        /// A missing or null Server shows an empty value.
        /// </summary>
        public string ServerToDisplay
        {
            get {
                return Server ?? string.Empty;
            }
        }
        public string PortToDisplay
        {
            get
            {
                // An int port always gives a number. A port missing from the JSON stays at the
                // default of 0 and shows "0".
                return Port.ToString();
            }
        }
        public string TypeToDisplay
        {
            get
            {
                // Type reuses the SMTP and SMTPS labels for codes 0 and 1. It has no STARTTLS
                // case, so code 2 and any other value show "-".
                switch (Type)
                {
                    case 0: return Properties.Resources.SMTP;
                    case 1: return Properties.Resources.SMTPS;
                    default: return "-";
                }
            }
        }
    }
}
