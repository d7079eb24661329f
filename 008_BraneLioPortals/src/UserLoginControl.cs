using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using BraneLio.Common;

namespace BraneLio.Portals
{
    /// <summary>
    /// 用户登录控件的用户界面逻辑
    /// </summary>
    public class UserLoginControl : System.Web.UI.UserControl
    {
        /// <summary>
        /// 用户是否已经登陆
        /// </summary>
        public bool isLogin;
        /// <summary>
        /// Runs at Init so isLogin is already set before the markup and later events read it.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            // Being signed in only means a UserID is present in session state; the value itself is
            // not checked here.
            if (Session["UserID"] != null)
            {
                isLogin = true;
            }
            else
            {
                isLogin = false;
            }
        }

        /// <summary>
        /// 获取当前登陆的用户名
        /// </summary>
        /// <returns>用户名</returns>
        protected string getUserName()
        {
            if (Session["UserID"] != null)
            {
                // The session ID is quote-escaped because it is placed inside a quoted SQL
                // literal.
                string sql = "select UserName from BraneLio_User where id='" + Session["UserID"].ToString().Replace("'", "''") + "'";
                // If the user row no longer exists, GetScalar returns nothing and ToString throws.
                return SqlControl.GetScalar(sql).ToString();
            }
            else
            {
                return null;
            }
        }
    }
}
