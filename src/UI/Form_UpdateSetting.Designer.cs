namespace DRScannerAdministrationTool.UI
{
    partial class Form_UpdateSetting
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label_Type = new System.Windows.Forms.Label();
            this.textBox_FolderName = new System.Windows.Forms.TextBox();
            this.label_USBFile = new System.Windows.Forms.Label();
            this.button_BrowseFolder = new System.Windows.Forms.Button();
            this.comboBox_SubType = new System.Windows.Forms.ComboBox();
            this.label_NetworkFile = new System.Windows.Forms.Label();
            this.button_BrowseFile = new System.Windows.Forms.Button();
            this.textBox_FileName = new System.Windows.Forms.TextBox();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.groupBox_USB = new System.Windows.Forms.GroupBox();
            this.groupBox_Network = new System.Windows.Forms.GroupBox();
            this.groupBox_USB.SuspendLayout();
            this.groupBox_Network.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_Type
            // 
            this.label_Type.AutoSize = true;
            this.label_Type.Location = new System.Drawing.Point(6, 25);
            this.label_Type.Name = "label_Type";
            this.label_Type.Size = new System.Drawing.Size(172, 20);
            this.label_Type.TabIndex = 0;
            this.label_Type.Text = "インポートするジョブの種類 : ";
            // 
            // textBox_FolderName
            // 
            this.textBox_FolderName.Location = new System.Drawing.Point(10, 93);
            this.textBox_FolderName.MaxLength = 260;
            this.textBox_FolderName.Name = "textBox_FolderName";
            this.textBox_FolderName.ReadOnly = true;
            this.textBox_FolderName.Size = new System.Drawing.Size(447, 27);
            this.textBox_FolderName.TabIndex = 3;
            this.textBox_FolderName.TabStop = false;
            // 
            // label_USBFile
            // 
            this.label_USBFile.AutoSize = true;
            this.label_USBFile.Location = new System.Drawing.Point(6, 76);
            this.label_USBFile.Name = "label_USBFile";
            this.label_USBFile.Size = new System.Drawing.Size(102, 20);
            this.label_USBFile.TabIndex = 2;
            this.label_USBFile.Text = "フォルダの選択 :";
            // 
            // button_BrowseFolder
            // 
            this.button_BrowseFolder.Location = new System.Drawing.Point(463, 91);
            this.button_BrowseFolder.Name = "button_BrowseFolder";
            this.button_BrowseFolder.Size = new System.Drawing.Size(105, 25);
            this.button_BrowseFolder.TabIndex = 4;
            this.button_BrowseFolder.Text = "参照";
            this.button_BrowseFolder.UseVisualStyleBackColor = true;
            this.button_BrowseFolder.Click += new System.EventHandler(this.Button_BrowseFolder_Click);
            // 
            // comboBox_SubType
            // 
            this.comboBox_SubType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_SubType.FormattingEnabled = true;
            this.comboBox_SubType.Location = new System.Drawing.Point(10, 43);
            this.comboBox_SubType.Name = "comboBox_SubType";
            this.comboBox_SubType.Size = new System.Drawing.Size(447, 28);
            this.comboBox_SubType.TabIndex = 1;
            // 
            // label_NetworkFile
            // 
            this.label_NetworkFile.AutoSize = true;
            this.label_NetworkFile.Location = new System.Drawing.Point(6, 25);
            this.label_NetworkFile.Name = "label_NetworkFile";
            this.label_NetworkFile.Size = new System.Drawing.Size(100, 20);
            this.label_NetworkFile.TabIndex = 0;
            this.label_NetworkFile.Text = "ファイルの選択 :";
            // 
            // button_BrowseFile
            // 
            this.button_BrowseFile.Location = new System.Drawing.Point(463, 41);
            this.button_BrowseFile.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_BrowseFile.Name = "button_BrowseFile";
            this.button_BrowseFile.Size = new System.Drawing.Size(105, 25);
            this.button_BrowseFile.TabIndex = 2;
            this.button_BrowseFile.Text = "参照";
            this.button_BrowseFile.UseVisualStyleBackColor = true;
            this.button_BrowseFile.Click += new System.EventHandler(this.Button_BrowseFile_Click);
            // 
            // textBox_FileName
            // 
            this.textBox_FileName.Location = new System.Drawing.Point(10, 43);
            this.textBox_FileName.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_FileName.MaxLength = 260;
            this.textBox_FileName.Name = "textBox_FileName";
            this.textBox_FileName.ReadOnly = true;
            this.textBox_FileName.Size = new System.Drawing.Size(445, 27);
            this.textBox_FileName.TabIndex = 1;
            this.textBox_FileName.TabStop = false;
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(513, 242);
            this.button_Cancel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(80, 25);
            this.button_Cancel.TabIndex = 4;
            this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.Button_Cancel_Click);
            // 
            // button_OK
            // 
            this.button_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_OK.Location = new System.Drawing.Point(427, 242);
            this.button_OK.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(80, 25);
            this.button_OK.TabIndex = 3;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.Button_OK_Click);
            // 
            // groupBox_USB
            // 
            this.groupBox_USB.Controls.Add(this.label_Type);
            this.groupBox_USB.Controls.Add(this.textBox_FolderName);
            this.groupBox_USB.Controls.Add(this.label_USBFile);
            this.groupBox_USB.Controls.Add(this.button_BrowseFolder);
            this.groupBox_USB.Controls.Add(this.comboBox_SubType);
            this.groupBox_USB.Location = new System.Drawing.Point(11, 9);
            this.groupBox_USB.Name = "groupBox_USB";
            this.groupBox_USB.Size = new System.Drawing.Size(581, 129);
            this.groupBox_USB.TabIndex = 0;
            this.groupBox_USB.TabStop = false;
            this.groupBox_USB.Text = "USB";
            // 
            // groupBox_Network
            // 
            this.groupBox_Network.Controls.Add(this.label_NetworkFile);
            this.groupBox_Network.Controls.Add(this.button_BrowseFile);
            this.groupBox_Network.Controls.Add(this.textBox_FileName);
            this.groupBox_Network.Location = new System.Drawing.Point(11, 144);
            this.groupBox_Network.Name = "groupBox_Network";
            this.groupBox_Network.Size = new System.Drawing.Size(581, 88);
            this.groupBox_Network.TabIndex = 1;
            this.groupBox_Network.TabStop = false;
            this.groupBox_Network.Text = "ネットワーク";
            // 
            // Form_UpdateSetting
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(604, 278);
            this.Controls.Add(this.groupBox_USB);
            this.Controls.Add(this.groupBox_Network);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Font = new System.Drawing.Font("Yu Gothic UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_UpdateSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "バージョンアップ";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.Form_UpdateSetting_HelpButtonClicked);
            this.groupBox_USB.ResumeLayout(false);
            this.groupBox_USB.PerformLayout();
            this.groupBox_Network.ResumeLayout(false);
            this.groupBox_Network.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label label_Type;
        private System.Windows.Forms.TextBox textBox_FolderName;
        private System.Windows.Forms.Label label_USBFile;
        private System.Windows.Forms.Button button_BrowseFolder;
        private System.Windows.Forms.ComboBox comboBox_SubType;
        private System.Windows.Forms.Label label_NetworkFile;
        private System.Windows.Forms.Button button_BrowseFile;
        private System.Windows.Forms.TextBox textBox_FileName;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.GroupBox groupBox_USB;
        private System.Windows.Forms.GroupBox groupBox_Network;
    }
}
