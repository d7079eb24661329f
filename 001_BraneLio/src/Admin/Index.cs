using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace BraneLio.Admin
{
    public partial class Index : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Write("<title>系统管理后台</title>");
            if (!IsPostBack)
            {
                string Url = "Main.aspx";
                if (this.Request.QueryString["url"] != null && this.Request.QueryString["url"] != "")
                {
                    Url = Page.Server.UrlDecode(this.Request.QueryString["url"]);
                    if (!IsFrameUrl(Url))
                    {
                        Url = "Main.aspx";
                    }
                }
                Response.Write("<frameset rows=\"47,*\" frameborder=\"no\" border=\"0\" framespacing=\"0\">");
                Response.Write("<frame src=\"Top.aspx\" scrolling=\"no\" noresize=\"noresize\" name=\"topFrame\" id=\"topFrame\" />");
                Response.Write("<frameset id=\"content\" cols=\"160,*\" bordercolor=\"#8db1d5\" frameborder=\"no\" border=\"2\" framespacing=\"2\">");
                Response.Write("<frame src=\"Menu.aspx\" name=\"leftFrame\" bordercolor=\"#8db1d5\" border=\"2\" framespacing=\"2\" id=\"leftFrame\" />");
                Response.Write("<frame src=\"" + HttpUtility.HtmlAttributeEncode(Url) + "\" scrolling=\"yes\" name=\"mainFrame\" id=\"mainFrame\" />");
                Response.Write("</frameset>");
                Response.Write("</frameset>");
            }
        }

        private static bool IsFrameUrl(string url)
        {
            int colon = url.IndexOf(':');
            if (colon < 0)
            {
                return true;
            }
            int delimiter = url.IndexOfAny(new char[] { '/', '?', '#' });
            if (delimiter >= 0 && delimiter < colon)
            {
                return true;
            }
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri) &&
                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
    }
}
