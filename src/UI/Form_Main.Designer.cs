namespace DRScannerAdministrationTool.UI
{
    partial class Form_Main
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
            this.toolStrip_Command = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_Add = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Delete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_AddCSV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_AddMDNS = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_ConnectSetting = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Refresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Detail = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_ExportSetting = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_ExportJob = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_ExportLog = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_ImportSetting = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_ImportJob = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_ImportCertificate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_VersionUp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_TaskLogs = new System.Windows.Forms.ToolStripButton();
            this.listView_Scanner = new System.Windows.Forms.ListView();
            this.columnHeader_DeviceName = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_IPv4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_IPv6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Port = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Connection = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_SerialNumber = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Result = new System.Windows.Forms.ColumnHeader();
            this.toolStrip_Command.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip_Command
            // 
            this.toolStrip_Command.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip_Command.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip_Command.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_Add,
            this.toolStripButton_AddCSV,
            this.toolStripButton_AddMDNS,
            this.toolStripButton_ConnectSetting,
            this.toolStripButton_Refresh,
            this.toolStripButton_Detail,
            this.toolStripButton_ExportSetting,
            this.toolStripButton_ExportJob,
            this.toolStripButton_ExportLog,
            this.toolStripButton_ImportSetting,
            this.toolStripButton_ImportJob,
            this.toolStripButton_ImportCertificate,
            this.toolStripButton_VersionUp,
            this.toolStripButton_TaskLogs,
            this.toolStripButton_Delete});
            this.toolStrip_Command.Location = new System.Drawing.Point(0, 0);
            this.toolStrip_Command.Name = "toolStrip_Command";
            this.toolStrip_Command.Size = new System.Drawing.Size(884, 25);
            this.toolStrip_Command.TabIndex = 0;
            // 
            // toolStripButton_Add
            // 
            this.toolStripButton_Add.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Add.Name = "toolStripButton_Add";
            this.toolStripButton_Add.Text = "スキャナー追加";
            this.toolStripButton_Add.Click += new System.EventHandler(this.ToolStripButton_Add_Click);
            // 
            // toolStripButton_Delete
            // 
            this.toolStripButton_Delete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Delete.Name = "toolStripButton_Delete";
            this.toolStripButton_Delete.Text = "削除";
            this.toolStripButton_Delete.Click += new System.EventHandler(this.ToolStripButton_Delete_Click);
            // 
            // toolStripButton_AddCSV
            // 
            this.toolStripButton_AddCSV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_AddCSV.Name = "toolStripButton_AddCSV";
            this.toolStripButton_AddCSV.Text = "CSVから追加";
            this.toolStripButton_AddCSV.Click += new System.EventHandler(this.ToolStripButton_AddCSV_Click);
            // 
            // toolStripButton_AddMDNS
            // 
            this.toolStripButton_AddMDNS.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_AddMDNS.Name = "toolStripButton_AddMDNS";
            this.toolStripButton_AddMDNS.Text = "ネットワーク探索";
            this.toolStripButton_AddMDNS.Click += new System.EventHandler(this.ToolStripButton_AddMDNS_Click);
            // 
            // toolStripButton_ConnectSetting
            // 
            this.toolStripButton_ConnectSetting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_ConnectSetting.Name = "toolStripButton_ConnectSetting";
            this.toolStripButton_ConnectSetting.Text = "接続設定";
            this.toolStripButton_ConnectSetting.Click += new System.EventHandler(this.ToolStripButton_ConnectSetting_Click);
            // 
            // toolStripButton_Refresh
            // 
            this.toolStripButton_Refresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Refresh.Name = "toolStripButton_Refresh";
            this.toolStripButton_Refresh.Text = "スキャナー情報";
            this.toolStripButton_Refresh.Click += new System.EventHandler(this.ToolStripButton_Refresh_Click);
            // 
            // toolStripButton_Detail
            // 
            this.toolStripButton_Detail.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Detail.Name = "toolStripButton_Detail";
            this.toolStripButton_Detail.Text = "詳細情報";
            this.toolStripButton_Detail.Click += new System.EventHandler(this.ToolStripButton_Detail_Click);
            // 
            // toolStripButton_ExportSetting
            // 
            this.toolStripButton_ExportSetting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_ExportSetting.Name = "toolStripButton_ExportSetting";
            this.toolStripButton_ExportSetting.Text = "設定エクスポート";
            this.toolStripButton_ExportSetting.Click += new System.EventHandler(this.ToolStripButton_ExportSetting_Click);
            // 
            // toolStripButton_ExportJob
            // 
            this.toolStripButton_ExportJob.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_ExportJob.Name = "toolStripButton_ExportJob";
            this.toolStripButton_ExportJob.Text = "ジョブエクスポート";
            this.toolStripButton_ExportJob.Click += new System.EventHandler(this.ToolStripButton_ExportJob_Click);
            // 
            // toolStripButton_ExportLog
            // 
            this.toolStripButton_ExportLog.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_ExportLog.Name = "toolStripButton_ExportLog";
            this.toolStripButton_ExportLog.Text = "ログエクスポート";
            this.toolStripButton_ExportLog.Click += new System.EventHandler(this.ToolStripButton_ExportLog_Click);
            // 
            // toolStripButton_ImportSetting
            // 
            this.toolStripButton_ImportSetting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_ImportSetting.Name = "toolStripButton_ImportSetting";
            this.toolStripButton_ImportSetting.Text = "設定インポート";
            this.toolStripButton_ImportSetting.Click += new System.EventHandler(this.ToolStripButton_ImportSetting_Click);
            // 
            // toolStripButton_ImportJob
            // 
            this.toolStripButton_ImportJob.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_ImportJob.Name = "toolStripButton_ImportJob";
            this.toolStripButton_ImportJob.Text = "ジョブインポート";
            this.toolStripButton_ImportJob.Click += new System.EventHandler(this.ToolStripButton_ImportJob_Click);
            // 
            // toolStripButton_ImportCertificate
            // 
            this.toolStripButton_ImportCertificate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_ImportCertificate.Name = "toolStripButton_ImportCertificate";
            this.toolStripButton_ImportCertificate.Text = "証明書インポート";
            this.toolStripButton_ImportCertificate.Click += new System.EventHandler(this.ToolStripButton_ImportCertificate_Click);
            // 
            // toolStripButton_VersionUp
            // 
            this.toolStripButton_VersionUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_VersionUp.Name = "toolStripButton_VersionUp";
            this.toolStripButton_VersionUp.Text = "バージョンアップ";
            this.toolStripButton_VersionUp.Click += new System.EventHandler(this.ToolStripButton_VersionUp_Click);
            // 
            // toolStripButton_TaskLogs
            // 
            this.toolStripButton_TaskLogs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_TaskLogs.Name = "toolStripButton_TaskLogs";
            this.toolStripButton_TaskLogs.Text = "タスク結果";
            this.toolStripButton_TaskLogs.Click += new System.EventHandler(this.ToolStripButton_TaskLogs_Click);
            // 
            // listView_Scanner
            // 
            this.listView_Scanner.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_DeviceName,
            this.columnHeader_IPv4,
            this.columnHeader_IPv6,
            this.columnHeader_Port,
            this.columnHeader_Connection,
            this.columnHeader_SerialNumber,
            this.columnHeader_Result});
            this.listView_Scanner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView_Scanner.FullRowSelect = true;
            this.listView_Scanner.HideSelection = false;
            this.listView_Scanner.Location = new System.Drawing.Point(0, 25);
            this.listView_Scanner.Name = "listView_Scanner";
            this.listView_Scanner.Size = new System.Drawing.Size(884, 436);
            this.listView_Scanner.TabIndex = 1;
            this.listView_Scanner.UseCompatibleStateImageBehavior = false;
            this.listView_Scanner.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_DeviceName
            // 
            this.columnHeader_DeviceName.Text = "デバイス名";
            this.columnHeader_DeviceName.Width = 160;
            // 
            // columnHeader_IPv4
            // 
            this.columnHeader_IPv4.Text = "IPv4";
            this.columnHeader_IPv4.Width = 130;
            // 
            // columnHeader_IPv6
            // 
            this.columnHeader_IPv6.Text = "IPv6";
            this.columnHeader_IPv6.Width = 200;
            // 
            // columnHeader_Port
            // 
            this.columnHeader_Port.Text = "ポート";
            this.columnHeader_Port.Width = 70;
            // 
            // columnHeader_Connection
            // 
            this.columnHeader_Connection.Text = "接続方法";
            this.columnHeader_Connection.Width = 90;
            // 
            // columnHeader_SerialNumber
            // 
            this.columnHeader_SerialNumber.Text = "シリアル番号";
            this.columnHeader_SerialNumber.Width = 120;
            // 
            // columnHeader_Result
            // 
            this.columnHeader_Result.Text = "結果";
            this.columnHeader_Result.Width = 300;
            // 
            // Form_Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1084, 461);
            this.Controls.Add(this.listView_Scanner);
            this.Controls.Add(this.toolStrip_Command);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F);
            this.Name = "Form_Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DRスキャナー管理ツール";
            this.toolStrip_Command.ResumeLayout(false);
            this.toolStrip_Command.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip_Command;
        private System.Windows.Forms.ToolStripButton toolStripButton_Add;
        private System.Windows.Forms.ToolStripButton toolStripButton_Delete;
        private System.Windows.Forms.ToolStripButton toolStripButton_AddCSV;
        private System.Windows.Forms.ToolStripButton toolStripButton_AddMDNS;
        private System.Windows.Forms.ToolStripButton toolStripButton_ConnectSetting;
        private System.Windows.Forms.ToolStripButton toolStripButton_Refresh;
        private System.Windows.Forms.ToolStripButton toolStripButton_Detail;
        private System.Windows.Forms.ToolStripButton toolStripButton_ExportSetting;
        private System.Windows.Forms.ToolStripButton toolStripButton_ExportJob;
        private System.Windows.Forms.ToolStripButton toolStripButton_ExportLog;
        private System.Windows.Forms.ToolStripButton toolStripButton_ImportSetting;
        private System.Windows.Forms.ToolStripButton toolStripButton_ImportJob;
        private System.Windows.Forms.ToolStripButton toolStripButton_ImportCertificate;
        private System.Windows.Forms.ToolStripButton toolStripButton_VersionUp;
        private System.Windows.Forms.ToolStripButton toolStripButton_TaskLogs;
        private System.Windows.Forms.ColumnHeader columnHeader_Result;
        private System.Windows.Forms.ListView listView_Scanner;
        private System.Windows.Forms.ColumnHeader columnHeader_DeviceName;
        private System.Windows.Forms.ColumnHeader columnHeader_IPv4;
        private System.Windows.Forms.ColumnHeader columnHeader_IPv6;
        private System.Windows.Forms.ColumnHeader columnHeader_Port;
        private System.Windows.Forms.ColumnHeader columnHeader_Connection;
        private System.Windows.Forms.ColumnHeader columnHeader_SerialNumber;
    }
}
