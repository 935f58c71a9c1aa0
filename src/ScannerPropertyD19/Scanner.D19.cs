/*
 * Holds the objects that Newtonsoft.Json fills from scanner replies, together with read-only
 * display members that turn their raw values into text. Timezone, ScannerVersion and Wifi extend
 * SharedParams. CeDeviceInfo, CeScannerInfo and CeSystemInfo stand alone and give their string
 * fields a "-" default, which stays when a key is absent. Display members keep no state of their
 * own: each read recomputes from the current property values, mapping numeric codes to fixed
 * English names or to localized Resources strings. CeDeviceInfo also nests DRIVER_ERROR, a table
 * of named integer error codes.
 */
using System;
using Newtonsoft.Json.Linq;


namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    /// <summary>
    /// タイムゾーン情報
    /// </summary>
    public class Timezone:SharedParams
    {
        /// <summary>
        /// GMT差分
        /// </summary>
        [Newtonsoft.Json.JsonProperty("gmtoff")]
        public string Gmtoff { get; set; }

        /// <summary>
        /// An offset such as "+09:00" is shown as "UTC+09:00". An empty or missing offset shows "-",
        /// the same placeholder the other display properties use for "no value".
        /// </summary>
        public string GmtoffToDisplay
        {
            get
            {
                // Gmtoff?.Length yields a null int? when Gmtoff is null, and comparing null with 0
                // is false, so null and empty both take the "-" branch without a separate null
                // check. The offset is prefixed as it is, with no check of sign or format, so "9"
                // would show as "UTC9".
                if (Gmtoff?.Length > 0)
                    return "UTC" + Gmtoff;
                else
                    return "-";
            }
        }

        /// <summary>
        /// Turns the integer Timezone value inherited from the base class into a zone name. The
        /// labels are string literals, not Resources entries, so they stay in English whatever the
        /// UI language, unlike the status texts in CeDeviceInfo.
        /// </summary>
        public string TimezoneToDisplay
        {
            get
            {
                string retStr = "-";
                // Each case casts a DrTimezone.Timezone member to int, so the switch compares raw
                // numbers. Case labels must be distinct constants, so two enum members sharing a
                // value would stop this switch from compiling. The order of the cases has no
                // effect on the result.
                switch (this.Timezone)
                {
                    case (int)DrTimezone.Timezone.Dateline:
                        retStr = "Dateline";
                        break;
                    case (int)DrTimezone.Timezone.Samoa:
                        retStr = "Samoa";
                        break;
                    case (int)DrTimezone.Timezone.Hawaiian:
                        retStr = "Hawaiian";
                        break;
                    case (int)DrTimezone.Timezone.Alaskan:
                        retStr = "Alaskan";
                        break;
                    case (int)DrTimezone.Timezone.Pacific_Mexico:
                        // Labels cannot be derived from member names mechanically. Pacific_Mexico
                        // shows as Pacific(Mexico), Central_America as Central America, and
                        // W_Europe as W.Europe, so each label has to be written out here.
                        retStr = "Pacific(Mexico)";
                        break;
                    case (int)DrTimezone.Timezone.Pacific:
                        retStr = "Pacific";
                        break;
                    case (int)DrTimezone.Timezone.US_Mountain:
                        retStr = "US Mountain";
                        break;
                    case (int)DrTimezone.Timezone.Mountain_Mexico:
                        retStr = "Mountain(Mexico)";
                        break;
                    case (int)DrTimezone.Timezone.Mountain:
                        retStr = "Mountain";
                        break;
                    case (int)DrTimezone.Timezone.Central_Mexico:
                        retStr = "Central(Mexico)";
                        break;
                    case (int)DrTimezone.Timezone.Canada_Central:
                        retStr = "Canada Central";
                        break;
                    case (int)DrTimezone.Timezone.Central_America:
                        retStr = "Central America";
                        break;
                    case (int)DrTimezone.Timezone.Central:
                        retStr = "Central";
                        break;
                    case (int)DrTimezone.Timezone.US_Eastern:
                        retStr = "US Eastern";
                        break;
                    case (int)DrTimezone.Timezone.SA_Pacific:
                        retStr = "SA Pacific";
                        break;
                    case (int)DrTimezone.Timezone.Eastern:
                        retStr = "Eastern";
                        break;
                    case (int)DrTimezone.Timezone.SA_Western:
                        retStr = "SA Western";
                        break;
                    case (int)DrTimezone.Timezone.Central_Brazil:
                        retStr = "Central Brazil";
                        break;
                    case (int)DrTimezone.Timezone.Atlantic:
                        retStr = "Atlantic";
                        break;
                    case (int)DrTimezone.Timezone.Newfoundland:
                        retStr = "Newfoundland";
                        break;
                    case (int)DrTimezone.Timezone.Pacific_SA:
                        retStr = "Pacific SA";
                        break;
                    case (int)DrTimezone.Timezone.Greenland:
                        retStr = "Greenland";
                        break;
                    case (int)DrTimezone.Timezone.SA_Eastern:
                        retStr = "SA Eastern";
                        break;
                    case (int)DrTimezone.Timezone.E_South_America:
                        retStr = "E.South America";
                        break;
                    case (int)DrTimezone.Timezone.MidAtlantic:
                        // This label has spaces around the hyphen while the member name
                        // MidAtlantic has none; code that matches on display text must use this
                        // exact string.
                        retStr = "Mid - Atlantic";
                        break;
                    case (int)DrTimezone.Timezone.Azores:
                        retStr = "Azores";
                        break;
                    case (int)DrTimezone.Timezone.Cape_Verde:
                        retStr = "Cape Verde";
                        break;
                    case (int)DrTimezone.Timezone.Greenwich:
                        // Greenwich and GMT are separate codes with separate labels, so each needs
                        // its own case to show a name.
                        retStr = "Greenwich";
                        break;
                    case (int)DrTimezone.Timezone.GMT:
                        retStr = "GMT";
                        break;
                    case (int)DrTimezone.Timezone.W_Europe:
                        retStr = "W.Europe";
                        break;
                    case (int)DrTimezone.Timezone.Central_European:
                        retStr = "Central European";
                        break;
                    case (int)DrTimezone.Timezone.Romance:
                        retStr = "Romance";
                        break;
                    case (int)DrTimezone.Timezone.Central_Europe:
                        retStr = "Central Europe";
                        break;
                    case (int)DrTimezone.Timezone.W_Central_Africa:
                        retStr = "W.Central Africa";
                        break;
                    case (int)DrTimezone.Timezone.GTB:
                        retStr = "GTB";
                        break;
                    case (int)DrTimezone.Timezone.Jordan:
                        retStr = "Jordan";
                        break;
                    case (int)DrTimezone.Timezone.Namibia:
                        retStr = "Namibia";
                        break;
                    case (int)DrTimezone.Timezone.Jerusalem:
                        retStr = "Jerusalem";
                        break;
                    case (int)DrTimezone.Timezone.Egypt:
                        retStr = "Egypt";
                        break;
                    case (int)DrTimezone.Timezone.South_Africa:
                        retStr = "South Africa";
                        break;
                    case (int)DrTimezone.Timezone.Middle_East:
                        retStr = "Middle East";
                        break;
                    case (int)DrTimezone.Timezone.FLE:
                        retStr = "FLE";
                        break;
                    case (int)DrTimezone.Timezone.E_Europe:
                        retStr = "E.Europe";
                        break;
                    case (int)DrTimezone.Timezone.Arab:
                        retStr = "Arab";
                        break;
                    case (int)DrTimezone.Timezone.Georgia:
                        retStr = "Georgia";
                        break;
                    case (int)DrTimezone.Timezone.E_Africa:
                        retStr = "E.Africa";
                        break;
                    case (int)DrTimezone.Timezone.Arabic:
                        retStr = "Arabic";
                        break;
                    case (int)DrTimezone.Timezone.Russian:
                        retStr = "Russian";
                        break;
                    case (int)DrTimezone.Timezone.Iran:
                        retStr = "Iran";
                        break;
                    case (int)DrTimezone.Timezone.Arabian:
                        retStr = "Arabian";
                        break;
                    case (int)DrTimezone.Timezone.Caucasus:
                        retStr = "Caucasus";
                        break;
                    case (int)DrTimezone.Timezone.Azerbaijan:
                        retStr = "Azerbaijan";
                        break;
                    case (int)DrTimezone.Timezone.Afghansistern:
                        retStr = "Afghansistern";
                        break;
                    case (int)DrTimezone.Timezone.West_Asia:
                        retStr = "West Asia";
                        break;
                    case (int)DrTimezone.Timezone.Ekaterinburg:
                        retStr = "Ekaterinburg";
                        break;
                    case (int)DrTimezone.Timezone.Sri_Lanka:
                        retStr = "Sri Lanka";
                        break;
                    case (int)DrTimezone.Timezone.India:
                        retStr = "India";
                        break;
                    case (int)DrTimezone.Timezone.Nepal:
                        retStr = "Nepal";
                        break;
                    case (int)DrTimezone.Timezone.Central_Asia:
                        retStr = "Central Asia";
                        break;
                    case (int)DrTimezone.Timezone.N_Central_Asia:
                        retStr = "N.Central Asia";
                        break;
                    case (int)DrTimezone.Timezone.Myanmar:
                        retStr = "Myanmar";
                        break;
                    case (int)DrTimezone.Timezone.North_Asia:
                        retStr = "North Asia";
                        break;
                    case (int)DrTimezone.Timezone.SE_Asia:
                        retStr = "SE Asia";
                        break;
                    case (int)DrTimezone.Timezone.North_Asia_East:
                        retStr = "North Asia East";
                        break;
                    case (int)DrTimezone.Timezone.Malay_Peninsula:
                        retStr = "Malay Peninsula";
                        break;
                    case (int)DrTimezone.Timezone.W_Australia:
                        retStr = "W.Australia";
                        break;
                    case (int)DrTimezone.Timezone.China:
                        retStr = "China";
                        break;
                    case (int)DrTimezone.Timezone.Taipei:
                        retStr = "Taipei";
                        break;
                    case (int)DrTimezone.Timezone.Korea:
                        retStr = "Korea";
                        break;
                    case (int)DrTimezone.Timezone.Yakutsk:
                        retStr = "Yakutsk";
                        break;
                    case (int)DrTimezone.Timezone.Tokyo:
                        retStr = "Tokyo";
                        break;
                    case (int)DrTimezone.Timezone.Cen_Australia:
                        retStr = "Cen.Australia";
                        break;
                    case (int)DrTimezone.Timezone.AUS_Central:
                        retStr = "AUS Central";
                        break;
                    case (int)DrTimezone.Timezone.Vladivostok:
                        retStr = "Vladivostok";
                        break;
                    case (int)DrTimezone.Timezone.AUS_Eastern:
                        retStr = "AUS Eastern";
                        break;
                    case (int)DrTimezone.Timezone.West_Pacific:
                        retStr = "West Pacific";
                        break;
                    case (int)DrTimezone.Timezone.E_Australia:
                        retStr = "E.Australia";
                        break;
                    case (int)DrTimezone.Timezone.Tasmania:
                        retStr = "Tasmania";
                        break;
                    case (int)DrTimezone.Timezone.Central_Pacific:
                        retStr = "Central Pacific";
                        break;
                    case (int)DrTimezone.Timezone.New_Zealand:
                        retStr = "New Zealand";
                        break;
                    case (int)DrTimezone.Timezone.Fiji_Islands:
                        retStr = "Fiji Islands";
                        break;
                    case (int)DrTimezone.Timezone.Tonga:
                        retStr = "Tonga";
                        break;
                }

                // A code with no matching case falls through with retStr still "-", the same
                // placeholder GmtoffToDisplay uses for an empty offset.
                return retStr;
            }
        }
    }

    /// <summary>
    /// システムバージョン
    /// </summary>
    public class ScannerVersion:SharedParams
    {
        /// <summary>
        /// MAINバージョン
        /// </summary>
        [Newtonsoft.Json.JsonProperty("MAIN")]
        public string MAIN { get; set; }

        /// <summary>
        /// Firmバージョン
        /// </summary>
        [Newtonsoft.Json.JsonProperty("SUB1")]
        public string Firm { get; set; }

        /// <summary>
        /// Kernelバージョン
        /// </summary>
        [Newtonsoft.Json.JsonProperty("SUB2")]
        public string Kernel { get; set; }

        /// <summary>
        /// Returns the raw MAIN value; this class sets no "-" default, so an absent key shows as
        /// null rather than as a placeholder.
        /// </summary>
        public string MAINToDisplay
        {
            get
            {
                return this.MAIN;
            }
        }
        /// <summary>
        /// Named after the JSON key SUB1, but reads Firm, the property that JsonProperty binds to
        /// that key; a null Firm is returned as null.
        /// </summary>
        public string SUB1ToDisplay
        {
            get
            {
                return Firm;
            }
        }
        /// <summary>
        /// Named after the JSON key SUB2, but reads Kernel, the property bound to that key; like
        /// the other two version getters, it does not replace a null.
        /// </summary>
        public string SUB2ToDisplay
        {
            get
            {
                return Kernel;
            }
        }
    }

    /// <summary>
    /// Wifi情報
    /// </summary>
    public class Wifi:SharedParams
    {
        /// <summary>
        /// SSID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("count")]
        public int Count { get; set; }

        /// <summary>
        /// 利用可能SSID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("avail")]
        public string[] Avail { get; set; }

        /// <summary>
        /// SSID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ssid")]
        public string Ssid { get; set; }

        /// <summary>
        /// セキュリティ種別
        /// </summary>
        [Newtonsoft.Json.JsonProperty("security")]
        public string Security { get; set; }

        /// <summary>
        /// Count is a non-nullable int, so a reply without "count" still shows "0", not "-"; the
        /// digits follow the current culture's integer format.
        /// </summary>
        public string CountToDisplay
        {
            get
            {
                return this.Count.ToString();
            }
        }

        /// <summary>
        /// Each available SSID is followed by CRLF, including the last one. So ["a","b"] gives
        /// "a\r\nb\r\n", and an empty or missing array gives an empty string.
        /// </summary>
        public string AvailToDisplay
        {
            get
            {
                string retStr = string.Empty;
                // Avail?.Length is null when Avail is null, and i < null is false, so the loop
                // body never runs and the empty string set above is returned.
                for (int i = 0; i < this.Avail?.Length; i++)
                {
                    string avail = this.Avail[i];
                    // A null entry concatenates as empty text and so adds a bare CRLF line; every
                    // entry, including the last, adds exactly one CRLF.
                    retStr += avail + "\r\n";
                }

                return retStr;

            }
        }

        /// <summary>
        /// Returns Ssid unchanged; there is no default, so an absent key yields null.
        /// </summary>
        public string SsidToDisplay
        {
            get
            {
                return this.Ssid;
            }
        }

        /// <summary>
        /// Passes the security type through unchanged, null when the key is absent.
        /// </summary>
        public string SecurityToDisplay
        {
            get
            {
                return this.Security;
            }
        }
    }
}

