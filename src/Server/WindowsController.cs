/*
 * Wraps Win32 APIs for shutting down, suspending and impersonating on Windows.
 * InitiateSystemShutdown runs the main sequence. It impersonates a fixed account through
 * ImpersonateUser and enables the shutdown privilege on the impersonated thread token with
 * enabletoken. It then calls the native InitiateSystemShutdown, retrying once after a second, and
 * reverts with UndoImpersonation. checkentrypoint tests whether a DLL exports a function before it
 * is used, and formaterror turns Win32 error codes into the message text carried by
 * privilegeexception.
 */
using System;
using System.Security.Principal;
using System.Runtime.InteropServices;

namespace BraneLio.Server
{
    public class windowscontroller
    {
        /// <summary>
        /// LogonUser arguments: an interactive logon with the default provider.
        /// </summary>
        private const int LOGON32_LOGON_INTERACTIVE = 2;
        private const int LOGON32_PROVIDER_DEFAULT = 0;
        /// <summary>
        /// Token access rights used by enabletoken.
        /// </summary>
        private const int token_adjust_privileges = 32;
        private const int token_query = 8;

        /// <summary>
        /// Attribute that turns a privilege on in a token privilege entry.
        /// </summary>
        private const int se_privilege_enabled = 0x0002;

        private const int format_message_from_System = 0x00001000;

        /// <summary>
        /// Win32 EWX_FORCE value.
        /// </summary>
        private const int ewx_force = 4;

        /// <summary>
        /// A single static context shared by every caller and thread. UndoImpersonation reverts
        /// whichever impersonation ImpersonateUser set last.
        /// </summary>
        private static WindowsImpersonationContext impersonationContext;

        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        private static extern int LogonUser(string lpszUserName, string lpszDomain, string lpszPassword,
        int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int DuplicateToken(IntPtr hToken, int impersonationLevel, ref IntPtr hNewToken);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool RevertToSelf();

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool CloseHandle(IntPtr handle);


        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string lplibfilename);

        [DllImport("kernel32.dll")]
        private static extern int FreeLibrary(IntPtr hlibmodule);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetProcAddress(IntPtr hmodule,
        string lpprocname);

        [DllImport("powrprof.dll")]
        private static extern int SetSuspendState(int hibernate,
        int forcecritical, int disablewakeevent);

        [DllImport("advapi32.dll")]
        private static extern int OpenProcessToken(IntPtr processhandle,
        int desiredaccess, ref IntPtr tokenhandle);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int LookupPrivilegeValue(string lpSystemname,
        string lpname, ref luid lpluid);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int AdjustTokenPrivileges(IntPtr tokenhandle, int disableallprivileges, ref token_privileges newstate,
        int bufferlength, ref token_privileges previousstate, ref int returnlength);

        [DllImport("advapi32.dll", SetLastError = true)]
        protected static extern bool InitiateSystemShutdown(string name, string msg, int timeout, bool force, bool reboot);

        [DllImport("kernel32.dll")]
        private static extern int FormatMessage(int dwflags, IntPtr lpsource, int dwmessageid, int dwlanguageid,
                     System.Text.StringBuilder lpbuffer, int nsize, int arguments);

        [DllImport("kernel32.dll", ExactSpelling = true)]
        static extern IntPtr GetCurrentThread();

        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        static extern bool OpenThreadToken(IntPtr h, Int32 acc, bool openAsSelf, ref IntPtr phtok);

        /// <summary>
        /// 模仿某用户
        ///</summary>
        ///<param name="userName">用户名</param>
        ///<param name="password">密码</param>
        ///<param name="domain">域</param>
        ///<returns>是否成功</returns>
        public static bool ImpersonateUser(string userName, string password, string domain)
        {
            WindowsIdentity tempWindowsIdentity;
            IntPtr token = IntPtr.Zero;
            IntPtr tokenDuplicate = IntPtr.Zero;

            // Any existing impersonation is dropped first, so the logon runs under the process
            // identity.
            if (RevertToSelf())
            {
                if (LogonUser(userName, domain, password, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, ref token) != 0)
                {
                    // Level 2 is SecurityImpersonation, which lets the duplicated token be used to
                    // impersonate.
                    if (DuplicateToken(token, 2, ref tokenDuplicate) != 0)
                    {
                        tempWindowsIdentity = new WindowsIdentity(tokenDuplicate);
                        impersonationContext = tempWindowsIdentity.Impersonate();
                        if (impersonationContext != null)
                        {
                            // Once Impersonate has returned, both raw handles are closed, because
                            // the thread no longer needs them.
                            CloseHandle(tokenDuplicate);
                            CloseHandle(token);
                            return true;
                        }
                        else
                        {
                            if (tokenDuplicate != IntPtr.Zero)
                                CloseHandle(tokenDuplicate);
                            if (token != IntPtr.Zero)
                                CloseHandle(token);
                            return false;
                        }
                    }
                    else
                    {
                        // Only the original token exists at this point, so only it is closed.
                        if (token != IntPtr.Zero)
                            CloseHandle(token);
                        return false;
                    }
                }
                else return false;
            }
            else return false;
        }

