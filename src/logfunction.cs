/*
 * Appends timestamped lines to a daily log file at <folder>\yyyy\MM\yyyy-MM-dd.txt and creates the
 * year and month folders on first use. The folder defaults to the current directory when filepath
 * is unset.
 */
using System;
using System.IO;
using System.Text;

namespace MxhtspTray
{
    class logfunction
    {
        private string FilePath;

        public string filepath
        {
            get { return FilePath; }
            set { FilePath = value; }
        }

        public void Write(String format, params object[] arg)
        {
            Write(String.Format(format, arg));
        }
        
        public void Write(String message)
        {
            // Set default log path
            if (String.IsNullOrEmpty(FilePath))
                FilePath = Directory.GetCurrentDirectory();

            string filefullname = FilePath + String.Format("\\{0:yyyy}\\{0:MM}\\{0:yyyy-MM-dd}.txt", DateTime.Now);

            FileInfo file = new FileInfo(filefullname);
            if (!file.Directory.Exists)
            {
                file.Directory.Create();
            }

            string format = String.Format("{0:yyyy/MM/dd HH:mm:ss} {1}", DateTime.Now, message) + Environment.NewLine;
            // Encoding.Unicode writes UTF-16 text, so a new file starts with its byte-order mark.
            File.AppendAllText(filefullname, format, Encoding.Unicode);
        }
    }
}
