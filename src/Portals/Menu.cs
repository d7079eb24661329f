/*
 * Builds navigation URLs for tabs and the top-level menu: getTabUrl resolves one tab's address,
 * and getTopMenu loads the visible root tabs and calls getTabUrl for each row, so each row adds at
 * least one query.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BraneLio.Common;

namespace BraneLio.Portals
{
    /// <summary>
    /// 导航菜单控件类
    /// </summary>
    public class Menu
    {

        /// <summary>
        /// 获取栏目链接的 URL
        /// </summary>
        /// <param name="tabID">栏目 ID</param>
        /// <returns>栏目链接的URL</returns>
        public static string getTabUrl(string tabID)
        {
            string fileName = null;
            string url = "";
            // Doubles single quotes so the ID can sit inside the quoted SQL literals below; a null
            // ID stays null.
            string safeTabID = tabID == null ? null : tabID.Replace("'", "''");

            // 尝试从栏目管理中找链接
            string sql = "select LinkUrl from BraneLio_Tab where ID='" + safeTabID + "'";
            Object o = SqlControl.GetScalar(sql);
            // An explicit link wins; a DBNull value becomes an empty string and falls through to
            // the other cases.
            if (o != null && o.ToString() != "")
            {
                url = o.ToString();
            }
            else
            {
                // 尝试使用配置项的网址重写功能
                if (BraneLio.Common.Utils.UseUrlRewrite)
                {
                    url = BraneLio.Common.Utils.RelativeWebRoot + "/Tab-" + tabID + ".aspx";
                }
                else
                {
                    // 使用栏目中的第一个模块文件
                    sql = "select FileName from BraneLio_Module_File where id in (select DefaultFileID from BraneLio_Module where id in (select ModuleID from BraneLio_Tab_Module where TabID='" + safeTabID + "'))";
                    try
                    {
                        fileName = SqlControl.GetScalar(sql).ToString();
                    }
                    catch
                    {

                    }
                    // If the file lookup throws, fileName stays null and the URL becomes
                    // RelativeWebRoot + "?key=" + ID; with file "News.aspx" and ID 5 it is
                    // RelativeWebRoot + "News.aspx?key=5", with no slash added.
                    url = BraneLio.Common.Utils.RelativeWebRoot + fileName + "?key=" + tabID;
                }
            }
            return url;
        }

        /// <summary>
        /// 获取导航菜单的顶层栏目，并返回 DataTable 对象
        /// </summary>
        /// <returns>导航菜单的顶层栏目</returns>
        public static System.Data.DataTable getTopMenu()
        {
            // Selects root tabs with State 1 and ShowInMenu not '0', in OrderID order; an extra
            // URL string column is then added and filled row by row.
            DataTable dtResult = SqlControl.GetDataTable("select ID,TabName from BraneLio_Tab where State=1 and ShowInMenu<>'0' and PreID='0' order by OrderID");
            DataColumn dc = new DataColumn();
            dc.ColumnName = "URL";
            dc.DataType = typeof(string);
            dtResult.Columns.Add(dc);
            for (int i = 0; i < dtResult.Rows.Count; i++)
            {
                dtResult.Rows[i]["URL"] = getTabUrl(dtResult.Rows[i]["ID"].ToString());
            }
            return dtResult;
        }
    }
}
