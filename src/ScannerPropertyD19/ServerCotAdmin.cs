/*
 * Holds server connection settings from JSON: enable and SSL flags, server, port and name. It maps
 * the flags to ON or OFF labels and passes the other values through.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class ServerCotAdmin : SharedParams
    {
        [JsonProperty("enable")]
        public int Enable { get; set; }

        [JsonProperty("ssl")]
        public int Ssl { get; set; }

        [JsonProperty("server")]
        public string Server { get; set; }

        [JsonProperty("port")]
        public int Port { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        public string EnableToDisplay
        {
            get 
            {
                // Code 0 shows OFF and code 1 shows ON. Any other value shows "-", not OFF.
                switch (Enable)
                {
                    case 0: return Properties.Resources.OFF;
                    case 1: return Properties.Resources.ON;
                    default: return "-";
                }
            }
        }
        public string SslToDisplay
        {
            get
            {
                // Same mapping for the SSL flag: 0 is OFF, 1 is ON, anything else is "-".
                switch (Ssl)
                {
                    case 0: return Properties.Resources.OFF;
                    case 1: return Properties.Resources.ON;
                    default: return "-";
                }
            }
        }
        public string ServerToDisplay
        {
            get {
                return Server;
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
        public string NameToDisplay
        {
            get
            {
                return Name;
            }
        }
    }
}
