/*
 * Dialog for editing SMTP notification settings, passed in and out through public properties. The
 * caller sets the SMTP_ properties before showing the dialog. Load copies them into the controls.
 * OK validates the controls and writes them back to the properties, or keeps the dialog open on a
 * validation error. The test button builds a one-off mail from the current control values and
 * sends it without touching the properties.
 */
using System;
using System.Windows.Forms;
using DRScannerAdministrationTool.SMTP;

namespace DRScannerAdministrationTool.UI
{
    public partial class Form_TaskSMTPSetting : Form
    {
        #region IPC 定義
        /// <summary>
        /// Index into comboBox_Method, so its numbering follows the order the items are added in
        /// InitializeLocalize: 0 auto, 1 SMTPS, 2 STARTTLS, 3 none.
        /// </summary>
        public int SMTP_Connection { get; set; }
        public string SMTP_ServerName { get; set; } = "";
        public int SMTP_PortNum { get; set; } = 587;
        public string SMTP_Accouint { get; set; } = "";
        public string SMTP_Password { get; set; } = "";
        public string SMTP_To { get; set; } = "";
        #endregion

        #region 初期化関係
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Form_TaskSMTPSetting()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because it overwrites the designer's texts and font
            // and fills the combo items that SMTP_Connection indexes.
            InitializeLocalize();
        }
        /// <summary>
        /// UIローカライズ
        /// </summary>
        private void InitializeLocalize()
        {
            this.Font = Program.UIFont;
            this.Text = Properties.Resources.Notification_Title;
            this.label_Server.Text = Properties.Resources.SMTP_Server;
            this.label_Port.Text = Properties.Resources.Port_number_UI;
            this.label_Method.Text = Properties.Resources.SMTP_ConnectMethod;
            this.label_Account.Text = Properties.Resources.SMTP_Account;
            this.label_Password.Text = Properties.Resources.password;
            this.label_To.Text = Properties.Resources.SMTP_TO;
            this.button_Test.Text = Properties.Resources.SMTP_send_test;
            this.button_OK.Text = Properties.Resources.OK;
            this.button_Cancel.Text = Properties.Resources.Cancel;
            // The add order defines the index meaning shared with SMTP_Connection and
            // SSLConnectionType; reordering these lines changes stored values' meaning.
            this.comboBox_Method.Items.Add(Properties.Resources.SMTP_Protocol_Auto);
            this.comboBox_Method.Items.Add(Properties.Resources.SMTP_Protocol_SMTPS);
            this.comboBox_Method.Items.Add(Properties.Resources.SMTP_Protocol_STARTTLS);
            this.comboBox_Method.Items.Add(Properties.Resources.SMTP_Protocol_None);
        }
        #endregion

