/*
 * Builds HTML fragments for error and success messages. Each fragment links Message.css under the
 * site root and then picks how to navigate away. When type is "url", it uses a meta refresh to url
 * after three seconds; for any other type, it uses a script that goes back in history after three
 * seconds. It then shows the encoded message in a div and adds a link that performs the same
 * navigation at once. The two methods differ only in the div id.
 */
using System.Web;
using BraneLio.Common;

namespace BraneLio{
	/// <summary>
	/// Entity 的摘要说明。
	/// </summary>
    /// <remarks>
    /// 一些常用方法的封装是程序更加简洁
    /// </remarks>
	public class Entity
	{
        public static string ErrorAlert(string msg, string url, string type)
        {
            string str = "<link href=\"" + Utils.RelativeWebRoot + "/Admin/Style/Message.css\" rel=\"stylesheet\" type=\"text/css\" />";
            // The comparison is exact and case-sensitive. Any other type, including null, takes
            // the history-back branch and ignores url.
            if (type == "url")
            {
                // The 3 in content is the delay in seconds. Attribute-encoding keeps a quote
                // inside url from closing the attribute.
                str += "<meta http-equiv=\"refresh\" content=\"3;url=" + HttpUtility.HtmlAttributeEncode(url) + "\">";
            }
            else
            {
                str += "<script>function back(){setTimeout(\"history.back()\",3000);}window.load=back();</script>";
            }
            // HTML-encoding shows markup in msg as text, so "<b>" appears literally rather than
            // bolding anything.
            str += "<div id=errormessage>" + HttpUtility.HtmlEncode(msg) + "<br><br>";
            if (type == "url")
            {
                str += "<a href=\"" + HttpUtility.HtmlAttributeEncode(url) + "\">页面正在跳转......</a>";

            }
            else
            {
                str += "<a href=\"javascript:history.back(-1)\">返回上页</a>";
            }
            str += "</div>";
            return str;
        }

        /// <summary>
        /// Behaves the same as ErrorAlert, except the wrapper div id is successmessage, so the two
        /// kinds of message differ only in their styling hook.
        /// </summary>
        public static string SuccessAlert(string msg, string url, string type)
        {
            string str = "<link href=\"" + Utils.RelativeWebRoot + "/Admin/Style/Message.css\" rel=\"stylesheet\" type=\"text/css\" />";
            if (type == "url")
            {
                str += "<meta http-equiv=\"refresh\" content=\"3;url=" + HttpUtility.HtmlAttributeEncode(url) + "\">";
            }
            else
            {
                str += "<script>function back(){setTimeout(\"history.back()\",3000);}window.load=back();</script>";
            }
            str += "<div id=successmessage>" + HttpUtility.HtmlEncode(msg) + "<br><br>";
            if (type == "url")
            {
                str += "<a href=\"" + HttpUtility.HtmlAttributeEncode(url) + "\">页面正在跳转......</a>";

            }
            else
            {
                str += "<a href=\"javascript:history.back(-1)\">返回上页</a>";
            }
            str += "</div>";
            return str;
        }
	}
}
