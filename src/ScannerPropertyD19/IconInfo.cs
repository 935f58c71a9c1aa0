/*
 * One icon entry: the icon value from "icon" and its address from "url_icon", plus the shared
 * fields.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class IconInfo : SharedParams
    {
        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("url_icon")]
        public string Url { get; set; }
    }
}
