/*
 * Holds the panel brightness values from JSON "brightness" and "value", both as strings, with the
 * shared fields. The display accessors return them unchanged.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class PanelBrightness : SharedParams
    {
        [JsonProperty("brightness")]
        public string Brightness { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }

        public string BrightnessToDisplay
        {
            get
            {
                return Brightness;
            }
        }
        public string ValueToDisplay
        {
            get
            {
                return Value;
            }
        }
    }
}
