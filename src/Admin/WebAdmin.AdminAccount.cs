/*
 * Saves the admin account in branelio_admin. The username and password are checked first, then
 * both are passed through Security.MD5 and stored. An untrimmed empty username, a blank password
 * or two differing passwords return a message. A null argument throws instead.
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
	public partial class WebAdmin
	{
        public static string SaveAdmin(string username, string pwd1, string pwd2)
        {
            if (username.Length < 1)
            {
                return "请输入管理员账号";
            }
            if (pwd1.Trim().Length < 1)
            {
                return "请输入管理员账号密码";
            }
            if (pwd1 != pwd2)
            {
                return "两次密码输入不一致";
            }
            string strSQL = "select count(id) from branelio_admin";
            // The update has no where clause and changes every row. An insert happens only when
            // the table is empty.
            if (Convert.ToInt32(SqlControl.GetScalar(strSQL)) > 0)
            {
                strSQL = "update branelio_admin set UserName='" + Security.MD5(username) + "',PassWord='" + Security.MD5(pwd2) + "'";
            }
            else
            {
                strSQL = "insert branelio_admin(UserName,PassWord) values ('" + Security.MD5(username) + "','" + Security.MD5(pwd2) + "')";
            }
            SqlControl.NonQuery(strSQL);
            return "1";
        }
	}
}
