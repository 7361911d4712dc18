using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Ini;

namespace MxhtspTray
{
    partial class formGUITray
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        [DllImport("user32", EntryPoint="GetSystemMenu")]
        private static extern int GetSystemMenu (
            IntPtr hWnd, 
            bool bRevert
        );

        [DllImport("user32", EntryPoint="DeleteMenu")]
        private static extern bool DeleteMenu (
            int hMenu, 
            int uPosition, 
            int uFlags
        );

        private const string INI_FILENAME = "MxhtspTray.ini";

        public const int DISK_START_OFFSET = 1;
        private string[] iniFileItems = { "DiskLetter", "IsCustomProgram", "CheckDiskUsage", 
                                            "DiskUsage", "CustomProgramButtonPressed", "CustomProgramDiskPlugged", 
                                            "CustomProgramDiskUnPlugged", "CustomProgramDiskFull", "ScanInterval" };

        const int MAX_DISK_NUMBER = 2;
        int systemMenuHandle = 0;

        //userdefinded variable
        int diskCount = 0;
        public IniFile.CONFIG_SETTINGS[] configSettingArray = new IniFile.CONFIG_SETTINGS[MAX_DISK_NUMBER];
        
        public List<PhysicalDiskInfo> diskInfoList = new List<PhysicalDiskInfo>();
        public struct PhysicalDiskInfo
        {
            public string Model;
            public string SerialNumber;
            public string InterfaceType;
            public string Index;
            public List<LogicalDiskInfo> LogicDisks;
        }

        public struct LogicalDiskInfo
        {
            public string DiskNumber;
            public string PartitionNumber;
            public string DriveLetter;
        }

        public NotifyIcon notifyIconTray;
        private ContextMenuStrip MenuTray;
        private ToolStripMenuItem Settings;
        private ToolStripMenuItem About;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem Exit;
        private Button btnApplyLog;
        private ListView listViewTray;
        private ImageList imageListTray;
        private Button btnEditSetting;
        private mxhtspfunc mxhtspFunc;
        
        private IniFile iniFile;
        
        static void testFunction()
        {
            IniFile iniTest = new IniFile(@"C:\test.ini");
        }


