/*
 * Helpers for blog pages: building page URLs, shortening article text for lists and previews, and
 * keeping the visitor's nickname and email in a "Blog" cookie. GetPContent(str, len) chains the
 * other helpers. It takes the first paragraph, strips HTML, removes whitespace, and then cuts the
 * result to len characters with an ellipsis.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BraneLio.Common;
using BraneLio.Portals;

namespace BraneLio.Blog
{
    /// <summary>
    /// Util 的摘要说明
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// 获取文章的URL
        /// </summary>
        /// <param name="page"></param>
        /// <param name="para"></param>
        /// <returns></returns>
        public static string GetUrl(string page,string para)
        {
            // The parameter is URL-encoded. For example, ("Post", "12") gives RelativeWebRoot +
            // "/Post/12.aspx".
            return Common.Utils.RelativeWebRoot + "/" + page + "/" + HttpContext.Current.Server.UrlEncode(para) + ".aspx";
        }

        /// <summary>
        /// 获取文章列表简要文章内容
        /// </summary>
        /// <param name="str"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static string GetPContent(string str, int len)
        {
            // Null or empty input gives null, not an empty string.
            if (!string.IsNullOrEmpty(str))
            {
                return Utils.CutLen(Common.Utils.RemoveHtmlWhitespace(Common.Utils.StripHtml(GetPContent(str))), len);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取首个段落
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetPContent(string str)
        {
            // The search ignores case, so "</p>" also matches. Adding 4 keeps the closing tag:
            // "<p>a</p><p>b</p>" gives "<p>a</p>". Text with no closing tag is returned whole.
            int end = str.IndexOf("</P>", StringComparison.OrdinalIgnoreCase);
            if (end < 0)
            {
                return str;
            }
            return str.Substring(0, end + 4);
        }

        /// <summary>
        /// 获得当前页面的查询字符串
        /// </summary>
        /// <param name="context">当前请求上下文</param>
        /// <returns>以&amp;开头的查询字符串，无查询时为空</returns>
        private static string GetQueryString(HttpContext context)
        {
            string query = context.Request.QueryString.ToString();
            if (!string.IsNullOrEmpty(query))
            {
                // The leading "&" lets the result follow other parameters in a URL; an empty query
                // gives an empty string.
                return "&" + query;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 截取字符串的前多少个字符（包括html代码）
        /// </summary>
        /// <param name="str"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static string CutLen(string str, int len)
        {
            // With no HTML stripping, tags count toward len just like visible characters.
            return Utils.CutLen(str, len, false);
        }

        /// <summary>
        /// 截取字符串的前多少个字符
        /// </summary>
        /// <param name="str"></param>
        /// <param name="len"></param>
        /// <param name="killhtml"></param>
        /// <returns></returns>
        public static string CutLen(string str, int len,bool killhtml)
        {
            if (killhtml)
            {
                str = Common.Utils.RemoveHtmlWhitespace(Common.Utils.StripHtml(str));
            }
            // When the text is longer than len, the first len characters are kept and "……" is
            // appended: ("abcdef", 4) gives "abcd……". Text of exactly len characters is returned
            // unchanged.
            if (str.Length > len)
            {
                return str.Substring(0, len) + "……";
            }
            else
            {
                return str;
            }
        }

        /// <summary>
        /// 截取文章内容
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string CutLen(string str)
        {
            // The match is exact and case-sensitive. Only the text before the first "<HR id=null>"
            // is kept, and the marker itself is dropped.
            if (str.Contains("<HR id=null>"))
            {
                str = str.Substring(0, str.IndexOf("<HR id=null>"));
            }
            return str;
        }

        /// <summary>
        /// 添加记住昵称的Cookie
        /// </summary>
        /// <param name="username"></param>
        /// <param name="email"></param>
        public static void AddNickCookie(string username, string email)
        {
            HttpCookie hc = new HttpCookie("Blog");
            // The cookie is set to expire one year from now, so the nickname and email are
            // remembered across visits.
            hc.Expires = DateTime.Now.AddYears(1);
            hc.Values.Add("username", username);
            hc.Values.Add("email", email);
            HttpContext.Current.Response.AppendCookie(hc);
        }

        /// <summary>
        /// 删除昵称的Cookie
        /// </summary>
        public static void DelNickCookie()
        {
            // Both values are removed from the cookie the browser sent, and the cookie is sent
            // back without them. Nothing happens when the request carries no "Blog" cookie.
            HttpCookie hc = HttpContext.Current.Request.Cookies["Blog"];
            if (hc != null)
            {
                hc.Values.Remove("username");
                hc.Values.Remove("email");
                HttpContext.Current.Response.Cookies.Add(hc);
            }
        }
    }
}
