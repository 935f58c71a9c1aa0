/*
 * Plain JSON shape for an FTP destination: protocol, server, path, port and mode, user and
 * password, certificate and passphrase flags, the passphrase, and a fingerprint. It does not
 * inherit SharedParams, so it carries no token, result, language or other shared fields. The
 * numeric codes get no display mapping here.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class FTPInfo
    {
        [JsonProperty("protocol")]
        public int Protocol { get; set; }

        [JsonProperty("server")]
        public string Server { get; set; }

        [JsonProperty("path")]
        public string Path { get; set; }

        [JsonProperty("port")]
        public int Port { get; set; }

        [JsonProperty("mode")]
        public int Mode { get; set; }

        [JsonProperty("user")]
        public string User { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("cert")]
        public int Cert { get; set; }

        [JsonProperty("use_passphrase")]
        public int UsePassphrase { get; set; }

        [JsonProperty("passphrase")]
        public string Passphrase { get; set; }

        [JsonProperty("fingerprint")]
        public string Fingerprint { get; set; }
    }
}
