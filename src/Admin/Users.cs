/*
 * Static entry points for administering users, groups and group membership, each one forwarding to
 * UserController and returning its result unchanged. Ids arrive as strings and are turned into
 * numbers with int.Parse, so a null or non-numeric id throws instead of reaching the controller.
 * The exception is getEditUser, which already takes an int. AddUser and AddGroup act as upserts: a
 * non-empty id updates that record, and a null or empty id inserts a new one.
 */
using System.Data;
using System.Web;
using System.Web.SessionState;
using BraneLio.Controller;
namespace BraneLio.Admin
{
    public partial class Users : Page
    {
        #region 用户操作
        public static DataTable getUsers()
        {
             return UserController.getUsers();
        }
       
        public static UserInfor getEditUser(int id)
        {
            return UserController.getUserInfor(id);
        }

        public static string DelUser(string id)
        {
            return UserController.DeleteUser(int.Parse(id));
        }
        /// <summary>
        /// The id chooses between update and insert. State and super are flags where only the
        /// string "1" means true.
        /// </summary>
        public static string AddUser(string id, string UserName,string PassWord, string Email, string State, string super)
        { 
            UserInfor user=new UserInfor();
            user.UserName=UserName;
            user.PassWord=PassWord;
            user.UserEmail=Email;
            // Any value other than "1", including null or "true", leaves the user marked
            // unavailable.
            user.IsAvliable=(State=="1"? true:false);
            user.IsSuperAdmin = (super == "1" ? true : false);
            // Both null and "" count as "no id", so the record is inserted. Whitespace, however,
            // reaches int.Parse and throws.
            if (id != null && id != "")
            {
                user.UserID = int.Parse(id);
                return UserController.UpdateUser(user);

            }
            else
                return UserController.AddUser(user);
        
        }


        #endregion

        #region 用户组操作

        public static DataTable getGroups()
        {
            return UserController.getGroups();
        }
        public static GroupInfor getEditGroup(string id)
        {
            return UserController.getGroupInfor(int.Parse(id));
        }

        public static string DelGroup(string id)
        {
            return UserController.DeleteGroup(int.Parse(id));
        }
        public static string AddGroup(string id, string GroupCode, string GroupName, string GroupDesc)
        {
            GroupInfor infor = new GroupInfor();
            infor.GroupCode = GroupCode;
            infor.GroupName = GroupName;
            infor.GroupDesc = GroupDesc;
            // The same update-or-insert rule as AddUser, keyed on whether id is present.
            if (id != null && id != "")
            {
                infor.GroupID = int.Parse(id);
                return UserController.UpdateGroup(infor);
            }
            else
                return UserController.AddGroup(infor);
        }

        #endregion

        #region 用户组-用户
        public static DataTable getGroupUsers(string id)
        {
            return UserController.getGroupUsers(int.Parse(id));
        }
        /// <summary>
        /// Both the group id and the user id are parsed before the controller is called, so if
        /// either one is bad nothing is written.
        /// </summary>
        public static string AddGroupUser(string id,string uid)
        {
            return UserController.AddGroupUser(int.Parse(id),int.Parse(uid));
        }
        public static string DelGroupUser(string id)
        { 
            return UserController.DeleteGroupUser(int.Parse(id));
        }
        #endregion


    }
}