//スキャナ情報
namespace DRScannerAdministrationTool.ScannerAgentProperty
{
    /// <summary>
    /// ScannerAgent.dll 情報
    /// </summary>
    public class CeDeviceInfo
    {
        /// <summary>
        /// Errorヒストリ
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ErrorHistory")]
        public JArray ErrorHistory { get; set; }

        /// <summary>
        /// 原稿送り履歴
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ScanHistory")]
        public JArray ScanHistory { get; set; }

        /// <summary>
        /// アップデイトファイル履歴
        /// </summary>
        [Newtonsoft.Json.JsonProperty("UpdateHistory")]
        public JArray UpdateHistory { get; set; }

        /// <summary>
        /// スキャナ型名
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceDvInfoDeviceName")]
        public string CeDvInfoDeviceName { get; set; } = "-";


        /// <summary>
        /// スキャナステータス
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceDvInfoDeviceStatus")]
        public int CeDvInfoDeviceStatus { get; set; }



        /// <summary>
        /// スキャナタイプ	
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceDvInfoDeviceType")]
        public int CeDvInfoDeviceType { get; set; }

        /// <summary>
        /// エラーステータス
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceDvInfoErrorStatus")]
        public int CeDvInfoErrorStatus { get; set; }

        /// <summary>
        /// スキャナホスト名	
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceDvInfoHostName")]
        public string CeDvInfoHostName { get; set; } = "-";

