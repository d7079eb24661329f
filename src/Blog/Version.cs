/*
 * Reports version strings for display: this assembly's, the common library's through Utils, the
 * operating system's and the runtime's.
 */
using System;
using System.Web;
using System.Data.Common;
using BraneLio.Common;
namespace BraneLio.Blog
{
    public class Version
    {
        public static string VersionID
        {
            // Returns the version of the assembly holding this class. BraneLioVersion comes from
            // Utils instead.
            get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }
        public static string OSVersion
        {
            get { return Environment.OSVersion.VersionString; }
        }

        public static string BraneLioVersion
        {
            get { return Common.Utils.AssemblyVersion; }
        }

        public static string NetVersion
        {
            // Environment.Version gives the version of the common language runtime running the
            // code.
            get { return Environment.Version.ToString(); }
        }
    }
}
