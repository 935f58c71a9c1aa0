/*
 * Base for most of the JSON property types here. It holds fields common to every message: token,
 * several id strings, result code, language and timezone. The strings start empty rather than
 * null. The two integers start at -1, so a value still at -1 means the JSON did not supply it.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class SharedParams
    {
        [JsonProperty("token")]
        public string Token { get; set; } = string.Empty;

        [JsonProperty("sid")]
        public string Sid { get; set; } = string.Empty;

        [JsonProperty("jid")]
        public string Jid { get; set; } = string.Empty;

        [JsonProperty("iid")]
        public string Iid { get; set; } = string.Empty;

        [JsonProperty("crid")]
        public string Crid { get; set; } = string.Empty;

        [JsonProperty("csid")]
        public string Csid { get; set; } = string.Empty;

        [JsonProperty("scid")]
        public string Scid { get; set; } = string.Empty;

        [JsonProperty("suid")]
        public string Suid { get; set; } = string.Empty;

        /// <summary>
        /// -1 stays when the JSON has no "result" key. A real result from the JSON replaces it.
        /// </summary>
        [JsonProperty("result")]
        public int Result { get; set; } = -1;

        [JsonProperty("lang")]
        public string Lang { get; set; } = string.Empty;

        /// <summary>
        /// Also starts at -1, so a missing "timezone" key can be told apart from a real value of 0.
        /// </summary>
        [JsonProperty("timezone")]
        public int Timezone { get; set; } = -1;
    }
}