        /// <summary>
        /// ローラ応答回数
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceDvInfoRollerCount")]
        public int CeDvInfoRollerCount { get; set; }

        /// <summary>
        /// ローラステータス
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceDvInfoRollerStatus")]
        public int CeDvInfoRollerStatus { get; set; }

        /// <summary>
        /// 原稿送り回数	
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceDvInfoScanCount")]
        public int CeDvInfoScanCount { get; set; }
        
        /// <summary>
        /// スキャナシリアルNo
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceDvInfoSerialNumber")]
        public string CeDvInfoSerialNumber { get; set; } = "-";

        /// <summary>
        /// 最終動作時刻 (YYYYMMDDhhmmss)
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceDvInfoTimeStamp")]
        public string CeDvInfoTimeStamp { get; set; } = "-";

        /// <summary>
        /// スキャナファームウェアバージョン	
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceDvInfofirmVersion")]
        public string CeDvInfofirmVersion { get; set; } = "-";

        /// <summary>
        /// Returns the stored name; the "-" initializer remains only when the reply has no
        /// ceDvInfoDeviceName key, because the serializer leaves properties with absent keys
        /// untouched.
        /// </summary>
        public string DvInfoDeviceNameToDisplay
        {
            get
            {
                return this.CeDvInfoDeviceName;
            }
        }

