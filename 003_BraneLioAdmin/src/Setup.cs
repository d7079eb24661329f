/*
 * Saves the site-wide settings in BraneLio_Setup and lists the installed skins. AddSMTPInfor and
 * AddOpenInfor follow the same upsert pattern: count the rows, update when any exist and insert
 * otherwise. Each reports "1" on success and a message string otherwise, so callers compare the
 * result with "1". Values are spliced into the SQL only after SqlText.Escape. getSkinStyles reads
 * folder names from disk rather than from the database. Page_Load only admits sessions that carry
 * AdminID.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;

namespace BraneLio.Admin
{
    public partial class Setup
    {
        /// <summary>
        /// Without AdminID the visitor goes to the login page. The current absolute URL is
        /// URL-encoded into the url parameter so it can come back after signing in.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["AdminID"] == null)
            {
                Response.Redirect("~/Admin/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri), true);
            }
        }
        public static string AddSMTPInfor(string smtp, string user, string pwd)
        {
            string strSQL = "select count(id) from BraneLio_Setup";
            string strSQLInfor = "";
            // The update has no where clause, so it rewrites every row. The count only decides
            // between that and creating the first row.
            if (Convert.ToInt32(SqlControl.GetScalar(strSQL)) > 0)
            {
                strSQLInfor = "update BraneLio_Setup set SMTP='" + SqlText.Escape(smtp) + "',SMTPUser='" + SqlText.Escape(user) + "',SMTPPassword='" + SqlText.Escape(pwd) + "'";
            }
            else
            {
                strSQLInfor = "insert into BraneLio_Setup(SMTP,SMTPUser,SMTPPassword) values ('" + SqlText.Escape(smtp) + "','" + SqlText.Escape(user) + "','" + SqlText.Escape(pwd) + "')";
            }
            try
            {
                // Any positive row count counts as success. Zero affected rows gives the failure
                // message, and an exception gives the system-error message instead of propagating.
                if (SqlControl.NonQueryInt(strSQLInfor) > 0)
                {
                    return "1";
                }
                else
                {
                    return "操作失败";
                }
            }
            catch
            {
                return "系统错误";
            }
        }
		public static string AddOpenInfor(string isOpen, string reason, string AllowAll, int IndexPage, string CssUrl, string UrlRewrite)
		{
			string strSQL = "select count(id) from BraneLio_Setup";
			string strSQLInfor = "";
			if (Convert.ToInt32(SqlControl.GetScalar(strSQL)) > 0)
			{
                // IndexPage is an int, so it is concatenated directly inside quotes without
                // Escape. The other five values are escaped.
                strSQLInfor = "update BraneLio_Setup set IsClose='" + SqlText.Escape(isOpen) + "',WhyClose='" + SqlText.Escape(reason) + "',AllowAll='" + SqlText.Escape(AllowAll) + "',IndexPage='" + IndexPage + "',CssUrl='" + SqlText.Escape(CssUrl) + "',UseUrlRewrite='" + SqlText.Escape(UrlRewrite) + "'";
			}
			else
			{
                strSQLInfor = "insert into BraneLio_Setup(IsClose,WhyClose,AllowAll,IndexPage,CssUrl,UseUrlRewrite) values ('" + SqlText.Escape(isOpen) + "','" + SqlText.Escape(reason) + "','" + SqlText.Escape(AllowAll) + "','" + IndexPage + "','" + SqlText.Escape(CssUrl) + "','" + SqlText.Escape(UrlRewrite) + "')";
			}
            try
            {
                if (SqlControl.NonQueryInt(strSQLInfor) > 0)
                {
                    return "1";
                }
                else
                {
                    return "操作失败";
                }
            }
            catch
            {
                return "系统错误";
            }
		}
		public static DataTable getSkinStyles()
		{
			DataTable dtStyle = new DataTable();

			#region 创建列名
			DataColumn StyleCol = new DataColumn();
			StyleCol.ColumnName = "SkinStyle";
			StyleCol.DataType = typeof(String);
			dtStyle.Columns.Add(StyleCol);
            #endregion

            #region 获取皮肤
            // Only the immediate subfolders of ~/Skin are listed. Each folder becomes one
            // SkinStyle row.
            var strDir = Directory.GetDirectories(HttpContext.Current.Server.MapPath("~/Skin"), "*", SearchOption.TopDirectoryOnly);
            for (int i = 0; i < strDir.Length; i++)
            {
                DataRow NewRow = dtStyle.NewRow();
                DirectoryInfo dirInfor = new DirectoryInfo(strDir[i]);
                // The skin root path is removed from the full path, and any remaining separators
                // are dropped. For example, "...\Skin\Blue" becomes "Blue" whether or not MapPath
                // returned a trailing slash.
                NewRow[0] = dirInfor.FullName.Replace(HttpContext.Current.Server.MapPath("~/Skin"), "").Replace("\\", "").Replace("/", "");
                dtStyle.Rows.Add(NewRow);
            }
            #endregion
            return dtStyle;
		}
	}
}
