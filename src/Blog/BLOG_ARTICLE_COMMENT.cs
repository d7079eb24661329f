/*
 * Maps rows of the BLOG_ARTICLE_COMMENT table to comment objects and back through the SqlControl
 * helper. The list methods first query the matching IDs (all of one article, the newest N, or one
 * page) and then load each row again by ID through GetComment, so a list of n comments costs n + 1
 * queries. AddComment validates the object, then inserts when ID is 0 or below and updates
 * otherwise. The write and delete methods return "1" when they finish, while a validation failure
 * returns a message string instead.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;

namespace BraneLio.Blog
{
    /// <summary>
    /// 文章评论
    /// </summary>
    public class BLOG_ARTICLE_COMMENT
    {
        private int _id = 0;//id
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _commentcontent = "";//评论内容
        /// <summary>
        /// 评论内容
        /// </summary>
        public string COMMENTCONTENT
        {
            get { return _commentcontent; }
            set { _commentcontent = value; }
        }

        /// <summary>
        /// Captured when the object is constructed; GetComment overwrites it, and a new comment
        /// keeps it unless the caller sets another time before AddComment.
        /// </summary>
        private DateTime _commenttime = DateTime.Now;//时间
        /// <summary>
        /// 评论时间
        /// </summary>
        public DateTime COMMENTTIME
        {
            get { return _commenttime; }
            set { _commenttime = value; }
        }

        private string _commentusername = "";//评论者
        /// <summary>
        /// 评论者
        /// </summary>
        public string COMMENTUSERNAME
        {
            get { return _commentusername; }
            set { _commentusername = value; }
        }

        private string _commentmail = "";//邮箱
        /// <summary>
        /// 邮箱
        /// </summary>
        public string COMMENTMAIL
        {
            get { return _commentmail; }
            set { _commentmail = value; }
        }

        private int _commentaid = 0;//所评论的文章ID
        /// <summary>
        /// 所评论的文章ID
        /// </summary>
        public int COMMENTAID
        {
            get { return _commentaid; }
            set { _commentaid = value; }
        }
        private string _commentip = "";//发表人的IP
        /// <summary>
        /// 发表人IP
        /// </summary>
        public string COMMENTIP
        {
            get { return _commentip; }
            set { _commentip = value; }
        }

        /// <summary>
        /// Written back unchanged by AddComment on both insert and update; nothing in this class
        /// increments it.
        /// </summary>
        private int _supportnum = 0;//支持数
        /// <summary>
        /// 支持数
        /// </summary>        
        public int SupportNum
        {
            get { return _supportnum; }
            set { _supportnum = value; }
        }

        private int _disnum = 0;//反对数
        /// <summary>
        /// 反对数
        /// </summary>
        public int DisNum
        {
            get { return _disnum; }
            set { _disnum = value; }
        }

        /// <summary>
        /// 获取全部文章评论列表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllComment()
        {
            // Newest first by ID; an empty table gives an empty DataTable, not null.
            return SqlControl.GetDataTable("select * from BLOG_ARTICLE_COMMENT order by ID desc");
        }

        /// <summary>
        /// 获取指定文章全部评论列表
        /// </summary>
        /// <param name="ArticleID"></param>
        /// <returns></returns>
        public static DataTable GetAllComment(int ArticleID)
        {
            // Same ordering as the overload above, limited to one article; an article with no
            // comments yields an empty table.
            return SqlControl.GetDataTable("select * from BLOG_ARTICLE_COMMENT where COMMENTAID='" + ArticleID + "' order by ID desc");
        }

        /// <summary>
        /// 获取全部评论对象
        /// </summary>
        /// <param name="aid"></param>
        public static List<BLOG_ARTICLE_COMMENT> GetArticleComment(int aid)
        {
            List<BLOG_ARTICLE_COMMENT> clist = new List<BLOG_ARTICLE_COMMENT>();
            // This single-argument overload is unpaged and returns every comment of the article,
            // unlike GetArticleComment(aid, out count), which returns only the first ten.
            DataTable dt = GetAllComment(aid);
            foreach (DataRow row in dt.Rows)
            {
                // Each ID is loaded again through GetComment; a row deleted between the two
                // queries still adds a blank object with ID 0.
                clist.Add(BLOG_ARTICLE_COMMENT.GetComment(Convert.ToInt32(row["ID"])));
            }
            return clist;
        }

        /// <summary>
        /// 返回最新的10条评论
        /// </summary>
        public static List<BLOG_ARTICLE_COMMENT> GetTopComment()
        {
            // Fixed default of 10 passed to the counted overload.
            return GetTopComment(10);
        }

        /// <summary>
        /// 返回最新的x条评论
        /// </summary>
        /// <returns></returns>
        public static List<BLOG_ARTICLE_COMMENT> GetTopComment(int num)
        {
            List<BLOG_ARTICLE_COMMENT> clist = new List<BLOG_ARTICLE_COMMENT>();
            // The limit clause takes offset 0 and num rows, so num 5 gives the five highest IDs
            // and num 0 gives an empty list.
            DataTable dt = SqlControl.GetDataTable("select * from BLOG_ARTICLE_COMMENT order by id desc limit 0," + num + "");
            foreach (DataRow row in dt.Rows)
            {
                clist.Add(BLOG_ARTICLE_COMMENT.GetComment(Convert.ToInt32(row["ID"])));
            }
            return clist;
        }

        /// <summary>
        /// 获取指定文章评论
        /// </summary>
        /// <param name="aid">评论文章ID</param>
        /// <param name="count">总记录数</param>
        /// <returns></returns>
        public static List<BLOG_ARTICLE_COMMENT> GetArticleComment(int aid,out int count)
        {
            // Page 1 with ten rows per page; with 25 comments the list holds ten items while count
            // still reports the total.
            return GetArticleComment(1, 10,aid, out count);

        }

        /// <summary>
        /// 分页获取所有文章评论
        /// </summary>
        /// <param name="page">页码</param>
        /// <param name="aid">评论文章ID</param>
        /// <param name="count">总记录数</param>
        /// <returns></returns>
        public static List<BLOG_ARTICLE_COMMENT> GetArticleComment(int page,int aid, out int count)
        {
            // Page size is fixed at 10; only the page number varies.
            return GetArticleComment(page, 10, aid, out count);

        }


        /// <summary>
        /// 分页获取所有文章评论
        /// </summary>
        /// <param name="page">页码</param>
        /// <param name="pagesize">每页记录条数</param>
        /// <param name="aid">评论文章ID</param>
        /// <param name="count">总记录数</param>
        /// <returns></returns>
        public static List<BLOG_ARTICLE_COMMENT> GetArticleComment(int page, int pagesize, int aid,out int count)
        {
            List<BLOG_ARTICLE_COMMENT> clist = new List<BLOG_ARTICLE_COMMENT>();
            // Newest comments come first: IDs rise with each comment, while the stored time is
            // text that does not sort by date. count is set by the paging helper, not by this
            // loop.
            DataTable dt = SqlControl.GetDataTableByPage("select * from BLOG_ARTICLE_COMMENT where COMMENTAID='" + aid + "' order by ID desc", page, pagesize, out count);
            foreach (DataRow row in dt.Rows)
            {
                clist.Add(BLOG_ARTICLE_COMMENT.GetComment(Convert.ToInt32(row["ID"])));
            }
            return clist;
        }

        /// <summary>
        /// 获取评论对象
        /// </summary>
        /// <param name="ID"></param>
        public static BLOG_ARTICLE_COMMENT GetComment(int ID)
        {
            // Stays blank (ID 0, empty strings, construction time) unless exactly one row matches,
            // so callers can test ID to detect a missing comment.
            BLOG_ARTICLE_COMMENT comment = new BLOG_ARTICLE_COMMENT();
            DataTable dt = SqlControl.GetDataTable("select * from BLOG_ARTICLE_COMMENT where ID='" + ID + "'");
            if (dt.Rows.Count == 1)
            {
                // Taken from the argument rather than the row.
                comment.ID = ID;
                comment.COMMENTAID = Convert.ToInt32(dt.Rows[0]["COMMENTAID"].ToString());
                comment.COMMENTCONTENT = dt.Rows[0]["COMMENTCONTENT"].ToString();
                comment.COMMENTIP = dt.Rows[0]["COMMENTIP"].ToString();
                comment.COMMENTMAIL = dt.Rows[0]["COMMENTMAIL"].ToString();
                // The stored text is parsed with Convert.ToDateTime under the current culture;
                // text that culture cannot read throws FormatException.
                comment.COMMENTTIME = Convert.ToDateTime(dt.Rows[0]["COMMENTTIME"].ToString());
                comment.COMMENTUSERNAME = dt.Rows[0]["COMMENTUSERNAME"].ToString();
                // Converted straight from the column value, so a DBNull here throws
                // InvalidCastException instead of giving 0.
                comment.DisNum = Convert.ToInt32(dt.Rows[0]["DISNUM"]);
                comment.SupportNum = Convert.ToInt32(dt.Rows[0]["SUPPORTNUM"]);
            }
            return comment;
        }


        /// <summary>
        /// 删除评论
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static string DelComment(string ids)
        {
            // Empty pieces are skipped, so "3,,5," deletes 3 and 5; a non-numeric piece throws
            // FormatException from int.Parse after the earlier IDs are already deleted.
            foreach (string id in ids.Split(new char[] { ',' }))
            {
                if (!string.IsNullOrEmpty(id))
                {
                    DelComment(int.Parse(id));
                }
            }
            // Returned once the loop completes, whether or not any row matched.
            return "1";
        }


        /// <summary>
        /// 删除评论
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static string DelComment(int ID)
        {
            // A missing ID affects no rows and still returns "1".
            SqlControl.NonQuery("delete from BLOG_ARTICLE_COMMENT where ID='" + ID + "'");
            return "1";
        }

        /// <summary>
        /// 删除指定文章的全部评论
        /// </summary>
        /// <param name="ArticleID"></param>
        /// <returns></returns>
        public static string DelArticleComment(int ArticleID)
        {
            // Removes every comment of the article in one statement; no per-comment work runs.
            SqlControl.NonQuery("delete from BLOG_ARTICLE_COMMENT where COMMENTAID='" + ArticleID + "'");
            return "1";
        }

        /// <summary>
        /// 添加评论
        /// </summary>
        /// <param name="comment">评论对象</param>
        /// <returns></returns>
        public static string AddComment(BLOG_ARTICLE_COMMENT comment)
        {
            // Checks run in order and the first failure returns its message without touching the
            // database.
            if (comment.COMMENTAID < 1)
            {
                return "请选择评论的文章";
            }
            // Trimmed before measuring, so " a " fails; a null name throws NullReferenceException
            // rather than returning a message.
            if (comment.COMMENTUSERNAME.Trim().Length < 2)
            {
                return "请输入您的昵称";
            }
            if (!BraneLio.Common.RegLib.IsMail(comment.COMMENTMAIL))
            {
                return "邮件格式不正确";
            }
            // Same trimmed two-character minimum as the name.
            if (comment.COMMENTCONTENT.Trim().Length < 2)
            {
                return "评论内容不能少于2个字符";
            }

            string sql = "";
            // A positive ID updates that row; otherwise an insert runs, the database assigns the
            // ID, and the object's ID stays 0.
            if (comment.ID > 0)//修改 
            {
                // Text fields go through named parameters, while the time, article ID and counts
                // are concatenated; the time is written with DateTime.ToString under the current
                // culture and later read back by GetComment with Convert.ToDateTime.
                sql = "update BLOG_ARTICLE_COMMENT set COMMENTCONTENT=@content,COMMENTTIME='" + comment.COMMENTTIME + "',";
                sql += "COMMENTUSERNAME=@name,COMMENTMAIL=@email,";
                sql += "COMMENTAID='" + comment.COMMENTAID + "',COMMENTIP=@ip,SUPPORTNUM='" + comment.SupportNum + "',DISNUM='" + comment.DisNum + "' where ID='" + comment.ID + "'";
            }
            else
            {
                // The values must follow this column order; DISNUM comes before SUPPORTNUM here
                // and in the values list.
                sql = "insert into BLOG_ARTICLE_COMMENT(COMMENTCONTENT,COMMENTTIME,COMMENTUSERNAME,COMMENTMAIL,COMMENTAID,COMMENTIP,DISNUM,SUPPORTNUM) values (";
                sql += "@content,'" + comment.COMMENTTIME + "',@name,@email,";
                sql += "'" + comment.COMMENTAID + "',@ip,'" + comment.DisNum + "','" + comment.SupportNum + "'";
                sql += ")";
            }
            // The same four parameters serve both statements, so their names must match @content,
            // @name, @email and @ip in either SQL text.
            DBParameter[] pms = new DBParameter[4];
            pms[0] = new DBParameter(DbType.String, "content", comment.COMMENTCONTENT);
            pms[1] = new DBParameter(DbType.String, "name", comment.COMMENTUSERNAME);
            pms[2] = new DBParameter(DbType.String, "email", comment.COMMENTMAIL);
            pms[3] = new DBParameter(DbType.String, "ip", comment.COMMENTIP);
            SqlControl.NonQuery(sql, pms);
            return "1";
        }
    }
}