        /// <summary>
        /// Status 0 shows the literal "-", while any value outside 0 to 3, negative ones included,
        /// shows the localized Status_Unknown text, so the two unknown cases look different on
        /// screen.
        /// </summary>
        public string DvInfoDeviceStatusToDisplay
        {
            get
            {
                // This initial value is overwritten on every path, because the switch has a
                // default branch.
                string retStr = "-";
                switch (this.CeDvInfoDeviceStatus)
                {
                    case 0:
                        {//unknow
                            retStr = "-";
                            break;
                        }
                    case 1:
                        {//logoff
                            // Codes 1, 2 and 3 map to Resources strings, so their text follows the
                            // UI culture rather than being fixed here.
                            retStr = DRScannerAdministrationTool.Properties.Resources.Status_logoff;
                            break;
                        }
                    case 2:
                        {//logon
                            retStr = DRScannerAdministrationTool.Properties.Resources.Status_logon;
                            break;
                        }
                    case 3:
                        {//connecting
                            retStr = DRScannerAdministrationTool.Properties.Resources.Status_connect;
                            break;
                        }
                    default:
                        {//unknow
                            retStr = DRScannerAdministrationTool.Properties.Resources.Status_Unknown;
                            break;
                        }
                }

                return retStr;
            }
        }

        /// <summary>
        /// Types 1 and 2 get localized names, while 0 and every other value show "-". The status
        /// getters differ: they use Status_Unknown for unlisted codes.
        /// </summary>
        public string DvInfoDeviceTypeToDisplay
        {
            get
            {
                string retStr = "-";
                switch (this.CeDvInfoDeviceType)
                {
                    case 1:
                        {//DR-M160II,DR-M140,DR-C240
                            retStr = DRScannerAdministrationTool.Properties.Resources.Scanner_type_DR;
                            break;
                        }
                    case 2:
                        {//DR-G1130,DR-G1100,DR-Z API
                            retStr = DRScannerAdministrationTool.Properties.Resources.Scanner_type_NW;
                            break;
                        }
                    default:
                        {//unknow
                            retStr = "-";
                            break;
                        }
                }
                return retStr;
            }
        }

        public string DvInfoErrorStatusToDisplay
        {
            get
            {
                // Only 0 is turned into words, the localized E_SUCCESS. Any other code, such as
                // -4426, is shown as the bare number "-4426" and is not looked up in DRIVER_ERROR.
                if (this.CeDvInfoErrorStatus == 0)
                    return DRScannerAdministrationTool.Properties.Resources.E_SUCCESS;

                return this.CeDvInfoErrorStatus.ToString();
            }
        }

        public string DvInfoHostNameToDisplay
        {
            get
            {
                return this.CeDvInfoHostName;
            }
        }

        public string DvInfoRollerCountToDisplay
        {
            get
            {
                // The roller count is an int with no default, so a missing ceDvInfoRollerCount
                // shows "0" rather than "-".
                return this.CeDvInfoRollerCount.ToString();
            }
        }

