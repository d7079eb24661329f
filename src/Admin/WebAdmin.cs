/*
 * Admin page for changing the signed-in admin's password and for showing that admin's name.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace BraneLio.Admin
{
    public partial class WebAdmin : BraneLio.Admin.Page
    {
        /// <summary>
        /// pwd1 must be non-blank after trimming and must equal pwd2 exactly, untrimmed. The string
        /// that UserController.ChangePassWord returns is passed back unchanged.
        /// </summary>
        public string SaveAdmin(string pwd1, string pwd2)
        {
            if (pwd1.Trim().Length < 1)
            {
                return "请输入管理员账号密码";
            }
            else if (pwd1 != pwd2)
            {
                return "两次密码输入不一致";
            }
            else
                return BraneLio.Controller.UserController.ChangePassWord(UserID, pwd1);
        }
        /// <summary>
        /// Reads the ID from Session["UserID"], which AdminLogin sets; the call throws when that
        /// key is absent.
        /// </summary>
        public string GetName()
        {
            return BraneLio.Controller.UserController.getUserInfor(int.Parse(Session["UserID"].ToString())).UserName;
        }
    }
}
