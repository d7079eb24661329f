/*
 * Helpers for the portal login control: they show the signed-in user's name, sign out, and
 * redirect after login or logout.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BraneLio.Portals
{
    public partial class UserLoginControl : ControlBase
    {
        #region 公共属性
        protected string getUserName()
        {
            return BraneLio.Controller.UserController.getUserInfor(UserID).UserName;
        }
        /// <summary>
        /// 注销
        /// </summary>
        protected void LogOut()
        {
            Security.UserLoginOut();
        }
        /// <summary>
        /// 登录成功后调用方法
        /// </summary>
        protected void Logined()
        {
            string url = Request.QueryString["url"];
            // Only a path on this site is followed, so a link cannot send the user elsewhere.
            if (!string.IsNullOrEmpty(url) && url.StartsWith("/") && !url.Replace('\\', '/').StartsWith("//") && !url.Any(char.IsControl))
            {
                this.Response.Redirect(url);
            }
            else
            {
                this.Response.Redirect(Common.Utils.RelativeWebRoot + "/Index.aspx");
            }
        }
        /// <summary>
        /// 注销成功后调用方法
        /// </summary>
        protected void Logouted()
        {
            // After logout the browser returns to the referring page when one is known; otherwise
            // it goes to Login.aspx.
            if (Request.UrlReferrer != null && !string.IsNullOrEmpty(Request.UrlReferrer.AbsoluteUri))
            {
                this.Response.Redirect(Request.UrlReferrer.AbsoluteUri);
            }
            else
            {
                this.Response.Redirect(Common.Utils.RelativeWebRoot + "/Login.aspx");
            }
        }
        #endregion
    }
}