        #region イベントハンドラ
        private void Form_TaskSMTPSetting_Load(object sender, EventArgs e)
        {
            try
            {
                this.textBox_Server.Text = this.SMTP_ServerName;
                // The port control accepts 1 to 65535, so a property value outside that range
                // throws here; the catch logs it and the remaining fields stay unfilled.
                this.numericUpDown_Port.Value = this.SMTP_PortNum;
                this.textBox_Account.Text = this.SMTP_Accouint;
                this.textBox_Password.Text = this.SMTP_Password;
                this.textBox_To.Text = this.SMTP_To;

                // Set last, so an out-of-range index (for example 4) is logged after the text
                // fields are already filled.
                this.comboBox_Method.SelectedIndex = this.SMTP_Connection;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }
        private void button_OK_Click(object sender, EventArgs e)
        {
            try
            {
                // All four text fields empty means notification is cleared: the empty strings are
                // stored with port 587 and auto connection, and the dialog closes with OK. The
                // port and method the user picked are ignored in this case.
                if ((this.textBox_Server.Text.Length == 0) &&
                    (this.textBox_Account.Text.Length == 0) &&
                    (this.textBox_Password.Text.Length == 0) &&
                    (this.textBox_To.Text.Length == 0))
                {
                    this.SMTP_ServerName = this.textBox_Server.Text;
                    this.SMTP_PortNum = 587;
                    this.SMTP_Accouint = this.textBox_Account.Text;
                    this.SMTP_Password = this.textBox_Password.Text;
                    this.SMTP_Connection = 0;   // auto
                    this.SMTP_To = this.textBox_To.Text;
                    return;
                }

                // Each failed check throws its localized message, which the catch shows to the
                // user. The password is not required, so accounts without one pass.
                if (this.textBox_Server.Text.Length == 0)
                {
                    throw new Exception(Properties.Resources.MSG_E_ServerName);
                }
                if (this.numericUpDown_Port.Value == 0)
                {
                    throw new Exception(Properties.Resources.MSG_E_Port);
                }
                if (this.textBox_Account.Text.Length == 0)
                {
                    throw new Exception(Properties.Resources.MSG_E_Account);
                }
                if (this.textBox_To.Text.Length == 0)
                {
                    throw new Exception(Properties.Resources.MSG_E_To);
                }

                this.SMTP_ServerName = this.textBox_Server.Text;
                this.SMTP_PortNum = (int)this.numericUpDown_Port.Value;
                this.SMTP_Accouint = this.textBox_Account.Text;
                this.SMTP_Password = this.textBox_Password.Text;
                // Store the combo index itself, which Load later uses again as SelectedIndex.
                this.SMTP_Connection = this.comboBox_Method.SelectedIndex;
                this.SMTP_To = this.textBox_To.Text;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Clearing the DialogResult set by button_OK keeps the dialog open, so the user
                // can correct the field.
                this.DialogResult = DialogResult.None;
            }
        }
        private void Form_TaskSMTPSetting_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Cancelling stops the form from entering its built-in context-help mode; help is
                // opened in the browser instead.
                e.Cancel = true;
                Utility.ZallaRel.ShowHelpUsingBrowser("scantoolwin_026.html");
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        private void button_Test_Click(object sender, EventArgs e)
        {
            // Unlike OK, the recipient is not checked here, so an empty To field reaches SendMail
            // with no recipients.
            try
            {
                // エラーチェック
                if (this.textBox_Server.Text.Length == 0)
                {
                    throw new Exception(Properties.Resources.MSG_E_ServerName);
                }
                if (this.numericUpDown_Port.Value == 0)
                {
                    throw new Exception(Properties.Resources.MSG_E_Port);
                }
                if (this.textBox_Account.Text.Length == 0)
                {
                    throw new Exception(Properties.Resources.MSG_E_Account);
                }

                // 件名：DR Scanner保守ツール : 通知設定テスト送信テスト
                var mailObj = new SMTP.COTSendMail();
                mailObj.AccountInfo.SMPThost = this.textBox_Server.Text;
                mailObj.AccountInfo.SMTPPort = (int)this.numericUpDown_Port.Value;
                mailObj.AccountInfo.SMTPAccount = this.textBox_Account.Text;
                mailObj.AccountInfo.SMTPPassword = this.textBox_Password.Text;
                mailObj.AccountInfo.SSLConnectionType = this.comboBox_Method.SelectedIndex;
                // The sender address is the account name, so the account must also be a valid mail
                // address for the test to pass.
                mailObj.FromMailAddress = SMTP.COTSendMailUtility.CreateAddressObjwithCheck(this.textBox_Account.Text);
                // Recipients are comma separated and empty entries are skipped, e.g. "a@x,,b@y"
                // yields two addresses. Entries are not trimmed before the address check.
                foreach (var dest in this.textBox_To.Text.Split(','))
                {
                    if (!string.IsNullOrEmpty(dest))
                    {
                        mailObj.ToMailAddressList.Add(SMTP.COTSendMailUtility.CreateAddressObjwithCheck(dest));
                    }
                }
                mailObj.Subject = string.Format("{0} : {1}",
                                                    Properties.Resources.DR_scanner_management_tool,
                                                    Properties.Resources.SMTP_send_test_Title);
                mailObj.MessageText = Properties.Resources.SMTP_send_test_Message;
                mailObj.EnableSslCertification = true;

                // 送信
                mailObj.SendMail();

                // Reached only when SendMail returns without throwing; any failure from the
                // address checks or the send is shown by the catch as a warning.
                MessageBox.Show(Properties.Resources.MSG_Send_Success, Properties.Resources.confirmation, MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion
    }
}
