/*
 * Renders a bare error page that echoes the url and message query parameters, each URL-decoded,
 * then HTML-encoded.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace BraneLio.Application
{
    public class Error : System.Web.UI.Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            Response.Write("<title>发生重要错误</title>");
            // Decoding before encoding shows escape sequences as characters while any markup they
            // form stays as text.
            Response.Write(Server.HtmlEncode(Server.UrlDecode(Request.QueryString["url"])) + "<br>");
            Response.Write(Server.HtmlEncode(Server.UrlDecode(Request.QueryString["message"])));
        }
    }
}
