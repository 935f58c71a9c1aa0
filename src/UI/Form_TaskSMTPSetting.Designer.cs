namespace DRScannerAdministrationTool.UI
{
    partial class Form_TaskSMTPSetting
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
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
        /// デザイナー サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label_Server = new System.Windows.Forms.Label();
            this.textBox_Server = new System.Windows.Forms.TextBox();
            this.label_Port = new System.Windows.Forms.Label();
            this.label_Account = new System.Windows.Forms.Label();
            this.label_Password = new System.Windows.Forms.Label();
            this.label_Method = new System.Windows.Forms.Label();
            this.comboBox_Method = new System.Windows.Forms.ComboBox();
            this.textBox_Account = new System.Windows.Forms.TextBox();
            this.textBox_Password = new System.Windows.Forms.TextBox();
            this.button_Test = new System.Windows.Forms.Button();
            this.label_To = new System.Windows.Forms.Label();
            this.textBox_To = new System.Windows.Forms.TextBox();
            this.numericUpDown_Port = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Port)).BeginInit();
            this.SuspendLayout();
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(429, 252);
            this.button_Cancel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(80, 25);
            this.button_Cancel.TabIndex = 15;
            this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // button_OK
            // 
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Font = new System.Drawing.Font("Yu Gothic UI", 9F);
            this.button_OK.Location = new System.Drawing.Point(343, 252);
            this.button_OK.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(80, 25);
            this.button_OK.TabIndex = 14;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // label4
            // 
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label4.Location = new System.Drawing.Point(11, 239);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(498, 1);
            this.label4.TabIndex = 12;
            // 
            // label_Server
            // 
            this.label_Server.AutoSize = true;
            this.label_Server.Location = new System.Drawing.Point(15, 17);
            this.label_Server.Name = "label_Server";
            this.label_Server.Size = new System.Drawing.Size(86, 20);
            this.label_Server.TabIndex = 0;
            this.label_Server.Text = "メールサーバー";
            // 
            // textBox_Server
            // 
            this.textBox_Server.Location = new System.Drawing.Point(195, 14);
            this.textBox_Server.MaxLength = 256;
            this.textBox_Server.Name = "textBox_Server";
            this.textBox_Server.Size = new System.Drawing.Size(313, 27);
            this.textBox_Server.TabIndex = 1;
            // 
            // label_Port
            // 
            this.label_Port.AutoSize = true;
            this.label_Port.Location = new System.Drawing.Point(15, 54);
            this.label_Port.Name = "label_Port";
            this.label_Port.Size = new System.Drawing.Size(72, 20);
            this.label_Port.TabIndex = 2;
            this.label_Port.Text = "ポート番号";
            // 
            // label_Account
            // 
            this.label_Account.AutoSize = true;
            this.label_Account.Location = new System.Drawing.Point(17, 128);
            this.label_Account.Name = "label_Account";
            this.label_Account.Size = new System.Drawing.Size(68, 20);
            this.label_Account.TabIndex = 6;
            this.label_Account.Text = "ユーザー名";
            // 
            // label_Password
            // 
            this.label_Password.AutoSize = true;
            this.label_Password.Location = new System.Drawing.Point(15, 165);
            this.label_Password.Name = "label_Password";
            this.label_Password.Size = new System.Drawing.Size(64, 20);
            this.label_Password.TabIndex = 8;
            this.label_Password.Text = "パスワード";
            // 
            // label_Method
            // 
            this.label_Method.AutoSize = true;
            this.label_Method.Location = new System.Drawing.Point(17, 91);
            this.label_Method.Name = "label_Method";
            this.label_Method.Size = new System.Drawing.Size(69, 20);
            this.label_Method.TabIndex = 4;
            this.label_Method.Text = "接続方法";
            // 
            // comboBox_Method
            // 
            this.comboBox_Method.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Method.FormattingEnabled = true;
            this.comboBox_Method.Location = new System.Drawing.Point(195, 88);
            this.comboBox_Method.Name = "comboBox_Method";
            this.comboBox_Method.Size = new System.Drawing.Size(313, 28);
            this.comboBox_Method.TabIndex = 5;
            // 
            // textBox_Account
            // 
            this.textBox_Account.Location = new System.Drawing.Point(195, 125);
            this.textBox_Account.MaxLength = 256;
            this.textBox_Account.Name = "textBox_Account";
            this.textBox_Account.Size = new System.Drawing.Size(313, 27);
            this.textBox_Account.TabIndex = 7;
            // 
            // textBox_Password
            // 
            this.textBox_Password.Location = new System.Drawing.Point(195, 162);
            this.textBox_Password.MaxLength = 256;
            this.textBox_Password.Name = "textBox_Password";
            this.textBox_Password.PasswordChar = '●';
            this.textBox_Password.Size = new System.Drawing.Size(313, 27);
            this.textBox_Password.TabIndex = 9;
            // 
            // button_Test
            // 
            this.button_Test.Location = new System.Drawing.Point(15, 252);
            this.button_Test.Name = "button_Test";
            this.button_Test.Size = new System.Drawing.Size(119, 25);
            this.button_Test.TabIndex = 13;
            this.button_Test.Text = "送信テスト";
            this.button_Test.UseVisualStyleBackColor = true;
            this.button_Test.Click += new System.EventHandler(this.button_Test_Click);
            // 
            // label_To
            // 
            this.label_To.AutoSize = true;
            this.label_To.Location = new System.Drawing.Point(15, 202);
            this.label_To.Name = "label_To";
            this.label_To.Size = new System.Drawing.Size(39, 20);
            this.label_To.TabIndex = 10;
            this.label_To.Text = "宛先";
            // 
            // textBox_To
            // 
            this.textBox_To.Location = new System.Drawing.Point(195, 199);
            this.textBox_To.MaxLength = 512;
            this.textBox_To.Name = "textBox_To";
            this.textBox_To.Size = new System.Drawing.Size(313, 27);
            this.textBox_To.TabIndex = 11;
            // 
            // numericUpDown_Port
            // 
            this.numericUpDown_Port.Location = new System.Drawing.Point(195, 52);
            this.numericUpDown_Port.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDown_Port.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_Port.Name = "numericUpDown_Port";
            this.numericUpDown_Port.Size = new System.Drawing.Size(120, 27);
            this.numericUpDown_Port.TabIndex = 3;
            this.numericUpDown_Port.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown_Port.Value = new decimal(new int[] {
            587,
            0,
            0,
            0});
            // 
            // Form_TaskSMTPSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(520, 287);
            this.Controls.Add(this.numericUpDown_Port);
            this.Controls.Add(this.textBox_To);
            this.Controls.Add(this.label_To);
            this.Controls.Add(this.button_Test);
            this.Controls.Add(this.textBox_Password);
            this.Controls.Add(this.textBox_Account);
            this.Controls.Add(this.comboBox_Method);
            this.Controls.Add(this.label_Method);
            this.Controls.Add(this.label_Password);
            this.Controls.Add(this.label_Account);
            this.Controls.Add(this.label_Port);
            this.Controls.Add(this.textBox_Server);
            this.Controls.Add(this.label_Server);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.label4);
            this.Font = new System.Drawing.Font("Yu Gothic UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_TaskSMTPSetting";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "通知設定";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.Form_TaskSMTPSetting_HelpButtonClicked);
            this.Load += new System.EventHandler(this.Form_TaskSMTPSetting_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Port)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label_Server;
        private System.Windows.Forms.TextBox textBox_Server;
        private System.Windows.Forms.Label label_Port;
        private System.Windows.Forms.Label label_Account;
        private System.Windows.Forms.Label label_Password;
        private System.Windows.Forms.Label label_Method;
        private System.Windows.Forms.ComboBox comboBox_Method;
        private System.Windows.Forms.TextBox textBox_Account;
        private System.Windows.Forms.TextBox textBox_Password;
        private System.Windows.Forms.Button button_Test;
        private System.Windows.Forms.Label label_To;
        private System.Windows.Forms.TextBox textBox_To;
        private System.Windows.Forms.NumericUpDown numericUpDown_Port;
    }
}
