/*
 * Holds the auto power off and sleep values from JSON as integers, with the shared fields, and
 * formats them for display.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class Power : SharedParams
    {
        [JsonProperty("auto_power_off")]
        public int AutoPowerOff { get; set; }

        [JsonProperty("sleep")]
        public int Sleep { get; set; }


        public string AutoPowerOffToDisplay
        {
            get
            {
                // Only two values have labels: 0 shows OFF and 240 shows the four-hours label. Any
                // other value, such as 60, shows "-".
                switch(AutoPowerOff){
                    case 0: return Properties.Resources.OFF;
                    case 240: return Properties.Resources._4_hours;
                    default: return "-";
                }
            }
        }
        public string SleepToDisplay
        {
            get
            {
                // Sleep is shown as the plain number, without any label lookup.
                return Sleep.ToString();
            }
        }
    }
}
