/*
 * Stores per-scanner JSON data as files in a folder named after the scanner ID, under
 * Dir.SaveDataFileDir. Save_Data, Load_Data and Delete_Data each go through GetSettingFilePath,
 * which maps a DATA_TYPE to a fixed file name. On the way it calls CreateScanSettingDir, so even a
 * load or delete creates the folder if it is missing. Every public method logs any exception
 * through Program.WriteLogException and then throws it again. Callers therefore see both the log
 * entry and the failure. RemoveScanSettingDir removes the whole per-ID folder along with every
 * data file in it.
 */
using System;
using DRScannerAdministrationTool.Utility;
using Newtonsoft.Json.Linq;
using System.IO;

namespace DRScannerAdministrationTool.Scanner
{
    /// <summary>
    /// Static helpers only; the class holds no state, and the file system is the only thing shared
    /// between calls.
    /// </summary>
    public class ScannerSettingsCtrl
    {
        /// <summary>
        /// Returns the full folder path for ID and creates the folder first if needed. A null ID
        /// makes Path.Combine throw ArgumentNullException, which is logged and rethrown.
        /// </summary>
        public static string CreateScanSettingDir(string ID)
        {
            try
            {
                var targetDir = Path.Combine(Dir.SaveDataFileDir, ID);
                // Directory.CreateDirectory would also accept an existing folder; the check simply
                // avoids the call when the folder is already there.
                if (!Directory.Exists(targetDir))
                {
                    Directory.CreateDirectory(targetDir);
                }
                return targetDir;
            }
            catch (Exception e)
            {
                Program.WriteLogException(e);
                throw e;
            }
        }

        /// <summary>
        /// Builds the file path for one kind of data for one scanner, for example LAN_NW_V4 with ID
        /// "A1" gives SaveDataFileDir\A1\LAN_D19_NW_V4_Data.json.
        /// </summary>
        public static string GetSettingFilePath(DATA_TYPE DataType, string ID)
        {
            try
            {
                string fileName = "";
                // The folder is created here as a side effect, so any caller of this method leaves
                // an existing per-ID folder behind.
                string settingDir = CreateScanSettingDir(ID);

                // Each DATA_TYPE member has its own case, and each maps to a different file name.
                // A member added to the enum needs a case here, or it falls to the default and
                // throws.
                switch (DataType)
                {
                    case DATA_TYPE.USB_AGENT:
                        fileName = "USB_Agent_Data.json";
                        break;
                    case DATA_TYPE.USB_D19_SETTINGS:
                        fileName = "USB_D19_Settings_Data.json";
                        break;
                    case DATA_TYPE.USB_D19_LOCALIZE:
                        fileName = "USB_D19_Localize_Data.json";
                        break;
                    case DATA_TYPE.LAN_SETTINGS:
                        fileName = "LAN_D19_Settings_Data.json";
                        break;
                    case DATA_TYPE.LAN_HARDWARE:
                        fileName = "LAN_D19_Hardware_Data.json";
                        break;
                    case DATA_TYPE.LAN_DEVICE:
                        fileName = "LAN_D19_Device_Data.json";
                        break;
                    case DATA_TYPE.LAN_SCANCOUNT:
                        fileName = "LAN_D19_ScanCount_Data.json";
                        break;
                    case DATA_TYPE.LAN_ROLLERCOUNT:
                        fileName = "LAN_D19_Roller_Data.json";
                        break;
                    case DATA_TYPE.LAN_VERSION:
                        fileName = "LAN_D19_Verison_Data.json";
                        break;
                    case DATA_TYPE.LAN_NW_V4:
                        fileName = "LAN_D19_NW_V4_Data.json";
                        break;
                    case DATA_TYPE.LAN_NW_V6:
                        fileName = "LAN_D19_NW_V6_Data.json";
                        break;
                    case DATA_TYPE.LAN_D19_LOCALIZE:
                        fileName = "LAN_D19_Localize_Data.json";
                        break;
                    case DATA_TYPE.LAN_D06_HARDWARE:
                        fileName = "LAN_D06_Hardware_Data.json";
                        break;
                    // Reached only by an integer cast to DATA_TYPE that matches no member. The
                    // exception is logged and rethrown like any other failure.
                    default: throw new IndexOutOfRangeException();
                }
                return Path.Combine(settingDir, fileName);
            }
            catch (Exception e)
            {
                Program.WriteLogException(e);
                throw e;
            }
        }

        /// <summary>
        /// Deletes the per-ID folder recursively, including any files these helpers wrote. A
        /// missing folder is skipped without error.
        /// </summary>
        public static void RemoveScanSettingDir(string ID)
        {
            try
            {
                var dir = Path.Combine(Dir.SaveDataFileDir, ID);
                if (Directory.Exists(dir))
                {
                    Directory.Delete(dir, true);
                }
            }
            catch (Exception e)
            {
                Program.WriteLogException(e);
                throw e;
            }
        }

        /// <summary>
        /// Overwrites the stored file for this data type and ID with the text of jVal.
        /// </summary>
        public static void Save_Data(DATA_TYPE DataType, string ID, JToken jVal)
        {
            try
            {
                var filePath = GetSettingFilePath(DataType, ID);
                // File.Delete does not throw when the file is absent, so the first save for an ID
                // works.
                File.Delete(filePath);
                // JToken.ToString writes indented JSON. Load_Data reads the file back with
                // JObject.Parse, so only a token that is a JSON object can be loaded again; an
                // array or a plain value makes that parse throw.
                File.WriteAllText(filePath, jVal.ToString());
            }
            catch (Exception e)
            {
                Program.WriteLogException(e);
                throw e;
            }
        }

        /// <summary>
        /// Returns the stored JSON object, or null when no file has been saved yet for this type
        /// and ID. Callers must handle the null.
        /// </summary>
        public static JObject Load_Data(DATA_TYPE DataType, string ID)
        {
            try
            {
                JObject settings = null;
                var filePath = GetSettingFilePath(DataType, ID);
                // A file that exists but holds text that is not a JSON object makes JObject.Parse
                // throw; the error is logged and rethrown, not turned into null.
                if (File.Exists(filePath))
                {
                    settings = JObject.Parse(File.ReadAllText(filePath));
                }
                return settings;
            }
            catch (Exception e)
            {
                Program.WriteLogException(e);
                throw e;
            }
        }
        /// <summary>
        /// Removes only the one data file for this type and ID, and ignores a missing file; the
        /// folder itself stays.
        /// </summary>
        public static void Delete_Data(DATA_TYPE DataType, string ID)
        {
            try
            {
                var filePath = GetSettingFilePath(DataType, ID);
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception e)
            {
                Program.WriteLogException(e);
                throw e;
            }
        }

        /// <summary>
        /// Values are implicit and run from 0 for USB_AGENT to 12 for LAN_D06_HARDWARE, so their
        /// order fixes the numbers behind each name.
        /// </summary>
        public enum DATA_TYPE
        {
            USB_AGENT,
            LAN_SETTINGS,
            LAN_HARDWARE,
            LAN_SCANCOUNT,
            LAN_ROLLERCOUNT,
            LAN_VERSION,
            LAN_DEVICE,
            LAN_NW_V4,
            LAN_NW_V6,
            LAN_D19_LOCALIZE,
            USB_D19_SETTINGS,
            USB_D19_LOCALIZE,
            LAN_D06_HARDWARE
        }
    }
}