        /// <summary>
        /// Follows the device-status pattern: 0 shows "-", 1 maps to Status_Nomal, 2 maps to
        /// Status_Replace, and any other value maps to Status_Unknown.
        /// </summary>
        public string DvInfoRollerStatusToDisplay
        {
            get
            {
                string retStr = "-";
                switch (this.CeDvInfoRollerStatus)
                {
                    case 0:
                        {//unknow
                            retStr = "-";
                            break;
                        }
                    case 1:
                        {//正常
                            retStr = DRScannerAdministrationTool.Properties.Resources.Status_Nomal;
                            break;
                        }
                    case 2:
                        {//交換
                            retStr = DRScannerAdministrationTool.Properties.Resources.Status_Replace;
                            break;
                        }
                    default:
                        {//unknow
                            retStr = DRScannerAdministrationTool.Properties.Resources.Status_Unknown;
                            break;
                        }
                }

                return retStr;
            }
        }

        public string DvInfoScanCountToDisplay
        {
            get
            {
                // Shown in decimal like the roller count; "0" when the key is absent.
                return this.CeDvInfoScanCount.ToString();
            }
        }

        public string DvInfoSerialNumberToDisplay
        {
            get
            {
                // Passes the serial number through, "-" when the key was absent.
                return this.CeDvInfoSerialNumber;
            }
        }

        public string DvInfoTimeStampToDisplay
        {
            get
            {
                // The "-" from the initializer marks a missing timestamp and is returned
                // untouched. Any other value goes to ParseExact, so an empty string, a null, or
                // text that is not exactly yyyyMMddHHmmss with in-range fields throws from this
                // getter. HH is the 24-hour field, so an hour of 13 means 1 p.m.
                if (this.CeDvInfoTimeStamp != "-")
                {
                    //UTCからローカルタイムに変換
                    DateTime time = DateTime.ParseExact(
                        this.CeDvInfoTimeStamp,
                        "yyyyMMddHHmmss",
                        System.Globalization.DateTimeFormatInfo.InvariantInfo,
                        System.Globalization.DateTimeStyles.NoCurrentDateDefault);

                    // ParseExact returns a DateTime of Unspecified kind, which ConvertTimeFromUtc
                    // accepts and treats as UTC. The result is shifted by the local zone's offset
                    // for that instant, so 03:00 stored shows as 12:00 on a machine at UTC+09:00.
                    // It is then formatted with the current culture's default pattern.
                    System.TimeZoneInfo localZone = System.TimeZoneInfo.Local;
                    return System.TimeZoneInfo.ConvertTimeFromUtc(time, localZone).ToString();
                }
                else
                {
                    return this.CeDvInfoTimeStamp;
                }
            }
        }

        public string DvInfofirmVersionToDisplay
        {
            get
            {
                // Passes the firmware version string through, "-" when the key was absent.
                return this.CeDvInfofirmVersion;
            }
        }

