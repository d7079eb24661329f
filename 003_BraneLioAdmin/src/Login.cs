/*
 * Guards the admin login page and checks return addresses. A session that already holds AdminID is
 * sent straight to the admin index. The redirect passes true, so the response ends and nothing
 * after it runs. IsLocalUrl decides whether a return address stays on this site.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace BraneLio.Admin
{
	public partial class Login : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			if (Session["AdminID"] != null)
			{
				Response.Redirect("~/Admin/Index.aspx", true);
			}
		}
		private bool IsLocalUrl(string url)
		{
			if (url == null)
			{
				return false;
			}
			Uri target;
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
			// Query and fragment are cut off first, so in "Main.aspx?a=b:c" only "Main.aspx" is
			// checked and the colon after the "?" is allowed.
			int end = url.IndexOfAny(new char[] { '?', '#' });
			string path = (end < 0 ? url : url.Substring(0, end)).Trim().Replace('\\', '/');
			return path.IndexOf(':') < 0 && !path.StartsWith("//");
		}
	}
}
