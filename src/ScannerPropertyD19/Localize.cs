/*
 * Adds nothing to SharedParams. Only the shared fields, such as Lang, travel through this type.
 */
namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class Localize : SharedParams
    {
    }
}
