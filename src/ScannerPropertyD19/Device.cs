/*
 * Holds the device name from JSON "name", with the shared fields, and a display accessor that
 * returns it unchanged.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class Device : SharedParams
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        public string NameToDisplay
        {
            get
            {
                return Name;
            }
        }

    }
}
