/*
 * Shows a dialog that lists details for one scanner at a time in a grouped, three-column list
 * view, with the scanner picked from a combo box filled from the list passed to the constructor.
 * Each selection, including the first one made during construction, rebuilds the view. The columns
 * are recreated at remembered widths, and stored JSON records for that scanner are loaded through
 * ScannerSettingsCtrl.Load_Data and turned into rows by one of three layouts: USB agent data, a
 * LAN_D06_HARDWARE record, or separate LAN records. Every row joins the most recently added group.
 * Most failures are logged, and the rows added so far stay visible.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRScannerAdministrationTool.ResAgentClient;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.ScannerAgentProperty;
using DRScannerAdministrationTool.ScannerPropertyD19;
using DRScannerAdministrationTool.Utility;
namespace DRScannerAdministrationTool.UI
{
	public partial class Form_DetailInfo : Form
	{
		/// <summary>
		/// Indexed in step with comboBox_ScannerList. Combo entry i names ScannerInfoList[i], which
		/// is how InitializeListViewItems finds the selected scanner from SelectedIndex.
		/// </summary>
		private readonly List<ScannerInfo> ScannerInfoList;
		/// <summary>
		/// These are the starting widths of the three columns. ListView1_ColumnWidthChanging
		/// overwrites them when the user drags a column edge, and InitializeListViewItems re-adds
		/// the columns with them, so a resize survives switching to another scanner.
		/// </summary>
		private int ColumnItemWidth { get; set; } = 300;
		private int ColumnInfo1Width { get; set; } = 200;
		private int ColumnInfo2Width { get; set; } = 100;
		public Form_DetailInfo(List<ScannerInfo> scannerInfoList)
		{
			// Must be assigned before InitializeComboBox. Setting SelectedIndex there raises
			// SelectedIndexChanged, which InitializeComponent wires up, and that handler calls
			// InitializeListViewItems, which reads this list.
			ScannerInfoList = scannerInfoList;
			InitializeComponent();
			// Fills the combo box and selects entry 0, which builds the first view. With an empty
			// list nothing gets selected and the view stays empty.
			InitializeComboBox(scannerInfoList);
			// Runs after the list is built and replaces the designer's font and captions with
			// Program.UIFont and resource strings.
			InitializeLocalize();
		}

		private void InitializeLocalize()
		{
			Font = Program.UIFont;
			Text = Properties.Resources.See_detailed_information;
			label_ScannerName.Text = Properties.Resources.Scanner_name_UI;
			label_Information.Text = Properties.Resources.Information;
			button_Close.Text = Properties.Resources.Close;
		}

		/// <summary>
		/// Rebuilds the view for the selected scanner. USB scanners get agent data plus optional
		/// D19 settings. Other scanners use the LAN_D06_HARDWARE record when it exists and the
		/// per-section LAN records otherwise. Unlike the row helpers, this method logs and rethrows
		/// whatever reaches its outer catch, so the selection handler can show the error in a
		/// message box.
		/// </summary>
		private void InitializeListViewItems()
		{
			try
			{
				// Clear removes both the items and the columns, so the three columns must be
				// re-added each time, here at the remembered widths.
				listView_ScannerInfo.Clear();
				listView_ScannerInfo.Columns.Add(Properties.Resources.Item, ColumnItemWidth);
				listView_ScannerInfo.Columns.Add(Properties.Resources.Information_1, ColumnInfo1Width);
				listView_ScannerInfo.Columns.Add(Properties.Resources.Information_2, ColumnInfo2Width);

				// The wait cursor covers the loads below. The finally block restores the default
				// cursor even when an exception is rethrown.
				Cursor = Cursors.WaitCursor;

				// If SelectedIndex is -1, this indexer throws ArgumentOutOfRangeException, which
				// the outer catch logs and rethrows.
				var info = ScannerInfoList[comboBox_ScannerList.SelectedIndex];
				if (info.ConnectionMethod == ScannerInfo.CONNECTION.USB)
				{
					var agentClient = new ProcessScannerServiceInfoForAgentClient();
					// Load_Data gives null when no agent record exists for this ID. The branch
					// below then shows the agent layout from newly constructed Ce objects rather
					// than skipping it.
					JObject o = ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.USB_AGENT, info.ID);
					if (o == null)
					{
						// With empty objects the group headings are still added, so the dialog
						// keeps its layout even without agent data.
						AddToListViewItemsForAgentClient(new CeDeviceInfo(),
						new CeScannerInfo(),
						new CeSystemInfo());
					}
					else
					{
						var deviceInfo = agentClient.GetCeDeviceInfo(o);
						var scannerInfo = agentClient.GetCeScannerInfo(o);
						var systemInfo = agentClient.GetCeSystemInfo(o);
						AddToListViewItemsForAgentClient(deviceInfo, scannerInfo, systemInfo);
						// D19 settings are optional. A missing record is turned into
						// KeyNotFoundException so that this inner catch only logs it. The agent
						// rows already added stay, and the outer catch does not rethrow.
						try
						{
							var j = ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.USB_D19_SETTINGS, info.ID);
							if (j == null)
							{
								throw new KeyNotFoundException();
							}
							// The localize record may be null. ConvertToDisplayString then returns
							// every key unchanged, so raw setting names are shown.
							var l = ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.USB_D19_LOCALIZE, info.ID);
							// Heading for the D19 settings. The walker below adds a further group
							// for each top-level property it meets.
							listView_ScannerInfo.Groups.Add(new ListViewGroup(Properties.Resources.setting, HorizontalAlignment.Left));
							AddToListViewItemsForWebClient(j, l);
						}
						catch (Exception e)
						{
							Program.WriteLogException(e);
						}
					}
				}
				else
				{
					// A LAN_D06_HARDWARE record selects the flat S150 layout. Without one, the LAN
					// layout loads one record per section.
					var hardwareJson = ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_D06_HARDWARE, info.ID);
					if (hardwareJson is not null)
					{
						AddToListViewItemsForS150Client(info, hardwareJson);
					}
					else
					{
						AddToListViewItemsForWebClient(info);
					}
				}
			}
			catch (Exception e)
			{
				Program.WriteLogException(e);
				// The rethrow lets ComboBox_ScannerList_SelectedIndexChanged report the error. The
				// finally block below still runs first.
				throw;
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// Adds five groups, each directly followed by its helper. Every helper attaches rows to
		/// the last group in the collection, so moving a group add after its helper call would file
		/// those rows under the previous heading. Each helper catches its own exceptions, so a bad
		/// section does not stop the later ones.
		/// </summary>
		private void AddToListViewItemsForAgentClient(CeDeviceInfo deviceInfo, CeScannerInfo scannerinfo, CeSystemInfo systemInfo)
		{
			try
			{
				Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
				listView_ScannerInfo.Groups.Add(new ListViewGroup(Properties.Resources.Scanner_information, HorizontalAlignment.Left));
				AddToListViewScannerInfoForAgentClient(deviceInfo);
				listView_ScannerInfo.Groups.Add(new ListViewGroup(Properties.Resources.Software_information, HorizontalAlignment.Left));
				AddToListViewSoftwareInfoForAgentClient(scannerinfo, systemInfo);
				listView_ScannerInfo.Groups.Add(new ListViewGroup(Properties.Resources.Scanner_error_information, HorizontalAlignment.Left));
				AddToListViewErrorInfoForAgentClient(deviceInfo);
				listView_ScannerInfo.Groups.Add(new ListViewGroup(Properties.Resources.Scan_history, HorizontalAlignment.Left));
				AddToListViewScanHistoryForAgentClient(deviceInfo);
				listView_ScannerInfo.Groups.Add(new ListViewGroup(Properties.Resources.Update_history, HorizontalAlignment.Left));
				AddToListViewUpdateHistoryForAgentClient(deviceInfo);
			}
			catch (Exception e)
			{
				Program.WriteLogException(e);
			}
		}

		/// <summary>
		/// Adds one row per UpdateHistory entry with local time, name and result. The catch sits
		/// outside the loop, so a malformed entry, such as a missing key or a Date not in the
		/// 14-digit form, ends the loop while rows added before it remain.
		/// </summary>
		private void AddToListViewUpdateHistoryForAgentClient(CeDeviceInfo deviceInfo)
		{
			try
			{
				Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
				foreach (JToken infoToken in deviceInfo.UpdateHistory)
				{
					// Date must match yyyyMMddHHmmss exactly under invariant culture. The parsed
					// value has Kind Unspecified, which ConvertTimeFromUtc treats as UTC. For
					// example, a value ending 093000 is read as 09:30:00 UTC and shown as 18:30 on
					// a machine at UTC+9.
					var datetime = DateTime.ParseExact(infoToken["Date"].ToString(), "yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.NoCurrentDateDefault);
					var localTimeZone = TimeZoneInfo.Local;
					var dateLocal = TimeZoneInfo.ConvertTimeFromUtc(datetime, localTimeZone);
					var Name = infoToken["Name"].ToString();
					var result = infoToken["Result"].ToString();
					// Result code "0" becomes the localized success text. Any other code is shown
					// exactly as received.
					if (result == "0")
					{
						result = Properties.Resources.success;
					}

					// index is taken before Add, so both subitems go onto the row just added.
					var index = listView_ScannerInfo.Items.Count;
					listView_ScannerInfo.Items.Add(dateLocal.ToString());
					listView_ScannerInfo.Items[index].SubItems.Add(Name);
					listView_ScannerInfo.Items[index].SubItems.Add(result);
					listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				}
			}
			catch (Exception e)
			{
				Program.WriteLogException(e);
			}
		}

		/// <summary>
		/// Same shape as the update history, except the middle column holds the image count.
		/// </summary>
		private void AddToListViewScanHistoryForAgentClient(CeDeviceInfo deviceInfo)
		{
			try
			{
				Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
				foreach (JToken infoToken in deviceInfo.ScanHistory)
				{
					var datetime = DateTime.ParseExact(infoToken["Date"].ToString(), "yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.NoCurrentDateDefault);
					var localTimeZone = TimeZoneInfo.Local;
					var dateLocal = TimeZoneInfo.ConvertTimeFromUtc(datetime, localTimeZone);
					var imagecount = infoToken["ImageCount"].ToString();
					var result = infoToken["Result"].ToString();
					if (result == "0")
					{
						result = Properties.Resources.success;
					}

					var index = listView_ScannerInfo.Items.Count;
					listView_ScannerInfo.Items.Add(dateLocal.ToString());
					// The " images" suffix is a literal rather than a resource, so an ImageCount
					// of 12 shows as "12 images" in every language.
					listView_ScannerInfo.Items[index].SubItems.Add(imagecount + " images");
					listView_ScannerInfo.Items[index].SubItems.Add(result);
					listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				}
			}
			catch (Exception e)
			{
				Program.WriteLogException(e);
			}
		}

		/// <summary>
		/// Error rows have two cells. The Date is shown as stored, without parsing or time zone
		/// conversion.
		/// </summary>
		private void AddToListViewErrorInfoForAgentClient(CeDeviceInfo deviceInfo)
		{
			try
			{
				Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
				foreach (JToken infoToken in deviceInfo.ErrorHistory)
				{
					var time = infoToken["Date"].ToString();
					var value = infoToken["Value"].ToString();
					// Insert at 0 puts each error ahead of all rows added earlier. Within the
					// error group the entries therefore appear in reverse of ErrorHistory order:
					// entries A, B, C show as C, B, A.
					var item = listView_ScannerInfo.Items.Insert(0, time);
					item.SubItems.Add(value);
					item.Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				}
			}
			catch (Exception e)
			{
				Program.WriteLogException(e);
			}
		}

		/// <summary>
		/// Adds three fixed application rows, then one row per plugin when Plugins is not null, and
		/// finally the agent module version. All of them go under the Software_information group
		/// added just before the call.
		/// </summary>
		private void AddToListViewSoftwareInfoForAgentClient(CeScannerInfo scannerinfo, CeSystemInfo systemInfo)
		{
			try
			{
				Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
				listView_ScannerInfo.Items.Add(Properties.Resources.driver).SubItems.Add(scannerinfo.CeDRDriverVersion);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add("CaptureOnTouch").SubItems.Add(scannerinfo.CeDRCOTVersion);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add("CapturePerfect").SubItems.Add(scannerinfo.CeDRCappeVersion);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				// A null Plugins list just skips the plugin rows. A plugin lacking Name or Version
				// throws on ToString, which ends the method, so the agent version row is then not
				// added.
				if (scannerinfo.Plugins != null)
				{
					foreach (JToken pluginToken in scannerinfo.Plugins)
					{
						var pluginName = pluginToken["Name"].ToString();
						var pluginVersion = pluginToken["Version"].ToString();
						listView_ScannerInfo.Items.Add(pluginName).SubItems.Add(pluginVersion);
						listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
					}
				}
				listView_ScannerInfo.Items.Add(Properties.Resources.Scanner_agent).SubItems.Add(systemInfo.CeModuleVersionToDisplay());
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
			}
			catch (Exception e)
			{
				Program.WriteLogException(e);
			}
		}

		/// <summary>
		/// Adds nine label/value rows in a fixed order, each value taken from a display property of
		/// deviceInfo. All rows join the Scanner_information group.
		/// </summary>
		private void AddToListViewScannerInfoForAgentClient(CeDeviceInfo deviceInfo)
		{
			try
			{
				Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
				listView_ScannerInfo.Items.Add(Properties.Resources.product_name).SubItems.Add(deviceInfo.DvInfoDeviceNameToDisplay);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Serial_number).SubItems.Add(deviceInfo.DvInfoSerialNumberToDisplay);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Scan_count).SubItems.Add(deviceInfo.DvInfoScanCountToDisplay);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Roller_count).SubItems.Add(deviceInfo.DvInfoRollerCountToDisplay);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Roller_condition).SubItems.Add(deviceInfo.DvInfoRollerStatusToDisplay);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Firmware_version).SubItems.Add(deviceInfo.DvInfofirmVersionToDisplay);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Host_name).SubItems.Add(deviceInfo.DvInfoHostNameToDisplay);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.PC_status).SubItems.Add(deviceInfo.DvInfoDeviceStatusToDisplay);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Update_date_and_time).SubItems.Add(deviceInfo.DvInfoTimeStampToDisplay);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
			}
			catch (Exception e)
			{
				Program.WriteLogException(e);
			}
		}

		/// <summary>
		/// Builds a flat layout from one hardware record: scanner and network rows, then SNMP,
		/// COT_Admin and scan history groups. Every key is read with the indexer and ToString, so a
		/// missing key throws NullReferenceException. The catch logs it, leaving only the groups
		/// and rows added before that key.
		/// </summary>
		private void AddToListViewItemsForS150Client(ScannerInfo scannerinfo, JObject HardwareInfo)
		{
			try
			{
				Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
				listView_ScannerInfo.Groups.Add(new ListViewGroup(Properties.Resources.Scanner_information, HorizontalAlignment.Left));
				listView_ScannerInfo.Items.Add(Properties.Resources.product_name).SubItems.Add(HardwareInfo["product_id"].ToString());
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Serial_number).SubItems.Add(HardwareInfo["serial_number"].ToString());
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Firmware_version).SubItems.Add(HardwareInfo["product_rev"].ToString());
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.OS_version).SubItems.Add(HardwareInfo["Version"].ToString());
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				// Flags are compared with "true" ignoring case. "True" or "TRUE" shows ON, while
				// "false", "1" or an empty value shows OFF. Every ON/OFF row below follows this
				// rule.
				listView_ScannerInfo.Items.Add(Properties.Resources.DHCP_IPv4).SubItems.Add(String.Compare(HardwareInfo["Dhcp"].ToString(), "true", true) == 0 ? Properties.Resources.ON : Properties.Resources.OFF);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Subzone_mask_IPv4).SubItems.Add(HardwareInfo["SubnetMask"].ToString());
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Default_gateway_IPv4).SubItems.Add(HardwareInfo["DefaultGateway"].ToString());
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Automatic_power_off).SubItems.Add(String.Compare(HardwareInfo["PowerOffTime"].ToString(), "true", true) == 0 ? Properties.Resources.ON : Properties.Resources.OFF);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add("mDNS").SubItems.Add(String.Compare(HardwareInfo["Mdns"].ToString(), "true", true) == 0 ? Properties.Resources.ON : Properties.Resources.OFF);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.PIN).SubItems.Add(String.Compare(HardwareInfo["pin_Enable"].ToString(), "true", true) == 0 ? Properties.Resources.ON : Properties.Resources.OFF);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];

				// Each group is added before its rows, because rows attach to the last group in
				// the collection.
				listView_ScannerInfo.Groups.Add(new ListViewGroup(Properties.Resources.SNMP, HorizontalAlignment.Left));
				listView_ScannerInfo.Items.Add(Properties.Resources.SNMP).SubItems.Add(String.Compare(HardwareInfo["Ability"].ToString(), "true", true) == 0 ? Properties.Resources.ON : Properties.Resources.OFF);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.SNMPv1).SubItems.Add(String.Compare(HardwareInfo["V1"].ToString(), "true", true) == 0 ? Properties.Resources.ON : Properties.Resources.OFF);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.SNMPv3).SubItems.Add(String.Compare(HardwareInfo["V3"].ToString(), "true", true) == 0 ? Properties.Resources.ON : Properties.Resources.OFF);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.SNMP_location).SubItems.Add(HardwareInfo["Location"].ToString());
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.SNMP_trap).SubItems.Add(String.Compare(HardwareInfo["AuthTrap"].ToString(), "true", true) == 0 ? Properties.Resources.ON : Properties.Resources.OFF);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];

				listView_ScannerInfo.Groups.Add(new ListViewGroup(Properties.Resources.COT_Admin, HorizontalAlignment.Left));
				listView_ScannerInfo.Items.Add(Properties.Resources.COT_Admin).SubItems.Add(String.Compare(HardwareInfo["ca_Enable"].ToString(), "true", true) == 0 ? Properties.Resources.ON : Properties.Resources.OFF);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.COT_Admin_server_name).SubItems.Add(HardwareInfo["ca_IpAddress"].ToString());
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.COT_Admin_port_number).SubItems.Add(HardwareInfo["ca_Port"].ToString());
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.COT_Admin_SSL_communication).SubItems.Add(String.Compare(HardwareInfo["ca_Ssl"].ToString(), "true", true) == 0 ? Properties.Resources.ON : Properties.Resources.OFF);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.COT_Admin_account_name).SubItems.Add(HardwareInfo["ca_user"].ToString());
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];

				listView_ScannerInfo.Groups.Add(new ListViewGroup(Properties.Resources.Scan_history, HorizontalAlignment.Left));
				// Each job row is labeled with JobNumber followed by OutputMethod in brackets,
				// then State and ErrorInfo. For example, job 7 with OutputMethod X reads "7 [X]".
				foreach (JToken jtoken in HardwareInfo["ScanHistory"])
				{
					int index = listView_ScannerInfo.Items.Count;
					listView_ScannerInfo.Items.Add(jtoken["JobNumber"].ToString() + " [" + jtoken["OutputMethod"].ToString() + "]");
					listView_ScannerInfo.Items[index].SubItems.Add(jtoken["State"].ToString());
					listView_ScannerInfo.Items[index].SubItems.Add(jtoken["ErrorInfo"].ToString());
					listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				}
			}
			catch (Exception e)
			{
				Program.WriteLogException(e);
			}
		}

		/// <summary>
		/// Adds one entry per scanner in list order, so combo indices match list indices. The label
		/// shows IPv4 in brackets only when it is longer than one character, so an empty or
		/// one-character IPv4 makes the entry show IPv6 instead.
		/// </summary>
		private void InitializeComboBox(List<ScannerInfo> scannerInfoList)
		{
			try
			{
				for (int i = 0; i < scannerInfoList.Count; i++)
				{
					if (scannerInfoList[i].IPv4.Length > 1)
					{
						comboBox_ScannerList.Items.Add(scannerInfoList[i].DeviceName + " (" + scannerInfoList[i].IPv4 + ")");
					}
					else
					{
						comboBox_ScannerList.Items.Add(scannerInfoList[i].DeviceName + " (" + scannerInfoList[i].IPv6 + ")");
					}
				}

				// Setting the index raises SelectedIndexChanged and builds the first view. With an
				// empty list this throws ArgumentOutOfRangeException, which is logged. The same
				// catch also ends the loop early if an entry's IPv4 is null, leaving later
				// scanners out and nothing selected.
				comboBox_ScannerList.SelectedIndex = 0;
			}
			catch (Exception e)
			{
				Program.WriteLogException(e);
			}
		}

		/// <summary>
		/// Fills the Scanner_information group with fixed rows from separate LAN records: hardware,
		/// scan count, roller, version, IPv4 and IPv6. It then adds a setting section built by the
		/// recursive walker from LAN_SETTINGS and LAN_D19_LOCALIZE.
		/// </summary>
		private void AddToListViewItemsForWebClient(ScannerInfo scannerInfo)
		{
			try
			{
				Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
				listView_ScannerInfo.Groups.Add(new ListViewGroup(Properties.Resources.Scanner_information, HorizontalAlignment.Left));

				// These variables are the value slots of each section below, in row order. Each
				// section resets them to "-" first, so a failed or missing
				// record shows "-" rather than the previous section's values. Every row is always
				// added.
				var firstInfo = "-";
				var secondInfo = "-";
				try
				{
					// ToObject can throw when the record does not fit Hardware. The catch then
					// leaves both values as "-".
					JObject hardwareJson = ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_HARDWARE, scannerInfo.ID);
					if (hardwareJson is not null)
					{
						var hardware = hardwareJson.ToObject<Hardware>();
						firstInfo = hardware.ProductToDisplay;
						secondInfo = hardware.SerialToDisplay;
					}
				}
				catch (Exception)
				{
					firstInfo = "-";
					secondInfo = "-";
				}
				listView_ScannerInfo.Items.Add(Properties.Resources.product_name).SubItems.Add(firstInfo);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Serial_number).SubItems.Add(secondInfo);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];

				try
				{
					firstInfo = "-";
					secondInfo = "-";
					JObject ScanCountJson = ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_SCANCOUNT, scannerInfo.ID);
					if (ScanCountJson is not null)
					{
						var ScanCount = ScanCountJson.ToObject<ScanCount>();
						firstInfo = ScanCount.TotalToDisplay;
						secondInfo = ScanCount.CurrentToDisplay;
					}
				}
				catch (Exception)
				{
					firstInfo = "-";
					secondInfo = "-";
				}
				// Only TotalToDisplay gets a row in this section.
				listView_ScannerInfo.Items.Add(Properties.Resources.Scan_count).SubItems.Add(firstInfo);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];

				try
				{
					firstInfo = "-";
					secondInfo = "-";
					JObject RollerCountJson = ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_ROLLERCOUNT, scannerInfo.ID);
					if (RollerCountJson is not null)
					{
						var RollerCount = RollerCountJson.ToObject<SupplyRoller>();
						firstInfo = RollerCount.CountToDisplay;
						secondInfo = RollerCount.StatusToDisplay;
					}
				}
				catch (Exception)
				{
					firstInfo = "-";
					secondInfo = "-";
				}
				listView_ScannerInfo.Items.Add(Properties.Resources.Roller_count).SubItems.Add(firstInfo);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Roller_state).SubItems.Add(secondInfo);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];

				var thirdInfo = "-";
				try
				{
					firstInfo = "-";
					secondInfo = "-";
					thirdInfo = "-";
					JObject VersionJson = ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_VERSION, scannerInfo.ID);
					if (VersionJson is not null)
					{
						var Version = VersionJson.ToObject<ScannerVersion>();
						firstInfo = Version.MAINToDisplay;
						secondInfo = Version.SUB1ToDisplay;
						thirdInfo = Version.SUB2ToDisplay;
					}
				}
				catch (Exception)
				{
					firstInfo = "-";
					secondInfo = "-";
					thirdInfo = "-";
				}
				listView_ScannerInfo.Items.Add(Properties.Resources.MAIN_version).SubItems.Add(firstInfo);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.SUB1_version).SubItems.Add(secondInfo);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.SUB2_version).SubItems.Add(thirdInfo);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];

				var fourthInfo = "-";
				try
				{
					firstInfo = "-";
					secondInfo = "-";
					thirdInfo = "-";
					fourthInfo = "-";
					JObject IPv4Json = ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_NW_V4, scannerInfo.ID);
					if (IPv4Json is not null)
					{
						var IPv4 = IPv4Json.ToObject<NetworkV4>();
						firstInfo = IPv4.DhcpToDisplay;
						// DhcpToDisplay is compared with the ON resource text. On a match, the
						// dynamic address, gateway and mask are shown; otherwise the static ones
						// are. This relies on NetworkV4 returning exactly that resource string.
						if (firstInfo == Properties.Resources.ON)
						{
							secondInfo = IPv4.IpToDisplay;
							thirdInfo = IPv4.GatewayToDisplay;
							fourthInfo = IPv4.MaskToDisplay;
						}
						else
						{
							secondInfo = IPv4.StaticIpToDisplay;
							thirdInfo = IPv4.StaticGatewayToDisplay;
							fourthInfo = IPv4.StaticMaskToDisplay;
						}
					}
				}
				catch (Exception)
				{
					firstInfo = "-";
					secondInfo = "-";
					thirdInfo = "-";
					fourthInfo = "-";
				}
				listView_ScannerInfo.Items.Add(Properties.Resources.DHCP_IPv4).SubItems.Add(firstInfo);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.IP_address).SubItems.Add(secondInfo);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Default_gateway_IPv4).SubItems.Add(thirdInfo);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Subzone_mask_IPv4).SubItems.Add(fourthInfo);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];

				try
				{
					firstInfo = "-";
					secondInfo = "-";
					thirdInfo = "-";
					fourthInfo = "-";
					JObject IPv6Json = ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_NW_V6, scannerInfo.ID);
					if (IPv6Json is not null)
					{
						var IPv6 = IPv6Json.ToObject<NetworkV6>();
						firstInfo = IPv6.DhcpToDisplay;
						// The IPv6 address is passed through DRPing.IPv6AddrToShortAddr before
						// display. Gateway and prefix length are shown as read.
						secondInfo = DRPing.IPv6AddrToShortAddr(IPv6.IpToDisplay);
						thirdInfo = IPv6.GatewayToDisplay;
						fourthInfo = IPv6.LenToDisplay;
					}
				}
				catch (Exception)
				{
					firstInfo = "-";
					secondInfo = "-";
					thirdInfo = "-";
					fourthInfo = "-";
				}
				listView_ScannerInfo.Items.Add(Properties.Resources.IP_address_IPv6).SubItems.Add(secondInfo);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Default_gateway_IPv6).SubItems.Add(thirdInfo);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				listView_ScannerInfo.Items.Add(Properties.Resources.Prefix_length_IPv6).SubItems.Add(fourthInfo);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];

				// Adds the setting heading and then runs the walker. If LAN_SETTINGS is missing,
				// the walker fails on the null token and logs it inside itself, and the rows above
				// remain.
				listView_ScannerInfo.Groups.Add(new ListViewGroup(Properties.Resources.setting, HorizontalAlignment.Left));
				JObject TopData = ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_SETTINGS, scannerInfo.ID);
				var localizeJson = ScannerSettingsCtrl.Load_Data(ScannerSettingsCtrl.DATA_TYPE.LAN_D19_LOCALIZE, scannerInfo.ID);
				AddToListViewItemsForWebClient(TopData, localizeJson);
			}
			catch (Exception e)
			{
				Program.WriteLogException(e);
			}
		}

		/// <summary>
		/// Walks the children of an object token in order, casting each to JProperty. A token whose
		/// children are not properties throws InvalidCastException, which is logged and ends the
		/// walk at that level. Object values recurse and array values go to
		/// AddToListViewArrayItems. Every other value becomes one row, with a localized name and a
		/// value mapped by ConvertValueToDisplayString.
		/// </summary>
		private void AddToListViewItemsForWebClient(JToken jToken, JToken? jLocalize = null)
		{
			try
			{
				Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
				for (int i = 0; i < jToken.Count(); i++)
				{
					JProperty property = (JProperty)jToken.ElementAt(i);
					// An empty parent path means the property sits directly on the root. It opens
					// a new group named by its localized key, and every row beneath it, however
					// deeply nested, joins that group.
					if (property.Parent.Path == "")
					{
						listView_ScannerInfo.Groups.Add(new ListViewGroup(ConvertToDisplayString(jLocalize, property.Name), HorizontalAlignment.Left));
					}

					// Container values add no row of their own. The continue statements skip the
					// scalar handling below.
					switch (property.Value.Type)
					{
						case JTokenType.Object:
							AddToListViewItemsForWebClient(property.Value, jLocalize);
							continue;
						case JTokenType.Array:
							AddToListViewArrayItems(property.Name, property.Value, jLocalize);
							continue;
					}

					var displayValue = property.Value.ToString();
					var name = property.Name;
					// jToken.Path is the path of the containing object, not of the property. For
					// {"snmp":{"v1":1}}, the value 1 is mapped with Path "snmp" and key "v1", and
					// is shown as the localized ON.
					displayValue = ConvertValueToDisplayString(jLocalize, jToken.Path, property.Name, displayValue);
					// Both the dotted spelling and the bracket-quoted spelling Json.NET uses for
					// names with special characters are matched. Inside SNMP user and community
					// entries, short keys are replaced by localize keys before the name lookup.
					if (property.Path.Contains("snmp/users.info[") || property.Path.Contains("['snmp/users']"))
					{
						switch (name)
						{
							case "auth":
								name = ConvertToDisplayString(jLocalize, "AUTH_ALGORITHM");
								break;
							case "auth_pass":
								name = ConvertToDisplayString(jLocalize, "AUTH_PASSWORD");
								break;
							case "encr":
								name = ConvertToDisplayString(jLocalize, "ENC_ALGORITHM");
								break;
							case "encr_pass":
								name = ConvertToDisplayString(jLocalize, "ENC_PASSWORD");
								break;
							case "mib":
								name = ConvertToDisplayString(jLocalize, "MIB_ACCESS_RESTRICT");
								break;
						}
					}
					else if (property.Path.Contains("snmp/communities.info[") || property.Path.Contains("['snmp/communities']"))
					{
						switch (name)
						{
							case "host":
								name = ConvertToDisplayString(jLocalize, "HOST_FILTERING");
								break;
							case "name":
								name = ConvertToDisplayString(jLocalize, "COMMUNITY_NAME");
								break;
							case "mib":
								name = ConvertToDisplayString(jLocalize, "MIB_ACCESS_RESTRICT");
								break;
						}
					}
					// The name passes through the lookup here even when it was already replaced
					// above. A name with no entry in jLocalize comes back unchanged.
					AddToListVIewItems(ConvertToDisplayString(jLocalize, name), displayValue);
				}
			}
			catch (Exception e)
			{
				Program.WriteLogException(e);
			}
		}

		/// <summary>
		/// Maps a raw value to display text using the parent object's path and the key. A code
		/// matching no case keeps val, except where a default branch exists (access, buzzer, date
		/// format, mail protocol) or for power. Exceptions are logged, and the value reached so far
		/// is returned.
		/// </summary>
		private string ConvertValueToDisplayString(JToken jLocalize, string Path, string key, string val)
		{
			var ret = val;
			try
			{
				// For access, "1" is read only and "2" is read/write. Anything else, including an
				// empty value, shows as prohibited.
				if (Path == "access")
				{
					switch (val)
					{
						case "1":
							ret = ConvertToDisplayString(jLocalize, "READ_ONLY");
							break;
						case "2":
							ret = ConvertToDisplayString(jLocalize, "READ_WRITE");
							break;
						default:
							ret = ConvertToDisplayString(jLocalize, "PROHIBITION");
							break;
					}
				}
				else if (Path == "buzzer")
				{
					switch (val)
					{
						case "1":
							ret = ConvertToDisplayString(jLocalize, "ERROR_TIMING");
							break;
						case "2":
							ret = ConvertToDisplayString(jLocalize, "ERROR_OPERATION_TIMING");
							break;
						default:
							ret = ConvertToDisplayString(jLocalize, "OFF");
							break;
					}
				}
				else if (Path == "date")
				{
					// For the date format, "1" and "2" pick the month-first and day-first orders,
					// and any other code falls back to YYYYMMDD.
					if (key == "format")
					{
						switch (val)
						{
							case "1":
								ret = ConvertToDisplayString(jLocalize, "MMDDYYYY");
								break;
							case "2":
								ret = ConvertToDisplayString(jLocalize, "DDMMYYYY");
								break;
							default:
								ret = ConvertToDisplayString(jLocalize, "YYYYMMDD");
								break;
						}
					}
				}
				else if (Path == "panel/language" || Path == "['panel/language']")
				{
					// Language codes "0" through "13" are mapped to language names, except "12",
					// which is returned as the raw code. Codes outside this range are also left
					// raw.
					if (key == "lang")
					{
						switch (val)
						{
							case "0":
								ret = ConvertToDisplayString(jLocalize, "ENGLISH");
								break;
							case "1":
								ret = ConvertToDisplayString(jLocalize, "JAPANESE");
								break;
							case "2":
								ret = ConvertToDisplayString(jLocalize, "FRENCH");
								break;
							case "3":
								ret = ConvertToDisplayString(jLocalize, "ITALIAN");
								break;
							case "4":
								ret = ConvertToDisplayString(jLocalize, "RUSSIAN");
								break;
							case "5":
								ret = ConvertToDisplayString(jLocalize, "TURKISH");
								break;
							case "6":
								ret = ConvertToDisplayString(jLocalize, "SPANISH");
								break;
							case "7":
								ret = ConvertToDisplayString(jLocalize, "GERMAN");
								break;
							case "8":
								ret = ConvertToDisplayString(jLocalize, "DUTCH");
								break;
							case "9":
								ret = ConvertToDisplayString(jLocalize, "CHINESE_SIMPLIFIED");
								break;
							case "10":
								ret = ConvertToDisplayString(jLocalize, "CHINESE_TRADITIONAL");
								break;
							case "11":
								ret = ConvertToDisplayString(jLocalize, "KOREAN");
								break;
							case "12":
								ret = val;
								break;
							case "13":
								ret = ConvertToDisplayString(jLocalize, "PORTUGUESE");
								break;
						}
					}
				}
				else if (Path == "password")
				{
					// The password value is always replaced by a fixed run of 20 asterisks,
					// whatever its length.
					if (key == "password")
					{
						ret = "********************";
					}
				}
				else if (Path == "mdns" || Path == "pin" || Path == "restriction")
				{
					switch (val)
					{
						case "1":
							ret = ConvertToDisplayString(jLocalize, "ON");
							break;
						case "0":
							ret = ConvertToDisplayString(jLocalize, "OFF");
							break;
					}

					// This check comes after the ON/OFF switch, so a pin of "1" or "0" is still
					// masked rather than shown as ON or OFF.
					if (key == "pin")
					{
						ret = "********************";
					}
				}
				else if (Path == "power")
				{
					// Only "240" maps to the 4_HOURS_LATER text. Every other value, including
					// other numbers and empty text, shows OFF.
					if (val == "240")
					{
						ret = ConvertToDisplayString(jLocalize, "4_HOURS_LATER");
					}
					else
					{
						ret = ConvertToDisplayString(jLocalize, "OFF");
					}
				}
				else if (Path == "server/cot_admin" || Path == "['server/cot_admin']")
				{
					if (key == "enable" || key == "ssl")
					{
						switch (val)
						{
							case "1":
								ret = ConvertToDisplayString(jLocalize, "ON");
								break;
							case "0":
								ret = ConvertToDisplayString(jLocalize, "OFF");
								break;
						}
					}
					else if (key == "password")
					{
						ret = "********************";
					}
				}
				else if (Path == "server/mail" || Path == "['server/mail']")
				{
					if (key == "type")
					{
						switch (val)
						{
							case "1":
								ret = ConvertToDisplayString(jLocalize, "ON");
								break;
							case "0":
								ret = ConvertToDisplayString(jLocalize, "OFF");
								break;
						}
					}

					// For the mail protocol, "1" is SMTPS and "2" is STARTTLS. Any other value,
					// including an empty one, shows SMTP.
					if (key == "protocol")
					{
						switch (val)
						{
							case "1":
								ret = ConvertToDisplayString(jLocalize, "SMTPS");
								break;
							case "2":
								ret = ConvertToDisplayString(jLocalize, "STARTTLS");
								break;
							default:
								ret = ConvertToDisplayString(jLocalize, "SMTP");
								break;
						}
					}
				}
				else if (Path == "server/ntp" || Path == "['server/ntp']")
				{
					if (key == "enable" || key == "sync")
					{
						switch (val)
						{
							case "1":
								ret = ConvertToDisplayString(jLocalize, "ON");
								break;
							case "0":
								ret = ConvertToDisplayString(jLocalize, "OFF");
								break;
						}
					}
				}
				else if (Path == "snmp")
				{
					if (key == "enable" || key == "v1" || key == "v3" || key == "trap")
					{
						switch (val)
						{
							case "1":
								ret = ConvertToDisplayString(jLocalize, "ON");
								break;
							case "0":
								ret = ConvertToDisplayString(jLocalize, "OFF");
								break;
						}
					}
				}
				else if (Path.Contains("snmp/users.info[") || Path.Contains("['snmp/users']"))
				{
					// Contains is used for user and community entries because their paths include
					// an array index, so any index matches.
					if (key == "trap")
					{
						switch (val)
						{
							case "1":
								ret = ConvertToDisplayString(jLocalize, "ON");
								break;
							case "0":
								ret = ConvertToDisplayString(jLocalize, "OFF");
								break;
						}
					}
					else if (key == "auth_pass" || key == "encr_pass")
					{
						ret = "********************";
					}
					else if (key == "mib")
					{
						switch (val)
						{
							case "1":
								ret = ConvertToDisplayString(jLocalize, "READ_WRITE");
								break;
							case "0":
								ret = ConvertToDisplayString(jLocalize, "READ_ONLY");
								break;
						}
					}
					else if (key == "auth")
					{
						switch (val)
						{
							case "1":
								ret = ConvertToDisplayString(jLocalize, "SHA1");
								break;
							case "0":
								ret = ConvertToDisplayString(jLocalize, "MD5");
								break;
						}
					}
					else if (key == "encr")
					{
						switch (val)
						{
							case "1":
								ret = ConvertToDisplayString(jLocalize, "AES");
								break;
							case "0":
								ret = ConvertToDisplayString(jLocalize, "DES");
								break;
						}
					}
				}
				else if (Path.Contains("snmp/communities.info[") || Path.Contains("['snmp/communities']"))
				{
					if (key == "trap")
					{
						switch (val)
						{
							case "1":
								ret = ConvertToDisplayString(jLocalize, "ON");
								break;
							case "0":
								ret = ConvertToDisplayString(jLocalize, "OFF");
								break;
						}
					}
					else if (key == "host")
					{
						switch (val)
						{
							case "1":
								ret = ConvertToDisplayString(jLocalize, "LISTED_HOSTS");
								break;
							case "0":
								ret = ConvertToDisplayString(jLocalize, "ALL_HOSTS");
								break;
						}
					}
					else if (key == "mib")
					{
						switch (val)
						{
							case "1":
								ret = ConvertToDisplayString(jLocalize, "READ_WRITE");
								break;
							case "0":
								ret = ConvertToDisplayString(jLocalize, "READ_ONLY");
								break;
						}
					}
				}
				else if (Path == "timezone")
				{
					// dst is ON/OFF. Days of the week run from "0" Sunday to "6" Saturday, months
					// from "1" to "12", and week numbers from "1" to "5". Codes outside these
					// ranges stay raw.
					if (key == "dst")
					{
						switch (val)
						{
							case "1":
								ret = ConvertToDisplayString(jLocalize, "ON");
								break;
							case "0":
								ret = ConvertToDisplayString(jLocalize, "OFF");
								break;
						}
					}
					else if (key == "enddayofweek" || key == "startdayofweek")
					{
						switch (val)
						{
							case "0":
								ret = ConvertToDisplayString(jLocalize, "SUNDAY");
								break;
							case "1":
								ret = ConvertToDisplayString(jLocalize, "MONDAY");
								break;
							case "2":
								ret = ConvertToDisplayString(jLocalize, "TUESDAY");
								break;
							case "3":
								ret = ConvertToDisplayString(jLocalize, "WEDNESDAY");
								break;
							case "4":
								ret = ConvertToDisplayString(jLocalize, "THURSDAY");
								break;
							case "5":
								ret = ConvertToDisplayString(jLocalize, "FRIDAY");
								break;
							case "6":
								ret = ConvertToDisplayString(jLocalize, "SATURDAY");
								break;
						}
					}
					else if (key == "endmonth" || key == "startmonth")
					{
						switch (val)
						{
							case "1":
								ret = ConvertToDisplayString(jLocalize, "JANUARY");
								break;
							case "2":
								ret = ConvertToDisplayString(jLocalize, "FEBRUARY");
								break;
							case "3":
								ret = ConvertToDisplayString(jLocalize, "MARCH");
								break;
							case "4":
								ret = ConvertToDisplayString(jLocalize, "APRIL");
								break;
							case "5":
								ret = ConvertToDisplayString(jLocalize, "MAY");
								break;
							case "6":
								ret = ConvertToDisplayString(jLocalize, "JUNE");
								break;
							case "7":
								ret = ConvertToDisplayString(jLocalize, "JULY");
								break;
							case "8":
								ret = ConvertToDisplayString(jLocalize, "AUGUST");
								break;
							case "9":
								ret = ConvertToDisplayString(jLocalize, "SEPTEMBER");
								break;
							case "10":
								ret = ConvertToDisplayString(jLocalize, "OCTORBER");
								break;
							case "11":
								ret = ConvertToDisplayString(jLocalize, "NOVEMBER");
								break;
							case "12":
								ret = ConvertToDisplayString(jLocalize, "DECEMBER");
								break;
						}
					}
					else if (key == "endnum" || key == "startnum")
					{
						switch (val)
						{
							case "1":
								ret = ConvertToDisplayString(jLocalize, "1ST_WEEK");
								break;
							case "2":
								ret = ConvertToDisplayString(jLocalize, "2ND_WEEK");
								break;
							case "3":
								ret = ConvertToDisplayString(jLocalize, "3RD_WEEK");
								break;
							case "4":
								ret = ConvertToDisplayString(jLocalize, "4TH_WEEK");
								break;
							case "5":
								ret = ConvertToDisplayString(jLocalize, "5TH_WEEK");
								break;
						}
					}
				}
			}
			catch (Exception e)
			{
				Program.WriteLogException(e);
			}
			// Also returned after a logged exception, holding either val or the mapping assigned
			// before the failure.
			return ret;
		}

		/// <summary>
		/// Lists an array under the current group. Object and array elements go back through the
		/// walker. Scalar elements get one row each, and only the first carries the label:
		/// {"hosts":["a","b"]} gives a row labeled with the ACCEPTED_HOSTS_LIST text and value a,
		/// then a row with an empty label and value b.
		/// </summary>
		private void AddToListViewArrayItems(string name, JToken? jToken, JToken? jLocalize)
		{
			try
			{
				// A token that is not a JArray throws InvalidCastException here. The catch logs it
				// and no rows are added.
				var array = (JArray)jToken;
				for (int i = 0; i < array.Count; i++)
				{
					switch (array[i].Type)
					{
						case JTokenType.Object:
						case JTokenType.Array:
							AddToListViewItemsForWebClient(array[i], jLocalize);
							break;
						default:
							// Later scalar elements get an empty label, which the lookup returns
							// as empty unless jLocalize has an entry under the empty key.
							string dispName = i == 0 ? name : "";
							// traps and hosts use fixed localize keys instead of their own
							// upper-cased names.
							if (dispName == "traps")
							{
								dispName = ConvertToDisplayString(jLocalize, "TRAP_DESTINATION");
							}
							else if(dispName == "hosts")
							{
								dispName = ConvertToDisplayString(jLocalize, "ACCEPTED_HOSTS_LIST");
							}
							else
							{
								dispName = ConvertToDisplayString(jLocalize, dispName);
							}
							AddToListVIewItems(dispName, array[i].ToString());
							break;
					}
				}
			}
			catch (Exception e)
			{
				Program.WriteLogException(e);
			}
		}

		/// <summary>
		/// Adds one two-cell row and files it under the most recent group. When no group exists
		/// yet, the row stays ungrouped instead of throwing.
		/// </summary>
		private void AddToListVIewItems(string name, string value)
		{
			try
			{
				listView_ScannerInfo.Items.Add(name);
				listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].SubItems.Add(value);
				if (listView_ScannerInfo.Groups.Count > 0)
				{
					listView_ScannerInfo.Items[listView_ScannerInfo.Items.Count - 1].Group = listView_ScannerInfo.Groups[listView_ScannerInfo.Groups.Count - 1];
				}
			}
			catch (Exception e)
			{
				Program.WriteLogException(e);
			}
		}

		#region Control

		/// <summary>
		/// Also runs when Esc is pressed, since the designer makes this button the form's
		/// CancelButton.
		/// </summary>
		private void Button_Close_Click(object sender, EventArgs e)
		{
			try
			{
				Program.WriteLogOperation(MethodBase.GetCurrentMethod().Name);
				Close();
			}
			catch (Exception ex)
			{
				Program.WriteLogException(ex);
			}
		}

		/// <summary>
		/// Runs on every selection change, including the one made in InitializeComboBox. An
		/// exception rethrown by InitializeListViewItems is logged and shown as a warning box with
		/// its message.
		/// </summary>
		private void ComboBox_ScannerList_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				Program.WriteLogDebug(MethodBase.GetCurrentMethod().Name);
				InitializeListViewItems();
			}
			catch (Exception ex)
			{
				Program.WriteLogException(ex);
				MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Remembers the widths, the column being resized at its new width, so the next rebuild of
		/// the columns reuses them.
		/// </summary>
		private void ListView1_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
		{
			try
			{
				// The other columns' widths are read from the list view, so all three fields match
				// what the user sees after the drag. With fewer than three columns, the Columns
				// indexer throws and the catch logs it.
				ColumnItemWidth = e.ColumnIndex == 0 ? e.NewWidth : listView_ScannerInfo.Columns[0].Width;
				ColumnInfo1Width = e.ColumnIndex == 1 ? e.NewWidth : listView_ScannerInfo.Columns[1].Width;
				ColumnInfo2Width = e.ColumnIndex == 2 ? e.NewWidth : listView_ScannerInfo.Columns[2].Width;
			}
			catch (Exception ex)
			{
				Program.WriteLogException(ex);
			}
		}

		/// <summary>
		/// Looks Key up in the localize token after upper-casing it with the invariant culture, so
		/// "enable" is looked up as "ENABLE". A null List, a missing entry, or an indexer that
		/// throws on a token that is not an object all return Key itself. Without localize data,
		/// raw keys are therefore shown.
		/// </summary>
		private string? ConvertToDisplayString(JToken? List, string Key)
		{
			string? ReturnValue = Key;

			if (List is not null)
			{
				try
				{
					var J = List[Key.ToUpperInvariant()];

					if (J is not null)
					{
						ReturnValue = J.ToString();
					}
				}
				catch (Exception e)
				{
					Program.WriteLogException(e);
				}
			}
			return ReturnValue;
		}

		private void Form_DetailInfo_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Setting Cancel keeps the form from entering its built-in help mode after the
				// title bar help button is pressed.
				e.Cancel = true;

				// Opens this dialog's help page through ZallaRel.ShowHelpUsingBrowser. A failure
				// is logged and its message shown in a plain message box.
				ZallaRel.ShowHelpUsingBrowser("scantoolwin_018.html");
			}
			catch (Exception ex)
			{
				Program.WriteLogException(ex);
				MessageBox.Show(ex.Message);
			}
		}

		#endregion





	}
}
