namespace DRScannerAdministrationTool.UI
{
    partial class Form_RegistTask
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label_TaskName;
        private System.Windows.Forms.TextBox textBox_TaskName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_OpenTaskScheduler;
        private System.Windows.Forms.TextBox textBox_TaskComment;
        private System.Windows.Forms.Label label_TaskComment;
        private System.Windows.Forms.Label label_TaskStartDate;
        private System.Windows.Forms.DateTimePicker dateTimePicker_Task_date;
        private System.Windows.Forms.Label label_StartType;
        private System.Windows.Forms.ComboBox comboBox_start_type;
        private System.Windows.Forms.Label label_repetition_interval;
        private System.Windows.Forms.Label label_repetition_duration;
        private System.Windows.Forms.ComboBox comboBox_repetition_interval;
        private System.Windows.Forms.ComboBox comboBox_repetition_duration;
        private System.Windows.Forms.Button button_Notify;
        private System.Windows.Forms.CheckBox checkBox_Notify;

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
            this.label_TaskName = new System.Windows.Forms.Label();
            this.textBox_TaskName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_OpenTaskScheduler = new System.Windows.Forms.Button();
            this.textBox_TaskComment = new System.Windows.Forms.TextBox();
            this.label_TaskComment = new System.Windows.Forms.Label();
            this.label_TaskStartDate = new System.Windows.Forms.Label();
            this.dateTimePicker_Task_date = new System.Windows.Forms.DateTimePicker();
            this.label_StartType = new System.Windows.Forms.Label();
            this.comboBox_start_type = new System.Windows.Forms.ComboBox();
            this.label_repetition_interval = new System.Windows.Forms.Label();
            this.label_repetition_duration = new System.Windows.Forms.Label();
            this.comboBox_repetition_interval = new System.Windows.Forms.ComboBox();
            this.comboBox_repetition_duration = new System.Windows.Forms.ComboBox();
            this.button_Notify = new System.Windows.Forms.Button();
            this.checkBox_Notify = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label_TaskName
            // 
            this.label_TaskName.AutoSize = true;
            this.label_TaskName.Location = new System.Drawing.Point(11, 9);
            this.label_TaskName.Name = "label_TaskName";
            this.label_TaskName.Size = new System.Drawing.Size(54, 20);
            this.label_TaskName.TabIndex = 0;
            this.label_TaskName.Text = "予約名";
            // 
            // textBox_TaskName
            // 
            this.textBox_TaskName.Location = new System.Drawing.Point(14, 26);
            this.textBox_TaskName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textBox_TaskName.MaxLength = 128;
            this.textBox_TaskName.Name = "textBox_TaskName";
            this.textBox_TaskName.Size = new System.Drawing.Size(435, 27);
            this.textBox_TaskName.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label4.Location = new System.Drawing.Point(11, 333);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(436, 2);
            this.label4.TabIndex = 14;
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Cancel.AutoSize = true;
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(367, 343);
            this.button_Cancel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(80, 30);
            this.button_Cancel.TabIndex = 17;
            this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.Button_Cancel_Click);
            // 
            // button_OK
            // 
            this.button_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_OK.AutoSize = true;
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Font = new System.Drawing.Font("Yu Gothic UI", 9F);
            this.button_OK.Location = new System.Drawing.Point(281, 343);
            this.button_OK.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(80, 30);
            this.button_OK.TabIndex = 16;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.Button_OK_Click);
            // 
            // button_OpenTaskScheduler
            // 
            this.button_OpenTaskScheduler.Enabled = false;
            this.button_OpenTaskScheduler.Location = new System.Drawing.Point(11, 348);
            this.button_OpenTaskScheduler.Name = "button_OpenTaskScheduler";
            this.button_OpenTaskScheduler.Size = new System.Drawing.Size(182, 25);
            this.button_OpenTaskScheduler.TabIndex = 15;
            this.button_OpenTaskScheduler.Text = "スケジュールの設定を行う";
            this.button_OpenTaskScheduler.UseVisualStyleBackColor = true;
            this.button_OpenTaskScheduler.Visible = false;
            this.button_OpenTaskScheduler.Click += new System.EventHandler(this.button_OpenTaskScheduler_Click);
            // 
            // textBox_TaskComment
            // 
            this.textBox_TaskComment.Location = new System.Drawing.Point(14, 78);
            this.textBox_TaskComment.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textBox_TaskComment.MaxLength = 256;
            this.textBox_TaskComment.Multiline = true;
            this.textBox_TaskComment.Name = "textBox_TaskComment";
            this.textBox_TaskComment.Size = new System.Drawing.Size(435, 55);
            this.textBox_TaskComment.TabIndex = 3;
            // 
            // label_TaskComment
            // 
            this.label_TaskComment.AutoSize = true;
            this.label_TaskComment.Location = new System.Drawing.Point(11, 60);
            this.label_TaskComment.Name = "label_TaskComment";
            this.label_TaskComment.Size = new System.Drawing.Size(51, 20);
            this.label_TaskComment.TabIndex = 2;
            this.label_TaskComment.Text = "コメント";
            // 
            // label_TaskStartDate
            // 
            this.label_TaskStartDate.AutoSize = true;
            this.label_TaskStartDate.Location = new System.Drawing.Point(24, 193);
            this.label_TaskStartDate.Name = "label_TaskStartDate";
            this.label_TaskStartDate.Size = new System.Drawing.Size(69, 20);
            this.label_TaskStartDate.TabIndex = 6;
            this.label_TaskStartDate.Text = "開始日時";
            // 
            // dateTimePicker_Task_date
            // 
            this.dateTimePicker_Task_date.CustomFormat = "yyyy/MM/dd/ HH:mm:ss";
            this.dateTimePicker_Task_date.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker_Task_date.Location = new System.Drawing.Point(161, 187);
            this.dateTimePicker_Task_date.Name = "dateTimePicker_Task_date";
            this.dateTimePicker_Task_date.Size = new System.Drawing.Size(286, 27);
            this.dateTimePicker_Task_date.TabIndex = 7;
            // 
            // label_StartType
            // 
            this.label_StartType.AutoSize = true;
            this.label_StartType.Location = new System.Drawing.Point(14, 154);
            this.label_StartType.Name = "label_StartType";
            this.label_StartType.Size = new System.Drawing.Size(84, 20);
            this.label_StartType.TabIndex = 4;
            this.label_StartType.Text = "タスクの開始";
            // 
            // comboBox_start_type
            // 
            this.comboBox_start_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_start_type.FormattingEnabled = true;
            this.comboBox_start_type.Location = new System.Drawing.Point(161, 151);
            this.comboBox_start_type.Name = "comboBox_start_type";
            this.comboBox_start_type.Size = new System.Drawing.Size(286, 28);
            this.comboBox_start_type.TabIndex = 5;
            this.comboBox_start_type.SelectedIndexChanged += new System.EventHandler(this.comboBox_start_type_SelectedIndexChanged);
            // 
            // label_repetition_interval
            // 
            this.label_repetition_interval.AutoSize = true;
            this.label_repetition_interval.Location = new System.Drawing.Point(24, 225);
            this.label_repetition_interval.Name = "label_repetition_interval";
            this.label_repetition_interval.Size = new System.Drawing.Size(89, 20);
            this.label_repetition_interval.TabIndex = 8;
            this.label_repetition_interval.Text = "繰り返し間隔";
            // 
            // label_repetition_duration
            // 
            this.label_repetition_duration.AutoSize = true;
            this.label_repetition_duration.Location = new System.Drawing.Point(24, 258);
            this.label_repetition_duration.Name = "label_repetition_duration";
            this.label_repetition_duration.Size = new System.Drawing.Size(69, 20);
            this.label_repetition_duration.TabIndex = 10;
            this.label_repetition_duration.Text = "継続時間";
            // 
            // comboBox_repetition_interval
            // 
            this.comboBox_repetition_interval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_repetition_interval.FormattingEnabled = true;
            this.comboBox_repetition_interval.Location = new System.Drawing.Point(161, 222);
            this.comboBox_repetition_interval.Name = "comboBox_repetition_interval";
            this.comboBox_repetition_interval.Size = new System.Drawing.Size(116, 28);
            this.comboBox_repetition_interval.TabIndex = 9;
            this.comboBox_repetition_interval.SelectedIndexChanged += new System.EventHandler(this.comboBox_repetition_interval_SelectedIndexChanged);
            // 
            // comboBox_repetition_duration
            // 
            this.comboBox_repetition_duration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_repetition_duration.FormattingEnabled = true;
            this.comboBox_repetition_duration.Location = new System.Drawing.Point(161, 255);
            this.comboBox_repetition_duration.Name = "comboBox_repetition_duration";
            this.comboBox_repetition_duration.Size = new System.Drawing.Size(116, 28);
            this.comboBox_repetition_duration.TabIndex = 11;
            // 
            // button_Notify
            // 
            this.button_Notify.Enabled = false;
            this.button_Notify.Location = new System.Drawing.Point(294, 297);
            this.button_Notify.Name = "button_Notify";
            this.button_Notify.Size = new System.Drawing.Size(156, 25);
            this.button_Notify.TabIndex = 13;
            this.button_Notify.Text = "通知設定";
            this.button_Notify.UseVisualStyleBackColor = true;
            this.button_Notify.Click += new System.EventHandler(this.button_Notify_Click);
            // 
            // checkBox_Notify
            // 
            this.checkBox_Notify.AutoSize = true;
            this.checkBox_Notify.Location = new System.Drawing.Point(14, 297);
            this.checkBox_Notify.Name = "checkBox_Notify";
            this.checkBox_Notify.Size = new System.Drawing.Size(84, 24);
            this.checkBox_Notify.TabIndex = 12;
            this.checkBox_Notify.Text = "通知する";
            this.checkBox_Notify.UseVisualStyleBackColor = true;
            this.checkBox_Notify.CheckedChanged += new System.EventHandler(this.checkBox_Notify_CheckedChanged);
            // 
            // Form_RegistTask
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(462, 385);
            this.Controls.Add(this.checkBox_Notify);
            this.Controls.Add(this.button_Notify);
            this.Controls.Add(this.comboBox_repetition_duration);
            this.Controls.Add(this.comboBox_repetition_interval);
            this.Controls.Add(this.label_repetition_duration);
            this.Controls.Add(this.label_repetition_interval);
            this.Controls.Add(this.comboBox_start_type);
            this.Controls.Add(this.label_StartType);
            this.Controls.Add(this.dateTimePicker_Task_date);
            this.Controls.Add(this.label_TaskStartDate);
            this.Controls.Add(this.label_TaskComment);
            this.Controls.Add(this.textBox_TaskComment);
            this.Controls.Add(this.button_OpenTaskScheduler);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBox_TaskName);
            this.Controls.Add(this.label_TaskName);
            this.Font = new System.Drawing.Font("Yu Gothic UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_RegistTask";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Form_RegistTask";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.Form_RegistTask_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_RegistTask_FormClosing);
            this.Shown += new System.EventHandler(this.Form_RegistTask_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
