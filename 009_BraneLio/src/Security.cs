using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Security.Cryptography;

namespace BraneLio
{
    public class Security
    {
        /// <summary>
        /// Login Check
        /// </summary>
        /// <param name="UserName">User Name</param>
        /// <param name="PassWord">Pass Word</param>
        /// <returns>Login success or fail / login success return true,else return false</returns>
        public static bool UserLoginCheck(string UserName, string PassWord)
        {
            string SQLString;
            string UserID;
            SQLString = "select id from BraneLio_User where UserName='" + EscapeSql(UserName) + "' and password='" + MD5(PassWord) + "'";
            try
            {
                UserID = SqlControl.GetScalar(SQLString).ToString();
                System.Web.HttpContext.Current.Session["UserID"] = UserID;
                return true;
            }
            catch
            {
                return false;
            }  
        }

        #region Limit have visit module or not
        /// <summary>
        /// Limit have visit module or not
        /// </summary>
        /// <param name="UserID">User ID</param>
        /// <param name="ModuleID">Module ID</param>
        /// <returns>True have visit permission</returns>
        public static bool UserModuleCheck(int UserID, int ModuleID)
        {
            bool Result = false;
            
            string SQLString1;
            SQLString1 = "select allowall from BraneLio_Setup";
            try
            {
                if (SqlControl.GetScalar(SQLString1).ToString() == "1")
                {
                    return true;
                }
            }
            catch
            {
            }
            string SQLString;
            SQLString= "select count(id) from BraneLio_Tab_User where (UID='"+UserID+"' or GID in (select GID from BraneLio_User_Group where UID='"+UserID+"')) and type=2 and TMID='"+ModuleID+"'";
            try
            {
                if (Convert.ToInt32(SqlControl.GetScalar(SQLString)) > 0)
                {
                    Result = true;
                }
            }
            catch
            {
            }
            return Result;
        }
        #endregion

        #region Judge all visit is allowed?
        /// <summary>
        /// Judge all modules are open to every user?
        /// </summary>
        /// <returns>true yes/false no</returns>
        public static bool AllowAllVisit()
        {
            string SQLString;
            SQLString = "select allowall from BraneLio_Setup";
            try
            {
                if (SqlControl.GetScalar(SQLString).ToString() == "1")
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        #endregion

        #region add log to system
        public static void AddWebLog(string IP, string url, string userAgent, string title, string content, int UserID, int LogType)
        {
            try
            {
                string SQLString;
                SQLString = "insert into BraneLio_Log(LogType,IP,Url,userAgent,MessageTitle,MessageContent,UserID,AddTime) values('" + LogType + "','" + EscapeSql(IP) + "','" + EscapeSql(url) + "','" + EscapeSql(userAgent) + "','" + EscapeSql(title) + "','" + EscapeSql(content) + "','" + UserID + "','" + System.DateTime.Now.ToString() + "')";
                SqlControl.NonQuery(SQLString);
            }
            catch
            {
            }
        }
        #endregion

        #region Encryption
        public static string MD5(string str)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] input = System.Text.Encoding.UTF8.GetBytes(str);
            input = md5.ComputeHash(input);
            md5.Clear();
            string ret = "";
            for (int i = 0; i < input.Length; i++)
            {
                ret += System.Convert.ToString(input[i], 16).PadLeft(2, '0');
            }
            return ret.PadLeft(32, '0');
        }
        #endregion

        private static string EscapeSql(string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Replace("'", "''");
        }
    }
}
