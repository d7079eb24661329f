using System;
using System.Web;
using System.IO;
using System.Web.UI;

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
        }
        private void RewriteTab(HttpContext context, string url)
        {
            // The key is taken between the last '-' and the last '.', so "/TAB-ABC.ASPX" yields
            // "ABC". It comes from the upper-cased raw URL, so it is always upper case.
            string strKey = url.Substring(url.LastIndexOf("-") + 1, url.LastIndexOf(".") - url.LastIndexOf("-") - 1);
            string strUrl = Tab.GetTabModuleURL(strKey);
            // The false argument keeps the client file path unchanged, so relative links still
            // resolve against the friendly address.
            context.RewritePath(Utils.RelativeWebRoot + strUrl + "?key=" + strKey, false);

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
