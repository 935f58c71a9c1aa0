using DRScannerAdministrationTool.ScannerAgentProperty;
using Newtonsoft.Json.Linq;

namespace DRScannerAdministrationTool.ResAgentClient
{
    /// <summary>
    /// スキャナーサービス情報 for AgentClient: the parts of the agent's service information
    /// (stored as USB_AGENT) that Form_DetailInfo shows. A missing part gives the defaults.
    /// </summary>
    public class ProcessScannerServiceInfoForAgentClient : AgentClient
    {
        public CeDeviceInfo GetCeDeviceInfo(JObject serviceInfo)
        {
            return serviceInfo["DeviceInfo"]?.ToObject<CeDeviceInfo>() ?? new CeDeviceInfo();
        }

        public CeScannerInfo GetCeScannerInfo(JObject serviceInfo)
        {
            return serviceInfo["ScannerInfo"]?.ToObject<CeScannerInfo>() ?? new CeScannerInfo();
        }

        public CeSystemInfo GetCeSystemInfo(JObject serviceInfo)
        {
            return serviceInfo["SystemInfo"]?.ToObject<CeSystemInfo>() ?? new CeSystemInfo();
        }
    }
}
