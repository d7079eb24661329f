/*
 * Base class for admin pages. Before any Load handler runs, it sends visitors who lack either the
 * admin session key or an online-list entry to the login page, passing along the current address.
 */
using System.Web.UI;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace BraneLio.Admin
{
    public class Page : System.Web.UI.Page
    {
        protected override void OnLoad(EventArgs e)
        {
            if (UserID < 1 || Session["AdminID"] == null)
            {
                Session.Remove("AdminID");
                // Passing true ends the response, so for these visitors base.OnLoad and the page's
                // own load logic never run.
                Response.Redirect("~/Admin/Login.aspx?url=" + this.Server.UrlEncode(this.Request.Url.AbsoluteUri), true);
            }
            base.OnLoad(e);
        }
        /// <summary>
        /// Looked up by this session's ID in Application["Online"], which AdminLogin fills.
        /// </summary>
        public int UserID
        {
            get
            {
                return LoginInfor.GetLoginInfor((List<LoginInfor>)Application["Online"], Session.SessionID).UserID;
            }
        }
    }
}
