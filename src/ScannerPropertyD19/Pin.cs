/*
 * Holds the PIN enable flag and current value from JSON, both as strings, with the shared fields.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class Pin : SharedParams
    {
        [JsonProperty("enable")]
        public string Enable { get; set; }

        [JsonProperty("current")]
        public string Current { get; set; }

        public string EnableToDisplay
        {
            get
            {
                // Only the exact string "1" shows ON. Null, "0" and any other text show OFF.
                // CurrentToDisplay returns Current as is.
                if (Enable == "1")
                {
                    return Properties.Resources.ON;
                }
                return Properties.Resources.OFF;
            }
        }
        public string CurrentToDisplay
        {
            get
            {
                return Current;
            }
        }
    }
}
