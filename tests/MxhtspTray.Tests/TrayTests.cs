/*
 * Runs the tray form and its polling thread against a simulated machine. Each test resets the
 * per-disk settings, starts the tray, and writes or deletes files under Bays to plug disks, pull
 * disks or press buttons. It then waits for the resulting balloon, log line, program marker or LED
 * trace. The tray is stopped in a finally block, except in the exit test, where Exit_Click does
 * the stopping.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;
using static MxhtspTray.Tests.TestMachine;

namespace MxhtspTray.Tests
{
    /// <summary>The tray and its polling thread, run as Program.Main joins them.</summary>
    public class TrayTests
    {
        [Fact]
        public void StartReadsTheIniShowsTheStartingBalloonAndPolls()
        {
            // Settings for the second disk land in configSettingArray[1], so the array is
            // zero-based against the one-based disk numbers.
            Reset(disk2: "ScanInterval=7\nCustomProgramDiskFull=/bin/true");
            formGUITray tray = Start(polling: true);
            try
            {
                Assert.Equal(7, tray.configSettingArray[1].ScanInterval);
                Assert.Equal("/bin/true", tray.configSettingArray[1].CustomProgramDiskFull);
                Assert.True(tray.notifyIconTray.Visible);
                WaitForBalloon(tray, "Starting Selmeria Disk Hot Swap Application ...");
                // The thread is read from the polling object's private field, and IsAlive shows
                // that Start with polling: true launched it.
                Assert.True(((Thread)Field("mxhtspThread").GetValue(Polling(tray))).IsAlive);
            }
            finally { Stop(tray); }
        }

        [Fact]
        public void PluggingDisksGivesBalloonsRefreshesTheListLogsAndRunsThePluggedProgramWhereSet()
        {
            // Disk 1 turns on logging and a plugged program that writes 100000 bytes of output.
            // Disk 2 names a plugged program but leaves IsCustomProgramDiskPlugged unset.
            Reset(disk1: "LogEvent=YES\nIsCustomProgramDiskPlugged=YES\nCustomProgramDiskPlugged=" + Script("plugged1", "head -c 100000 /dev/zero"),
                  disk2: "CustomProgramDiskPlugged=" + Script("plugged2"));
            formGUITray tray = Start(polling: true);
            try
            {
                Disk(1, "BayDisk One", 10, "D:");
                Disk(2, "BayDisk Two", 10, "E:");
                WaitForBalloon(tray, "Disk 1 status: unplugged -> plugged");
                Assert.True(WaitFor(() => File.Exists(Ran("plugged1"))));
                // Disk 2's balloon is awaited after disk 1's noisy program has run, which checks
                // that the program's output does not hold up the next disk.
                WaitForBalloon(tray, "Disk 2 status: unplugged -> plugged");
                Assert.True(WaitFor(() => tray.diskInfoList.Count == 3 && tray.diskInfoList[2].Model == "BayDisk Two"));
                // The pause gives disk 2's program time to run. Its marker must still be missing,
                // because the Is flag was not set.
                Thread.Sleep(1500);
                Assert.False(File.Exists(Ran("plugged2")));
                Assert.Contains(" Disk 1 status: unplugged -> plugged", Log());
                // Disk 2 has no LogEvent=YES, so none of its events reach the log.
                Assert.DoesNotContain("Disk 2", Log());
            }
            finally { Stop(tray); }
        }

        [Fact]
        public void PullingADiskGivesTheBalloonLogsAndRunsTheUnpluggedProgram()
        {
            Reset(disk1: "LogEvent=YES\nIsCustomProgramDiskUnPlugged=YES\nCustomProgramDiskUnPlugged=" + Script("unplugged"));
            Disk(1, "BayDisk One", 10, "D:");
            formGUITray tray = Start(polling: true);
            try
            {
                WaitForBalloon(tray, "Disk 1 status: unplugged -> plugged");
                File.Delete(Path.Combine(Bays, "disk1"));
                WaitForBalloon(tray, "Disk 1 status: plugged -> unplugged");
                Assert.True(WaitFor(() => File.Exists(Ran("unplugged"))));
                Assert.Contains(" Disk 1 status: plugged -> unplugged", Log());
                // After the only bay disk is pulled, the list is back to one entry, against three
                // with both bays filled.
                Assert.Single(tray.diskInfoList);
            }
            finally { Stop(tray); }
        }

        [Fact]
        public void PressingTheButtonRemovesThePluggedBaysDrivesLogsThemAndBlinksTheLed()
        {
            Reset(disk1: "LogEvent=YES", disk2: "LogEvent=YES");
            Disk(1, "BayDisk One", 10, "D:");
            Disk(2, "BayDisk Two", 10, "E:");
            formGUITray tray = Start(polling: true);
            try
            {
                // Waiting for disk 2's log line makes sure both plug events were handled before
                // the button is pressed.
                Assert.True(WaitFor(() => Log().Contains(" Disk 2 status: unplugged -> plugged")));
                // Disk 1 is rewritten with letter G: before the press. The test then expects its
                // removal to fail and its bay file to stay, while disk 2's bay file is deleted.
                Disk(1, "BayDisk One", 10, "G:");
                File.WriteAllText(Path.Combine(Bays, "button1"), "");
                WaitForBalloon(tray, "Disk1 unmount fail\n");
                Assert.True(WaitFor(() => !File.Exists(Path.Combine(Bays, "disk2"))));
                WaitForBalloon(tray, "Disk2 has been unmounted\n");
                Assert.Contains(" Disk1 unmount fail", Log());
                Assert.Contains(" Disk2 has been unmounted", Log());
                Assert.True(File.Exists(Path.Combine(Bays, "disk1")));
                // The LED trace is polled rather than read once. The button-program test below
                // expects a trace half this length.
                Assert.True(WaitFor(() => Led0() == "010010010010010010010010"));
                WaitForBalloon(tray, "Disk 2 status: plugged -> unplugged");
            }
            finally { Stop(tray); }
        }

        [Fact]
        public void PressingTheButtonRunsTheButtonProgramInsteadWhereSet()
        {
            Reset(disk1: "IsCustomProgramButtonPressed=YES\nCustomProgramButtonPressed=" + Script("button"));
            Disk(1, "BayDisk One", 10, "D:");
            formGUITray tray = Start(polling: true);
            try
            {
                WaitForBalloon(tray, "Disk 1 status: unplugged -> plugged");
                File.WriteAllText(Path.Combine(Bays, "button2"), "");
                Assert.True(WaitFor(() => File.Exists(Ran("button"))));
                Assert.True(WaitFor(() => Led0() == "010010010010"));
                // The custom program takes the place of removal, so disk 1's bay file remains.
                Assert.True(File.Exists(Path.Combine(Bays, "disk1")));
            }
            finally { Stop(tray); }
        }

        [Fact]
        public void DiskUsageAtTheLimitTakesTheDefaultActionOnTheTimer()
        {
            // A usage of 50 against a DiskUsage limit of 50 triggers the action, so equality
            // counts as full. No CustomProgramDiskFull is set, so the default action is reported.
            Reset(disk1: "CheckDiskUsage=YES\nDiskUsage=50\nScanInterval=10");
            Disk(1, "BayDisk One", 50, "D:");
            formGUITray tray = Start(polling: true);
            try
            {
                WaitForBalloon(tray, "Use system default action");
                // Ends the timers before their second round, which would blink on in later tests.
                Polling(tray).mxhtspfunc_threadStop();
                Assert.True(WaitFor(() => Led0() == "010010"));
            }
            finally { Stop(tray); }
        }

        [Fact]
        public void ExitStopsPollingAndShowsTheStoppingBalloon()
        {
            Reset();
            formGUITray tray = Start(polling: true);
            Thread polling = (Thread)Field("mxhtspThread").GetValue(Polling(tray));
            // The thread is already dead on the next line, so Exit_Click returns only after
            // polling has ended.
            Call(tray, "Exit_Click");
            Assert.False(polling.IsAlive);
            Assert.Equal("Stopping Selmeria Disk Hot Swap Application.", tray.notifyIconTray.BalloonTipText);
            Assert.False(tray.notifyIconTray.Visible);
        }
    }
}
