/*
 * Holds the job summary entries read from the JSON "info" array, plus the shared fields.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class JobsSummary : SharedParams
    {
        [JsonProperty("info")]
        public List<JobsSummaryObject> Info { get; set; }
    }
}
