namespace DRScannerAdministrationTool.UI
{
    partial class Form_AddScanner
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.label_IPv4 = new System.Windows.Forms.Label();
            this.textBox_IPv4 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.num_Port = new System.Windows.Forms.NumericUpDown();
            this.label_Port = new System.Windows.Forms.Label();
            this.button_PingTest_IPv4 = new System.Windows.Forms.Button();
            this.button_PingTest_IPv6 = new System.Windows.Forms.Button();
            this.textBox_IPv6 = new System.Windows.Forms.TextBox();
            this.label_IPv6 = new System.Windows.Forms.Label();
            this.groupBox_ConnectionMethod = new System.Windows.Forms.GroupBox();
            this.radioButton_USB = new System.Windows.Forms.RadioButton();
            this.radioButton_LAN = new System.Windows.Forms.RadioButton();
            this.groupBox_Protocol = new System.Windows.Forms.GroupBox();
            this.radioButton_HTTPS = new System.Windows.Forms.RadioButton();
            this.radioButton_HTTP = new System.Windows.Forms.RadioButton();
            this.groupBox_AuthMethod = new System.Windows.Forms.GroupBox();
            this.textBox_Password = new System.Windows.Forms.TextBox();
            this.label_Password = new System.Windows.Forms.Label();
            this.textBox_UserName = new System.Windows.Forms.TextBox();
            this.label_UserName = new System.Windows.Forms.Label();
            this.radioButton_WindowsAuth = new System.Windows.Forms.RadioButton();
            this.radioButton_NoAuth = new System.Windows.Forms.RadioButton();
            this.radioButton_BasicAuth = new System.Windows.Forms.RadioButton();
            this.groupBox_ScannerPW = new System.Windows.Forms.GroupBox();
            this.label_ScannerPW_Comment = new System.Windows.Forms.Label();
            this.textBox_ScannerPW = new System.Windows.Forms.TextBox();
            this.label_ScannerPW = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.num_Port)).BeginInit();
            this.groupBox_ConnectionMethod.SuspendLayout();
            this.groupBox_Protocol.SuspendLayout();
            this.groupBox_AuthMethod.SuspendLayout();
            this.groupBox_ScannerPW.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_IPv4
            // 
            this.label_IPv4.AutoSize = true;
            this.label_IPv4.Location = new System.Drawing.Point(11, 9);
            this.label_IPv4.Name = "label_IPv4";
            this.label_IPv4.Size = new System.Drawing.Size(165, 20);
            this.label_IPv4.TabIndex = 0;
            this.label_IPv4.Text = "IPv4アドレスまたはホスト名";
            // 
            // textBox_IPv4
            // 
            this.textBox_IPv4.Location = new System.Drawing.Point(14, 28);
            this.textBox_IPv4.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_IPv4.MaxLength = 64;
            this.textBox_IPv4.Name = "textBox_IPv4";
            this.textBox_IPv4.Size = new System.Drawing.Size(300, 27);
            this.textBox_IPv4.TabIndex = 1;
            this.textBox_IPv4.TextChanged += new System.EventHandler(this.TextBox_IPv4_TextChanged);
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label8.Location = new System.Drawing.Point(11, 488);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(435, 2);
            this.label8.TabIndex = 12;
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(366, 498);
            this.button_Cancel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(80, 25);
            this.button_Cancel.TabIndex = 14;
            this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.Button_Cancel_Click);
            // 
            // button_OK
            // 
            this.button_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_OK.Location = new System.Drawing.Point(280, 498);
            this.button_OK.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(80, 25);
            this.button_OK.TabIndex = 13;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.Button_OK_Click);
            // 
            // num_Port
            // 
            this.num_Port.Location = new System.Drawing.Point(126, 114);
            this.num_Port.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.num_Port.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.num_Port.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.num_Port.Name = "num_Port";
            this.num_Port.Size = new System.Drawing.Size(90, 27);
            this.num_Port.TabIndex = 7;
            this.num_Port.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.num_Port.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            // 
            // label_Port
            // 
            this.label_Port.AutoSize = true;
            this.label_Port.Location = new System.Drawing.Point(11, 116);
            this.label_Port.Name = "label_Port";
            this.label_Port.Size = new System.Drawing.Size(72, 20);
            this.label_Port.TabIndex = 6;
            this.label_Port.Text = "ポート番号";
            // 
            // button_PingTest_IPv4
            // 
            this.button_PingTest_IPv4.Location = new System.Drawing.Point(320, 28);
            this.button_PingTest_IPv4.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_PingTest_IPv4.Name = "button_PingTest_IPv4";
            this.button_PingTest_IPv4.Size = new System.Drawing.Size(126, 25);
            this.button_PingTest_IPv4.TabIndex = 2;
            this.button_PingTest_IPv4.Text = "接続テスト";
            this.button_PingTest_IPv4.UseVisualStyleBackColor = true;
            this.button_PingTest_IPv4.Click += new System.EventHandler(this.Button_PingTest_IPv4_Click);
            // 
            // button_PingTest_IPv6
            // 
            this.button_PingTest_IPv6.Location = new System.Drawing.Point(320, 80);
            this.button_PingTest_IPv6.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_PingTest_IPv6.Name = "button_PingTest_IPv6";
            this.button_PingTest_IPv6.Size = new System.Drawing.Size(126, 25);
            this.button_PingTest_IPv6.TabIndex = 5;
            this.button_PingTest_IPv6.Text = "接続テスト";
            this.button_PingTest_IPv6.UseVisualStyleBackColor = true;
            this.button_PingTest_IPv6.Click += new System.EventHandler(this.Button_PingTest_IPv6_Click);
            // 
            // textBox_IPv6
            // 
            this.textBox_IPv6.Location = new System.Drawing.Point(14, 80);
            this.textBox_IPv6.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_IPv6.MaxLength = 43;
            this.textBox_IPv6.Name = "textBox_IPv6";
            this.textBox_IPv6.Size = new System.Drawing.Size(300, 27);
            this.textBox_IPv6.TabIndex = 4;
            this.textBox_IPv6.TextChanged += new System.EventHandler(this.TextBox_IPv6_TextChanged);
            // 
            // label_IPv6
            // 
            this.label_IPv6.AutoSize = true;
            this.label_IPv6.Location = new System.Drawing.Point(11, 63);
            this.label_IPv6.Name = "label_IPv6";
            this.label_IPv6.Size = new System.Drawing.Size(103, 20);
            this.label_IPv6.TabIndex = 3;
            this.label_IPv6.Text = "IPアドレス(IPv6)";
            // 
            // groupBox_ConnectionMethod
            // 
            this.groupBox_ConnectionMethod.Controls.Add(this.radioButton_USB);
            this.groupBox_ConnectionMethod.Controls.Add(this.radioButton_LAN);
            this.groupBox_ConnectionMethod.Location = new System.Drawing.Point(11, 142);
            this.groupBox_ConnectionMethod.Name = "groupBox_ConnectionMethod";
            this.groupBox_ConnectionMethod.Size = new System.Drawing.Size(205, 55);
            this.groupBox_ConnectionMethod.TabIndex = 8;
            this.groupBox_ConnectionMethod.TabStop = false;
            this.groupBox_ConnectionMethod.Text = "接続方法";
            // 
            // radioButton_USB
            // 
            this.radioButton_USB.AutoSize = true;
            this.radioButton_USB.Location = new System.Drawing.Point(26, 22);
            this.radioButton_USB.Name = "radioButton_USB";
            this.radioButton_USB.Size = new System.Drawing.Size(57, 24);
            this.radioButton_USB.TabIndex = 1;
            this.radioButton_USB.Text = "USB";
            this.radioButton_USB.UseVisualStyleBackColor = true;
            this.radioButton_USB.CheckedChanged += new System.EventHandler(this.RadioButton_USB_CheckedChanged);
            // 
            // radioButton_LAN
            // 
            this.radioButton_LAN.AutoSize = true;
            this.radioButton_LAN.Checked = true;
            this.radioButton_LAN.Location = new System.Drawing.Point(111, 22);
            this.radioButton_LAN.Name = "radioButton_LAN";
            this.radioButton_LAN.Size = new System.Drawing.Size(58, 24);
            this.radioButton_LAN.TabIndex = 0;
            this.radioButton_LAN.TabStop = true;
            this.radioButton_LAN.Text = "LAN";
            this.radioButton_LAN.UseVisualStyleBackColor = true;
            this.radioButton_LAN.CheckedChanged += new System.EventHandler(this.RadioButton_LAN_CheckedChanged);
            // 
            // groupBox_Protocol
            // 
            this.groupBox_Protocol.Controls.Add(this.radioButton_HTTPS);
            this.groupBox_Protocol.Controls.Add(this.radioButton_HTTP);
            this.groupBox_Protocol.Location = new System.Drawing.Point(241, 142);
            this.groupBox_Protocol.Name = "groupBox_Protocol";
            this.groupBox_Protocol.Size = new System.Drawing.Size(205, 55);
            this.groupBox_Protocol.TabIndex = 9;
            this.groupBox_Protocol.TabStop = false;
            this.groupBox_Protocol.Text = "プロトコル";
            // 
            // radioButton_HTTPS
            // 
            this.radioButton_HTTPS.AutoSize = true;
            this.radioButton_HTTPS.Checked = true;
            this.radioButton_HTTPS.Location = new System.Drawing.Point(111, 22);
            this.radioButton_HTTPS.Name = "radioButton_HTTPS";
            this.radioButton_HTTPS.Size = new System.Drawing.Size(73, 24);
            this.radioButton_HTTPS.TabIndex = 1;
            this.radioButton_HTTPS.TabStop = true;
            this.radioButton_HTTPS.Text = "HTTPS";
            this.radioButton_HTTPS.UseVisualStyleBackColor = true;
            // 
            // radioButton_HTTP
            // 
            this.radioButton_HTTP.AutoSize = true;
            this.radioButton_HTTP.Location = new System.Drawing.Point(26, 22);
            this.radioButton_HTTP.Name = "radioButton_HTTP";
            this.radioButton_HTTP.Size = new System.Drawing.Size(65, 24);
            this.radioButton_HTTP.TabIndex = 0;
            this.radioButton_HTTP.Text = "HTTP";
            this.radioButton_HTTP.UseVisualStyleBackColor = true;
            // 
            // groupBox_AuthMethod
            // 
            this.groupBox_AuthMethod.Controls.Add(this.textBox_Password);
            this.groupBox_AuthMethod.Controls.Add(this.label_Password);
            this.groupBox_AuthMethod.Controls.Add(this.textBox_UserName);
            this.groupBox_AuthMethod.Controls.Add(this.label_UserName);
            this.groupBox_AuthMethod.Controls.Add(this.radioButton_WindowsAuth);
            this.groupBox_AuthMethod.Controls.Add(this.radioButton_NoAuth);
            this.groupBox_AuthMethod.Controls.Add(this.radioButton_BasicAuth);
            this.groupBox_AuthMethod.Location = new System.Drawing.Point(11, 212);
            this.groupBox_AuthMethod.Name = "groupBox_AuthMethod";
            this.groupBox_AuthMethod.Size = new System.Drawing.Size(435, 169);
            this.groupBox_AuthMethod.TabIndex = 10;
            this.groupBox_AuthMethod.TabStop = false;
            this.groupBox_AuthMethod.Text = "認証";
            // 
            // textBox_Password
            // 
            this.textBox_Password.Location = new System.Drawing.Point(152, 131);
            this.textBox_Password.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_Password.MaxLength = 64;
            this.textBox_Password.Name = "textBox_Password";
            this.textBox_Password.PasswordChar = '●';
            this.textBox_Password.Size = new System.Drawing.Size(261, 27);
            this.textBox_Password.TabIndex = 6;
            this.textBox_Password.UseSystemPasswordChar = true;
            // 
            // label_Password
            // 
            this.label_Password.AutoSize = true;
            this.label_Password.Location = new System.Drawing.Point(26, 136);
            this.label_Password.Name = "label_Password";
            this.label_Password.Size = new System.Drawing.Size(64, 20);
            this.label_Password.TabIndex = 5;
            this.label_Password.Text = "パスワード";
            // 
            // textBox_UserName
            // 
            this.textBox_UserName.Location = new System.Drawing.Point(152, 104);
            this.textBox_UserName.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_UserName.MaxLength = 64;
            this.textBox_UserName.Name = "textBox_UserName";
            this.textBox_UserName.Size = new System.Drawing.Size(261, 27);
            this.textBox_UserName.TabIndex = 4;
            // 
            // label_UserName
            // 
            this.label_UserName.AutoSize = true;
            this.label_UserName.Location = new System.Drawing.Point(26, 107);
            this.label_UserName.Name = "label_UserName";
            this.label_UserName.Size = new System.Drawing.Size(68, 20);
            this.label_UserName.TabIndex = 3;
            this.label_UserName.Text = "ユーザー名";
            // 
            // radioButton_WindowsAuth
            // 
            this.radioButton_WindowsAuth.AutoSize = true;
            this.radioButton_WindowsAuth.Location = new System.Drawing.Point(26, 72);
            this.radioButton_WindowsAuth.Name = "radioButton_WindowsAuth";
            this.radioButton_WindowsAuth.Size = new System.Drawing.Size(121, 24);
            this.radioButton_WindowsAuth.TabIndex = 2;
            this.radioButton_WindowsAuth.Text = "Windows認証";
            this.radioButton_WindowsAuth.UseVisualStyleBackColor = true;
            this.radioButton_WindowsAuth.CheckedChanged += new System.EventHandler(this.RadioButton_WindowsAuth_CheckedChanged);
            // 
            // radioButton_NoAuth
            // 
            this.radioButton_NoAuth.AutoSize = true;
            this.radioButton_NoAuth.Checked = true;
            this.radioButton_NoAuth.Location = new System.Drawing.Point(26, 22);
            this.radioButton_NoAuth.Name = "radioButton_NoAuth";
            this.radioButton_NoAuth.Size = new System.Drawing.Size(53, 24);
            this.radioButton_NoAuth.TabIndex = 0;
            this.radioButton_NoAuth.TabStop = true;
            this.radioButton_NoAuth.Text = "なし";
            this.radioButton_NoAuth.UseVisualStyleBackColor = true;
            this.radioButton_NoAuth.CheckedChanged += new System.EventHandler(this.RadioButton_NoAuth_CheckedChanged);
            // 
            // radioButton_BasicAuth
            // 
            this.radioButton_BasicAuth.AutoSize = true;
            this.radioButton_BasicAuth.Location = new System.Drawing.Point(26, 47);
            this.radioButton_BasicAuth.Name = "radioButton_BasicAuth";
            this.radioButton_BasicAuth.Size = new System.Drawing.Size(94, 24);
            this.radioButton_BasicAuth.TabIndex = 1;
            this.radioButton_BasicAuth.Text = "Basic認証";
            this.radioButton_BasicAuth.UseVisualStyleBackColor = true;
            this.radioButton_BasicAuth.CheckedChanged += new System.EventHandler(this.RadioButton_BasicAuth_CheckedChanged);
            // 
            // groupBox_ScannerPW
            // 
            this.groupBox_ScannerPW.Controls.Add(this.label_ScannerPW_Comment);
            this.groupBox_ScannerPW.Controls.Add(this.textBox_ScannerPW);
            this.groupBox_ScannerPW.Controls.Add(this.label_ScannerPW);
            this.groupBox_ScannerPW.Location = new System.Drawing.Point(14, 396);
            this.groupBox_ScannerPW.Name = "groupBox_ScannerPW";
            this.groupBox_ScannerPW.Size = new System.Drawing.Size(432, 83);
            this.groupBox_ScannerPW.TabIndex = 11;
            this.groupBox_ScannerPW.TabStop = false;
            this.groupBox_ScannerPW.Text = "スキャナーのパスワード";
            // 
            // label_ScannerPW_Comment
            // 
            this.label_ScannerPW_Comment.AutoSize = true;
            this.label_ScannerPW_Comment.Location = new System.Drawing.Point(145, 58);
            this.label_ScannerPW_Comment.Name = "label_ScannerPW_Comment";
            this.label_ScannerPW_Comment.Size = new System.Drawing.Size(232, 20);
            this.label_ScannerPW_Comment.TabIndex = 2;
            this.label_ScannerPW_Comment.Text = "*D19シリーズのときは入力して下さい。";
            // 
            // textBox_ScannerPW
            // 
            this.textBox_ScannerPW.Location = new System.Drawing.Point(149, 28);
            this.textBox_ScannerPW.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_ScannerPW.MaxLength = 64;
            this.textBox_ScannerPW.Name = "textBox_ScannerPW";
            this.textBox_ScannerPW.PasswordChar = '●';
            this.textBox_ScannerPW.Size = new System.Drawing.Size(261, 27);
            this.textBox_ScannerPW.TabIndex = 1;
            this.textBox_ScannerPW.UseSystemPasswordChar = true;
            // 
            // label_ScannerPW
            // 
            this.label_ScannerPW.AutoSize = true;
            this.label_ScannerPW.Location = new System.Drawing.Point(20, 31);
            this.label_ScannerPW.Name = "label_ScannerPW";
            this.label_ScannerPW.Size = new System.Drawing.Size(64, 20);
            this.label_ScannerPW.TabIndex = 0;
            this.label_ScannerPW.Text = "パスワード";
            // 
            // Form_AddScanner
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(458, 531);
            this.Controls.Add(this.groupBox_ScannerPW);
            this.Controls.Add(this.groupBox_Protocol);
            this.Controls.Add(this.groupBox_AuthMethod);
            this.Controls.Add(this.groupBox_ConnectionMethod);
            this.Controls.Add(this.button_PingTest_IPv6);
            this.Controls.Add(this.textBox_IPv6);
            this.Controls.Add(this.label_IPv6);
            this.Controls.Add(this.button_PingTest_IPv4);
            this.Controls.Add(this.label_Port);
            this.Controls.Add(this.num_Port);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.textBox_IPv4);
            this.Controls.Add(this.label_IPv4);
            this.Font = new System.Drawing.Font("Yu Gothic UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_AddScanner";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "手動で追加";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.Form_AddScanner_HelpButtonClicked);
            this.Load += new System.EventHandler(this.Form_AddScanner_Load);
            ((System.ComponentModel.ISupportInitialize)(this.num_Port)).EndInit();
            this.groupBox_ConnectionMethod.ResumeLayout(false);
            this.groupBox_ConnectionMethod.PerformLayout();
            this.groupBox_Protocol.ResumeLayout(false);
            this.groupBox_Protocol.PerformLayout();
            this.groupBox_AuthMethod.ResumeLayout(false);
            this.groupBox_AuthMethod.PerformLayout();
            this.groupBox_ScannerPW.ResumeLayout(false);
            this.groupBox_ScannerPW.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_IPv4;
        private System.Windows.Forms.TextBox textBox_IPv4;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.NumericUpDown num_Port;
        private System.Windows.Forms.Label label_Port;
        private System.Windows.Forms.Button button_PingTest_IPv4;
        private System.Windows.Forms.Button button_PingTest_IPv6;
        private System.Windows.Forms.TextBox textBox_IPv6;
        private System.Windows.Forms.Label label_IPv6;
        private System.Windows.Forms.GroupBox groupBox_ConnectionMethod;
        private System.Windows.Forms.RadioButton radioButton_USB;
        private System.Windows.Forms.RadioButton radioButton_LAN;
        private System.Windows.Forms.GroupBox groupBox_Protocol;
        private System.Windows.Forms.RadioButton radioButton_HTTPS;
        private System.Windows.Forms.RadioButton radioButton_HTTP;
        private System.Windows.Forms.GroupBox groupBox_AuthMethod;
        private System.Windows.Forms.RadioButton radioButton_WindowsAuth;
        private System.Windows.Forms.RadioButton radioButton_NoAuth;
        private System.Windows.Forms.RadioButton radioButton_BasicAuth;
        private System.Windows.Forms.TextBox textBox_Password;
        private System.Windows.Forms.Label label_Password;
        private System.Windows.Forms.TextBox textBox_UserName;
        private System.Windows.Forms.Label label_UserName;
        private System.Windows.Forms.GroupBox groupBox_ScannerPW;
        private System.Windows.Forms.TextBox textBox_ScannerPW;
        private System.Windows.Forms.Label label_ScannerPW;
        private System.Windows.Forms.Label label_ScannerPW_Comment;
    }
}
