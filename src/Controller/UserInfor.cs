/*
 * Describes a user account: identity, email, password, availability, a group table, a super-admin
 * flag, and arrays of tab, module and module-file IDs. Besides the plain properties, it can ask
 * the database whether the user belongs to a group identified by its code.
 */
using System.Data;
using System;

namespace BraneLio.Controller
{
    public class UserInfor
    {
        public UserInfor() { }


        private int _UserID;

        private string _UserEmail;

        private string _UserName;

        private string _PassWord;

        private bool _IsAvliable;

        private DataTable _UserGroups;

        /// <summary>
        /// Defaults to false. The ID arrays below start as null, so callers must handle null as
        /// well as empty.
        /// </summary>
        private bool _IsSuperAdmin = false;

        private string[] _tabID = null;

        private string[] _moduleID = null;

        private string[] _moduleFileID = null;

        public int UserID
        {
            get
            {
                return this._UserID;
            }
            set
            {
                this._UserID = value;
            }
        }
       
        public string UserName
        {
            get
            {
                return this._UserName;
            }
            set
            {
                this._UserName = value;
            }
        }

        public string UserEmail
        {
            get
            {
                return this._UserEmail;
            }
            set
            {
                this._UserEmail = value;
            }
        }

        public string PassWord
        {
            get
            {
                return this._PassWord;
            }
            set
            {
                this._PassWord = value;
            }
        }
 
        public bool IsAvliable
        {
            get
            {
                return this._IsAvliable;
            }
            set
            {
                this._IsAvliable = value;
            }
        }

        public DataTable UserGroups
        {
            get
            {
                return this._UserGroups;
            }
            set
            {
                this._UserGroups = value;
            }
        }

        public bool IsSuperAdmin
        {
            get { return _IsSuperAdmin; }
            set { _IsSuperAdmin = value; }
        }

        /// <summary>
        /// A property despite its name; it returns the stored tab ID array.
        /// </summary>
        public string[] GetTabs
        {
            get { return this._tabID; }
            set { this._tabID = value; }
        }

        public string[] GetModules
        {
            get { return this._moduleID; }
            set { this._moduleID = value; }
        }

        public string[] ModuleFileList
        {
            get { return this._moduleFileID; }
            set { this._moduleFileID = value; }
        }

        /// <summary>
        /// 是否在特定用户组
        /// </summary>
        public bool IsInGroup(string code)
        {
            string sql = "select count(BraneLio_User_Group.ID) from BraneLio_User_Group join BraneLio_Group on BraneLio_User_Group.GID=BraneLio_Group.ID where BraneLio_Group.GroupCode=@groupcode and BraneLio_User_Group.UID='" + UserID + "'";
            DBParameter[] para = new DBParameter[1];
            para[0] = new DBParameter(DbType.String, "groupcode", code);
            if (Convert.ToInt32(SqlControl.GetScalar(sql, para)) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
