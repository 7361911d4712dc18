using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MxhtspTray.Tests
{
    /// <summary>
    /// Plays the machine for a test: a fresh current folder with the bays folder, MxhtspTray.ini
    /// beside the program, and a tray built as Program.Main builds it.
    /// </summary>
    static class TestMachine
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static readonly string Output = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string ShippedIni = File.ReadAllText(Path.Combine(Output, "shipped", "MxhtspTray.ini"));
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "mxhtsp-tests-" + Process.GetCurrentProcess().Id);
        public static string Bays { get { return Path.Combine(Folder, "bays"); } }
        public static string IniPath { get { return Path.Combine(Output, "MxhtspTray.ini"); } }

        /// <summary>
        /// The shipped ini with lines "Key=Value" replaced in Disk1 and Disk2; disk 0 only in the
        /// bays; every bay unplugged; no log. The programs of Script stay.
        /// </summary>
        public static void Reset(string disk1 = "", string disk2 = "")
        {
            Directory.CreateDirectory(Folder);
            foreach (string entry in Directory.GetFileSystemEntries(Folder).Where(e => !e.EndsWith(".sh")))
                if (Directory.Exists(entry)) Directory.Delete(entry, true); else File.Delete(entry);
            Directory.CreateDirectory(Bays);
            Directory.SetCurrentDirectory(Folder);
            int disk2At = ShippedIni.IndexOf("[Disk2]");
            File.WriteAllText(IniPath, Override(ShippedIni.Substring(0, disk2At), disk1) + Override(ShippedIni.Substring(disk2At), disk2));
            Field("diskInfo").SetValue(null, new mxhtspfunc.DiskInfo[2]);
            Disk(0, "System", 10, "C:");
        }

        static string Override(string section, string lines)
        {
            foreach (string line in lines.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                section = Regex.Replace(section, "^" + line.Split('=')[0] + "=.*$", line.Replace("$", "$$"), RegexOptions.Multiline);
            return section;
        }

        public static void Disk(int n, string model, int usage, params string[] letters)
        {
            File.WriteAllText(Path.Combine(Bays, "disk" + n), String.Format("Model={0}\nSerialNumber=S{1}\nInterfaceType=SCSI\n{2}Usage={3}\n",
                model, n, String.Concat(letters.Select(l => "DriveLetter=" + l + "\n")), usage));
        }

        /// <summary>A program that runs the command first, then leaves the file Ran(name) behind.</summary>
        public static string Script(string name, string first = "")
        {
            string path = Path.Combine(Folder, name + ".sh");
            Directory.CreateDirectory(Folder);
            File.WriteAllText(path, "#!/bin/sh\n" + first + "\necho ran >> \"$0.ran\"\n");
            Process.Start("chmod", "+x " + path).WaitForExit();
            return path;
        }

        public static string Ran(string name)
        {
            return Path.Combine(Folder, name + ".sh.ran");
        }

        public static string Led0()
        {
            string path = Path.Combine(Bays, "led0");
            return File.Exists(path) ? File.ReadAllText(path).Replace("\n", "") : "";
        }

        public static string Log()
        {
            string path = Path.Combine(Folder, DateTime.Now.ToString("yyyy/MM/yyyy-MM-dd") + ".txt");
            return File.Exists(path) ? File.ReadAllText(path, Encoding.Unicode) : "";
        }

        /// <summary>
        /// Builds the tray as Program.Main does. Without polling, the bays with a disk count as
        /// plugged already and the polling thread is stopped once it has started.
        /// </summary>
        public static formGUITray Start(bool polling)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            if (!polling)
            {
                mxhtspfunc.DiskInfo[] bays = (mxhtspfunc.DiskInfo[])Field("diskInfo").GetValue(null);
                for (int i = 0; i < bays.Length; i++) bays[i].plugged = File.Exists(Path.Combine(Bays, "disk" + (i + 1))) ? 1 : 0;
            }
            formGUITray tray = new formGUITray();
            if (!polling) Polling(tray).mxhtspfunc_threadStop();
            return tray;
        }

        public static mxhtspfunc Polling(formGUITray tray)
        {
            return (mxhtspfunc)Field("mxhtspFunc").GetValue(tray);
        }

        public static void Stop(formGUITray tray)
        {
            Thread thread = (Thread)Field("mxhtspThread").GetValue(Polling(tray));
            if (thread.IsAlive) Polling(tray).mxhtspfunc_threadStop();
            tray.notifyIconTray.Visible = false;
            tray.Dispose();
        }

        /// <summary>Waits for the condition, pumping the UI thread's messages meanwhile.</summary>
        public static bool WaitFor(Func<bool> condition, int seconds = 30)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds) return false;
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return true;
        }

        public static void WaitForBalloon(formGUITray tray, string text)
        {
            Assert.True(WaitFor(() => tray.notifyIconTray.BalloonTipText == text), "no balloon: " + text);
        }

        /// <summary>Once a form of that type or name is open, hands it to the action (from a UI timer, so a modal loop runs it).</summary>
        public static void WhenShown(string name, Action<Form> action)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => (f.Name == name || f.GetType().Name == name) && f.Visible);
                if (form == null) return;
                timer.Stop();
                action(form);
            };
            timer.Start();
        }

        public static void Click(Form form, string text)
        {
            form.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();
        }

        public static FieldInfo Field(string name)
        {
            return new[] { typeof(formGUITray), typeof(mxhtspfunc), typeof(formSetting), typeof(formAboutBox) }
                .Select(t => t.GetField(name, Private)).First(f => f != null);
        }

        public static object Call(object target, string method)
        {
            return target.GetType().GetMethod(method, Private).Invoke(target, new object[] { null, EventArgs.Empty });
        }
    }
}
