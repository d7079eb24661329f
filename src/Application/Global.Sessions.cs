/*
 * Keeps a live record of sessions in application state. Application_Start puts an empty LoginInfor
 * list under "Online" and a zero under "OnlineCount". Session_Start and Session_End each build a
 * LoginInfor for the current session and pass it with the list to LoginInfor.Insert or
 * LoginInfor.Delete. Each handler stores the returned list back and moves the count up or down.
 * Both writes happen under Application.Lock, so requests running at the same time cannot
 * interleave them.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;

namespace BraneLio.Application
{
    public partial class Global : System.Web.HttpApplication
    {

        protected void Application_Start(object sender, EventArgs e)
        {
            // The list and the counter are seeded here so that the session handlers normally find
            // both keys already set.
            List<LoginInfor> Online = new List<LoginInfor>();
            Application["Online"] = Online;
            Application["OnlineCount"] = 0;
        }

        protected void Application_End(object sender, EventArgs e)
        {
            Application["Online"] = null;
            Application["OnlineCount"] = null;
        }

        protected void Session_Start(object sender, EventArgs e)
        {
            // If the list is missing, an empty one is used, so Insert always gets a list.
            List<LoginInfor> Online = (List<LoginInfor>)Application["Online"];
            if (Online == null)
            {
                Online = new List<LoginInfor>();
            }
            LoginInfor infor = new LoginInfor();
            infor.SessionID = Session.SessionID;
            // UserID is parsed only when the session already holds a non-empty value; otherwise it
            // keeps its default. A value such as "abc" would make int.Parse throw.
            if (Session["UserID"] != null && !string.IsNullOrEmpty(Session["UserID"].ToString()))
            {
                infor.UserID = int.Parse(Session["UserID"].ToString());
            }
            infor.LoginIP = Request.UserHostAddress;
            infor.LoginTime = DateTime.Now;
            Application.Lock();
            Application["Online"] = LoginInfor.Insert(Online, infor);
            // A missing counter restarts at 1 rather than failing the cast to int.
            if (Application["OnlineCount"] == null) Application["OnlineCount"] = 1;
            else Application["OnlineCount"] = (int)Application["OnlineCount"] + 1;
            Application.UnLock();
        }

        protected void Session_End(object sender, EventArgs e)
        {
            List<LoginInfor> Online = (List<LoginInfor>)Application["Online"];
            if (Online == null)
            {
                Online = new List<LoginInfor>();
            }
            LoginInfor infor = new LoginInfor();
            infor.SessionID = Session.SessionID;
            if (Session["UserID"] != null && !string.IsNullOrEmpty(Session["UserID"].ToString()))
            {
                infor.UserID = int.Parse(Session["UserID"].ToString());
            }
            Application.Lock();
            Application["Online"] = LoginInfor.Delete(Online, infor);
            // The count never goes below zero: a null or 0 counter is stored as 0 instead of being
            // decremented to -1.
            if (Application["OnlineCount"] == null || (int)Application["OnlineCount"] == 0)
                Application["OnlineCount"] = 0;
            else Application["OnlineCount"] = (int)Application["OnlineCount"] - 1;
            Application.UnLock();
        }
    }
}
