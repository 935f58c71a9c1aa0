/*
 * Holds the job file address from JSON "url_job", with the shared fields.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class JobFile : SharedParams
    {
        [JsonProperty("url_job")]
        public string Url { get; set; }
    }
}
