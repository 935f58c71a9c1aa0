/*
 * Shows task run logs stored as CSV files: a tree on the left groups the files by a year and month
 * read from each file name, and a list on the right shows the rows of the file selected in the
 * tree. Construction builds the controls, localizes their texts, adds the list columns, attaches
 * the column sorter and then fills the tree. Selecting a file node loads its rows. Right-clicking
 * a node selects it, so the shared context menu can copy or delete the file through SelectedNode
 * and the path kept in that node's Tag. Clicking a column header sorts the loaded rows with the
 * sorter that the selection handler resets.
 */
using DRScannerAdministrationTool.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DRScannerAdministrationTool.UI
{
    public class Form_TaskLogsViewer : Form
    {
        /// <summary>
        /// Shared sort state: the column click handler toggles its column and order, and each newly
        /// loaded file resets it to column 0 ascending.
        /// </summary>
        private ListViewColumnSorter lvwTaskListColumnSorter;

        private IContainer components;
        private SplitContainer splitContainer2;
        private TreeView treeView_LogFiles;
        private ListView listView_Log;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem outputToolStripMenuItem;
        private ToolStripMenuItem DeleteToolStripMenuItem;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Form_TaskLogsViewer()
        {
            // Must run first, because the localize and list setup steps below set texts and
            // columns on controls that this call creates.
            InitializeComponent();

            // InitTreeView shows its own message and rethrows, so a failure ends up here and is
            // logged again. The form still opens, with whatever tree nodes were added before the
            // failure.
            try
            {
                InitializeLocalize();
                InitializeList();

                // Create an instance of a ListView column sorter and assign it
                // to the ListView control, before a log file the tree cannot read stops the setup.
                lvwTaskListColumnSorter = new ListViewColumnSorter();
                this.listView_Log.ListViewItemSorter = lvwTaskListColumnSorter;

                InitTreeView();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// ローカライズ
        /// </summary>
        private void InitializeLocalize()
        {
            this.Font = Program.UIFont;
            this.Text = Properties.Resources.Task_result;

            this.contextMenuStrip1.Font = Program.UIFont;
            this.outputToolStripMenuItem.Text = Properties.Resources.Menu_Output_the_log;
            this.DeleteToolStripMenuItem.Text = Properties.Resources.Delete;
        }

        private void InitTreeView()
        {
            try
            {
                // The root and month nodes carry an empty Tag. The selection, output and delete
                // handlers treat an empty Tag as "not a file" and do nothing with it.
                TreeNode node = new TreeNode
                {
                    Text = Properties.Resources.Task_History_Tree,
                    Name = "Root",
                    Tag = "",
                };
                this.treeView_LogFiles.Nodes.Add(node);

                // Only a task run creates the log folder, so before the first run the tree stays empty.
                string logFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Selnevel Electronics\DRAdminTool\TaskLogs");
                // Only *.csv files directly in the folder are listed. A missing folder gives an
                // empty array instead of an exception. Month nodes are created in the order the
                // files come back.
                foreach (string path in Directory.Exists(logFolder) ? Directory.GetFiles(logFolder, "*.csv", SearchOption.TopDirectoryOnly) : new string[0])
                {
                    string fileName = Path.GetFileNameWithoutExtension(path);
                    // The first 10 characters of the name must be digits in yyyyMMddHH form. A
                    // shorter or non-matching name throws, which stops the whole tree build at
                    // that file.
                    DateTime dateTime = DateTime.ParseExact(fileName.Substring(0, 10), "yyyyMMddHH", null);

                    // 年月の表示文字列
                    string yyyymm_str = string.Format(@"{0:D4}/{1:D2}", dateTime.Year, dateTime.Month);
                    {
                        // タイ語の場合は仏暦
                        if (Thread.CurrentThread.CurrentCulture.Name.StartsWith("th"))
                        {
                            // Under a Thai culture the year is shown in the Buddhist era by adding
                            // 543 to the parsed year. Month grouping then matches on this shifted
                            // text.
                            yyyymm_str = string.Format(@"{0:D4}/{1:D2}", dateTime.Year + 543, dateTime.Month);
                        }
                    }

                    // ファイル名から作った場合の表示用文字列
                    string time_str = fileName.Substring(13);

                    // Rootの中を１層目から探す
                    bool isExist = false;
                    // Linear, case-insensitive search of the existing month nodes, so each month
                    // appears once and the file joins the first matching node.
                    foreach (TreeNode childNode in treeView_LogFiles.Nodes[0].Nodes)
                    {
                        if (string.Compare(childNode.Text, yyyymm_str, true) == 0)
                        {
                            isExist = true;

                            TreeNode tn = new TreeNode
                            {
                                Text = time_str,
                                Name = "",
                                Tag = path,
                                ContextMenuStrip = this.contextMenuStrip1,
                            };
                            childNode.Nodes.Add(tn);
                            break;
                        }
                    }

                    // No month node matched, so one is created together with its first file node.
                    // Only file nodes get the context menu, so month nodes offer no Output or
                    // Delete.
                    if (!isExist)
                    {
                        TreeNode tn = new TreeNode
                        {
                            Text = yyyymm_str,
                            Name = "",
                            Tag = "",
                        };
                        this.treeView_LogFiles.Nodes[0].Nodes.Add(tn);

                        TreeNode tn2 = new TreeNode
                        {
                            Text = time_str,
                            Name = "",
                            Tag = path,
                            ContextMenuStrip = this.contextMenuStrip1,
                        };
                        tn.Nodes.Add(tn2);
                    }
                }
                // Expands only the root, leaving each month collapsed.
                this.treeView_LogFiles.Nodes[0].Expand();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                throw ex;
            }
        }

        /// <summary>
        /// リスト初期化
        /// </summary>
        private void InitializeList()
        {
            try
            {
                // カラム項目
                this.listView_Log.Clear();
                this.listView_Log.Columns.Add(Properties.Resources.Task_last_run_time, 150);
                this.listView_Log.Columns.Add(Properties.Resources.IP_address, 150);
                this.listView_Log.Columns.Add(Properties.Resources.IP_address_IPv6, 150);
                this.listView_Log.Columns.Add(Properties.Resources.Scanner_name, 150);
                this.listView_Log.Columns.Add(Properties.Resources.Serial_number, 100);
                this.listView_Log.Columns.Add(Properties.Resources.Task_Executed_numbers, 100);
                this.listView_Log.Columns.Add(Properties.Resources.Result, 300);
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                throw ex;
            }
        }

        /// <summary>
        /// Reads the selected node's file and fills the list with one row per CSV line after the
        /// header.
        /// </summary>
        private void treeView_LogFiles_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                string path = (string)e.Node.Tag;
                // The list is emptied before the path check, so selecting the root or a month node
                // leaves the list blank.
                this.listView_Log.Items.Clear();
                if (path.Length == 0 || !File.Exists(path))
                {
                    return; // cancel
                }
                this.lvwTaskListColumnSorter.SortColumn = 0;
                this.lvwTaskListColumnSorter.Order = SortOrder.Ascending;
                // The file is decoded with the ANSI code page of the current culture rather than a
                // fixed encoding.
                var encoding = Encoding.GetEncoding(System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ANSICodePage);
                using (var reader = new StreamReader(path, encoding))
                {
                    // skip header
                    reader.ReadLine();

                    // 各行の読み込み
                    while (!reader.EndOfStream)
                    {
                        // A plain comma split with no quote handling, so a field that itself
                        // contains a comma shifts the later fields. A line with fewer than nine
                        // fields throws at the index below; the message is shown and the rows
                        // added so far stay.
                        string[] values = reader.ReadLine().Split(',');
                        List<string> stringList = new List<string>();
                        stringList.AddRange(values);

                        // Field order differs from column order: fields 0, 4, 5, 6, 7, 3 and 8
                        // fill the time, IPv4, IPv6, scanner name, serial, executed count and
                        // result columns.
                        ListViewItem lvi = this.listView_Log.Items.Add(stringList[0]);
                        lvi.SubItems.Add(stringList[4]);
                        lvi.SubItems.Add(stringList[5]);
                        lvi.SubItems.Add(stringList[6]);
                        lvi.SubItems.Add(stringList[7]);
                        lvi.SubItems.Add(stringList[3]);
                        lvi.SubItems.Add(stringList[8]);
                    }
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Example: clicking column 2 while column 0 is sorted gives column 2 ascending; clicking
        /// column 2 again gives descending, and a third click gives ascending.
        /// </summary>
        private void listView_Log_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            try
            {
                // Determine if clicked column is already the column that is
                // being sorted.
                if (e.Column == this.lvwTaskListColumnSorter.SortColumn)
                {
                    // Reverse the current sort direction for this column.
                    if (this.lvwTaskListColumnSorter.Order == SortOrder.Ascending)
                    {
                        this.lvwTaskListColumnSorter.Order = SortOrder.Descending;
                    }
                    else
                    {
                        this.lvwTaskListColumnSorter.Order = SortOrder.Ascending;
                    }
                }
                else
                {
                    // Set the column number that is to be sorted; default to ascending.
                    this.lvwTaskListColumnSorter.SortColumn = e.Column;
                    this.lvwTaskListColumnSorter.Order = SortOrder.Ascending;
                }

                // Perform the sort with these new sort options.
                this.listView_Log.Sort();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void outputToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // SelectedNode is set by the right-click handler, so it is the node under the
                // cursor when the menu opened. Clicking empty space leaves it null.
                TreeNode node = this.treeView_LogFiles.SelectedNode;
                if (node == null)
                {
                    return; // cancel
                }

                string path = (string)node.Tag;
                if (path.Length == 0 || !File.Exists(path))
                {
                    // Thrown only to reach the catch below, which logs it and shows its message.
                    throw new FileNotFoundException();
                }

                // The filter text is description|pattern, and the suggested name keeps the log's
                // own file name.
                SaveFileDialog dialog = new SaveFileDialog
                {
                    OverwritePrompt = true,
                    FileName = Path.GetFileName(path),
                    Filter = Properties.Resources.Task_Log_file + @"(*.csv)|*.csv;",
                };

                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return; // cancel
                }

                // Overwrite is passed as true because OverwritePrompt has already asked the user
                // about an existing target.
                File.Copy(path, dialog.FileName, true);
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = this.treeView_LogFiles.SelectedNode;
                if (node == null)
                {
                    return; // cancel
                }

                string path = (string)node.Tag;
                if (path.Length == 0 || !File.Exists(path))
                {
                    throw new FileNotFoundException();
                }

                // 削除確認ダイアログ
                var result = MessageBox.Show(Properties.Resources.MSG_Scanner_remove, Properties.Resources.confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result != DialogResult.Yes)
                {
                    return; // cancel
                }

                // 削除
                File.Delete(path);

                // ツリーから削除
                this.treeView_LogFiles.SelectedNode.Remove();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void treeView_LogFiles_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A right click moves the selection to the node under the cursor, which also fires
                // AfterSelect and loads that file. A click on empty space sets the selection to
                // null.
                this.treeView_LogFiles.SelectedNode = this.treeView_LogFiles.GetNodeAt(e.X, e.Y);
            }
        }

        #region ヘルプボタンイベント

        private void Form_TaskLogsViewer_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            try
            {
                // Cancelling stops the form from entering its built-in context-help mode, and the
                // help page is opened instead.
                e.Cancel = true;
                ZallaRel.ShowHelpUsingBrowser("scantoolwin_028.html");
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components owns the context menu, so disposing it also releases the menu.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The event handlers are wired here. FixedPanel on Panel1 keeps the tree's width when the
        /// form is resized, and the list takes up the change.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.splitContainer2 = new SplitContainer();
            this.treeView_LogFiles = new TreeView();
            this.listView_Log = new ListView();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.outputToolStripMenuItem = new ToolStripMenuItem();
            this.DeleteToolStripMenuItem = new ToolStripMenuItem();
            ((ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.FixedPanel = FixedPanel.Panel1;
            this.splitContainer2.Location = new Point(0, 0);
            this.splitContainer2.Margin = new Padding(4, 4, 4, 4);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.BackColor = SystemColors.Control;
            this.splitContainer2.Panel1.Controls.Add(this.treeView_LogFiles);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.BackColor = SystemColors.Control;
            this.splitContainer2.Panel2.Controls.Add(this.listView_Log);
            this.splitContainer2.Size = new Size(1237, 701);
            this.splitContainer2.SplitterDistance = 214;
            this.splitContainer2.SplitterWidth = 5;
            this.splitContainer2.TabIndex = 3;
            this.splitContainer2.TabStop = false;
            // 
            // treeView_LogFiles
            // 
            this.treeView_LogFiles.Dock = DockStyle.Fill;
            this.treeView_LogFiles.HideSelection = false;
            this.treeView_LogFiles.Location = new Point(0, 0);
            this.treeView_LogFiles.Margin = new Padding(4, 4, 4, 4);
            this.treeView_LogFiles.Name = "treeView_LogFiles";
            this.treeView_LogFiles.Size = new Size(214, 701);
            this.treeView_LogFiles.TabIndex = 0;
            this.treeView_LogFiles.AfterSelect += new TreeViewEventHandler(this.treeView_LogFiles_AfterSelect);
            this.treeView_LogFiles.MouseDown += new MouseEventHandler(this.treeView_LogFiles_MouseDown);
            // 
            // listView_Log
            // 
            this.listView_Log.Dock = DockStyle.Fill;
            this.listView_Log.FullRowSelect = true;
            this.listView_Log.GridLines = true;
            this.listView_Log.HideSelection = false;
            this.listView_Log.Location = new Point(0, 0);
            this.listView_Log.Margin = new Padding(4, 4, 4, 4);
            this.listView_Log.MultiSelect = false;
            this.listView_Log.Name = "listView_Log";
            this.listView_Log.Size = new Size(1018, 701);
            this.listView_Log.TabIndex = 0;
            this.listView_Log.UseCompatibleStateImageBehavior = false;
            this.listView_Log.View = View.Details;
            this.listView_Log.ColumnClick += new ColumnClickEventHandler(this.listView_Log_ColumnClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.outputToolStripMenuItem,
            this.DeleteToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(125, 52);
            // 
            // outputToolStripMenuItem
            // 
            this.outputToolStripMenuItem.Name = "outputToolStripMenuItem";
            this.outputToolStripMenuItem.Size = new Size(124, 24);
            this.outputToolStripMenuItem.Text = "Output";
            this.outputToolStripMenuItem.Click += new EventHandler(this.outputToolStripMenuItem_Click);
            // 
            // DeleteToolStripMenuItem
            // 
            this.DeleteToolStripMenuItem.Name = "DeleteToolStripMenuItem";
            this.DeleteToolStripMenuItem.Size = new Size(124, 24);
            this.DeleteToolStripMenuItem.Text = "Delete";
            this.DeleteToolStripMenuItem.Click += new EventHandler(this.DeleteToolStripMenuItem_Click);
            // 
            // Form_TaskLogsViewer
            // 
            this.AutoScaleDimensions = new SizeF(8F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1237, 701);
            this.Controls.Add(this.splitContainer2);
            this.HelpButton = true;
            this.Margin = new Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(527, 238);
            this.Name = "Form_TaskLogsViewer";
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Form_TaskLogsViewer";
            this.HelpButtonClicked += new CancelEventHandler(this.Form_TaskLogsViewer_HelpButtonClicked);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
