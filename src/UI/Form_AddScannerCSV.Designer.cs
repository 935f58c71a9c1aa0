namespace DRScannerAdministrationTool.UI
{
    partial class Form_AddScannerCSV
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を、破棄しない場合は false を指定します。</param>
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.button_Import = new System.Windows.Forms.Button();
            this.button_Browse = new System.Windows.Forms.Button();
            this.button_Close = new System.Windows.Forms.Button();
            this.button_SelectAll = new System.Windows.Forms.Button();
            this.label_Scanner = new System.Windows.Forms.Label();
            this.label_FileName = new System.Windows.Forms.Label();
            this.textBox_FileName = new System.Windows.Forms.TextBox();
            this.button_Ping = new System.Windows.Forms.Button();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.Column_Active = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column_NetworkV4_Ip = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_NetworkV6_Ip = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_PortNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_ConnectionMethod = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_ConnectionTest = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // button_Import
            // 
            this.button_Import.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Import.Location = new System.Drawing.Point(614, 140);
            this.button_Import.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_Import.Name = "button_Import";
            this.button_Import.Size = new System.Drawing.Size(142, 25);
            this.button_Import.TabIndex = 7;
            this.button_Import.Text = "追加";
            this.button_Import.UseVisualStyleBackColor = true;
            this.button_Import.Click += new System.EventHandler(this.Button_Import_Click);
            // 
            // button_Browse
            // 
            this.button_Browse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Browse.Location = new System.Drawing.Point(614, 28);
            this.button_Browse.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_Browse.Name = "button_Browse";
            this.button_Browse.Size = new System.Drawing.Size(142, 25);
            this.button_Browse.TabIndex = 2;
            this.button_Browse.Text = "参照";
            this.button_Browse.UseVisualStyleBackColor = true;
            this.button_Browse.Click += new System.EventHandler(this.Button_Browse_Click);
            // 
            // button_Close
            // 
            this.button_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Close.Location = new System.Drawing.Point(614, 318);
            this.button_Close.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_Close.Name = "button_Close";
            this.button_Close.Size = new System.Drawing.Size(142, 25);
            this.button_Close.TabIndex = 8;
            this.button_Close.Text = "閉じる";
            this.button_Close.UseVisualStyleBackColor = true;
            this.button_Close.Click += new System.EventHandler(this.Button_Close_Click);
            // 
            // button_SelectAll
            // 
            this.button_SelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_SelectAll.Location = new System.Drawing.Point(614, 82);
            this.button_SelectAll.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_SelectAll.Name = "button_SelectAll";
            this.button_SelectAll.Size = new System.Drawing.Size(142, 25);
            this.button_SelectAll.TabIndex = 5;
            this.button_SelectAll.Text = "全選択/選択解除";
            this.button_SelectAll.UseVisualStyleBackColor = true;
            this.button_SelectAll.Click += new System.EventHandler(this.Button_SelectAll_Click);
            // 
            // label_Scanner
            // 
            this.label_Scanner.AutoSize = true;
            this.label_Scanner.Location = new System.Drawing.Point(11, 65);
            this.label_Scanner.Name = "label_Scanner";
            this.label_Scanner.Size = new System.Drawing.Size(69, 20);
            this.label_Scanner.TabIndex = 3;
            this.label_Scanner.Text = "スキャナー :";
            // 
            // label_FileName
            // 
            this.label_FileName.AutoSize = true;
            this.label_FileName.Location = new System.Drawing.Point(11, 9);
            this.label_FileName.Name = "label_FileName";
            this.label_FileName.Size = new System.Drawing.Size(73, 20);
            this.label_FileName.TabIndex = 0;
            this.label_FileName.Text = "ファイル名 :";
            // 
            // textBox_FileName
            // 
            this.textBox_FileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_FileName.Location = new System.Drawing.Point(14, 28);
            this.textBox_FileName.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_FileName.MaxLength = 260;
            this.textBox_FileName.Name = "textBox_FileName";
            this.textBox_FileName.ReadOnly = true;
            this.textBox_FileName.Size = new System.Drawing.Size(594, 27);
            this.textBox_FileName.TabIndex = 1;
            this.textBox_FileName.TabStop = false;
            // 
            // button_Ping
            // 
            this.button_Ping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Ping.Location = new System.Drawing.Point(614, 111);
            this.button_Ping.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_Ping.Name = "button_Ping";
            this.button_Ping.Size = new System.Drawing.Size(142, 25);
            this.button_Ping.TabIndex = 6;
            this.button_Ping.Text = "接続確認";
            this.button_Ping.UseVisualStyleBackColor = true;
            this.button_Ping.Click += new System.EventHandler(this.Button_Ping_Click);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Yu Gothic UI", 9F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_Active,
            this.Column_NetworkV4_Ip,
            this.Column_NetworkV6_Ip,
            this.Column_PortNumber,
            this.Column_ConnectionMethod,
            this.Column_ConnectionTest});
            this.dataGridView.Cursor = System.Windows.Forms.Cursors.Default;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Yu Gothic UI", 9F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView.Location = new System.Drawing.Point(14, 82);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidth = 51;
            this.dataGridView.RowTemplate.Height = 21;
            this.dataGridView.Size = new System.Drawing.Size(594, 261);
            this.dataGridView.StandardTab = true;
            this.dataGridView.TabIndex = 4;
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellValueChanged);
            this.dataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.DataGridView_CurrentCellDirtyStateChanged);
            // 
            // Column_Active
            // 
            this.Column_Active.HeaderText = "";
            this.Column_Active.MinimumWidth = 30;
            this.Column_Active.Name = "Column_Active";
            this.Column_Active.Width = 30;
            // 
            // Column_NetworkV4_Ip
            // 
            this.Column_NetworkV4_Ip.FillWeight = 101F;
            this.Column_NetworkV4_Ip.HeaderText = "IPv4";
            this.Column_NetworkV4_Ip.MinimumWidth = 100;
            this.Column_NetworkV4_Ip.Name = "Column_NetworkV4_Ip";
            // 
            // Column_NetworkV6_Ip
            // 
            this.Column_NetworkV6_Ip.HeaderText = "IPv6";
            this.Column_NetworkV6_Ip.MinimumWidth = 6;
            this.Column_NetworkV6_Ip.Name = "Column_NetworkV6_Ip";
            this.Column_NetworkV6_Ip.Width = 125;
            // 
            // Column_PortNumber
            // 
            this.Column_PortNumber.HeaderText = "ポート番号";
            this.Column_PortNumber.MinimumWidth = 6;
            this.Column_PortNumber.Name = "Column_PortNumber";
            this.Column_PortNumber.Width = 125;
            // 
            // Column_ConnectionMethod
            // 
            this.Column_ConnectionMethod.HeaderText = "接続方法";
            this.Column_ConnectionMethod.MinimumWidth = 6;
            this.Column_ConnectionMethod.Name = "Column_ConnectionMethod";
            this.Column_ConnectionMethod.Width = 125;
            // 
            // Column_ConnectionTest
            // 
            this.Column_ConnectionTest.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column_ConnectionTest.HeaderText = "接続確認";
            this.Column_ConnectionTest.MinimumWidth = 6;
            this.Column_ConnectionTest.Name = "Column_ConnectionTest";
            // 
            // Form_AddScannerCSV
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Close;
            this.ClientSize = new System.Drawing.Size(768, 355);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.button_Ping);
            this.Controls.Add(this.textBox_FileName);
            this.Controls.Add(this.label_FileName);
            this.Controls.Add(this.button_Import);
            this.Controls.Add(this.button_Browse);
            this.Controls.Add(this.button_Close);
            this.Controls.Add(this.button_SelectAll);
            this.Controls.Add(this.label_Scanner);
            this.Font = new System.Drawing.Font("Yu Gothic UI", 9F);
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(600, 300);
            this.Name = "Form_AddScannerCSV";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CSVファイルから追加";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.Form_AddScannerCSV_HelpButtonClicked);
            this.Load += new System.EventHandler(this.Form_AddScannerCSV_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button button_Import;
        private System.Windows.Forms.Button button_Browse;
        private System.Windows.Forms.Button button_Close;
        private System.Windows.Forms.Button button_SelectAll;
        private System.Windows.Forms.Label label_Scanner;
        private System.Windows.Forms.Label label_FileName;
        private System.Windows.Forms.TextBox textBox_FileName;
        private System.Windows.Forms.Button button_Ping;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Column_Active;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_NetworkV4_Ip;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_NetworkV6_Ip;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_PortNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_ConnectionMethod;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_ConnectionTest;
    }
}
