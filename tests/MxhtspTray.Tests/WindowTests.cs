/*
 * Exercises the settings window and its dialogs with polling off. The constructor sets up two bay
 * disks; only the first one logs, and it holds two letters. Each test calls private click handlers
 * by reflection. Any modal box is answered through a WhenShown callback, which is registered
 * before the call that opens the box.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ini;
using Xunit;
using static MxhtspTray.Tests.TestMachine;

namespace MxhtspTray.Tests
{
    /// <summary>The settings window, and the dialogs that it and the tray menu open.</summary>
    public class WindowTests : IDisposable
    {
        readonly formGUITray tray;
        readonly ListView list;

        public WindowTests()
        {
            Reset(disk1: "LogEvent=YES");
            Disk(1, "BayDisk One", 10, "D:", "F:");
            // Disk 2's bay file is written by hand with Model, DriveLetter and Usage lines.
            File.WriteAllText(Path.Combine(Bays, "disk2"), "Model=BayDisk Two\nDriveLetter=E:\nUsage=10\n");
            tray = Start(polling: false);
            list = (ListView)Field("listViewTray").GetValue(tray);
        }

        public void Dispose()
        {
            // OpenForms is copied with ToList first, because closing a form removes it from that
            // collection during the loop.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Close();
            Stop(tray);
        }

        [Fact]
        public void SettingsListsTheBayDisksWithLogModelAndLetters()
        {
            Call(tray, "Settings_Click");
            Assert.True(tray.Visible);
            Assert.Equal(2, list.Items.Count);
            // Each letter is followed by a space inside parentheses, so D: and F: become (D: F: ).
            // The checkbox mirrors LogEvent, which is YES only for disk 1.
            Assert.Equal(new[] { "True", "BayDisk One", "(D: F: )" },
                new[] { list.Items[0].Checked.ToString(), list.Items[0].SubItems[1].Text, list.Items[0].SubItems[2].Text });
            Assert.Equal(new[] { "False", "BayDisk Two", "(E: )" },
                new[] { list.Items[1].Checked.ToString(), list.Items[1].SubItems[1].Text, list.Items[1].SubItems[2].Text });
            Assert.Equal("(-1MB )", list.Items[1].SubItems[3].Text);
        }

        [Theory]
        [InlineData("Yes", "NO", "YES")]
        [InlineData("No", "YES", "NO")]
        public void ApplyLogOptionWritesLogEventForEachListedDiskOnlyOnYes(string answer, string disk1, string disk2)
        {
            Call(tray, "Settings_Click");
            // Both checkboxes are flipped from their loaded state. On Yes, disk 1 is written NO
            // and disk 2 YES. On No, disk 1 keeps the YES that Reset wrote and disk 2 reads NO.
            list.Items[0].Checked = false;
            list.Items[1].Checked = true;
            // The handler is registered first, because the confirmation box is modal and would
            // block btnApplyLog_Click.
            WhenShown("MessageBoxForm", box => Click(box, answer));
            Call(tray, "btnApplyLog_Click");
            IniFile ini = new IniFile(IniPath);
            Assert.Equal(new[] { disk1, disk2 }, new[] { ini.IniReadValue("Disk1", "LogEvent"), ini.IniReadValue("Disk2", "LogEvent") });
        }

        [Fact]
        public void EditSettingOpensOneFormForTheSelectedDiskAndSaveWritesItsSection()
        {
            Call(tray, "Settings_Click");
            list.Items[1].Selected = true;
            Call(tray, "btnEditSetting_Click");
            // A second press while the form is open must not open another form, as Single below
            // checks.
            Call(tray, "btnEditSetting_Click");
            formSetting setting = Application.OpenForms.OfType<formSetting>().Single();
            TextBox letter = (TextBox)Field("textBoxDiskLetter").GetValue(setting);
            Assert.Equal("E:", letter.Text);

            letter.Text = "G:";
            ((CheckBox)Field("checkBoxDiskFull").GetValue(setting)).Checked = true;
            ((TextBox)Field("textBoxDiskFull").GetValue(setting)).Text = "/bin/full";
            ((NumericUpDown)Field("numericUpDownDiskUsage").GetValue(setting)).Value = 75;
            ((NumericUpDown)Field("numericUpDownScanInterval").GetValue(setting)).Value = 9;
            // LogEvent is changed on the running settings just before Save and is expected to
            // survive there, even though the form has no LogEvent control.
            tray.configSettingArray[1].LogEvent = true;
            Call(setting, "btnSave_Click");

            IniFile.CONFIG_SETTINGS read = new IniFile.CONFIG_SETTINGS();
            // Sections are one-based, so list row 1 is read back as disk 2.
            new IniFile(IniPath).IniGetConfigSettings(2, ref read);
            // The checked disk-full box is saved as IsCustomProgramDiskFull true, while
            // IsCheckDiskSize stays false.
            Assert.Equal(new object[] { "G:", true, "/bin/full", 75, 9, false },
                new object[] { read.DriveLetter, read.IsCustomProgramDiskFull, read.CustomProgramDiskFull, read.DiskUsage, read.ScanInterval, read.IsCheckDiskSize });
            IniFile.CONFIG_SETTINGS running = tray.configSettingArray[1];
            Assert.Equal(new object[] { "G:", "/bin/full", 75, 9, true },
                new object[] { running.DriveLetter, running.CustomProgramDiskFull, running.DiskUsage, running.ScanInterval, running.LogEvent });
            // Save also closes the form.
            Assert.Empty(Application.OpenForms.OfType<formSetting>());
        }

        [Fact]
        public void CancelOnTheSettingFormWritesNothing()
        {
            string before = File.ReadAllText(IniPath);
            // Index 0 is disk 1, whose letter is D:.
            formSetting setting = new formSetting(0, tray);
            setting.Show();
            ((TextBox)Field("textBoxDiskLetter").GetValue(setting)).Text = "G:";
            Call(setting, "btnCancel_Click");
            Assert.Equal(before, File.ReadAllText(IniPath));
            Assert.Equal("D:", tray.configSettingArray[0].DriveLetter);
        }

        [Fact]
        public void AboutShowsTitleAndVersionAndNoSecondBox()
        {
            string[] shown = null;
            int boxes = 0;
            WhenShown("formAboutBox", box =>
            {
                shown = new[] { ((Label)Field("labelProductName").GetValue(box)).Text, ((Label)Field("labelVersion").GetValue(box)).Text };
                // About is clicked again while the box is open, and the count is taken before OK
                // closes it.
                Call(tray, "About_Click");
                boxes = Application.OpenForms.OfType<formAboutBox>().Count();
                Click(box, "OK");
            });
            Call(tray, "About_Click");
            Assert.Equal(new[] { tray.Text, "Version 1.0.0.0" }, shown);
            Assert.Equal(1, boxes);
        }

        [Fact]
        public void MinimisingTheWindowHidesItToTheTray()
        {
            Call(tray, "Settings_Click");
            tray.WindowState = FormWindowState.Minimized;
            // Hiding follows the minimise asynchronously, so visibility is polled.
            Assert.True(WaitFor(() => !tray.Visible, 5));
        }
    }
}