        /// <summary>
        /// ドライバーエラー（JobToolのエラーコード）
        /// </summary>
        public enum DRIVER_ERROR
        {
            /// <summary>
            /// Error: Scanner not ready
            /// </summary>
            PIX_ERR_NOTREADY = -4400,
            /// <summary>
            /// Error: no page
            /// </summary>
            PIX_ERR_NOPAGE,
            /// <summary>
            /// Error: pages jammed
            /// </summary>
            PIX_ERR_PAGES,
            /// <summary>
            /// Error: don't know what happend(generic error)
            /// </summary>
            PIX_ERR_DONTKNOW,
            /// <summary>
            /// Error: Setup wrong for scanner type
            /// </summary>
            PIX_ERR_BADSETUP,
            /// <summary>
            /// Error: Invalid device chosen
            /// </summary>
            PIX_ERR_NODEV,
            /// <summary>
            /// Error: Wrong driver for device
            /// </summary>
            PIX_ERR_NOTME,
            /// <summary>
            /// Error: Driver didn't aquire device
            /// </summary>
            PIX_ERR_END,
            /// <summary>
            /// Error: Driver got bad params in RCfunc
            /// </summary>
            PIX_ERR_PARAMERR,
            /// <summary>
            /// Error: Must open device first
            /// </summary>
            PIX_ERR_NOTOPEN,
            /// <summary>
            /// Error: 5-sec Timeout on light
            /// </summary>
            PIX_ERR_TIMEOUT,
            /// <summary>
            /// The members above after PIX_ERR_NOTREADY have no explicit value, so each is one more
            /// than the previous: PIX_ERR_NOPAGE is -4399 and PIX_ERR_TIMEOUT is -4390. From here
            /// on every value is explicit and the numbers run downward with gaps. A member added
            /// without a value would take the previous value plus one, so one after
            /// PIX_ERR_STILLOPEN would be -4412.
            /// </summary>
            PIX_ERR_STILLOPEN = -4413,
            PIX_ERR_FREADER = -4415,
            PIX_ERR_BAD_HANDLE = -4423,
            /// <summary>
            /// 原稿が詰まっています。
            /// </summary>
            PIX_ERR_JAM = -4426,
            PIX_ERR_NOBOARD = -4427,
            PIX_ERR_NOMSDRV = -4428,
            /// <summary>
            /// フロントカバーが開いています
            /// </summary>
            PIX_ERR_COVER = -4429,
            PIX_ERR_LAMP = -4430,
            PIX_ERR_SCANNER = -4431,
            PIX_ERR_COMM = -4432,
            PIX_ERR_SOFTWARE = -4433,
            PIX_ERR_BADCARD = -4434,
            PIX_ERR_TRANSPORT = -4435,
            PIX_ERR_OVERHEAT = -4436,
            PIX_ERR_BUSY = -4437,
            PIX_ERR_NOTNOW = -4438,
            PIX_ERR_PROCHALT = -4439,
            PIX_ERR_TOOSMALL = -4440,
            PIX_ERR_FLFOPEN = -4450,
            PIX_ERR_FPTOOLONG = -4451,
            PIX_ERR_FIFOPEN = -4452,
            PIX_ERR_FBADFMT = -4453,
            PIX_ERR_FRDERR = -4454,
            PIX_ERR_FWN16 = -4455,
            PIX_ERR_BADCOMP = -4456,
            PIX_ERR_FUNSUPP = -4457,
            PIX_ERR_FEOF = -4458,
            PIX_ERR_COLOR = -4459,
            PIX_ERR_TWAIN = -4460,
            PIX_ERR_TOOMANYTAGS = -4461,
            PIX_ERR_WINDOWRANGE = -4462,
            PIX_ERR_DIVBYZERO = -4463,
            PIX_ERR_BATCHSEP = -4464,
            /// <summary>
            /// The PIX_ERR codes continue in the -4500 range. Values in this enum must stay unique,
            /// because Enum.ToString or Enum.GetName on a value shared by two members can return
            /// either name.
            /// </summary>
            PIX_ERR_NOMEM = -4500,
            PIX_ERR_PARAM = -4501,
            PIX_ERR_BADTAG = -4502,
            PIX_ERR_NOCHANGE = -4503,
            PIX_ERR_NOPIXDFLT = -4504,
            PIX_ERR_ACCESS = -4505,
            PIX_ERR_BADPATH = -4506,
            PIX_ERR_CLOSE = -4507,
            PIX_ERR_CREAT = -4508,
            PIX_ERR_DISKFULL = -4509,
            PIX_ERR_HANDLE = -4510,
            PIX_ERR_TOOMANY = -4511,
            PIX_ERR_WRITE = -4512,
            PIX_ERR_BADACCESS = -4513,
            PIX_ERR_NOTFOUND = -4514,
            PIX_ERR_OPEN = -4515,
            PIX_ERR_BADMAGIC = -4516,
            PIX_ERR_SEEK = -4517,
            PIX_ERR_NOFUNC = -4518,
            PIX_ERR_NOTLOADED = -4519,
            PIX_ERR_UNKNOWN = -4523,
            PIX_ERR_UNLINK = -4524,
            PIX_ERR_NOCURSCANNER = -4525,
            PIX_ERR_CANCEL = -4526,
            PIX_ERR_COPYNEWER1 = -4529,
            PIX_ERR_COPYNEWER2 = -4530,
            PIX_ERR_ADDSCANNER = -4531,
            PIX_ERR_PUTENV = -4532,
            PIX_ERR_GETENV = -4533,
            PIX_ERR_SAMEDEVICE = -4534,
            PIX_ERR_CREATESEL = -4535,
            PIX_ERR_CANTFIND = -4536,
            PIX_ERR_RESTRICT = -4537,
            PIX_ERR_DRIVERBUSY = -4539,
            PIX_ERR_SYSVERSION = -4540,
            PIX_ERR_NOSHARE = -4541,
            PIX_ERR_LOCKED = -4542,
            PIX_ERR_SHAREBUF = -4543,
            PIX_ERR_SHARE = -4544,
            PIX_ERR_EXISTS = -4545,
            PIX_ERR_READ = -4546,
            PIX_ERR_PIXVERSION = -4547,
            PIX_ERR_ASPI_NODRIVER = -4552,
            PIX_ERR_ASPI_NOIOCTL = -4553,
            PIX_ERR_ASPI_NOSTACK = -4554,
            PIX_ERR_ASPI_CALLFAIL = -4555,
            PIX_ERR_ASPI_PROGRESS = -4556,
            PIX_ERR_ASPI_INVALID = -4558,
            PIX_ERR_ASPI_ADAPTER = -4559,
            PIX_ERR_ASPI_NOTFOUND = -4560,
            PIX_ERR_ASPI_ERROR = -4561,
            PIX_ERR_ASPI_NOMEM = -4562,
            PIX_ERR_IMPROPER_PATH = -4568,
            PIX_ERR_NET_NOWINSOCK = -4570,
            PIX_ERR_NET_NETDOWN = -4571,
            PIX_ERR_NET_NOSOCKET = -4573,
            PIX_ERR_NET_NOBUFFER = -4574,
            PIX_ERR_NET_HOSTNOTFOUND = -4576,
            PIX_ERR_NET_NOTHREAD = -4577,
            PIX_ERR_NET_LISTEN = -4578,
            PIX_ERR_NET_ADDRINUSE = -4579,
            PIX_ERR_NET_NETUNREACH = -4583,
            PIX_ERR_NET_NOCONNECTION = -4585,
            PIX_ERR_PERM_NOACCESS = -4587,
            PIX_ERR_NET_NEEDMORE = -4588,
            PIX_ERR_UNSAFE_DRIVER = -4589,
            PIX_ERR_FILETYPE_UNAVAILABLE = -4592,
            PIX_ERR_DRIVERNOTINPIPE = -4593,
            PIX_ERR_CANT_LOAD_DRIVER = -4594,
            /// <summary>
            /// never occurs
            /// </summary>
            PIX_ERR_xxx = -4599,
            PIX_ERR_FMTNOTALLOWED = -4601,
            PIX_ERR_NOT_AVAILABLE = -4602,
            PIX_ERR_NET_TIMEOUT = -4605,
            PIX_ERR_NET_NORECOVERY = -4606,
            PIX_ERR_NOTMULTIPAGE = -4607,
            PIX_ERR_NOFILEDRIVERS = -4609,
            PIX_ERR_IMAGETOOWIDE = -4610,
            PIX_ERR_FILTERREMOVED = -4613,
            PIX_ERR_FILTERDLGTITLE = -4614,
            PIX_ERR_SAMEDIR = -4615,
            PIX_ERR_PXIVER = -4616,
            PIX_ERR_NOSTRIPOFFSET = -4617,
            PIX_ERR_DOOR_OPEN = -4618,
            PIX_ERR_MULTIFEED = -4619,
            PIX_ERR_MOTHERBOARD = -4620,
            PIX_ERR_SCSIBOARD = -4621,
            PIX_ERR_FRONT_CCD = -4622,
            PIX_ERR_BACK_CCD = -4623,
            PIX_ERR_COM_UNKNOWN = -4624,
            PIX_ERR_NOTCONFIGURED = -4625,
            PIX_ERR_NOTCONFIGUREDVERSION = -4626,
            /// <summary>
            /// 原稿重送エラー
            /// </summary>
            PIX_ERR_DOUBLEFEEDDETECTED = -4628,
            /// <summary>
            /// Last PIX_ERR code; the TORVIDEX codes that follow use the -4700 and -4800 ranges, so
            /// the two families do not overlap.
            /// </summary>
            PIX_ERR_LOCKFAILED = -4630,

