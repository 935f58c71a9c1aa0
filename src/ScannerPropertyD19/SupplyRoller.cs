/*
 * Holds the roller count and status code from JSON, with the shared fields, and formats both for
 * display.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class SupplyRoller : SharedParams
    {
        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }

        public string CountToDisplay
        {
            get
            {
                // The count is shown as its plain number.
                return Count.ToString();
            }
        }
        
        public string StatusToDisplay
        {
            get
            {
                // Only code 1 shows the replace label. Code 0 and any unknown code show
                // Status_Nomal.
                switch (Status)
                {
                    case 0: return Properties.Resources.Status_Nomal;
                    case 1: return Properties.Resources.Status_Replace;
                    default: return Properties.Resources.Status_Nomal;
                }
            }
        }
    }
}
