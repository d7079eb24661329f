/*
 * Holds one blog article and the static methods that read, count, write and delete rows of the
 * BLOG_ARTICLE table through SqlControl, mostly by building SQL text. Unpaged lists sort pinned
 * articles first, then by ARTICLETIME and UPTIME, newest first. Every paged list passes through
 * GetAllArticleByPage, which adds the optional condition and order and pages by PageSize. The
 * single-article loaders copy one row into a new instance and run a second query for its comment
 * count. Deleting removes comments and tag links before the row, saving inserts or updates and
 * then adds tags, and the remaining helpers build HTML fragments for pages.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using BraneLio.Common;


namespace BraneLio.Blog
{
    /// <summary>
    /// One instance carries a single article's column values; fields start at empty strings, zeros
    /// and the construction time, so an instance that was never filled still reads without nulls.
    /// </summary>
    public class BLOG_ARTICLE
    {
        /// <summary>
        /// Rows per page, passed to SqlControl.GetDataTableByPage and also used by GetArticle(page,
        /// ...) to turn a row count into a page count.
        /// </summary>
        public const int PageSize = 10;

        private int _id = 0;
        private string _code = "";

        private int _typeid = 0;
        private string _articletitle = "";
        private int _articleviews = 0;
        private string _articlecontent = "";
        /// <summary>
        /// Both times default to the moment the object is created, so AddArticle writes that moment
        /// when the caller does not set them.
        /// </summary>
        private DateTime _articletime = System.DateTime.Now;
        private DateTime _uptime = DateTime.Now;

        /// <summary>
        /// Any value above 0 makes GetTopStr emit the pinned label, and the lists sort this column
        /// descending, so higher values come first.
        /// </summary>
        private int _istop = 0;
        /// <summary>
        /// Comma-separated tag names that only AddArticle reads; the loaders below never fill it,
        /// so a loaded article has it empty.
        /// </summary>
        private string _tags = "";

        /// <summary>
        /// Not a column of this table: the loaders fill it with a separate count from
        /// BLOG_ARTICLE_COMMENT.
        /// </summary>
        private int _commentnum = 0;

        #region Public properties
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        public int TYPEID
        {
            get { return _typeid; }
            set { _typeid = value; }
        }
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public string ARTICLETITLE
        {
            get { return _articletitle; }
            set { _articletitle = value; }
        }

        public int ARTICLEVIEWS
        {
            get { return _articleviews; }
            set { _articleviews = value; }
        }

        public string ARTICLECONTENT
        {
            get { return _articlecontent; }
            set { _articlecontent = value; }
        }

        public DateTime ARTICLETIME
        {
            get { return _articletime; }
            set { _articletime = value; }
        }
        public DateTime UPTIME
        {
            get { return _uptime; }
            set { _uptime = value; }
        }
        public int ISTOP
        {
            get { return _istop; }
            set { _istop = value; }
        }
        public string TAGS
        {
            get { return _tags; }
            set { _tags = value; }
        }
        public int CommentNum
        {
            get { return _commentnum; }
            set { _commentnum = value; }
        }
        #endregion

        //------------------------------------------------------------------------------------------
        // 将获取数据库的方法及相关方法进行分割
        //------------------------------------------------------------------------------------------

        /// <summary>
        /// 获取所有的文章(不分页，应该根据需求来分页)
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllArticle()
        {
            // Returns every row in one table, pinned first, then newest ARTICLETIME, with UPTIME
            // breaking ties.
            return SqlControl.GetDataTable("select * from BLOG_ARTICLE order by ISTOP desc,ARTICLETIME desc,UPTIME desc");
        }

        /// <summary>
        /// 获取所有的文章
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllArticle(int Page, out int count)
        {
            // An empty condition and a null order add neither a where nor an order by clause,
            // unlike the unpaged overload that sorts.
            return GetAllArticleByPage(Page, "", out count);
        }

        /// <summary>
        /// 分页获取所有的文章
        /// </summary>
        /// <param name="Page"></param>
        /// <param name="con"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static DataTable GetAllArticleByPage(int Page, string con, out int count)
        {
            // A null order means no order by clause is appended.
            return GetAllArticleByPage(Page, con, null, out count);
        }
        /// <summary>
        /// 分页获取所有的文章
        /// </summary>
        /// <param name="Page"></param>
        /// <param name="con"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static DataTable GetAllArticleByPage(int Page, string con, string order, out int count)
        {
            // con and order are appended as raw SQL text, so any quoting of values inside them is
            // done by the caller; for example con "TYPEID='3'" gives "select * from BLOG_ARTICLE
            // where TYPEID='3'".
            string sql = "select * from BLOG_ARTICLE";
            if (!String.IsNullOrEmpty(con))
                sql += " where " + con;

            if (!String.IsNullOrEmpty(order))
                sql += " order by " + order;

            // count is filled by SqlControl.GetDataTableByPage alongside the requested page of
            // rows.
            return SqlControl.GetDataTableByPage(sql, Page, PageSize, out count);
        }

        /// <summary>
        /// 根据分类获取文章
        /// </summary>
        /// <param name="TypeID"></param>
        /// <returns></returns>
        public static DataTable GetAllArticle(int TypeID)
        {
            // The integer is put into the SQL as a quoted literal, the same way as every other ID
            // lookup in this class.
            return SqlControl.GetDataTable("select * from BLOG_ARTICLE where TYPEID='" + TypeID + "' order by ISTOP desc,ARTICLETIME desc,UPTIME desc");
        }
        /// <summary>
        /// 根据分类获取文章
        /// </summary>
        /// <param name="TypeID"></param>
        /// <returns></returns>
        public static DataTable GetAllArticle(int Page, int TypeID, out int count)
        {
            // The type filter is passed as a condition, so this paged list has no order by.
            return GetAllArticleByPage(Page, "TYPEID='" + TypeID + "'", out count);
        }

        /// <summary>
        /// 根据关键字获取文章(不分页)
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public static DataTable GetAllArticle(string keyword)
        {
            string sql = "select * from BLOG_ARTICLE";

            // An empty keyword skips the where clause and lists everything, while a null keyword
            // throws here.
            if (keyword.Length > 0)
            {
                sql += " where ";
                // Only one pass of this replacement is made, so a run of three spaces still leaves
                // two, and Split then yields an empty word whose clause is like '%%'.
                keyword = keyword.Replace("  ", " ");
                string[] words = keyword.Split(' ');

                foreach (string word in words)
                {
                    // Doubling each single quote keeps a quote typed in the word inside the SQL
                    // string literal.
                    string safeWord = word.Replace("'", "''");
                    // Every word must appear in the title or the content, because the word clauses
                    // are joined with and.
                    sql += "(ARTICLETITLE like '%" + safeWord + "%' or ARTICLECONTENT like '%" + safeWord + "%') and ";
                }

                // Cuts the trailing "and " (four characters), leaving one space before the order
                // by that follows; for example "(A) and " becomes "(A) ".
                sql = sql.Substring(0, sql.Length - 4);
            }

            sql += " order by ISTOP desc,ARTICLETIME desc,UPTIME desc";
            return SqlControl.GetDataTable(sql);
        }
        /// <summary>
        /// 根据关键字获取文章(分页)
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public static DataTable GetAllArticle(int Page, string keyword, out int count)
        {
            // Built without a leading where, because GetAllArticleByPage adds it; an empty keyword
            // leaves this empty and so lists all articles.
            string searchSql = "";
            if (keyword.Length > 0)
            {
                keyword = keyword.Replace("  ", " ");
                string[] words = keyword.Split(' ');

                foreach (string word in words)
                {
                    string safeWord = word.Replace("'", "''");
                    searchSql += "(ARTICLETITLE like '%" + safeWord + "%' or ARTICLECONTENT like '%" + safeWord + "%') and ";
                }

                // Same four-character trim of the final "and ".
                searchSql = searchSql.Substring(0, searchSql.Length - 4);
            }

            return GetAllArticleByPage(Page, searchSql, out count);
        }

        /// <summary>
        /// 按日期获取文章
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static DataTable GetAllArticleByDate(string date)
        {
            //获取日期
            DateTime beginDate = System.DateTime.Now;
            // Accepts yyyyMMdd, yyyyMM or yyyy and turns it into a half-open range [begin, end) of
            // one day, month or year.
            DateTime endDate = System.DateTime.Now;

            // A non-numeric or impossible value such as month 13, a null date, or any failure in
            // the query below is caught and falls back to the full unpaged list.
            try
            {
                if (date.Length == 8)
                {
                    beginDate = Convert.ToDateTime(date.Substring(0, 4) + "-" + date.Substring(4, 2) + "-" + date.Substring(6, 2));
                    endDate = beginDate.AddDays(1);
                    return GetAllArticle(beginDate, endDate);
                }
                else
                    if (date.Length == 6)
                    {
                        beginDate = Convert.ToDateTime(date.Substring(0, 4) + "-" + date.Substring(4, 2) + "-1");
                        // AddMonths rolls month 12 over to January of the next year, so the end
                        // bound is always the first day after the month.
                        endDate = beginDate.AddMonths(1);
                        return GetAllArticle(beginDate, endDate);
                    }
                    else
                        if (date.Length == 4)
                        {
                            beginDate = Convert.ToDateTime(date + "-1-1");
                            endDate = beginDate.AddYears(1);
                            return GetAllArticle(beginDate, endDate);
                        }
                        else
                            return BLOG_ARTICLE.GetAllArticle();
            }
            catch
            {
                return BLOG_ARTICLE.GetAllArticle();
            }

        }

        /// <summary>
        /// 按日期获取文章 分页
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static DataTable GetAllArticleByDate(int Page, string date, out int count)
        {
            //获取日期
            DateTime beginDate = System.DateTime.Now;
            // Unlike the unpaged overload there is no try here, so a null date throws at
            // date.Length before any check.
            DateTime endDate = System.DateTime.Now;

            // A date that is not a real day, month or year lists all articles, as the unpaged lookup does.
            if (((date.Length == 8) || (date.Length == 6) || (date.Length == 4)) && DateTime.TryParseExact(date, new string[] { "yyyyMMdd", "yyyyMM", "yyyy" }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out beginDate))
            {
                // The value TryParseExact stored in beginDate is replaced by the same day rebuilt
                // from the text, and the end is set one day, month or year later.
                if (date.Length == 8)
                {
                    beginDate = Convert.ToDateTime(date.Substring(0, 4) + "-" + date.Substring(4, 2) + "-" + date.Substring(6, 2));
                    endDate = beginDate.AddDays(1);
                }
                else
                    if (date.Length == 6)
                    {
                        beginDate = Convert.ToDateTime(date.Substring(0, 4) + "-" + date.Substring(4, 2) + "-1");
                        endDate = beginDate.AddMonths(1);
                    }
                    else
                        if (date.Length == 4)
                        {
                            beginDate = Convert.ToDateTime(date + "-1-1");
                            endDate = beginDate.AddYears(1);
                        }

                return GetAllArticle(Page, beginDate, endDate, out count);
            }
            else
            {
                // An invalid date falls back to the paged list of all articles, which carries no
                // sort order.
                return GetAllArticle(Page, out count);
            }
        }
        /// <summary>
        /// 根据标签获取文章
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public static DataTable GetAllArticleByTag(string tag)
        {
            // Selects articles whose ID appears in TAG_RELATION for BLOG_ARTICLE rows linked to a
            // tag with this exact name; a null tag is treated as an empty name.
            string sql = "select * from BLOG_ARTICLE where ID in (select REF_ID from TAG_RELATION where REF_TABLE='BLOG_ARTICLE' and TAG_ID in (select ID from TAG where TAG_NAME='" + (tag ?? "").Replace("'", "''") + "')) order by ISTOP desc,ARTICLETIME desc,UPTIME desc";
            return SqlControl.GetDataTable(sql);
        }
        /// <summary>
        /// 根据标签分页获取文章
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public static DataTable GetAllArticleByTag(int Page, string tag, out int count)
        {
            // The same tag subquery, passed as the condition of the paged list.
            return GetAllArticleByPage(Page, "ID in (select REF_ID from TAG_RELATION where REF_TABLE='BLOG_ARTICLE' and TAG_ID in (select ID from TAG where TAG_NAME='" + (tag ?? "").Replace("'", "''") + "'))", out count);
        }
        /// <summary>
        /// 获取所有的文章(带时间限制，不分页，应该根据需求来分页)
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllArticle(DateTime beginDate, DateTime endDate)
        {
            // The bounds go into the SQL as the current culture's default DateTime text, so the
            // database has to read that text as a time for the comparison to work.
            return SqlControl.GetDataTable("select * from BLOG_ARTICLE where ARTICLETIME>='" + beginDate + "' and ARTICLETIME<'" + endDate + "' order by ISTOP desc,ARTICLETIME desc,UPTIME desc");
        }
        /// <summary>
        /// 获取某年、某月或某日的文章数
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static int GetDateArticleNum(string date)
        {
            // Counts by matching the text of articletime with LIKE rather than by a time range.
            string where = null;
            if (!String.IsNullOrEmpty(date))
            {
                switch (date.Length)
                {
                    //年
                    case 4:
                        where = "articletime like '" + date.Replace("'", "''") + "%'";
                        break;
                    //月
                    case 6:
                        where = "articletime like '" + date.Substring(0, 4).Replace("'", "''") + "-" + Convert.ToInt32(date.Substring(4, 2)) + "-%' or articletime like '" + Convert.ToInt32(date.Substring(0, 4)) + "/" + Convert.ToInt32(date.Substring(4, 2)) + "/%'";
                        break;
                    //日  
                    case 8:
                        where = "articletime like '" + date.Substring(0, 4).Replace("'", "''") + "-" + Convert.ToInt32(date.Substring(4, 2)) + "-" + Convert.ToInt32(date.Substring(6, 2)) + " %' or articletime like '" + Convert.ToInt32(date.Substring(0, 4)) + "/" + Convert.ToInt32(date.Substring(4, 2)) + "/" + Convert.ToInt32(date.Substring(6, 2)) + " %'";
                        break;
                }
            }
            // A null or empty date, or any length other than 4, 6 or 8, returns 0 without
            // querying.
            if (where == null)
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(SqlControl.GetScalar("select count(*) from BLOG_ARTICLE where " + where));
            }
        }
        /// <summary>
        /// 获取所有的文章(带时间限制，分页)
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllArticle(int Page, DateTime beginDate, DateTime endDate, out int count)
        {
            return GetAllArticleByPage(Page, "ARTICLETIME>='" + beginDate + "' and ARTICLETIME<'" + endDate + "'", out count);
        }

        /// <summary>
        /// 分页查询带标签的文章
        /// </summary>
        /// <param name="page"></param>
        /// <param name="con"></param>
        /// <param name="pages"></param>
        /// <returns></returns>
        public static List<BLOG_ARTICLE> GetArticle(int page, string con, string order, out int pages)
        {
            // Reads one page of IDs, then loads each article again by ID, which runs two more
            // queries per row for the article and its comment count; the list keeps the page's row
            // order.
            List<BLOG_ARTICLE> list_article = new List<BLOG_ARTICLE>();
            int count = 0;
            DataTable dt = GetAllArticleByPage(page, con, order, out count);
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    list_article.Add(GetArticle(Convert.ToInt32(row["ID"])));
                }
            }
            // Ceiling division by PageSize: a count of 25 gives 25/10 = 2 with remainder 5, so 3
            // pages; no matching rows still reports 1 page.
            if (count < 1)
            {
                pages = 1;
            }
            else
            {
                int pageCount = count / PageSize;
                if (count % PageSize > 0)
                {
                    pageCount++;
                }
                pages = pageCount;
            }
            return list_article;
        }


        //浏览加1
        public static void ViewArticle(int ArticleID)
        {
            // Adds one inside the UPDATE itself, so the current count is never read first.
            SqlControl.NonQuery("update BLOG_ARTICLE set ARTICLEVIEWS=ARTICLEVIEWS+1 where ID='" + ArticleID + "'");
        }

        /// <summary>
        /// 获取文章的置顶字符串(简化文章列表的显示)
        /// </summary>
        /// <param name="top"></param>
        /// <returns></returns>
        public static string GetTopStr(int top)
        {
            // Returns the pinned label markup for any value above 0, otherwise an empty string.
            string topLabel = "";
            if (top > 0)
            {
                topLabel = "<span class=\"maketop\">[置顶]</span>";
            }
            return topLabel;
        }

        //获得文章浏览数
        public static int GetArticleViews(int id)
        {
            // Falls back to 0 whenever RegLib.IsNum rejects the scalar, for example when no row
            // has this ID.
            object obj = SqlControl.GetScalar("select ARTICLEVIEWS from BLOG_ARTICLE where ID='" + id + "'");
            if (RegLib.IsNum(obj))
            {
                return Convert.ToInt32(obj);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取某篇文章
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static BLOG_ARTICLE GetArticle(int ID)
        {
            // When no row, or more than one, matches, the fresh default object is returned with ID
            // 0, which callers can test.
            BLOG_ARTICLE article = new BLOG_ARTICLE();
            DataTable dt = SqlControl.GetDataTable("select * from BLOG_ARTICLE where ID='" + ID + "'");
            if (dt.Rows.Count == 1)
            {
                article.ID = ID;
                article.ARTICLETITLE = dt.Rows[0]["ARTICLETITLE"].ToString();
                article.ARTICLECONTENT = dt.Rows[0]["ARTICLECONTENT"].ToString();
                // Dates and numbers go through ToString and back, so parsing uses the current
                // culture.
                article.ARTICLETIME = Convert.ToDateTime(dt.Rows[0]["ARTICLETIME"].ToString());
                article.ARTICLEVIEWS = Convert.ToInt32(dt.Rows[0]["ARTICLEVIEWS"].ToString());
                article.ISTOP = Convert.ToInt32(dt.Rows[0]["ISTOP"].ToString());
                article.TYPEID = Convert.ToInt32(dt.Rows[0]["TYPEID"].ToString());
                article.Code = dt.Rows[0]["CODE"].ToString();
                // A separate count query; TAGS is not loaded.
                article.CommentNum = GetArticleCommentCount(ID);
                article.UPTIME = Convert.ToDateTime(dt.Rows[0]["UPTIME"]);
            }

            return article;
        }
        /// <summary>
        /// 获取上一篇文章
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static BLOG_ARTICLE GetUpArticle(int id)
        {
            BLOG_ARTICLE article = new BLOG_ARTICLE();
            // The previous article is the one with the largest ID below this one; limit 0,1 keeps
            // only the first row after sorting by ID descending.
            DataTable dt = SqlControl.GetDataTable("select * from BLOG_ARTICLE where ID<'" + id + "' order by ID desc limit 0,1");
            if (dt.Rows.Count == 1)
            {
                article.ID = Convert.ToInt32(dt.Rows[0]["ID"]);
                article.ARTICLETITLE = dt.Rows[0]["ARTICLETITLE"].ToString();
                article.ARTICLECONTENT = dt.Rows[0]["ARTICLECONTENT"].ToString();
                article.ARTICLETIME = Convert.ToDateTime(dt.Rows[0]["ARTICLETIME"].ToString());
                article.ARTICLEVIEWS = Convert.ToInt32(dt.Rows[0]["ARTICLEVIEWS"].ToString());
                article.ISTOP = Convert.ToInt32(dt.Rows[0]["ISTOP"].ToString());
                article.TYPEID = Convert.ToInt32(dt.Rows[0]["TYPEID"].ToString());
                article.Code = dt.Rows[0]["CODE"].ToString();
                article.CommentNum = GetArticleCommentCount(Convert.ToInt32(dt.Rows[0]["ID"]));
                article.UPTIME = Convert.ToDateTime(dt.Rows[0]["UPTIME"]);

            }
            return article;
        }

        /// <summary>
        /// 获取下一篇文章
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static BLOG_ARTICLE GetDownArticle(int id)
        {
            BLOG_ARTICLE article = new BLOG_ARTICLE();
            // No order by is given here, so the row returned is whichever the database yields
            // first among the higher IDs.
            DataTable dt = SqlControl.GetDataTable("select * from BLOG_ARTICLE where ID>'" + id + "' limit 0,1");
            if (dt.Rows.Count == 1)
            {
                article.ID = Convert.ToInt32(dt.Rows[0]["ID"]);
                article.ARTICLETITLE = dt.Rows[0]["ARTICLETITLE"].ToString();
                article.ARTICLECONTENT = dt.Rows[0]["ARTICLECONTENT"].ToString();
                article.ARTICLETIME = Convert.ToDateTime(dt.Rows[0]["ARTICLETIME"].ToString());
                article.ARTICLEVIEWS = Convert.ToInt32(dt.Rows[0]["ARTICLEVIEWS"].ToString());
                article.ISTOP = Convert.ToInt32(dt.Rows[0]["ISTOP"].ToString());
                article.TYPEID = Convert.ToInt32(dt.Rows[0]["TYPEID"].ToString());
                article.Code = dt.Rows[0]["CODE"].ToString();
                article.CommentNum = GetArticleCommentCount(Convert.ToInt32(dt.Rows[0]["ID"]));
                article.UPTIME = Convert.ToDateTime(dt.Rows[0]["UPTIME"]);

            }
            return article;
        }

        /// <summary>
        /// 删除文章
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static string DelArticle(int ID)
        {
            // Comments and tag links are removed before the article row; "1" is returned without
            // checking any result.
            BLOG_ARTICLE_COMMENT.DelArticleComment(ID);
            TagHelper.DeleteTagRelation("BLOG_ARTICLE", ID);
            SqlControl.NonQuery("delete from BLOG_ARTICLE where ID='" + ID + "'");
            return "1";
        }
        /// <summary>
        /// 删除某类别的文章
        /// </summary>
        /// <param name="TypeID"></param>
        /// <returns></returns>
        public static string DelTypeArticle(int TypeID)
        {
            // Each article is deleted through DelArticle so that its comments and tag links go
            // with it.
            string sql = "select id from BLOG_ARTICLE where TYPEID='" + TypeID + "'";
            DataTable dt = SqlControl.GetDataTable(sql);
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    DelArticle(Convert.ToInt32(row["ID"]));
                }
            }
            return "1";
        }



        /// <summary>
        /// 添加文章(传入的参数都要先经过服务端验证)
        /// </summary>
        /// <returns></returns>
        public static string AddArticle(BLOG_ARTICLE article)
        {
            // Returns a message for the first missing field, in the order type, title, content; a
            // null title or content throws on Length.
            if (article.TYPEID < 1)
                return "请选择文章分类";
            else
                if (article.ARTICLETITLE.Length < 1)
                    return "请输入文章标题";
                else
                    if (article.ARTICLECONTENT.Length < 1)
                        return "请输入文章内容";

            String sql = "";
            int ArticleID = 0;

            // A positive ID updates that row and leaves CODE, ARTICLETIME and ARTICLEVIEWS
            // unchanged; otherwise a new ID comes from SqlControl.GetPrimaryKeyValue and a row is
            // inserted.
            if (article.ID > 0)
            {
                sql = "update BLOG_ARTICLE set TYPEID='" + article.TYPEID + "',ARTICLETITLE=@title,";
                sql += "ARTICLECONTENT=@content,";
                sql += "UPTIME='" + article.UPTIME + "'";
                //修改时间
                sql += ",ISTOP='" + article.ISTOP + "'";
                sql += " where ID='" + article.ID + "'";
                ArticleID = article.ID;
            }
            else
            {
                ArticleID = SqlControl.GetPrimaryKeyValue("BLOG_ARTICLE");
                sql = "insert into BLOG_ARTICLE(ID,TYPEID,CODE,ARTICLETITLE,ARTICLEVIEWS,ARTICLECONTENT,ARTICLETIME,UPTIME,ISTOP) values (";
                // CODE is the MD5 of a new GUID, the current time and the title, so every insert
                // gets a different value.
                sql += "'" + ArticleID + "','" + article.TYPEID + "','" + Security.MD5(Guid.NewGuid().ToString() + DateTime.Now.ToString() + article.ARTICLETITLE) + "'";
                sql += ",@title,'" + article.ARTICLEVIEWS + "',@content,";//发表时间主要用于排序 这里的时间改变 可用于推荐、控制文章顺序
                sql += "'" + article.ARTICLETIME + "','" + article.UPTIME + "'";//发表时间 修改时间
                sql += ",'" + article.ISTOP + "'";//文章是否置顶
                sql += ")";
            }
            // Only title and content are sent as parameters (@title and @content); the other
            // values are already written into the SQL text.
            DBParameter[] param ={
                                 new DBParameter(System.Data.DbType.String, "title", article.ARTICLETITLE),                                 
                                new DBParameter(System.Data.DbType.String, "content", article.ARTICLECONTENT)
                             };
            SqlControl.NonQuery(sql, param);

            // Full-width commas are turned into ASCII commas before splitting; an empty TAGS gives
            // an array holding one empty string.
            TagHelper.AddTag(article.TAGS.Replace("，", ",").Split(','), "BLOG_ARTICLE", ArticleID);

            return "1";
        }




        /// <summary>
        /// 获取文章的评论数
        /// </summary>
        /// <param name="ArticleID"></param>
        /// <returns></returns>
        public static int GetArticleCommentCount(int ArticleID)
        {
            // The comment table links to its article through COMMENTAID.
            string sql = "select count(id) from BLOG_ARTICLE_COMMENT where COMMENTAID='" + ArticleID + "'";
            return Convert.ToInt32(SqlControl.GetScalar(sql));
        }




        /// <summary>
        /// 获取文章标签的链接
        /// </summary>
        /// <param name="ArticleID"></param>
        /// <returns></returns>
        public static string GetArticleTagLink(int ArticleID)
        {
            string result = "";
            //从标签表中查询与该文章相关的标签
            string[] ArticletagList = TagHelper.getTags("BLOG_ARTICLE", ArticleID);
            if (ArticletagList.Length > 0)
            {
                for (int i = 0; i < ArticletagList.Length; i++)
                {
                    // Each tag becomes a link to its tag page, followed by a full-width comma.
                    result += "<a href=\"" + Utils.GetUrl("Tag", ArticletagList[i]) + "\" target=\"_blank\">" + ArticletagList[i] + "</a>，";
                }
                if (result.Length > 1)
                {
                    // Removes the final full-width comma, which is a single character.
                    result = result.Substring(0, result.Length - 1);
                }
            }
            return result;
        }
        /// <summary>
        /// 获取前N标签
        /// </summary>
        /// <param name="top"></param>
        /// <returns></returns>
        public static string GetTopArticleTagLink(int top)
        {
            string result = "";
            DataTable dt = TagHelper.getTagsDataTable("BLOG_ARTICLE");
            if (dt.Rows.Count > 0)
            {
                // Shows at most top tags, or fewer when there are fewer rows; a top of 0 or less
                // yields an empty string.
                int tagCount = top;
                if (dt.Rows.Count < tagCount)
                {
                    tagCount = dt.Rows.Count;
                }
                for (int i = 0; i < tagCount; i++)
                {
                    // Each link shows the tag name with TAG_COUNT in parentheses and is followed
                    // by a space, in the order the rows come back.
                    result += "<a href=\"" + Utils.GetUrl("Tag", dt.Rows[i]["TAG_NAME"].ToString()) + "\" target=\"_blank\">" + dt.Rows[i]["TAG_NAME"] + "(" + dt.Rows[i]["TAG_COUNT"] + ")</a> ";
                }
                if (result.Length > 1)
                {
                    // Drops the trailing space after the last link.
                    result = result.Substring(0, result.Length - 1);
                }

            }

            return result;
        }

        /// <summary>
        /// 获取文章类别名称
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetArticleTypeName(int id)
        {
            string result = "";
            // An id of 0 or below returns an empty string without looking up the type.
            if (id > 0)
            {
                BLOG_ARTICLE_TYPE ArticleType = BLOG_ARTICLE_TYPE.GetType(id);
                // The note is attribute-encoded for the title and the name HTML-encoded for the
                // link text; the link points to page 1 of that category.
                result = "<a href=\"" + Common.Utils.RelativeWebRoot + "/Category/" + ArticleType.ID + "/1.aspx\" title=\"" + HttpUtility.HtmlAttributeEncode(ArticleType.TYPENOTE) + "\">" + HttpUtility.HtmlEncode(ArticleType.TYPENAME) + "</a>";
            }
            return result;
        }
    }
}
