/*
 * Sets up tracing, picks one of two run modes from the command line, blocks a second instance for
 * the same mode with a named mutex, applies a culture from an optional settings file, and then
 * runs the main form. Main is the only caller shown that drives the order: the log is created
 * first, the culture is set before the UI font is chosen because the font depends on it, and the
 * log handle is released last. The logging helpers all pass through WriteLog, which drops messages
 * while no log exists.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Globalization;
using System.IO;
using System.Text;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using DRScannerAdministrationTool.Utility;
using DRScannerAdministrationTool.UI;

namespace DRScannerAdministrationTool
{
    static class Program
    {
        /// <summary>
        /// Stays null until Main assigns it after the culture has been applied, so a form that
        /// reads it earlier gets null.
        /// </summary>
        public static Font UIFont = null;

        public static TorvidexInfoLog TraceLog = null;
        /// <summary>
        /// 1 when a command-line argument was given, otherwise 0; Main uses it to choose how the
        /// message loop is started.
        /// </summary>
        public static long RunMode = 0;

        public static void InitializeLogSettings()
        {
            //ログの初期化
            TraceLog = new TorvidexInfoLog();
            // The first module is passed so that the log handle is tied to this assembly's
            // instance handle.
            Module[] module = Assembly.GetExecutingAssembly().GetModules();
            TraceLog.TorvidexInfoCreateInfoHandle(Marshal.GetHINSTANCE(module[0]));
            TraceLog.TorvidexInfoSetThreadName("DRAdmin");

        }
        /// <summary>
        /// ログを出力
        ///  \param dwFlags
        ///  \arg LOGTYPE.CEIINFOLOG_ERROR   エラー
        ///  \arg LOGTYPE.CEIINFOLOG_CREATE  作成・生成
        ///  \arg LOGTYPE.CEIINFOLOG_DELETE  削除・解放
        ///  \arg LOGTYPE.CEIINFOLOG_SEND    送信
        ///  \arg LOGTYPE.CEIINFOLOG_RECV    受信
        ///  \arg LOGTYPE.CEIINFOLOG_OPERATIONオペレーションタイプ
        ///  \arg LOGTYPE.CEIINFOLOG_DEBUG  デバッグログ
        ///  \param[in] lpszMessage : 出力メッセージ (concatenated <b>\"\\n\"</b>)
        /// </summary>
        private static void WriteLog(string lpszMessage, LOGTYPE dwFlags)
        {
            // Calls made before InitializeLogSettings or after it failed are silently dropped
            // instead of throwing.
            if (TraceLog != null)
            {
                TraceLog.TorvidexInfoWriteLog(lpszMessage, dwFlags);
            }
        }
        /// <summary>
        /// ログを出力（オペレーションタイプ）
        /// \param[in] lpszMessage : 出力メッセージ (concatenated <b>\"\\n\"</b>)
        /// </summary>
        public static void WriteLogOperation(string lpszMessage)
        {
            WriteLog(lpszMessage, LOGTYPE.CEIINFOLOG_OPERATION);
        }
        /// <summary>
        /// ログを出力（エラー）
        /// \param[in] lpszMessage : 出力メッセージ (concatenated <b>\"\\n\"</b>)
        /// </summary>
        public static void WriteLogError(string lpszMessage)
        {
            WriteLog(lpszMessage, LOGTYPE.CEIINFOLOG_ERROR);
        }
        /// <summary>
        /// ログを出力（デバッグ情報）
        /// \param[in] lpszMessage : 出力メッセージ (concatenated <b>\"\\n\"</b>)
        /// </summary>
        public static void WriteLogDebug(string lpszMessage)
        {
            WriteLog(lpszMessage, LOGTYPE.CEIINFOLOG_DEBUG);
        }

        public static void WriteLogException(Exception exp)
        {
            // The HResult is written as eight hex digits, so -2147024894 appears as 80070002.
            WriteLogError(string.Format(
                "Message  = {0}, HResult = {1}, StackTrace = {2}",
                exp.Message, exp.HResult.ToString("X8"), exp.StackTrace));
        }

        //UIフォント情報の取得UIH-335 フォントのセキュリティ対応CUAT UI対応No.60
        public static Font GetUIFont()
        {
            //表示言語の取得
            string language = Thread.CurrentThread.CurrentCulture.Name;

            //言語別のUIフォントの取得
            if (language.StartsWith("ja"))
            {
                return new Font("Meiryo UI", 9);
            }
            // Checks run in order and only the listed prefixes match, so a culture such as zh-HK
            // falls through to the default font; every branch uses 9 points.
            if (language.StartsWith("zh-CN"))
            {
                return new Font("Microsoft YaHei UI", 9);
            }
            if (language.StartsWith("zh-TW"))
            {
                return new Font("Microsoft JhengHei UI", 9);
            }
            if (language.StartsWith("ko"))
            {
                return new Font("Malgun Gothic", 9);
            }
            if (language.StartsWith("th"))
            {
                return new Font("Leelawadee", 9);
            }
            return new Font("Segoe UI", 9);
        }

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Any exception, including one from Form_Main, is logged and ends the program; the
            // finally block still releases the log handle.
            try
            {
                //ログの初期化
                InitializeLogSettings();

                //Mutex名
                String mutexName = "";

                //起動パラメータの取得
                string[] args = Environment.GetCommandLineArgs();
                // The first element is the program path, so a count above one means at least one
                // real argument; only the first argument is used.
                if (args.Count() > 1)
                {
                    WriteLogOperation(string.Format("CMD = {0}", args[1]));
                    RunMode = 1;
                    // The mutex name is built from the argument's file name without folder or
                    // extension, so an argument ending in job.cfg gives DR-SCANNER_job_ followed
                    // by the product name, and different files can run side by side.
                    mutexName = string.Format("DR-SCANNER_{0}_{1}", ((System.IO.Path.GetFileNameWithoutExtension(args[1]))), Application.ProductName);
                }
                else
                {
                    WriteLogOperation(string.Format("CMD = {0}", "Nomal"));
                    mutexName = string.Format("DR-SCANNER_{0}_{1}", "NOMAL", Application.ProductName);
                }

                using (Mutex mutex = new Mutex(false, mutexName))
                {
                    // A zero timeout means a second instance with the same mutex name gets false
                    // and leaves Main at once without showing anything.
                    if (mutex.WaitOne(0, false))
                    {
                        //言語設定ファイル
                        String languageSettingsPath = @"C:\ProgramData\Selnevel Electronics\DRAdminTool\LanguageSetting.txt";

                        //言語設定ファイルが存在するか
                        if (System.IO.File.Exists(languageSettingsPath))
                        {
                            //読込み用StreamReader
                            using (System.IO.StreamReader sr = new System.IO.StreamReader(languageSettingsPath, System.Text.Encoding.GetEncoding("UTF-8")))
                            {
                                //読み込み
                                String cultureInfoName = sr.ReadLine();
                                // ReadLine returns null on an empty file, and the CultureInfo
                                // constructor then throws, as it does for an unknown name; both
                                // cases fall back to Japanese. If the file is missing, the system
                                // culture is kept.
                                try
                                {
                                    //言語設定
                                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(cultureInfoName);
                                    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cultureInfoName);

                                }
                                catch (Exception)
                                {
                                    //読み込めなかったら日本語表示
                                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ja-JP");
                                    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ja-JP");
                                }
                            }

                        }

                        //UIフォント情報の取得UIH-335 フォントのセキュリティ対応CUAT UI対応No.60
                        UIFont = GetUIFont();


                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        // In command-line mode the form is created but not passed to
                        // Application.Run, so the loop does not end when a form closes; the form's
                        // handler runs on ApplicationExit instead.
                        if (RunMode == 1)
                        {
                            Form_Main form = new Form_Main();
                            Application.ApplicationExit += new EventHandler(form.OnApplicationExit);
                            Application.Run();
                        }
                        else
                        {
                            Application.Run(new Form_Main());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLogException(ex);
            }
            finally
            {
                if (TraceLog != null)
                {
                    TraceLog.TorvidexInfoReleaseInfoHandle();
                }
            }
        }
    }
}
