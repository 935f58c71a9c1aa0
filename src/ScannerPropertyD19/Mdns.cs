/*
 * Holds the mDNS on/off flag from JSON "enable", plus the shared fields, and turns it into an ON
 * or OFF label.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class Mdns : SharedParams
    {
        [JsonProperty("enable")]
        public int Enable { get; set; }

        public string EnableToDisplay
        {
            get
            {
                // Only 1 shows ON. Zero and every other value show OFF.
                switch (Enable)
                {
                    case 0: return Properties.Resources.OFF;
                    case 1: return Properties.Resources.ON;
                    default: return Properties.Resources.OFF;
                }
            }
        }
    }
}
