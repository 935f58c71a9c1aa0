/*
 * Shows the panel language by returning the Lang field that SharedParams holds.
 */
namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class PanelLanguage : SharedParams
    {
        public string PanelLanguageToDisplay
        {
            get {
                return Lang;
            }
        }
    }
}
