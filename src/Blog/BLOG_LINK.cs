/*
 * Stores and loads blog links in the BLOG_LINK table through SqlControl. Lists are sorted by
 * LINKORDER descending, then title ascending, and can be filtered by STATE; the object lists load
 * each row again by ID through GetLink. AddLink checks lengths, rejects a title or URL that
 * another row already uses, then updates when ID is positive or inserts otherwise, returning "1"
 * or a message.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;


namespace BraneLio.Blog
{
    /// <summary>
    /// 链接
    /// </summary>
    public class BLOG_LINK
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

        private string _linktitle = "";//标题
        /// <summary>
        /// 链接标题
        /// </summary>
        public string LINKTITLE
        {
            get { return _linktitle; }
            set { _linktitle = value; }
        }

        private string _linkurl = "";//链接地址
        /// <summary>
        /// 链接地址
        /// </summary>
        public string LINKURL
        {
            get { return _linkurl; }
            set { _linkurl = value; }
        }

        private string _linklogo = "";//logo图片地址
        /// <summary>
        /// logo图片地址
        /// </summary>
        public string LINKLOGO
        {
            get { return _linklogo; }
            set { _linklogo = value; }
        }

        private string _linknote = "";//链接说明
        /// <summary>
        /// 链接说明
        /// </summary>
        public string LINKNOTE
        {
            get { return _linknote; }
            set { _linknote = value; }
        }

        /// <summary>
        /// Higher values list first; with orders 5, 5, 1 and titles "B", "A", the listing is A(5),
        /// B(5), then the link with order 1.
        /// </summary>
        private int _linkorder = 0;//链接排序
        /// <summary>
        /// 链接排序
        /// </summary>
        public int LINKORDER
        {
            get { return _linkorder; }
            set { _linkorder = value; }
        }


        /// <summary>
        /// Used only as a filter key by the state overloads and written back unchanged by AddLink.
        /// </summary>
        private int _state = 0;//启用标志
        /// <summary>
        /// 启用标志
        /// </summary>
        public int State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// 获取全部链接列表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllLink()
        {            
            return SqlControl.GetDataTable("select * from BLOG_LINK order by LINKORDER desc,LINKTITLE asc");
        }

        /// <summary>
        /// 获取所有的链接对象
        /// </summary>
        /// <returns></returns>
        public static List<BLOG_LINK> GetUseLink()
        {
            // Despite its name, this overload returns every link regardless of State.
            List<BLOG_LINK> llist = new List<BLOG_LINK>();
            foreach (DataRow row in GetAllLink().Rows)
            {
                llist.Add(BLOG_LINK.GetLink(Convert.ToInt32(row["ID"])));
            }
            return llist;
        }

        /// <summary>
        /// 获取指定状态的链接列表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllLink(int state)
        {
            // Same ordering as GetAllLink(), limited to rows whose STATE equals the argument.
            return SqlControl.GetDataTable("select * from BLOG_LINK where state='"+state+"' order by LINKORDER desc,LINKTITLE asc");
        }

        /// <summary>
        /// 获取指定状态的链接对象
        /// </summary>
        /// <returns></returns>
        public static List<BLOG_LINK> GetUseLink(int state)
        {
            List<BLOG_LINK> llist = new List<BLOG_LINK>();
            foreach (DataRow row in GetAllLink(state).Rows)
            {
                // A row deleted between the two queries adds a blank link with ID 0.
                llist.Add(BLOG_LINK.GetLink(Convert.ToInt32(row["ID"])));
            }
            return llist;
        }

        /// <summary>
        /// 添加链接
        /// </summary>
        /// <param name="link"></param>
        public static string AddLink(BLOG_LINK link)
        {
            // Lengths are not trimmed, so two spaces pass as a title.
            if (link.LINKTITLE.Length < 2)
            {
                return "链接标题不能少于2个字符";
            }
            if (link.LINKURL.Length < 5)
            {
                return "链接URL不能少于5个字符";
            }
            // A quote in the title or URL is doubled so the literal still compares correctly; the
            // parentheses keep the ID condition added below applying to both alternatives.
            string sql = "select count(id) from BLOG_LINK where (LINKTITLE='" + link.LINKTITLE.Replace("'", "''") + "' or LINKURL='" + link.LINKURL.Replace("'", "''") + "')";
            //如果是修改，检查时不检查本身
            if (link.ID > 0)
            {
                // On edit the link's own row is excluded, so saving it with an unchanged title or
                // URL does not count as a duplicate.
                sql = sql + " and ID<>'" + link.ID + "'";
            }
            // Any match at all, whether by title or by URL, rejects the save before anything is
            // written.
            if (Convert.ToInt32(SqlControl.GetScalar(sql)) > 0)
            {
                return "该链接标题或URL已经存在";
            }

            if (link.ID > 0)//修改
            {
                // STATE and LINKORDER are concatenated, while the four text fields go through
                // parameters.
                sql = "update BLOG_LINK set STATE='" + link.State + "',LINKTITLE=@title,LINKLOGO=@logo,LINKURL=@url,LINKNOTE=@note,LINKORDER='" + link.LINKORDER + "' where ID='" + link.ID + "'";
            }
            else//新增
            {
                sql = "insert into BLOG_LINK(LINKTITLE,LINKURL,LINKNOTE,LINKORDER,LINKLOGO,STATE) values (@title,@url,@note,'" + link.LINKORDER + "',@logo,'" + link.State + "')";
            }
            // Names must match @title, @note, @url and @logo, which both statements use.
            DBParameter[] pms = new DBParameter[4];
            pms[0] = new DBParameter(DbType.String, "title", link.LINKTITLE);
            pms[1] = new DBParameter(DbType.String, "note", link.LINKNOTE);
            pms[2] = new DBParameter(DbType.String, "url", link.LINKURL);
            pms[3] = new DBParameter(DbType.String, "logo", link.LINKLOGO);
            SqlControl.NonQuery(sql, pms);
            return "1";
        }

        /// <summary>
        /// 获取链接对象
        /// </summary>
        /// <param name="ID"></param>
        public static BLOG_LINK GetLink(int ID)
        {
            BLOG_LINK link = new BLOG_LINK();
            DataTable dt = SqlControl.GetDataTable("select * from BLOG_LINK where ID='" + ID + "'");
            // Stays blank (ID 0, empty strings) unless exactly one row matches.
            if (dt.Rows.Count == 1)
            {
                link.ID = ID;
                link.LINKTITLE = dt.Rows[0]["LINKTITLE"].ToString();
                link.LINKNOTE = dt.Rows[0]["LINKNOTE"].ToString();
                // Converted through ToString, so a null column becomes "" and Convert.ToInt32
                // throws FormatException.
                link.LINKORDER = Convert.ToInt32(dt.Rows[0]["LINKORDER"].ToString());
                link.LINKURL = dt.Rows[0]["LINKURL"].ToString();
                link.LINKLOGO = dt.Rows[0]["LINKLOGO"].ToString();
                link.State = Convert.ToInt32(dt.Rows[0]["STATE"]);
            }
            return link;
        }

        /// <summary>
        /// 删除链接
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static string DelLink(int ID)
        {
            // Returns "1" whether or not a row matched.
            SqlControl.NonQuery("delete from BLOG_LINK where ID='" + ID + "'");
            return "1";
        }
    }
}
