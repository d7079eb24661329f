/*
 * Serves the admin frameset once a session holds AdminID; otherwise it sends the visitor to login
 * with a return URL. On the first request it writes a 47-pixel top bar, a 120-pixel menu column
 * and a main frame. The main frame shows Main.aspx unless the url query parameter passes
 * IsLocalUrl. The chosen address is attribute-encoded before it is written into the src attribute.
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
	public partial class Index
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			if (Session["AdminID"]==null)
			{
				Response.Redirect("~/Admin/Login.aspx?url="+Server.UrlEncode(Request.Url.AbsoluteUri),true);
			}
			else
			{
				Response.Write("<title>系统管理后台</title>");
				// Postbacks skip the frameset, so it is written only on the initial GET.
				if (!IsPostBack)
				{
					string url = "Main.aspx";
					if (Request.QueryString["url"] != null && Request.QueryString["url"] != "")
					{
						// The query value is decoded once more with Server.UrlDecode before the
						// check. The exact string that IsLocalUrl accepts is then the one placed
						// in the frame.
						string requested = Server.UrlDecode(Request.QueryString["url"]);
						if (IsLocalUrl(requested))
						{
							url = requested;
						}
					}
					Response.Write("<frameset rows=\"47,*\" frameborder=\"no\" border=\"0\" framespacing=\"0\">");
					Response.Write("<frame src=\"Top.aspx\" scrolling=\"no\" noresize=\"noresize\" name=\"topFrame\" id=\"topFrame\" />");
					Response.Write("<frameset id=\"content\" cols=\"120,*\" bordercolor=\"#8db1d5\" frameborder=\"no\" border=\"2\" framespacing=\"2\">");
					Response.Write("<frame src=\"Menu.aspx\" name=\"leftFrame\" bordercolor=\"#8db1d5\" border=\"2\" framespacing=\"2\" id=\"leftFrame\" />");
					Response.Write("<frame src=\"" + HttpUtility.HtmlAttributeEncode(url) + "\" scrolling=\"yes\" name=\"mainFrame\" id=\"mainFrame\" />");
					Response.Write("</frameset>");
					Response.Write("</frameset>");
				}
			}
		}
		private bool IsLocalUrl(string url)
		{
			if (url == null)
			{
				return false;
			}
			Uri target;
			// A leading slash skips the absolute parse, so "/Admin/Main.aspx" is judged by the
			// relative rules below. An absolute URL passes only with http or https and an
			// authority, meaning host and port, equal to this request's.
			if (!url.StartsWith("/") && Uri.TryCreate(url, UriKind.Absolute, out target))
			{
				return (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
					&& string.Equals(target.Authority, Request.Url.Authority, StringComparison.OrdinalIgnoreCase);
			}
			foreach (char c in url)
			{
				if (char.IsControl(c))
				{
					return false;
				}
			}
			int end = url.IndexOfAny(new char[] { '?', '#' });
			// Backslashes become forward slashes before the "//" test. A value like "\\host\x"
			// therefore becomes "//host/x" and is rejected.
			string path = (end < 0 ? url : url.Substring(0, end)).Trim().Replace('\\', '/');
			return path.IndexOf(':') < 0 && !path.StartsWith("//");
		}
	}
}
