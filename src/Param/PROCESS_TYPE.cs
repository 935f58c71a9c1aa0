namespace DRScannerAdministrationTool.Param
{
    /// <summary>
    /// 処理種別 (stored in task files as its integer value)
    /// </summary>
    public enum PROCESS_TYPE
    {
        EXPORT_SCANNER_SETTING,
        EXPORT_JOB,
        EXPORT_LOG,
        EXPORT_LOC,
        IMPORT_SCANNER_SETTING,
        IMPORT_JOB,
        IMPORT_CERTIFICATE,
        VERSION_UP
    }
}
