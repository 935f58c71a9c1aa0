/*
 * Shows a scanner settings JSON file for browsing and builds an import request from the top-level
 * sections the user picks. Browsing parses the file into SettingFile and adds one checkbox tree
 * node per top-level property, with all of them checked by default. Selecting a node flattens that
 * section into name and value rows in the list view, with names and coded values localized through
 * a table read from the install folder. OK joins the checked sections into a new JSON object,
 * writes it to a temporary file and stores an UpdateSettingParam that the caller reads after the
 * dialog closes with DialogResult.OK. The tree's node order must match SettingFile's property
 * order, because OK pairs them by index.
 */
using DRScannerAdministrationTool.Param;
using DRScannerAdministrationTool.Properties;
using DRScannerAdministrationTool.Utility;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace DRScannerAdministrationTool.UI
{
    /// <summary>
    /// Modal dialog: after it closes with DialogResult.OK, the caller takes the import request from
    /// SettingParam.
    /// </summary>
    public class Form_ImportScannerSetting : Form
    {
        /// <summary>
        /// Designer component container, released in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox textBox_FileName;
        private System.Windows.Forms.Button button_Browse;
        private System.Windows.Forms.Label label_FileName;
        private System.Windows.Forms.Button button_SelectAll;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Label label_Params;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Left pane: one checkable node per top-level property of SettingFile, in file order. Text
        /// holds the localized label and Tag holds the raw property name.
        /// </summary>
        private System.Windows.Forms.TreeView treeView1;
        /// <summary>
        /// Right pane in Details view: rows of the section selected in the tree, with columns added
        /// in the constructor rather than the designer.
        /// </summary>
        private System.Windows.Forms.ListView listView1;

        /// <summary>
        /// Parsed content of the chosen file. It is emptied on each browse, and its top-level
        /// properties line up one to one with treeView1.Nodes.
        /// </summary>
        private JObject SettingFile;
        private DRScannerAdministrationTool.Param.UpdateSettingParam _SettingParam;
        /// <summary>
        /// State of the select-all toggle button, not a record of each node's checkbox. Checking a
        /// single node by hand does not change it.
        /// </summary>
        private Boolean isChecked;
        /// <summary>
        /// Localization table keyed by upper-case identifiers. It is null when the install file
        /// could not be read, in which case keys are shown as they are.
        /// </summary>
        private JToken LocalizeFileObj;

        /// <summary>
        /// Import request built by Button_OK_Click. Until then it holds an empty
        /// UpdateSettingParam, so reading it never gives null.
        /// </summary>
        public Param.UpdateSettingParam SettingParam
        {
            get => _SettingParam;

            set => _SettingParam = value;
        }

        /// <summary>
        /// Sets the initial state: OK is disabled until a file is chosen, the file name box is
        /// read-only, and the JSON containers are empty but not null.
        /// </summary>
        public Form_ImportScannerSetting()
        {
            this.InitializeComponent();

            // List columns use resource text for the item and setting headers, 100 pixels each.
            this.listView1.Columns.Add(Resources.Item, 100);
            this.listView1.Columns.Add(Resources.setting, 100);
            this.isChecked = false;
            this.button_OK.Enabled = false;
            this.textBox_FileName.ReadOnly = true;
            this.SettingFile = new JObject();
            this.SettingParam = new UpdateSettingParam();
            this.LocalizeFileObj = new JObject();

            // Control captions and the font come from resources. The localization table is then
            // loaded after the placeholder JObject set above.
            InitializeLocalize();
            // Replaces the empty placeholder. If loading fails this becomes null, and
            // ConvertToDisplayString then falls back to the raw key.
            this.LocalizeFileObj = this.GetLocalizeListFromInstall();

        }

        /// <summary>
        /// Overwrites the designer's literal captions with resource strings and applies the
        /// application-wide UI font.
        /// </summary>
        void InitializeLocalize()
        {
            this.Font = Program.UIFont;
            this.Text = Resources.Import_scanner_settings;
            this.label_FileName.Text = Resources.File_name1;
            this.label_Params.Text = Resources.Scanner_Setting;
            this.button_Browse.Text = Resources.Reference;
            this.button_SelectAll.Text = Resources.Check_Select_All;
            this.button_OK.Text = Resources.OK;
            this.button_Cancel.Text = Resources.Cancel;
        }

        /// <summary>
        /// Lets the user pick a JSON file, resets the dialog, and fills the tree with the file's
        /// top-level property names. Parse errors are logged and shown, and leave the tree empty.
        /// </summary>
        private void Button_Browse_Click(object sender, EventArgs e)
        {
            try
            {
                Program.WriteLogOperation(MethodBase.GetCurrentMethod().Name);

                // Only *.json files are offered, starting at the C: drive.
                OpenFileDialog ofd = new OpenFileDialog()
                {
                    Title = Resources.File_selection,
                    Filter = Resources.JSON_file + "(*.json)|*.json;",
                    InitialDirectory = @"C:",
                };

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // Clears everything from a previously loaded file first, so the tree, list and
                    // SettingFile cannot mix contents from two files.
                    this.treeView1.Nodes.Clear();
                    this.listView1.Items.Clear();
                    this.SettingFile.RemoveAll();
                    // Resets the toggle so that the select-all pass below always checks every
                    // node.
                    this.isChecked = false;
                    this.textBox_FileName.Text = ofd.FileName;
                    // OK is enabled as soon as a path is set, before the file has been parsed.
                    this.button_OK.Enabled = !string.IsNullOrWhiteSpace(this.textBox_FileName.Text);

                    // The reader is disposed when the using block ends, including on the early
                    // return in the inner catch.
                    using (StreamReader sr = System.IO.File.OpenText(ofd.FileName))
                    {
                        string jsonFile = sr.ReadToEnd();
                        try
                        {
                            // JObject.Parse throws if the text is not a JSON object, for example a
                            // top-level array. The exception goes to the inner catch.
                            SettingFile = JObject.Parse(jsonFile);

                            if (SettingFile == null)
                            {
                                Program.WriteLogError("Form_ImportScannerSetting Button_Browse_Click JObject.Parse null");
                                throw new InvalidDataException();
                            }

                            // Children of a JObject are its JProperty entries, so the cast below
                            // holds. Node i is created for property i, which keeps the two lists
                            // aligned by index.
                            var settingFileArray = SettingFile.Children().ToList();

                            for (int i = 0; i < settingFileArray.Count; i++)
                            {
                                var item = (JProperty)settingFileArray[i];
                                var node = this.treeView1.Nodes.Add(this.ConvertToDisplayString(item.Name));
                                // The raw name goes in Tag so that AfterSelect can index
                                // SettingFile even though Text shows the localized label.
                                node.Tag = item.Name;
                            }
                        }
                        catch (Exception ex)
                        {
                            // On a parse failure the error is logged and shown, and the method
                            // returns, so the select-all pass below is skipped.
                            Program.WriteLogException(ex);
                            MessageBox.Show(ex.Message);
                            return;
                        }

                        // Selects the first section so its rows show straight away, because
                        // AfterSelect fires on this assignment.
                        if (treeView1.Nodes.Count > 0)
                        {
                            treeView1.SelectedNode = treeView1.Nodes[0];
                            treeView1.Focus();
                            // Same toggle as Button_SelectAll_Click. Since isChecked was reset to
                            // false, every node ends up checked and the button offers Deselect
                            // All.
                            bool chk;
                            chk = isChecked;
                            for (int i = 0; i < treeView1.Nodes.Count; i++)
                            {
                                treeView1.Nodes[i].Checked = !chk;
                            }

                            isChecked = !chk;
                            button_SelectAll.Text = isChecked ? Resources.Check_Deselect_All : Resources.Check_Select_All;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the list for the node just selected by looking up its raw property name in
        /// SettingFile and flattening that section.
        /// </summary>
        private void TreeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                this.listView1.Items.Clear();
                // Groups are cleared as well, so AddToListVIewItems does not assign new rows to a
                // group left from an earlier section.
                this.listView1.Groups.Clear();

                // Tag holds the raw property name. For example, a node labelled by localization
                // for "timezone" still carries "timezone" here.
                string key = (string)this.treeView1.SelectedNode.Tag;

                this.AddToListViewObjectItems(this.SettingFile[key]);
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Flattens one JSON object into list rows. Nested objects are walked in place without a
        /// heading, arrays go to AddToListViewArrayItems, and scalars become one row each with a
        /// localized name and value.
        /// </summary>
        private void AddToListViewObjectItems(JToken jToken)
        {
            try
            {
                // Each child is cast to JProperty. If a cast or lookup throws, the catch below
                // logs it and the remaining children of this token are not shown.
                for (int i = 0; i < jToken.Count(); i++)
                {
                    var item = (JProperty)jToken.ElementAt(i);

                    // Recursion adds nested rows to the same flat list. For example, {"a":{"b":1}}
                    // shows a single row for b.
                    switch (item.Value.Type)
                    {
                        case JTokenType.Object:
                            this.AddToListViewObjectItems(item.Value);
                            break;
                        case JTokenType.Array:
                            this.AddToListViewArrayItems(item.Value, item.Name);
                            break;
                        default:
                            var value = item.Value.ToString();
                            var name = item.Name;
                            // jToken.Path is the parent object's path, so
                            // ConvertValueToDisplayString picks its mapping by the containing
                            // section together with the key. For example, key "dst" under
                            // "timezone" has path "timezone".
                            value = this.ConvertValueToDisplayString(this.LocalizeFileObj, jToken.Path, item.Name, value);
                            // Inside SNMP user and community entries, short JSON keys are replaced
                            // with descriptive localization keys before lookup. For example,
                            // "auth_pass" is shown using the text for AUTH_PASSWORD.
                            if (item.Path.Contains("snmp/users.info[") || item.Path.Contains("['snmp/users']"))
                            {
                                switch (name)
                                {
                                    case "auth":
                                        name = this.ConvertToDisplayString("AUTH_ALGORITHM");
                                        break;
                                    case "auth_pass":
                                        name = this.ConvertToDisplayString("AUTH_PASSWORD");
                                        break;
                                    case "encr":
                                        name = this.ConvertToDisplayString("ENC_ALGORITHM");
                                        break;
                                    case "encr_pass":
                                        name = this.ConvertToDisplayString("ENC_PASSWORD");
                                        break;
                                    case "mib":
                                        name = this.ConvertToDisplayString("MIB_ACCESS_RESTRICT");
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else if (item.Path.Contains("snmp/communities.info[") || item.Path.Contains("['snmp/communities']"))
                            {
                                // Community entries rename host, name and mib. Keys not matched
                                // here keep their raw name.
                                switch (name)
                                {
                                    case "host":
                                        name = this.ConvertToDisplayString("HOST_FILTERING");
                                        break;
                                    case "name":
                                        name = this.ConvertToDisplayString("COMMUNITY_NAME");
                                        break;
                                    case "mib":
                                        name = this.ConvertToDisplayString("MIB_ACCESS_RESTRICT");
                                        break;

                                    default:
                                        break;
                                }
                            }

                            // The name is passed through the localization lookup again inside
                            // AddToListVIewItems.
                            this.AddToListVIewItems(name, value);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// Lists array elements as rows. Nested arrays and objects are flattened through
        /// AddToListViewObjectItems, and scalar elements become one row each.
        /// </summary>
        private void AddToListViewArrayItems(JToken jToken, String name)
        {
            try
            {
                // The caller passes only tokens of type Array, so this cast matches that call.
                var jarr = (JArray)jToken;

                for (int i = 0; i < jarr.Count; i++)
                {
                    switch (jarr[i].Type)
                    {
                        case JTokenType.Array:
                        case JTokenType.Object:
                            // A nested array goes to the object walker as well, which casts its
                            // children to JProperty. Any exception there is caught and logged
                            // inside that walker.
                            this.AddToListViewObjectItems(jarr[i]);
                            break;

                        default:
                            // Only the first element carries the array's name, and later elements
                            // get an empty name. For example, "hosts": ["a","b"] gives the
                            // ACCEPTED_HOSTS_LIST label with "a", then a blank name with "b".
                            string rowName = i == 0 ? name : "";
                            // The "traps" and "hosts" arrays are shown under dedicated
                            // localization keys. Any other array name is looked up as it is.
                            if (rowName == "traps")
                            {
                                rowName = this.ConvertToDisplayString("TRAP_DESTINATION");
                            }
                            else if (rowName == "hosts")
                            {
                                rowName = this.ConvertToDisplayString("ACCEPTED_HOSTS_LIST");
                            }
                            else
                            {
                                rowName = this.ConvertToDisplayString(rowName);
                            }
                            // Scalar elements are shown with JToken.ToString, so strings appear
                            // without JSON quotes.
                            this.AddToListVIewItems(rowName, jarr[i].ToString());
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// Adds one row with a localized name and value. If the list has groups, the row goes into
        /// the last group. Errors are logged without a message box.
        /// </summary>
        private void AddToListVIewItems(String name, String value)
        {
            try
            {
                // Add returns the new ListViewItem, so the value is placed in its second column.
                this.listView1.Items.Add(this.ConvertToDisplayString(name)).SubItems.Add(value);

                // The group check matters because Items.Count - 1 indexes the row just added, and
                // Groups[Count - 1] needs at least one group.
                if (this.listView1.Groups.Count > 0)
                {
                    this.listView1.Items[this.listView1.Items.Count - 1].Group = listView1.Groups[this.listView1.Groups.Count - 1];
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }
        }

        /// <summary>
        /// Checks or unchecks every tree node in one pass and flips the button caption. With no
        /// nodes loaded it does nothing.
        /// </summary>
        private void Button_SelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                if (treeView1.Nodes.Count < 1)
                {
                    return;
                }

                // Uses the saved toggle state, not the nodes' current checkboxes. After some nodes
                // were toggled by hand, a click still sets all of them to !isChecked.
                bool chk;
                chk = this.isChecked;
                for (var i = 0; i < treeView1.Nodes.Count; i++)
                {
                    treeView1.Nodes[i].Checked = !chk;
                }
                this.isChecked = !chk;
                this.button_SelectAll.Text = this.isChecked ? Resources.Check_Deselect_All : Resources.Check_Select_All;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Builds the import request from the checked sections. It warns and returns if none are
        /// checked. On success it stores the request in SettingParam and closes the modal dialog by
        /// setting DialogResult.
        /// </summary>
        private void Button_OK_Click(object sender, EventArgs e)
        {
            try
            {
                Program.WriteLogOperation(MethodBase.GetCurrentMethod().Name);

                UpdateSettingParam uParam;

                {
                    // The scoped block only checks that at least one node is checked. The message
                    // box is shown and the dialog stays open otherwise.
                    var bIsChecked = false;

                    for (int i = 0; i < treeView1.Nodes.Count; i++)
                    {
                        if (treeView1.Nodes[i].Checked == true)
                        {
                            bIsChecked = true;
                            break;
                        }
                    }

                    if (!bIsChecked)
                    {
                        string strMessage = Resources.No_items_selected_to_import;
                        string strTitle = Resources.confirmation;
                        System.Windows.Forms.MessageBox.Show(strMessage, strTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        return;
                    }
                }

                // Property i is taken when node i is checked. This relies on the index alignment
                // set up in Button_Browse_Click.
                var checkedList = new System.Collections.Generic.List<JToken>();
                var settingFileArray = SettingFile.Children().ToList();
                for (var i = 0; i < settingFileArray.Count; i++)
                {
                    if (treeView1.Nodes[i].Checked)
                    {
                        checkedList.Add(settingFileArray[i]);
                    }
                }

                // The object is rebuilt by text. Each JProperty.ToString gives a "name": value
                // fragment, and commas are added between fragments. For example, two checked
                // sections give "{\r\n\"a\": 1,\"b\": 2\r\n}".
                var jsonFile = "{\r\n";

                for (var i = 0; i < checkedList.Count; i++)
                {
                    jsonFile += checkedList[i].ToString();
                    // No comma is added after the last fragment or after a fragment that already
                    // ends with one.
                    if (i < checkedList.Count - 1 && !jsonFile.EndsWith(","))
                    {
                        jsonFile += ",";
                    }
                }

                jsonFile += "\r\n}";
                // Reparsing checks that the joined text is a valid object, and it also gives the
                // indented form written to the file below.
                var jobj = JObject.Parse(jsonFile);

                // The selection is written to a new temporary .json file. Its directory later
                // becomes FolderPath.
                var fileName = Dir.CreateTempFileName(".json");
                System.IO.File.WriteAllText(fileName, jobj.ToString());

                // RequestBody carries the joined text as built, while the file holds the
                // reformatted jobj.ToString() output. The password is left empty.
                uParam = new UpdateSettingParam()
                {
                    ProcessName = Resources.Import_scanner_settings,
                    ProcessType = PROCESS_TYPE.IMPORT_SCANNER_SETTING,
                    FileName = fileName,
                    RequestBody = jsonFile,
                    UpdateType = DRScannerAdministrationTool.ResAgentClient.UPDATETYPE.SETTINGFILE,
                    UpdateSubTypeForSettingsFile = DRScannerAdministrationTool.ResAgentClient.UPDATESUBTYPE_SETTING_FILE.SCANNER_SETTING,
                    Password = ""
                };

                // FolderPath is derived from the temp file path just created, so it always names
                // the directory holding the written file.
                uParam.FolderPath = System.IO.Path.GetDirectoryName(uParam.FileName);
                uParam.ParamList = new System.Collections.Generic.List<string>();
                // ParamList records the node Text, which is the localized label, not the raw
                // property name in Tag.
                for (var i = 0; i < treeView1.Nodes.Count; i++)
                {
                    if (treeView1.Nodes[i].Checked == true)
                    {
                        uParam.ParamList.Add(treeView1.Nodes[i].Text);
                    }

                }

                // The request is published before DialogResult is set, so the caller reads the
                // finished request once ShowDialog returns OK.
                this.SettingParam = uParam;

                // Setting DialogResult on a modal form closes it. A failure anywhere above leaves
                // the dialog open and SettingParam unchanged.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Logs the operation and closes the form. The designer also sets this button's
        /// DialogResult to Cancel.
        /// </summary>
        private void Button_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                Program.WriteLogOperation(MethodBase.GetCurrentMethod().Name);

                this.Close();
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Handles the title-bar help button by opening a help page in the browser instead of using
        /// Windows Forms' built-in help.
        /// </summary>
        private void Form_ImportScannerSetting_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            try
            {
                // Cancelling the event stops the default context-help cursor mode.
                e.Cancel = true;
                ZallaRel.ShowHelpUsingBrowser("scantoolwin_022.html");
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Chooses a localization file from the current culture name and parses it from a fixed
        /// subfolder of Program Files. Any failure is logged and null is returned.
        /// </summary>
        private JToken GetLocalizeListFromInstall()
        {
            JToken jToken = null;

            try
            {
                string strFile = "D19_loc_en.json";
                // Prefix matching covers regional variants. For example, "de-AT" and "de-DE" both
                // load the German file.
                string cname = Thread.CurrentThread.CurrentCulture.Name;

                if (cname.StartsWith("de"))
                {
                    strFile = "D19_loc_de.json";
                }
                else if (cname.StartsWith("es"))
                {
                    strFile = "D19_loc_es.json";
                }
                else if (cname.StartsWith("fr"))
                {
                    strFile = "D19_loc_fr.json";
                }
                else if (cname.StartsWith("it"))
                {
                    strFile = "D19_loc_it.json";
                }
                else if (cname.StartsWith("ja"))
                {
                    strFile = "D19_loc_ja.json";
                }
                else if (cname.StartsWith("ko"))
                {
                    strFile = "D19_loc_ko.json";
                }
                else if (cname.StartsWith("nl"))
                {
                    strFile = "D19_loc_nl.json";
                }
                else if (cname.StartsWith("pt"))
                {
                    strFile = "D19_loc_pt.json";
                }
                else if (cname.StartsWith("ru"))
                {
                    strFile = "D19_loc_ru.json";
                }
                else if (cname.StartsWith("th"))
                {
                    strFile = "D19_loc_th.json";
                }
                else if (cname.StartsWith("tr"))
                {
                    strFile = "D19_loc_tr.json";
                }
                else if (cname.StartsWith("vi"))
                {
                    strFile = "D19_loc_vi.json";
                }
                else if (cname.StartsWith("zh-CN"))
                {
                    // Chinese is matched on the full culture name. Any other Chinese culture, or
                    // any culture not listed here, falls through to the English file.
                    strFile = "D19_loc_zh-CN.json";
                }
                else if (cname.StartsWith("zh-TW"))
                {
                    strFile = "D19_loc_zh-TW.json";
                }
                else
                {
                    strFile = "D19_loc_en.json";
                }

                // The path is built from the Program Files special folder, so it follows that
                // folder's location on the machine running the tool.
                string fileName = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"Selnevel Electronics\DRScannerAdministrationTool\ScannerLoc", strFile);
                // A missing file or invalid JSON throws here, and the catch leaves jToken null.
                jToken = JObject.Parse(System.IO.File.ReadAllText(fileName));

                // A null parse result is logged and converted into an exception, so the method
                // returns null in that case as well.
                if (jToken == null)
                {
                    Program.WriteLogError(String.Format("GetLocalizeListFromInstall JObject.Parse null file = {0}", fileName));
                    throw new OutOfMemoryException();
                }
            }
            catch (Exception ex)
            {
                Program.WriteLogException(ex);
            }

            // The caller stores the result in LocalizeFileObj, where null means localization is
            // off.
            return jToken;
        }

        /// <summary>
        /// Looks up the upper-cased key in the localization table and returns the entry's text. It
        /// returns the key unchanged when the table is null, the key is absent, or the lookup
        /// throws.
        /// </summary>
        private string ConvertToDisplayString(string Key)
        {
            string strValue = Key;

            if (LocalizeFileObj != null)
            {

                try
                {
                    // The key is upper-cased in an invariant way, so "hosts" and "HOSTS" find the
                    // same entry. A null key throws here and is logged, and the method then
                    // returns null.
                    JToken jvalue = LocalizeFileObj[Key.ToUpperInvariant()];
                    if (jvalue != null)
                    {
                        strValue = jvalue.ToString();
                    }
                }
                catch (Exception ex)
                {
                    Program.WriteLogException(ex);
                }
            }

            return strValue;
        }

        /// <summary>
        /// Maps a coded scalar to display text using the parent object path and the key. It masks
        /// secrets with asterisks and returns the raw value for any section, key or code not
        /// handled here.
        /// </summary>
        private string ConvertValueToDisplayString(JToken jLocalize, string Path, string key, string val)
        {
            string strValue = val;

            try
            {

                // For the access, buzzer and power sections every key is mapped, so any value
                // outside the listed codes becomes the fallback label. In access, for example, "0"
                // and "7" both show PROHIBITION.
                if (Path == "access")
                {
                    switch (val)
                    {
                        case "1":
                            strValue = ConvertToDisplayString("READ_ONLY");
                            break;
                        case "2":
                            strValue = ConvertToDisplayString("READ_WRITE");
                            break;
                        default:
                            strValue = ConvertToDisplayString("PROHIBITION");
                            break;
                    }
                }
                else if (Path == "buzzer")
                {
                    switch (val)
                    {
                        case "1":
                            strValue = ConvertToDisplayString("ERROR_TIMING");
                            break;
                        case "2":
                            strValue = ConvertToDisplayString("ERROR_OPERATION_TIMING");
                            break;
                        default:
                            strValue = ConvertToDisplayString("OFF");
                            break;
                    }
                }
                else if (Path == "date")
                {
                    // Only the "format" key of the date section is mapped, with "1" and "2" as
                    // explicit codes. Any other value, including an empty one, shows YYYYMMDD.
                    if (key == "format")
                    {
                        switch (val)
                        {
                            case "1":
                                strValue = ConvertToDisplayString("MMDDYYYY");
                                break;
                            case "2":
                                strValue = ConvertToDisplayString("DDMMYYYY");
                                break;
                            default:
                                strValue = ConvertToDisplayString("YYYYMMDD");
                                break;
                        }
                    }
                }
                else if (Path == "panel/language" || Path == "['panel/language']")
                {
                    // Numeric language codes 0 to 13 map to language names. Code "12" and any
                    // unknown code are returned as given.
                    if (key == "lang")
                    {
                        switch (val)
                        {
                            case "0":
                                strValue = ConvertToDisplayString("ENGLISH");
                                break;
                            case "1":
                                strValue = ConvertToDisplayString("JAPANESE");
                                break;
                            case "2":
                                strValue = ConvertToDisplayString("FRENCH");
                                break;
                            case "3":
                                strValue = ConvertToDisplayString("ITALIAN");
                                break;
                            case "4":
                                strValue = ConvertToDisplayString("RUSSIAN");
                                break;
                            case "5":
                                strValue = ConvertToDisplayString("TURKISH");
                                break;
                            case "6":
                                strValue = ConvertToDisplayString("SPANISH");
                                break;
                            case "7":
                                strValue = ConvertToDisplayString("GERMAN");
                                break;
                            case "8":
                                strValue = ConvertToDisplayString("DUTCH");
                                break;
                            case "9":
                                strValue = ConvertToDisplayString("CHINESE_SIMPLIFIED");
                                break;
                            case "10":
                                strValue = ConvertToDisplayString("CHINESE_TRADITIONAL");
                                break;
                            case "11":
                                strValue = ConvertToDisplayString("KOREAN");
                                break;
                            case "12":
                                strValue = val;
                                break;
                            case "13":
                                strValue = ConvertToDisplayString("PORTUGUESE");
                                break;
                            default:
                                break;
                        }
                    }
                }
                else if (Path == "password")
                {
                    // The password section hides its password value with a fixed-length mask, so
                    // the row does not reveal the secret or its length.
                    if (key == "password")
                    {
                        strValue = "********************";
                    }
                }
                else if (Path == "mdns" || Path == "pin" || Path == "restriction")
                {
                    // mdns, pin and restriction share the 1/0 to ON/OFF mapping. A "pin" key is
                    // then masked even if it was just mapped.
                    switch (val)
                    {
                        case "1":
                            strValue = ConvertToDisplayString("ON");
                            break;
                        case "0":
                            strValue = ConvertToDisplayString("OFF");
                            break;
                        default:
                            break;
                    }

                    if (key == "pin")
                    {
                        strValue = "********************";
                    }
                }
                else if (Path == "power")
                {
                    // Only the value "240" has its own label here. Every other power value,
                    // including other numbers, shows OFF.
                    if (val == "240")
                    {
                        strValue = ConvertToDisplayString("4_HOURS_LATER");
                    }
                    else
                    {
                        strValue = ConvertToDisplayString("OFF");
                    }
                }
                else if (Path == "server/cot_admin" || Path == "['server/cot_admin']")
                {
                    // Maps the on/off flags of the server/cot_admin section and masks its
                    // password. Other keys in this section are returned as given.
                    if (key == "enable" || key == "ssl")
                    {
                        switch (val)
                        {
                            case "1":
                                strValue = ConvertToDisplayString("ON");
                                break;
                            case "0":
                                strValue = ConvertToDisplayString("OFF");
                                break;
                            default:
                                break;
                        }
                    }
                    else if (key == "password")
                    {
                        strValue = "********************";
                    }
                }
                else if (Path == "server/mail" || Path == "['server/mail']")
                {
                    // Mail type is an on/off flag. Protocol maps "1" and "2" to their labels, and
                    // any other value falls back to SMTP.
                    if (key == "type")
                    {
                        switch (val)
                        {
                            case "1":
                                strValue = ConvertToDisplayString("ON");
                                break;
                            case "0":
                                strValue = ConvertToDisplayString("OFF");
                                break;
                            default:
                                break;
                        }
                    }
                    if (key == "protocol")
                    {
                        switch (val)
                        {
                            case "1":
                                strValue = ConvertToDisplayString("SMTPS");
                                break;
                            case "2":
                                strValue = ConvertToDisplayString("STARTTLS");
                                break;
                            default:
                                strValue = ConvertToDisplayString("SMTP");
                                break;
                        }
                    }
                }
                else if (Path == "server/ntp" || Path == "['server/ntp']")
                {
                    if (key == "enable" || key == "sync")
                    {
                        switch (val)
                        {
                            case "1":
                                strValue = ConvertToDisplayString("ON");
                                break;
                            case "0":
                                strValue = ConvertToDisplayString("OFF");
                                break;
                            default:
                                break;
                        }
                    }
                }
                else if (Path == "snmp")
                {
                    if (key == "enable" || key == "v1" || key == "v3" || key == "trap")
                    {
                        switch (val)
                        {
                            case "1":
                                strValue = ConvertToDisplayString("ON");
                                break;
                            case "0":
                                strValue = ConvertToDisplayString("OFF");
                                break;
                            default:
                                break;
                        }
                    }
                }
                else if (Path.Contains("snmp/users.info[") || Path.Contains("['snmp/users']"))
                {
                    // In SNMP user entries the trap, mib, auth and encr codes are mapped, and both
                    // pass keys are masked. These are the same keys that AddToListViewObjectItems
                    // renames.
                    if (key == "trap")
                    {
                        switch (val)
                        {
                            case "1":
                                strValue = ConvertToDisplayString("ON");
                                break;
                            case "0":
                                strValue = ConvertToDisplayString("OFF");
                                break;
                            default:
                                break;
                        }
                    }
                    else if (key == "auth_pass" || key == "encr_pass")
                    {
                        strValue = "********************";
                    }
                    else if (key == "mib")
                    {
                        switch (val)
                        {
                            case "1":
                                strValue = ConvertToDisplayString("READ_WRITE");
                                break;
                            case "0":
                                strValue = ConvertToDisplayString("READ_ONLY");
                                break;
                            default:
                                break;
                        }
                    }
                    else if (key == "auth")
                    {
                        switch (val)
                        {
                            case "1":
                                strValue = ConvertToDisplayString("SHA1");
                                break;
                            case "0":
                                strValue = ConvertToDisplayString("MD5");
                                break;
                            default:
                                break;
                        }
                    }
                    else if (key == "encr")
                    {
                        switch (val)
                        {
                            case "1":
                                strValue = ConvertToDisplayString("AES");
                                break;
                            case "0":
                                strValue = ConvertToDisplayString("DES");
                                break;
                            default:
                                break;
                        }
                    }
                }
                else if (Path.Contains("snmp/communities.info[") || Path.Contains("['snmp/communities']"))
                {
                    // Community entries map trap, host and mib flags. Note that mib "1" means
                    // READ_WRITE here, unlike access "1", which means READ_ONLY.
                    if (key == "trap")
                    {
                        switch (val)
                        {
                            case "1":
                                strValue = ConvertToDisplayString("ON");
                                break;
                            case "0":
                                strValue = ConvertToDisplayString("OFF");
                                break;
                            default:
                                break;
                        }
                    }
                    else if (key == "host")
                    {
                        switch (val)
                        {
                            case "1":
                                strValue = ConvertToDisplayString("LISTED_HOSTS");
                                break;
                            case "0":
                                strValue = ConvertToDisplayString("ALL_HOSTS");
                                break;
                            default:
                                break;
                        }
                    }
                    else if (key == "mib")
                    {
                        switch (val)
                        {
                            case "1":
                                strValue = ConvertToDisplayString("READ_WRITE");
                                break;
                            case "0":
                                strValue = ConvertToDisplayString("READ_ONLY");
                                break;
                            default:
                                break;
                        }
                    }
                }
                else if (Path == "timezone")
                {
                    // Timezone daylight-saving keys share one mapping for start and end. Weekdays
                    // run from 0 as Sunday, months from 1 as January, and week ordinals from 1 to
                    // 5.
                    if (key == "dst")
                    {
                        switch (val)
                        {
                            case "1":
                                strValue = ConvertToDisplayString("ON");
                                break;
                            case "0":
                                strValue = ConvertToDisplayString("OFF");
                                break;
                            default:
                                break;
                        }
                    }
                    else if (key == "enddayofweek" || key == "startdayofweek")
                    {
                        // For example, startdayofweek "3" shows the WEDNESDAY text, and "7" is
                        // returned as given.
                        switch (val)
                        {
                            case "0":
                                strValue = ConvertToDisplayString("SUNDAY");
                                break;
                            case "1":
                                strValue = ConvertToDisplayString("MONDAY");
                                break;
                            case "2":
                                strValue = ConvertToDisplayString("TUESDAY");
                                break;
                            case "3":
                                strValue = ConvertToDisplayString("WEDNESDAY");
                                break;
                            case "4":
                                strValue = ConvertToDisplayString("THURSDAY");
                                break;
                            case "5":
                                strValue = ConvertToDisplayString("FRIDAY");
                                break;
                            case "6":
                                strValue = ConvertToDisplayString("SATURDAY");
                                break;
                            default:
                                break;
                        }
                    }
                    else if (key == "endmonth" || key == "startmonth")
                    {
                        // Months 1 to 12 are mapped. A value such as "0" or "13" is returned
                        // unchanged.
                        switch (val)
                        {
                            case "1":
                                strValue = ConvertToDisplayString("JANUARY");
                                break;
                            case "2":
                                strValue = ConvertToDisplayString("FEBRUARY");
                                break;
                            case "3":
                                strValue = ConvertToDisplayString("MARCH");
                                break;
                            case "4":
                                strValue = ConvertToDisplayString("APRIL");
                                break;
                            case "5":
                                strValue = ConvertToDisplayString("MAY");
                                break;
                            case "6":
                                strValue = ConvertToDisplayString("JUNE");
                                break;
                            case "7":
                                strValue = ConvertToDisplayString("JULY");
                                break;
                            case "8":
                                strValue = ConvertToDisplayString("AUGUST");
                                break;
                            case "9":
                                strValue = ConvertToDisplayString("SEPTEMBER");
                                break;
                            case "10":
                                strValue = ConvertToDisplayString("OCTORBER");
                                break;
                            case "11":
                                strValue = ConvertToDisplayString("NOVEMBER");
                                break;
                            case "12":
                                strValue = ConvertToDisplayString("DECEMBER");
                                break;
                            default:
                                break;
                        }
                    }
                    else if (key == "endnum" || key == "startnum")
                    {
                        switch (val)
                        {
                            case "1":
                                strValue = ConvertToDisplayString("1ST_WEEK");
                                break;
                            case "2":
                                strValue = ConvertToDisplayString("2ND_WEEK");
                                break;
                            case "3":
                                strValue = ConvertToDisplayString("3RD_WEEK");
                                break;
                            case "4":
                                strValue = ConvertToDisplayString("4TH_WEEK");
                                break;
                            case "5":
                                strValue = ConvertToDisplayString("5TH_WEEK");
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed lookup is logged, and the value as computed so far is returned, which
                // is the raw value unless a branch had already replaced it.
                Program.WriteLogException(ex);
            }

            return strValue;
        }

        /// <summary>
        /// Standard form disposal: designer components are disposed only on an explicit dispose,
        /// then the base form releases its handles and controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the tree and list share a two-column table split 50/50, and the form is
        /// a fixed, centered dialog with a help button. OK and Cancel are the form's Accept and
        /// Cancel buttons. Captions set here are replaced by InitializeLocalize.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox_FileName = new System.Windows.Forms.TextBox();
            this.button_Browse = new System.Windows.Forms.Button();
            this.label_FileName = new System.Windows.Forms.Label();
            this.button_SelectAll = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.label_Params = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.listView1 = new System.Windows.Forms.ListView();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox_FileName
            // 
            this.textBox_FileName.Location = new System.Drawing.Point(14, 27);
            this.textBox_FileName.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_FileName.MaxLength = 260;
            this.textBox_FileName.Name = "textBox_FileName";
            this.textBox_FileName.ReadOnly = true;
            this.textBox_FileName.Size = new System.Drawing.Size(523, 27);
            this.textBox_FileName.TabIndex = 1;
            this.textBox_FileName.TabStop = false;
            // 
            // button_Browse
            // 
            this.button_Browse.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.button_Browse.Location = new System.Drawing.Point(543, 27);
            this.button_Browse.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_Browse.Name = "button_Browse";
            this.button_Browse.Size = new System.Drawing.Size(142, 25);
            this.button_Browse.TabIndex = 2;
            this.button_Browse.Text = "ファイルの選択";
            this.button_Browse.UseVisualStyleBackColor = true;
            this.button_Browse.Click += new System.EventHandler(this.Button_Browse_Click);
            // 
            // label_FileName
            // 
            this.label_FileName.AutoSize = true;
            this.label_FileName.Location = new System.Drawing.Point(11, 9);
            this.label_FileName.Name = "label_FileName";
            this.label_FileName.Size = new System.Drawing.Size(107, 20);
            this.label_FileName.TabIndex = 0;
            this.label_FileName.Text = "ファイルを選択：";
            // 
            // button_SelectAll
            // 
            this.button_SelectAll.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.button_SelectAll.Location = new System.Drawing.Point(543, 80);
            this.button_SelectAll.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_SelectAll.Name = "button_SelectAll";
            this.button_SelectAll.Size = new System.Drawing.Size(142, 25);
            this.button_SelectAll.TabIndex = 5;
            this.button_SelectAll.Text = "全選択 / 選択解除";
            this.button_SelectAll.UseVisualStyleBackColor = true;
            this.button_SelectAll.Click += new System.EventHandler(this.Button_SelectAll_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(543, 404);
            this.button_Cancel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(142, 25);
            this.button_Cancel.TabIndex = 7;
            this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.Button_Cancel_Click);
            // 
            // button_OK
            // 
            this.button_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_OK.Location = new System.Drawing.Point(543, 109);
            this.button_OK.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(142, 25);
            this.button_OK.TabIndex = 6;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.Button_OK_Click);
            // 
            // label_Params
            // 
            this.label_Params.AutoSize = true;
            this.label_Params.Location = new System.Drawing.Point(11, 60);
            this.label_Params.Name = "label_Params";
            this.label_Params.Size = new System.Drawing.Size(54, 20);
            this.label_Params.TabIndex = 3;
            this.label_Params.Text = "設定：";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.treeView1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.listView1, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(14, 80);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(523, 349);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // treeView1
            // 
            this.treeView1.CheckBoxes = true;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.HideSelection = false;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(258, 349);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeView1_AfterSelect);
            // 
            // listView1
            // 
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(261, 0);
            this.listView1.Margin = new System.Windows.Forms.Padding(0);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(262, 349);
            this.listView1.TabIndex = 1;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // Form_ImportScannerSetting
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(693, 438);
            this.Controls.Add(this.textBox_FileName);
            this.Controls.Add(this.label_FileName);
            this.Controls.Add(this.button_Browse);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_SelectAll);
            this.Controls.Add(this.label_Params);
            this.Font = new System.Drawing.Font("Yu Gothic UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_ImportScannerSetting";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "スキャナー設定のインポート";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.Form_ImportScannerSetting_HelpButtonClicked);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
