/*
 * Shows one disk's settings from the tray form's configSettingArray in a dialog, and on Save
 * writes every field as a key of that disk's ini section in the program's folder. It then reads
 * the section back into the same array slot, so the tray's settings match the file just written.
 * Cancel closes without writing anything, so the array and the file stay as they were.
 */
using System;
using System.Windows.Forms;
using Ini;

namespace MxhtspTray
{
    /// <summary>
    /// Edits one disk's section of MxhtspTray.ini, the section GetConfigSetting reads into
    /// configSettingArray[diskNumber].
    /// </summary>
    public partial class formSetting : Form
    {
        private const string INI_FILENAME = "MxhtspTray.ini";

        /// <summary>
        /// Zero-based slot in formgui.configSettingArray; the ini section number and the caption
        /// add DISK_START_OFFSET to it.
        /// </summary>
        private int diskNumber;
        private formGUITray formgui;

        /// <summary>
        /// The controls are filled only after InitializeComponent, because that call creates them.
        /// </summary>
        public formSetting(int diskNumber, formGUITray form)
        {
            InitializeComponent();

            this.diskNumber = diskNumber;
            formgui = form;

            IniFile.CONFIG_SETTINGS configSettings = form.configSettingArray[diskNumber];
            this.Text = String.Format("Disk{0} Setting", diskNumber + formGUITray.DISK_START_OFFSET);
            textBoxDiskLetter.Text = configSettings.DriveLetter;
            checkBoxButtonPressed.Checked = configSettings.IsCustomProgramButtonPressed;
            textBoxButtonPressed.Text = configSettings.CustomProgramButtonPressed;
            checkBoxDiskPlugged.Checked = configSettings.IsCustomProgramDiskPlugged;
            textBoxDiskPlugged.Text = configSettings.CustomProgramDiskPlugged;
            checkBoxDiskUnPlugged.Checked = configSettings.IsCustomProgramDiskUnPlugged;
            textBoxDiskUnPlugged.Text = configSettings.CustomProgramDiskUnPlugged;
            checkBoxCheckDiskUsage.Checked = configSettings.IsCheckDiskSize;
            // Setting Value outside Minimum..Maximum throws, so Math.Max raises a stored usage
            // below the default Minimum of 0 to it; for example, -5 shows as 0.
            numericUpDownDiskUsage.Value = Math.Max(numericUpDownDiskUsage.Minimum, configSettings.DiskUsage);
            checkBoxDiskFull.Checked = configSettings.IsCustomProgramDiskFull;
            textBoxDiskFull.Text = configSettings.CustomProgramDiskFull;
            // The Minimum here is 1, so a stored interval of 0 shows as 1 instead of throwing.
            numericUpDownScanInterval.Value = Math.Max(numericUpDownScanInterval.Minimum, configSettings.ScanInterval);
        }

        private static string YesNo(CheckBox checkBox)
        {
            // Writes upper-case YES because the reader counts only exact YES as true, as
            // IniFlagsAreTrueOnlyForUpperCaseYes checks.
            return checkBox.Checked ? "YES" : "NO";
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Turns the zero-based slot into the section number the file uses, so slot 0 writes
            // section "Disk" followed by DISK_START_OFFSET.
            int iniDiskNumber = diskNumber + formGUITray.DISK_START_OFFSET;
            string section = String.Format("Disk{0}", iniDiskNumber);
            // The keys are the ones IniGetConfigSettings reads; the usage flag is stored as
            // CheckDiskUsage, which fills IsCheckDiskSize. A decimal Value with no fraction prints
            // as a plain integer such as 50.
            string[,] items = {
                { "DiskLetter", textBoxDiskLetter.Text },
                { "IsCustomProgramButtonPressed", YesNo(checkBoxButtonPressed) },
                { "CustomProgramButtonPressed", textBoxButtonPressed.Text },
                { "IsCustomProgramDiskPlugged", YesNo(checkBoxDiskPlugged) },
                { "CustomProgramDiskPlugged", textBoxDiskPlugged.Text },
                { "IsCustomProgramDiskUnPlugged", YesNo(checkBoxDiskUnPlugged) },
                { "CustomProgramDiskUnPlugged", textBoxDiskUnPlugged.Text },
                { "CheckDiskUsage", YesNo(checkBoxCheckDiskUsage) },
                { "DiskUsage", numericUpDownDiskUsage.Value.ToString() },
                { "IsCustomProgramDiskFull", YesNo(checkBoxDiskFull) },
                { "CustomProgramDiskFull", textBoxDiskFull.Text },
                { "ScanInterval", numericUpDownScanInterval.Value.ToString() },
            };

            // The ini is taken from the program's folder (BaseDirectory), not the current folder.
            // Each key is written by its own call, so the section is updated one key at a time.
            IniFile iniFile = new IniFile(AppDomain.CurrentDomain.BaseDirectory + "\\" + INI_FILENAME);
            for (int i = 0; i < items.GetLength(0); i++)
            {
                iniFile.IniWriteValue(section, items[i, 0], items[i, 1]);
            }

            // Read the section back as the program reads it; LogEvent stays as it is.
            IniFile.CONFIG_SETTINGS configSettings = formgui.configSettingArray[diskNumber];
            // This dialog writes no LogEvent key, so the value the tray is running with is kept in
            // memory rather than taken from whatever the file holds.
            bool logEvent = configSettings.LogEvent;
            iniFile.IniGetConfigSettings(iniDiskNumber, ref configSettings);
            configSettings.LogEvent = logEvent;
            // Storing the re-read copy back into the slot is what makes the tray's array match the
            // file.
            formgui.configSettingArray[diskNumber] = configSettings;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
