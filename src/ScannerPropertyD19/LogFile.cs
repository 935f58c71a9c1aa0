/*
 * Holds the log file address from JSON "url_log", with the shared fields.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class LogFile : SharedParams
    {
        [JsonProperty("url_log")]
        public string Url { get; set; }
    }
}
