/*
 * Reads, adds, updates and deletes comments on albums kept in BLOG_Album_COMMENT, where COMMENTAID
 * holds the album id. Every list method first fetches rows in a fixed order and then calls
 * GetComment once per row. Each comment in a list therefore costs one more query, and the list
 * keeps the order of the first query. AddComment validates the input, then inserts when ID is not
 * above zero and updates that row otherwise. User text, mail and IP are passed as named
 * parameters. Change methods return "1", or a message for the user when a check fails.
 */
using System;
using System.Data;
using System.Collections.Generic;
using BraneLio.Common;
namespace BraneLio.Blog
{
	/// <summary>
	/// Album评论
	/// </summary>
	public class AlbumComment
	{
        public AlbumComment()
		{
			
		}
        /// <summary>
        /// Zero marks a new comment; AddComment inserts it instead of updating.
        /// </summary>
        private int _id = 0;
        private string _commentcontent="";
        /// <summary>
        /// Defaults to the moment the object is built. AddComment writes this value in both
        /// branches, so a new comment is stamped with its creation time unless it is set.
        /// </summary>
        private DateTime _commenttime=DateTime.Now;
        private string _commentusername="";
        private string _commentmail="";
        private int _commentaid=0;
        private string _commentip="";
        /// <summary>
        /// The two counters are written exactly as held, on both insert and update. Nothing here
        /// increments them.
        /// </summary>
        private int _supportnum = 0;
        private int _disnum = 0;

        public int ID
        {
            set { _id = value; }
            get { return _id; }
        }

        public string COMMENTCONTENT
        {
            set { _commentcontent = value; }
            get { return _commentcontent; }
        }

        public DateTime COMMENTTIME
        {
            set { _commenttime = value; }
            get { return _commenttime; }
        }

        public string COMMENTUSERNAME
        {
            set { _commentusername = value; }
            get { return _commentusername; }
        }

        public string COMMENTMAIL
        {
            set { _commentmail = value; }
            get { return _commentmail; }
        }

        public int COMMENTAID
        {
            set { _commentaid = value; }
            get { return _commentaid; }
        }

