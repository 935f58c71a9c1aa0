/*
 * Enumerations with no behaviour of their own; a member without an explicit value takes the
 * previous value plus one, starting from zero, so reordering or inserting members changes the
 * stored integers.
 */
namespace DRScannerAdministrationTool.ResAgentClient
{
    /// <summary>
    /// 更新種別
    /// </summary>
    public enum UPDATETYPE
    {
        VERSION_UP,
        SETTINGFILE
    }

    /// <summary>
    /// バージョンアップ対象
    /// </summary>
    public enum UPDATESUBTYPE
    {
        DRIVER,
        APPLICATION,
        FIRMWARWE,
        LUA_FIRMWARWE
    }

    /// <summary>
    /// 設定ファイル種別. The localize files are numbered from 100.
    /// </summary>
    public enum UPDATESUBTYPE_SETTING_FILE
    {
        /// <summary>
        /// Numbering starts at 4, so 0 to 3 are no member of this enum.
        /// </summary>
        CAPTUREONTOUCH = 4,
        SCANNER_JOB = 5,
        SCANNER_SETTING = 6,
        SCANNER_CERTIFICATE = 7,
        /// <summary>
        /// Later members count up from 100, so DE is 101 and ZTW is 114.
        /// </summary>
        SCANNER_LOC_EN = 100,
        SCANNER_LOC_DE,
        SCANNER_LOC_ES,
        SCANNER_LOC_FR,
        SCANNER_LOC_IT,
        SCANNER_LOC_JA,
        SCANNER_LOC_KO,
        SCANNER_LOC_NL,
        SCANNER_LOC_PT,
        SCANNER_LOC_RU,
        SCANNER_LOC_TH,
        SCANNER_LOC_TR,
        SCANNER_LOC_VI,
        SCANNER_LOC_ZCN,
        SCANNER_LOC_ZTW
    }

    /// <summary>
    /// ログ収集状態 (the agent's "Status")
    /// </summary>
    public enum LOGSTATUS
    {
        /// <summary>
        /// WATING is 0 and FAILED is 3.
        /// </summary>
        WATING,
        COLLECTINGLOGS,
        COMPLETE,
        FAILED
    }
}
