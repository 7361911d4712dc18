/*
 * Reads per-disk settings from a Windows INI file through the kernel32 private-profile functions
 * and copies them into a CONFIG_SETTINGS struct. An IniFile is bound to one file path when it is
 * built, and IniReadValue and IniWriteValue pass that path to kernel32 on every call, so nothing
 * is cached between reads. IniGetConfigSettings takes a disk number, picks the section named after
 * it and fills the struct field by field. It turns "YES" flags into booleans and numeric keys into
 * ints.
 */
using System;
using System.Text;
using System.Runtime.InteropServices; 

namespace Ini
{
    /// <summary>
    /// IniGetConfigSettings takes key names from iniFileItems by position, so inserting or
    /// reordering an entry changes which field each key fills.
    /// </summary>
    public class IniFile
    {
        // ------------ Customer Modified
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
        // ------------ Customer Modified
        
        public string path;
        private const string INI_FILENAME = "MxhtspTray.ini";
        /// <summary>
        /// Scan interval in seconds, used when the ScanInterval key is absent or not an integer.
        /// </summary>
        private const int DEFAULT_SCAN_INTERVAL = 60;

        /// <summary>
        /// Settings for one disk. A flag becomes true only when its value is exactly "YES"
        /// (case-sensitive), so "yes", "Yes" or an absent key all give false.
        /// </summary>
        public struct CONFIG_SETTINGS
        {
            // ------------ Customer Modified
            public bool LogEvent;
            public string DriveLetter; // txt
            public bool IsCustomProgramButtonPressed;
            public string CustomProgramButtonPressed; // txt
            
            public bool IsCheckDiskSize; 
            /// <summary>
            /// CustomProgramPath and DriveLocation are not assigned by IniGetConfigSettings; they
            /// keep whatever value the caller passed in.
            /// </summary>
            public string CustomProgramPath; // txt

            public bool IsCustomProgramDiskPlugged;
            public string CustomProgramDiskPlugged; // txt
            public bool IsCustomProgramDiskUnPlugged;
            public string CustomProgramDiskUnPlugged; //txt
            public bool IsCustomProgramDiskFull;
            public string CustomProgramDiskFull;
            // ------------ Customer Modified
            public int DriveLocation;
            public int DiskUsage;
            public int ScanInterval;
        }

        //类的构造函数，传递INI文件名
        public IniFile(string INIPath)
        {
            path = INIPath;
        }
        //写INI文件
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath); 
        //声明INI文件的读操作函数 GetPrivateProfileString()
    
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Creates the file, section or key as needed; the kernel32 result is not returned to the
        /// caller.
        /// </summary>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, this.path);
        }
        //读INI文件
        public string IniReadValue(string Section, string Key)
        {
            // Values longer than the 255-character buffer come back cut to fit. A missing file,
            // section or key returns the empty default.
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(Section, Key, "", temp, 255, this.path);
            return temp.ToString();
        }

        //Read INI setting
        public void IniGetConfigSettings(int diskNumber, ref CONFIG_SETTINGS configSettings)
        {
            // diskNumber 2 reads section [Disk2]; the number is not range-checked, so any value
            // names a section.
            string section = String.Format("Disk{0}", diskNumber);

            // LogEvent is read by its literal key rather than from iniFileItems.
            configSettings.LogEvent = IniReadValue(section, "LogEvent") == "YES";

            // ------------ Customer Modified
            configSettings.DriveLetter = IniReadValue(section, iniFileItems[0]);
            
            configSettings.IsCustomProgramButtonPressed = IniReadValue(section, iniFileItems[1]) == "YES";
            configSettings.CustomProgramButtonPressed = IniReadValue(section, iniFileItems[2]);
            
            configSettings.IsCustomProgramDiskPlugged = IniReadValue(section, iniFileItems[3]) == "YES";
            configSettings.CustomProgramDiskPlugged = IniReadValue(section, iniFileItems[4]);
            
            configSettings.IsCustomProgramDiskUnPlugged = IniReadValue(section, iniFileItems[5]) == "YES";
            configSettings.CustomProgramDiskUnPlugged = IniReadValue(section, iniFileItems[6]);
            
            configSettings.IsCheckDiskSize = IniReadValue(section, iniFileItems[7]) == "YES";
            // A missing, empty or non-numeric value reads as 0.
            int.TryParse(IniReadValue(section, iniFileItems[8]), out configSettings.DiskUsage);
            configSettings.IsCustomProgramDiskFull = IniReadValue(section, iniFileItems[9]) == "YES";
            configSettings.CustomProgramDiskFull = IniReadValue(section, iniFileItems[10]);
            
            // Seconds; PrepareTimer multiplies by 1000, and zero or a negative value is rejected
            // by the timer, so a missing, empty or non-numeric value reads as the default.
            if (!int.TryParse(IniReadValue(section, iniFileItems[11]), out configSettings.ScanInterval))
                configSettings.ScanInterval = DEFAULT_SCAN_INTERVAL;
            // ------------ Customer Modified
                    
        }
    }
}
