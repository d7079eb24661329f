/*
 * Rewrites requests for paths matching Tab-<digits>.aspx to the default file of the module linked
 * to that tab, with the tab text as the key query parameter; getTabUrl does the database lookup.
 */
using System;

using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Text.RegularExpressions;
using System.Resources;

namespace BraneLio.Application
{
    public partial class Global : System.Web.HttpApplication
    {
        protected void Application_BeginRequest(Object sender, EventArgs e)
        {

            // Makes the path relative to the application root, e.g. /app/Tab-5.aspx becomes
            // /Tab-5.aspx.
            string url = HttpContext.Current.Request.Path.Replace(Request.ApplicationPath.TrimEnd('/') + "/", "/");

            Regex regUrl = new Regex(".*/Tab-(\\d+)(.*).aspx", RegexOptions.IgnoreCase);
            Match tabMatch = regUrl.Match(url);

            if (tabMatch.Success)
            {
                url = url.ToLower();
                url = url.Replace(Request.ApplicationPath.TrimEnd('/').ToLower() + "/", "/");
                // These replacements turn /tab-12.aspx into 12; any text after the digits stays in
                // the key.
                url = url.Replace("/tab-", "");
                url = url.Replace(".aspx", "");

                url = getTabUrl(url) + "?key=" + url;

                HttpContext.Current.RewritePath(url);
            }
        }

        public static string getTabUrl(string tabID)
        {
            string fileName = null;
            string safeTabID = tabID == null ? null : tabID.Replace("'", "''");
            string sql = "select FileName from BraneLio_Module_File where id in (select DefaultFileID from BraneLio_Module where id in (select ModuleID from BraneLio_Tab_Module where TabID='" + safeTabID + "'))";
            try
            {
                fileName = SqlControl.GetScalar(sql).ToString();
            }
            catch
            {
            }
            // If the lookup throws, fileName stays null and the result is just the relative web
            // root.
            return BraneLio.Common.Utils.RelativeWebRoot + fileName;
        }

    }
}
