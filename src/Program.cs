/*
 * Allows only one running instance by holding a system-wide named mutex. If the mutex already
 * exists, the program exits at once. Otherwise it creates the tray form, runs a message loop with
 * no main form, and releases the mutex after the loop ends.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace MxhtspTray
{
    static class Program
    {
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main()
        {
            bool mutexCreatedNew;
            // createdNew is true only if no other process has created this name. Initial ownership
            // is granted only in that case, so ReleaseMutex is called only on this branch.
            Mutex mutex = new Mutex(true, "SELMERIA_HOTSWAP_TOOL", out mutexCreatedNew);
            if (!mutexCreatedNew)
            {
                mutex.Close();
                mutex = null;
            }
            else
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);


                new formGUITray();
                // With no form argument, the loop keeps running until Application.Exit is called.
                Application.Run();

                if (mutex != null)
                {
                    mutex.ReleaseMutex();
                    mutex.Close();
                }
            }
        }
    }
}
