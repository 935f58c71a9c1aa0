/*
 * Exports a scanner's setting file, job file or localization file through the agent and saves it
 * to disk. ExportScannerFile first stores an update type and subtype in the two fields.
 * RequestNewSettingFile reads those fields to ask the agent to prepare the file.
 * GetCreateFileStatus then polls until the file is ready, and CreateFileBodyForZip downloads it.
 * The fields must be set before RequestNewSettingFile runs, because they are part of the request
 * URL it builds.
 */
using DRScannerAdministrationTool.ResNetworkClient;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.Utility;
using System;
using System.IO;
using System.IO.Compression;
using System.Threading;
using DRScannerAdministrationTool.Param;
using System.Reflection;
using DRScannerAdministrationTool.Properties;
using static System.Net.Mime.MediaTypeNames;
using Newtonsoft.Json.Linq;
namespace DRScannerAdministrationTool.ResAgentClient
{
	public class ProcessScannerSettingFileForAgentClient : AgentClient
	{
			/*読み込み/書き出し*************************************************************************************************/

		private UPDATETYPE UpdateType;
		/// <summary>
		/// Kept between calls. If processType is none of the three export kinds, the value from an
		/// earlier call (or the enum default) is sent and checked instead.
		/// </summary>
		private UPDATESUBTYPE_SETTING_FILE UpdateSubTypeforSettingsFile;

