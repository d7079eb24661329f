/*
 * Maintains the page tree in BraneLio_Tab and its links to modules and to user or group access
 * rows. Child lists come from the GetChildTab and GetChildUserGroup table functions. AddTab
 * validates its input, then builds one SQL batch: the tab insert or update first, followed by a
 * statement that sets, adds or removes the tab's module link. The batch runs in a single NonQuery
 * call. Most helpers return "1" or a message string; read helpers return DataTables.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace BraneLio.Admin
{
    public partial class Tabs
    {
        public static DataTable getTab(string preID)
        {
            // Rows are sorted by tab name first and by OrderID only among equal names.
            string strSQL = "select * from GetChildTab('" + SqlText.Escape(preID) + "') order by tabname asc,orderid asc";
            DataTable dtTab = SqlControl.GetDataTable(strSQL);

            #region 列
            DataColumn moduleCol = new DataColumn();
            moduleCol.ColumnName = "ModuleName";
            moduleCol.DataType = typeof(String);
            dtTab.Columns.Add(moduleCol);
            #endregion

            #region 添加列值
            for (int i = 0; i < dtTab.Rows.Count; i++)
            {
                string moduleinfor = "";
                try
                {
                    // The same lookup runs twice per row, once for the ID and once for the name.
                    // Only the first matching active module is shown.
                    string strSQLInfor = "select ID,ModuleName from BraneLio_Module where ID in (select ModuleID from BraneLio_Tab_Module where State=1 and TabID='" + dtTab.Rows[i]["ID"] + "')";
                    moduleinfor = "<a href=../Module/Define.aspx?cmd=edit&id=" + SqlControl.GetDataTable(strSQLInfor).Rows[0]["ID"].ToString() + ">" + SqlControl.GetDataTable(strSQLInfor).Rows[0]["ModuleName"].ToString() + "</a>";
                }
                catch
                {
                    // A tab with no active module has no row 0. The resulting exception lands here
                    // and shows the gray placeholder.
                    moduleinfor = "<font color=gray>暂无分配模块</font>";
                }
                dtTab.Rows[i]["ModuleName"] = moduleinfor;
            }
            #endregion
            return dtTab;
        }
        public static DataTable getEditTab(string id)
        {
            string strSQL = "select * from BraneLio_Tab where id='" + SqlText.Escape(id) + "'";
            return SqlControl.GetDataTable(strSQL);
        }
        public static string AddTab(string id,string preID,string code, string name, string desc, string keyword, string orderid, string linkurl, string linkico, string state, string MID, string ShowInMenu)
        {
            // Checks run in order and stop at the first failure. A null code or name throws rather
            // than returning a message.
            if (code.Trim().Length < 1)
            {
                return "请输入页面编码";
            }
            if (name.Trim().Length < 1)
            {
                return "请输入页面名称";
            }
            if (!Common.RegLib.IsNum(orderid))
            {
                return "页面排序必须为数字";
            }
            // The comparison is on the raw strings, so a new tab with an empty id and an empty
            // preID also gets this message.
            if (id == preID)
            {
                return "自己不能作为自己的上级页面";
            }
            // TabCode must be unique. When editing, the tab's own row is left out of the count.
            string strSQL = "select count(id) from BraneLio_Tab where TabCode='" + SqlText.Escape(code) + "'";
            if (id != null && id != "")
            {
                strSQL = strSQL + " and id<>'" + SqlText.Escape(id) + "'";
            }
            if (Convert.ToInt32(SqlControl.GetScalar(strSQL)) > 0)
            {
                return "该页面编码已经存在";
            }

            #region 菜单项操作
            if (id != null && id != "")
            {
                strSQL = "update BraneLio_Tab set TabCode='" + SqlText.Escape(code) + "',TabName='" + SqlText.Escape(name) + "',TabDesc='" + SqlText.Escape(desc) + "',TabKeyWord='" + SqlText.Escape(keyword) + "',OrderID='" + SqlText.Escape(orderid) + "'";
                strSQL = strSQL + ",LinkUrl='" + SqlText.Escape(linkurl) + "',LinkICO='" + SqlText.Escape(linkico) + "',PreID='" + SqlText.Escape(preID) + "',State='" + SqlText.Escape(state) + "',AddTime='" + DateTime.Now.ToString() + "'";
                strSQL = strSQL + ",ShowInMenu='" + SqlText.Escape(ShowInMenu) + "' ";
                strSQL = strSQL + "where id='" + SqlText.Escape(id) + "'";
            }
            else
            {
                strSQL = "insert into BraneLio_Tab(TabCode,TabName,TabDesc,TabKeyWord,OrderID,LinkUrl,LinkICO,PreID,State,AddTime,ShowInMenu) values (";
                strSQL = strSQL + "'" + SqlText.Escape(code) + "','" + SqlText.Escape(name) + "','" + SqlText.Escape(desc) + "','" + SqlText.Escape(keyword) + "','" + SqlText.Escape(orderid) + "',";
                strSQL = strSQL + "'" + SqlText.Escape(linkurl) + "','" + SqlText.Escape(linkico) + "','" + SqlText.Escape(preID) + "','" + SqlText.Escape(state) + "','" + DateTime.Now.ToString() + "','" + SqlText.Escape(ShowInMenu) + "'";
                strSQL = strSQL + ")";
            }
            #endregion

            #region 栏目模块操作
            // A MID of null, empty or "0" means no module, which takes the delete branch below.
            if (MID != null && MID != "" && MID!="0")
            {
                string strSQL2 = "select count(id) from BraneLio_Tab_Module where TabID='" + SqlText.Escape(id) + "'";
                // Only a count of exactly one takes the update path. Zero or several existing
                // links lead to an insert.
                if (Convert.ToInt32(SqlControl.GetScalar(strSQL2)) == 1)
                {
                    strSQL = strSQL + ";update BraneLio_Tab_Module set ModuleID='" + SqlText.Escape(MID) + "',state=1,addtime='" + DateTime.Now.ToString() + "' where TabID='" + SqlText.Escape(id) + "'";
                }
                else
                {
                    // A new tab has no id yet: it takes the id its insert, earlier in this batch, was given.
                    strSQL = strSQL + ";insert into BraneLio_Tab_Module(TabID,ModuleID,state,addtime) values (" + (id != null && id != "" ? "'" + SqlText.Escape(id) + "'" : "last_insert_rowid()") + ",'" + SqlText.Escape(MID) + "','1','" + DateTime.Now.ToString() + "')";
                }
            }
            else
            {
                // Any module link for this tab id is removed. For a new tab the id is empty, so
                // the match is tabid=''.
                strSQL = strSQL + ";delete from BraneLio_Tab_Module where tabid='" + SqlText.Escape(id) + "'";
            }
            #endregion

            try
            {
                // The tab statement and the link statement run as one call. Any exception from
                // either returns the failure message.
                SqlControl.NonQuery(strSQL);
                return "1";
            }
            catch
            {
                return "操作失败";
            }
        }
        public static string DisTab(string id)
        {
            try
            {
                // Disabling sets state to 0 and keeps the row.
                SqlControl.NonQuery("update BraneLio_Tab set state=0 where id='" + SqlText.Escape(id) + "'");
                return "1";
            }
            catch
            {
                return "操作失败";
            }
        }
        public static string DelTab(string id)
        {
            try
            {
                // A tab that is still the parent of other tabs is refused. Children must be
                // deleted or moved first.
                string strSQL = "select count(id) from BraneLio_Tab where preid='"+SqlText.Escape(id)+"'";
                if (Convert.ToInt32(SqlControl.GetScalar(strSQL)) > 0)
                {
                    return "该页面还存在下级页面，不可删除";
                }
                else
                {
                    // Only the BraneLio_Tab row is deleted here. Module links and user rows for
                    // the tab are not touched by this statement.
                    SqlControl.NonQuery("delete from BraneLio_Tab where id='" + SqlText.Escape(id) + "'");
                    return "1";
                }
            }
            catch
            {
                return "操作失败";
            }
        }
        public static DataTable getAliModules()
        {
            string strSQL = "select * from BraneLio_Module where state=1 order by ModuleName";
            return SqlControl.GetDataTable(strSQL);
        }
        public static string getTabModule(string tabID)
        {
            // Any exception during the lookup or the ToString call returns null to the caller.
            string strSQL = "select top 1 ModuleID from BraneLio_Tab_Module where TabID='" + SqlText.Escape(tabID) + "' and state=1";
            try
            {
                return SqlControl.GetScalar(strSQL).ToString();
            }
            catch
            {
                return null;
            }
        }
        public static DataTable getTabUserGroup(string tabID)
        {
            // Type=1 picks the tab rows. Groups are joined through GetChildUserGroup('0'), so a
            // group shows only if that function returns it.
            string strSQL = "select A.ID,A.GID,B.GroupName from BraneLio_Tab_User as A join GetChildUserGroup('0') as B on B.ID=A.GID where A.TMID='" + SqlText.Escape(tabID) + "' and A.Type=1";
            return SqlControl.GetDataTable(strSQL);
        }
        public static DataTable getTabUser(string tabID)
        {
            // Same rows as the group list, but joined on UID to give user names and emails.
            string strSQL = "select A.ID,B.UserName,B.Email from BraneLio_Tab_User as A join BraneLio_User as B on B.ID=A.UID where A.TMID='" + SqlText.Escape(tabID) + "' and A.Type=1";
            return SqlControl.GetDataTable(strSQL);
        }
        public static string DelTabUserGroup(string id)
        {
            string strSQL = "delete from BraneLio_Tab_User where id='" + SqlText.Escape(id) + "'";
            SqlControl.NonQuery(strSQL);
            return "1";
        }
        public static string DelTabUser(string id)
        {
            string strSQL = "delete from BraneLio_Tab_User where id='" + SqlText.Escape(id) + "'";
            SqlControl.NonQuery(strSQL);
            return "1";
        }
        public static DataTable getGroups(string preID)
        {
            string strSQL = "select * from GetChildUserGroup('" + SqlText.Escape(preID) + "') order by GroupName asc";
            return SqlControl.GetDataTable(strSQL);
        }
        public static string AddTabGroup(string id, string gid)
        {
            string strSQL = "select count(id) from BraneLio_Tab_User where gid='" + SqlText.Escape(gid) + "' and TMID='" + SqlText.Escape(id) + "' and type=1";
            // When a link already exists, strSQL stays the count query, so NonQuery only reads and
            // "1" is returned anyway.
            if (Convert.ToInt32(SqlControl.GetScalar(strSQL)) < 1)
            {
                strSQL = "insert into BraneLio_Tab_User(type,tmid,gid) values ('1','" + SqlText.Escape(id) + "','" + SqlText.Escape(gid) + "')";
            }
            SqlControl.NonQuery(strSQL);
            return "1";
        }
        public static string AddTabUser(string id, string uid)
        {
            string strSQL = "select count(id) from BraneLio_Tab_User where uid='" + SqlText.Escape(uid) + "' and TMID='" + SqlText.Escape(id) + "' and type=1";
            if (Convert.ToInt32(SqlControl.GetScalar(strSQL)) < 1)
            {
                strSQL = "insert into BraneLio_Tab_User(type,tmid,uid) values ('1','" + SqlText.Escape(id) + "','" + SqlText.Escape(uid) + "')";
            }
            SqlControl.NonQuery(strSQL);
            return "1";
        }
    }
}
