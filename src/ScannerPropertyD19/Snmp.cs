/*
 * Holds SNMP settings from JSON: enable flag, location, trap flag, v1 and v3 flags, and a status
 * code. Each has a display accessor. The four flags map 0 to OFF and 1 to ON, location passes
 * through, and status maps to a state label.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class Snmp : SharedParams
    {
        [JsonProperty("enable")]
        public int Enable { get; set; }

        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("trap")]
        public int Trap { get; set; }

        [JsonProperty("v1")]
        public int V1 { get; set; }

        [JsonProperty("v3")]
        public int V3 { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }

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
        public string LocationToDisplay
        {
            get
            {
                // Passed through as is, so a null location shows as null.
                return Location;
            }
        }
        public string TrapToDisplay
        {
            get
            {
                // Trap uses the same mapping as the enable flag.
                switch (Trap)
                {
                    case 0: return Properties.Resources.OFF;
                    case 1: return Properties.Resources.ON;
                    default: return "-";
                }
            }
        }
        public string V1ToDisplay
        {
            get
            {
                // V1 and V3 map their flags the same way: 0 is OFF, 1 is ON, anything else is "-".
                switch (V1)
                {
                    case 0: return Properties.Resources.OFF;
                    case 1: return Properties.Resources.ON;
                    default: return "-";
                }
            }
        }
        public string V3ToDisplay
        {
            get
            {
                switch (V3)
                {
                    case 0: return Properties.Resources.OFF;
                    case 1: return Properties.Resources.ON;
                    default: return "-";
                }
            }
        }
        public string StatusToDisplay
        {
            get
            {
                // Status has three labels: 0 inactive, 1 active and 2 ready. Any other code shows
                // "-".
                switch (Status)
                {
                    case 0: return Properties.Resources.Status_Inactive;
                    case 1: return Properties.Resources.Status_Active;
                    case 2: return Properties.Resources.task_status_ready;
                    default: return "-";
                }
            }
        }
    }
}
