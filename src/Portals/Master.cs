using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BraneLio.Common;

namespace BraneLio.Portals
{
    /// <summary>
    /// Master 布局
    /// </summary>
    public class Master : System.Web.UI.MasterPage
    {

        /// <summary>
        /// 页面初始化
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Settings come from FrameWorkController's cache, which the setup page clears on save,
            // so closing the site there takes effect on the next page load.
            FrameWork fw = FrameWorkController.PortalFrameWork();
            if (fw.IsClose)
            {
                // The close reason is URL-encoded because it is free text from setup and may hold
                // spaces, ampersands or non-ASCII characters.
                this.Response.Redirect("~/Error.aspx?message=" + this.Server.UrlEncode(fw.CloseReason));
            }
        }
    }
}
