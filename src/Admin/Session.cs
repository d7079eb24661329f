/*
 * Guards an admin page by redirecting to login, with the current URL, whenever AdminID is missing
 * from the session.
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
    public class Session : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Inside a class named Session, "this." makes this refer to the page's Session
            // property.
            if (this.Session["AdminID"] == null)
            {
                Response.Redirect("~/Admin/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri), true);
            }
        }
    }
}
