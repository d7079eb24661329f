using System;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;

namespace BraneLio.Common
{
    /// <summary>
    /// 站点公共方法
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// 站点相对根路径，不带结尾的 "/"（站点在根目录时为空）
        /// </summary>
        public static string RelativeWebRoot
        {
            get { return VirtualPathUtility.ToAbsolute("~/").TrimEnd('/'); }
        }

        /// <summary>
        /// 是否使用网址重写（BraneLio_Setup.UseUrlRewrite 为 1）
        /// </summary>
        public static bool UseUrlRewrite
        {
            get { return Convert.ToString(SqlControl.GetScalar("select UseUrlRewrite from BraneLio_Setup")) == "1"; }
        }

        public static string StripHtml(string html)
        {
            return Regex.Replace(html ?? "", "<[^>]*>", "");
        }

        public static string RemoveHtmlWhitespace(string html)
        {
            return Regex.Replace(html ?? "", @"(&nbsp;|\s)+", " ").Trim();
        }

        public static string AssemblyVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public static string AssemblyProductVersion
        {
            get
            {
                object[] attrs = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                return (attrs.Length > 0 ? ((AssemblyProductAttribute)attrs[0]).Product + " " : "") + AssemblyVersion;
            }
        }

        public static bool ArrayContain(string[] array, string value)
        {
            return Array.IndexOf(array, value) > -1;
        }
    }
}
