/*
 * Admin-side helpers for users and groups that hand the work to UserController. They fill a
 * UserInfor or GroupInfor from the form strings. A non-empty id selects the update call; otherwise
 * the add call runs. The controller's string result is returned unchanged. Ids are parsed with
 * int.Parse, which throws on non-numeric text.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BraneLio.Controller;

namespace BraneLio.Admin
{
	public partial class Users
	{
		#region 用户
		public static string AddUser(string id, string UserName, string PassWord, string Email, string State)
		{
			UserInfor userinfor = new UserInfor();
			userinfor.UserName = UserName;
			userinfor.PassWord = PassWord;
			userinfor.UserEmail = Email;
			// Only the exact string "1" marks the user as available. Any other value, including
			// null, stores false.
			userinfor.IsAvliable = State == "1" ? true : false;
			if (id != null && id != "")
			{
				userinfor.UserID = int.Parse(id);
				return UserController.UpdateUser(userinfor);
			}
			else
			{
				return UserController.AddUser(userinfor);
			}
		}
		#endregion

		#region 组
		public static DataTable getGroups(string preID)
		{
			return UserController.getGroups(int.Parse(preID));
		}
		public static string AddGroup(string id, string GroupCode,string GroupName, string GroupDesc, string PreID)
		{
			GroupInfor groupinfor = new GroupInfor();
			groupinfor.GroupCode = GroupCode;
			groupinfor.GroupName = GroupName;
			groupinfor.GroupDesc = GroupDesc;
			// PreID is parsed for every save, so an empty or null parent id throws before any
			// controller call.
			groupinfor.PreGroupID = int.Parse(PreID);
			if (id != null && id != "")
			{
                groupinfor.GroupID = int.Parse(id);
				return UserController.UpdateGroup(groupinfor);
			}
			else
			{
                return UserController.AddGroup(groupinfor);
			}
		}
		#endregion

		#region 组用户
		#endregion
	}
}
