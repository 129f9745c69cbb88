/*
 * Drives the main window through its menus and checks what it shows and what it saves: the first
 * start, a saved language, switching language, restoring the initial window size, the version box
 * and the exit prompt. Each test calls Start and then reads controls, the settings file at Config
 * and SettingData.Instance. Texts and the two header arrays pair control or column names with
 * string table keys, so AssertAllTexts can compare every translated text for one language code in
 * a single pass. Confirming exit runs on its own STA thread, because ending the application stops
 * that thread's message loop.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace I0R700Link.Tests
{
    /// <summary>Jobs 1, 12 and 13: start, language, window size, version and exit.</summary>
    public class StartTests : AppTest
    {
        // setTexts: control or menu item -> string table key
        static readonly string[,] Texts =
        {
            { "toolStripMenuItemFile", "FileMenu" }, { "openToolStripMenuItem", "OpenMenu" }, { "ImportToolStripMenuItem", "ImportMenu" },
            { "EndToolStripMenuItem", "ExitMenu" }, { "SetupToolStripMenuItem", "SettingMenu" }, { "SetDateToolStripMenuItem", "DateMenu" },
            { "LangToolStripMenuItem", "LangageMenu" }, { "initUiSizeToolStripMenuItem", "IninialWindowMenu" },
            { "ReportToolStripMenuItem", "SettingReportMenu" }, { "HelpToolStripMenuItem", "HelpMenu" }, { "HelpDocToolStripMenuItem", "ContentsMenu" },
            { "VersionToolStripMenuItem", "VersionMenu" }, { "WebToolStripMenuItem", "BrivolorWebMenu" }, { "JpnToolStripMenuItem", "LangJapanese" },
            { "USToolStripMenuItem", "LangEnglish" }, { "OpenImportFolderMenu", "OpenImportFolderMenu" },
            { "Disp3rdGraphToolStripMenuItem", "ThirdGraphDisp" }, { "DispNot3rdToolStripMenuItem", "ThirdGraphNotDisp" },
            { "labelConnect", "Connecting" }, { "groupBox1", "SessionInfo" }, { "label2", "RecInterval" }, { "label3", "MemoryMode" },
            { "label5", "RecordeMode" }, { "label8", "AVGLevel" }, { "label21", "Range" }, { "label11", "MeasMode" },
            { "label20", "CTInformation" }, { "buttonReport", "MakeReport" }, { "groupBoxCurData", "SelectData" },
        };
        /// <summary>
        /// Header keys of the session grid in display order; AssertAllTexts compares them position
        /// by position, so adding or moving a grid column needs the same change here.
        /// </summary>
        static readonly string[] SessionHeaders = { "SessionNum", "DeviceName", "MemoDate", "Ior", "Io", "Va", "R", "Frequency", "DataCount" };
        /// <summary>
        /// Header keys of the readings grid, also compared in column order.
        /// </summary>
        static readonly string[] DataHeaders = { "No", "RecordingDate", "Ior_mA", "Io_mA", "R_MOhm" };

        /// <summary>
        /// Reads Text from a ToolStripItem and otherwise casts to Control; a member that is neither
        /// throws InvalidCastException, and a null lookup result throws NullReferenceException on
        /// the Text read.
        /// </summary>
        string TextOf(string name)
        {
            object o = R.Get<object>(Main, name);
            return o is ToolStripItem item ? item.Text : ((Control)o).Text;
        }

        /// <summary>
        /// Checks every Texts pair, then the two labels built with a trailing colon, then both
        /// grids' headers in order; lang is a table code, "jp" or "us" in these tests.
        /// </summary>
        void AssertAllTexts(string lang)
        {
            for (int i = 0; i < Texts.GetLength(0); i++)
                Assert.Equal(R.Table(lang, Texts[i, 1]), TextOf(Texts[i, 0]));
            // These labels are the translated word plus ":", so they cannot sit in Texts, which
            // expects the bare table value.
            Assert.Equal(R.Table(lang, "SessionNum") + ":", Text("label1"));
            Assert.Equal(R.Table(lang, "Date") + ":", Text("labelDate"));
            Assert.Equal(SessionHeaders.Select(k => R.Table(lang, k)), Sessions.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            Assert.Equal(DataHeaders.Select(k => R.Table(lang, k)), Data.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
        }

        [Fact]
        public void Start_FirstRun_JapaneseMenus_AndSettingsFileMade()
        {
            // First run means no settings file exists yet; Start must then write one.
            Assert.False(File.Exists(Config));
            Start();
            Assert.True(File.Exists(Config));
            // Language 1 goes with the "jp" table, as the menu text checks below show; the English
            // tests expect 2.
            Assert.Equal(1, SettingData.Instance.Language);
            Assert.Equal(R.Str("FileMenu"), Item("toolStripMenuItemFile").Text);
            Assert.Equal(R.Table("jp", "FileMenu"), Item("toolStripMenuItemFile").Text);
            // Guards against both tables holding the same text for this key, which would make the
            // Japanese check prove nothing.
            Assert.NotEqual(R.Table("us", "FileMenu"), Item("toolStripMenuItemFile").Text);
            Assert.True(Item("JpnToolStripMenuItem").Checked);
            Assert.False(Item("ImportToolStripMenuItem").Enabled);
            // No dialog text may be recorded during a normal first start.
            Assert.Empty(Dlg.Texts);
        }

        [Fact]
        public void Start_SavedEnglish_OpensInEnglish()
        {
            Directory.CreateDirectory(Dir);
            // A minimal settings file with Language 2 is written before Start; the directory is
            // created first because WriteAllText does not create folders.
            File.WriteAllText(Config, "<?xml version=\"1.0\"?><SettingData><Language>2</Language></SettingData>");
            Start();
            AssertAllTexts("us");
            Assert.True(Item("USToolStripMenuItem").Checked);
        }

        [Fact]
        public void Language_EnglishThenJapanese_SwitchesEveryText_AndKeepsChoice()
        {
            Start();
            Item("USToolStripMenuItem").PerformClick();
            AssertAllTexts("us");
            Assert.True(Item("USToolStripMenuItem").Checked && !Item("JpnToolStripMenuItem").Checked);
            // Dropping the instance and reloading proves the click wrote Language 2 to the file,
            // not only to memory.
            SettingData.Instance = null;
            SettingData.LoadFromXmlFile();
            Assert.Equal(2, SettingData.Instance.Language);

            Item("JpnToolStripMenuItem").PerformClick();
            AssertAllTexts("jp");
            SettingData.LoadFromXmlFile();
            Assert.Equal(1, SettingData.Instance.Language);
        }

        [Fact]
        public void InitialWindowSize_RestoresSizeAndLocation()
        {
            Start();
            Size size = Main.Size;
            Point at = Main.Location;
            // The window is widened by 120, made 80 shorter and moved 33 right and 22 down, so
            // both size and place must be restored.
            Main.Size = new Size(size.Width + 120, size.Height - 80);
            Main.Location = new Point(at.X + 33, at.Y + 22);
            Pump(100);
            Item("initUiSizeToolStripMenuItem").PerformClick();
            Pump(100);
            // Size must match exactly; only the location gets a one-pixel margin.
            Assert.Equal(size, Main.Size);
            // Mono centres the shown window one pixel off the place Load saw
            Assert.InRange(Main.Location.X, at.X - 1, at.X + 1);
            Assert.InRange(Main.Location.Y, at.Y - 1, at.Y + 1);
        }

        [Fact]
        public void HelpVersion_ShowsNameAndVersion()
        {
            Start();
            Item("VersionToolStripMenuItem").PerformClick();
            Pump(100);
            // Single fails if the version box did not open or opened twice.
            var form = Application.OpenForms.OfType<VersionForm>().Single();
            string text = R.Get<Label>(form, "label").Text;
            Assert.Contains("I0R700 Link", text);
            Assert.Contains("1.04", text);
            Assert.Equal(R.Str("VersionInfo"), form.Text);
        }

        [Fact]
        public void Exit_Cancel_KeepsWindowAndSavesNothing()
        {
            Start();
            // A marker put only into memory; its absence from the file after the cancelled exit
            // shows nothing was saved.
            SettingData.Instance.ManagementNum = "not saved";
            // Every dialog answers Cancel, so the exit question is declined.
            Dlg.Answer = _ => DialogResult.Cancel;
            Item("EndToolStripMenuItem").PerformClick();
            Pump(100);
            // Exactly one dialog, the exit question, must have appeared.
            Assert.Equal(new[] { R.Str("DOYouExit") }, Dlg.Texts);
            Assert.False(Main.IsDisposed);
            Assert.True(Main.Visible);
            Assert.DoesNotContain("not saved", File.ReadAllText(Config));
        }

        /// <summary>
        /// OK ends the application: Application.Exit closes every form and posts a quit to its thread,
        /// so this runs on a thread of its own.
        /// </summary>
        [Fact]
        public void Exit_Ok_SavesSettings_AndClosesWindow()
        {
            // Exceptions inside the worker thread are caught here and checked afterwards, since an
            // exception on another thread would not fail the test by itself.
            Exception error = null;
            var texts = new System.Collections.Generic.List<string>();
            var thread = new Thread(() =>
            {
                try
                {
                    using (var dlg = new Dialogs())
                    {
                        Start();
                        SettingData.Instance.ManagementNum = "saved on exit";
                        Item("EndToolStripMenuItem").PerformClick();
                        Pump(300);
                        // Copied before the using block ends and disposes dlg.
                        texts.AddRange(dlg.Texts);
                    }
                }
                catch (Exception e) { error = e; }
            });
            // Windows Forms needs a single-threaded apartment thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Waits up to 20 seconds; false means the exit never let the thread finish.
            Assert.True(thread.Join(20000));
            Assert.Null(error);
            Assert.Equal(new[] { R.Str("DOYouExit") }, texts);
            Assert.True(Main.IsDisposed);
            // OK must write the in-memory settings to the file before closing.
            Assert.Contains("saved on exit", File.ReadAllText(Config));
        }
    }
}