        public string COMMENTIP
        {
            set { _commentip = value; }
            get { return _commentip; }
        }
        public int SupportNum
        {
            set { _supportnum = value; }
            get { return _supportnum; }
        }
        public int DisNum
        {
            set { _disnum = value; }
            get { return _disnum; }
        }
        /// <summary>
        /// 获得所有评论
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllComment()
        {
           // Newest first, by descending ID, across all albums.
           return SqlControl.GetDataTable("select * from BLOG_Album_COMMENT order by ID desc");
        }
        /// <summary>
        /// 获得指定的相册的评论
        /// </summary>
        /// <param name="AlbumID">相册ID</param>
        /// <returns></returns>
        public static DataTable GetAllComment(int AlbumID)
        {
            return SqlControl.GetDataTable("select * from BLOG_Album_COMMENT where COMMENTAID='" + AlbumID + "' order by ID desc");
        }
        /// <summary>
        /// 获得所有评论
        /// </summary>
        /// <returns></returns>
        public static List<AlbumComment> GetAlbumComment(int aid)
        {
            List<AlbumComment> list = new List<AlbumComment>();
            DataTable dt = GetAllComment(aid);
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(GetComment(Convert.ToInt32(dr["ID"])));
            }
            return list;
        }
        /// <summary>
        /// 获得最新评论
        /// </summary>
        /// <returns></returns>
        public static List<AlbumComment> GetTopComment()
        {
            // Shortcut that returns the ten newest comments.
            return GetTopComment(10);
        }
        /// <summary>
        /// 获得最新评论
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static List<AlbumComment> GetTopComment(int num)
        {
            List<AlbumComment> list = new List<AlbumComment>();
            // "limit 0,n" keeps the first num rows of the newest-first order. Each row is then
            // reloaded in full through GetComment.
            DataTable dt = SqlControl.GetDataTable("select * from BLOG_Album_COMMENT order by id desc limit 0,"+num);
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(GetComment(Convert.ToInt32(dr["ID"])));
            }
            return list;
        }
        /// <summary>
        /// 获得指定的相册的评论
        /// </summary>
        /// <param name="aid"></param>
        /// <returns></returns>
        public static List<AlbumComment> GetAlbumComment(int aid, out int count)
        {
            // Shortcut for the first page with ten comments per page; the page number 1 is passed
            // as is.
            return GetAlbumComment(1, 10, aid, out count);
        }
        /// <summary>
        /// 获得指定的相册的评论
        /// </summary>
        /// <param name="aid"></param>
        /// <returns></returns>
        public static List<AlbumComment> GetAlbumComment(int page,int aid, out int count)
        {
            return GetAlbumComment(page,10, aid, out count);
        }
        /// <summary>
        /// 获得指定的相册的评论
        /// </summary>
        /// <param name="aid"></param>
        /// <returns></returns>
        public static List<AlbumComment> GetAlbumComment(int page,int pagesize, int aid, out int count)
        {
            List<AlbumComment> list = new List<AlbumComment>();
            // count receives the total that SqlControl.GetDataTableByPage reports for the query.
            // Only the current page's rows are reloaded through GetComment.
            DataTable dt = SqlControl.GetDataTableByPage("select * from BLOG_Album_COMMENT where COMMENTAID='" + aid + "' order by ID desc", page, pagesize, out count);
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(GetComment(Convert.ToInt32(dr["ID"])));
            }
            return list;
        }
        /// <summary>
        /// 获得评论
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static AlbumComment GetComment(int ID)
        {
            AlbumComment c = new AlbumComment();
            DataTable dt = SqlControl.GetDataTable("select * from BLOG_Album_COMMENT where ID='" + ID + "'");
            // With no matching row, the comment keeps its defaults: ID 0 and COMMENTTIME set to
            // the time of the call.
            if (dt.Rows.Count == 1)
            {
                c.ID = ID;
                // Values pass through ToString before converting, so a NULL COMMENTAID or
                // COMMENTTIME becomes an empty string and the conversion throws.
                c.COMMENTAID = Convert.ToInt32(dt.Rows[0]["COMMENTAID"].ToString());
                c.COMMENTCONTENT = dt.Rows[0]["COMMENTCONTENT"].ToString();
                c.COMMENTIP = dt.Rows[0]["COMMENTIP"].ToString();
                c.COMMENTMAIL = dt.Rows[0]["COMMENTMAIL"].ToString();
                c.COMMENTTIME = Convert.ToDateTime(dt.Rows[0]["COMMENTTIME"].ToString());
                c.COMMENTUSERNAME = dt.Rows[0]["COMMENTUSERNAME"].ToString();
                c.DisNum = Convert.ToInt32(dt.Rows[0]["DISNUM"]);
                c.SupportNum = Convert.ToInt32(dt.Rows[0]["SUPPORTNUM"]);
            }
            return c;
        }
        /// <summary>
        /// 删除评论
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static string DelComment(string ids)
        {
            // Example: "3,,5," deletes 3 and 5 and skips the empty pieces. A non-numeric piece
            // makes int.Parse throw, after the ids before it have already been deleted.
            foreach (string s in ids.Split(new char[]{','}))
            {
                if (!String.IsNullOrEmpty(s))
                {
                    DelComment(int.Parse(s));
                }
            }
            return "1";
        }
        /// <summary>
        /// 删除评论
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static string DelComment(int ID)
        {
            SqlControl.NonQuery("delete from BLOG_Album_COMMENT where ID='" + ID + "'");
            return "1";
        }
        /// <summary>
        /// 删除相册的所有评论
        /// </summary>
        /// <param name="AlbumID"></param>
        /// <returns></returns>
        public static string DelAlbumComment(int AlbumID)
        {
            // Album.Delete does not call this, so an album's comments stay until this runs.
            SqlControl.NonQuery("delete from BLOG_Album_COMMENT where COMMENTAID='" + AlbumID + "'");
            return "1";
        }
        /// <summary>
        /// 添加评论
        /// </summary>
        /// <param name="comment"></param>
        /// <returns></returns>
        public static string AddComment(AlbumComment comment)
        {
            // Checks run in this order, and the first failure's message is returned before any SQL
            // runs.
            if (comment.COMMENTAID < 1)
            {
                return "请选择评论的照片";
            }
            // The length is taken after trimming: " a " is rejected and "ab" passes. The content
            // check below works the same way.
            if (comment.COMMENTUSERNAME.Trim().Length < 2)
            {
                return "请输入您的昵称";
            }
            if (!RegLib.IsMail(comment.COMMENTMAIL))
            {
                return "邮件格式不正确";
            }
            if (comment.COMMENTCONTENT.Trim().Length < 2)
            {
                return "评论内容不能少于2个字符";
            }
            string strSql = "";
            if (comment.ID > 0)
            {
                // Rewrites every column, including COMMENTAID and both counters. An edit therefore
                // needs a fully loaded comment, such as one from GetComment.
                strSql = "update BLOG_Album_COMMENT set COMMENTCONTENT=@content,COMMENTTIME='" + comment.COMMENTTIME + "',";
                strSql += "COMMENTUSERNAME=@name,COMMENTMAIL=@email,";
                strSql += "COMMENTAID='" + comment.COMMENTAID + "',COMMENTIP=@ip,SUPPORTNUM='" + comment.SupportNum + "',DISNUM='" + comment.DisNum + "' where ID='" + comment.ID + "'";
            }
            else
            {
                strSql = "insert into BLOG_Album_COMMENT(COMMENTCONTENT,COMMENTTIME,COMMENTUSERNAME,COMMENTMAIL,COMMENTAID,COMMENTIP,DISNUM,SUPPORTNUM) values (";
                strSql += "@content,'" + comment.COMMENTTIME + "',@name,@email,";
                strSql += "'" + comment.COMMENTAID + "',@ip,'" + comment.DisNum + "','" + comment.SupportNum + "'";
                strSql += ")";
   
            }
            // Four parameters, matching @content, @name, @email and @ip in both statements. A null
            // IP is stored as an empty string.
            DBParameter[] ps = new DBParameter[4];
            ps[0] = new DBParameter(System.Data.DbType.String, "content", comment.COMMENTCONTENT);
            ps[1] = new DBParameter(System.Data.DbType.String, "name", comment.COMMENTUSERNAME);
            ps[2] = new DBParameter(System.Data.DbType.String, "email", comment.COMMENTMAIL);
            ps[3] = new DBParameter(System.Data.DbType.String, "ip", comment.COMMENTIP ?? "");
            SqlControl.NonQuery(strSql, ps);
            return "1";
        }
	}
}
