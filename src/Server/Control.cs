/*
 * Server administration helpers for the web application. Shutdown and restart go through
 * computer_shutdown. It first brings every process's main window to the foreground, restoring
 * minimised ones. It then asks windowscontroller.InitiateSystemShutdown to power off or reboot the
 * local machine. GetProcess lists running processes as a DataTable, and KillProcess ends one
 * process by ID and reports the result as a string.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace BraneLio.Server
{
    /// <summary>
    /// All members are static, so the class is used without an instance.
    /// </summary>
    public class Control
    {

        /// <summary>
        /// Win32 SW_RESTORE, the ShowWindow command that restores a minimised window to its
        /// previous size.
        /// </summary>
        private const int sw_restore = 9;
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool setforegroundwindow(IntPtr hwnd);
        [DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]
        private static extern bool showwindowasync(IntPtr hwnd, int ncmdshow);
        [DllImport("user32.dll", EntryPoint = "IsIconic")]
        private static extern bool isiconic(IntPtr hwnd);

        /// <summary>
        /// 重启服务器
        /// </summary>
        public static void ServerRebot()
        {
            computer_shutdown(1);
        }

        /// <summary>
        /// 关闭服务器
        /// </summary>
        public static void ServerShutDown()
        {
            computer_shutdown(0);
        }

        /// <summary>
        /// 计算机关机，重启
        /// </summary>
        /// <param name="type">0：关机1：重启</param>
        public static void computer_shutdown(int type)
        {
            // Every window is brought to the front, restoring minimised ones first, before the
            // shutdown request is made. Failures per process are caught and ignored so one process
            // cannot stop the shutdown.
            Process[] pr = Process.GetProcesses();
            foreach (Process p in pr)
            {
                try
                {
                    // Every process with the same name is looked up again, so a name shared by
                    // several processes gets its windows activated once for each of them.
                    Process[] processes = Process.GetProcessesByName(p.ProcessName);
                    foreach (Process process in processes)
                    {
                        IntPtr handle = process.MainWindowHandle;
                        // A minimised window is restored before it is brought forward.
                        if (isiconic(handle))
                        {
                            showwindowasync(handle, sw_restore);
                        }
                        setforegroundwindow(handle);
                    }
                }
                catch
                {
                }
            }
            // Any type other than 0 or 1 only activates the windows and requests nothing. The null
            // machine name targets the local computer.
            switch (type)
            {
                case 0:
                    windowscontroller.InitiateSystemShutdown(null, "ASP.NET关闭服务器", false);
                    break;
                case 1:
                    windowscontroller.InitiateSystemShutdown(null, "ASP.NET重新启动服务器", true);
                    break;
            }
        }

        /// <summary>
        /// 取进程列表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetProcess()
        {
            // The rows expose only ProcessID, ProcessName and WorkingSet. ProcessorTime and
            // StartTime are declared but stay DBNull in every row.
            DataTable table = new DataTable();
            DataColumn ProID = new DataColumn("ProcessID", typeof(Int32));
            DataColumn ProName = new DataColumn("ProcessName", typeof(String));
            DataColumn ProTime = new DataColumn("ProcessorTime", typeof(String));
            DataColumn Start = new DataColumn("StartTime", typeof(System.DateTime));
            DataColumn Memory = new DataColumn("WorkingSet", typeof(Decimal));
            table.Columns.Add(ProID);
            table.Columns.Add(ProName);
            table.Columns.Add(ProTime);
            table.Columns.Add(Start);
            table.Columns.Add(Memory);
            Process[] pr = Process.GetProcesses();
            foreach (Process p in pr)
            {
                DataRow DR = table.NewRow();
                DR[0] = p.Id;
                DR[1] = p.ProcessName;
                // The working set is stored in whole kilobytes by integer division, so 10485760
                // bytes becomes 10240.
                DR[4] = (p.WorkingSet64 / 1024);
                table.Rows.Add(DR);
            }

            return table;
        }

        /// <summary>
        /// 杀进程
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string KillProcess(int id)
        {
            // Returns "1" on success. GetProcessById throws when no process has that ID, and Kill
            // throws when access is denied; both cases return the message text instead.
            try
            {
                Process pr = Process.GetProcessById(id);
                pr.Kill();
                return "1";
            }
            catch
            {
                return "结束进程失败。可能是该进程不存在或无权结束该进程。";
            }
        }
    }
}
