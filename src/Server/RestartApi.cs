/*
 * Sequential, byte-packed structs that mirror the Windows LUID, LUID_AND_ATTRIBUTES and
 * TOKEN_PRIVILEGES layouts for native calls. token_privileges carries a single privilege inline,
 * so privilegecount is meant to be 1.
 */
using System.Runtime.InteropServices;

namespace BraneLio.Server
{
        #region Restart Comp API

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct luid
        {
            public int lowpart;
            public int highpart;
        }


        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct luid_and_attributes
        {
            public luid pluid;
            public int attributes;
        }


        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct token_privileges
        {
            public int privilegecount;
            public luid_and_attributes privileges;
        }

        /// <summary>
        /// logoff, shutdown, reboot and poweroff carry the EWX_ flag values used by ExitWindowsEx.
        /// The negative suspend and hibernate are not flags of that call.
        /// </summary>
        public enum restartoptions
        {
            logoff = 0,
            poweroff = 0x8,
            reboot = 0x2,
            shutdown = 0x1,
            suspend = -1,
            hibernate = -2
        }

        #endregion
}
