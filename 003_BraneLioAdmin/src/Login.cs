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
	public class Login : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			if (Session["AdminID"] != null)
			{
				Response.Redirect("~/Admin/Index.aspx", true);
			}
		}
		protected string AdminLogin(string UserName, string PassWord)
		{
			if (UserName.Trim().Length < 1)
			{
				return "请输入用户名";
			}
			if (PassWord.Trim().Length < 1)
			{
				return "请输入密码";
			}
			string strSQL = "select id from BraneLio_Admin where username='" + Security.MD5(UserName) + "' and password='" + Security.MD5(PassWord) + "'";
			object scalar = SqlControl.GetScalar(strSQL);
			if (scalar != null && scalar.ToString() != "")
			{
				Security.AddWebLog(Request.UserHostAddress, Request.Url.AbsoluteUri, Request.UserAgent, "管理员" + UserName + "登录", "管理员登录，账号：" + UserName, -1, 0);
				Session["AdminID"] = scalar.ToString();
				string url = "~/";
				if (Request.QueryString["url"] != null && Request.QueryString["url"] != "")
				{
					string requested = Server.UrlDecode(Request.QueryString["url"]);
					if (IsLocalUrl(requested))
					{
						url = requested;
					}
				}
				Response.Redirect(url);
			}
			else
			{
				return "用户名或密码错误";
			}
			return null;
		}
		private bool IsLocalUrl(string url)
		{
			if (url == null)
			{
				return false;
			}
			Uri target;
			if (Uri.TryCreate(url, UriKind.Absolute, out target))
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
			string path = (end < 0 ? url : url.Substring(0, end)).Trim().Replace('\\', '/');
			return path.IndexOf(':') < 0 && !path.StartsWith("//");
		}
	}
}
