/*
 * When the portal settings permit access, writes a frameset of a top bar, a left menu and a main
 * content area; otherwise it hands the request to the error page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace BraneLio.Portals
{
    /// <summary>
    /// Frame 页面用来渲染模块界面
    /// </summary>
    public class Frame : System.Web.UI.Page
    {
        /// <summary>
        /// 页面装入初始化
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // 获取站点信息
            FrameWork fw = FrameWorkController.PortalFrameWork();

            // 判断是否允许访问
            if (fw.IsClose || !fw.IsAllowAll)
            {
                // The error page receives the requested URL and the message, each URL-encoded as a
                // query value.
                Server.Transfer("~/Error.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri) + "&message=" + Server.UrlEncode("您暂时没有访问该模块的权限"));
            }
            else
            {
                // 渲染继续
                Response.Write("<title>" + fw.Title + "</title>");
                // The title is written on every request, but the frameset only on the first
                // request and not on postbacks.
                if (! IsPostBack)
                {
                    Response.Write("<frameset rows=\"47,*\" frameborder=\"no\" border=\"0\" framespacing=\"0\">");

                    Response.Write("<frame src=\"Top.aspx\" scrolling=\"no\" noresize=\"noresize\" name=\"topFrame\" id=\"topFrame\" />");
                    // Below the 47-pixel top row, a second frameset splits the rest into a
                    // 160-pixel menu column and a main column that takes the remaining width.
                    Response.Write("<frameset id=\"content\" cols=\"160,*\" bordercolor=\"#8db1d5\" frameborder=\"no\" border=\"2\" framespacing=\"2\">");

                    Response.Write("<frame src=\"Menu.aspx\" name=\"leftFrame\" bordercolor=\"#8db1d5\" border=\"2\" framespacing=\"2\" id=\"leftFrame\" />");
                    Response.Write("<frame src=\"Main.aspx\" scrolling=\"yes\" name=\"mainFrame\" id=\"mainFrame\" />");

                    Response.Write("</frameset>");
                    Response.Write("</frameset>");
                }
            }
        }
    }
}
