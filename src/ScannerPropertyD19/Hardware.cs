/*
 * Holds hardware identity and wireless details read from JSON: product, serial, wired and wireless
 * MAC addresses, SSID and security. Each field has a display accessor. Only ProductToDisplay
 * changes the text; the others return their field as is.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class Hardware : SharedParams
    {
        [JsonProperty("product")]
        public string Product { get; set; }

        [JsonProperty("serial")]
        public string Serial { get; set; }

        [JsonProperty("mac_wired")]
        public string Mac_wired { get; set; }

        [JsonProperty("mac_wireless")]
        public string Mac_wireless { get; set; }

        [JsonProperty("ssid")]
        public string Ssid { get; set; }

        [JsonProperty("security")]
        public string Security { get; set; }

        public string ProductToDisplay
        {
            get
            {
                // This is the brand word that is looked for in Product.
                var tmp = "canon";
                // The match may sit anywhere in Product, in any letter case. Even so, the cut
                // below always removes leading characters, as many as the word has (five).
                if (Product.IndexOf(tmp, System.StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // A name that starts with the word, a space and a model shows just the model
                    // after trimming. A Product without the word is returned untouched.
                    return Product.Substring(tmp.Length).Trim();
                }
                return Product;
            }
        }
        public string SerialToDisplay
        {
            get
            {
                return Serial;
            }
        }
        public string Mac_wiredToDisplay
        {
            get
            {
                return Mac_wired;
            }
        }
        public string Mac_wirelessToDisplay
        {
            get
            {
                return Mac_wireless;
            }
        }
        public string SsidToDisplay
        {
            get
            {
                return Ssid;
            }
        }
        public string SecurityToDisplay
        {
            get
            {
                return Security;
            }
        }
    }
}
