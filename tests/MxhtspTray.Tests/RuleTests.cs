/*
 * Tests the tray's logging, ini reading and disk-usage check through TestMachine, which rebuilds
 * the bays folder, the ini beside the program and the static disk table before each test. The
 * usage tests start the tray without polling and call mxhtspfunc_handle_disk_usage on disk 1
 * themselves. They then check the led0 file, the balloon text and the marker file a script leaves.
 * Each tray is stopped in a finally block so that a failed assert does not leave its thread and
 * tray icon behind.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Ini;
using Xunit;
using static MxhtspTray.Tests.TestMachine;

namespace MxhtspTray.Tests
{
    /// <summary>The event log, the ini rules and the branches of the usage check.</summary>
    public class RuleTests
    {
        [Fact]
        public void EventLogWritesDatedLinesToTheDayFileUnderYearAndMonth()
        {
            Reset();
            // Two separate logfunction instances must both append to the same day file; the count
            // of 2 shows that the second does not overwrite the first.
            new logfunction().Write("Disk {0} status: {1}", 1, "plugged");
            new logfunction().Write("second");
            string day = Path.Combine(Folder, DateTime.Now.ToString("yyyy"), DateTime.Now.ToString("MM"), DateTime.Now.ToString("yyyy-MM-dd") + ".txt");
            // The log is written as UTF-16 (Encoding.Unicode), so it is read back with that
            // encoding.
            string[] lines = File.ReadAllLines(day, Encoding.Unicode);
            Assert.Equal(2, lines.Length);
            Assert.Matches(@"^\d{4}/\d\d/\d\d \d\d:\d\d:\d\d Disk 1 status: plugged$", lines[0]);
            Assert.EndsWith(" second", lines[1]);
        }

        [Fact]
        public void IniFlagsAreTrueOnlyForUpperCaseYes()
        {
            // The spaces around the last value show that padding is trimmed before the exact YES
            // comparison.
            Reset(disk1: "LogEvent=yes\nIsCustomProgramButtonPressed=Yes\nIsCustomProgramDiskPlugged=YES\nCheckDiskUsage= YES ");
            IniFile.CONFIG_SETTINGS settings = new IniFile.CONFIG_SETTINGS();
            new IniFile(IniPath).IniGetConfigSettings(1, ref settings);
            Assert.Equal(new[] { false, false, true, true },
                new[] { settings.LogEvent, settings.IsCustomProgramButtonPressed, settings.IsCustomProgramDiskPlugged, settings.IsCheckDiskSize });
        }

        [Fact]
        public void BlankDiskUsageReadsAsZeroAndBlankScanIntervalAsTheDefaultAndTheRestIsRead()
        {
            Reset(disk1: "DiskUsage=\nCustomProgramDiskFull=/bin/true\nScanInterval=");
            IniFile.CONFIG_SETTINGS settings = new IniFile.CONFIG_SETTINGS();
            new IniFile(IniPath).IniGetConfigSettings(1, ref settings);
            // Assert.Equal on object arrays compares boxed values, so the matches against 0 and 60
            // also require both fields to be ints.
            Assert.Equal(new object[] { 0, "/bin/true", 60 }, new object[] { settings.DiskUsage, settings.CustomProgramDiskFull, settings.ScanInterval });
        }

        static formGUITray UsageCheck(string disk1, int usage)
        {
            // Override applies the lines in order, so a CheckDiskUsage line passed by the caller
            // replaces the YES set here.
            Reset(disk1: "CheckDiskUsage=YES\nDiskUsage=50\n" + disk1);
            Disk(1, "BayDisk One", usage, "D:");
            // Without polling, disk 1 already counts as plugged and the thread is stopped, so only
            // the explicit call in each test checks usage.
            return Start(polling: false);
        }

        [Fact]
        public void UsageBelowTheLimitOrWithCheckingOffDoesNothing()
        {
            // 49 is just under the limit of 50, while 90 is over it but with checking turned off.
            foreach (string[] setting in new[] { new[] { "CheckDiskUsage=YES", "49" }, new[] { "CheckDiskUsage=NO", "90" } })
            {
                formGUITray tray = UsageCheck(setting[0], int.Parse(setting[1]));
                try
                {
                    Polling(tray).mxhtspfunc_handle_disk_usage(mxhtspapi.mxhtsp_open(), 1);
                    // Pumps queued UI messages so that any balloon or LED change posted by the
                    // check would show before the asserts run.
                    Application.DoEvents();
                    Assert.Equal("", Led0());
                    // The balloon still holds the text set when Start stopped the thread, which
                    // shows that no new message was raised.
                    Assert.Equal("Stopping Selmeria Disk Hot Swap Application.", tray.notifyIconTray.BalloonTipText);
                }
                finally { Stop(tray); }
            }
        }

        [Fact]
        public void UsageAtTheLimitRunsTheDiskFullProgramAfterItsMessage()
        {
            // A usage of 60 is past the limit of 50, so this case takes the disk-full branch.
            formGUITray tray = UsageCheck("IsCustomProgramDiskFull=YES\nCustomProgramDiskFull=" + Script("full"), 60);
            try
            {
                // Starting at true makes the test fail if the message box never appears. The
                // handler runs inside the box's modal loop, so false means the script had not run
                // while the message was shown.
                bool ranBeforeTheMessage = true;
                WhenShown("MessageBoxForm", box => { ranBeforeTheMessage = File.Exists(Ran("full")); Click(box, "OK"); });
                Polling(tray).mxhtspfunc_handle_disk_usage(mxhtspapi.mxhtsp_open(), 1);
                Assert.False(ranBeforeTheMessage);
                Assert.True(File.Exists(Ran("full")));
                Assert.Equal("", Led0());
            }
            finally { Stop(tray); }
        }
    }
}