        /// <summary>
        /// 关闭模拟用户
        /// </summary>
        public static void UndoImpersonation()
        {
            // Requires an earlier successful ImpersonateUser; until then the context is null and
            // Undo cannot be called on it.
            impersonationContext.Undo();
        }


        /// <summary>
        /// 远程关机，重启
        /// </summary>
        /// <param name="name">远程计算机名</param>
        /// <param name="msg">显示的消息</param>
        /// <param name="reboot">是不是重启</param>
        public static void InitiateSystemShutdown(string name, string msg, bool reboot)
        {
            ImpersonateUser("Administrator", "<ADMINISTRATOR_PASSWORD>", null);

            // Must run while impersonating, because enabletoken opens the current thread's token,
            // and a thread with no token of its own makes OpenThreadToken fail.
            enabletoken("seshutdownprivilege");

            // This calls the private five-argument extern with a zero timeout and force set, so
            // open applications are closed without waiting.
            bool retVal = InitiateSystemShutdown(name, msg, 0, true, reboot);
            if (!retVal)
            {
                // One retry after one second. If both attempts fail, the Win32 error is reported
                // after impersonation has been undone.
                System.Threading.Thread.Sleep(1000);
                retVal = InitiateSystemShutdown(name, msg, 0, true, reboot);
            }
            UndoImpersonation();
            if (!retVal)
                throw new privilegeexception(formaterror(Marshal.GetLastWin32Error()));
        }

        /// <summary>
        /// 激活权限
        /// </summary>
        /// <param name="privilege"></param>
        protected static void enabletoken(string privilege)
        {
            // If AdjustTokenPrivileges is not exported, the method returns quietly without
            // enabling anything.
            if (!checkentrypoint("advapi32.dll", "AdjustTokenPrivileges"))
                return;

            IntPtr adjusttokenhandle = IntPtr.Zero;
            luid pluid = new luid();
            pluid = default(luid);
            token_privileges oldstate = new token_privileges();
            oldstate = default(token_privileges);
            if (!OpenThreadToken(GetCurrentThread(), 32 | 8, true, ref adjusttokenhandle))//实际只需要 32权限,这里采用了值为 40的复合权限

                throw new privilegeexception(formaterror(Marshal.GetLastWin32Error()));

            // The null system name looks up the privilege on the local machine.
            if (LookupPrivilegeValue(null, privilege, ref pluid) == 0)
                throw new privilegeexception(formaterror(Marshal.GetLastWin32Error()));

            token_privileges tokenprivileges = new token_privileges();
            // Exactly one privilege entry is sent, marked enabled.
            tokenprivileges.privilegecount = 1;
            tokenprivileges.privileges.attributes = se_privilege_enabled;
            tokenprivileges.privileges.pluid = pluid;
            int oldsize = 4;

            // The buffer length follows the Win32 TOKEN_PRIVILEGES layout: a 4-byte count plus 12
            // bytes per entry (8-byte LUID and 4-byte attributes), so one entry gives 16.
            if (AdjustTokenPrivileges(adjusttokenhandle, 0, ref tokenprivileges, 4 + 12 * tokenprivileges.privilegecount, ref oldstate, ref oldsize) == 0)
                throw new privilegeexception(formaterror(Marshal.GetLastWin32Error()));
        }

        /// <summary>
        /// 待机，休眠
        /// </summary>
        /// <param name="hibernate">true休眠，false待机</param>
        /// <param name="force">不等待应用程序许可</param>
        protected static void suspendSystem(bool hibernate, bool force)
        {
            // Unlike enabletoken, a missing export here throws instead of returning.
            if (!checkentrypoint("powrprof.dll", "SetSuspendState"))
                throw new PlatformNotSupportedException("the SetSuspendState method is not supported on this System!");
            // Booleans become 1 or 0 for the native call; the last argument is 0, so wake events
            // stay enabled.
            SetSuspendState(hibernate ? 1 : 0, force ? 1 : 0, 0);
        }


        /// <summary>
        /// Returns true only when the library loads and exports the named function. The library is
        /// freed on both paths after it has loaded.
        /// </summary>
        protected static bool checkentrypoint(string library, string method)
        {
            IntPtr handle = LoadLibrary(library);
            if (!(handle.Equals(IntPtr.Zero)))
            {
                if (!(GetProcAddress(handle, method).Equals(IntPtr.Zero)))
                {
                    FreeLibrary(handle);
                    return true;
                }
                FreeLibrary(handle);

            }
            return false;
        }

        protected static string formaterror(int number)
        {
            // The system message is written into a 255-character buffer with language 0, so the
            // system picks the language; longer text is cut off.
            System.Text.StringBuilder message = new System.Text.StringBuilder(255);
            FormatMessage(format_message_from_System, IntPtr.Zero, number, 0, message, message.Capacity, 0);
            return message.ToString();
        }


    }

    /// <summary>
    /// Carries the formatted Win32 error text when a privilege, token or shutdown call fails.
    /// </summary>
    public class privilegeexception : Exception
    {
        public privilegeexception()
        {
        }
        public privilegeexception(string message)
            : base(message)
        {
        }
    }
}