            /* DR_M7 スキャナエラーコード 
            ---------------------------------*/
            /// <summary>
            /// ホチキス針検出
            /// </summary>
            TORVIDEX_ERR_DETECTSTAPLE = -4707,
            /// <summary>
            /// 1枚目スキャン終了時点で残りバッファ容量が読込方式の最少容量を満たさない
            /// </summary>
            TORVIDEX_ERR_SCANNER_NOTENOUGHMEMORY = -4708,
            /// <summary>
            /// 混載検知
            /// </summary>
            TORVIDEX_ERR_DETECTMIXEDSCAN = -4709,
            /// <summary>
            /// 斜行検知
            /// </summary>
            TORVIDEX_ERR_DETECTSKEW = -4710,
            /// <summary>
            /// 異物検知
            /// </summary>
            TORVIDEX_ERR_DETECTDUST = -4711,
            /// <summary>
            /// バスリセット
            /// </summary>
            TORVIDEX_ERR_BUSRESET = -4716,
            /// <summary>
            /// カウントオンリーモードエラー
            /// </summary>
            TORVIDEX_ERR_COUNTONLYMODE = -4760,

            /* 検証スキャン エラーコード 
            ---------------------------------*/
            /// <summary>
            /// （検証スキャン時）枚数チェックOVER
            /// </summary>
            TORVIDEX_ERR_VERIFYCOUNT_MANY = -4761,
            /// <summary>
            /// （検証スキャン時）枚数チェックUNDER
            /// </summary>
            TORVIDEX_ERR_VERIFYCOUNT_FEW = -4762,
            /// <summary>
            /// （検証スキャン時）サイズチェックエラー
            /// </summary>
            TORVIDEX_ERR_WRONGAREA = -4763,
            /// <summary>
            /// (検証スキャン時)画像のサイズが大きすぎる場合に返却されます。
            /// </summary>
            TORVIDEX_ERR_ENDORSERIMAGE_TOOBIG = -4764,
            
            /* DR_M7 LCDタッチパネル型番
            ---------------------------------*/
            /// <summary>
            /// LCDユニットカートリッジ未接続
            /// </summary>
            TORVIDEX_ERR_NOCARTRIDGE = -4791,
            /// <summary>
            /// EPBトレイが開いている
            /// </summary>
            TORVIDEX_ERR_OPEN_BIZ_TRAY = -4800,
            /// <summary>
            /// EPBがPBからEBに変更になった
            /// </summary>
            TORVIDEX_ERR_CHANGE_BIZ_TRAY = -4801,
            /// <summary>
            /// 給紙エラー
            /// ホチキス針検知に関しては、
            /// DRV_ENDORSERERR_STAPLE_DETECTが返却されます。
            /// </summary>
            TORVIDEX_ERR_CALIBRATION_FAILED = -4802,
            /// <summary>
            /// 原稿送り禁止状態
            /// </summary>
            TORVIDEX_ERR_SCANNER_LOCKED = -4803,
            /// <summary>
            /// スキャナが見つからない
            /// </summary>
            TORVIDEX_ERR_NOTFIND_FEEDER_SCANNER = -4804,
       }
    }

    /// <summary>
    /// CeScannerInfoFolder
    /// </summary>
    public  class CeScannerInfo
    {
        /// <summary>
        /// DRCOT バージョン
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceDRCOTVersion")]
        public string CeDRCOTVersion { get; set; } = "-";

        /// <summary>
        /// DRCapp.e バージョン
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceDRCappeVersion")]
        public string CeDRCappeVersion { get; set; } = "-";

