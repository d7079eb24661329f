/*
 * Models a short quotation post in the Qutations table and handles saving, loading, paging,
 * searching and deleting it, with its comments handled through NoteComment. Save validates and
 * then inserts or updates depending on ID. The static readers map DataRow columns into new
 * instances, and only GetPost(int) and the pages overload also fill CommentNum. AddFromQQ imports
 * the newest entry from each configured number's feed through ArtTags.LoadRSS, storing the feed
 * item id in FromIP so the same entry is not inserted twice. QutationConfig's timer handler drives
 * that import.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BraneLio.Blog
{
    public class Qutations
    {
        private int id = 0;
        public int ID
        {
            get { return id; }
            set { id = value; }
        }
        private string pretitle = "";
        public string PreTitle
        {
            get { return pretitle; }
            set { pretitle = value; }
        }
        private string precolor = "";
        public string PreColor
        {
            get { return precolor; }
            set { precolor = value; }
        }
        private string content = "";
        public string Content
        {
            get { return content; }
            set { content = value; }
        }
        /// <summary>
        /// For imported entries this holds the feed item id, which AddFromQQ looks up to avoid
        /// inserting duplicates.
        /// </summary>
        private string fromip = "";
        public string FromIP
        {
            get { return fromip; }
            set { fromip = value; }
        }
        private string fromexplor = "";
        public string FromExplor
        {
            get { return fromexplor; }
            set { fromexplor = value; }
        }
        private DateTime fromtime = DateTime.Now;
        public DateTime FromTime
        {
            get { return fromtime; }
            set { fromtime = value; }
        }
        private int issuper = 0;
        public int IsSuper
        {
            get { return issuper; }
            set { issuper = value; }
        }
        /// <summary>
        /// Not a table column. It is filled from NoteComment.GetQutationsCommentNum only by
        /// GetPost(int) and the pages overload of GetQutations; the other readers leave it at 0.
        /// </summary>
        private int commentnum = 0;
        public int CommentNum
        {
            get { return commentnum; }
            set { commentnum = value; }
        }
        private List<NoteComment> comments = new List<NoteComment>();
        public List<NoteComment> Comments
        {
            get { return comments; }
            set { comments = value; }
        }
        #region 类方法
        /// <summary>
        /// Returns a message string if PreTitle or Content is null or empty; otherwise it runs the
        /// statement and returns "1".
        /// </summary>
        public string Save()
        {
            if (string.IsNullOrEmpty(this.PreTitle))
                return "请输入前置词";
            if (string.IsNullOrEmpty(this.Content))
                return "请输入内容";
            string sql = "";
            if (this.ID > 0)
            {
                // An update rewrites only PreTitle, PreColor, Content and IsSuper, so FromIP,
                // FromExplor and FromTime keep their stored values.
                sql = "update Qutations set PreTitle=@pretitle,PreColor=@precolor,Content=@content,issuper='"+this.IsSuper+"' where ID='" + this.ID + "'";
            }
            else
            {
                // FromTime is embedded through ToString in the current culture, so the text the
                // database receives depends on the server's regional settings.
                sql = "insert into Qutations(PreTitle,PreColor,Content,FromIP,FromExplor,FromTime,ISSUPER) values (@pretitle,@precolor,@content,@fromip,@fromexplor,'" + this.FromTime + "','"+this.IsSuper+"')";
            }
            DBParameter[] param ={
                                      new DBParameter(DbType.String, "pretitle", this.PreTitle),
                                      new DBParameter(DbType.String, "content", this.Content),
                                      new DBParameter(DbType.String, "precolor", this.PreColor),
                                      new DBParameter(DbType.String, "fromip", this.FromIP),
                                      new DBParameter(DbType.String, "fromexplor", this.FromExplor)
                                  };
            SqlControl.NonQuery(sql, param);
            return "1";
        }
        static public DataTable GetPost()
        {
            // Returns the raw table of all rows, newest FromTime first, with no paging and no
            // mapping into objects.
            return SqlControl.GetDataTable("select * from Qutations order by fromtime desc");
        }
        /// <summary>
        /// Returns a default instance with ID 0 and empty strings when the id matches no row, so
        /// callers can test ID &gt; 0 to detect a miss.
        /// </summary>
        static public Qutations GetPost(int id)
        {
            DataTable dt = SqlControl.GetDataTable("select * from Qutations where id='" + id + "'");
            Qutations qu = new Qutations();
            if (dt.Rows.Count == 1)
            {
                qu.ID = Convert.ToInt32(dt.Rows[0]["id"]);
                qu.PreTitle = dt.Rows[0]["PreTitle"].ToString();
                qu.PreColor = dt.Rows[0]["PreColor"].ToString();
                qu.Content = dt.Rows[0]["Content"].ToString();
                qu.FromExplor = dt.Rows[0]["FromExplor"].ToString();
                qu.FromIP = dt.Rows[0]["FromIP"].ToString();
                qu.IsSuper = Convert.ToInt32(dt.Rows[0]["IsSuper"]);
                qu.FromTime = Convert.ToDateTime(dt.Rows[0]["FromTime"]);
                qu.CommentNum = Convert.ToInt32(NoteComment.GetQutationsCommentNum(id));
            }
            return qu;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        static public void Delete(int id)
        {
            // Comments are deleted first so that no QutationsComment row is left pointing at the
            // removed id.
            SqlControl.NonQuery("delete from QutationsComment where nid='" + id + "'");
            SqlControl.NonQuery("delete from Qutations where id='" + id + "'");
        }
        /// <summary>
        /// key is matched as a substring. A null or empty key lists every row, newest id first,
        /// with count set to the total row count.
        /// </summary>
        static public List<Qutations> GetQutations(int pageindex, int pagesize, out int count, string key)
        {
            string strCom = "select * from Qutations ";
            DataTable dt = new DataTable();
            if (!string.IsNullOrEmpty(key))
            {
                // The single @key parameter, wrapped in % on both sides, is reused for all four
                // columns; for example, key "ab" matches "xaby" in any of them. This branch adds
                // no order clause.
                strCom = strCom + " where pretitle like @key or Content like @key or FromIP like @key or FromExplor like @key";
                DBParameter[] param ={
                                         new DBParameter(DbType.String,"key","%" + key + "%")
                                     };
                dt = SqlControl.GetDataTableByPage(strCom, pageindex, pagesize, out count, param);
            }
            else
            {
                strCom = strCom + " order by id desc";
                dt = SqlControl.GetDataTableByPage(strCom, pageindex, pagesize, out count);
            }
            List<Qutations> list = new List<Qutations>();
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    Qutations qu = new Qutations();
                    qu.ID = Convert.ToInt32(dr["id"]);
                    qu.PreTitle = dr["PreTitle"].ToString();
                    qu.PreColor = dr["PreColor"].ToString();
                    qu.Content = dr["Content"].ToString();
                    qu.FromExplor = dr["FromExplor"].ToString();
                    qu.FromIP = dr["FromIP"].ToString();
                    qu.IsSuper = Convert.ToInt32(dr["IsSuper"]);
                    qu.FromTime = Convert.ToDateTime(dr["FromTime"]);
                    list.Add(qu);
                }
            }
            return list;
        }
        /// <summary>
        /// pages receives the number of pages rather than the row total, computed from the count
        /// returned by the paging helper.
        /// </summary>
        static public List<Qutations> GetQutations(int pageindex, int pagesize, out int pages)
        {
            string strCom = "select * from Qutations order by id desc";
            int count = 0;
            DataTable dt = SqlControl.GetDataTableByPage(strCom, pageindex, pagesize, out count);
            // Rounds up: 23 rows at 10 per page give 2 from the division, plus 1 for the
            // remainder, so 3 pages. A pagesize of 0 throws DivideByZeroException here.
            pages = count / pagesize;
            if (count % pagesize > 0)
            {
                pages = pages + 1;
            }
            List<Qutations> list = new List<Qutations>();
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    Qutations qu = new Qutations();
                    qu.ID = Convert.ToInt32(dr["id"]);
                    qu.PreTitle = dr["PreTitle"].ToString();
                    qu.PreColor = dr["PreColor"].ToString();
                    qu.Content = dr["Content"].ToString();
                    qu.FromExplor = dr["FromExplor"].ToString();
                    qu.FromIP = dr["FromIP"].ToString();
                    qu.IsSuper = Convert.ToInt32(dr["IsSuper"]);
                    qu.FromTime = Convert.ToDateTime(dr["FromTime"]);
                    // One extra count query runs for each row to fill CommentNum.
                    qu.CommentNum = NoteComment .GetQutationsCommentNum(Convert.ToInt32(dr["id"]));
                    list.Add(qu);
                }
            }
            return list;
        }
        #endregion
        #region QQ签名档相关
        /// <summary>
        /// Reads the QQ setting and splits it into numbers. For each number it fetches the newest
        /// feed item and inserts it as a new quotation only if no stored row has that item id in
        /// FromIP.
        /// </summary>
        static public void AddFromQQ()
        {
            QutationConfig conf = QutationConfig.GetConfig();
            if (!string.IsNullOrEmpty(conf.QQ))
            {
                // Full-width commas are turned into ASCII commas first so either separator splits
                // the list. Blank entries from doubled commas are still fetched.
                string qqList = conf.QQ.Replace("，",",");
                string[] qqNumbers = qqList.Split(',');
                foreach (string qqNumber in qqNumbers)
                {
                    string strUrl = "http://taotao.qq.com/v1/qz_first/firstxml?uin=" + qqNumber;
                    ArtTags subArtTags;
                    subArtTags = ArtTags.LoadRSS(strUrl);
                    // LoadRSS leaves id null when the fetch or parse fails, so such numbers are
                    // skipped without an error.
                    if (!string.IsNullOrEmpty(subArtTags.id))
                    {
                        // Single quotes are doubled before the id goes into the query text.
                        object obj = SqlControl.GetScalar("select count(id) from Qutations where fromip='" + subArtTags.id.Replace("'", "''") + "'");
                        if (Convert.ToInt32(obj) < 1)
                        {
                            Qutations qu = new Qutations();
                            qu.PreTitle = "QQ";
                            qu.PreColor = "#800000";
                            qu.FromIP = subArtTags.id;
                            qu.FromExplor = "QQ签名";
                            qu.Content = subArtTags.title;
                            // A null pubDate becomes DateTime.MinValue, while text that cannot be
                            // parsed throws FormatException out of the whole import loop.
                            qu.FromTime = Convert.ToDateTime(subArtTags.pubDate);
                            // Save's return value is not checked. An item with an empty title
                            // fails validation and is not stored, so it is fetched and checked
                            // again on the next run.
                            qu.Save();
                        }
                    }
                }
            }
        }
        #endregion
    }
}
