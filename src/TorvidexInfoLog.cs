/*
 * Wraps a native logging library loaded through P/Invoke and declares the interop types it needs.
 * An instance first gets a handle from TorvidexInfoCreateInfoHandle and stores it in InfoHandle.
 * TorvidexInfoSetThreadName, TorvidexInfoWriteLog and TorvidexInfoReleaseInfoHandle then pass that
 * handle to the native functions. Without a handle, TorvidexInfoSetThreadName throws,
 * TorvidexInfoWriteLog returns 0 and release returns true. TorvidexInfoRegisterModule hands the
 * native side a struct that holds a managed delegate, which a static field keeps alive. A
 * recursive directory copy helper sits in the same class but does not touch the handle.
 */
using DRScannerAdministrationTool.Properties;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DRScannerAdministrationTool
{
    /// <summary>
    /// The native library calls this signature with each output record passed by reference, so the
    /// struct layout below must match the native one field for field.
    /// </summary>
    public delegate int CallBack(ref CEIINFOOUTPUTINFOW lpInfo, IntPtr lParam);

    // TorvidexInfoRegisterModuleで使用する構造体
    [StructLayout(LayoutKind.Sequential)]
    public struct CEIINFOREGISTERMODULEINFO
    {
        /// <summary>
        /// TorvidexInfoRegisterModule fills this from Marshal.SizeOf just before the call, letting
        /// the native side check which struct size it was given.
        /// </summary>
        public uint cbSizse;
        public IntPtr hModule;
        /// <summary>
        /// Marshalled as a native function pointer; the delegate object must stay reachable for as
        /// long as native code may call it.
        /// </summary>
        public CallBack lpfn;
    };

    /// <summary>
    /// CharSet.Unicode makes each ByValTStr field an inline UTF-16 buffer, matching the
    /// wide-character (W) entry points.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CEIINFOOUTPUTINFOW
    {
        public UInt32 cbSize;
        public UInt32 dwFlags;
        public IntPtr hModule;
        public UInt32 Processid;
        public UInt32 Threadid;
        public UInt32 Reserved1;
        public UInt32 Reserved2;
        public System.Runtime.InteropServices.ComTypes.FILETIME FileTime;

        /// <summary>
        /// SizeConst 64 is a fixed inline buffer of 64 characters including the terminator, so at
        /// most 63 characters come through.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string ModuleName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Computer;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string User;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string ThreadName;

        /// <summary>
        /// Unlike the fixed buffers above, this is a pointer to a separate wide string rather than
        /// inline storage.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpszMessage;

        public IntPtr Data1Field;
        public UInt32 Data2Field;
    };

    /// <summary>
    /// Values are bit flags that may be OR-ed together; TorvidexInfoWriteLog passes the combined
    /// value as a UInt32.
    /// </summary>
    [Flags]
    public enum LOGTYPE
    {
        CEIIFL_LOG_ERROR = 0x00000001,
        CEIIFL_LOG_WARNING = 0x00000002,
        CEIIFL_LOG_SUCCESS = 0x00000004,
        CEIIFL_LOG_INFO = 0x00000008,
        CEIIFL_LOG_TRACE_ENTER = 0x00000010,
        CEIIFL_LOG_TRACE_EXIT = 0x00000020,
        CEIIFL_LOG_FATAL = 0x00000040,
        CEIIFL_LOG_DEBUG = 0x00000080,
        CEIIFL_LOG_BINARY = 0x20000000,
        CEIIFL_LOG_ASCII = 0x40000000,
        /// <summary>
        /// The unchecked cast is needed because 0x80000000 is above int.MaxValue; it is stored as
        /// int.MinValue, and the UInt32 cast in TorvidexInfoWriteLog turns it back into 0x80000000.
        /// </summary>
        CEIIFL_LOG_UNICODE = unchecked((int) 0x80000000),
        /// <summary>
        /// These three names are aliases that share the values of the flags they are assigned from.
        /// </summary>
        CEIINFOLOG_ERROR = CEIIFL_LOG_ERROR,
        CEIINFOLOG_OPERATION = CEIIFL_LOG_INFO,
        CEIINFOLOG_DEBUG = CEIIFL_LOG_DEBUG,
    };
}

namespace DRScannerAdministrationTool.Utility
{
    class TorvidexInfoLog
    {
        /// <summary>
        /// EntryPoint maps each private underscore name onto the exported function name, including
        /// the W suffix for the wide-string variants.
        /// </summary>
        [DllImport("ceiinfolog.dll", EntryPoint = "TorvidexInfoCreateInfoHandle")]
        private static extern IntPtr _TorvidexInfoCreateInfoHandle(IntPtr hModule);
        [DllImport("ceiinfolog.dll", EntryPoint = "TorvidexInfoReleaseInfoHandle")]
        private static extern bool _TorvidexInfoReleaseInfoHandle(IntPtr hInfo);
        [DllImport("ceiinfolog.dll", EntryPoint = "TorvidexInfoSetThreadNameW")]
        private static extern int _TorvidexInfoSetThreadName(IntPtr hInfo, [MarshalAs(UnmanagedType.LPWStr)] string lpszName, UInt32 reserved);
        [DllImport("ceiinfolog.dll", EntryPoint = "TorvidexInfoWriteLogW")]
        private static extern int _TorvidexInfoWriteLog(IntPtr hInfo, [MarshalAs(UnmanagedType.LPWStr)] string lpszMessage, UInt32 dwFlags);
        [DllImport("ceiinfolog.dll", EntryPoint = "TorvidexInfoShowDialog")]
        private static extern int _TorvidexInfoShowDialog(IntPtr hModule, IntPtr hwndParent, UInt16 wLangId, UInt32 dwFlags);
        [DllImport("ceiinfolog.dll", EntryPoint = "TorvidexInfoRegisterModuleW")]
        private static extern int _TorvidexInfoRegisterModule(ref CEIINFOREGISTERMODULEINFO lpInfo);

