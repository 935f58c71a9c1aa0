/*
 * Holds the panel job view code from JSON "expression" and maps it to a resource label.
 */
using Newtonsoft.Json;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class PanelJobExpression : SharedParams
    {
        [JsonProperty("expression")]
        public int Expression { get; set; }

        public string ExpressionToDisplay {
            get {
                // Code 0 shows the icon label and code 1 the list label. Any other code shows "-".
                switch (Expression)
                {
                    case 0: return Properties.Resources.icon;
                    case 1: return Properties.Resources.list;
                    default: return "-";
                }
            }
        }
    }
}
