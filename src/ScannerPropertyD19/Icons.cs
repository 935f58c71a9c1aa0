/*
 * Holds a list of icon entries from JSON "info", with limit and count values sent alongside.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class Icons : SharedParams
    {
        [JsonProperty("info")]
        public List<IconInfo> Info { get; set; }

        [JsonProperty("max")]
        public int Max { get; set; }

        [JsonProperty("count")]
        public int Count { get; set; }
        public string InfoToDisplay
        {
            get
            {
                // Shows how many entries Info actually holds, not the Count field sent next to the
                // list.
                return Info.Count.ToString();
            }
        }
    }
}
