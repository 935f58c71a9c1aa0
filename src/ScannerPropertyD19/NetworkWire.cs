/*
 * Adds nothing to SharedParams. Only the shared fields travel through this type.
 */
namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class NetworkWire : SharedParams
    {
    }
}
