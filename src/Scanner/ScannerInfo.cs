/*
 * Holds the settings of one scanner entry: how it is reached, its address, port, authentication
 * and identity fields, plus a GUID assigned on construction as its identifier. A derived class
 * adds a result text and a run count.
 */
using System;
using System.Collections.Concurrent;

namespace DRScannerAdministrationTool.Scanner
{
    /// <summary>
    /// Most string fields start as "-" until real values are set, while ScannerPW and Password
    /// start as empty strings.
    /// </summary>
    public class ScannerInfo
    {
        public enum CONNECTION
        {
            LAN,
            USB
        }

        public enum PROTOCOL
        {
            HTTP,
            HTTPS
        }

        public enum AUTH_METHOD
        {
            NONE,
            BASIC,
            WINDOWS
        }

        public int RowIndex { get; set; } // 一覧上の行数
        public bool Active { get; set; } // 設定が使われているか
        public string ID { get; set; } = ""; //識別用
        public string ScannerPW { get; set; } = ""; //cot5.1には存在しない

        public CONNECTION ConnectionMethod { get; set; } // 接続方法
        public PROTOCOL Protocol { get; set; } // トークン取得時に使用するプロトコル
        public bool Visible { get; set; } = true;  // セキュリティ保持により主に画面上からIPを隠したい等の場面を対応(非表示時はIPv4の先頭１つを表示、表示時は全て表示)
        public string IPv4 { get; set; } = "-";       // IPアドレス(IPv4)
        public string IPv6 { get; set; } = "-";       // IPアドレス(IPv6)
        public string PortNumber { get; set; } = "-"; // ポート番号
        public AUTH_METHOD AuthMethod { get; set; }  // 認証方法(「なし」、「Basic」、「Windows」)
        public string UserName { get; set; } = "-";   // 認証用ユーザ－名
        public string Password { get; set; } = String.Empty; // 認証用パスワード
        public string DeviceName { get; set; } = "-"; // デバイス名
        public string SerialNumber { get; set; } = "-"; // 機械固有のシリアル番号
        public DateTime Time { get; set; } // 設定を変更された時間

        public ScannerInfo()
        {
            // Each new instance gets a fresh GUID in hyphenated "D" form, 32 hex digits grouped
            // 8-4-4-4-12.
            ID = Guid.NewGuid().ToString("D");
        }
    }

    /// <summary>
    /// Adds a result string, which starts empty, and a run count to a scanner entry.
    /// </summary>
    public class ScannerInfoForTask : ScannerInfo
    {
        public string Result { get; set; } = "";
        public long run_times { get; set; }
    }
}
