/*
 * Part of the login control: on Init it records whether the session holds a user ID, so isLogin is
 * set before the Load stage.
 */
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
    public partial class UserLoginControl
    {
        /// <summary>
        /// 用户是否已经登陆
        /// </summary>
        public bool isLogin;
        protected void Page_Init(object sender, EventArgs e)
        {
            // Any non-null UserID value counts as logged in; its content is not checked.
            if (Session["UserID"] != null)
            {
                isLogin = true;
            }
            else
            {
                isLogin = false;
            }
        }

    }
}
