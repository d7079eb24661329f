/*
 * Admin page that lists online login records and signs sessions off by ID; it inherits the admin
 * login check from this namespace's Page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace BraneLio.Admin
{
    public class Online : Page
    {
        public DataTable GetOnline()
        {
            return LoginInfor.GetAllLoginInfor();
        }
        /// <summary>
        /// Accepts comma-separated session IDs and passes LoginInfor.Delete one LoginInfor per ID,
        /// with only SessionID set.
        /// </summary>
        public void SetOffLine(string sessionID)
        {
            string[] sids = sessionID.Split(',');
            foreach (string sid in sids)
            {
                LoginInfor log=new LoginInfor();
                log.SessionID=sid;
                 LoginInfor.Delete(log);
            }
        }
    }
}
