using System;
using System.Web;
using System.IO;
using System.Web.UI;
using System.Text.RegularExpressions;

using BraneLio.Common;
namespace BraneLio.HttpModules
{
    /// <summary>
    /// Module that maps "/TAB-&lt;key&gt;.&lt;ext&gt;" request paths onto the page returned for
    /// that key, passing the key on as "?key=".
    /// </summary>
    public class UrlRewrite : IHttpModule
    {
        public void Dispose()
        {

        }

        public void Init(System.Web.HttpApplication context)
        {
            context.BeginRequest += new EventHandler(context_BeginRequest);
        }

        private void context_BeginRequest(object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            string path = context.Request.Path.ToUpperInvariant();
            string rawUrl = context.Request.RawUrl.ToUpperInvariant();
            // Error page requests return before any rewrite, so a failing tab lookup cannot
            // rewrite the error page itself.
            if (rawUrl.Contains("ERROR.ASPX"))
            {
                return;
            }

            if (path.Contains("/TAB-"))
            {
                RewriteTab(context, rawUrl);
            }
            else
            {
                RewriteFriendlyUrl(context, context.Request.Path.Substring(Utils.RelativeWebRoot.Length));
            }
        }
        private void RewriteTab(HttpContext context, string url)
        {
            // The key is taken between the last '-' and the last '.' before any query string, so
            // "/TAB-ABC.ASPX?A=1.2" yields "ABC". It comes from the upper-cased raw URL, so it is
            // always upper case.
            url = url.Split('?')[0];
            string strKey = url.Substring(url.LastIndexOf("-") + 1, url.LastIndexOf(".") - url.LastIndexOf("-") - 1);
            string strUrl = Tab.GetTabModuleURL(strKey);
            // The false argument keeps the client file path unchanged, so relative links still
            // resolve against the friendly address.
            context.RewritePath(Utils.RelativeWebRoot + strUrl + "?key=" + strKey, false);

        }
        private static readonly Regex BlogUrl = new Regex("^/(Post|Tag|File|Archive|Search)/([^/]+)\\.aspx$", RegexOptions.IgnoreCase);
        private static readonly Regex CategoryUrl = new Regex("^/Category/(\\d+)/(\\d+)\\.aspx$", RegexOptions.IgnoreCase);
        private static readonly Regex TabsUrl = new Regex("^/Tabs/(\\d+)\\.aspx$", RegexOptions.IgnoreCase);
        private static readonly Regex TabControlUrl = new Regex("^/Tab/(\\d+)(/TabControl/([^/]+))?(/Params/(.+))?/Default\\.aspx$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Maps the friendly URLs the code builds: the blog's /Post/&lt;id&gt;.aspx, /Tag/, /File/,
        /// /Archive/, /Search/ and /Category/&lt;id&gt;/&lt;page&gt;.aspx onto the blog front controller,
        /// /Tabs/&lt;id&gt;.aspx onto the tab's module page (a link tab to its link), and ControlBase.LinkUrl's
        /// /Tab/&lt;tabID&gt;/TabControl/&lt;key&gt;/Params/&lt;k&gt;/&lt;v&gt;/Default.aspx onto the tab's module page
        /// with tabID, TabControl and Paras.
        /// </summary>
        private void RewriteFriendlyUrl(HttpContext context, string path)
        {
            Match m = BlogUrl.Match(path);
            if (m.Success)
            {
                string type = char.ToUpperInvariant(m.Groups[1].Value[0]) + m.Groups[1].Value.Substring(1).ToLowerInvariant();
                string name = type == "Post" ? "id" : type == "Tag" ? "tag" : type == "File" ? "code" : type == "Archive" ? "date" : "key";
                // The value is read from the raw URL and decoded as Blog.Utils.GetUrl encoded it
                // ("+" is a space, "%2b" a plus); the decoded path keeps "+" as it is.
                string rawPath = context.Request.RawUrl.Split('?')[0];
                string segment = rawPath.Substring(rawPath.LastIndexOf('/') + 1);
                string value = HttpUtility.UrlDecode(segment.Substring(0, segment.Length - ".aspx".Length));
                context.RewritePath(Utils.RelativeWebRoot + "/Blog.aspx", null, "type=" + type + "&" + name + "=" + HttpUtility.UrlEncode(value), false);
                return;
            }
            m = CategoryUrl.Match(path);
            if (m.Success)
            {
                context.RewritePath(Utils.RelativeWebRoot + "/Blog.aspx", null, "type=Category&id=" + m.Groups[1].Value + "&page=" + m.Groups[2].Value, false);
                return;
            }
            m = TabsUrl.Match(path);
            if (m.Success)
            {
                // A link tab (the blog, say) has no module: it goes to its own link.
                object link = SqlControl.GetScalar("select LinkUrl from BraneLio_Tab where ID=@id", new DBParameter(System.Data.DbType.String, "id", m.Groups[1].Value));
                if (link != null && link.ToString() != "")
                {
                    context.Response.Redirect(link.ToString(), true);
                    return;
                }
                context.RewritePath(Utils.RelativeWebRoot + Tab.GetTabModuleURL(m.Groups[1].Value) + "?key=" + m.Groups[1].Value, false);
                return;
            }
            m = TabControlUrl.Match(path);
            if (m.Success)
            {
                string tabID = m.Groups[1].Value;
                string query = "key=" + tabID + "&tabID=" + tabID;
                if (m.Groups[3].Success) query += "&TabControl=" + HttpUtility.UrlEncode(m.Groups[3].Value);
                if (m.Groups[5].Success) query += "&Paras=" + HttpUtility.UrlEncode(m.Groups[5].Value);
                context.RewritePath(Utils.RelativeWebRoot + Tab.GetTabModuleURL(tabID) + "?" + query, false);
            }
        }

        private static string GetQueryString(HttpContext context)
        {
            string queryString = context.Request.QueryString.ToString();
            if (!string.IsNullOrEmpty(queryString))
                return "&" + queryString;
            else
                return string.Empty;
        }
    }
}
