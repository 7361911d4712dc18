/*
 * Exposes the native mxhtspapi.dll through P/Invoke declarations and public static wrappers that
 * pass every argument and return value through unchanged. mxhtsp_open returns an int handle. The
 * disk, button and LED calls take that handle, and mxhtsp_close takes it back, so a caller opens
 * first, uses the handle, and closes last.
 */
using System;
using System.Runtime.InteropServices;

namespace MxhtspTray
{
    internal class mxhtspapi
    {
        /// <summary>
        /// CharSet.Ansi matters only for the string parameter of mxhtsp_check_partition_usage,
        /// which is marshaled as a single-byte string. The other entry points take and return plain
        /// ints.
        /// </summary>
        [DllImport("mxhtspapi.dll", EntryPoint = "mxhtsp_open", CharSet = CharSet.Ansi)]
        public static extern int _mxhtsp_open();

        [DllImport("mxhtspapi.dll", EntryPoint = "mxhtsp_close", CharSet = CharSet.Ansi)]
        public static extern void _mxhtsp_close(int fileHandle);

        [DllImport("mxhtspapi.dll", EntryPoint = "mxhtsp_check_partition_usage", CharSet = CharSet.Ansi)]
        public static extern int _mxhtsp_check_partition_usage(String partitionName);

        /// <summary>
        /// The handle and the disk, button and LED indexes are plain ints. No range check happens
        /// on this side, so any value is passed to the native function as given.
        /// </summary>
        [DllImport("mxhtspapi.dll", EntryPoint = "mxhtsp_is_disk_plugged", CharSet = CharSet.Ansi)]
        public static extern int _mxhtsp_is_disk_plugged(int fileHandle, int diskIndex);

        [DllImport("mxhtspapi.dll", EntryPoint = "mxhtsp_is_disk_busy", CharSet = CharSet.Ansi)]
        public static extern int _mxhtsp_is_disk_busy(int fileHandle, int diskIndex);

        [DllImport("mxhtspapi.dll", EntryPoint = "mxhtsp_is_button_pressed", CharSet = CharSet.Ansi)]
        public static extern int _mxhtsp_is_button_pressed(int fileHandle, int buttonIndex);

        [DllImport("mxhtspapi.dll", EntryPoint = "mxhtsp_set_led", CharSet = CharSet.Ansi)]
        public static extern int _mxhtsp_set_led(int fileHandle, int ledIndex, int ledValue);

        /// <summary>
        /// Each wrapper calls its extern counterpart, so a missing DLL or entry point surfaces as
        /// an exception from the wrapper on first use.
        /// </summary>
        public static int mxhtsp_open()
        {
            return _mxhtsp_open();
        }
        public static void mxhtsp_close(int fileHandle)
        {
            _mxhtsp_close(fileHandle);
        }

        public static int mxhtsp_check_partition_usage(String partitionName)
        {
            return _mxhtsp_check_partition_usage(partitionName);
        }

        public static int mxhtsp_is_disk_plugged(int fileHandle, int diskIndex)
        {
            return _mxhtsp_is_disk_plugged(fileHandle, diskIndex);
        }
        public static int mxhtsp_is_disk_busy(int fileHandle, int diskIndex)
        {
            return _mxhtsp_is_disk_busy(fileHandle, diskIndex);
        }
        public static int mxhtsp_is_button_pressed(int fileHandle, int buttonIndex)
        {
            return _mxhtsp_is_button_pressed(fileHandle, buttonIndex);
        }
        public static int mxhtsp_set_led(int fileHandle, int ledIndex, int ledValue)
        {
            return _mxhtsp_set_led(fileHandle, ledIndex, ledValue);
        }
    }
}