		/// <summary>
		/// ScannerSetting, Jobの出力
		/// </summary>
		/// <param name="scannerInfo"></param>
		/// <param name="processType"></param>
		/// <returns></returns>
		public string ExportScannerFile(ScannerInfo scannerInfo, PROCESS_TYPE processType, ExportScannerSettingParam settingParam, bool SpecifiesFileName = false)
		{
			try
			{
				Program.WriteLogDebug(System.Reflection.MethodBase.GetCurrentMethod().Name);
				UpdateType = UPDATETYPE.SETTINGFILE;

				if (processType == PROCESS_TYPE.EXPORT_SCANNER_SETTING)
				{
					UpdateSubTypeforSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_SETTING;
				}
				else if (processType == PROCESS_TYPE.EXPORT_JOB)
				{
					UpdateSubTypeforSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_JOB;
				}
				else if (processType == PROCESS_TYPE.EXPORT_LOC)
				{
					// Matching is by culture-name prefix. For example, "de-DE" and "de-AT" both
					// select SCANNER_LOC_DE. Chinese needs the full "zh-CN" or "zh-TW" prefix, so
					// "zh-HK" falls through to English.
					String lang = Thread.CurrentThread.CurrentCulture.Name;
					if (lang.StartsWith("de"))
					{
						UpdateSubTypeforSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_LOC_DE;
					}
					else if (lang.StartsWith("es"))
					{
						UpdateSubTypeforSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_LOC_ES;
					}
					else if (lang.StartsWith("fr"))
					{
						UpdateSubTypeforSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_LOC_FR;
					}
					else if (lang.StartsWith("it"))
					{
						UpdateSubTypeforSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_LOC_IT;
					}
					else if (lang.StartsWith("ja"))
					{
						UpdateSubTypeforSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_LOC_JA;
					}
					else if (lang.StartsWith("ko"))
					{
						UpdateSubTypeforSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_LOC_KO;
					}
					else if (lang.StartsWith("nl"))
					{
						UpdateSubTypeforSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_LOC_NL;
					}
					else if (lang.StartsWith("pt"))
					{
						UpdateSubTypeforSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_LOC_PT;
					}
					else if (lang.StartsWith("ru"))
					{
						UpdateSubTypeforSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_LOC_RU;
					}
					else if (lang.StartsWith("th"))
					{
						UpdateSubTypeforSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_LOC_TH;
					}
					else if (lang.StartsWith("tr"))
					{
						UpdateSubTypeforSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_LOC_TR;
					}
					else if (lang.StartsWith("vi"))
					{
						UpdateSubTypeforSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_LOC_VI;
					}
					else if (lang.StartsWith("zh-CN"))
					{
						UpdateSubTypeforSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_LOC_ZCN;
					}
					else if (lang.StartsWith("zh-TW"))
					{
						UpdateSubTypeforSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_LOC_ZTW;
					}
					else
					{
						UpdateSubTypeforSettingsFile = UPDATESUBTYPE_SETTING_FILE.SCANNER_LOC_EN;
					}
				}

				// A failed request stops the export here only for the setting and job subtypes.
				// Localization subtypes carry on to the status poll, which decides their outcome.
				if (this.RequestNewSettingFile(scannerInfo) != LOGSTATUS.COLLECTINGLOGS)
				{
					if (UpdateSubTypeforSettingsFile == UPDATESUBTYPE_SETTING_FILE.SCANNER_SETTING)
					{
						throw new System.Exception(DRScannerAdministrationTool.Properties.Resources.MSG_ERROR_EXPORT_SETTING);
					}
					else if (UpdateSubTypeforSettingsFile == UPDATESUBTYPE_SETTING_FILE.SCANNER_JOB)
					{
						throw new System.Exception(DRScannerAdministrationTool.Properties.Resources.MSG_ERROR_EXPORT_JOB);
					}
				}

				// Anything other than COMPLETE throws: FAILED, or whatever status the last poll
				// returned after all retries ran out.
				if (this.GetCreateFileStatus(scannerInfo) != LOGSTATUS.COMPLETE)
				{
					throw new System.Exception(DRScannerAdministrationTool.Properties.Resources.MSG_ERROR_EXPORT_CREATE_FILE);
				}

				string result = "";

				// Only the setting and job subtypes, and the localize subtypes from SCANNER_LOC_EN
				// on, produce a file here. Any other subtype ends in the create-file error
				// below.
				if (UpdateSubTypeforSettingsFile == UPDATESUBTYPE_SETTING_FILE.SCANNER_SETTING ||
					UpdateSubTypeforSettingsFile == UPDATESUBTYPE_SETTING_FILE.SCANNER_JOB ||
					UpdateSubTypeforSettingsFile >= UPDATESUBTYPE_SETTING_FILE.SCANNER_LOC_EN)
				{
					// ファイル名の設定
					if (SpecifiesFileName == false)
					{
						// When the caller does not supply a name, one is generated from the
						// scanner's address, identity and the current time. A caller-supplied name
						// must not be blank.
						settingParam.OutputFileName = CreateFileName(processType, scannerInfo);
					}
					else if (String.IsNullOrWhiteSpace(settingParam.OutputFileName))
					{
						throw new System.Exception(Resources.MSG_ERROR_EXPORT_CREATE_FILE);
					}

					var OutPutFilePath = Path.Combine(settingParam.OutputPath, settingParam.OutputFileName);

					if (String.IsNullOrWhiteSpace(OutPutFilePath))
					{
						throw new System.Exception(Resources.MSG_ERROR_EXPORT_CREATE_FILE);
					}

					// With a password set, the download is encrypted. It is saved as the output
					// name plus ".en1" (for example "JOB_x.zip.en1"), decrypted into the real
					// output path, then deleted. The delete runs only if decryption did not throw.
					if (scannerInfo.ScannerPW.Length > 0)
					{
						// パスワードが設定されている場合はzipファイルの作成
						var ZipFilePath = Path.Combine(settingParam.OutputPath, string.Format("{0}.en1", settingParam.OutputFileName));

						CreateFileBodyForZip(scannerInfo, ZipFilePath);
						// ZIPファイルを復号する
						var pw = DRSHA256.ToSHA256String(scannerInfo.ScannerPW);
						D19Crypto.FileDecrypt(ZipFilePath, OutPutFilePath, pw);

						File.Delete(ZipFilePath);
					}
					else
					{
						// ファイル名の設定
						if (SpecifiesFileName == false)
						{
							settingParam.OutputFileName = CreateFileName(processType, scannerInfo);
						}
						else if (String.IsNullOrWhiteSpace(settingParam.OutputFileName))
						{
							throw new System.Exception(Resources.MSG_ERROR_EXPORT_CREATE_FILE);
						}
						OutPutFilePath = Path.Combine(settingParam.OutputPath, settingParam.OutputFileName);

						// Without a password the downloaded bytes go straight to the final path,
						// with no temporary file.
						CreateFileBodyForZip(scannerInfo, OutPutFilePath);
					}

					result = OutPutFilePath;
				}
				else
				{
					throw new System.Exception(Resources.MSG_ERROR_EXPORT_CREATE_FILE);
				}

				//完了メッセージ
				return string.Format("{0} :  {1}: {2}", Resources.MSG_task_completed, Resources.File_save_location, result);
			}
			catch(System.Exception ex)
			{
				// Every failure is logged once here and then passed on to the caller, which shows
				// or handles it.
				Program.WriteLogException(ex);
				throw ex;
			}

		}

