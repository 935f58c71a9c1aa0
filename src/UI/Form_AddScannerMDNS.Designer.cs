namespace DRScannerAdministrationTool.UI
{
    partial class Form_AddScannerMDNS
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

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.button_Search = new System.Windows.Forms.Button();
            this.button_Close = new System.Windows.Forms.Button();
            this.button_SelectAll = new System.Windows.Forms.Button();
            this.label_Scanner = new System.Windows.Forms.Label();
            this.button_Import = new System.Windows.Forms.Button();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.Column_Active = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column_NetworkV4_Ip = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_ScannerName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_SerialNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_ProductName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_NetworkV6_Ip = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // button_Search
            // 
            this.button_Search.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Search.Location = new System.Drawing.Point(614, 27);
            this.button_Search.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_Search.Name = "button_Search";
            this.button_Search.Size = new System.Drawing.Size(142, 25);
            this.button_Search.TabIndex = 3;
            this.button_Search.Text = "探索開始";
            this.button_Search.UseVisualStyleBackColor = true;
            this.button_Search.Click += new System.EventHandler(this.Button_Search_Click);
            // 
            // button_Close
            // 
            this.button_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Close.Location = new System.Drawing.Point(614, 255);
            this.button_Close.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_Close.Name = "button_Close";
            this.button_Close.Size = new System.Drawing.Size(142, 25);
            this.button_Close.TabIndex = 6;
            this.button_Close.Text = "閉じる";
            this.button_Close.UseVisualStyleBackColor = true;
            this.button_Close.Click += new System.EventHandler(this.Button_Close_Click);
            // 
            // button_SelectAll
            // 
            this.button_SelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_SelectAll.Location = new System.Drawing.Point(614, 56);
            this.button_SelectAll.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_SelectAll.Name = "button_SelectAll";
            this.button_SelectAll.Size = new System.Drawing.Size(142, 25);
            this.button_SelectAll.TabIndex = 4;
            this.button_SelectAll.Text = "全選択/選択解除";
            this.button_SelectAll.UseVisualStyleBackColor = true;
            this.button_SelectAll.Click += new System.EventHandler(this.Button_SelectAll_Click);
            // 
            // label_Scanner
            // 
            this.label_Scanner.AutoSize = true;
            this.label_Scanner.Location = new System.Drawing.Point(11, 9);
            this.label_Scanner.Name = "label_Scanner";
            this.label_Scanner.Size = new System.Drawing.Size(69, 20);
            this.label_Scanner.TabIndex = 0;
            this.label_Scanner.Text = "スキャナー :";
            // 
            // button_Import
            // 
            this.button_Import.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Import.Location = new System.Drawing.Point(614, 85);
            this.button_Import.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_Import.Name = "button_Import";
            this.button_Import.Size = new System.Drawing.Size(142, 25);
            this.button_Import.TabIndex = 5;
            this.button_Import.Text = "追加";
            this.button_Import.UseVisualStyleBackColor = true;
            this.button_Import.Click += new System.EventHandler(this.Button_Import_Click);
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
            this.Column_ScannerName,
            this.Column_SerialNumber,
            this.Column_ProductName,
            this.Column_NetworkV6_Ip});
            this.dataGridView.Cursor = System.Windows.Forms.Cursors.Default;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Yu Gothic UI", 9F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView.Location = new System.Drawing.Point(14, 28);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidth = 51;
            this.dataGridView.RowTemplate.Height = 21;
            this.dataGridView.Size = new System.Drawing.Size(594, 253);
            this.dataGridView.StandardTab = true;
            this.dataGridView.TabIndex = 1;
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
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column_NetworkV4_Ip.DefaultCellStyle = dataGridViewCellStyle3;
            this.Column_NetworkV4_Ip.FillWeight = 101F;
            this.Column_NetworkV4_Ip.HeaderText = "IPv4";
            this.Column_NetworkV4_Ip.MinimumWidth = 100;
            this.Column_NetworkV4_Ip.Name = "Column_NetworkV4_Ip";
            // 
            // Column_ScannerName
            // 
            this.Column_ScannerName.HeaderText = "スキャナ名";
            this.Column_ScannerName.MinimumWidth = 6;
            this.Column_ScannerName.Name = "Column_ScannerName";
            this.Column_ScannerName.Width = 180;
            // 
            // Column_SerialNumber
            // 
            this.Column_SerialNumber.HeaderText = "シリアル番号";
            this.Column_SerialNumber.MinimumWidth = 6;
            this.Column_SerialNumber.Name = "Column_SerialNumber";
            this.Column_SerialNumber.Width = 125;
            // 
            // Column_ProductName
            // 
            this.Column_ProductName.HeaderText = "製品名";
            this.Column_ProductName.MinimumWidth = 6;
            this.Column_ProductName.Name = "Column_ProductName";
            this.Column_ProductName.Width = 125;
            // 
            // Column_NetworkV6_Ip
            // 
            this.Column_NetworkV6_Ip.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column_NetworkV6_Ip.HeaderText = "IPv6";
            this.Column_NetworkV6_Ip.MinimumWidth = 100;
            this.Column_NetworkV6_Ip.Name = "Column_NetworkV6_Ip";
            // 
            // Form_AddScannerMDNS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Close;
            this.ClientSize = new System.Drawing.Size(768, 293);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.button_Import);
            this.Controls.Add(this.button_Search);
            this.Controls.Add(this.button_Close);
            this.Controls.Add(this.button_SelectAll);
            this.Controls.Add(this.label_Scanner);
            this.Font = new System.Drawing.Font("Yu Gothic UI", 9F);
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(600, 300);
            this.Name = "Form_AddScannerMDNS";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "スキャナーを探索";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.Form_AddScannerMDNS_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_AddScannerMDNS_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button button_Search;
        private System.Windows.Forms.Button button_Close;
        private System.Windows.Forms.Button button_SelectAll;
        private System.Windows.Forms.Label label_Scanner;
        private System.Windows.Forms.Button button_Import;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Column_Active;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_NetworkV4_Ip;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_ScannerName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_SerialNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_ProductName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_NetworkV6_Ip;
    }
}
