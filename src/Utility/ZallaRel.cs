/*
 * Opens an online help page in the default browser, choosing a language folder from the current UI
 * culture. Pages for unrecognized cultures come from the English folder.
 */
using System.Diagnostics;
using System.Globalization;

namespace DRScannerAdministrationTool.Utility
{
    class ZallaRel
    {
        public static void ShowHelpUsingBrowser(string page)
        {
            // Parent strips the region, so "fr-CA" gives "fr". A neutral UI culture such as "fr"
            // has the invariant culture as its parent, whose Name is empty, so it falls through to
            // English.
            CultureInfo cinfo = System.Threading.Thread.CurrentThread.CurrentUICulture.Parent;
            string helpDir = @"https://help.example/ims/management_tool/win/v1/";
            string helpFileName;
            // Each check ignores case; Chinese Simplified accepts both the "zh-Hans" and "zh-CHS"
            // culture names.
            if (string.Compare(cinfo.Name, "fr", true) == 0)
                helpFileName = string.Format("{0}{1}/{2}", helpDir, "french", page);
            else if (string.Compare(cinfo.Name, "de", true) == 0)
                helpFileName = string.Format("{0}{1}/{2}", helpDir, "german", page);
            else if (string.Compare(cinfo.Name, "it", true) == 0)
                helpFileName = string.Format("{0}{1}/{2}", helpDir, "italian", page);
            else if (string.Compare(cinfo.Name, "es", true) == 0)
                helpFileName = string.Format("{0}{1}/{2}", helpDir, "spanish", page);
            else if (string.Compare(cinfo.Name, "ja", true) == 0)
                helpFileName = string.Format("{0}{1}/{2}", helpDir, "japanese", page);
            else if (string.Compare(cinfo.Name, "tr", true) == 0)
                helpFileName = string.Format("{0}{1}/{2}", helpDir, "turkish", page);
            else if (string.Compare(cinfo.Name, "nl", true) == 0)
                helpFileName = string.Format("{0}{1}/{2}", helpDir, "dutch", page);
            else if (string.Compare(cinfo.Name, "ko", true) == 0)
                helpFileName = string.Format("{0}{1}/{2}", helpDir, "korean", page);
            else if (string.Compare(cinfo.Name, "zh-hans", true) == 0 || string.Compare(cinfo.Name, "zh-CHS", true) == 0)
                helpFileName = string.Format("{0}{1}/{2}", helpDir, "chinese-simplified", page);
            else
                helpFileName = string.Format("{0}{1}/{2}", helpDir, "english", page);
            Process proc = new Process();
            proc.StartInfo.FileName = helpFileName;
            // UseShellExecute hands the URL to the shell, which opens it in the default browser;
            // page is appended without escaping.
            proc.StartInfo.UseShellExecute = true;
            proc.Start();
        }
    }
}
