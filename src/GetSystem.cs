using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;

namespace BraneLio
{
    public class GetSystem
    {
        public struct CPU_INFO
        {
            public uint dwOemId;
            public uint dwPageSize;
            public uint lpMinimumApplicationAddress;
            public uint lpMaximumApplicationAddress;
            public uint dwActiveProcessorMask;
            public uint dwNumberOfProcessors;
            public uint dwProcessorType;
            public uint dwAllocationGranularity;
            public uint dwProcessorLevel;
            public uint dwProcessorRevision;
        }
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        protected struct LuidStruct
        {
            public int Count;
            public long Luid;
            public int Attr;
        }
        public struct MEMORY_INFO
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public uint dwTotalPhys;
            public uint dwAvailPhys;
            public uint dwTotalPageFile;
            public uint dwAvailPageFile;
            public uint dwTotalVirtual;
            public uint dwAvailVirtual;
        }
        public struct SYSTEMTIME_INFO
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }
        [DllImport("kernel32")]
        private static extern void GetWindowsDirectory(
            StringBuilder WinDir,
            int count
        );

        [DllImport("kernel32")]
        private static extern void GetSystemDirectory(
            StringBuilder SysDir,
            int count
        );

        [DllImport("kernel32")]
        private static extern void GetSystemInfo(
            ref CPU_INFO cpuinfo
        );
        [DllImport("kernel32")]
        private static extern void GlobalMemoryStatus(
            ref MEMORY_INFO meminfo
        );
        [DllImport("kernel32")]
        private static extern void GetSystemTime(
            ref SYSTEMTIME_INFO stinfo
        );


        /// <summary>
        /// 取得CPU信息 系统信息
        /// </summary>
        /// <returns>CPU信息</returns>
        public static CPU_INFO GetCpu_Info()
        {
            CPU_INFO info = new CPU_INFO();
            GetSystemInfo(ref info);
            return info;
        }
        /// <summary>
        /// 取得内存信息 系统信息
        /// </summary>
        /// <returns>内存信息</returns>
        public static MEMORY_INFO GetMemory_Info()
        {
            MEMORY_INFO info = new MEMORY_INFO();
            GlobalMemoryStatus(ref info);
            return info;
        }
        /// <summary>
        /// 获取Windows系统目录 系统信息
        /// </summary>
        /// <returns>Windows系统目录</returns>
        public static string GetWindowsDir()
        {
            int MAX_PATH = 128;
            StringBuilder sb = new StringBuilder(MAX_PATH);
            GetWindowsDirectory(sb, MAX_PATH);
            return sb.ToString();
        }
        /// <summary>
        /// 获取系统目录 系统信息
        /// </summary>
        /// <returns>系统目录</returns>
        public static string GetSystemDir()
        {
            int MAX_PATH = 128;
            StringBuilder sb = new StringBuilder(MAX_PATH);
            GetSystemDirectory(sb, MAX_PATH);
            return sb.ToString();
        }
        /// <summary>
        /// 获取CPU占用百分比
        /// </summary>
        /// <returns>返回一个CPU占用的百分比</returns>
        /// <remarks>
        /// 利用的是PerformanceCounter类中的性能计数器来得到CPU信息
        /// </remarks>
        public static float GetCPUVal()
        {
            float cpu;
            PerformanceCounter pc = new PerformanceCounter("Processor", "% Processor Time", "_Total");
            pc.NextValue();
            Thread.Sleep(1000);
            cpu = pc.NextValue();

            pc.Dispose();
            return cpu;
        }
    }
    }
