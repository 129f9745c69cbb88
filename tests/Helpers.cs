/*
 * Shared scaffolding that drives the WinForms program from outside for the tests. R reaches
 * private fields, methods, resources and the singletons' Instance properties by reflection.
 * Dialogs answers message boxes and other forms from a timer. Mem lays out the meter memory image
 * that Plug writes to a file and points I0R700_MEMORY at, and Csv writes session files in the
 * converter's layout. AppTest ties them together per test: its constructor wipes the folders under
 * HOME and nulls the singletons, Start loads settings and shows MainForm, and Dispose tears
 * everything down; Start must come before Plug, Open or any control accessor, since those read
 * fields of Main.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace I0R700Link.Tests
{
    /// <summary>Reflection on the program's private members and internal singletons.</summary>
    static class R
    {
        /// <summary>
        /// Members of any visibility, instance or static, are searched, so tests can reach fields
        /// and handlers the program does not expose.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        public static readonly Assembly Prog = typeof(MainForm).Assembly;

        /// <summary>
        /// Walks up the base types because GetField does not return private fields declared on a
        /// base class; throws MissingFieldException when no type in the chain has the name, so a
        /// renamed field fails the test loudly.
        /// </summary>
        public static FieldInfo Field(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, All);
                if (f != null) return f;
            }
            throw new MissingFieldException(name);
        }
        /// <summary>
        /// Get and Set look the field up on the runtime type of o, so fields of both the actual
        /// class and its bases are found.
        /// </summary>
        public static T Get<T>(object o, string name) => (T)Field(o.GetType(), name).GetValue(o);
        public static void Set(object o, string name, object v) => Field(o.GetType(), name).SetValue(o, v);
        /// <summary>
        /// The method is found by name alone, so it must not be overloaded; a
        /// TargetInvocationException is unwrapped so the test sees the exception the program itself
        /// threw.
        /// </summary>
        public static object Call(object o, string name, params object[] args)
        {
            try { return o.GetType().GetMethod(name, All).Invoke(o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }
        /// <summary>
        /// Looks up a type in the program's namespace and throws if it is absent, rather than
        /// returning null.
        /// </summary>
        public static Type T(string name) => Prog.GetType("I0R700Link." + name, true);
        public static object Instance(string cls) => T(cls).GetProperty("Instance", All).GetValue(null);
        /// <summary>
        /// The MeasureState singleton's State as an int; tests read and set it as raw numbers.
        /// </summary>
        public static int State
        {
            get => (int)T("MeasureState").GetProperty("State").GetValue(Instance("MeasureState"));
            set => T("MeasureState").GetProperty("State").SetValue(Instance("MeasureState"), value);
        }
        /// <summary>
        /// Reads a key from one named language table directly, whatever language the program has
        /// selected.
        /// </summary>
        public static string Table(string lang, string key) => new System.Resources.ResourceManager("I0R700Link.Resource." + lang, Prog).GetString(key);
        /// <summary>
        /// Reads through the ResourceManager that the program's ResourceMng singleton selected, so
        /// expected message texts follow the loaded language setting; usable only after
        /// setResourceManager has run in Start.
        /// </summary>
        public static string Str(string key) => ((System.Resources.ResourceManager)Field(T("ResourceMng"), "resMgr").GetValue(Instance("ResourceMng"))).GetString(key);
    }

    /// <summary>
    /// Answers message boxes (Mono's MessageBoxForm, text in msgbox_text) and other dialogs while a test runs:
    /// a WinForms timer ticks inside modal loops too.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        /// <summary>
        /// Polls every 50 ms; a WinForms timer keeps firing inside a modal dialog's message loop,
        /// which is how dialogs shown by ShowDialog or MessageBox.Show get answered.
        /// </summary>
        readonly Timer timer = new Timer { Interval = 50 };
        /// <summary>
        /// Forms already answered or handled stay here, so the same dialog is not answered again on
        /// later ticks.
        /// </summary>
        readonly HashSet<Form> seen = new HashSet<Form>();
        /// <summary>
        /// Text of every message box seen, in order; tests assert on it to know which messages
        /// appeared.
        /// </summary>
        public readonly List<string> Texts = new List<string>();
        /// <summary>
        /// Chooses the button for each message box from its text; OK by default.
        /// </summary>
        public Func<string, DialogResult> Answer = _ => DialogResult.OK;
        public Func<Form, bool> OnForm = _ => false;   // other dialogs: true once handled

        public Dialogs()
        {
            timer.Tick += (s, e) =>
            {
                // Copies OpenForms first, because answering a dialog closes it and would change
                // the collection while it is being enumerated.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // Hidden forms are skipped until a later tick finds them shown, so a dialog
                    // still being set up is not touched.
                    if (seen.Contains(f) || !f.Visible) continue;
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        seen.Add(f);
                        string text = R.Get<string>(f, "msgbox_text");
                        Texts.Add(text);
                        // Setting DialogResult on a modal form closes it and makes its ShowDialog
                        // return that value.
                        f.DialogResult = Answer(text);
                    }
                    else if (OnForm(f)) seen.Add(f);
                }
            };
            timer.Start();
        }
        /// <summary>
        /// Stops the timer so this instance answers nothing belonging to a later test.
        /// </summary>
        public void Dispose() { timer.Stop(); timer.Dispose(); }
    }

    /// <summary>Builds the meter's memory as convertBinToCsv reads it.</summary>
    static class Mem
    {
        /// <summary>
        /// 786432 bytes is 3072 pages of 256 bytes; Empty fills them all with 0xFF, which the
        /// import tests treat as memory holding no session.
        /// </summary>
        public const int Size = 786432;
        public static byte[] Empty() => Enumerable.Repeat((byte)0xFF, Size).ToArray();
        /// <summary>
        /// Packs two decimal digits into one byte, e.g. 24 becomes 0x24; v must be 0 to 99.
        /// </summary>
        static byte Bcd(int v) => (byte)((v / 10) << 4 | v % 10);
        /// <summary>
        /// Writes the low n bytes of v big-endian, last byte first: Put(b, 0, 250, 3) gives 00 00
        /// FA.
        /// </summary>
        public static void Put(byte[] m, int at, long v, int n) { for (int i = n - 1; i >= 0; i--, v >>= 8) m[at + i] = (byte)v; }

        /// <summary>One record: Io, Ior in µA (-1 = OL), R in 10 kOhm, theta and Va in 0.1.</summary>
        public static byte[] Rec(int io, int ior, int r, int theta, int va)
        {
            var b = new byte[24];
            Put(b, 0, io, 3);
            if (ior < 0) b[3] = b[4] = b[5] = 0xDD; else Put(b, 3, ior, 3);
            Put(b, 6, r, 2); Put(b, 20, theta, 2); Put(b, 22, va, 2);
            return b;
        }
        /// <summary>
        /// An error record: 0xEE in byte 0 and the two code numbers in bytes 3 and 4; Err(1, 2) is
        /// imported as "E01-02".
        /// </summary>
        public static byte[] Err(int a, int b) { var r = new byte[24]; r[0] = 0xEE; r[3] = (byte)a; r[4] = (byte)b; return r; }

        /// <summary>Writes a session from page on: header in every page, nine records a page.</summary>
        public static void Session(byte[] m, int page, int num, int interval, string name, DateTime start, params byte[][] recs)
        {
            // Always writes the first page, then one more page per started group of nine records:
            // twelve records fill page and page + 1, nine fill only page.
            for (int p = 0; p == 0 || p * 9 < recs.Length; p++)
            {
                // page + p is not wrapped at the end of memory, so a session that crosses the end
                // is written as two calls, its tail at page 0.
                int o = (page + p) * 256;
                // The high bit marks only the session's first page; the low bits hold the interval
                // code, which the converter turns into the step between records (code 2 gives 10 s
                // in the import tests).
                m[o] = (byte)((p == 0 ? 0x80 : 0) | interval);
                m[o + 1] = (byte)num;
                var d = new[] { start.Year % 100, start.Month, start.Day, start.Hour, start.Minute, start.Second };
                // The start time goes in twice as BCD, at offsets 2 and 10, ordered year within
                // century, month, day, hour, minute, second.
                for (int i = 0; i < 6; i++) { m[o + 2 + i] = Bcd(d[i]); m[o + 10 + i] = Bcd(d[i]); }
                m[o + 8] = 64;                       // 1P-I0R
                m[o + 9] = 0x14;                     // range 1, avg 1, CT 0
                // The memo readings are offset by the session number: session 1 gives 251 and
                // 1501, which its CSV memo line shows as 0.251 and 1.501.
                Put(m, o + 16, 250 + num, 3);        // memo Io
                Put(m, o + 19, 1500 + num, 3);       // memo Ior
                Put(m, o + 22, 1010, 2);             // Va 101.0
                Put(m, o + 24, 2000, 2);             // R 20.00
                Put(m, o + 26, 0, 4);
                m[o + 30] = 1; m[o + 31] = 0;        // 50 Hz
                // The name fills bytes 32 to 39, NUL-padded to eight characters.
                Encoding.ASCII.GetBytes(name.PadRight(8, '\0')).CopyTo(m, o + 32);
                // Records start at byte 40 and take 24 bytes each, so nine fit exactly: 40 + 9 ×
                // 24 = 256.
                for (int i = 0; i < 9 && p * 9 + i < recs.Length; i++) recs[p * 9 + i].CopyTo(m, o + 40 + i * 24);
            }
        }
    }

    /// <summary>
    /// One test's program: fresh HOME state and singletons, the MainForm made as Program.Main does,
    /// and on Dispose every form closed, the meter unplugged and the form's threads let end.
    /// </summary>
    public class AppTest : IDisposable
    {
        /// <summary>
        /// The Personal folder is HOME, where the program keeps its I0R700 folder with imports and
        /// the config file.
        /// </summary>
        public static readonly string Home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static readonly string Dir = Path.Combine(Home, "I0R700");
        public static string ImportDir => Path.Combine(Dir, "Import");
        public static string Config => Path.Combine(Dir, "I0R700Link_config");
        /// <summary>A folder of this test's own.</summary>
        public readonly string CsvDir = Path.Combine(Home, "csv", Guid.NewGuid().ToString("N").Substring(0, 8));
        public readonly Dialogs Dlg;
        public MainForm Main;
        /// <summary>
        /// Path of the memory image, set by Plug.
        /// </summary>
        string memFile;

        public AppTest()
        {
            // Clears the memory variable first so no meter is seen while the previous test's
            // leftovers are deleted.
            Environment.SetEnvironmentVariable("I0R700_MEMORY", null);
            // Deletes the program's folder, settings and imports included, and all test CSV
            // folders, so each test starts from default settings.
            foreach (var d in new[] { Dir, Path.Combine(Home, "csv") })
                if (Directory.Exists(d)) Directory.Delete(d, true);
            Reset();
            Dlg = new Dialogs();
        }

        public static void Reset()
        {
            // Nulling the settings and each private _instance field makes every singleton start
            // over when the program or a test next reaches it.
            SettingData.Instance = null;
            foreach (var c in new[] { "ResourceMng", "DeviceInfoMng", "MeasureState", "FormsInfo" })
                R.Field(R.T(c), "_instance").SetValue(null, null);
        }

        public MainForm Start()
        {
            // Follows the program's start order: settings are loaded before the resource manager
            // picks its table, and both before MainForm is built.
            SettingData.LoadFromXmlFile();
            R.Call(R.Instance("ResourceMng"), "setResourceManager");
            Main = new MainForm();
            Main.Show();
            // Pumps so the form's startup and first timer ticks run before the test goes on.
            Pump(200);
            return Main;
        }

        /// <summary>Plugs in the simulated meter with this memory and waits for the menus.</summary>
        public void Plug(byte[] memory, bool wait = true)
        {
            // The image always goes to the same file under HOME, replacing any earlier one;
            // setting the variable is what makes the meter appear.
            memFile = Path.Combine(Home, "meter.bin");
            File.WriteAllBytes(memFile, memory);
            Environment.SetEnvironmentVariable("I0R700_MEMORY", memFile);
            // With wait, the test fails unless the Import menu is enabled within 5 s; pass false
            // to look at the program before detection.
            if (wait) Assert.True(Until(() => Item("ImportToolStripMenuItem").Enabled, 5000), "meter not detected");
        }
        /// <summary>
        /// Clearing the variable makes the meter disappear, as pulling it out would.
        /// </summary>
        public void Unplug() => Environment.SetEnvironmentVariable("I0R700_MEMORY", null);

        /// <summary>
        /// These accessors read private fields of Main, so they need Start, or Main set, first.
        /// </summary>
        public T C<T>(string name) => R.Get<T>(Main, name);
        public ToolStripMenuItem Item(string name) => C<ToolStripMenuItem>(name);
        public DataGridView Sessions => C<DataGridView>("dataGridSession");
        public DataGridView Data => C<DataGridView>("dataGridDataList");
        public System.Windows.Forms.DataVisualization.Charting.Chart Chart => C<System.Windows.Forms.DataVisualization.Charting.Chart>("chart1");
        public string Text(string label) => C<Control>(label).Text;
        public MainForm.SESSION_FILE[] SessionArray => C<MainForm.SESSION_FILE[]>("sessionArray");

        /// <summary>Loads CSV files of one folder through openClick_common, picking them in Mono's file dialog.</summary>
        public void Open(params string[] paths)
        {
            var dlg = new OpenFileDialog { InitialDirectory = Path.GetDirectoryName(paths[0]) };
            // The previous handler is kept and still used for every other form, so a test's own
            // OnForm works while the file dialog is open.
            var onForm = Dlg.OnForm;
            Dlg.OnForm = f =>
            {
                // Only the dialog's own private form is driven here.
                if (f != R.Get<Form>(dlg, "form")) return onForm(f);
                var lister = R.Get<System.Threading.Thread>(R.Get<object>(dlg, "vfs"), "worker");
                // Returning false leaves the form unhandled, so a later tick tries again once
                // listing is done.
                if (lister != null && lister.IsAlive) return false;     // the dialog lists the folder on a thread of its own
                // Files are typed as quoted names separated by spaces; only names are typed, so
                // every path must lie in the first path's folder.
                R.Get<ComboBox>(dlg, "fileNameComboBox").Text = string.Join(" ", paths.Select(p => "\"" + Path.GetFileName(p) + "\""));
                // Clicks Open through the dialog's private handler, which ends its modal loop.
                typeof(FileDialog).GetMethod("OnClickOpenSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dlg, new object[] { null, EventArgs.Empty });
                return true;
            };
            // openClick_common shows the dialog modally, so this returns only after the handler
            // above has picked the files; the old handler is then put back.
            R.Call(Main, "openClick_common", dlg);
            Dlg.OnForm = onForm;
            Pump(100);
        }

        // Yield, not Sleep: the meter thread Invokes once per 64-byte report and waits for each.
        public static void Pump(int ms)
        {
            // The loop body runs at least once, even for ms of 0.
            var sw = Stopwatch.StartNew();
            do { Application.DoEvents(); System.Threading.Thread.Yield(); } while (sw.ElapsedMilliseconds < ms);
        }
        /// <summary>
        /// Pumps until cond holds, returning true, or until more than ms has passed, returning
        /// false; cond is always checked at least once.
        /// </summary>
        public static bool Until(Func<bool> cond, int ms)
        {
            var sw = Stopwatch.StartNew();
            while (!cond()) { if (sw.ElapsedMilliseconds > ms) return false; Application.DoEvents(); System.Threading.Thread.Yield(); }
            return true;
        }

        public virtual void Dispose()
        {
            // Unplugs first so the meter is gone before the forms are closed.
            Unplug();
            // Other forms, including dialogs a failing test left open, are closed and disposed
            // before Main.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                if (f != Main) { f.Close(); f.Dispose(); }
            // Main gets 300 ms of pumping after Close so its threads can end before it is
            // disposed.
            if (Main != null && !Main.IsDisposed) { Main.Close(); Pump(300); Main.Dispose(); }
            // The dialog timer stops only after the forms are closed, so messages raised while
            // closing are still answered.
            Dlg.Dispose();
            Pump(50);
        }
    }

    /// <summary>Session CSV files in the format convertBinToCsv writes.</summary>
    static class Csv
    {
        /// <summary>
        /// Thirteen columns; record lines written here leave the three-phase and frequency columns
        /// empty.
        /// </summary>
        public const string Title = "Date,Ior (mA),Io (mA),Va (V),R (Mohm),Vr-S (V),Vs-T (V),Vt-R (V),Vr (V),Vs (V),Vt (V),theta,Freq (Hz)";
        /// <summary>
        /// A space follows the date's comma, as in the imported files.
        /// </summary>
        public static string Line(DateTime t, string ior, string io, string r = "20.00", string theta = "12.5") =>
            t.ToString("yyyy/MM/dd HH:mm:ss") + ", " + ior + "," + io + ",101.0," + r + ",,,,,,," + theta;

        /// <summary>A session file; readings are Ior values, "OL" or "E.." error codes, step seconds apart.</summary>
        public static string Write(string dir, string name, int session, DateTime start, int step, params string[] iors)
        {
            Directory.CreateDirectory(dir);
            var sb = new StringBuilder();
            sb.AppendLine(Title);
            // The four header lines are the title, MEMO with the session number padded to three
            // digits, the memo readings, and START with fixed settings.
            sb.AppendLine("MEMO:" + start.ToString("yyyy-MM-dd HH:mm:ss") + ",Session:" + session.ToString("000"));
            sb.AppendLine(start.ToString("yyyy/MM/dd HH:mm:ss") + ",1.501,0.251,101.0,20.00,,,,,,,0.0,50");
            sb.AppendLine("START:" + start.ToString("yyyy-MM-dd HH:mm:ss") + ",Interval:2,Event:0,Endless:0,Range:1,Avg:1,CT:0,1P-I0R");
            for (int i = 0; i < iors.Length; i++)
            {
                var t = start.AddSeconds(step * i);
                // A reading starting with E is written as the date and the code alone; others get
                // Io 0.1 × (i + 1), R 20 + i and theta 10 + i, so the third reading (i = 2) is at
                // start + 2 × step with Io 0.300, R 22.00 and theta 12.0.
                sb.AppendLine(iors[i].StartsWith("E") ? t.ToString("yyyy/MM/dd HH:mm:ss") + ", " + iors[i]
                    : Line(t, iors[i], (0.1 * (i + 1)).ToString("0.000"), (20 + i).ToString("0.00"), (10 + i).ToString("0.0")));
            }
            // Overwrites any file of that name and returns its full path, ready for Open.
            string path = Path.Combine(dir, name + ".csv");
            File.WriteAllText(path, sb.ToString());
            return path;
        }
    }
}
