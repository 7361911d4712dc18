/*
 * Declares destination drive letters and SCSI port numbers for CF, SSD and two data disks, plus
 * static lookup and mount-point check methods that take a drive letter. None of the methods reads
 * its argument. Each returns a fixed value: 0 from the integer methods, null from the physical
 * name lookup and true from the existing mount point query.
 */
using System;
using System.Management;

namespace MxhtspTray
{
    class diskfunc
    {
        /// <summary>
        /// CF and SSD both name drive F:, and every port constant below is 0.
        /// </summary>
        private const String DRIVE_LETTER_DST_CF = "F:";
        private const String DRIVE_LETTER_DST_SSD = "F:";
        private const String DRIVE_LETTER_DST_DISK1 = "D:";
        private const String DRIVE_LETTER_DST_DISK2 = "E:";

        private const int DISK_SCSI_PORT_CF = 0;
        private const int DISK_SCSI_PORT_SSD = 0;
        private const int DISK_SCSI_PORT_DISK1 = 0;
        private const int DISK_SCSI_PORT_DISK2 = 0;

        public static int DispatchDiskFunction(String szDriveLetter)
        {
            int diskIndex = 0;
            return diskIndex;
        }

        public static String GetPhysicalDiskName(String szDriveLetter)
        {
            String diskPhysicalName = null;
            return diskPhysicalName;
        }

        public static int GetSCSIPort(String szDriveLetter)
        {
            int SCSIPort = 0;
            return SCSIPort;
        }

        public static int CheckBootDiskMountPoint(String szDriveLetter)
        {
            int CheckResult = 0;
            return CheckResult;
        }

        public static int CheckDisk1MountPoint(String szDriveLetter)
        {
            int CheckResult = 0;
            return CheckResult;
        }

        public static int CheckDisk2MountPoint(String szDriveLetter)
        {
            int CheckResult = 0;
            return CheckResult;
        }

        public static int CheckSSDMountPoint(String szDriveLetter)
        {
            int CheckResult = 0;
            return CheckResult;
        }

        /// <summary>
        /// The array is passed by ref but is neither read nor replaced, so the caller's array comes
        /// back as it was.
        /// </summary>
        public static bool disk_get_existing_mount_point(ref int[] existingMountPoint)
        {
            bool bResult = true;
            return bResult;
        }

    }
}
