/*
 * Tests the import, set-date and measuring paths, mostly with the simulated meter. Import tests
 * build a memory image with Mem, plug it in, click the Import menu and compare the CSV lines
 * written with lines worked out from the records, along with the session grid and the messages
 * Dialogs collected. Detection and set-date tests check menu state, messages and MeasureState.
 * Other tests call private handlers directly by reflection: timer ticks for the nine-tick
 * timeouts, date replies, record formatting, the measure thread and error notifications.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace I0R700Link.Tests
{
    /// <summary>Jobs 2, 3 and 4 with the simulated meter, and the rules they rest on.</summary>
    public class MeterTests : AppTest
    {
        static readonly DateTime T1 = new DateTime(2024, 5, 1, 9, 0, 0), T2 = new DateTime(2024, 6, 2, 10, 30, 0);

        /// <summary>
        /// Waits up to 20 s for the session grid to reach expectedRows, or for any message while
        /// the state is not 5; -1 never matches, so then only a message ends the wait.
        /// </summary>
        void Import(int expectedRows)
        {
            Item("ImportToolStripMenuItem").PerformClick();
            Assert.True(Until(() => Sessions.Rows.Count == expectedRows || Dlg.Texts.Count > 0 && R.State != 5, 20000), "import did not end");
            Pump(200);
        }

        /// <summary>
        /// Each import writes into one subfolder of ImportDir; Single fails if there are several
        /// folders or no file of that name.
        /// </summary>
        string[] Imported(string name) => File.ReadAllLines(Directory.GetFiles(Directory.GetDirectories(ImportDir).Single(), name + ".csv").Single());

        [Fact]
        public void Detection_PluggedMeterEnablesImportAndDate_UnpluggedDisables()
        {
            Start();
            // With nothing plugged, 1.5 s of polling must leave the meter menus off.
            Pump(1500);
            Assert.False(Item("ImportToolStripMenuItem").Enabled);
            Assert.False(Item("SetDateToolStripMenuItem").Enabled);
            Plug(Mem.Empty());
            Assert.True(Item("SetDateToolStripMenuItem").Enabled);
            Assert.True(C<PictureBox>("pictureBoxConnect").Visible);
            // Nine entries, the first carrying the connected meter's serial number; checkDevice
            // must report true and leave the menus on.
            var inUse = Enumerable.Range(0, 9).Select(i => new DeviceInfo()).ToArray();   // a change that leaves the meter in use
            inUse[0].serialNumber = ((DeviceInfo)R.T("DeviceInfoMng").GetProperty("UiDevInfo").GetValue(R.Instance("DeviceInfoMng"))).serialNumber;
            Assert.True(Main.checkDevice(inUse));
            Assert.True(Item("ImportToolStripMenuItem").Enabled && C<PictureBox>("pictureBoxConnect").Visible);
            Unplug();
            Assert.True(Until(() => !Item("ImportToolStripMenuItem").Enabled, 5000));
            Assert.False(Item("SetDateToolStripMenuItem").Enabled);
            Assert.False(C<PictureBox>("pictureBoxConnect").Visible);
            // Neither finding nor losing the meter raises a message box.
            Assert.Empty(Dlg.Texts);
        }

        [Fact]
        public void Import_TwoSessions_WritesCsvPerSession_AndShowsThem()
        {
            var m = Mem.Empty();
            // Session 1 on page 0 holds a normal record, one with Ior OL and an error record;
            // session 2 starts on page 1 and its twelve records spill into page 2.
            Mem.Session(m, 0, 1, 2, "S0000001", T1, Mem.Rec(250, 1500, 2000, 125, 1010), Mem.Rec(260, -1, 2010, 126, 1011), Mem.Err(1, 2));
            Mem.Session(m, 1, 2, 2, "S0000002", T2, Enumerable.Range(0, 12).Select(i => Mem.Rec(300 + i, 1000 + 10 * i, 2000, 100, 1000)).ToArray());
            Start();
            Plug(m);
            Import(2);
            Assert.Empty(Dlg.Texts);
            Assert.Equal(new[]
            {
                Csv.Title,
                "MEMO:2024-05-01 09:00:00,Session:001",
                "2024/05/01 09:00:00,1.501,0.251,101.0,20.00,,,,,,,0.0,50",
                "START:2024-05-01 09:00:00,Interval:2,Event:0,Endless:0,Range:1,Avg:1,CT:0,1P-I0R",
                "2024/05/01 09:00:00, 1.500,0.250,101.0,20.00,,,,,,,12.5",
                "2024/05/01 09:00:10, OL,0.260,101.1,20.10,,,,,,,12.6",
                "2024/05/01 09:00:20, E01-02",
            }, Imported("S0000001"));
            string[] second = Imported("S0000002");
            // 16 lines are four header lines and twelve records.
            Assert.Equal(16, second.Length);
            // Record 11: 10:30:00 + 11 × 10 s = 10:31:50, Ior 1000 + 110 = 1110 µA as 1.110, Io
            // 311 as 0.311, Va 1000 as 100.0 and theta 100 as 10.0.
            Assert.Equal("2024/06/02 10:31:50, 1.110,0.311,100.0,20.00,,,,,,,10.0", second[15]);
            Assert.False(File.Exists(Path.Combine(ImportDir, "Log.bin")));
            Assert.Equal(new[] { "001", "002" }, Sessions.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
            Assert.Equal(new[] { "S0000001", "S0000002" }, Sessions.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value));
            // Column 8 of the session grid holds the record count.
            Assert.Equal(new[] { 3, 12 }, Sessions.Rows.Cast<DataGridViewRow>().Select(r => (int)r.Cells[8].Value));
            // The data grid shows the first session's three records.
            Assert.Equal(3, Data.Rows.Count);

            // A second import asks before clearing what is shown; Cancel keeps it.
            Dlg.Answer = _ => DialogResult.Cancel;
            Item("ImportToolStripMenuItem").PerformClick();
            Pump(300);
            Assert.Equal(new[] { R.Str("IfYouStartToImportClearData") }, Dlg.Texts);
            Assert.Equal(2, Sessions.Rows.Count);
            Assert.Equal(4, R.State);
        }

        [Theory]
        [InlineData("empty", "ImportDataIsNothing")]
        [InlineData("interval", "ImportIntervalErr")]
        [InlineData("date", "ImportDateErr")]
        public void Import_BadMemory_ShowsItsMessage_AndWritesNoFile(string bad, string key)
        {
            var m = Mem.Empty();
            // Interval code 0 makes the header invalid; in the date case the BCD month of the
            // first start time, byte 3, is overwritten.
            if (bad != "empty") Mem.Session(m, 0, 1, bad == "interval" ? 0 : 2, "S0000001", T1, Mem.Rec(250, 1500, 2000, 125, 1010));
            if (bad == "date") m[3] = 0x13;   // month 13
            Start();
            Plug(m);
            // No row count can be -1, so only the error message ends the wait.
            Import(-1);
            Assert.Equal(new[] { R.Str(key) }, Dlg.Texts);
            // A failed import leaves no subfolder behind.
            Assert.Empty(Directory.GetDirectories(ImportDir));
            Assert.Equal(0, Sessions.Rows.Count);
        }

        /// <summary>The log is circular: a session may run past the last page into page 0; a later session
        /// with a bad header is skipped and the ones after it are still converted.</summary>
        [Fact]
        public void Import_WrappedSessionAndBadHeader_ConvertsAroundTheEnd_SkipsOnlyTheBadSession()
        {
            var m = Mem.Empty();
            // Eleven records with Ior 1000 to 1010: the first nine fill page 3066, the last two go
            // to page 0.
            var recs = Enumerable.Range(0, 11).Select(i => Mem.Rec(100, 1000 + i, 2000, 100, 1000)).ToArray();
            Mem.Session(m, 3066, 5, 2, "WRAP0005", T1, recs.Take(9).ToArray());
            // The tail is written as its own session at page 0 with the same number and name, then
            // unmarked as a first page.
            Mem.Session(m, 0, 5, 2, "WRAP0005", T1, recs.Skip(9).ToArray());
            m[0] &= 0x7F;                     // page 0 continues the session
            Mem.Session(m, 1, 6, 2, "NEXT0006", T2, Mem.Rec(100, 1000, 2000, 100, 1000));
            // Interval code 0 makes session 7's header bad.
            Mem.Session(m, 2, 7, 0, "BAD00007", T2, Mem.Rec(100, 1000, 2000, 100, 1000));
            Mem.Session(m, 3, 8, 2, "LAST0008", T2, Mem.Rec(100, 1000, 2000, 100, 1000));
            Start();
            Plug(m);
            // Three rows are expected: sessions 5, 6 and 8.
            Import(3);
            Assert.Equal(new[] { R.Str("ImportIntervalErr") }, Dlg.Texts);
            string[] wrap = Imported("WRAP0005");
            Assert.Equal(15, wrap.Length);
            Assert.Equal("2024/05/01 09:01:30, 1.009,0.100,100.0,20.00,,,,,,,10.0", wrap[13]);
            Assert.Equal(new[] { "LAST0008.csv", "NEXT0006.csv", "WRAP0005.csv" },
                Directory.GetFiles(Directory.GetDirectories(ImportDir).Single()).Select(Path.GetFileName).OrderBy(n => n));
            // The order of sessionArray is not checked, only its session numbers.
            Assert.Equal(new[] { 8, 6, 5 }.OrderBy(n => n), SessionArray.Select(s => s.sessionNum).OrderBy(n => n));
        }

        [Fact]
        public void Import_MeterSilent_NinthTickReportsFailure()
        {
            Start();
            Plug(Mem.Empty());
            // The timer is stopped so the test alone decides when ticks happen, by calling its
            // handler.
            var timer = C<Timer>("MainFormTimer");
            timer.Stop();
            Main.BIsUpdateChangeInfo = true;      // the scanner waits, as while a change is being handled
            Unplug();                             // the request then finds no memory to send
            Item("ImportToolStripMenuItem").PerformClick();
            NineTicks(timer, 5, R.Str("ImportFailure1") + "0" + R.Str("ImportFailure2"));
            // No ProgressForm remains open after the failure message.
            Assert.Empty(Application.OpenForms.OfType<ProgressForm>());
        }

        [Fact]
        public void SetDate_MeterUnpluggedWhileConfirming_NinthTickReportsNoAnswer()
        {
            Start();
            Plug(Mem.Empty());
            var timer = C<Timer>("MainFormTimer");
            timer.Stop();
            // The confirmation answer unplugs the meter and waits for the menu to go off before
            // answering OK, so the date request finds no meter.
            Dlg.Answer = _ => { Unplug(); Until(() => !Item("SetDateToolStripMenuItem").Enabled, 5000); return DialogResult.OK; };
            Item("SetDateToolStripMenuItem").PerformClick();
            // The confirmation text is dropped so only the timeout message is checked.
            Dlg.Texts.Clear();
            NineTicks(timer, 6, R.Str("NotResponseForDateInfo"));
        }

        /// <summary>
        /// The state must hold through eight hand-made ticks with no message; the ninth must show
        /// exactly message and put the state back to 1.
        /// </summary>
        void NineTicks(Timer timer, int state, string message)
        {
            Assert.Equal(state, R.State);
            for (int i = 0; i < 8; i++) R.Call(Main, "MainFormTimer_Tick", timer, EventArgs.Empty);
            Pump(200);
            Assert.Empty(Dlg.Texts);
            Assert.Equal(state, R.State);
            R.Call(Main, "MainFormTimer_Tick", timer, EventArgs.Empty);
            Pump(100);
            Assert.Equal(new[] { message }, Dlg.Texts);
            Assert.Equal(1, R.State);
        }

        [Fact]
        public void SetDate_Confirmed_MeterAcks_SaysDateSet()
        {
            Start();
            Plug(Mem.Empty());
            Item("SetDateToolStripMenuItem").PerformClick();
            // Two messages: the confirmation, answered OK by default, then the result.
            Assert.True(Until(() => Dlg.Texts.Count == 2, 5000));
            Assert.Equal(new[] { R.Str("DoYouSetDataToDevice"), R.Str("SetDateToDeviceOK") }, Dlg.Texts);
            Assert.Equal(1, R.State);
        }

        [Theory]
        [InlineData(0x06, "SetDateToDeviceOK", 1)]
        [InlineData(0x15, "SetDateToDeviceNG", 1)]
        [InlineData(0x00, null, 6)]
        public void DateReply_AckIsSet_NackIsFailed_OtherIsIgnored(int kind, string key, int state)
        {
            Start();
            R.State = 6;
            // 0x06 and 0x15 are the ASCII ACK and NAK; kind 0 leaves state 6 and shows nothing.
            R.Call(Main, "getDataOnInterval", new ValueInfo { kindData = kind }, 0);
            Pump(100);
            Assert.Equal(key == null ? new string[0] : new[] { R.Str(key) }, Dlg.Texts);
            Assert.Equal(state, R.State);
        }

        [Theory]
        [InlineData(64, false, "1.500,0.250,101.0,20.00,,,,,,,12.5")]
        [InlineData(70, false, "1.500,0.250,101.0,20.00,12.34,5.67,0.89,230.0,230.1,230.2,12.5")]
        [InlineData(65, false, "1.500,0.250,101.0,20.00,123.4,56.7,8.9,230.0,230.1,230.2,12.5")]
        [InlineData(69, false, "1.500,0.250,101.0,20.00,0.0,0.0,0.0,230.0,230.1,230.2,12.5")]
        [InlineData(70, true, "OL,OL,OL,OL,OL,OL,OL,OL,OL,OL,OL")]
        public void Record_IsWrittenPerMeasuringMode(int cmd, bool allOL, string expected)
        {
            byte[] rec = Mem.Rec(250, 1500, 2000, 125, 1010);
            int[] more = { 1234, 567, 89, 2300, 2301, 2302 };
            // Bytes 8 to 19 carry six more 2-byte values; the expected strings show them divided
            // by 100 for command 70, by 10 for 65, as zeros for 69 and left out for 64.
            for (int i = 0; i < more.Length; i++) Mem.Put(rec, 8 + 2 * i, more[i], 2);
            // All 0xDD turns every field into OL.
            if (allOL) rec = Enumerable.Repeat((byte)0xDD, 24).ToArray();
            // Main is only constructed, not shown; setMeasStr needs no Start here.
            Main = new MainForm();
            // Reflection writes the out or ref result back into args, so the formatted text is
            // read from args[0].
            var args = new object[] { null, rec, cmd };
            R.Call(Main, "setMeasStr", args);
            Assert.Equal(expected, args[0]);
        }

        class ScriptedGetter : MeasureGetter
        {
            /// <summary>
            /// Results in call order: 0, then 0x48F, then 0x102 on every later call.
            /// </summary>
            readonly Queue<int> results = new Queue<int>(new[] { 0, 0x48F });
            public override int getMeasureValue(out ValueInfo value)
            {
                value = new ValueInfo { kindData = 7 };
                // Locked because the measure thread calls this, not the test thread.
                lock (results) return results.Count > 0 ? results.Dequeue() : 0x102;
            }
        }

        [Fact]
        public void MeasureThread_HandsValueToDataDelegate_AndErrorsToErrorDelegate()
        {
            Start();
            var values = new List<Tuple<ValueInfo, int>>();
            var errors = new List<ErrorInfo>();
            GetDataUiDelegate onData = (v, n) => { values.Add(Tuple.Create(v, n)); return 0; };
            NotifyErrorDelegate onError = e => errors.Add(e);
            // Built with the test's own delegates in place of MainForm's handlers.
            object thread = Activator.CreateInstance(R.T("GetMeasureDataThread"), onData, onError, Main);
            // DevNum 3 on the thread and 5 on the getter show which number lands in each field of
            // the reports.
            thread.GetType().GetProperty("DevNum").SetValue(thread, 3);
            var getter = new ScriptedGetter { DevNum = 5 };
            R.Set(thread, "measGetter", getter);
            R.Call(thread, "startMeasure", new IntPtr(42));
            R.Call(thread, "start");
            // Two errors mean both 0x48F and the first 0x102 have been reported.
            Assert.True(Until(() => errors.Count >= 2, 5000));
            Assert.Equal(new IntPtr(42), getter.Handle);
            // Only the 0 result yields a value, stamped with the current time and carrying the
            // thread's DevNum.
            var value = Assert.Single(values);
            Assert.Equal(7, value.Item1.kindData);
            Assert.Equal(3, value.Item2);
            Assert.True((DateTime.Now - value.Item1.date).TotalSeconds < 10);
            // The error carries the thread's DevNum as channel and device number and the getter's
            // as deviceMngNum.
            Assert.Equal(new[] { 0x48F, 3, 3, 5 }, new[] { errors[0].errorNumber, errors[0].chNumber, errors[0].deviceNumber, errors[0].deviceMngNum });
            Assert.Equal(0x102, errors[1].errorNumber);
        }

        [Fact]
        public void GraveErrorTwiceWhileMeasuring_ShowsMessageForm_ClosingItClearsIt()
        {
            Start();
            R.State = 2;
            var grave = new ErrorInfo { errorNumber = 0x48F, deviceMngNum = -1 };
            R.Call(Main, "notifyMeasureError", new ErrorInfo { errorNumber = 0x102 });   // not grave: ignored
            R.Call(Main, "notifyMeasureError", grave);
            // One grave error opens nothing; the second opens the form, kept in errorForms.
            Assert.Null(C<MessageForm>("errorForms"));
            R.Call(Main, "notifyMeasureError", grave);
            var form = C<MessageForm>("errorForms");
            Assert.NotNull(form);
            Assert.Contains("CH1:デバイスが検出できません。", R.Get<Label>(form, "label").Text);
            Assert.EndsWith(" CH:1", form.Text);
            Assert.True(form.BIsError);
            form.Close();
            Pump(50);
            // Closing the form clears the field, so a later error can open a new one.
            Assert.Null(C<MessageForm>("errorForms"));
        }
    }
}
