/*
 * Stores guestbook messages in the BLOG_GUEST table and reads them back, as objects or DataTables,
 * through SqlControl. GetGuest fills one object from one row. GetTopGuest pages the ids through
 * GetAllGuest and loads each message with GetGuest. AddGuest validates and saves a visitor's
 * message, ReplyGuest stores the owner's reply with the current time, and DelGuest removes
 * messages by id or by a comma-separated id list. The write methods return "1" or a message for
 * the user.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using BraneLio.Common;
namespace BraneLio.Blog
{
	/// <summary>
	/// BLOG_GUEST 对象实体.
	/// </summary>
    public class BLOG_GUEST
    {
        int _id = 0;
        string _guestcontent = "";
        string _guestip = "";
        /// <summary>
        /// Both times default to the moment the object is built. A new message is stamped at
        /// creation, and a message with no stored reply keeps this value as ReplyTime.
        /// </summary>
        DateTime _guesttime = DateTime.Now;
        string _guestemail = "";
        string _guestname = "";
        string _reply = "";
        DateTime _replaytime = DateTime.Now;



        #region 属性

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string GUESTCONTENT
        {
            get { return _guestcontent; }
            set { _guestcontent = value; }
        }
        public string GUESTIP
        {
            get { return _guestip; }
            set { _guestip = value; }
        }
        public DateTime GUESTTIME
        {
            get { return _guesttime; }
            set { _guesttime = value; }
        }
        public string GUESTEMAIL
        {
            get { return _guestemail; }
            set { _guestemail = value; }
        }
        public string GUESTNAME
        {
            get { return _guestname; }
            set { _guestname = value; }
        }
        public string Reply
        {
            get { return _reply; }
            set { _reply = value; }
        }
        public DateTime ReplyTime
        {
            get { return _replaytime; }
            set { _replaytime = value; }
        }
        
	#endregion


        #region 方法
        /// <summary>
        /// 方法
        /// </summary>
        public static DataTable GetAllGuest()
        {
            return SqlControl.GetDataTable("select * from BLOG_GUEST order by ID desc");
        }

        public static DataTable GetAllGuest(int page, int pagesize, out int pages)
        {
            int count;
            // SqlControl returns one page plus the total row count, and the page count is rounded
            // up from that total. Example: 45 rows at 20 per page give 45 / 20 = 2 with remainder
            // 5, so 3 pages. pagesize must be above 0, or the division throws.
            DataTable dt = SqlControl.GetDataTableByPage("select * from BLOG_GUEST order by ID desc", page, pagesize, out count);
            pages = count / pagesize;
            if (count % pagesize > 0)
            {
                pages += 1;
            }
            return dt;
        }

        public static List<BLOG_GUEST> GetTopGuest(int page, int pagesize, out int count)
        {
            List<BLOG_GUEST> lstGuest = new List<BLOG_GUEST>();
            // Despite its name, the out value is the page count from GetAllGuest. Each row's id is
            // then loaded again through GetGuest.
            DataTable dt = GetAllGuest(page, pagesize, out count);
            foreach (DataRow dr in dt.Rows)
            {
                lstGuest.Add(GetGuest(Convert.ToInt32(dr["ID"])));
            }
            return lstGuest;
        }

        /// <summary>
        /// 获取留言
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static BLOG_GUEST GetGuest(int ID)
        {
            // A missing id returns an object with ID 0 and default fields; the result is never
            // null.
            BLOG_GUEST guest = new BLOG_GUEST();
            DataTable dt = SqlControl.GetDataTable("select * from BLOG_GUEST where ID='" + ID + "'");
            if (dt.Rows.Count == 1)
            {
                guest.ID = ID;
                guest.GUESTCONTENT = dt.Rows[0]["GUESTCONTENT"].ToString();
                guest.GUESTEMAIL = dt.Rows[0]["GUESTEMAIL"].ToString();
                guest.GUESTIP = dt.Rows[0]["GUESTIP"].ToString();
                guest.GUESTNAME = dt.Rows[0]["GUESTNAME"].ToString();
                guest.GUESTTIME = Convert.ToDateTime(dt.Rows[0]["GUESTTIME"].ToString());
                guest.Reply = dt.Rows[0]["Reply"].ToString();
                // When no reply time is stored, ReplyTime keeps the construction time instead of
                // becoming null.
                if (dt.Rows[0]["replytime"] != null && dt.Rows[0]["replytime"] != DBNull.Value)
                    guest.ReplyTime = Convert.ToDateTime(dt.Rows[0]["replytime"]);
            }
            return guest;
        }

        public static string ReplyGuest(int id, string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return "请输入回复内容";
            }
            // Empty or null content is refused before any write. The reply time is written as
            // DateTime.Now in the server culture's text form, while the reply text goes in as a
            // parameter.
            string strSql = "update BLOG_GUEST set reply=@reply,replytime='" + DateTime.Now.ToString() + "' where id='" + id + "'";
            DBParameter[] parameters ={ 
                                        new DBParameter(DbType.String, "reply", content) 
                                      };
            SqlControl.NonQuery(strSql, parameters);
            return "1";
        }

        public static string DelGuest(string ids)
        {
            // Empty pieces are skipped, so "3,,7," deletes 3 and 7. A piece that is not a number
            // makes int.Parse throw, after the ids before it have already been deleted.
            foreach (string id in ids.Split(','))
            {
                if (!string.IsNullOrEmpty(id))
                {
                    DelGuest(int.Parse(id));
                }
            }
            return "1";
        }

        /// <summary>
        /// 删除留言
        /// </summary>
        /// <param name="ID"></param>
        public static string DelGuest(int ID)
        {
            SqlControl.NonQuery("delete from BLOG_GUEST where ID='" + ID + "'");
            return "1";
        }

        public static string AddGuest(BLOG_GUEST guest)
        {
            // The checks run in order and the first failure is returned. The name needs at least 2
            // characters, with spaces counted. The email must pass RegLib.IsMail. The content
            // needs at least 2 characters after trimming.
            if (guest.GUESTNAME.Length < 2)
            {
                return "请输入您的昵称";
            }
            if (!RegLib.IsMail(guest.GUESTEMAIL))
            {
                return "邮件格式不正确";
            }
            if (guest.GUESTCONTENT.Trim().Length < 2)
            {
                return "请输入留言内容";
            }
            string Sql = "";
            if (guest.ID > 0)
            {
                // The update leaves Reply and ReplyTime untouched. GUESTTIME is written as a
                // literal built from the object's DateTime.
                Sql = "update BLOG_GUEST set GUESTCONTENT=@GUESTCONTENT,GUESTIP=@GUESTIP," +
                     "GUESTTIME='" + guest.GUESTTIME + "',GUESTEMAIL=@GUESTEMAIL,GUESTNAME=@GUESTNAME where ID='" + guest.ID + "'";
            }
            else
            {
                Sql = "insert into BLOG_GUEST(GUESTCONTENT,GUESTIP,GUESTTIME,GUESTEMAIL,GUESTNAME) values (@GUESTCONTENT"
                     + ",@GUESTIP,'" + guest.GUESTTIME + "',@GUESTEMAIL,@GUESTNAME)";
            }
            DBParameter[] parameters ={ 
                                        new DBParameter(DbType.String, "GUESTCONTENT", guest.GUESTCONTENT), 
                                        new DBParameter(DbType.String, "GUESTIP", guest.GUESTIP), 
                                        new DBParameter(DbType.String, "GUESTEMAIL", guest.GUESTEMAIL), 
                                        new DBParameter(DbType.String, "GUESTNAME", guest.GUESTNAME) 
                                      };
            SqlControl.NonQuery(Sql, parameters);
            return "1";
        }
        #endregion

    }

}
