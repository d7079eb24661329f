/*
 * Handles login, logout, password hashing and the operation log for the portal. UserLoginCheck
 * hashes the password, looks up a matching user id with a parameterized query, stores the id in
 * session state, and records the session in the shared online list through LoginInfor.Insert.
 * UserLoginOut removes the session from that list before abandoning the session. Database and
 * state errors during login are reported as false, and logging errors are swallowed so that
 * logging never interrupts the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BraneLio;
using System.Text;
using BraneLio.Portals;
using System.Data.OleDb;
using BraneLio.Controller;
namespace BraneLio
{
    /// <summary>
    /// 安全操作
    /// </summary>
    public partial class Security
    {

        /// <summary>
        /// A new value is fetched from FrameWorkController on each read.
        /// </summary>
        public static FrameWork GetCurrentFrame
        {
            get { return FrameWorkController.PortalFrameWork(); }
        }

        /// <summary>
        /// 验证用户
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="PassWord"></param>
        /// <returns></returns>
        public static bool UserLoginCheck(string UserName, string PassWord)
        {
            string sql = "select id from BraneLio_User where UserName=@username and password=@password";
            DBParameter p1 = new DBParameter(DbType.String, "username", UserName);
            // Stored passwords must be the 32-character lowercase hex MD5 of their UTF-8 bytes for
            // the comparison to match. This line runs outside the try, so a null password throws
            // instead of returning false.
            DBParameter p2 = new DBParameter(DbType.String, "password", MD5(PassWord));
            string UserID;
            try
            {
                // If the query result is null, ToString throws, and the catch turns that into a
                // false return.
                UserID = SqlControl.GetScalar(sql, p1, p2).ToString();
                // The session id is stored before the online list is updated, so a failure in
                // Insert returns false but leaves UserID in the session.
                HttpContext.Current.Session["UserID"] = UserID;

                //保存登录信息
                LoginInfor login = new LoginInfor();
                login.SessionID = HttpContext.Current.Session.SessionID;
                login.UserID = int.Parse(UserID);
                login.LoginTime = DateTime.Now;
                login.LoginIP = HttpContext.Current.Request.UserHostAddress;

                HttpContext.Current.Application["Online"] = LoginInfor.Insert((List<LoginInfor>)HttpContext.Current.Application["Online"], login);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 用户注销
        /// </summary>
        public static void UserLoginOut()
        {
            // Only SessionID is set, so Delete matches the record by session and its user lookup
            // uses -1.
            LoginInfor login = new LoginInfor();
            login.SessionID = HttpContext.Current.Session.SessionID;
            HttpContext.Current.Application["Online"] = LoginInfor.Delete((List<LoginInfor>)HttpContext.Current.Application["Online"], login);
            // The session is abandoned last, because its SessionID must still be readable when the
            // record is removed above.
            HttpContext.Current.Session.Abandon();
        }

        /// <summary>
        /// MD5加密字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string MD5(string str)
        {
            MD5CryptoServiceProvider md5CSP = new MD5CryptoServiceProvider();

            // A null argument makes GetBytes throw ArgumentNullException.
            byte[] data = Encoding.UTF8.GetBytes(str);

            data = md5CSP.ComputeHash(data);

            md5CSP.Clear();

            string md5StrOut = "";

            for (int i = 0; i < data.Length; i++)
            {
                // Convert.ToString(byte, 16) gives lowercase hex without a leading zero, so
                // PadLeft turns 0x0a into "0a". The 16 bytes of the hash therefore give 32
                // characters.
                md5StrOut += Convert.ToString(data[i], 16).PadLeft(2, '0');
            }
            return md5StrOut.PadLeft(32, '0');
        }

        /// <summary>
        /// 记录操作日志
        /// </summary>
        /// <param name="IP"></param>
        /// <param name="url"></param>
        /// <param name="userAgent"></param>
        /// <param name="title"></param>
        /// <param name="content"></param>
        /// <param name="UserID"></param>
        /// <param name="LogType"></param>
        public static void AddWebLog(string IP, string url, string userAgent, string title, string content, int UserID, int LogType)
        {
            // Every exception from building or running the insert is discarded, so a failed log
            // write leaves no trace and the caller continues.
            try
            {
                string sql = "insert into BraneLio_Log(LogType,IP,Url,userAgent,MessageTitle,MessageContent,UserID,AddTime) values(@logtype,@ip,@url,@useragent,@title,@content,@userid,@addtime)";
                DBParameter p1 = new DBParameter(DbType.Int32, "logtype", LogType);
                DBParameter p2 = new DBParameter(DbType.String, "ip", IP);
                DBParameter p3 = new DBParameter(DbType.String, "url", url);
                DBParameter p4 = new DBParameter(DbType.String, "useragent", userAgent);
                DBParameter p5 = new DBParameter(DbType.String, "title", title);
                DBParameter p6 = new DBParameter(DbType.String, "content", content);
                DBParameter p7 = new DBParameter(DbType.Int32, "userid", UserID);
                // AddTime is sent as text in the current culture's date format, not as a
                // DbType.DateTime value.
                DBParameter p8 = new DBParameter(DbType.String, "addtime", DateTime.Now.ToString());
                SqlControl.NonQuery(sql, p1, p2, p3, p4, p5, p6, p7, p8);
            }
            catch { }
        }
    }
}
