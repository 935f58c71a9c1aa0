/*
 * Extends ScannerInfo with a single ProdcutName string, which starts as an empty string rather
 * than null.
 */
using DRScannerAdministrationTool.ScannerPropertyD19;
using Newtonsoft.Json;
using System.Net.Sockets;

namespace DRScannerAdministrationTool.Scanner
{
    public class ScannerInfoFormDNS : ScannerInfo
    {
        public string ProdcutName { get; set; } = "";
    }
}
