using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRScannerAdministrationTool.UI;

namespace DRScannerAdministrationTool.Tests
{
    /// <summary>
    /// Answers the program's modal dialogs: each step waits for an open form of its kind, acts on it
    /// once, and the next step waits for the next form. Also reaches the forms' private members.
    /// </summary>
    public sealed class UiDriver : IDisposable
    {
        private readonly Queue<(Func<Form, bool> match, Action<Form> act)> steps = new Queue<(Func<Form, bool>, Action<Form>)>();
        private readonly HashSet<Form> handled = new HashSet<Form>();
        private readonly Timer timer = new Timer { Interval = 50 };
        public List<string> MessageTexts { get; } = new List<string>();

        public UiDriver()
        {
            timer.Tick += (s, e) => Step();
            timer.Start();
        }

        public UiDriver On<T>(Action<T> act) where T : Form
        {
            steps.Enqueue((f => f is T, f => act((T)f)));
            return this;
        }

        /// <summary>Answers the next message box with the given button, keeping its text.</summary>
        public UiDriver Answer(DialogResult result)
        {
            steps.Enqueue((f => f.GetType().Name.Contains("MessageBox"), f =>
            {
                // Mono's message box draws its text itself and keeps it in a field.
                MessageTexts.Add(string.Join(" ", f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                    .Where(fi => fi.FieldType == typeof(string)).Select(fi => (string)fi.GetValue(f))));
                f.DialogResult = result;
            }));
            return this;
        }

        /// <summary>Answers the next file dialog with a file, as typed into its name box.</summary>
        public UiDriver ChooseFile(string path)
        {
            steps.Enqueue((f => f.GetType().FullName.StartsWith("System.Windows.Forms.CommonDialog"), f =>
            {
                AllControls(f).OfType<ComboBox>().First(c => c.Visible && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                AllControls(f).OfType<Button>().First(b => b.Text == "Open").PerformClick();
            }));
            return this;
        }

        public bool Done => steps.Count == 0;

        private void Step()
        {
            if (steps.Count == 0) return;
            var (match, act) = steps.Peek();
            Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !handled.Contains(f) && match(f));
            if (form == null) return;
            handled.Add(form);
            steps.Dequeue();
            // Acting after the tick returns lets the timer go on ticking inside a modal loop the act opens.
            form.BeginInvoke(new Action(() => act(form)));
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }

        public static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in AllControls(c)) yield return child;
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static void Click(object owner, string name)
        {
            object item = Field<object>(owner, name);
            if (item is ToolStripItem toolItem) toolItem.PerformClick();
            else ((Button)item).PerformClick();
        }

        public static List<string[]> Rows(Form_Main main)
        {
            return Field<ListView>(main, "listView_Scanner").Items.Cast<ListViewItem>()
                .Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToList();
        }

        public static void Select(Form_Main main, Func<string[], bool> row)
        {
            foreach (ListViewItem item in Field<ListView>(main, "listView_Scanner").Items)
            {
                item.Selected = row(item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray());
            }
        }
    }

    /// <summary>
    /// Runs the scanner stand-in program (stubs/ScannerStub) with the given options until disposed.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private readonly System.Diagnostics.Process process;

        public StandIn(string arguments)
        {
            string dir = Path.GetDirectoryName(typeof(StandIn).Assembly.Location);
            string dll = Path.GetFullPath(Path.Combine(dir, "..", "..", "..", "..", "stubs", "ScannerStub", "bin", "Debug", "net10.0", "ScannerStub.dll"));
            process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("dotnet", "\"" + dll + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // The stand-in prints one line for each host it serves once it is serving; the rest of
            // its output is read and dropped so that it never blocks on a full pipe.
            int hosts = arguments.Split(' ').Count(a => a == "--mdns" || a == "--lan" || a == "--agent" || a == "--webmenu");
            for (int i = 0; i < hosts; i++)
            {
                if (process.StandardOutput.ReadLine() == null) throw new InvalidOperationException("the stand-in did not start: " + arguments);
            }
            new System.Threading.Thread(() => process.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            if (!process.HasExited) process.Kill();
            process.WaitForExit();
        }
    }

    /// <summary>
    /// Keeps a machine-wide file of the program (by default the registered-scanner file) aside
    /// while a test runs, and puts it back after; the data folders of the scanners the test
    /// registered go too.
    /// </summary>
    public sealed class SavedScannerList : IDisposable
    {
        private readonly string path;
        private readonly string backup = Path.GetTempFileName();
        private readonly bool existed;

        public SavedScannerList(string path = null)
        {
            this.path = path ?? Form_Main.ScannerListFilePath;
            existed = File.Exists(this.path);
            if (existed) File.Copy(this.path, backup, true);
            File.Delete(this.path);
        }

        public void Dispose()
        {
            if (path == Form_Main.ScannerListFilePath && File.Exists(path))
            {
                foreach (var scanner in Newtonsoft.Json.Linq.JArray.Parse(File.ReadAllText(path)))
                {
                    Scanner.ScannerSettingsCtrl.RemoveScanSettingDir((string)scanner["ID"]);
                }
            }
            if (existed) File.Copy(backup, path, true);
            else File.Delete(path);
            File.Delete(backup);
        }
    }
}
