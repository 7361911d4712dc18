/*
 * Finds the SCSI port of the disk that holds a drive letter by chaining three WMI queries on the
 * local cimv2 namespace. Logical-disk-to-partition rows give the disk number for the letter.
 * Disk-drive-to-partition rows turn that number into a physical drive name, and disk drive rows
 * with that name supply the SCSIPort value. The query helpers fill a ref collection that
 * WMIGetSCSIPort reuses for each step, and rows whose reference strings cannot be parsed are
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace MxhtspTray
{
    class wmifunc
    {
        /// <summary>
        /// Returns the SCSIPort of the matched disk, or -1 when no disk matches, and traces each
        /// step to the console.
        /// </summary>
        public static int WMIGetSCSIPort(String szDriveLetter)
        {
            int intResult = -1;
            ManagementObjectCollection mbiQueryCollection = null;
            // Splitting on quote, comma, dot and tab breaks a reference ending in
            // Win32_DiskPartition.DeviceID="Disk #0, Partition #1" so that element 2 is "Disk #0".
            // It breaks one ending in Win32_LogicalDisk.DeviceID="C:" so that element 2 is "C:".
            char[] dot = new Char[4] { '\"', ',', '.' , '\t'};
            // Dot is left out here because the physical drive reference contains one. Splitting a
            // reference ending in Win32_DiskDrive.DeviceID="\\\\.\\PHYSICALDRIVE0" leaves element
            // 1 as the escaped name \\\\.\\PHYSICALDRIVE0.
            char[] comma = new Char[3] { '\"', ',', '\t' };
            char[] slash = new Char[2] { '\\', '.' };
            String[] mbiTemp = null;
            String strRawDiskNumber = null;
            String strRawDriveLetter = null;
            String strRawPhysicalName = null;
            String strRawDiskDriveName = null;
            String strCurrentPhysicalName = null;
            String strDiskNumber = null;
            String strStrippedPhysicalName = null;


            WMIGetLogicDiskToPartitionInfo(ref mbiQueryCollection);
            Console.WriteLine("==============================================");
            foreach (ManagementObject d in mbiQueryCollection)
            {
                // A reference with too few parts throws IndexOutOfRangeException on the index, and
                // that row is skipped.
                try
                {
                    mbiTemp = d["Antecedent"].ToString().Split(dot);
                    strRawDiskNumber = mbiTemp[2];

                    Console.WriteLine("rawDiskNumber : {0}",strRawDiskNumber);
                }
                catch (System.Exception ex)
                {
                    intResult = -1;
                    continue;
                }

                try
                {
                    mbiTemp = d["Dependent"].ToString().Split(dot);
                    strRawDriveLetter = mbiTemp[2];

                    Console.WriteLine("rawDriveLetter : {0}", strRawDriveLetter);
                }
                catch (System.Exception ex)
                {
                    intResult = -1;
                    continue;
                }

                // szDriveLetter must be in the same form, such as "C:", and must not be null,
                // because this comparison sits outside any try. If several rows match, the last
                // one wins.
                if (szDriveLetter.CompareTo(strRawDriveLetter) == 0)
                {
                    Console.WriteLine("Matched Device\n");
                    strDiskNumber = strRawDiskNumber;
                }
            }
            
            WMIGetDiskDriveToDiskPartitionInfo(ref mbiQueryCollection);
            Console.WriteLine("==============================================");
            foreach (ManagementObject d in mbiQueryCollection)
            {
                try
                {
                    mbiTemp = d["Dependent"].ToString().Split(dot);
                    strRawDiskNumber = mbiTemp[2];

                    Console.WriteLine("rawDiskNumber : {0}", strRawDiskNumber);
                }
                catch (System.Exception ex)
                {
                    intResult = -1;
                    continue;
                }
                
                try
                {
                    mbiTemp = d["Antecedent"].ToString().Split(comma);
                    strRawPhysicalName = mbiTemp[1];

                    Console.WriteLine("rawPhysicalName : {0}", strRawPhysicalName);
                }
                catch (System.Exception ex)
                {
                    intResult = -1;
                    continue;
                }

                
                try
                {
                    // If no drive letter matched, strDiskNumber is still null and this call throws
                    // on every row. Every row is then skipped, leaving strCurrentPhysicalName
                    // null.
                    if (strDiskNumber.CompareTo(strRawDiskNumber) == 0)
                    {
                        Console.WriteLine("Matched Disk Number\n");
                        strCurrentPhysicalName = strRawPhysicalName;
                    }
                        
                }
                catch (System.Exception ex)
                {
                    intResult = -1;
                    continue;
                }
            }


            Console.WriteLine("==============================================");
            // An exception from this third query returns -1 at once, while the first two calls are
            // not guarded.
            try
            {
                WMIGetDiskDriveInfo(ref mbiQueryCollection);
            }
            catch (System.Exception ex)
            {
                intResult = -1;
                return intResult;
            }
            foreach (ManagementObject d in mbiQueryCollection)
            {
                try
                {
                    // Removing 7 characters strips the escaped prefix \\\\.\\ from the reference
                    // name, and removing 4 strips \\.\ from the Name property, so both become
                    // PHYSICALDRIVE0 and can be compared. A null strCurrentPhysicalName makes
                    // every row throw, and the result stays -1.
                    strStrippedPhysicalName = strCurrentPhysicalName.Remove(0, 7);
                    strRawDiskDriveName = d["Name"].ToString();
                    strRawDiskDriveName = strRawDiskDriveName.Remove(0, 4);

                    Console.WriteLine("currentPhysicalName : {0}", strStrippedPhysicalName);
                    Console.WriteLine("rawSCSINumber : {0}", strRawDiskDriveName);

                }
                catch (System.Exception ex)
                {
                    intResult = -1;
                    continue;
                }

                try
                {
                    if (strStrippedPhysicalName.CompareTo(strRawDiskDriveName) == 0)
                    {
                        Console.WriteLine("Matched Physical Name\n");

                        // SCSIPort is read as text and parsed. The loop does not stop here, so a
                        // later matching row would overwrite it.
                        intResult = Convert.ToInt32(d["SCSIPort"].ToString());
                    }
                }
                catch (System.Exception ex)
                {
                    intResult = -1;
                    continue;
                }
            }
            return intResult;
        }

        public static String WMIGetPhysicalDiskName(String szDriveLetter)
        {
            // Returns null for any drive letter.
            String strDiskName = null;
            return strDiskName;
        }

        public static void WMIGetLogicDiskToPartitionInfo(ref ManagementObjectCollection queryCollection)
        {

            // Runs SELECT * over the local machine's root\cimv2 namespace and replaces whatever
            // the ref argument held with the searcher's result. The two helpers below do the same
            // for their own class.
            ManagementScope ms = new ManagementScope("\\\\.\\ROOT\\cimv2");
            ObjectQuery oq = new ObjectQuery("SELECT * FROM Win32_LogicalDiskToPartition");
            ManagementObjectSearcher mos = new ManagementObjectSearcher(ms, oq);
            queryCollection = mos.Get();
        }

        public static void WMIGetDiskDriveToDiskPartitionInfo(ref ManagementObjectCollection queryCollection)
        {

            ManagementScope ms = new ManagementScope("\\\\.\\ROOT\\cimv2");
            ObjectQuery oq = new ObjectQuery("SELECT * FROM Win32_DiskDriveToDiskPartition");
            ManagementObjectSearcher mos = new ManagementObjectSearcher(ms, oq);
            queryCollection = mos.Get();
        }

        public static void WMIGetDiskDriveInfo(ref ManagementObjectCollection queryCollection)
        {

            ManagementScope ms = new ManagementScope("\\\\.\\ROOT\\cimv2");
            ObjectQuery oq = new ObjectQuery("SELECT * FROM Win32_DiskDrive");
            ManagementObjectSearcher mos = new ManagementObjectSearcher(ms, oq);
            queryCollection = mos.Get();
        }
  
    }
}
