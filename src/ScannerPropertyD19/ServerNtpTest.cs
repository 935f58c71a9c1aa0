/*
 * Holds a server name from JSON "server", with the shared fields.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class ServerNtpTest : SharedParams
    {
        [JsonProperty("server")]
        public string Server { get; set; }
    }
}
