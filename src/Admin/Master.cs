/*
 * Master page for the admin content pages: without AdminID in the session it redirects to login
 * with the current URL. In the ASP.NET lifecycle this Load runs after the content page's own Load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace BraneLio.Admin
{
	public class Master : System.Web.UI.MasterPage
	{
		protected void Page_Load(object sender, EventArgs e)
		{
            if (Session["AdminID"] == null)
            {
                Response.Redirect("~/Admin/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri), true);
            }
		}
	}
}
