/*
 * Dialog for entering a scanner's connection settings by hand; on OK it packs them into a new
 * ScannerInfo that the caller reads through _ScannerInfo. The constructor builds the designer
 * controls, then switches their defaults to USB, HTTPS, no authentication and port 7957, and
 * finally replaces every caption with a localized resource string. The radio-button handlers keep
 * the port and the enabled state of the credential and scanner-password controls in step with the
 * chosen connection, mostly through SetContorolsEnableState. Two test buttons parse the address
 * boxes and ping through DRPing. The OK handler validates the addresses before filling ScannerInfo
 * and returning DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

using DRScannerAdministrationTool.Utility;
using DRScannerAdministrationTool.Scanner;
using DRScannerAdministrationTool.Properties;

namespace DRScannerAdministrationTool.UI
{
    public partial class Form_AddScanner : Form
    {
        /// <summary>
        /// The three calls must stay in this order. InitializeComponent creates the controls and
        /// wires their events. InitializeContorolParams then changes their values, which fires
        /// those handlers. InitializeLocalize runs last so its resource text replaces the Japanese
        /// captions set by the designer.
        /// </summary>
        public Form_AddScanner()
        {
            InitializeComponent();
            // Setting radioButton_USB.Checked inside this call raises the wired CheckedChanged
            // handler. The port and the scanner password controls are therefore already in their
            // USB state when this call returns.
            InitializeContorolParams();
            InitializeLocalize();
        }

        #region プロパティ

        /// <summary>
        /// スキャナー情報(参照値)
        /// </summary>
        public ScannerInfo _ScannerInfo { get; set; }
        #endregion

        #region 初期化メソッド

        /// <summary>
        /// ローカライズ(国際化対応)を実施する
        /// </summary>
        private void InitializeLocalize()
        {
            //フォント
            this.Font = Program.UIFont;

            // フォーム
            Text = Resources.Add_a_scanner_manually;

            // Label
            label_IPv4.Text = Resources.IP_address_IPv4_UI;
            // Every caption here comes from Resources and overwrites the designer text. A caption
            // edited only in the designer is therefore never shown.
            label_IPv6.Text = Resources.IP_address_IPv6_UI;
            button_PingTest_IPv4.Text = Resources.Connection_test_UI1;
            button_PingTest_IPv6.Text = Resources.Connection_test_UI2;
            label_Port.Text = Resources.Port_number_UI;
            groupBox_ConnectionMethod.Text = Resources.Connection_method;
            radioButton_LAN.Text = Resources.LAN;
            radioButton_USB.Text = Resources.USB;
            groupBox_Protocol.Text = Resources.protocol;
            radioButton_HTTP.Text = Resources.HTTP;
            radioButton_HTTPS.Text = Resources.HTTPS;
            groupBox_AuthMethod.Text = Resources.Authentication_method;
            radioButton_NoAuth.Text = Resources.No_authentication;
            radioButton_BasicAuth.Text = Resources.Basic_authentication;
            radioButton_WindowsAuth.Text = Resources.Windows_authentication;
            label_UserName.Text = Resources.username_UI;
            label_Password.Text = Resources.password;
            groupBox_ScannerPW.Text = Resources.USB_Scanner_PW_group;
            label_ScannerPW.Text = Resources.USB_Scanner_PW;
            label_ScannerPW_Comment.Text = Resources.USB_Scanner_PW_comment;

            // OKボタン,Cancelボタン
            button_OK.Text = Resources.OK;
            button_Cancel.Text = Resources.Cancel;
        }

        /// <summary>
        /// 各コントロールのパラメータを初期化する
        /// </summary>
        private void InitializeContorolParams()
        {
            //--------------------------------
            // 各コントロールを初期化する
            //--------------------------------

            textBox_IPv4.Text = string.Empty;
            textBox_IPv6.Text = string.Empty;
            textBox_UserName.Text = string.Empty;
            textBox_Password.Text = string.Empty;
            textBox_ScannerPW.Text = string.Empty;
            // This overrides the designer's default of 80. 7957 is also the value both connection
            // handlers choose whenever LAN is not checked, so the port stays consistent once USB
            // is checked on the next line.
            num_Port.Value = 7957;
            // Checking USB unchecks LAN in the same group box and raises the CheckedChanged
            // handlers. They reset the port to 7957, call SetContorolsEnableState and enable the
            // scanner password controls.
            radioButton_USB.Checked = true;
            radioButton_HTTP.Checked = false;
            radioButton_HTTPS.Checked = true;
            radioButton_NoAuth.Checked = true;
            // This matches what SetContorolsEnableState produces for USB with no authentication:
            // the name and password labels are disabled.
            label_UserName.Enabled = false;
            label_Password.Enabled = false;
            // Both address boxes were just emptied, so the test buttons start disabled. The
            // TextChanged handlers enable them once text is typed.
            button_PingTest_IPv4.Enabled = false;
            button_PingTest_IPv6.Enabled = false;

            //接続方式,認証方式
            radioButton_NoAuth.Enabled = true;
            radioButton_BasicAuth.Enabled = true;
            radioButton_WindowsAuth.Enabled = true;

            //ユーザー名
            textBox_UserName.Enabled = false;

            //パスワード
            textBox_Password.Enabled = false;
        }
        #endregion

        #region イベント処理メソッド

        /// <summary>
        /// 疎通確認ボタン(IPv4)押下時に実行する処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_PingTest_IPv4_Click(object sender, EventArgs e)
        {
            // Any text that IPAddress.TryParse rejects is treated as a host name and pinged
            // directly. A parsed address is pinged only when it is IPv4; an IPv6 address in this
            // box only produces a warning. Numeric input such as 10 parses as an IPv4 address, so
            // it takes the address path, not the host-name path.
            try
            {
                // Logs the handler's own method name as the user operation.
                Program.WriteLogOperation(System.Reflection.MethodBase.GetCurrentMethod().Name);

                //----------------------
                // カーソルをクルクル...
                //----------------------
                this.Cursor = Cursors.WaitCursor;

                //----------------------
                // IPアドレスの形式チェック
                //----------------------
                if (!IPAddress.TryParse(textBox_IPv4.Text, out IPAddress _))
                {
                    //IPアドレスではない?
                    if (DRPing.TryPing(textBox_IPv4.Text))
                    {
                        MessageBox.Show(DRPing.PingSuccessMessage,
                            Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(DRPing.PingFailedMessage,
                            Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }

                    //↑を実行したら処理完了
                    return;
                }

                //★IPアドレスだった場合★
                IPAddress ip = IPAddress.Parse(textBox_IPv4.Text) as IPAddress;
                // Parse cannot fail here, because TryParse already accepted the same text. The
                // switch only separates the two address families.
                switch (ip.AddressFamily)
                {
                    case AddressFamily.InterNetwork:
                        //IPv4
                        Program.WriteLogDebug("IPv4が正しく入力されています");

                        //ネットワーク疎通検査
                        if (DRPing.TryPing(textBox_IPv4.Text))
                        {
                            MessageBox.Show(DRPing.PingSuccessMessage,
                                Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            MessageBox.Show(DRPing.PingFailedMessage,
                                Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        break;

                    case AddressFamily.InterNetworkV6:
                        //IPv6→IPv4入力欄に入力されていた場合
                        string message_IPv6 = Resources.IPv6_is_entered_in_the_IPv4_input_field;
                        MessageBox.Show(message_IPv6,
                            Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        Program.WriteLogDebug(message_IPv6);
                        break;
                }
                return;
            }
            catch (Exception ex)
            {
                // Any failure, including one thrown by DRPing, is logged and shown with a hint to
                // recheck the address. The finally block restores the cursor on every path,
                // including the early return above.
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message + "\r\n" + Resources.Check_the_IP_address_you_entered,
                    Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                //カーソルを戻す
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 疎通確認ボタン(IPv6)押下時に実行する処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_PingTest_IPv6_Click(object sender, EventArgs e)
        {
            // Unlike the IPv4 test, text that is not an IP address is refused here instead of
            // being pinged as a host name. An IPv4 address gets a warning instead of a ping.
            try
            {
                Program.WriteLogOperation(System.Reflection.MethodBase.GetCurrentMethod().Name);

                //----------------------
                // カーソルをクルクル...
                //----------------------
                this.Cursor = Cursors.WaitCursor;

                //IPアドレス
                if (!IPAddress.TryParse(textBox_IPv6.Text, out IPAddress _))
                {
                    string message = Resources.The_IP_address_is_not_formatted_correctly;
                    MessageBox.Show(message,
                        Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    Program.WriteLogDebug(message);
                }
                else
                {
                    //IPアドレスの種類をチェック
                    IPAddress ip = IPAddress.Parse(textBox_IPv6.Text) as IPAddress;
                    switch (ip.AddressFamily)
                    {
                        case AddressFamily.InterNetwork:
                            //IPv4
                            string message_IPv4 = Resources.IPv4_is_entered_in_the_IPv6_input_field;
                            MessageBox.Show(message_IPv4,
                                Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            Program.WriteLogDebug(message_IPv4);
                            break;

                        case AddressFamily.InterNetworkV6:
                            //IPv6
                            Program.WriteLogDebug("IPv6が正しく入力されています");

                            //ネットワーク疎通検査
                            if (DRPing.TryPing(textBox_IPv6.Text))
                            {
                                MessageBox.Show(DRPing.PingSuccessMessage,
                                    Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                MessageBox.Show(DRPing.PingFailedMessage,
                                    Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            break;
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message + "\r\n" + Resources.Check_the_IP_address_you_entered,
                    Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                //カーソルを戻す
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// IPアドレス(IPv4)にTextが入力されたら確認接続ボタンを押下可能にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_IPv4_TextChanged(object sender, EventArgs e)
        {
            // Whitespace counts as text, so a box holding only spaces still enables the button.
            // The click handler then decides how that text is handled.
            try
            {
                //入力されている文字の長さだけで切り替える
                button_PingTest_IPv4.Enabled = textBox_IPv4.Text.Length > 0;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// IPアドレス(IPv6)にTextが入力されたら確認接続ボタンを押下可能にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_IPv6_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Same rule as the IPv4 box: any non-empty text enables the button.
                button_PingTest_IPv6.Enabled = textBox_IPv6.Text.Length > 0;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// LANが選択された時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_LAN_CheckedChanged(object sender, EventArgs e)
        {
            // This handler runs both when LAN becomes checked and when it becomes unchecked. The
            // port is therefore read from radioButton_LAN.Checked rather than assumed: LAN gives
            // 80, USB gives 7957. Any port the user typed is overwritten on each switch.
            try
            {
                //デフォルトポートを切り替える
                num_Port.Value = radioButton_LAN.Checked ? 80 : 7957;
                SetContorolsEnableState();

                // These three controls are disabled without looking at the LAN state. The USB
                // handler enables the same controls, and switching between the two buttons raises
                // both handlers.
                textBox_ScannerPW.Enabled = false;
                label_ScannerPW.Enabled = false;
                label_ScannerPW_Comment.Enabled = false;

            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// USBが選択された時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_USB_CheckedChanged(object sender, EventArgs e)
        {
            // The port logic is identical to the LAN handler, so the port follows the LAN button
            // whichever handler runs. For example, unchecking LAN sets 7957.
            try
            {
                //デフォルトポートを切り替える
                num_Port.Value = radioButton_LAN.Checked ? 80 : 7957;
                SetContorolsEnableState();

                // These are enabled on every call of this handler, whether USB is gaining or
                // losing its check.
                textBox_ScannerPW.Enabled = true;
                label_ScannerPW.Enabled = true;
                label_ScannerPW_Comment.Enabled = true;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 認証なしが選択された時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_NoAuth_CheckedChanged(object sender, EventArgs e)
        {
            // Each of the three auth handlers runs both for the button gaining its check and for
            // the one losing it. Each one only recomputes the enabled states, so running twice per
            // change gives the same result.
            try
            {
                //各コントロールの有効状態を切り替える
                SetContorolsEnableState();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Basic認証が選択された時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_BasicAuth_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                //各コントロールの有効状態を切り替える
                SetContorolsEnableState();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Windows認証が選択された時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_WindowsAuth_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                //各コントロールの有効状態を切り替える
                SetContorolsEnableState();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 各コントロールの有効状態を切り替える
        /// </summary>
        private void SetContorolsEnableState()
        {
            // Every enabled flag is derived from the current radio states alone, so this method
            // can be called from any handler in any order. For LAN, the auth choices and the user
            // name are disabled and only the password is editable. For USB, both fields are
            // editable only with Basic or Windows authentication.
            try
            {
                radioButton_NoAuth.Enabled = !radioButton_LAN.Checked;
                radioButton_BasicAuth.Enabled = !radioButton_LAN.Checked;
                radioButton_WindowsAuth.Enabled = !radioButton_LAN.Checked;

                if (radioButton_LAN.Checked)
                {
                    //LAN接続時
                    label_UserName.Enabled = false;
                    textBox_UserName.Enabled = false;

                    label_Password.Enabled = true;
                    textBox_Password.Enabled = true;
                }
                else
                {
                    //USB接続時

                    //認証方式のチェック状態による(Basic or Win)
                    if (radioButton_BasicAuth.Checked || radioButton_WindowsAuth.Checked)
                    {
                        //Basic or Windows認証なら有効にする
                        label_UserName.Enabled = true;
                        textBox_UserName.Enabled = true;

                        label_Password.Enabled = true;
                        textBox_Password.Enabled = true;
                    }
                    else
                    {
                        //未認証である場合
                        label_UserName.Enabled = false;
                        textBox_UserName.Enabled = false;

                        label_Password.Enabled = false;
                        textBox_Password.Enabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged here, and none reaches the calling handler, so no
                // message box appears for them.
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// OKボタン押下確定時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_OK_Click(object sender, EventArgs e)
        {
            // The result is built in this order: address presence, IPv4, IPv6 validation, port,
            // connection, protocol, credentials, auth method, scanner password, the USB plus
            // Windows rule, then a timestamp. Each early return leaves the dialog open without
            // setting DialogResult.
            try
            {
                Program.WriteLogOperation(System.Reflection.MethodBase.GetCurrentMethod().Name);

                //スキャナー情報
                _ScannerInfo = new ScannerInfo();

                // _ScannerInfo was already replaced just above, so a click rejected by any check
                // below still leaves a new, partly filled object in the property. Here, blank or
                // whitespace-only text in both boxes is refused.
                if (string.IsNullOrWhiteSpace(textBox_IPv4.Text) && string.IsNullOrWhiteSpace(textBox_IPv6.Text))
                {
                    //両方とも入力されていなかったらエラー
                    MessageBox.Show(Resources.Please_enter_the_IP_address);
                    return;
                }

                //IPアドレス(IPv4)
                if (!string.IsNullOrWhiteSpace(textBox_IPv4.Text))
                {
                    // The IPv4 box is stored as typed, without parsing, so a host name is
                    // accepted.
                    _ScannerInfo.IPv4 = textBox_IPv4.Text;
                }

                //IPアドレス(IPv6)
                if (!string.IsNullOrWhiteSpace(textBox_IPv6.Text))
                {
                    // IPv6形式かどうか検査する
                    if (!IPAddress.TryParse(textBox_IPv6.Text, out IPAddress ip_v6))
                    {
                        MessageBox.Show(Resources.The_IP_address_is_not_formatted_correctly,
                            Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                    if (ip_v6 != null && ip_v6.AddressFamily != AddressFamily.InterNetworkV6)
                    {
                        MessageBox.Show(Resources.The_IP_address_is_not_formatted_correctly,
                            Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                    // The typed text is stored, not the parsed address. The port below is stored
                    // as text: decimal 7957 becomes "7957". HTTPS is chosen whenever HTTP is not
                    // checked.
                    _ScannerInfo.IPv6 = textBox_IPv6.Text;
                }

                //ポート番号
                _ScannerInfo.PortNumber = num_Port.Value.ToString();

                //接続方式
                _ScannerInfo.ConnectionMethod =
                    radioButton_LAN.Checked == true ? ScannerInfo.CONNECTION.LAN : ScannerInfo.CONNECTION.USB;

                //プロトコル
                _ScannerInfo.Protocol = radioButton_HTTP.Checked == true ? ScannerInfo.PROTOCOL.HTTP : ScannerInfo.PROTOCOL.HTTPS;

                //ユーザー名
                if (!string.IsNullOrWhiteSpace(textBox_UserName.Text))
                {
                    // User name and password are copied whenever they hold non-blank text, even if
                    // their boxes are disabled, for example text left over before switching to no
                    // authentication. Blank fields leave these properties untouched by this
                    // method.
                    _ScannerInfo.UserName = textBox_UserName.Text;
                }

                //パスワード
                if (!string.IsNullOrWhiteSpace(textBox_Password.Text))
                {
                    // The auth method below is read from the radio buttons even for LAN, where
                    // they are disabled; anything that is neither None nor Basic counts as
                    // Windows. The scanner password is stored exactly as typed, empty text
                    // included.
                    _ScannerInfo.Password = textBox_Password.Text;
                }

                //認証方式
                if (radioButton_NoAuth.Checked)
                { _ScannerInfo.AuthMethod = ScannerInfo.AUTH_METHOD.NONE; }
                else if (radioButton_BasicAuth.Checked)
                { _ScannerInfo.AuthMethod = ScannerInfo.AUTH_METHOD.BASIC; }
                else
                { _ScannerInfo.AuthMethod = ScannerInfo.AUTH_METHOD.WINDOWS; }

                //スキャナーのパスワード
                _ScannerInfo.ScannerPW = textBox_ScannerPW.Text;

                //USB接続 + WindowsAuth + IPv4が入ってない場合エラー
                if (_ScannerInfo.ConnectionMethod == ScannerInfo.CONNECTION.USB &&
                    _ScannerInfo.AuthMethod == ScannerInfo.AUTH_METHOD.WINDOWS &&
                   _ScannerInfo.IPv4.Length <= 1 && _ScannerInfo.IPv6.Length > 1)
                {
                    // This is reached for USB with Windows authentication when the stored IPv4
                    // value is at most one character long and the stored IPv6 value is longer.
                    // Time and DialogResult are set only after this check, so the dialog stays
                    // open.
                    MessageBox.Show(Resources.E_WinAuth_IPV4,
                        Resources.Connection_test, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                //時間
                _ScannerInfo.Time = DateTime.Now;

                //親フォームにOKを返す
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // An exception leaves DialogResult unset, so the dialog stays open after the
                // message.
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// キャンセルボタン押下確定時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Cancel_Click(object sender, EventArgs e)
        {
            // button_Cancel also carries DialogResult.Cancel and is the form's CancelButton, so
            // pressing Esc runs this same handler. The assignment and Close here end the dialog
            // the same way in both cases.
            try
            {
                Program.WriteLogOperation(System.Reflection.MethodBase.GetCurrentMethod().Name);

                //親フォームにキャンセルを返す
                DialogResult = DialogResult.Cancel;

                //ダイアログ終了
                Close();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// フォーム読み込み時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_AddScanner_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// スキャナー手動追加画面の[?]が押下されたときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_AddScanner_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // Setting e.Cancel stops the default context-help mode that the title-bar help button
            // would otherwise enter. The help page is opened through ZallaRel instead.
            try
            {
                e.Cancel = true;//リンクの関係でヘルプが起動して読み込まれ時にフォームが閉じるので修正
                ZallaRel.ShowHelpUsingBrowser("scantoolwin_014.html");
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