		/// <summary>
		/// ファイルの保存名を作成
		/// </summary>
		/// <param name="processType"></param>
		/// <param name="scannerInfo"></param>
		/// <returns></returns>
		private string CreateFileName(PROCESS_TYPE processType, ScannerInfo scannerInfo)
		{
			try
			{
				// An IPv4 value longer than one character is preferred over IPv6. Serial number is
				// preferred over device name. With serial "AB12", a settings export is named
				// "DATA_" + IP + "_AB12_" + 14-digit timestamp + ".json". TranslateToSafeFileName
				// then adjusts the name for the file system.
				string tmpIP = scannerInfo.IPv4.Length > 1 ? scannerInfo.IPv4 : scannerInfo.IPv6;

				string tmpfileName = "";
				if (scannerInfo.SerialNumber.Length > 1)
				{
					tmpfileName = "_" + scannerInfo.SerialNumber;
				}
				else if (scannerInfo.DeviceName.Length > 1)
				{
					tmpfileName = "_" + scannerInfo.DeviceName;
				}

				if (processType == PROCESS_TYPE.EXPORT_SCANNER_SETTING)
				{
					// The "HH" format is the 24-hour clock, so 01:05:09 gives "...010509" and
					// 13:05:09 gives "...130509".
					return Dir.TranslateToSafeFileName(string.Format("DATA_{0}{1}_{2}.json", tmpIP, tmpfileName, DateTime.Now.ToString("yyyyMMddHHmmss")));
				}
				else
				{
					// Every type other than EXPORT_SCANNER_SETTING gets this name, including
					// EXPORT_LOC: a "JOB_" prefix and a ".zip" extension.
					return Dir.TranslateToSafeFileName(string.Format("JOB_{0}{1}_{2}.zip", tmpIP, tmpfileName, DateTime.Now.ToString("yyyyMMddHHmmss")));
				}
			}
			catch (System.Exception ex)
			{
				Program.WriteLogException(ex);
				throw ex;
			}
		}

		/// <summary>
		/// 新規でファイルを取得する
		/// </summary>
		/// <param name="scannerInfo"></param>
		/// <returns></returns>
		private LOGSTATUS RequestNewSettingFile(ScannerInfo scannerInfo)
		{
			try
			{
				LOGSTATUS result = LOGSTATUS.WATING;
				int i = 0;
				// Makes up to 10 PUT attempts, one second apart, and stops early once the agent
				// answers COLLECTINGLOGS. An attempt that throws is logged and still counts. The
				// result is the last parsed status, or WATING if no response ever parsed.
				while (i < 10)
				{
					try
					{
						Program.WriteLogDebug("UpdateFileRetryCount : " + i.ToString());

						String uri = CreateRequestURL(scannerInfo, "");
						// The URL carries the numeric values of the update type and subtype
						// fields, so the agent prepares the file kind chosen in ExportScannerFile.
						uri = uri + String.Format(SCANNERSERVICE_INFO_SCANNER_TYPE_SUBTYPE, (int)UpdateType, (int)UpdateSubTypeforSettingsFile);
						Program.WriteLogDebug("URL : " + uri);
						// The response must be JSON whose "Status" holds an integer. That integer
						// is cast straight to LOGSTATUS, and any parse error is caught by the
						// per-attempt handler.
						result = (LOGSTATUS)int.Parse(JObject.Parse(this.PUTRequest(uri, scannerInfo))["Status"].ToString());
						Program.WriteLogDebug("UpdateFileStatus : " + result.ToString());
						if (result == LOGSTATUS.COLLECTINGLOGS)
						{
							break;
						}

					}
					catch (System.Exception ex)
					{
						Program.WriteLogException(ex);
					}
					++i;
					Program.WriteLogDebug("RetryCount : " + i.ToString());
					// The one-second pause also runs after the tenth attempt, before the loop
					// ends.
					Thread.Sleep(1000);
				}

				return result;
			}
			catch (System.Exception ex)
			{
				Program.WriteLogException(ex);
				throw ex;
			}
		}

