/*
 * Saves a guestbook message built from the URL-decoded content, email and nick query values, plus
 * the request IP and the server time. It writes AddGuest's result as the response. No id or other
 * query value is needed.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace BraneLio.Blog.Script {
    /// <summary>
    /// Guest 的摘要说明
    /// </summary>
    public partial class Guest : System.Web.UI.Page {

        protected void Page_Load(object sender, EventArgs e) {
            if (!IsPostBack) {
				BLOG_GUEST guest = new BLOG_GUEST();
                guest.GUESTCONTENT = Server.UrlDecode(Request.QueryString["content"]);
                guest.GUESTIP = Request.UserHostAddress;
                guest.GUESTEMAIL = Server.UrlDecode(Request.QueryString["email"]);
                guest.GUESTTIME = DateTime.Now;
				guest.GUESTNAME = Server.UrlDecode(Request.QueryString["nick"]);
                Response.Write(BLOG_GUEST.AddGuest(guest));
            }
        }
    }
}
