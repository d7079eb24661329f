/*
 * Stores site notices in BLOG_NOTICE, each made of text and a time, and reads them back newest
 * first by NOTICETIME. GetAllNotice(count) limits the rows with "limit 0,n". GetTopNotice builds
 * full objects by calling GetNotice for every row. AddNotice rejects empty or duplicate text, then
 * inserts, or updates when ID is above zero.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace BraneLio.Blog
{
	/// <summary>
	/// BLOG_NOTICE 的摘要说明
	/// </summary>
	public class BLOG_NOTICE
	{
		public BLOG_NOTICE()
		{
			
		}
        private int _id=0;
        private string _noticecontent="";
        /// <summary>
        /// Defaults to the moment the object is built. AddNotice stores this value, so a new notice
        /// is stamped with its creation time unless it is set.
        /// </summary>
        private DateTime _noticetime=DateTime.Now;

        public int ID
        {
            set { _id = value; }
            get { return _id; }
        }

        public string NOTICECONTENT
        {
            set { _noticecontent = value; }
            get { return _noticecontent; }
        }

        public DateTime NOTICETIME
        {
            set { _noticetime = value; }
            get { return _noticetime; }
        }

        /// <summary>
        /// 获得所有公告
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllNotice()
        {
           return SqlControl.GetDataTable("select * from BLOG_NOTICE order by NOTICETIME desc");
        }
        /// <summary>
        /// 获得所有公告
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllNotice(int count)
        {
            // Keeps the first count rows of the newest-first order; a count of 0 returns no rows.
            return SqlControl.GetDataTable("select * from BLOG_NOTICE order by NOTICETIME desc limit 0,"+count);
        }
        /// <summary>
        /// 获得众公告
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static List<BLOG_NOTICE> GetTopNotice(int num)
        {
            List<BLOG_NOTICE> list = new List<BLOG_NOTICE>();
            DataTable dt = GetAllNotice(num);
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(GetNotice(Convert.ToInt32(dr["ID"])));
            }
            return list;
        }
        /// <summary>
        /// 获得最新公告
        /// </summary>
        /// <returns></returns>
        public static BLOG_NOTICE GetTopNotice()
        {
            // Returns the single newest notice. An empty table gives a blank notice with ID 0
            // instead of null.
            DataTable dt = GetAllNotice(1);
            if (dt.Rows.Count > 0)
            {
                return GetNotice(Convert.ToInt32(dt.Rows[0]["ID"]));
            }
            else
            {
                return new BLOG_NOTICE();
            }
        }
        /// <summary>
        /// 获得公告
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static BLOG_NOTICE GetNotice(int ID)
        {
            BLOG_NOTICE n = new BLOG_NOTICE();
            DataTable dt = SqlControl.GetDataTable("select * from BLOG_NOTICE where ID='" + ID + "'");
            // A missing id also returns a blank notice with ID 0.
            if (dt.Rows.Count == 1)
            {
                n.ID = ID;
                n.NOTICECONTENT = dt.Rows[0]["NOTICECONTENT"].ToString();
                n.NOTICETIME = Convert.ToDateTime(dt.Rows[0]["NOTICETIME"].ToString());
            }
            return n;
        }
        /// <summary>
        /// 删除公告
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static string DelNotice(int ID)
        {
            SqlControl.NonQuery("delete from BLOG_NOTICE where ID='"+ID+"'");
            return "1";
        }
        /// <summary>
        /// 增加公告
        /// </summary>
        /// <param name="notice"></param>
        /// <returns></returns>
        public static string AddNotice(BLOG_NOTICE notice)
        {
            // Only the exact empty string is rejected. Whitespace passes, and null passes here and
            // is turned into an empty string on the next line.
            if (notice.NOTICECONTENT=="")
            {
                return "请输入公告内容";
            }
            // Single quotes are doubled so the text fits inside the quoted SQL literals below. For
            // example, it's becomes it''s.
            string content = (notice.NOTICECONTENT ?? "").Replace("'", "''");
            string strSql = "select count(id) from BLOG_NOTICE where NOTICECONTENT='" + content + "'";
            if (notice.ID > 0)
            {
                // When editing, the notice's own row is excluded. Saving unchanged text on an
                // existing notice is therefore not reported as a duplicate.
                strSql += " and ID<>'" + notice.ID + "'";
            }
            if ( Convert.ToInt32(SqlControl.GetScalar(strSql)) > 0)
            {
                return "该公告已经存在";
            }
            else
            {
                if (notice.ID > 0)
                {
                    strSql = "update BLOG_NOTICE set NOTICECONTENT='" + content + "',NOTICETIME='" + notice.NOTICETIME + "' where ID='" + notice.ID + "'";
                }
                else
                {
                    strSql = "insert into BLOG_NOTICE(NOTICECONTENT,NOTICETIME) values ('" + content + "','" + notice.NOTICETIME + "')";
                }
                // The same escaped text is used for the write, so the stored text matches what the
                // duplicate check compared.
                SqlControl.NonQuery(strSql);
                return "1";
            }
        }
	}
}
