/*
 * Runs a disk hot-swap monitor. A worker thread polls a controller through mxhtspapi for disk plug
 * state and button presses, while one System.Timers.Timer per disk periodically checks partition
 * usage. Changes are found by comparing each poll with the static diskInfo array. They are
 * reported as tray balloons, optionally logged, and can launch the custom program set for that
 * event in formgui.configSettingArray. The controller handle from mxhtspfunc_open reaches the
 * timer callbacks through g_fd. mxhtspfunc_threadStart begins the loop, and mxhtspfunc_threadStop
 * sets the stop flag and waits for the loop to close the handle.
 */
using System;
using System.IO;
using System.Timers;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices; //for [DllImport]

namespace MxhtspTray
{
    class mxhtspfunc
    {
        public const uint OPEN_EXISTING = 3;
        public const uint INVALID_HANDLE_VALUE = 0;
        // File access rights
        const uint GENERIC_READ = 0x80000000;
        const uint GENERIC_WRITE = 0x40000000;     
         
        // IoControlCode values
        public const int IOCTL_STORAGE_GET_DEVICE_NUMBER = 0x002D1080;
        const uint IOCTL_STORAGE_EJECT_MEDIA = 0x002D4808;

        private const string DRIVE_LETTER_DST_CF = "C:";
        private const string DRIVE_LETTER_DST_DISK1 = "D:";
        private const string DRIVE_LETTER_DST_DISK2 = "E:";
        private const string DRIVE_LETTER_SRC_DISK = "D:";
        private const string DRIVE_LETTER_DST_DISK = "E:";
        
        private const int DISK_SCSI_PORT_CF = 0;
        private const int DISK_SCSI_PORT_SSD = 1;
        private const int DISK_SCSI_PORT_DISK1 = 2;
        private const int DISK_SCSI_PORT_DISK2 = 3;


        private const int DISK_LOCATION_DISK1 = 2;
        private const int DISK_LOCATION_DISK2 = 0;
        private const int DISK_LOCATION_NOT_MATCH = 0;
        private const int DISK_LOCATION_MATCH = 1;
        private const int DISK_NO_MATCHED_DEVICE = 2;

        /// <summary>
        /// Disks are numbered 1 to MAX_DISK_NUMBER in calls and messages; arrays indexed by disk
        /// use number - 1.
        /// </summary>
        private const int MAX_DISK_NUMBER = 2;

# region for plugged
        /// <summary>
        /// Per-disk runtime state; within this class only plugged and led_warn are written.
        /// </summary>
        public struct DiskInfo
        {
            public int plugged;
            public int btn_last_pressed;
            public int btn_switch_pressed;
            public int btn_time_accum;
            public int led_on;
            public int led_warn; //0: OFF, 1: Warn
        }
#endregion

        /// <summary>
        /// Static and zero-initialised, so every disk starts as unplugged (0). A disk already
        /// present at startup is therefore reported as unplugged -&gt; plugged on the first poll.
        /// </summary>
        static private DiskInfo[] diskInfo = new DiskInfo[MAX_DISK_NUMBER];
        private const string log_path = @"C:\Program Files\SELMERIA\mxhtsp\log";
        private const string config_path = @"C:\Program Files\SELMERIA\mxhtsp\config";
        private const string script_path = @"C:\""Program Files""\MOXA\mxhtsp\script";
        private const string action_disk_script = "action_disk1_plugged";
        private const string action_button_script = "action_btn1_pressed_short";
        private const string action_part_script = "action_over_usage";
        /// <summary>
        /// Also used as the 5000 ms pause inside mxhtspfunc_handle_disk_usage.
        /// </summary>
        private const int TIME_BTN_LONG_PRESSED = 5000;
        private const int SLEEP_TIME = 100;
        private const int TIME_CHECK_PARTITION = 60000;
        private const int LINE_MAX = 100;
        private const int DISK_STATUS_PLUGGED = 1;
        private const int DISK_STATUS_UNPLUGGED = 0;
        private const string INI_FILENAME = "MxhtspTray.ini";

