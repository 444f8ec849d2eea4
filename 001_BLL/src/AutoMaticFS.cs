/*
 * Sets up a 5-second repeating System.Timers.Timer whose Elapsed handler calls WriteLog. Also
 * provides WriteLog, which appends timestamped lines to log/AutoMatic.log under the application
 * base directory.
 */
using System;
using System.Linq;
using System.Web;
using System.Timers;
using System.Threading;

namespace BLL
{
    public class AutoMaticFS
    {
        public static void StartTimer()
        {
            System.Timers.Timer myTimer = new System.Timers.Timer(5000); //创建时间控制器对象

            myTimer.Elapsed += new ElapsedEventHandler(myTimer_Elapsed); //挂接事件

            myTimer.Enabled = false; // 是否触发 Elapsed 事件
            myTimer.AutoReset = true;
        }


        private static void myTimer_Elapsed(object source, System.Timers.ElapsedEventArgs e)
        {
            //执行同步方法
            WriteLog("");
        }

        //写日志
        public static void WriteLog(string strLog)
        {
            string sFilePath = AppDomain.CurrentDomain.BaseDirectory + "log";

            string sFileName = sFilePath + "//AutoMatic.log";
            // Creates the log folder on first use so the FileStream below does not fail on a
            // missing directory.
            if (!System.IO.Directory.Exists(sFilePath))
            {
                System.IO.Directory.CreateDirectory(sFilePath);
            }

            System.IO.FileStream fs = null;
            // Opens in Create mode when the file is missing and in Append mode otherwise, so
            // earlier entries are kept.
            if (!System.IO.File.Exists(sFileName))
            {
                fs = new System.IO.FileStream(sFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            }
            else
            {
                fs = new System.IO.FileStream(sFileName, System.IO.FileMode.Append, System.IO.FileAccess.Write);
            }
            System.IO.StreamWriter m_streamWriter = new System.IO.StreamWriter(fs);
            // Each entry is one line: local time as yyyy-MM-dd HH:mm:ss, the separator, then
            // strLog. An empty strLog still writes the timestamp line.
            m_streamWriter.WriteLine(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "   ---   " + strLog);
            m_streamWriter.Close();
            fs.Close();
        }
    }
}
