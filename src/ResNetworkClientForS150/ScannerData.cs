using System;

namespace DRScannerAdministrationTool.ResNetworkClientForS150
{
    /// <summary>
    /// A scanner heard by WebApiClient.GetHostList: "model number:model:serial", its address and
    /// when it last answered.
    /// </summary>
    public class ScannerData
    {
        public string scannerName { get; set; }
        public string scannerIp { get; set; }
        public DateTime time { get; set; }
    }
}