        private string[] iniFileItems = {     
            "DiskLetter",
            "IsCustomProgramButtonPressed",
            "CustomProgramButtonPressed",
            "IsCustomProgramDiskPlugged",
            "CustomProgramDiskPlugged",
            "IsCustomProgramDiskUnPlugged",
            "CustomProgramDiskUnPlugged",
            "CheckDiskUsage",
            "DiskUsage",
            "IsCustomProgramDiskFull",
            "CustomProgramDiskFull",
            "ScanInterval", 
        };

        /// <summary>
        /// One timer per disk, indexed by disk number - 1. OnTimedEvent finds the disk by matching
        /// the sender against this array.
        /// </summary>
        private static System.Timers.Timer[] diskTimers;
        /// <summary>
        /// Serialises mxhtspfunc_handle_disk_usage across the timers' thread-pool callbacks.
        /// </summary>
        object thisLock = new Object();
        private System.Threading.Thread mxhtspThread;
        private logfunction logFunction = new logfunction();
        private formGUITray formgui;
        /// <summary>
        /// volatile so the worker loop sees RequestStop's write from another thread without a lock.
        /// </summary>
        private volatile bool _shouldStop;
        private int diskCount = 0;
        /// <summary>
        /// Controller handle from mxhtspfunc_open, set when DoWork starts and kept here for timer
        /// callbacks, which receive no handle argument.
        /// </summary>
        int g_fd = 0;
        /// <summary>
        /// Snapshot of each disk's LogEvent taken when DoWork starts; later changes to
        /// configSettingArray do not change logging while the loop runs.
        /// </summary>
        private bool[] gLogEvent = new bool[MAX_DISK_NUMBER];
        /// <summary>
        /// Both are captured when the object is built, so it must be constructed on the thread that
        /// owns the tray icon. mxhtspfunc_show_balloon_text posts to this context from other
        /// threads.
        /// </summary>
        private System.Threading.Thread uiThread = System.Threading.Thread.CurrentThread;
        private System.Threading.SynchronizationContext uiContext = System.Threading.SynchronizationContext.Current;
        
        [DllImport("Kernel32.dll", EntryPoint = "CreateFile", SetLastError = true)]
        public static extern IntPtr CreateFile(string FileName,
            uint DesiredAccess,
            uint ShareMode,
             IntPtr lpSecurityAttributes,
            uint CreationDisposition,
            uint dwFlagsAndAttributes,
           IntPtr hTemplateFile
            );

