/*
 * Tests the report items form, the report confirmation form, the Excel report entry point and the
 * progress form's suspend button. Forms are answered from Dlg.OnForm, their private controls read
 * with Ctl, and saved values checked by reloading the settings file with Reloaded. The Excel tests
 * stop at the confirmation form, by Cancel or because nothing is loaded.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace I0R700Link.Tests
{
    /// <summary>Jobs 10 and 11: report items and the Excel report up to where Mono stops it.</summary>
    public class ReportTests : AppTest
    {
        static T Ctl<T>(Form f, string name) => R.Get<T>(f, name);

        /// <summary>
        /// Drops the settings singleton and reads the XML file again, so asserts see only what was
        /// written to disk.
        /// </summary>
        static SettingData Reloaded()
        {
            SettingData.Instance = null;
            SettingData.LoadFromXmlFile();
            return SettingData.Instance;
        }

        [Fact]
        public void ReportItems_ShownWithSavedValues_OkSavesThem()
        {
            Start();
            // Set in memory only, to show the form reads current settings.
            SettingData.Instance.ManagementNum = "M-1";
            Item("ReportToolStripMenuItem").PerformClick();
            Pump(100);
            var form = Application.OpenForms.OfType<ReportForm>().Single();
            Assert.Equal("M-1", Ctl<TextBox>(form, "NumberTextBox").Text);
            Ctl<TextBox>(form, "NumberTextBox").Text = "M-2";
            Ctl<TextBox>(form, "DepartmentTextBox").Text = "Plant 3";
            Ctl<TextBox>(form, "ChargeTextBox").Text = "Sato";
            // OK saves and closes the form; Reloaded proves the values reached the file.
            Ctl<Button>(form, "OKbutton").PerformClick();
            Pump(50);
            Assert.True(form.IsDisposed);
            var saved = Reloaded();
            Assert.Equal(new[] { "M-2", "Plant 3", "Sato" }, new[] { saved.ManagementNum, saved.Department, saved.ChargeName });
        }

        [Fact]
        public void ExcelReport_NothingLoaded_SaysNoData()
        {
            Start();
            // With no file open the report stops at the no-data message, before any confirmation
            // form.
            C<Button>("buttonReport").PerformClick();
            Pump(100);
            Assert.Equal(new[] { R.Str("DisplayNoData") }, Dlg.Texts);
            Assert.Empty(Application.OpenForms.OfType<ReportConfirmForm>());
        }

        /// <summary>Readings an hour apart: the shown span gives the daily and weekly graph counts.</summary>
        [Theory]
        [InlineData(242, 11, 2)]   // 10 days 2 h: a started day counts, a started week counts
        [InlineData(339, 15, 2)]   // 14 days 3 h: whole weeks are not rounded up
        [InlineData(11, 0, 0)]     // under a day: no daily or weekly graph
        public void ExcelReport_EmptyItems_OffersItemsForm_ThenConfirmShowsGraphCounts(int hours, int days, int weeks)
        {
            // hours + 1 readings an hour apart span exactly hours hours: 242 h is 10 days and 2
            // hours.
            string path = Csv.Write(CsvDir, "R0000001", 1, new DateTime(2024, 5, 1, 9, 0, 0), 3600,
                Enumerable.Repeat("1.000", hours + 1).ToArray());
            string[] labels = null;
            bool[] enabled = null;
            // ReportForm appears because the report items are empty and is filled and confirmed;
            // ReportConfirmForm's labels and check boxes are captured, then it is cancelled.
            Dlg.OnForm = f =>
            {
                if (f is ReportForm)
                {
                    Ctl<TextBox>(f, "NumberTextBox").Text = "N-7";
                    Ctl<Button>(f, "OKbutton").PerformClick();
                    return true;
                }
                if (!(f is ReportConfirmForm)) return false;
                labels = new[] { "dailyGCntLabel", "weeklyGCntLabel", "labelTooMuch1", "labelTooMuch2" }.Select(n => Ctl<Label>(f, n).Text).ToArray();
                enabled = new[] { Ctl<CheckBox>(f, "dailyCheckBox").Enabled, Ctl<CheckBox>(f, "weeklyCheckBox").Enabled };
                Ctl<Button>(f, "Cancelbutton").PerformClick();
                return true;
            };
            Start();
            Open(path);
            C<Button>("buttonReport").PerformClick();
            Pump(100);
            // The only message is the question offering the report items, answered OK by default.
            Assert.Equal(new[] { R.Str("DoYouSetReportItems") }, Dlg.Texts);
            Assert.Equal("N-7", Reloaded().ManagementNum);
            Assert.NotNull(labels);
            // TooMuchTime appears in the first warning label only above ten daily graphs; the
            // second label stays empty in all three cases.
            Assert.Equal(new[] { R.Str("drawGraphCount") + days, R.Str("drawGraphCount") + weeks, days > 10 ? R.Str("TooMuchTime") : "", "" }, labels);
            // Each check box is enabled only when its graph count is above zero.
            Assert.Equal(new[] { days > 0, weeks > 0 }, enabled);
            Assert.Empty(Application.OpenForms.OfType<SimpleForm>());     // Cancel: no workbook begun
        }

        [Fact]
        public void ReportConfirm_Ok_SavesTheCheckBoxes()
        {
            Start();
            Dlg.OnForm = f =>
            {
                if (!(f is ReportConfirmForm)) return false;
                Ctl<CheckBox>(f, "dailyCheckBox").Checked = true;
                Ctl<CheckBox>(f, "weeklyCheckBox").Checked = true;
                Ctl<Button>(f, "OKbutton").PerformClick();
                return true;
            };
            // Counts of 3 daily and 2 weekly graphs; ShowDialog runs a modal loop in which the
            // Dialogs timer still ticks.
            var result = new ReportConfirmForm(3, 2).ShowDialog();
            Assert.Equal(DialogResult.OK, result);
            var saved = Reloaded();
            Assert.True(saved.BIsDailyGraph && saved.BIsWeeklyGraph);
        }

        [Fact]
        public void ProgressForm_SuspendButton_SetsSuspended()
        {
            Start();
            var form = new ProgressForm("", Main);
            form.setSuspendButton("Stop");
            form.Show();
            var button = R.Get<Button>(form, "buttonSuspend");
            Assert.True(button.Visible);
            Assert.False(form.BIsSuspended);
            button.PerformClick();
            Assert.True(form.BIsSuspended);
        }
    }
}