        /// <summary>
        /// Stays IntPtr.Zero until TorvidexInfoCreateInfoHandle runs; the other instance methods
        /// check for zero before they use it.
        /// </summary>
        public IntPtr InfoHandle { get; set; }

        // Held here so that the callback handed to the native library is not collected.
        private static CallBack reportCallBack;

        public TorvidexInfoLog()
        {
        }

        public void TorvidexInfoCreateInfoHandle(IntPtr hModule)
        {
            // Overwrites any handle stored earlier without releasing it first.
            InfoHandle = _TorvidexInfoCreateInfoHandle(hModule);
        }

        public bool TorvidexInfoReleaseInfoHandle()
        {
            // The native release runs only when a handle exists; InfoHandle keeps its value
            // afterwards.
            bool result = (InfoHandle != IntPtr.Zero) ? _TorvidexInfoReleaseInfoHandle(InfoHandle) : true;
            return result;
        }

        public int TorvidexInfoSetThreadName(string lpszName)
        {
            // Unlike TorvidexInfoWriteLog, a missing handle here raises InvalidOperationException
            // instead of returning a code.
            if (InfoHandle == IntPtr.Zero)
            {
                throw new System.InvalidOperationException();
            }

            // The reserved argument is always passed as 0.
            return _TorvidexInfoSetThreadName(InfoHandle, lpszName, 0);
        }

        public int TorvidexInfoWriteLog(string lpszMessage, LOGTYPE dwFlags)
        {
            // With no handle the message is dropped and 0 is returned without calling native code.
            int ret = (InfoHandle != IntPtr.Zero) ? _TorvidexInfoWriteLog(InfoHandle, lpszMessage, (UInt32) dwFlags) : 0;
            return ret;
        }

        public int TorvidexInfoShowDialog(IntPtr hModule, IntPtr hwndParent, UInt16 wLangId)
        {
            // Does not use InfoHandle, so it can be called before a handle is created; the flags
            // argument is fixed at 0.
            return _TorvidexInfoShowDialog(hModule, hwndParent, wLangId, 0);
        }

        public int TorvidexInfoRegisterModule(IntPtr hModule)
        {
            CEIINFOREGISTERMODULEINFO info = new CEIINFOREGISTERMODULEINFO();
            // Each call replaces the static delegate, so only the delegate from the most recent
            // registration is kept reachable.
            CallBack cb = reportCallBack = new CallBack(Report);

            info.hModule = hModule;
            info.lpfn = cb;
            // The size depends only on the struct layout, so computing it after the fields are set
            // gives the same value as computing it before.
            info.cbSizse = (UInt32)Marshal.SizeOf(info);

            return _TorvidexInfoRegisterModule(ref info);
        }

        public static int Report(ref CEIINFOOUTPUTINFOW lpInfo, IntPtr lParam)
        {
            return 0;
        }

        /// <summary>
        /// Copy files from one directory to another
        /// </summary>
        /// <param name="stSourcePath"></param>
        /// <param name="stDestPath"></param>
        public static void CopyDirectory(String stSourcePath, String stDestPath)
        {
            // Attributes are copied from the source only when the destination is newly created; an
            // existing destination keeps its own attributes.
            if (!Directory.Exists(stDestPath))
            {
                //存在しない場合は、コピー先フォルダを作成する
                Directory.CreateDirectory(stDestPath);
                //コピー先フォルダに、コピー元のフォルダの属性を設定する
                File.SetAttributes(stDestPath, File.GetAttributes(stSourcePath));
            }
            //ファイルのコピー
            foreach (string stSrcFilePath in Directory.GetFiles(stSourcePath))
            {
                string stDstFilePath = System.IO.Path.Combine(stDestPath, System.IO.Path.GetFileName(stSrcFilePath));
                // Passing true overwrites destination files that already have the same name.
                File.Copy(stSrcFilePath, stDstFilePath, true);
            }
            //ディレクトリのコピー（再帰を使用）
            foreach (String stDirPath in Directory.GetDirectories(stSourcePath))
            {
                // Recurses once per subdirectory, so the copy reaches every level of the source
                // tree.
                CopyDirectory(stDirPath, System.IO.Path.Combine(stDestPath, System.IO.Path.GetFileName(stDirPath)));
            }
        }
    }
}
