/*
 * Builds the strings and HTML fragments an admin page shows about the host server, and exposes the
 * server-control actions beside them. Each property reads its value fresh on every get, from
 * Environment, the current HttpContext, the GetSystem helper or DriveInfo, and nothing is cached
 * between calls. The memory and CPU properties draw a 400px-wide Total div with a Used span whose
 * width is the used fraction times 400. Process listing, process killing, reboot and shutdown are
 * handed to BraneLio.Server.Control. Properties that read HttpContext.Current must run inside a
 * request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BraneLio.Server;
using System.Management;
using System.Security.Principal;
using BraneLio.Common;
using System.Web.SessionState;
namespace BraneLio.Admin
{
    public class SystemInfor : Page
    {
        #region 系统基本信息
        /// <summary>
        /// 获取程序版本
        /// </summary>
        public string GetVersion
        {
            get{
               // The product version is shown as plain text, and the assembly version appears
               // twice: once as a query value in the link and once as the link text.
               return Utils.AssemblyProductVersion + " ［文件版本：<a title=\"点击查看该版本信息\" target=\"_blank\" href=\"http://www.vendor.example/version/ver.aspx?ver="+Utils.AssemblyVersion+"\">"+Utils.AssemblyVersion+"</a>］";
                    }
        }

        /// <summary>
        /// 获取服务器机器名
        /// </summary>
        public string GetServerName
        { get {return HttpContext.Current.Server.MachineName;}
        }
        /// <summary>
        /// 获取服务器IP
        /// </summary>
        public string GetServerIP
        {
            // Local_Addr is the server address the current request arrived on, so a multi-homed
            // host can show different values for different requests.
            get{return HttpContext.Current.Request.ServerVariables.Get("Local_Addr");}
        }
        /// <summary>
        /// 获取.net框架版本
        /// </summary>
        public string GetNetVersion
        {
            // This is the CLR version, not the marketing name of the .NET Framework.
            get { return Environment.Version.ToString(); }
        }
        /// <summary>
        /// 获取操作系统版本
        /// </summary>
        public string GetSystemVersion
        {
          get{return Environment.OSVersion.ToString();}
        }
        /// <summary>
        /// 获取Windows目录
        /// </summary>
        public string GetWindowsPath
        {
            get
            {
                //取windows系统名
                string winPath=GetSystem.GetWindowsDir();
                //windows系统所在盘符
                string winDrive=winPath.Substring(0,winPath.IndexOf(":"));
                // The drive letter is everything before the first colon, so "C:\Windows" gives
                // "C"; a path without a colon makes Substring(0, -1) throw. The free-space value
                // in bytes is integer-divided by 1024 twice to get whole MB, so 5,368,709,120
                // bytes shows as "5,120 M".
                return winPath + " （<font color=\"red\">" + winDrive + "盘可用空间：" + string.Format("{0:n0}", (GetFreeSpace(winDrive) / 1024 / 1024) ) + " M</font>）";
            }
        }

        /// <summary>
        /// 取网站主目录
        /// </summary>
        public string GetSystemPath
        {
            get
            {
                //取网站主目录路径
                string systemPath = HttpContext.Current.Request.PhysicalApplicationPath;
                // Same drive and free-space logic as the Windows path, applied to the site's
                // physical root folder.
                string mainDrive = systemPath.Substring(0, systemPath.IndexOf(":"));
                return systemPath + " （<font color=\"red\">" + mainDrive + "盘可用空间：" + string.Format("{0:n0}", (GetFreeSpace(mainDrive) / 1024 / 1024)) + " M</font>）";
                
            }
        }

        /// <summary>
        /// 服务器内存信息
        /// </summary>
        public string GetMemInfor
        {
            get
            {
                GetSystem.MEMORY_INFO mem=GetSystem.GetMemory_Info();
                // The cast to double comes before the division, so the fraction is not truncated
                // to 0. For example, 8 GB total with 2 GB free gives 0.75, which draws a 300px
                // bar.
                double used=(double)(mem.dwTotalPhys-mem.dwAvailPhys)/mem.dwTotalPhys;
               
                // The bar width reflects used memory, while the text shows available memory over
                // total, each in KB.
                return
                    "<div style=\"width:400px;\" class=\"Total\"><span class=\"Used\" style=\"width:" + (int)(used * 400) + "px\"></span></div><span>" + string.Format("{0:n0}",(mem.dwAvailPhys ) / 1024) + " K / " + string.Format("{0:n0}",(mem.dwTotalPhys ) / 1024) + " K</span>";
            }
        }

        /// <summary>
        /// 获取内存信息
        /// </summary>
        public string GetNetMemInfor
        {
            get
            {
                // Environment.WorkingSet is the physical memory mapped to this process, in bytes,
                // and it is shown in KB.
                return string.Format("{0:n0}",(Environment.WorkingSet / 1024)) + " K （进程名称：" + System.Diagnostics.Process.GetCurrentProcess().ProcessName + "）";
            }
        }

        /// <summary>
        /// 关闭进程
        /// </summary>
        public void KillAspNet()
        {
            // This ends the process that is running this code, including the request that called
            // it, so no response is sent afterwards.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// 服务器重启
        /// </summary>
        public void RebotServer()
        {
           BraneLio.Server.Control.ServerRebot();
        }


        /// <summary>
        /// 服务器关机
        /// </summary>
        public void ShutDownServer()
        {
            BraneLio.Server.Control.ServerShutDown();
        }

        /// <summary>
        /// 获取CPU占用率
        /// </summary>
        public string GetCPUUsed
        {
            get
            {
                // The returned value is treated as a percentage from 0 to 100.
                float used= GetSystem.GetCPUVal();

                // The bar width is used/100*400, so 37.5 gives a 150px bar and the text "37.5 %".
                return
                    "<div style=\"width:400px;\" class=\"Total\"><span class=\"Used\" style=\"width:" + (int)((used / 100) * 400) + "px\"></span></div><span>" +used.ToString("0.0") + " %</span>";
            }
        }


        #endregion

        #region 系统进程操作

        /// <summary>
        /// 获取所有进程
        /// </summary>
        /// <returns></returns>
        public DataTable GetProcess()
        {
            return BraneLio.Server.Control.GetProcess();
        }
        /// <summary>
        /// 关闭进程
        /// </summary>
        /// <param name="id"></param>
        public string KillProcess(string id)
        { return BraneLio.Server.Control.KillProcess(int.Parse(id)); }

        #endregion

        #region 常用方法

        /// <summary>
        /// 获取指定驱动器的剩余空间总大小(单位为B)
        /// </summary>
        /// <param name="driveDirectoryName">代表驱动器的字母</param>
        /// <returns>返回所指定驱动器的剩余空间总大小</returns>
        private static UInt64 GetFreeSpace(string driveDirectoryName)
        {
            // DriveInfo accepts a bare drive letter such as "C". An unknown or unready drive makes
            // the constructor or AvailableFreeSpace throw.
            System.IO.DriveInfo driveInfo = new System.IO.DriveInfo(driveDirectoryName);
            // AvailableFreeSpace is the free space usable by the current account, which disk
            // quotas can make smaller than the drive's total free space.
            return (ulong)driveInfo.AvailableFreeSpace;
        }
        #endregion


    }
}