		/// <summary>
		/// ファイルの作成状況を返す
		/// </summary>
		/// <param name="scannerInfo"></param>
		/// <returns></returns>
		private LOGSTATUS GetCreateFileStatus(ScannerInfo scannerInfo)
		{
			try
			{
				LOGSTATUS result = LOGSTATUS.WATING;
				int i = 0;

				// Waits one second before the first check. Then it makes up to 10 GETs five
				// seconds apart, so a full timeout spends about 1 + 10 × 5 = 51 seconds sleeping.
				System.Threading.Thread.Sleep(1000);
				while (i < 10)
				{
					try
					{
						Program.WriteLogDebug("RetryCount : " + i.ToString());

						String uri = CreateRequestURL(scannerInfo, SCANNERSERVICE_INFO_SCANNER);
						Program.WriteLogDebug("URL : " + uri);
						result = (LOGSTATUS)int.Parse(JObject.Parse(this.GETRequest(uri, scannerInfo))["Status"].ToString());
						Program.WriteLogDebug("CreateFileStatus : " + result.ToString());

						// FAILED also ends polling early. The caller treats it the same as any
						// status other than COMPLETE.
						if (result == LOGSTATUS.COMPLETE || result == LOGSTATUS.FAILED)
						{
							break;
						}
					}
					catch (System.Exception ex)
					{
						Program.WriteLogException(ex);
					}
					++i;
					Program.WriteLogDebug("RetryCount : " + i.ToString());
					Thread.Sleep(5000);
				}

				return result;
			}
			catch (System.Exception ex)
			{
				Program.WriteLogException(ex);
				throw ex;
			}
		}

		/// <summary>
		/// ファイルの中身を返す
		/// </summary>
		/// <param name="scannerInfo"></param>
		/// <returns></returns>
		private string CreateFileBody(ScannerInfo scannerInfo)
		{
			// Reads the prepared file as JSON and returns it re-serialized by JObject.ToString, so
			// the formatting can differ from what the agent sent.
			string result = "";
			try
			{
				String uri = CreateRequestURL(scannerInfo, SCANNERSERVICE_INFO_SCANNER_FILE);
				Program.WriteLogDebug("URL : " + uri);
				result = JObject.Parse(this.GETRequest(uri, scannerInfo)).ToString();
				Program.WriteLogDebug("CreateFileBody : " + result);
				// An empty result is reported as FileNotFoundException. Like a parse or request
				// failure, it is logged and rethrown.
				if (String.IsNullOrEmpty(result) == true)
				{
					throw new FileNotFoundException();
				}
			}
			catch (System.Exception ex)
			{
				Program.WriteLogException(ex);
				throw ex;
			}
			return result;
		}
		/// <summary>
		/// Downloads from the same file endpoint as CreateFileBody, but GETRequestForZip writes the
		/// body to FilePath itself. It serves both the encrypted ".en1" download and the plain
		/// export.
		/// </summary>
		private void CreateFileBodyForZip(ScannerInfo scannerInfo, String FilePath)
		{
			try
			{
				String uri = CreateRequestURL(scannerInfo, SCANNERSERVICE_INFO_SCANNER_FILE);
				Program.WriteLogDebug("URL : " + uri);
				this.GETRequestForZip(uri, scannerInfo, FilePath);
			}
			catch (System.Exception ex)
			{
				Program.WriteLogException(ex);
				throw ex;
			}
		}

	}
}
