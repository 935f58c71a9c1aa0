/*
 * Holds the inputs of one import, certificate import or version-up task, with ProcessType choosing
 * which one; every string starts empty and ParamList starts as an empty list, so none of them is
 * null on construction.
 */
using System.Collections.Generic;
using DRScannerAdministrationTool.ResAgentClient;

namespace DRScannerAdministrationTool.Param
{
    /// <summary>
    /// インポート・バージョンアップ処理のパラメータ. Task files keep every public property by name.
    /// </summary>
    public class UpdateSettingParam
    {
        /// <summary>
        /// 証明書種別
        /// </summary>
        public enum CERT_TYPE
        {
            ROOT,
            SERVER
        }

        public PROCESS_TYPE ProcessType { get; set; }
        public string ProcessName { get; set; } = "";
        public string FileName { get; set; } = "";
        public string FolderPath { get; set; } = "";
        public string NetworkFilePath { get; set; } = "";
        public string Password { get; set; } = "";
        public string RequestBody { get; set; } = "";
        public List<string> ParamList { get; set; } = new List<string>();
        /// <summary>
        /// UPDATETYPE and its two subtype enums come from the ResAgentClient namespace, which is
        /// why that using directive is needed.
        /// </summary>
        public UPDATETYPE UpdateType { get; set; }
        public UPDATESUBTYPE UpdateSubType { get; set; }
        public UPDATESUBTYPE_SETTING_FILE UpdateSubTypeForSettingsFile { get; set; }
        public CERT_TYPE CertType { get; set; }
    }
}
