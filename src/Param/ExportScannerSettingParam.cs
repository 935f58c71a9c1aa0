namespace DRScannerAdministrationTool.Param
{
    /// <summary>
    /// エクスポート処理のパラメータ. Task files keep every public property by name.
    /// </summary>
    public class ExportScannerSettingParam
    {
        public PROCESS_TYPE ProcessType { get; set; }
        public string ProcessName { get; set; } = "";
        public string OutputPath { get; set; } = "";
        public string OutputFileName { get; set; } = "";
        public string RequestBody { get; set; } = "";
    }
}
