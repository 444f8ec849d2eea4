/*
 * Appends text messages to log files in a logs folder under the application base directory, with
 * one subfolder per name and one .txt file per time label. A missing file is first created empty,
 * then opened in append mode under a static lock, and any exception is swallowed so logging never
 * throws to the caller.
 */
using System;

namespace BLL
{
    public class LogHelper
    {
        /// <summary>
        /// 写Log日志  定时任务log
        /// </summary>
       public static  void ServiceWriteLog(string message, string direName = "Log", string time = "Log")
        {
            try
            {
                string dirPath = direName;
                if (string.IsNullOrEmpty(dirPath))
                {
                    dirPath = "Log";
                }
                // Strips dashes, spaces and colons so a timestamp-like name can serve as a folder
                // name; for example "a-b c:d" becomes "abcd".
                dirPath = dirPath.Replace("-", "").Replace(" ", "").Replace(":", "");
                string path = AppDomain.CurrentDomain.BaseDirectory + "logs\\" + dirPath;
                if (!System.IO.Directory.Exists(path))
                {
                    // Try to create the directory.
                    System.IO.Directory.CreateDirectory(path);
                }
                // The time argument becomes the file name as given, without the stripping applied
                // to the folder name.
                path = string.Format("{0}\\{1}.txt", path, time);
                if (!System.IO.File.Exists(path))
                {
                    using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                    {
                        System.IO.StreamWriter wt = new System.IO.StreamWriter(fs);
                        wt.Close();
                        fs.Close();
                    }
                }
                lock (thisLock)
                {
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(path, true))
                    {
                        // A blank or whitespace-only message writes a single empty line; otherwise
                        // the message is followed by an extra blank line that separates entries.
                        if (string.IsNullOrWhiteSpace(message))
                        {
                            sw.Write(sw.NewLine);
                        }
                        else
                        {
                            sw.WriteLine(message);
                            sw.Write(sw.NewLine);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        private static object thisLock = new object();
    }
}
