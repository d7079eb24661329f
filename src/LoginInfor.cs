/*
 * Records one logged-in session, and provides static helpers that keep a shared list of such
 * records, the one stored in Application["Online"]. Every helper locks on the list instance
 * itself; Monitor locks are re-entrant, so Insert and Delete can call the lookups while already
 * holding the lock. A lookup that finds no match returns a new default record instead of null, so
 * callers can remove or read its result without a null check. Insert drops any record with the
 * same session or the same user before adding, so logging in again from another session replaces
 * the earlier entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using BraneLio.Controller;
namespace BraneLio
{
    /// <summary>
    /// 用户登录信息（在线）
    /// </summary>
  public   class LoginInfor
    {
        private string _SessionID="";
        /// <summary>
        /// -1 marks a record that is not tied to any user, which is what failed lookups return.
        /// </summary>
        private int _UserID=-1;
        /// <summary>
        /// The default is set when the object is constructed, and callers overwrite it when they
        /// record a login.
        /// </summary>
        private DateTime _LoginTime=DateTime.Now;
        private string _LoginIP="";

        public string SessionID{ get { return _SessionID; } set { _SessionID = value; } }
        public int UserID { get { return _UserID; } set { _UserID = value; } }

        public DateTime LoginTime { get { return _LoginTime; } set { _LoginTime = value; } }
        public string LoginIP { get { return _LoginIP; } set { _LoginIP = value; } }

        /// <summary>
        /// 获取登录信息
        /// </summary>
        /// <param name="list">数据集</param>
        /// <param name="sessionID">当前登录用户的SessionID</param>
        /// <returns></returns>
        public static LoginInfor GetLoginInfor(List<LoginInfor> list, string sessionID)
        {
            // This fresh instance is what the caller receives when no session matches. It is not
            // in the list, so List.Remove on it finds nothing and the list stays the same.
            LoginInfor infor=new LoginInfor();
            lock (list)
            foreach (LoginInfor li in list)
            {
                // The first match wins, and later records with the same session are not looked at.
                if (li.SessionID == sessionID)
                {
                    infor = li;
                    break;
                }
            }
            return infor;
        
        }

        /// <summary>
        /// 获取登录信息
        /// </summary>
        /// <param name="list">数据集</param>
        /// <param name="userID">用户ID</param>
        /// <returns></returns>
        public static LoginInfor GetLoginInfor(List<LoginInfor> list, int userID)
        {
            LoginInfor infor = new LoginInfor();
            lock (list)
            foreach (LoginInfor li in list)
            {
                if (li.UserID == userID)
                {
                    infor = li;
                    break;
                }
            }
            return infor;
        }

        /// <summary>
        /// 增加登录信息
        /// </summary>
        /// <param name="list"></param>
        /// <param name="login"></param>
        /// <returns></returns>
        public static List<LoginInfor> Insert(List<LoginInfor> list,LoginInfor login)
        {
            // The list is the application's one online list, shared by every request thread.
            lock (list)
            {
                // Session and user are matched separately. For example, if the list holds {S1,
                // user 5} and the new login is {S2, user 5}, the session search removes nothing,
                // the user search removes the S1 record, and then S2 is added.
                LoginInfor infor = GetLoginInfor(list, login.SessionID);
                list.Remove(infor);

                LoginInfor infor2 = GetLoginInfor(list, login.UserID);
                list.Remove(infor2);

                // The same list instance is returned, so the caller writing it back to Application
                // state keeps the same reference.
                list.Add(login);
                return list;
            }
        }
        /// <summary>
        /// 删除登录信息
        /// </summary>
        /// <param name="list"></param>
        /// <param name="login"></param>
        /// <returns></returns>

        public static List<LoginInfor> Delete(List<LoginInfor> list, LoginInfor login)
        {
            lock (list)
            {
                LoginInfor infor = GetLoginInfor(list, login.SessionID);
                list.Remove(infor);
                // When the caller set only SessionID, UserID is still -1, so this second lookup
                // removes a record only if one carries -1.
                LoginInfor infor2 = GetLoginInfor(list, login.UserID);
                list.Remove(infor2);
                return list;
            }
        }

        /// <summary>
        /// 删除登录信息
        /// </summary>
        /// <param name="login"></param>
        /// <returns></returns>
        public static List<LoginInfor> Delete(LoginInfor login)
        {
            // Application["Online"] must already hold a list; lock on a null reference throws
            // ArgumentNullException.
            return Delete((List<LoginInfor>)HttpContext.Current.Application["Online"], login);
        }

        /// <summary>
        /// 获取全部在线用户
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllLoginInfor()
        {
            // Rows follow list order, which is the order of the latest logins, because Insert
            // appends to the end.
            DataTable dt = new DataTable();
            DataColumn c1 = new DataColumn("SessionID",typeof(string));
            DataColumn c2 = new DataColumn("UserID",typeof(int));
            DataColumn c3 = new DataColumn("UserName",typeof(string));
            DataColumn c4 = new DataColumn("LoginTime",typeof(DateTime));
            DataColumn c5 = new DataColumn("LoginIP",typeof(string));
            dt.Columns.Add(c1);dt.Columns.Add(c2);dt.Columns.Add(c3);
            dt.Columns.Add(c4);dt.Columns.Add(c5);
           List<LoginInfor> list= (List<LoginInfor>)HttpContext.Current.Application["Online"] ;
           lock (list)
           foreach(LoginInfor li in list)
           {
               DataRow row = dt.NewRow();
               row[0] = li.SessionID;
               row[1] = li.UserID;
               // One UserController lookup runs per online record while the list lock is held, so
               // other logins and logouts wait until the table is built.
               row[2] = UserController.getUserInfor(li.UserID).UserName;
               row[3] = li.LoginTime;
               row[4] = li.LoginIP;
               dt.Rows.Add(row);
            
           }
           return dt;
        }
    }
}