        [DllImport("kernel32.dll", EntryPoint = "GetLogicalDrives", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int GetLogicalDrives();
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formGUITray));
            this.notifyIconTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.MenuTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Settings = new System.Windows.Forms.ToolStripMenuItem();
            this.About = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.btnApplyLog = new System.Windows.Forms.Button();
            this.listViewTray = new System.Windows.Forms.ListView();
            this.imageListTray = new System.Windows.Forms.ImageList(this.components);
            this.btnEditSetting = new System.Windows.Forms.Button();
            this.MenuTray.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIconTray
            // 
            this.notifyIconTray.ContextMenuStrip = this.MenuTray;
            this.notifyIconTray.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIconTray.Icon")));
            this.notifyIconTray.Text = "Selmeria Disk Hot Swap Function";
            this.notifyIconTray.Visible = true;
            this.notifyIconTray.Click += new System.EventHandler(this.notifyIconTray_Click);
            this.notifyIconTray.DoubleClick += new System.EventHandler(this.notifyIconTray_DoubleClick);
            // 
            // MenuTray
            // 
            this.MenuTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Settings,
            this.About,
            this.toolStripSeparator1,
            this.Exit});
            this.MenuTray.Name = "MenuTray";
            this.MenuTray.Size = new System.Drawing.Size(122, 76);
            // 
            // Settings
            // 
            this.Settings.Image = global::MxhtspTray.Properties.Resources.Explorer;
            this.Settings.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Settings.Name = "Settings";
            this.Settings.Size = new System.Drawing.Size(121, 22);
            this.Settings.Text = "Settings";
            this.Settings.Click += new System.EventHandler(this.Settings_Click);
            // 
            // About
            // 
            this.About.Image = global::MxhtspTray.Properties.Resources.About;
            this.About.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.About.Name = "About";
            this.About.Size = new System.Drawing.Size(121, 22);
            this.About.Text = "About";
            this.About.Click += new System.EventHandler(this.About_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(118, 6);
            // 
            // Exit
            // 
            this.Exit.Image = global::MxhtspTray.Properties.Resources.Exit;
            this.Exit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Exit.Name = "Exit";
            this.Exit.Size = new System.Drawing.Size(121, 22);
            this.Exit.Text = "Exit";
            this.Exit.Click += new System.EventHandler(this.Exit_Click);
            // 
            // btnApplyLog
            // 
            this.btnApplyLog.Location = new System.Drawing.Point(484, 89);
            this.btnApplyLog.Name = "btnApplyLog";
            this.btnApplyLog.Size = new System.Drawing.Size(75, 38);
            this.btnApplyLog.TabIndex = 2;
            this.btnApplyLog.Text = "Apply Log Option";
            this.btnApplyLog.UseVisualStyleBackColor = true;
            this.btnApplyLog.Click += new System.EventHandler(this.btnApplyLog_Click);
            // 
            // listViewTray
            // 
            this.listViewTray.AllowColumnReorder = true;
            this.listViewTray.CheckBoxes = true;
            this.listViewTray.Location = new System.Drawing.Point(0, 0);
            this.listViewTray.MultiSelect = false;
            this.listViewTray.Name = "listViewTray";
            this.listViewTray.Size = new System.Drawing.Size(469, 272);
            this.listViewTray.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewTray.TabIndex = 4;
            this.listViewTray.UseCompatibleStateImageBehavior = false;
            // 
            // imageListTray
            // 
            this.imageListTray.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTray.ImageStream")));
            this.imageListTray.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTray.Images.SetKeyName(0, "About.png");
            this.imageListTray.Images.SetKeyName(1, "About.png");
            this.imageListTray.Images.SetKeyName(2, "About.png");
            // 
            // btnEditSetting
            // 
            this.btnEditSetting.Location = new System.Drawing.Point(484, 44);
            this.btnEditSetting.Name = "btnEditSetting";
            this.btnEditSetting.Size = new System.Drawing.Size(75, 39);
            this.btnEditSetting.TabIndex = 5;
            this.btnEditSetting.Text = "Edit Setting";
            this.btnEditSetting.UseVisualStyleBackColor = true;
            this.btnEditSetting.Click += new System.EventHandler(this.btnEditSetting_Click);
            // 
            // formGUITray
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(575, 275);
            this.Controls.Add(this.btnEditSetting);
            this.Controls.Add(this.listViewTray);
            this.Controls.Add(this.btnApplyLog);
            this.Name = "formGUITray";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Selmeria Disk Hot Swap Application";
            this.Load += new System.EventHandler(this.formGUITray_Load);
            this.Resize += new System.EventHandler(this.formGUITray_Resize);
            this.MenuTray.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private void cmdDisableX_Click (object sender, System.EventArgs e)
        {
            // GET HANDLE TO SYSTEM MENU AND DELETE "CLOSE" MENU ITEM (CLOSE MENU ITEM IS AT POSITION 6 OF SYSTEM MENU)
            systemMenuHandle = GetSystemMenu (this.Handle, false);
            DeleteMenu (systemMenuHandle, 6, 0x00000400);
        }

        private void cmdEnableX_Click (object sender, System.EventArgs e)
        {
            // RESET SYSTEM MENU TO RESTORE "CLOSE" MENU ITEM
            systemMenuHandle = GetSystemMenu (this.Handle, true);
            DeleteMenu (systemMenuHandle, 6, 0x00000400);
        }

        void formGUITray_Resize(object sender, EventArgs e)
        {

            if( FormWindowState.Minimized == this.WindowState )
            {
                Hide();
            }

        }
        
        public formGUITray()
        {
            
            InitializeComponent();

            diskCount = MAX_DISK_NUMBER;
            
            
            try
            {
                
                GetDriveInfo(diskInfoList);
                
            }
            catch (Exception ex)
            {
            }


            try
            {
                GetConfigSetting();
            }
            catch (Exception ex)
            {
            }

            try
            {
                mxhtspFunc = new mxhtspfunc(this);

            }
            catch
            {
            }
            try
            {
                mxhtspFunc.mxhtspfunc_threadStart();
            }
            catch (Exception ex)
            {
            }

            
        }



        

        void notifyIconTray_DoubleClick(object sender, EventArgs e)
        {
            
        }

        void notifyIconTray_Click(object sender, EventArgs e)
        {
            
        }

        

        void Settings_Click(object sender, System.EventArgs e)
        {
            this.Show();

            this.WindowState = FormWindowState.Normal;

            ClearListView();
            CreateListView();
            
        }

        void About_Click(object sender, System.EventArgs e)
        {

            bool isExist = false;
            isExist = checkDuplicateForm("formAboutBox");
            if (isExist) return;
            formAboutBox aboutbox = new formAboutBox();
            aboutbox.ShowDialog();

        }

        void Exit_Click(object sender, System.EventArgs e)
        {
            mxhtspFunc.mxhtspfunc_threadStop();

            System.Threading.Thread.Sleep(5000);
            // Take the icon out of the tray while the display is still open.
            notifyIconTray.Visible = false;
            Application.Exit();
            this.Close();
        }



        private void formGUITray_Load(object sender, EventArgs e)
        {
            cmdDisableX_Click(sender, e);
        }

        void GetConfigSetting()
        {
            int diskNumber;
            string filepath = AppDomain.CurrentDomain.BaseDirectory;
            string filename = filepath + "\\" + INI_FILENAME;

            IniFile configFile = new IniFile(filename);
            
            IniFile.CONFIG_SETTINGS configSetting;
            configSetting = default(IniFile.CONFIG_SETTINGS);

            for (int i = 0; i < MAX_DISK_NUMBER; i++)  
            {
                
                diskNumber = i + 1;
                
                configSettingArray[i] = default(IniFile.CONFIG_SETTINGS);

                configFile.IniGetConfigSettings(diskNumber, ref configSetting);
                configSettingArray[i] = configSetting;
            }
        }

        void listView_init()
        {
            listViewTray.View = View.Details;
            listViewTray.LabelEdit = true;
            listViewTray.AllowColumnReorder = true;
            listViewTray.CheckBoxes = true;
            listViewTray.FullRowSelect = true;
            listViewTray.GridLines = true;
            listViewTray.Sorting = SortOrder.Ascending;
            

        }

        void ClearListView()
        {
            listViewTray.Items.Clear();
            listViewTray.Columns.Clear();
        }

        void CreateListView()
        {
            listView_init();

            listViewTray.Columns.Add("Log", 50, HorizontalAlignment.Left);
            listViewTray.Columns.Add("Physical Disk", 100, HorizontalAlignment.Left);
            listViewTray.Columns.Add("Logical Disk", 100, HorizontalAlignment.Left);
            listViewTray.Columns.Add("Disk Size", 100, HorizontalAlignment.Left);
            listViewTray.Columns.Add("Free Disk Space", 110, HorizontalAlignment.Center);

            UpdateListViewItems();

            // The lists of the last call are replaced below, so they are disposed here.
            listViewTray.LargeImageList?.Dispose();
            listViewTray.SmallImageList?.Dispose();
            ImageList smallImageList = new ImageList();
            ImageList viewImageList = new ImageList();
            listViewTray.LargeImageList = viewImageList;
            listViewTray.SmallImageList = smallImageList;

            // Add the ListView to the control collection.
            this.Controls.Add(listViewTray);
        }

        public void UpdateListViewItems()
        {
            ListViewItem[] myitems = new ListViewItem[8];
            
            int diskCount = 0;
            string logicalDiskinfo;
            string totalDiskSizeinfo;
            string freeSpaceinfo;
            int diskIndex;
            int diskPosition = 1;

            // Clear the list.
            for (int i = listViewTray.Items.Count - 1; i >= 0; i--)
            {
                listViewTray.Items[i].Remove();
            }

            

            diskCount = diskInfoList.Count - 1;
            if (diskCount > MAX_DISK_NUMBER ) diskCount = MAX_DISK_NUMBER;

            for (int j = 0; j < diskCount; j++)  // for each PhysicalDisk
            {
                diskPosition = j+1;
                
                myitems[j] = new ListViewItem();

                myitems[j].Checked = configSettingArray[j].LogEvent;
                myitems[j].SubItems.Add(diskInfoList[diskPosition].Model);
                logicalDiskinfo = String.Empty;
                logicalDiskinfo = "(";
                for (diskIndex = 0; diskIndex < diskInfoList[diskPosition].LogicDisks.Count; diskIndex++)
                {
                    logicalDiskinfo += diskInfoList[diskPosition].LogicDisks[diskIndex].DriveLetter;
                    logicalDiskinfo += " ";
                }
                logicalDiskinfo += ")";
                myitems[j].SubItems.Add(logicalDiskinfo);

                totalDiskSizeinfo = String.Empty;
                totalDiskSizeinfo = "(";
                for (diskIndex = 0; diskIndex < diskInfoList[diskPosition].LogicDisks.Count; diskIndex++)
                {
                    totalDiskSizeinfo += GetTotalDiskSpace(diskInfoList[diskPosition].LogicDisks[diskIndex].DriveLetter + "\\");
                    totalDiskSizeinfo += "MB";
                    totalDiskSizeinfo += " ";
                }
                totalDiskSizeinfo += ")";
                myitems[j].SubItems.Add(totalDiskSizeinfo);
                

                freeSpaceinfo = String.Empty;
                freeSpaceinfo = "(";
                for (diskIndex = 0; diskIndex < diskInfoList[diskPosition].LogicDisks.Count; diskIndex++)
                {
                    freeSpaceinfo += GetTotalFreeSpace(diskInfoList[diskPosition].LogicDisks[diskIndex].DriveLetter + "\\");    
                    freeSpaceinfo += "MB";
                    freeSpaceinfo += " ";
                }
                freeSpaceinfo += ")";
                myitems[j].SubItems.Add(freeSpaceinfo);
            
            }

            for (int j = 0; j < diskCount; j++)
            {
                // Add the items to the ListView.
                listViewTray.Items.Add(myitems[j]);
                
            }

            listViewTray.EndUpdate();


        }

        public void RefreshListView()
        {

            try
            {
                diskInfoList.Clear();
            }
            catch (Exception ex)
            {
            }
            
            try
            {

                GetDriveInfo(diskInfoList);
            }
            catch (Exception ex)
            {
            }
            try
            {
                UpdateListViewItems();
            }
            catch (Exception ex)
            {
            }
        }

        private void btnEditSetting_Click(object sender, EventArgs e)
        {

            //get selected diskNumber
            int diskNumber = 0;
            bool isExist = false;

            isExist = checkDuplicateForm("formSetting");
            if (isExist) return;


            try
            {
                ListViewItem LVI = listViewTray.SelectedItems[0];
                diskNumber = LVI.Index;
            }
            catch (Exception ex)
            {
            }

            
            formSetting setting = new formSetting(diskNumber, this);

            setting.Show();
        }

        private bool checkDuplicateForm(string formName)
        {
            FormCollection fc = Application.OpenForms;
            foreach (Form f in fc)
            {
                if (f.Name == formName) return true;
            }
            return false;
        }

        

        static void GetDriveInfo(List<PhysicalDiskInfo> diskInfoList)
        {

            PhysicalDiskInfo physicalDiskInfo = new PhysicalDiskInfo();
            LogicalDiskInfo logicalDiskinfo = new LogicalDiskInfo();


            int diskIndex = 0;

            try
            {
                ManagementObjectSearcher diskDriveSearcher = new ManagementObjectSearcher ("root\\CIMV2", "SELECT * FROM Win32_DiskDrive");

                foreach (ManagementObject queryObj in diskDriveSearcher.Get())
                {
                    physicalDiskInfo.Model = Convert.ToString(queryObj["Model"]);
                    physicalDiskInfo.SerialNumber = Convert.ToString(queryObj["SerialNumber"]);
                    physicalDiskInfo.InterfaceType = Convert.ToString(queryObj["InterfaceType"]);
                    physicalDiskInfo.Index = queryObj["Index"].ToString();

                    diskInfoList.Add(physicalDiskInfo);
                }
            }
            catch (ManagementException e)
            {
                Console.WriteLine("An error occurred while querying for WMI data: " + e.Message);
            }
            int diskIndex2;
            
            diskInfoList.Sort((PhysicalDiskInfo x, PhysicalDiskInfo y) =>
            {
                return x.Index.CompareTo(y.Index);
            });


            for (diskIndex2 = 0; diskIndex2 < diskInfoList.Count; diskIndex2++)
            {
                physicalDiskInfo = diskInfoList[diskIndex2];
                physicalDiskInfo.LogicDisks = new List<LogicalDiskInfo>();
                diskInfoList[diskIndex2] = physicalDiskInfo;
            }




            try
            {
                ManagementObjectSearcher partitionSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_LogicalDiskToPartition");

                foreach (ManagementObject queryObj in partitionSearcher.Get())
                {
                    string Antecedent = queryObj["Antecedent"].ToString();
                    var split_Antecedent = Antecedent.Split(new char[] { '#', ',', '"' });

                    string diskNumber = split_Antecedent[2];
                    string partitionNumber = split_Antecedent[4];
                    Console.WriteLine("diskIndex: " + diskIndex);


                    string Dependent = queryObj["Dependent"].ToString();
                    var split_Dependent = Dependent.Split(new char[] { '"' });

                    string driveLetter = split_Dependent[1];

                    logicalDiskinfo.DiskNumber = diskNumber;
                    logicalDiskinfo.PartitionNumber = partitionNumber;
                    logicalDiskinfo.DriveLetter = driveLetter;

                    int diskPosition = diskInfoList.FindIndex(d => d.Index == diskNumber);
                    if (diskPosition >= 0)
                        diskInfoList[diskPosition].LogicDisks.Add(logicalDiskinfo);
                    diskIndex++;
                }
            }
            catch (ManagementException e)
            {
                Console.WriteLine("An error occurred while querying for WMI data: " + e.Message);
            }
        }


        
        private long GetTotalDiskSpace(string driveName)
        {
            long totalSize = 0;
            Console.WriteLine("driveName = {0}", driveName);
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            
                        foreach (DriveInfo d in allDrives)
                        {
                            Console.WriteLine("drive.Name = {0}\n", d.Name);
                            Console.WriteLine("drive.IsReady = {0}\n", d.IsReady.ToString());
                            if (d.IsReady)
                                Console.WriteLine("drive.TotalSize = {0}\n", d.TotalSize);
                            
                            if (d.IsReady == true && string.Compare(d.Name, driveName) == 0)
                            {
                                totalSize = d.TotalSize / 1024;
                                totalSize  /= 1024;
                                return totalSize;
                            }
                        }
            return -1;
        }

        private long GetTotalFreeSpace(string driveName)
        {
            long totalSize = 0;
            Console.WriteLine("driveName = {0}", driveName);
            DriveInfo[] allDrives = DriveInfo.GetDrives();

            foreach (DriveInfo d in allDrives)
            {
               
                if (d.IsReady == true && d.Name == driveName)
                {
                    totalSize = d.TotalFreeSpace / 1024;
                    totalSize /= 1024;
                    
                    return totalSize;
                }
            }
            return -1;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            
        }

        private void btnApplyLog_Click(object sender, EventArgs e)
        {
            int diskPosition;
            int diskIndex = 0;
            string strdiskIndex;
            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("It will apply the settings and take effect at next program start, are you sure?", "Confirm", MessageBoxButtons.YesNo);
            
            if (result == DialogResult.Yes) 
            {
                


                string fileNamePath = AppDomain.CurrentDomain.BaseDirectory;
                string fileName = fileNamePath + "\\" + INI_FILENAME;

                IniFile file = new IniFile(fileName);

                for (int i = 0; i < listViewTray.Items.Count; i++)    
                {
                    diskPosition = i + 1;
                    diskIndex = Convert.ToInt32(diskInfoList[diskPosition].Index);
                    
                    strdiskIndex = string.Format("Disk{0}", diskIndex);

                    file.IniWriteValue(strdiskIndex, "LogEvent",  (listViewTray.Items[i].Checked) ? "YES" : "NO");

                    
                }

                
            }
            else 
            {
                return;
            }
        }

    }
}
