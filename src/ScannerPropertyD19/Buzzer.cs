/*
 * Holds the buzzer type code read from JSON "type", together with the shared fields, and turns it
 * into a resource label for display.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class Buzzer : SharedParams
    {
        [JsonProperty("type")]
        public int Type { get; set; }

        public string TypeToDisplay
        {
            get
            {
                // Type 1 and type 2 pick the two error labels. Type 0 and any other value show the
                // none label.
                switch (Type)
                {
                    case 0: return Properties.Resources.MSG_none;
                    case 1: return Properties.Resources.MSG_error;
                    case 2: return Properties.Resources.MSG_error_buzzer;
                    default: return Properties.Resources.MSG_none;
                }
            }
        }
    }
}
