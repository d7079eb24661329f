using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;

namespace BraneLio.Controller
{
    public partial class UserController
    {
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #region 操作用户
        public static DataTable getUsers()
        {
            string select = "select * from BraneLio_User order by UserName";
            return SqlControl.GetDataTable(select);
        }
        public static UserInfor getUserInfor(int UserID)
        {
            Cache cache = new Cache();
            cache.CacheName = "USER";
            cache.CacheItemName = "USERINFOR" + UserID.ToString();
            object obj = cache.GetCache();
            if (obj != null)
            {
                return (UserInfor)obj;
            }
            else
            {
                UserInfor user = new UserInfor();
                string select = "select * from BraneLio_User where id='" + UserID + "'";
                DataTable dt = SqlControl.GetDataTable(select);
                if (dt.Rows.Count == 1)
                {
                    user.UserID = UserID;
                    user.UserName = dt.Rows[0]["UserName"].ToString();
                    user.UserEmail = dt.Rows[0]["Email"].ToString();
                    user.IsAvliable = dt.Rows[0]["state"].ToString() == "1" ? true : false;
                    user.IsSuperAdmin = dt.Rows[0]["SuperAdmin"].ToString() == "1" ? true : false;
                    user.UserGroups = SqlControl.GetDataTable("select * from BraneLio_User_Group where uid='" + UserID + "'");
                    cache.ExpireTime = 600;
                    cache.SetCache(user);
                }
                return user;
            }
        }
        public static UserInfor getUserInfor(string UserName)
        {
            string select = "select id from BraneLio_User where username='" + SqlText(UserName) + "'";
            object userid = SqlControl.GetScalar(select);
            if (userid != null && userid != DBNull.Value && !string.IsNullOrEmpty(userid.ToString()))
            {
                return getUserInfor(int.Parse(userid.ToString()));
            }
            else
            {
                return null;
            }
        }
        public static string AddUser(UserInfor user)
        {
            string username = user.UserName;
            string password = user.PassWord;
            string email = user.UserEmail;
            string state = user.IsAvliable ? "1" : "0";
            string admin = user.IsSuperAdmin ? "1" : "0";
            if (username.Trim().Length < 1)
            {
                return "请输入用户名";
            }
            if (password.Trim().Length < 1)
            {
                return "请输入密码";
            }
            string insert = "";
            insert = "select count(id) from BraneLio_User where (UserName='" + SqlText(username) + "' or Email='" + SqlText(email) + "')";
            if (Convert.ToInt32(SqlControl.GetScalar(insert)) > 0)
            {
                return "该用户名或电子邮箱已经存在";
            }
            password = Security.MD5(password);
            insert = "insert into BraneLio_User(UserName,PassWord,AddTime,Email,state,SuperAdmin) values (";
            insert += "'" + SqlText(username) + "','" + password + "','" + DateTime.Now.ToString() + "','" + SqlText(email) + "','" + state + "','" + admin + "'";
            insert += ")";
            SqlControl.NonQuery(insert);
            return "1";
        }
        public static string UpdateUser(UserInfor user)
        {
            string username = user.UserName;
            string password = user.PassWord;
            int userid = user.UserID;
            string email = user.UserEmail;
            string state = user.IsAvliable ? "1" : "0";
            string admin = user.IsSuperAdmin ? "1" : "0"; ;
            if (user.UserID < 1)
            {
                return "用户不存在";
            }
            if (username.Trim().Length < 1)
            {
                return "请输入用户名";
            }
            string update = "";
            update = "select count(id) from BraneLio_User where (UserName='" + SqlText(username) + "' or Email='" + SqlText(email) + "') and id<>'" + userid + "'";
            if (Convert.ToInt32(SqlControl.GetScalar(update)) > 0)
            {
                return "该用户名或电子邮箱已经存在";
            }
            update = "update BraneLio_User set UserName='" + SqlText(username) + "'";
            if (password != null && password != "")
            {
                password = Security.MD5(password);
                update += ",PassWord='" + password + "'";
            }
            update += ",AddTime='" + DateTime.Now.ToString() + "',Email='" + SqlText(email) + "',state='" + state + "',SuperAdmin='" + admin + "' where id='" + userid + "'";
            SqlControl.NonQuery(update);
            return "1";
        }
        public static string DeleteUser(UserInfor user)
        {
            return DeleteUser(user.UserID);
        }
        public static string DeleteUser(int userID)
        {
            string delete = "delete from BraneLio_Tab_User where UID='" + userID + "';delete from BraneLio_User_Group where uid='" + userID + "';delete from BraneLio_User where id='" + userID + "'";
            SqlControl.NonQuery(delete);
            return "1";
        }
        public static string ChangePassWord(UserInfor user, string PassWord)
        {
            return ChangePassWord(user.UserID, PassWord);
        }
        public static string ChangePassWord(int userID, string PassWord)
        {
            if (PassWord != null && PassWord != "")
            {
                string update = "";
                PassWord = Security.MD5(PassWord);
                update += "update BraneLio_User set PassWord='" + PassWord + "' where id='" + userID + "'";
                SqlControl.NonQuery(update);
                return "1";
            }
            return "请输入密码";
        }
        #endregion
        #region 操作分组
        public static DataTable getGroups()
        {
            string select = "select * from BraneLio_Group order by GroupName asc";
            return SqlControl.GetDataTable(select);
        }
        public static List<GroupInfor> getUserGroup(int UserID)
        {
            List<GroupInfor> groups = new List<GroupInfor>();
            GroupInfor group;
            string select = "select B.* from BraneLio_User_Group as A join BraneLio_Group as B on A.GID=B.ID where A.UID='" + UserID + "'";
            DataTable dt = SqlControl.GetDataTable(select);
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    group = new GroupInfor();
                    group.GroupID = Convert.ToInt32(dr["ID"]);
                    group.GroupName = dr["GroupName"].ToString();
                    group.GroupCode = dr["GroupCode"].ToString();
                    group.GroupDesc = dr["GroupDesc"].ToString();
                    groups.Add(group);
                }
            }
            return groups;
        }
        public static DataTable getGroupUsers(int groupID)
        {
            string select = "select A.ID,B.UserName,B.Email from BraneLio_User_Group as A join BraneLio_User as B on A.UID=B.ID where A.gid='" + groupID + "' and B.state=1";
            return SqlControl.GetDataTable(select);
        }
        public static string DeleteGroup(GroupInfor group)
        {
            return DeleteGroup(group.GroupID);
        }
        public static string DeleteGroup(int groupID)
        {
            try
            {
                string select = "select count(id) from BraneLio_Group where preid='" + groupID + "'";
                if (Convert.ToInt32(SqlControl.GetScalar(select)) > 0)
                {
                    return "该页面还存在下级分组，不可删除";
                }
                string delete = "delete from BraneLio_Tab_User where GID='" + groupID + "';delete from BraneLio_User_Group where gid='" + groupID + "';delete from BraneLio_Group where id='" + groupID + "'";
                SqlControl.NonQuery(delete);
                return "1";
            }
            catch
            {
                return "操作失败";
            }
        }
        public static string AddGroupUser(int groupID, int userID)
        {
            string add = "select count(id) from BraneLio_User_Group where uid='" + userID + "' and gid='" + groupID + "'";
            if (Convert.ToInt32(SqlControl.GetScalar(add)) == 1)
            {
                add = "update BraneLio_User_Group set addtime='" + DateTime.Now.ToString() + "' where uid='" + userID + "' and gid='" + groupID + "'";
            }
            else
            {
                add = "insert into BraneLio_User_Group(uid,gid,addtime) values ('" + userID + "','" + groupID + "','" + DateTime.Now.ToString() + "')";
            }
            SqlControl.NonQuery(add);
            return "1";
        }
        public static string DeleteGroupUser(int groupID, int userID)
        {
            string delete = "delete from BraneLio_User_Group where gid='" + groupID + "' and uid='" + userID + "'";
            SqlControl.NonQuery(delete);
            return "1";
        }
        public static string DeleteGroupUser(int ID)
        {
            string delete = "delete from BraneLio_User_Group where id='" + ID + "'";
            SqlControl.NonQuery(delete);
            return "1";
        }
        #endregion
    }
}
