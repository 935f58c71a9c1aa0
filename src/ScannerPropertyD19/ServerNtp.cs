/*
 * Holds the NTP enable flag and server name from JSON, with the shared fields, and formats both
 * for display.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class ServerNtp : SharedParams
    {
        [JsonProperty("enable")]
        public int Enable { get; set; }

        /// <summary>
        /// The JSON key is "server", but the value is kept in the property named Primary.
        /// </summary>
        [JsonProperty("server")]
        public string Primary { get; set; }

        public string PrimaryToDisplay
        {
            get
            {
                return Primary;
            }
        }
        public string EnableToDisplay
        {
            get
            {
                // Code 0 shows OFF and code 1 shows ON. Any other value shows "-".
                switch (Enable)
                {
                    case 0: return Properties.Resources.OFF;
                    case 1: return Properties.Resources.ON;
                    default: return "-";
                }
            }
        }
    }
}