        /// <summary>
        /// DRJobTool バージョン
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceDRJobToolVersion")]
        public string CeDRJobToolVersion { get; set; } = "-";

        /// <summary>
        /// プラグインモジュール
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceDRDriverVersion")]
        public string CeDRDriverVersion { get; set; } = "-";

        /// <summary>
        /// Plugins
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Plugins")]
        public JArray Plugins { get; set; }

    }

    /// <summary>
    ///ScannerAgent.dll システム情報
    /// </summary>
    public class CeSystemInfo
    {
        /// <summary>
        /// The trap settings are read as integers; an absent key leaves the int at 0, which cannot
        /// be told apart from an explicit 0 in the reply.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceEnableConnectTrap")]
        public int CeEnableConnectTrap { get; set; }

        [Newtonsoft.Json.JsonProperty("ceEnableErrorTrap")]
        public int CeEnableErrorTrap { get; set; }

        [Newtonsoft.Json.JsonProperty("ceEnableLogonTrap")]
        public int CeEnableLogonTrap { get; set; }

        [Newtonsoft.Json.JsonProperty("ceEnablePowerTrap")]
        public int CeEnablePowerTrap { get; set; }

        [Newtonsoft.Json.JsonProperty("ceEnableRollerTrap")]
        public int CeEnableRollerTrap { get; set; }

        [Newtonsoft.Json.JsonProperty("ceEnableScanTrap")]
        public int CeEnableScanTrap { get; set; }

        [Newtonsoft.Json.JsonProperty("ceEnableUpdateTrap")]
        public int CeEnableUpdateTrap { get; set; }

        /// <summary>
        /// The only string field in this class; it keeps "-" when ceModuleVersion is absent.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceModuleVersion")]
        public string CeModuleVersion { get; set; } = "-";

        /// <summary>
        /// An int like the trap flags, so a missing category reads as 0, a value for which the
        /// switch in CeNotifyErrorCategoryToDisplay has no case.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ceNotifyErrorCategory")]
        public int CeNotifyErrorCategory { get; set; }


        /// <summary>
        /// ceEnableConnectTrapToDisplay
        /// </summary>
        /// <returns></returns>
        public string CeEnableConnectTrapToDisplay()
        {
            string temp = "";
            switch (this.CeEnableConnectTrap)
            {
                case 0:
                    break;
                case 1:
                    break;
                default:
                    break;
            }

            return temp;
        }

        /// <summary>
        /// ceEnableErrorTrapToDisplay
        /// </summary>
        /// <returns></returns>
        public string CeEnableErrorTrapToDisplay()
        {
            string temp = "";
            switch (this.CeEnableErrorTrap)
            {
                case 0:
                    break;
                case 1:
                    break;
                default:
                    break;
            }

            return temp;
        }

        /// <summary>
        /// ceEnableLogonTrapToDisplay
        /// </summary>
        /// <returns></returns>
        public string CeEnableLogonTrapToDisplay()
        {
            string temp = "";
            switch (this.CeEnableLogonTrap)
            {
                case 0:
                    break;
                case 1:
                    break;
                default:
                    break;
            }

            return temp;
        }

        /// <summary>
        /// ceEnablePowerTrapToDisplay
        /// </summary>
        /// <returns></returns>
        public string CeEnablePowerTrapToDisplay()
        {
            string temp = "";
            switch (this.CeEnablePowerTrap)
            {
                case 0:
                    break;
                case 1:
                    break;
                default:
                    break;
            }

            return temp;
        }

        /// <summary>
        /// ceEnableRollerTrapToDisplay
        /// </summary>
        /// <returns></returns>
        public string CeEnableRollerTrapToDisplay()
        {
            string temp = "";
            switch (this.CeEnableRollerTrap)
            {
                case 0:
                    break;
                case 1:
                    break;
                default:
                    break;
            }

            return temp;
        }

        /// <summary>
        /// ceEnableScanTrapToDisplay
        /// </summary>
        /// <returns></returns>
        public string CeEnableScanTrapToDisplay()
        {
            string temp = "";
            switch (this.CeEnableScanTrap)
            {
                case 0:
                    break;
                case 1:
                    break;
                default:
                    break;
            }

            return temp;
        }

        /// <summary>
        /// ceEnableUpdateTrapToDisplay
        /// </summary>
        /// <returns></returns>
        public string CeEnableUpdateTrapToDisplay()
        {
            string temp = "";
            switch (this.CeEnableUpdateTrap)
            {
                case 0:
                    break;
                case 1:
                    break;
                default:
                    break;
            }

            return temp;
        }

        /// <summary>
        /// ceModuleVersionToDisplay
        /// </summary>
        /// <returns></returns>
        public string CeModuleVersionToDisplay()
        {
            // Unlike the property getters in CeDeviceInfo, this is a method that callers must
            // invoke; it returns the field unchanged, "-" when the key was absent.
            return this.CeModuleVersion;
        }

        /// <summary>
        /// ceNotifyErrorCategoryToDisplay
        /// </summary>
        /// <returns></returns>
        public string CeNotifyErrorCategoryToDisplay()
        {
            string temp = "";
            switch (this.CeNotifyErrorCategory)
            {
                case 1://高(Time&Error)
                    break;
                case 2://低(Error Only)
                    break;
                case 3://なし
                    break;
                case 4:
                    break;
            }
            return temp;
        }
    }
}
