/*
 * Reads and writes user groups by building SQL text and running it through SqlControl, with
 * GroupInfor carrying one group's fields plus its parent id in PreGroupID. getGroupInfor fills a
 * GroupInfor from one row, and AddGroup and UpdateGroup take one back, check it, refuse a name or
 * code already used by another group, then write it. Both writers return "1" on success and a
 * message string otherwise, so callers compare the result against "1".
 */
using System;
using System.Data;

namespace BraneLio.Controller
{
    public partial class GroupInfor
    {
        /// <summary>
        /// Parent group id; AddGroup stores it in the PreID column and getGroupInfor reads it back
        /// from there.
        /// </summary>
        private int _PreGroupID;
        #region 附加属性
        public int PreGroupID
        {
            get { return _PreGroupID; }
            set { _PreGroupID = value; }
        }
        #endregion

    }



    /// <summary>
    /// 用户管理控制器
    /// </summary>
    public partial class UserController
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null stays null.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 用户组
        public static DataTable getGroups(int preID)
        {
            // Rows come from the GetChildUserGroup function for the given parent id, sorted by
            // group name.
            string SQLString = "select * from GetChildUserGroup(" + preID + ") order by GroupName asc";
            return SqlControl.GetDataTable(SQLString);
        }

        public static GroupInfor getGroupInfor(int groupID)
        {
            GroupInfor groupInfor = new GroupInfor();
            string SQLString = "select * from BraneLio_Group where id='" + groupID + "'";
            DataTable dt = SqlControl.GetDataTable(SQLString);
            // A group that no longer exists gives an empty GroupInfor, as a missing user does.
            if (dt.Rows.Count == 0)
            {
                return groupInfor;
            }

            groupInfor.GroupID = groupID;
            groupInfor.GroupName = dt.Rows[0]["GroupName"].ToString();
            groupInfor.GroupCode = dt.Rows[0]["GroupCode"].ToString();
            groupInfor.GroupDesc = dt.Rows[0]["GroupDesc"].ToString();
            groupInfor.PreGroupID = Convert.ToInt32(dt.Rows[0]["PreID"].ToString());
            return groupInfor;
        }

        public static string AddGroup(GroupInfor group)
        {
            int PreID = group.PreGroupID;
            string GroupCode = group.GroupCode;
            string GroupName = group.GroupName;
            string GroupDesc = group.GroupDesc;

            string SQLString;

            // Blank checks run before any query, so a whitespace-only code or name returns a
            // message without touching the database.
            if (GroupCode.Trim().Length < 1)
            {
                return "请输入分组编码";
            }

            if (GroupName.Trim().Length < 1)
            {
                return "请输入分组名称";
            }

            // A match on either column is enough to refuse, e.g. a new group reusing an existing
            // name with a fresh code is still rejected.
            SQLString = "select count(id) from BraneLio_Group where (GroupName='" + SqlEscape(GroupName) + "' or GroupCode='" + SqlEscape(GroupCode) + "')";
            if (Convert.ToInt32(SqlControl.GetScalar(SQLString)) > 0)
            {
                return "该用户组代码或组名已经存在";
            }

            SQLString = "insert into BraneLio_Group(GroupCode,GroupName,GroupDesc,AddTime,PreID) values (";
            // AddTime is the current local time as text in the current culture's format.
            SQLString += "'" + SqlEscape(GroupCode) + "','" + SqlEscape(GroupName) + "','" + SqlEscape(GroupDesc) + "','" + System.DateTime.Now.ToString() + "','" + PreID + "'";
            SQLString += ")";
            SqlControl.NonQuery(SQLString);
            return "1";
        }

        public static string UpdateGroup(GroupInfor group)
        {
            int groupID = group.GroupID;
            int PreID = group.PreGroupID;
            string GroupCode = group.GroupCode;
            string GroupName = group.GroupName;
            string GroupDesc = group.GroupDesc;

            string SQLString;

            if (groupID < 1)
            {
                return "用户组不存在";
            }

            // Only the direct case is caught: group 7 given PreGroupID 7 is refused.
            if (groupID == PreID)
            {
                return "自己不能作为自己的上级页面";
            }

            if (GroupCode.Trim().Length < 1)
            {
                return "请输入分组编码";
            }

            if (GroupName.Trim().Length < 1)
            {
                return "请输入分组名称";
            }

            // Excluding the group's own id lets it keep its current name and code: saving group 5
            // unchanged counts 0 rows.
            SQLString = "select count(id) from BraneLio_Group where (GroupName='" + SqlEscape(GroupName) + "' or GroupCode='" + SqlEscape(GroupCode) + "') and id<>'" + groupID + "'";
            if (Convert.ToInt32(SqlControl.GetScalar(SQLString)) > 0)
            {
                return "该用户组代码或组名已经存在";
            }

            SQLString = "update BraneLio_Group set GroupCode='" + SqlEscape(GroupCode) + "',GroupName='" + SqlEscape(GroupName) + "',GroupDesc='" + SqlEscape(GroupDesc) + "',";
            // AddTime is overwritten with the current time on every update as well, not only on
            // insert.
            SQLString += "AddTime='" + System.DateTime.Now.ToString() + "',PreID='" + PreID + "' where id='" + groupID + "'";
            SqlControl.NonQuery(SQLString);
            return "1";
        }

        #endregion
    }
}
