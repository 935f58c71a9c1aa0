/*
 * Edits connection settings for one or more ScannerInfo entries. The constructor fills the scanner
 * combo box from the list, loads the selected entry into the controls, swaps in localized texts
 * and sets which controls are enabled. After that, every change handler writes its control's value
 * straight into ScannerInfoList[_CurrentIndex], so the list objects are the working state: they
 * hold the edits as the user types, whatever result the dialog closes with. Choosing another
 * scanner in the combo box moves _CurrentIndex and reloads the controls. On OK the form can copy
 * the shared settings to all entries, then checks addresses and duplicates before it closes with
 * DialogResult.OK.
 */
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace DRScannerAdministrationTool.UI
{
    public partial class Form_ScannerConnectSetting : Form
    {
        /// <summary>
        /// Entries being edited, in the same order as the combo box items, so combo index i is list
        /// entry i; handlers change these objects in place.
        /// </summary>
        public List<ScannerInfo> ScannerInfoList;

        /// <summary>
        /// Index of the entry that the change handlers write to; it is moved only by
        /// InitializeControls, from the combo box selection.
        /// </summary>
        private int _CurrentIndex;

        /// <summary>
        /// Used only by the duplicate-address check in Button_OK_Click; when null, that check is
        /// skipped.
        /// </summary>
        public List<ScannerInfo> AllScannerInfoList { get; set; }

        /// <summary>
        /// Order matters: InitializeComboBox sets the combo selection that InitializeControls
        /// reads, and SetContorolsEnableState runs last so it sees the radio buttons as loaded. A
        /// null or empty list makes one of these steps throw; the exception is logged and the form
        /// still opens.
        /// </summary>
        public Form_ScannerConnectSetting(List<ScannerInfo> scannerInfoList, List<ScannerInfo> AllScaannerInfoList = null)
        {
            InitializeComponent();

            try
            {
                ScannerInfoList = scannerInfoList;
                AllScannerInfoList = AllScaannerInfoList;

                _CurrentIndex = 0;
                InitializeComboBox(scannerInfoList);
                InitializeControls();
                InitializeLocalize();

                SetContorolsEnableState();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        private void InitializeComboBox(List<ScannerInfo> scannerInfoList)
        {
            comboBox_ScannerName.Items.Clear();

            for (int i = 0; i < scannerInfoList.Count; i++)
            {
                // A length of 1 or less counts as no address, which covers the "-" placeholder
                // written on OK. For example, IPv4 "-" with IPv6 "fe80::1" gives the label "name
                // (fe80::1)". A null IPv4 throws here.
                if (scannerInfoList[i].IPv4.Length > 1)
                {
                    comboBox_ScannerName.Items.Add(scannerInfoList[i].DeviceName + " (" + scannerInfoList[i].IPv4 + ")");
                }
                else
                {
                    comboBox_ScannerName.Items.Add(scannerInfoList[i].DeviceName + " (" + scannerInfoList[i].IPv6 + ")");
                }
            }

            // Setting SelectedIndex from code raises SelectedIndexChanged but not
            // SelectionChangeCommitted, so the constructor must call InitializeControls itself.
            comboBox_ScannerName.SelectedIndex = _CurrentIndex;
        }

        private void InitializeControls()
        {
            try
            {
                // _CurrentIndex has to be updated before any text is set. Each assignment below
                // fires a TextChanged or ValueChanged handler that writes into
                // ScannerInfoList[_CurrentIndex], so with a stale index the previously shown entry
                // would be overwritten with the new entry's values.
                _CurrentIndex = comboBox_ScannerName.SelectedIndex;
                textBox_IPv4.Text = ScannerInfoList[_CurrentIndex].IPv4;
                textBox_IPv6.Text = ScannerInfoList[_CurrentIndex].IPv6;
                // int.Parse throws on non-numeric text, and num_Port rejects values outside 1 to
                // 65535, such as "0". Either way the catch below is reached, and the user name,
                // password and radio buttons keep showing the previous entry's values.
                num_Port.Value = int.Parse(ScannerInfoList[_CurrentIndex].PortNumber);
                textBox_UserName.Text = ScannerInfoList[_CurrentIndex].UserName;
                textBox_Password.Text = ScannerInfoList[_CurrentIndex].Password;
                textBox_ScannerPW.Text = ScannerInfoList[_CurrentIndex].ScannerPW;

                // Here a ping button is enabled for any non-empty text, including a single "-".
                button_PingTest_IPv4.Enabled = !string.IsNullOrEmpty(textBox_IPv4.Text);
                button_PingTest_IPv6.Enabled = !string.IsNullOrEmpty(textBox_IPv6.Text);

                // Checking a radio button raises its CheckedChanged handlers, which store the
                // value back and update the enable states. A button that is already checked raises
                // nothing. Any method other than USB shows as LAN.
                if (ScannerInfoList[_CurrentIndex].ConnectionMethod == ScannerInfo.CONNECTION.USB)
                {
                    radioButton_USB.Checked = true;
                }
                else
                {
                    radioButton_Network.Checked = true;
                }

                if (ScannerInfoList[_CurrentIndex].Protocol == ScannerInfo.PROTOCOL.HTTP)
                {
                    radioButton_HTTP.Checked = true;
                }
                else
                {
                    radioButton_HTTPS.Checked = true;
                }

                // Any AuthMethod value other than NONE or BASIC selects the Windows radio button.
                switch (ScannerInfoList[_CurrentIndex].AuthMethod)
                {
                    case ScannerInfo.AUTH_METHOD.NONE:
                        radioButton_NoAuth.Checked = true;
                        break;
                    case ScannerInfo.AUTH_METHOD.BASIC:
                        radioButton_BasicAuth.Checked = true;
                        break;
                    default:
                        radioButton_WindowsAuth.Checked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// Replaces the designer's fixed texts and font with resource strings and Program.UIFont,
        /// so the designer texts are only used in the designer.
        /// </summary>
        private void InitializeLocalize()
        {
            Font = Program.UIFont;

            Text = Properties.Resources.Connection_settings;
            label_ScannerName.Text = Properties.Resources.Scanner_name_UI;
            label_IPv4.Text = Properties.Resources.IP_address_IPv4_UI;
            label_IPv6.Text = Properties.Resources.IP_address_IPv6_UI;
            button_PingTest_IPv4.Text = Properties.Resources.Connection_test_UI1;
            button_PingTest_IPv6.Text = Properties.Resources.Connection_test_UI2;
            checkBox_SetAllScanner.Text = Properties.Resources.Set_all_scanner_settings;
            label_Port_IPv4.Text = Properties.Resources.Port_number_UI;
            groupBox_ConnectionMethod.Text = Properties.Resources.Connection_method;
            radioButton_Network.Text = Properties.Resources.LAN;
            radioButton_USB.Text = Properties.Resources.USB;
            groupBox_Protocol.Text = Properties.Resources.protocol;
            radioButton_HTTP.Text = Properties.Resources.HTTP;
            radioButton_HTTPS.Text = Properties.Resources.HTTPS;
            groupBox_AuthMethod.Text = Properties.Resources.Authentication_method;
            radioButton_NoAuth.Text = Properties.Resources.No_authentication;
            radioButton_BasicAuth.Text = Properties.Resources.Basic_authentication;
            radioButton_WindowsAuth.Text = Properties.Resources.Windows_authentication;
            label_UserName.Text = Properties.Resources.username_UI;
            label_Password.Text = Properties.Resources.password;

            groupBox_ScannerPW.Text = Properties.Resources.USB_Scanner_PW_group;
            label_ScannerPW.Text = Properties.Resources.USB_Scanner_PW;
            label_ScannerPW_Comment.Text = Properties.Resources.USB_Scanner_PW_comment;

            button_OK.Text = Properties.Resources.OK;
            button_Cancel.Text = Properties.Resources.Cancel;
        }

        /// <summary>
        /// Text that does not parse as an IP literal, such as a host name, is still passed to
        /// DRPing.TryPing. A valid IPv4 address is pinged. An IPv6 literal gets a warning and is
        /// not pinged. IPAddress.TryParse also accepts short numeric forms such as "10" as IPv4.
        /// </summary>
        private void Button_PingTest_IPv4_Click(object sender, EventArgs e)
        {
            try
            {
                Program.WriteLogOperation(System.Reflection.MethodInfo.GetCurrentMethod().Name);

                IPAddress address;
                if (!IPAddress.TryParse(textBox_IPv4.Text, out address))
                {
                    if (DRPing.TryPing(textBox_IPv4.Text))
                    {
                        MessageBox.Show(DRPing.PingSuccessMessage, Properties.Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(DRPing.PingFailedMessage, Properties.Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    return;
                }
                switch (address.AddressFamily)
                {
                    case AddressFamily.InterNetwork:
                        Program.WriteLogDebug("IPv4が正しく入力されています");
                        if (DRPing.TryPing(textBox_IPv4.Text))
                        {
                            MessageBox.Show(DRPing.PingSuccessMessage, Properties.Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            MessageBox.Show(DRPing.PingFailedMessage, Properties.Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        break;
                    case AddressFamily.InterNetworkV6:

                        string result = Properties.Resources.IPv6_is_entered_in_the_IPv4_input_field;
                        MessageBox.Show(result, Properties.Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Program.WriteLogDebug(result);
                        break;
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, Properties.Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Stricter than the IPv4 button: text that does not parse as an IP address is rejected
        /// with a warning and never pinged. An IPv4 literal in this box is also rejected.
        /// </summary>
        private void Button_PingTest_IPv6_Click(object sender, EventArgs e)
        {
            try
            {
                Program.WriteLogOperation(System.Reflection.MethodInfo.GetCurrentMethod().Name);

                IPAddress address;
                if (!IPAddress.TryParse(textBox_IPv6.Text, out address))
                {
                    string result = Properties.Resources.The_IP_address_is_not_formatted_correctly;
                    MessageBox.Show(result, Properties.Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Program.WriteLogDebug(result);
                    return;
                }
                switch (address.AddressFamily)
                {
                    case AddressFamily.InterNetwork:

                        string result = Properties.Resources.IPv4_is_entered_in_the_IPv6_input_field;
                        MessageBox.Show(result, Properties.Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Program.WriteLogDebug(result);

                        break;
                    case AddressFamily.InterNetworkV6:
                        Program.WriteLogDebug("IPv6が正しく入力されています");
                        if (DRPing.TryPing(textBox_IPv6.Text))
                        {
                            MessageBox.Show(DRPing.PingSuccessMessage, Properties.Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            MessageBox.Show(DRPing.PingFailedMessage, Properties.Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, Properties.Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// In bulk mode the per-scanner controls (selection and addresses) are locked, because OK
        /// copies only port, connection, protocol and credential settings to all entries.
        /// Unchecking the box enables both ping buttons even when their boxes are empty.
        /// </summary>
        private void CheckBox_SetAllScanner_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                var Enabled = !checkBox_SetAllScanner.Checked;
                comboBox_ScannerName.Enabled = Enabled;
                textBox_IPv4.Enabled = Enabled;
                textBox_IPv6.Enabled = Enabled;
                button_PingTest_IPv4.Enabled = Enabled;
                button_PingTest_IPv6.Enabled = Enabled;
                label_ScannerName.Enabled = Enabled;
                label_IPv4.Enabled = Enabled;
                label_IPv6.Enabled = Enabled;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        private void ComboBox_ScannerName_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Raised only when the user picks an item, not by the SelectedIndex assignment in
        /// InitializeComboBox. It moves _CurrentIndex to the picked entry and loads that entry into
        /// the controls.
        /// </summary>
        private void ComboBox_ScannerName_SelectionChangeCommitted(object sender, EventArgs e)
        {
            InitializeControls();
        }

        private void TextBox_IPv4_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Writes to the entry on every keystroke. This handler only turns the ping button
                // on, for text longer than one character; it never turns it off.
                ScannerInfoList[_CurrentIndex].IPv4 = textBox_IPv4.Text;
                if (textBox_IPv4.Text.Length > 1 && !checkBox_SetAllScanner.Checked)
                {
                    button_PingTest_IPv4.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        private void TextBox_IPv6_TextChanged(object sender, EventArgs e)
        {
            try
            {
                ScannerInfoList[_CurrentIndex].IPv6 = textBox_IPv6.Text;
                if (textBox_IPv6.Text.Length > 1 && !checkBox_SetAllScanner.Checked)
                {
                    button_PingTest_IPv6.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        private void Num_Port_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Stored as text. NumericUpDown keeps the value within 1 to 65535, and a whole
                // value such as 80 becomes "80".
                ScannerInfoList[_CurrentIndex].PortNumber = num_Port.Value.ToString();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// Switching between LAN and USB raises CheckedChanged on both buttons, so this runs when
        /// Network becomes checked and also when it becomes unchecked. In both cases it disables
        /// the scanner password controls.
        /// </summary>
        private void RadioButton_Network_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                SetContorolsEnableState();
                SetConnectionMethod();
                textBox_ScannerPW.Enabled = false;
                label_ScannerPW.Enabled = false;
                label_ScannerPW_Comment.Enabled = false;

            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// Runs on both checking and unchecking of USB and enables the scanner password controls
        /// each time. SetConnectionMethod reads the current radio state rather than the sender's,
        /// so the stored method matches the final selection.
        /// </summary>
        private void RadioButton_USB_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                SetContorolsEnableState();
                SetConnectionMethod();
                textBox_ScannerPW.Enabled = true;
                label_ScannerPW.Enabled = true;
                label_ScannerPW_Comment.Enabled = true;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// Derived from the Network button alone: checked means LAN, otherwise USB.
        /// </summary>
        private void SetConnectionMethod()
        {
            ScannerInfoList[_CurrentIndex].ConnectionMethod = radioButton_Network.Checked ? ScannerInfo.CONNECTION.LAN : ScannerInfo.CONNECTION.USB;
        }

        /// <summary>
        /// HTTP and HTTPS both call SetProtocol, which reads the current state. The last event of a
        /// switch is raised after both buttons have changed, so the stored protocol ends up
        /// matching the selection.
        /// </summary>
        private void RadioButton_HTTP_CheckedChanged(object sender, EventArgs e)
        {
            SetProtocol();
        }

        private void SetProtocol()
        {
            ScannerInfoList[_CurrentIndex].Protocol = radioButton_HTTP.Checked ? ScannerInfo.PROTOCOL.HTTP : ScannerInfo.PROTOCOL.HTTPS;
        }

        private void RadioButton_HTTPS_CheckedChanged(object sender, EventArgs e)
        {
            SetProtocol();
        }

        /// <summary>
        /// The three authentication handlers are identical; all of them re-read the whole radio
        /// group, so it does not matter which button raised the event.
        /// </summary>
        private void RadioButton_NoAuth_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                SetContorolsEnableState();
                SetAuthMethod();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        private void RadioButton_BasicAuth_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                SetContorolsEnableState();
                SetAuthMethod();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        private void RadioButton_WindowsAuth_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                SetContorolsEnableState();
                SetAuthMethod();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// Enable rules: for LAN, the auth radio buttons and user name are disabled but the
        /// password stays enabled. For USB with Basic or Windows, both user name and password are
        /// enabled. For USB with no authentication, both are disabled. Disabling a control does not
        /// clear the value already stored in the entry.
        /// </summary>
        private void SetContorolsEnableState()
        {
            try
            {
                radioButton_NoAuth.Enabled = !radioButton_Network.Checked;
                radioButton_BasicAuth.Enabled = !radioButton_Network.Checked;
                radioButton_WindowsAuth.Enabled = !radioButton_Network.Checked;

                if (radioButton_Network.Checked)
                {
                    label_UserName.Enabled = false;
                    textBox_UserName.Enabled = false;
                    label_Password.Enabled = true;
                    textBox_Password.Enabled = true;
                }
                else if (radioButton_BasicAuth.Checked || radioButton_WindowsAuth.Checked)
                {
                    label_UserName.Enabled = true;
                    textBox_UserName.Enabled = true;
                    label_Password.Enabled = true;
                    textBox_Password.Enabled = true;
                }
                else
                {
                    label_UserName.Enabled = false;
                    textBox_UserName.Enabled = false;
                    label_Password.Enabled = false;
                    textBox_Password.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// Anything that is neither None nor Basic is stored as WINDOWS, matching the default
        /// branch in InitializeControls.
        /// </summary>
        private void SetAuthMethod()
        {
            if (radioButton_NoAuth.Checked)
            {
                ScannerInfoList[_CurrentIndex].AuthMethod = ScannerInfo.AUTH_METHOD.NONE;
            }
            else if (radioButton_BasicAuth.Checked)
            {
                ScannerInfoList[_CurrentIndex].AuthMethod = ScannerInfo.AUTH_METHOD.BASIC;
            }
            else
            {
                ScannerInfoList[_CurrentIndex].AuthMethod = ScannerInfo.AUTH_METHOD.WINDOWS;
            }
        }

        private void TextBox_UserName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                ScannerInfoList[_CurrentIndex].UserName = textBox_UserName.Text;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        private void TextBox_Password_TextChanged(object sender, EventArgs e)
        {
            try
            {
                ScannerInfoList[_CurrentIndex].Password = textBox_Password.Text;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// Validation runs in order: bulk copy, address presence, USB with Windows auth, then
        /// duplicates. The first failure shows a message and returns without setting DialogResult,
        /// so the dialog stays open for correction.
        /// </summary>
        private void Button_OK_Click(object sender, EventArgs e)
        {
            try
            {
                Program.WriteLogOperation(System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // The bulk copy uses the shared values shown in the controls; each entry keeps its
                // own IPv4 and IPv6. ScannerPW is kept only for USB entries and becomes "" for LAN
                // entries.
                if (checkBox_SetAllScanner.Checked)
                {
                    foreach (ScannerInfo scannerInfo in ScannerInfoList)
                    {
                        scannerInfo.PortNumber = num_Port.Value.ToString();
                        scannerInfo.ConnectionMethod = radioButton_Network.Checked ? ScannerInfo.CONNECTION.LAN : ScannerInfo.CONNECTION.USB;
                        scannerInfo.Protocol = radioButton_HTTP.Checked ? ScannerInfo.PROTOCOL.HTTP : ScannerInfo.PROTOCOL.HTTPS;

                        if (radioButton_NoAuth.Checked)
                        {
                            scannerInfo.AuthMethod = ScannerInfo.AUTH_METHOD.NONE;
                        }
                        else if (radioButton_BasicAuth.Checked)
                        {
                            scannerInfo.AuthMethod = ScannerInfo.AUTH_METHOD.BASIC;
                        }
                        else
                        {
                            scannerInfo.AuthMethod = ScannerInfo.AUTH_METHOD.WINDOWS;
                        }

                        scannerInfo.UserName = textBox_UserName.Text;
                        scannerInfo.Password = textBox_Password.Text;
                        scannerInfo.ScannerPW = scannerInfo.ConnectionMethod == ScannerInfo.CONNECTION.USB ? textBox_ScannerPW.Text : "";
                    }
                }

                // Blank or whitespace addresses become "-", a one-character placeholder that the
                // Length > 1 tests below and in InitializeComboBox treat as no address. The
                // placeholder stays in the entry even if validation then fails.
                foreach (ScannerInfo scannerInfo in ScannerInfoList)
                {
                    if (string.IsNullOrWhiteSpace(scannerInfo.IPv4))
                    {
                        scannerInfo.IPv4 = "-";
                    }
                    if (string.IsNullOrWhiteSpace(scannerInfo.IPv6))
                    {
                        scannerInfo.IPv6 = "-";
                    }

                    // Stops at the first entry that has neither address. Entries before it have
                    // already been given their placeholders.
                    if ((scannerInfo.IPv4 == "-") && (scannerInfo.IPv6 == "-"))
                    {
                        MessageBox.Show(Properties.Resources.Please_enter_the_IP_address);
                        return;
                    }
                }
                foreach (ScannerInfo scannerInfo in ScannerInfoList)
                {
                    // USB with Windows authentication needs an IPv4 address. For example, IPv4 "-"
                    // with IPv6 "fe80::1" is rejected, and the message shows the IPv6 address.
                    if ((scannerInfo.ConnectionMethod == ScannerInfo.CONNECTION.USB) &&
                        (scannerInfo.AuthMethod == ScannerInfo.AUTH_METHOD.WINDOWS) &&
                        (scannerInfo.IPv4.Length <= 1) &&
                        (scannerInfo.IPv6.Length > 1))
                    {
                        MessageBox.Show(string.Format("{0}\r\n{1} : {2}", Properties.Resources.E_WinAuth_IPV4,
                            Properties.Resources.IP_address_IPv6, scannerInfo.IPv6), Properties.Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                // Matching IDs are skipped so an entry is not compared with itself. Only addresses
                // longer than one character are compared, so "-" placeholders never count as
                // duplicates. The first clash found is reported, and IPv4 is checked before IPv6.
                if (AllScannerInfoList != null)
                {
                    // 同じIPアドレスがないか一つ一つ見ていく
                    foreach (ScannerInfo outerDeviceInfo in ScannerInfoList)
                    {
                        foreach (ScannerInfo innerDeviceInfo in AllScannerInfoList)
                        {
                            if (outerDeviceInfo.ID != innerDeviceInfo.ID)
                            {
                                if (outerDeviceInfo.IPv4.Length > 1 && outerDeviceInfo.IPv4 == innerDeviceInfo.IPv4)
                                {
                                    MessageBox.Show(Properties.Resources.This_IP_address_has_already_been_added + "\r\n" + outerDeviceInfo.IPv4);
                                    return;
                                }
                                else if (outerDeviceInfo.IPv6.Length > 1 && outerDeviceInfo.IPv6 == innerDeviceInfo.IPv6)
                                {
                                    MessageBox.Show(Properties.Resources.This_IP_address_has_already_been_added + "\r\n" + outerDeviceInfo.IPv6);
                                    return;
                                }
                            }
                        }
                    }
                }

                // button_OK has no DialogResult set in the designer, so this assignment is the
                // only way OK closes the modal dialog; pressing Enter (AcceptButton) also ends up
                // here.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The designer also gives this button DialogResult.Cancel and makes it the CancelButton,
        /// so Esc closes the dialog too. Entries already changed by the handlers keep those
        /// changes.
        /// </summary>
        private void Button_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                Program.WriteLogOperation(System.Reflection.MethodInfo.GetCurrentMethod().Name);

                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        private void Form_ScannerConnectSetting_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Setting e.Cancel stops the standard help cursor mode; the help page is opened in a
        /// browser instead.
        /// </summary>
        private void Form_ScannerConnectSetting_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            try
            {
                e.Cancel = true;

                ZallaRel.ShowHelpUsingBrowser("scantoolwin_017.html");
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Stored for whichever connection method is selected; only the bulk path in
        /// Button_OK_Click clears it for LAN entries.
        /// </summary>
        private void textBox_ScannerPW_TextChanged(object sender, EventArgs e)
        {
            try
            {
                ScannerInfoList[_CurrentIndex].ScannerPW = textBox_ScannerPW.Text;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }
    }
}