        [DllImport("Kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
        public static extern int CloseHandle(
            IntPtr hObject
            );

        [DllImport("Kernel32.dll", EntryPoint = "DeviceIoControl", SetLastError = true)]
        public static extern bool DeviceIoControl(
            IntPtr hDevice,
            uint IoControlCode,
            IntPtr InMediaRemoval,
            uint InBufferSize,
            IntPtr OutBuffer,
            int OutBufferSize,
            out int BytesReturned,
            IntPtr Overlapped
            );

        [DllImport("Kernel32.dll", EntryPoint = "DeleteVolumeMountPoint", SetLastError = true)]
        public static extern bool DeleteVolumeMountPoint(
            string volumeMountPoint
            );

        [DllImport("Kernel32.dll", EntryPoint = "GetLogicalDrives", SetLastError = true)]
        public static extern int GetLogicalDrives(
            );


        /// <summary>
        /// Field order must match the native structure filled by IOCTL_STORAGE_GET_DEVICE_NUMBER,
        /// because PtrToStructure copies it by sequential layout.
        /// </summary>
        private struct STORAGE_DEVICE_NUMBER
        {
            public int DeviceType;
            public int DeviceNumber;
            public int PartitionNumber;
        }

       public mxhtspfunc(formGUITray form)
        {
            formgui = form;
            diskCount = MAX_DISK_NUMBER;
        }

        /// <summary>
        /// Main polling loop; runs until RequestStop sets _shouldStop, and disposes the timers and
        /// closes the controller handle on exit.
        /// </summary>
        public void DoWork()
        {
            // ret holds the controller handle for the whole loop and is passed to every handler.
            int ret = 0;
            int i = 0;
            int disk_num = 0;

            ret = mxhtspfunc_open();
            g_fd = ret;
            
            // Timers start before the loop and run independently of it. configSettingArray must
            // already hold MAX_DISK_NUMBER entries here and below.
            PrepareTimer(MAX_DISK_NUMBER);

            for (i = 0; i < MAX_DISK_NUMBER; i++)
            {            
                gLogEvent[i] = formgui.configSettingArray[i].LogEvent;
            }

            // Each pass polls plug state for disks 1 and 2, sleeps 1 s, polls both buttons, then
            // sleeps 1 s. Each input is therefore sampled about every 2 s plus handler time, and a
            // stop request takes effect only at the end of a pass.
            while (!_shouldStop)
            {
                for (i = 0; i < MAX_DISK_NUMBER; i++)
                {
                    disk_num = i + 1;

                    try
                    {
                        // Each disk has its own try, so an exception for disk 1 still lets disk 2
                        // be polled; the exception itself is discarded.
                        mxhtspfunc_handle_disk_plugged(ret, disk_num);
                    }
                    catch (Exception)
                    {

                    }                    
                }
                System.Threading.Thread.Sleep(1000);
                try
                {
                    // Unlike the plug loop, one try covers both buttons, so an exception for
                    // button 1 skips button 2 in this pass.
                    for (i = 0; i < MAX_DISK_NUMBER; i++)
                        mxhtspfunc_handle_button_pressed(ret, i + 1);

                }
                catch (Exception)
                {

                }

                System.Threading.Thread.Sleep(1000);
            }
            foreach (System.Timers.Timer timer in diskTimers)
                timer.Dispose();
            mxhtspfunc_close(ret);
        }
        
        private void PrepareTimer(int diskCount)
        {
            int diskIndex;
            
            diskTimers = new System.Timers.Timer[diskCount];

            for (diskIndex = 0 ; diskIndex < diskCount; diskIndex++)
            {
                diskTimers[diskIndex] = new System.Timers.Timer();
                diskTimers[diskIndex].Elapsed += new ElapsedEventHandler(OnTimedEvent);
                // Interval is in milliseconds: ScanInterval 60 gives 60000. AutoReset keeps its
                // default, so each timer keeps firing until it is disposed.
                diskTimers[diskIndex].Interval = (formgui.configSettingArray[diskIndex].ScanInterval)*1000;
                diskTimers[diskIndex].Enabled = true;
            }
        }

        public void RequestStop()
        {
            _shouldStop = true;
        }

        /// <summary>
        /// For every disk marked plugged, either removes its first drive letter with the external
        /// tool or, when the button's custom program is enabled, runs that program instead. The LED
        /// is flashed in both cases.
        /// </summary>
        private void RemoveDiskDrives(int fd)
        {
            string msg = " ";
            string DrivePath = " ";
            bool ret = true;
            int diskNumberIndex;
            bool isCustomProgramEnabled;
            int diskNumber = 0;
            int ledIndex = 0;
            int diskPosition = 0;
            
            Ini.IniFile.CONFIG_SETTINGS configSettings = new Ini.IniFile.CONFIG_SETTINGS();

            #region original
            for (int k = 0; k < MAX_DISK_NUMBER; k++)
            {

                diskNumberIndex = k + 1;
                configSettings = formgui.configSettingArray[k];

                // Chooses the diskInfoList entry. With 3 entries, disks 1 and 2 use positions 1
                // and 2; with 2 entries, both use position 1, the last one.
                if (diskNumberIndex < formgui.diskInfoList.Count)
                {
                    diskPosition = diskNumberIndex;
                }
                else
                {
                    diskPosition = formgui.diskInfoList.Count - 1;
                }
                
                // diskNumber is the Index of that list entry, not k + 1; it selects the log flag
                // and appears in the messages.
                diskNumber = Convert.ToInt32(formgui.diskInfoList[diskPosition].Index);

                isCustomProgramEnabled = formgui.configSettingArray[k].IsCustomProgramButtonPressed;

                if (diskInfo[k].plugged == DISK_STATUS_PLUGGED)
                {
                    if (!isCustomProgramEnabled)
                    {
                        DrivePath = formgui.diskInfoList[diskPosition].LogicDisks[0].DriveLetter;

                        // Blocks until the removal tool exits; its exit code decides which balloon
                        // and log line follow.
                        ret = mxhtspfunc_removeDriveByLetter(DrivePath);
                        if (ret)
                        {
                            msg =String.Format("Disk{0} has been unmounted\n", diskNumber);
                            mxhtspfunc_show_balloon_text(@"Info", msg, 3000);
                            if (gLogEvent[diskNumber - 1])
                            {
                                logFunction.Write(msg);
                            }
                        }
                        else
                        {
                            msg = String.Format("Disk{0} unmount fail\n", diskNumber);
                            mxhtspfunc_show_balloon_text(@"Error", msg, 3000);
                            if (gLogEvent[diskNumber - 1])
                            {
                                logFunction.Write(msg);
                            }
                        }
                        // ledIndex stays 0, so the same LED flashes for either disk. times 3 with
                        // 1000 ms gives four on/off cycles, about 8 s, on the worker thread.
                        mxhtspfunc_displayLed(fd, ledIndex, 3, 1000);
  
                    }
                    else
                    {
                        // Runs synchronously: the worker waits until the program exits before the
                        // LED flash and the next disk.
                        mxhtspfunc_executeProgram(configSettings.CustomProgramButtonPressed, null);
                        mxhtspfunc_displayLed(fd, ledIndex, 3, 1000);
                        if (gLogEvent[diskNumber - 1])
                        {
                            msg = String.Format("Execute custom program : {0}\n", configSettings.CustomProgramButtonPressed);
                            logFunction.Write(msg);
                        }
                     }
                }
            }        
            #endregion
        }

        // --------- Detail implementation of each function

        public void mxhtspfunc_threadStart()
        {
            mxhtspThread = new System.Threading.Thread(new System.Threading.ThreadStart(DoWork));
            mxhtspfunc_show_balloon_text("Application", "Starting Selmeria Disk Hot Swap Application ...", 3000);
            // Runs on the caller's thread and delays the worker's start by 3 s after the balloon.
            System.Threading.Thread.Sleep(3000);
            mxhtspThread.Start();
        }

        public void mxhtspfunc_threadStop()
        {
            this.RequestStop();
            // Blocks the caller until the worker finishes its current pass and closes the handle.
            // Balloons the worker posts meanwhile are queued, not waited on.
            mxhtspThread.Join();
            mxhtspfunc_show_balloon_text("Application", "Stopping Selmeria Disk Hot Swap Application.", 3000);
        }

        /// <summary>
        /// Called from worker and timer threads; the NotifyIcon is touched on the UI thread.
        /// </summary>
        public void mxhtspfunc_show_balloon_text(string balloon_tip_title, string balloon_tip_text, int timeout)
        {
            // A balloon is only shown from the thread that made the tray icon.
            if (System.Threading.Thread.CurrentThread != uiThread)
            {
                // Post is asynchronous, so the calling thread continues at once; the re-entrant
                // call then runs on the UI thread and takes the other branch.
                uiContext.Post(delegate { mxhtspfunc_show_balloon_text(balloon_tip_title, balloon_tip_text, timeout); }, null);
                return;
            }
            formgui.notifyIconTray.BalloonTipTitle = balloon_tip_title;
            formgui.notifyIconTray.BalloonTipText = balloon_tip_text;
            formgui.notifyIconTray.Visible = true;
            formgui.notifyIconTray.ShowBalloonTip(timeout);
            // Paint it now: the UI thread may sleep next, as Exit does.
            Application.DoEvents();

        }
        public  int mxhtspfunc_open()
        {
            int fd = 0;

            fd = mxhtspapi.mxhtsp_open();

            return fd;
        }

        public void mxhtspfunc_close(int fd)
        {
            mxhtspapi.mxhtsp_close(fd);
        }

        public static void mxhtspfunc_correctDriveLetter()
        {
            // 32 slots for the drive flags filled by diskfunc; entries 3 and 4 are the ones the
            // messages call D and E.
            int[] existingMountPoint = new int[32];
            
            // ------------- Detect all physical drive
            diskfunc.disk_get_existing_mount_point(ref existingMountPoint);
            // check d:
            if (existingMountPoint[3] == 1)
            {
                Console.WriteLine("Disk D exists\n");
                // Runs the port-specific check for this letter; the port it returns is not used
                // here.
                DispatchDiskFunction(DRIVE_LETTER_DST_DISK1);

            }
            else
            {
                Console.WriteLine("Disk D does not exit, skip\n");
            }

            // Check e driver letter if exit
            if (existingMountPoint[4] == 1)
            {
                Console.WriteLine("Disk E exists\n");
                DispatchDiskFunction(DRIVE_LETTER_DST_DISK2);
            }
            else
            {
                Console.WriteLine("Disk E does not exit, skip\n");
            }
        }
        
        public  void mxhtspfunc_handle_button_pressed(int fd, int num)
        {
            int ret = 0;

            string msg = " ";

            // -1 means the command failed and 0 means pressed; any other value is treated as not
            // pressed.
            ret = mxhtspapi.mxhtsp_is_button_pressed(fd, num);
            // Error while sending command
            if (ret == -1)
            {
                msg = "Error : Invalid handle";
                mxhtspfunc_show_balloon_text(@"Error", msg, 3000);
                return;
            }

            // User press the button to evacuate disk
            if (ret == 0)
            {
                // Evacuate
                msg = "Button is pressed";
                mxhtspfunc_show_balloon_text(@"Info", msg, 3000);

                // Wait for 1 second to allow on going application to finish
                System.Threading.Thread.Sleep(1000);

                        // RemoveDiskDrives processes every plugged disk, not only num, so a press
                        // on either button acts on both disks.
                        RemoveDiskDrives(fd);
            }

        }

        public void mxhtspfunc_handle_disk_plugged(int fd, int num)
        {
            int ret;
            int hotplug = 0;
            string msg;
            int diskNumber = 0;
            Ini.IniFile.CONFIG_SETTINGS configSettings = new Ini.IniFile.CONFIG_SETTINGS();

            // Transitions are detected against diskInfo. Only 1 while recorded unplugged, or 0
            // while recorded plugged, triggers an action; any other result changes nothing.
            ret = mxhtspapi.mxhtsp_is_disk_plugged(fd, num);

            // Disk changed from unplugged to plugged
            if (ret == 1 && diskInfo[num - 1].plugged == DISK_STATUS_UNPLUGGED)
            {
                // The state is recorded before the slow steps, so a failure later in this branch
                // is not retried on the next poll.
                diskInfo[num - 1].plugged = DISK_STATUS_PLUGGED;
                msg = String.Format("Disk {0} status: unplugged -> plugged", num);
                
                mxhtspfunc_show_balloon_text(@"Info", msg, 3000);
                System.Threading.Thread.Sleep(2000);
               
                // Refresh device info


                try
                {
                    formgui.RefreshListView();
                }
                catch (Exception)
                {
                }
 
                // Log event
                try
                {                    
                    diskNumber = num;
                    if (gLogEvent[diskNumber-1])
                    {
                        logFunction.Write(msg);
                    }
                }
                catch (Exception)
                {
                    
                }

                // Fix MDS #137, Force clean lastest led info
                
                configSettings =  formgui.configSettingArray[ num - 1];
                // Clears the warning flag so a newly inserted disk starts without a warning state.
                diskInfo[num - 1].led_warn = 0;
  
                try
                {                  
                    // hotplug stays 0 when reading the flag fails, so no program runs.
                    hotplug = configSettings.IsCustomProgramDiskPlugged ? 1 : 0;
                    Console.WriteLine("Script execution of Disk {0} : {1}.", num , ((hotplug == 0) ? "Disabled" : "Enabled"));
                }
                catch (Exception)
                {
                    Console.WriteLine("Unalbe to read config file\n");  
                }

                System.Threading.Thread.Sleep(1000);

                if (hotplug == 1)
                {
                    // Runs on the worker thread and holds up polling of both disks until the
                    // program exits.
                    mxhtspfunc_executeProgram(configSettings.CustomProgramDiskPlugged, null);
                }

            }
            // Disk changed from plugged to unplugged 
            if (ret == 0 && diskInfo[num - 1].plugged == DISK_STATUS_PLUGGED)
            {

                msg = String.Format("Disk {0} status: plugged -> unplugged", num);
                mxhtspfunc_show_balloon_text(@"Info", msg, 3000);
                diskInfo[num - 1].plugged = DISK_STATUS_UNPLUGGED;
                              
                // Refresh device info
                formgui.RefreshListView();
                // These calls sit outside any try. If one throws, DoWork's catch ends this branch,
                // the state already reads unplugged, and the log line and custom program are
                // skipped for this removal.
                formgui.RefreshListView();

                  // Log event
                    if (gLogEvent[num-1])
                    {
                        logFunction.Write(msg);
                    }

                // Fix Mantis #2828
                    configSettings = formgui.configSettingArray[num - 1];
                                
                    try
                    {                  
                        hotplug = configSettings.IsCustomProgramDiskUnPlugged ? 1 : 0;
                        Console.WriteLine("Script execution of Disk {0} : {1}.", num , ((hotplug == 0) ? "Disabled" : "Enabled"));
                    }
                    catch (Exception)
                    {
                        Console.WriteLine("Unalbe to read config file\n");  
                    }
    
                    System.Threading.Thread.Sleep(1000);
                    if (hotplug == 1)
                    {
                        mxhtspfunc_executeProgram(configSettings.CustomProgramDiskUnPlugged, null);
                    }
            }
        }

        /// <summary>
        /// Called by OnTimedEvent on a thread-pool thread. It rereads the disk's INI section on
        /// each call, so usage settings take effect without a restart.
        /// </summary>
        public int mxhtspfunc_handle_disk_usage(int fd, int num)
        {
            string msg;
            int checkDiskSize = 0;
            int existingDriveSizeMB = 0;
            int ledIndex = 0;
            string szDrive;
            int diskNumber = 0;
            string configFilePath = string.Empty;
            Ini.IniFile.CONFIG_SETTINGS configSettings = new Ini.IniFile.CONFIG_SETTINGS();

            // Read config file
            mxhtspfunc_readConfig(configFilePath, num , ref configSettings);

            checkDiskSize = configSettings.IsCheckDiskSize ? 1 : 0;
            // The lock spans the 5 s pause, any message box and any program launch, so the other
            // disk's check waits until this one finishes.
            lock (this.thisLock)
            {
                if (checkDiskSize == 1)
                {
                    diskNumber = formgui.diskInfoList[num].LogicDisks.Count;
                    // Only the first logical drive of the disk is measured.
                    szDrive = formgui.diskInfoList[num].LogicDisks[0].DriveLetter;
                    existingDriveSizeMB = mxhtspapi.mxhtsp_check_partition_usage(szDrive);
                    System.Threading.Thread.Sleep(TIME_BTN_LONG_PRESSED);

                    if (diskInfo[num - 1].plugged == DISK_STATUS_PLUGGED)
                    {
                        // The comparison is inclusive; when DiskUsage is missing it reads as 0, so
                        // any non-negative reading counts as full.
                        if (existingDriveSizeMB >= configSettings.DiskUsage)
                        {
                            if (configSettings.IsCustomProgramDiskFull)
                            {
                                // MessageBox.Show blocks this timer thread until it is dismissed,
                                // while thisLock is still held.
                                MessageBox.Show("Execute user program");
                            
                                try
                                {
                                    mxhtspfunc_executeProgram(configSettings.CustomProgramDiskFull, null);
                                }
                                catch (Exception)
                                {
                                    MessageBox.Show("mxhtspfunc_executeProgram fail");
                                }
                            }
                            else
                            {
                                msg = "Use system default action";
                                mxhtspfunc_show_balloon_text(@"Info", msg, 3000);
                                try
                                {

                                    // ledIndex 0 and times 1 give two on/off cycles of 1000 ms per
                                    // phase, about 4 s.
                                    mxhtspfunc_displayLed(fd, ledIndex, 1, 1000);
                                }
                                catch (Exception)
                                {
                                    msg = "mxhtspfunc_displayLed fail";
                                    mxhtspfunc_show_balloon_text(@"Info", msg, 3000);
                                }
                            }
                        }
                    }

                }
            }
            return 0;
        }
        
        public static void mxhtspfunc_displayLed(int fd, int led_num, int times, int sleep)
        {
            int i = 0;

            // A string literal is interned, so every call in the process locks the same object and
            // LED sequences from different threads never interleave.
            lock ("LedLock")
            {
                // i runs from 0 to times, so the LED cycles times + 1 times; each cycle ends with
                // the LED set to 0.
                for (i = 0; i <= times; i++)
                {
                    mxhtspapi.mxhtsp_set_led(fd, led_num, 0);
                    System.Threading.Thread.Sleep(sleep);
                    mxhtspapi.mxhtsp_set_led(fd, led_num, 1);
                    System.Threading.Thread.Sleep(sleep);
                    mxhtspapi.mxhtsp_set_led(fd, led_num, 0);
                }
            }
        }
        
        public static void mxhtspfunc_readConfig(string filePath, int diskNumber , ref Ini.IniFile.CONFIG_SETTINGS configSettings)
        {
            string iniConfigFile;

            // Check user specified path
            if (filePath != string.Empty)
            {
                iniConfigFile = filePath;
            }
            else
            {
                 iniConfigFile =  AppDomain.CurrentDomain.BaseDirectory + "\\" + INI_FILENAME;
            }
            
            // A new IniFile is built on each call, so every read goes to the file.
            Ini.IniFile iniFile = new Ini.IniFile(iniConfigFile);
            iniFile.IniGetConfigSettings(diskNumber, ref configSettings);
        }

        public static void mxhtspfunc_logEvent(string filePath, string message)
        {
            return;
        }

        public static void mxhtspfunc_executeProgram(string filePath, string arguments)
        {
            // With UseShellExecute false, FileName must name an executable; it is not opened
            // through the shell.
            Process pro = new Process();
            pro.StartInfo.FileName = filePath;
            pro.StartInfo.Arguments = arguments;
            pro.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            pro.StartInfo.UseShellExecute = false;
            pro.StartInfo.CreateNoWindow = true;
            pro.StartInfo.RedirectStandardOutput = true;
            // Start throws when filePath is empty or cannot be found, and the caller's try blocks
            // decide whether that ends the operation.
            pro.Start();
            // Output is read before the wait, so a program that fills the pipe buffer can exit.
            pro.StandardOutput.ReadToEnd();
            pro.WaitForExit();
            pro.Close();
            return;
        }
        
        public static int mxhtspfunc_compareDriveLetterWithLocation(string szDriveLetter, int nLocation)
        {
            int ret = 0;
            return ret;
        }

        public static void mxhtspfunc_changeMountPoint(string szSrcDriveLetter, string szDstDriveLetter)
        {
            
            // Blocks until ChangeDriveLetter.exe from the application directory exits; its output
            // is read and discarded.
            string toolPath = AppDomain.CurrentDomain.BaseDirectory + @"\ChangeDriveLetter.exe";

            Process pro = new Process();
            
            pro.StartInfo.FileName = toolPath;
            
            pro.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            pro.StartInfo.UseShellExecute = false;
            pro.StartInfo.CreateNoWindow = true;
            pro.StartInfo.RedirectStandardOutput = true;
            pro.Start();
            pro.StandardOutput.ReadToEnd();
            pro.WaitForExit();
            return;
            
        }
        
        /// <summary>
        /// Trailing backslashes are trimmed before opening, so \\.\D:\ opens \\.\D:. Zero access
        /// rights are requested, which is enough to query the device.
        /// </summary>
        public static int mxhtspfunc_getDeviceNumber(string DevicePath)
        {
            int DeviceNumber = -1;
            IntPtr hDevice;
            int returned;
            STORAGE_DEVICE_NUMBER SDN;
            int Size;
            IntPtr pSDN;

            // open device
            hDevice = CreateFile(DevicePath.TrimEnd(new char[] { '\\' }),
                0,
                0,
                IntPtr.Zero,
                OPEN_EXISTING,
                0,//FILE_ATTRIBUTE_NORMAL,
                IntPtr.Zero); 


            if (hDevice.ToInt32() != INVALID_HANDLE_VALUE)
            {
                SDN = new STORAGE_DEVICE_NUMBER();
                Size = Marshal.SizeOf(SDN);
                pSDN = Marshal.AllocHGlobal(Size);
                if (DeviceIoControl(hDevice, IOCTL_STORAGE_GET_DEVICE_NUMBER, IntPtr.Zero, 0, pSDN, Size, out returned, IntPtr.Zero))
                {
                    SDN = (STORAGE_DEVICE_NUMBER)Marshal.PtrToStructure(pSDN, typeof(STORAGE_DEVICE_NUMBER));
                    // Packs both values into one int: DeviceType 2 and DeviceNumber 3 give 2*256 +
                    // 3 = 515. -1 is returned when either opening or the query fails.
                    DeviceNumber = (SDN.DeviceType << 8) + SDN.DeviceNumber;
                }
                // The buffer is freed and the handle closed whether or not the query succeeded.
                Marshal.FreeHGlobal(pSDN);
                CloseHandle(hDevice);

            }
            return DeviceNumber;
        }

        public static bool mxhtspfunc_getExistMountPoint(ref int existingMountPoint)
        {
            // GetLogicalDrives returns a bitmask with bit 0 for A:, bit 1 for B: and so on; 0
            // means the call failed.
            existingMountPoint = GetLogicalDrives();
            return true;
        }

        public static bool mxhtspfunc_checkMountPoint(ref int existingMountPoint, string szDriveLetter)
        {
            return true;
        }


        public static bool mxhtspfunc_removeMountPoint(string szMountPoint, string szVolumeMountPoint)
        {
            DeleteVolumeMountPoint(szMountPoint);
            return true;
        }

        /// <summary>
        /// Returns true when the tool exits with 0.
        /// </summary>
        public static bool mxhtspfunc_removeDriveByLetter(string driveLetter)
        {
            string toolPath = AppDomain.CurrentDomain.BaseDirectory + @"\RemoveDriveByLetter.exe";

            Process pro = new Process();

            pro.StartInfo.FileName = toolPath;
            pro.StartInfo.Arguments = driveLetter;

            pro.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            pro.StartInfo.UseShellExecute = false;
            pro.StartInfo.CreateNoWindow = true;
            pro.StartInfo.RedirectStandardOutput = true;
            // Start throws if RemoveDriveByLetter.exe is missing; RemoveDiskDrives has no catch of
            // its own, so DoWork's button-loop catch absorbs it.
            pro.Start();
            pro.StandardOutput.ReadToEnd();
            pro.WaitForExit();
            return pro.ExitCode == 0;
        }

        public static int DispatchDiskFunction(string szDriveLetter)
        {
            int SCSIPortNumber = 0;

            GetSCSIPort(szDriveLetter, ref SCSIPortNumber);

            // Port 1 (SSD) and any unknown port fall to default and do nothing, but the port
            // number is still returned.
            switch (SCSIPortNumber)
            {
                case DISK_SCSI_PORT_CF:
                    CheckCFMountPoint(szDriveLetter);
                    break;
                case DISK_SCSI_PORT_DISK1:
                    CheckDisk1MountPoint(szDriveLetter);
                    break;
                case DISK_SCSI_PORT_DISK2:
                    CheckDisk2MountPoint(szDriveLetter);
                    break;
                default:
                    break;
            }
            return SCSIPortNumber;
        }

        public  static int GetSCSIPort(string szDriveLetter, ref int SCSIPortNumber)
        {
            // Always returns 0; the port reaches the caller only through the ref parameter.
            SCSIPortNumber = wmifunc.WMIGetSCSIPort(szDriveLetter);
            return 0;
        }

        public static int CheckCFMountPoint(string szDriveLetter)
        {
            return 0;
        }

        public static int CheckDisk1MountPoint(string szDriveLetter)
        {
            return 0;
        }

        public static int CheckDisk2MountPoint(string szDriveLetter)
        {
            return 0;
        }

        /// <summary>
        /// Runs on a thread-pool thread each time a disk's timer elapses; a disk recorded as
        /// unplugged gets no usage check.
        /// </summary>
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            int i =0;
            int diskNumber = 0;

            for (i = 0; i < MAX_DISK_NUMBER; i++)
            {
                // The sender is compared by reference to find which disk's timer fired, and i + 1
                // is its disk number.
                if (source == diskTimers[i])
                {
                    if (diskInfo[i].plugged == DISK_STATUS_PLUGGED)
                    {
                        diskNumber = i + 1;
                        mxhtspfunc_handle_disk_usage(g_fd, diskNumber);
                    }

                }
            }
        }
    }
}
