/*
 * Plain JSON shape for a mail message: recipient, title, content, sender and password. It does not
 * inherit SharedParams, so it has no shared fields.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class MailInfo
    {
        [JsonProperty("to")]
        public string To { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("content")]
        public string Content { get; set; }

        [JsonProperty("by")]
        public string By { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }
    }
}
