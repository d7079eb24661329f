using System;
using System.Data;

using BraneLio.SqlControl;
using BraneLio.Security;
namespace BraneLio.Controller
{
    public class UserInfor
    {
        #region Private 参数
        private int _UserID;
        private string _UserEmail;
        private string _UserName;
        private string _PassWord;
        private bool _IsAvliable;
        private DataTable _UserGroups;
        #endregion

        #region 构造函数
        public UserInfor()
        { }
        #endregion

        #region 公共变量
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }
        public string UserEmail
        {
            get { return _UserEmail; }
            set { _UserEmail = value; }
        }
        public string PassWord
        {
            get { return _PassWord; }
            set { _PassWord = value; }
        }
        public bool IsAvliable
        {
            get { return _IsAvliable; }
            set { _IsAvliable = value; }
        }
        public DataTable UserGroups
        {
            get { return _UserGroups; }
            set { _UserGroups = value; }
        }
        #endregion
    }

    public class GroupInfor
    {
        #region 私有变量
        private int _GroupID;
        private int _PreGroupID;
        private string _GroupCode;
        private string _GroupName;
        private string _GroupDesc;
        #endregion
        #region 构造函数
        public GroupInfor()
        { }
        #endregion

        #region 附加属性
        public int GroupID
        {
            get { return _GroupID; }
            set { _GroupID = value; }
        }
        public int PreGroupID
        {
            get { return _PreGroupID; }
            set { _PreGroupID = value; }
        }
        public string GroupCode
        {
            get { return _GroupCode; }
            set { _GroupCode = value; }
        }
        public string GroupName
        {
            get { return _GroupName; }
            set { _GroupName = value; }
        }
        public string GroupDesc
        {
            get { return _GroupDesc; }
            set { _GroupDesc = value; }
        }
        #endregion

    }



    /// <summary>
    /// 用户管理控制器
    /// </summary>
    public class UserController
    {
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 外部调用的方法

        public static DataTable getUsers()
        {
            string SQLString = "select * from BraneLio_User order by UserName";

            DataTable dt = SqlControl.GetDataTable(SQLString);
            return dt;
        }

        public static UserInfor getUserInfor(int UserID)
        {
            UserInfor UserInfor = new UserInfor();
            string SQLString = "select * from BraneLio_User where id='" + UserID + "'";
            DataTable dt = SqlControl.GetDataTable(SQLString);

            UserInfor.UserID = UserID;
            UserInfor.UserName = dt.Rows[0]["UserName"].ToString();
            UserInfor.UserEmail = dt.Rows[0]["Email"].ToString();

            UserInfor.IsAvliable = dt.Rows[0]["state"].ToString() == "1" ? true : false;
            return UserInfor;
        }

        public static UserInfor getUserInfor(string UserName)
        {
            UserInfor UserInfor = new UserInfor();
            string SQLString = "select * from BraneLio_User where UserName='" + SqlEscape(UserName) + "'";
            DataTable dt = SqlControl.GetDataTable(SQLString);

            UserInfor.UserID = int.Parse(dt.Rows[0]["ID"].ToString());
            UserInfor.UserName = UserName;
            UserInfor.UserEmail = dt.Rows[0]["Email"].ToString();

            UserInfor.IsAvliable = dt.Rows[0]["state"].ToString() == "1" ? true : false;
            return UserInfor;
        }

        public static string AddUser(UserInfor user)
        {
            string UserName = user.UserName;
            string PassWord = user.PassWord;
            string Email = user.UserEmail;
            string state = user.IsAvliable ? "1" : "0";
            string SQLString;

            if (!(UserName.Trim().Length >= 1))
            {
                return "请输入用户名";
            }

            if (!(PassWord.Trim().Length >= 1))
            {
                return "请输入密码";
            }

            SQLString = "select count(id) from BraneLio_User where (UserName='" + SqlEscape(UserName) + "' or Email='" + SqlEscape(Email) + "')";
            if (Convert.ToInt32(SqlControl.GetScalar(SQLString)) > 0)
            {
                return "该用户名或电子邮箱已经存在";
            }

            PassWord = Security.Security.MD5(PassWord);
            SQLString = "insert into BraneLio_User(UserName,PassWord,AddTime,Email,state) values (";
            SQLString += "'" + SqlEscape(UserName) + "','" + PassWord + "','" + System.DateTime.Now.ToString() + "','" + SqlEscape(Email) + "','" + state + "'";
            SQLString += ")";
            SqlControl.NonQuery(SQLString);
            return "1";
        }

        public static string UpdateUser(UserInfor user)
        {
            string UserName = user.UserName;
            string PassWord = user.PassWord;
            int id = user.UserID;

            string Email = user.UserEmail;
            string state = user.IsAvliable ? "1" : "0";

            string SQLString;

            if (!(user.UserID >= 1))
            {
                return "用户不存在";
            }

            if (!(UserName.Trim().Length >= 1))
            {
                return "请输入用户名";
            }

            SQLString = "select count(id) from BraneLio_User where (UserName='" + SqlEscape(UserName) + "' or Email='" + SqlEscape(Email) + "') and id<>'" + id + "'";
            if (Convert.ToInt32(SqlControl.GetScalar(SQLString)) > 0)
            {
                return "该用户名或电子邮箱已经存在";
            }

            SQLString = "update BraneLio_User set UserName='" + SqlEscape(UserName) + "'";
            if (PassWord != null && PassWord != "")
            {
                PassWord = Security.Security.MD5(PassWord);
                SQLString += ",PassWord='" + PassWord + "'";
            }

            SQLString += ",AddTime='" + System.DateTime.Now.ToString() + "',Email='" + SqlEscape(Email) + "',state='" + state + "' where id='" + id + "'";
            SqlControl.NonQuery(SQLString);
            return "1";
        }

        public static string DeleteUser(UserInfor user)
        {
            return DeleteUser(user.UserID);
        }
        public static string DeleteUser(int userID)
        {
            string SQLString = "delete from BraneLio_User where id='" + userID + "'";
            SqlControl.NonQuery(SQLString);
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
                string SQLString = "";
                PassWord = Security.Security.MD5(PassWord);
                SQLString += "update BraneLio_User set PassWord='" + PassWord + "' where id='" + userID + "'";
                SqlControl.NonQuery(SQLString);
                return "1";
            }
            else
            {
                return "请输入密码";
            }
        }

        #endregion

        #region 用户组

        public static DataTable getGroups(int preID)
        {
            string SQLString = "select * from GetChildUserGroup(" + preID + ") order by GroupName asc";
            DataTable dt = SqlControl.GetDataTable(SQLString);
            return dt;
        }

        public static GroupInfor getGroupInfor(int groupID)
        {
            GroupInfor GroupInfor = new GroupInfor();
            string SQLString = "select * from BraneLio_Group where id='" + groupID + "'";
            DataTable dt = SqlControl.GetDataTable(SQLString);

            GroupInfor.GroupID = groupID;
            GroupInfor.GroupName = dt.Rows[0]["GroupName"].ToString();
            GroupInfor.GroupCode = dt.Rows[0]["GroupCode"].ToString();
            GroupInfor.GroupDesc = dt.Rows[0]["GroupDesc"].ToString();
            GroupInfor.PreGroupID = Convert.ToInt32(dt.Rows[0]["PreID"].ToString());
            return GroupInfor;
        }

        public static DataTable getGroupUsers(int groupID)
        {
            string SQLString = "select A.ID,B.UserName,B.Email from BraneLio_User_Group as A join BraneLio_User as B on A.UID=B.ID where A.gid='" + groupID + "' and B.state=1";
            DataTable dt = SqlControl.GetDataTable(SQLString);
            return dt;
        }

        public static string AddGroup(GroupInfor group)
        {
            int PreID = group.PreGroupID;
            string GroupCode = group.GroupCode;
            string GroupName = group.GroupName;
            string GroupDesc = group.GroupDesc;

            string SQLString;

            if (!(GroupCode.Trim().Length >= 1))
            {
                return "请输入分组编码";
            }

            if (!(GroupName.Trim().Length >= 1))
            {
                return "请输入分组名称";
            }

            SQLString = "select count(id) from BraneLio_Group where (GroupName='" + SqlEscape(GroupName) + "' or GroupCode='" + SqlEscape(GroupCode) + "')";
            if (Convert.ToInt32(SqlControl.GetScalar(SQLString)) > 0)
            {
                return "该用户组代码或组名已经存在";
            }

            SQLString = "insert into BraneLio_Group(GroupCode,GroupName,GroupDesc,AddTime,PreID) values (";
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

            if (!(groupID >= 1))
            {
                return "用户组不存在";
            }

            if ((groupID == PreID))
            {
                return "自己不能作为自己的上级页面";
            }

            if (!(GroupCode.Trim().Length >= 1))
            {
                return "请输入分组编码";
            }

            if (!(GroupName.Trim().Length >= 1))
            {
                return "请输入分组名称";
            }

            SQLString = "select count(id) from BraneLio_Group where (GroupName='" + SqlEscape(GroupName) + "' or GroupCode='" + SqlEscape(GroupCode) + "') and id<>'" + groupID + "'";
            if (Convert.ToInt32(SqlControl.GetScalar(SQLString)) > 0)
            {
                return "该用户组代码或组名已经存在";
            }

            SQLString = "update BraneLio_Group set GroupCode='" + SqlEscape(GroupCode) + "',GroupName='" + SqlEscape(GroupName) + "',GroupDesc='" + SqlEscape(GroupDesc) + "',";
            SQLString += "AddTime='" + System.DateTime.Now.ToString() + "',PreID='" + PreID + "' where id='" + groupID + "'";
            SqlControl.NonQuery(SQLString);
            return "1";
        }

        public static string DeleteGroup(GroupInfor group)
        {
            return DeleteGroup(group.GroupID);
        }

        public static string DeleteGroup(int groupID)
        {
            try
            {
                string SQLString = "select count(id) from BraneLio_Group where preid='" + groupID + "'";
                if (Convert.ToInt32(SqlControl.GetScalar(SQLString)) > 0)
                {
                    return "该页面还存在下级分组，不可删除";
                }

                SqlControl.NonQuery("delete from BraneLio_Group where id='" + groupID + "'");
                SqlControl.NonQuery("delete from BraneLio_User_Group where gid='" + groupID + "'");
                return "1";
            }
            catch
            {
                return "操作失败";
            }
        }

        public static string AddGroupUser(int groupID, int userID)
        {
            string SQLString;

            SQLString = "select count(id) from BraneLio_User_Group where uid='" + userID + "' and gid='" + groupID + "'";
            if (Convert.ToInt32(SqlControl.GetScalar(SQLString)) == 1)
            {
                SQLString = "update BraneLio_User_Group set addtime='" + System.DateTime.Now.ToString() + "' where uid='" + userID + "' and gid='" + groupID + "'";
            }
            else
            {
                SQLString = "insert into BraneLio_User_Group(uid,gid,addtime) values ('" + userID + "','" + groupID + "','" + System.DateTime.Now.ToString() + "')";
            }
            SqlControl.NonQuery(SQLString);
            return "1";
        }

        public static string DeleteGroupUser(int groupID, int userID)
        {
            string SQLString;
            SQLString = "delete from BraneLio_User_Group where gid='" + groupID + "' and uid='" + userID + "'";
            SqlControl.NonQuery(SQLString);
            return "1";
        }

        public static string DeleteGroupUser(int ID)
        {
            string SQLString = "delete from BraneLio_User_Group where id='" + ID + "'";
            SqlControl.NonQuery(SQLString);
            return "1";
        }
        #endregion
    }
}
