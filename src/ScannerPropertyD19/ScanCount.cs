/*
 * Holds the total and current scan counts from JSON as integers and shows each as its plain
 * number. This type does not inherit SharedParams.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class ScanCount
    {
        [JsonProperty("total")]
        public int Total { get; set; }

        [JsonProperty("current")]
        public int Current { get; set; }
        public string TotalToDisplay
        {
            get
            {
                return Total.ToString();
            }
        }

        public string CurrentToDisplay
        {
            get
            {
                return Current.ToString();
            }
        }
    }
}
