/*
 * Checks a super-admin's user name and MD5-hashed password against BraneLio_User. On success it
 * records the login in the session and in the application-wide online list, then redirects. The
 * admin Page.OnLoad later needs both Session["AdminID"] and that list entry.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BraneLio.Admin
{
    public partial class Login
    {
        #region 系统方法
        /// <summary>
        /// Returns a message string for blank input or a failed match. On success Response.Redirect
        /// ends the response, so the final return null is normally not reached. Both arguments must
        /// be non-null because Trim is called on them, and whitespace-only values count as blank.
        /// </summary>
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
            string sql = "select id from BraneLio_User where superadmin=1 and username=@username and password='"+Security.MD5(PassWord)+"'";
            DBParameter[] db = new DBParameter[1];
            db[0] = new DBParameter(System.Data.DbType.String, "username", UserName);
            object obj = SqlControl.GetScalar(sql,db);
            
            if (obj != null && obj.ToString()!="")
            {
                Security.AddWebLog(Request.UserHostAddress, Request.Url.AbsoluteUri, Request.UserAgent, "管理员" + UserName + "登录", "管理员登录，账号：" + UserName, -1, 0);
                Session["UserID"] = Session["AdminID"] = obj.ToString();
                LoginInfor login = new LoginInfor();
                login.SessionID = Session.SessionID;
                login.UserID = int.Parse(obj.ToString());
                login.LoginIP = Request.UserHostAddress;
                // The list returned by Insert replaces Application["Online"]. Page.UserID and
                // ControlBase.UserID look users up in that list by session ID.
                Application["Online"] = LoginInfor.Insert((System.Collections.Generic.List<LoginInfor>)Application["Online"], login);
                string url = "~/";
                // The url query value is the encoded address that Page.OnLoad sends here. It is
                // followed only if IsLocalUrl accepts its decoded form; otherwise the redirect
                // goes to the site root.
                if (Request.QueryString["url"] != null && Request.QueryString["url"] != "" && IsLocalUrl(Server.UrlDecode(Request.QueryString["url"])))
                {
                    url = Server.UrlDecode(Request.QueryString["url"]);
                }
                Response.Redirect(url);
            }
            else
            {
                return "用户名或密码错误";
            }
            return null;
        }
        #endregion
    }
}
