namespace DRScannerAdministrationTool.UI
{
	partial class Form_DetailInfo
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.listView_ScannerInfo = new System.Windows.Forms.ListView();
			this.button_Close = new System.Windows.Forms.Button();
			this.label_Information = new System.Windows.Forms.Label();
			this.label_ScannerName = new System.Windows.Forms.Label();
			this.comboBox_ScannerList = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// listView_ScannerInfo
			// 
			this.listView_ScannerInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.listView_ScannerInfo.GridLines = true;
			this.listView_ScannerInfo.HideSelection = false;
			this.listView_ScannerInfo.Location = new System.Drawing.Point(14, 62);
			this.listView_ScannerInfo.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.listView_ScannerInfo.Name = "listView_ScannerInfo";
			this.listView_ScannerInfo.Size = new System.Drawing.Size(645, 353);
			this.listView_ScannerInfo.TabIndex = 3;
			this.listView_ScannerInfo.UseCompatibleStateImageBehavior = false;
			this.listView_ScannerInfo.View = System.Windows.Forms.View.Details;
			this.listView_ScannerInfo.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.ListView1_ColumnWidthChanging);
			// 
			// button_Close
			// 
			this.button_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button_Close.AutoSize = true;
			this.button_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Close.Location = new System.Drawing.Point(579, 419);
			this.button_Close.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.button_Close.Name = "button_Close";
			this.button_Close.Size = new System.Drawing.Size(80, 25);
			this.button_Close.TabIndex = 4;
			this.button_Close.Text = "閉じる";
			this.button_Close.UseVisualStyleBackColor = true;
			this.button_Close.Click += new System.EventHandler(this.Button_Close_Click);
			// 
			// label_Information
			// 
			this.label_Information.AutoSize = true;
			this.label_Information.Location = new System.Drawing.Point(11, 45);
			this.label_Information.Name = "label_Information";
			this.label_Information.Size = new System.Drawing.Size(37, 15);
			this.label_Information.TabIndex = 2;
			this.label_Information.Text = "情報 :";
			// 
			// label_ScannerName
			// 
			this.label_ScannerName.AutoSize = true;
			this.label_ScannerName.Location = new System.Drawing.Point(11, 15);
			this.label_ScannerName.Name = "label_ScannerName";
			this.label_ScannerName.Size = new System.Drawing.Size(68, 15);
			this.label_ScannerName.TabIndex = 0;
			this.label_ScannerName.Text = "スキャナー名 :";
			// 
			// comboBox_ScannerList
			// 
			this.comboBox_ScannerList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBox_ScannerList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_ScannerList.FormattingEnabled = true;
			this.comboBox_ScannerList.Location = new System.Drawing.Point(140, 12);
			this.comboBox_ScannerList.Name = "comboBox_ScannerList";
			this.comboBox_ScannerList.Size = new System.Drawing.Size(519, 23);
			this.comboBox_ScannerList.TabIndex = 1;
			this.comboBox_ScannerList.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ScannerList_SelectedIndexChanged);
			// 
			// Form_DetailInfo
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.button_Close;
			this.ClientSize = new System.Drawing.Size(671, 455);
			this.Controls.Add(this.comboBox_ScannerList);
			this.Controls.Add(this.label_ScannerName);
			this.Controls.Add(this.label_Information);
			this.Controls.Add(this.button_Close);
			this.Controls.Add(this.listView_ScannerInfo);
			this.Font = new System.Drawing.Font("Yu Gothic UI", 9F);
			this.HelpButton = true;
			this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(320, 240);
			this.Name = "Form_DetailInfo";
			this.ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "詳細情報";
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.Form_DetailInfo_HelpButtonClicked);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.ListView listView_ScannerInfo;
		private System.Windows.Forms.Button button_Close;
		private System.Windows.Forms.Label label_Information;
		private System.Windows.Forms.Label label_ScannerName;
		private System.Windows.Forms.ComboBox comboBox_ScannerList;
	}
}
