/*
 * Maps rows of the BLOG_ARTICLE_TYPE table to objects and back through SqlControl; the rows form a
 * category tree linked through PREID. Reads go through GetType, which fills one object from one
 * row and adds a live article count. GetUseType and GetTreeType build on GetType: they list the
 * ids of one level and load each of them. GetTreeType recurses through HasChileType to flatten the
 * tree into an indented list for display. AddType and DelType write the table and return "1" on
 * success or a message string for the user on failure.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using BraneLio.Common;
namespace BraneLio.Blog
{
	/// <summary>
	/// BLOG_ARTICLE_TYPE 对象实体.
	/// </summary>
    public class BLOG_ARTICLE_TYPE
    {
        /// <summary>
        /// The fields start at 0 and empty strings. GetType leaves them that way when no single row
        /// matches, so ID 0 marks a category that was not found.
        /// </summary>
        int _id  = 0;
        string _typecode = "";
        string _typename = "";
        int _typeorder  = 0;
        string _typenote = "";
        int _articlenum = 0;
        /// <summary>
        /// Parent category id. 0 means a top-level category, which the table may store as 0 or as
        /// null.
        /// </summary>
        int _preid = 0;


        #region 属性

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string TYPECODE
        {
            get { return _typecode; }
            set { _typecode = value; }
        }
        public string TYPENAME
        {
            get { return _typename; }
            set { _typename = value; }
        }
        public int TYPEORDER
        {
            get { return _typeorder; }
            set { _typeorder = value; }
        }
        public string TYPENOTE
        {
            get { return _typenote; }
            set { _typenote = value; }
        }
        /// <summary>
        /// Not read from a column of this table: GetType fills it by counting BLOG_ARTICLE rows
        /// whose TYPEID is this id.
        /// </summary>
        public int ArticleNum
        {
            get { return _articlenum; }
            set { _articlenum = value; }
        }
        public int PreID
        {
            get { return _preid; }
            set { _preid = value; }
        }
        
		#endregion

        #region

        /// <summary>
        /// 是否存在子表
        /// </summary>
        /// <returns></returns>
        public static bool HasChileType(int id)
        {
            // Counts the rows whose preid equals the id. Any count above zero means the category
            // has children.
            if (Convert.ToInt32(SqlControl.GetScalar("select count(ID) from BLOG_ARTICLE_TYPE where preid='" + id + "'")) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取所有栏目
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllType()
        {
            // Every category in one flat list sorted by TYPEORDER, with no regard to parents.
            return SqlControl.GetDataTable("select * from BLOG_ARTICLE_TYPE order by TYPEORDER");
        }

        /// <summary>
        /// Returns the rows of one level. A preID of 0 selects the top level and matches both null
        /// and 0 in preid. Any other value selects the direct children of that id.
        /// </summary>
        public static DataTable GetAllType(int preID)
        {
            string sql = "select * from BLOG_ARTICLE_TYPE ";
            if (preID != 0)
            {
                sql += " where preid='" + preID + "'";
            }
            else
            {
                sql += " where preid is null or preid=0";
            }
            sql += " order by TYPEORDER";
            return SqlControl.GetDataTable(sql);
        }


        /// <summary>
        /// 获取文章类型列表
        /// </summary>
        /// <returns></returns>
        public static List<BLOG_ARTICLE_TYPE> GetUseType()
        {
            // Only the ids are taken from the table. Each entry is reloaded by GetType, which
            // costs one select and one article count per category.
            List<BLOG_ARTICLE_TYPE> lstTypes = new List<BLOG_ARTICLE_TYPE>();
            DataTable dt = GetAllType();
            foreach (DataRow dr in dt.Rows)
            {
                BLOG_ARTICLE_TYPE type = GetType(Convert.ToInt32(dr["ID"]));
                lstTypes.Add(type);
            }
            return lstTypes;
        }

        /// <summary>
        /// Same as GetUseType() but limited to the children of preid, or to the top level when
        /// preid is 0.
        /// </summary>
        public static List<BLOG_ARTICLE_TYPE> GetUseType(int preid)
        {
            List<BLOG_ARTICLE_TYPE> lstTypes = new List<BLOG_ARTICLE_TYPE>();
            DataTable dt = GetAllType(preid);
            foreach (DataRow dr in dt.Rows)
            {
                BLOG_ARTICLE_TYPE type = GetType(Convert.ToInt32(dr["ID"]));
                lstTypes.Add(type);
            }
            return lstTypes;
        }


        /// <summary>
        /// 获取栏目
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static BLOG_ARTICLE_TYPE GetType(int ID)
        {
            // When there is not exactly one matching row, the default object with ID 0 is
            // returned; the result is never null.
            BLOG_ARTICLE_TYPE type = new BLOG_ARTICLE_TYPE();
            DataTable dt = SqlControl.GetDataTable("select * from BLOG_ARTICLE_TYPE where ID='" + ID + "'");
            if (dt.Rows.Count == 1)
            {
                type.ID = ID;
                type.TYPECODE = dt.Rows[0]["TYPECODE"].ToString();
                type.TYPENAME = dt.Rows[0]["TYPENAME"].ToString();
                type.TYPEORDER = Convert.ToInt32(dt.Rows[0]["TYPEORDER"].ToString());
                type.TYPENOTE = dt.Rows[0]["TYPENOTE"].ToString();
                type.ArticleNum = GetTypeArticleCount(ID);
                // PreID falls back to 0 when the column is null, DBNull or empty, so top-level
                // rows read as 0 however they are stored.
                type.PreID = dt.Rows[0]["PREID"] == null || dt.Rows[0]["PREID"] == DBNull.Value || string.IsNullOrEmpty(dt.Rows[0]["preid"].ToString()) ? 0 : Convert.ToInt32(dt.Rows[0]["preid"]);
            }
            return type;
        }

        /// <summary>
        /// 获取栏目
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static BLOG_ARTICLE_TYPE GetType(string code)
        {
            BLOG_ARTICLE_TYPE type = new BLOG_ARTICLE_TYPE();
            // Quotes in the code are doubled so the literal stays closed, and a null code is
            // searched as an empty string.
            DataTable dt = SqlControl.GetDataTable("select * from BLOG_ARTICLE_TYPE where TYPECODE='" + ("" + code).Replace("'", "''") + "'");
            if (dt.Rows.Count == 1)
            {
                type.ID = Convert.ToInt32(dt.Rows[0]["ID"]);
                // TYPECODE is set from the argument rather than from the row, so it keeps the
                // caller's spelling.
                type.TYPECODE = code;
                type.TYPENAME = dt.Rows[0]["TYPENAME"].ToString();
                type.TYPEORDER = Convert.ToInt32(dt.Rows[0]["TYPEORDER"].ToString());
                type.TYPENOTE = dt.Rows[0]["TYPENOTE"].ToString();
                type.ArticleNum = GetTypeArticleCount(Convert.ToInt32(dt.Rows[0]["ID"]));
                type.PreID = dt.Rows[0]["PREID"] == null || dt.Rows[0]["PREID"] == DBNull.Value || string.IsNullOrEmpty(dt.Rows[0]["preid"].ToString()) ? 0 : Convert.ToInt32(dt.Rows[0]["preid"]);
            }
            return type;
        }

        /// <summary>
        /// 删除栏目
        /// </summary>
        /// <param name="ID"></param>
        public static string DelType(int ID)
        {
            // Deletion is refused while any article uses the category, then while any category
            // names it as parent. Only when both counts are 0 is the row deleted and "1" returned.
            if (Convert.ToInt32(SqlControl.GetScalar("select count(ID) from BLOG_ARTICLE where TYPEID='" + ID + "'")) > 0)
            {
                return "该分类下还有文章，不可删除";
            }
            if (Convert.ToInt32(SqlControl.GetScalar("select count(ID) from BLOG_ARTICLE_TYPE where preid='" + ID + "'")) > 0)
            {
                return "该分类下还有子分类，不可删除";
            }
            SqlControl.NonQuery("delete from BLOG_ARTICLE_TYPE where ID='" + ID + "'");
            return "1";
        }

        //编辑栏目
        public static string AddType(BLOG_ARTICLE_TYPE type)
        {
            // Adds a row when type.ID is 0 or less and updates otherwise. A name equal to the
            // empty string is refused before any query.
            if (type.TYPENAME == "")
            {
                return "请输入分类名称";
            }
            // A name or code shared with any other row is rejected. On update the row's own id is
            // excluded, so saving it unchanged passes.
            string strSql = "select count(id) from BLOG_ARTICLE_TYPE where (TYPENAME='" + ("" + type.TYPENAME).Replace("'", "''") + "' or TYPECODE='" + ("" + type.TYPECODE).Replace("'", "''") + "')";
            if (type.ID > 0)
            {
                strSql += " and ID<>'" + type.ID + "'";
            }
            if (Convert.ToInt32(SqlControl.GetScalar(strSql)) > 0)
            {
                return "该分类代码或名称已经存在";
            }
            if (type.ID > 0)
            {
                // A category cannot be its own parent, nor the child of one of its descendants.
                if (type.ID == type.PreID)
                {
                    return "自己的上级分类不能是自己";
                }
                // Walks up from the new parent through stored PreIDs until it reaches 0; GetType
                // gives PreID 0 for a missing id, which also ends the walk. Example: moving 2
                // under 5, where 5's parent is 3 and 3's parent is 2, reaches pid 2 and is
                // refused.
                for (int pid = type.PreID; pid > 0; pid = GetType(pid).PreID)
                {
                    if (pid == type.ID)
                    {
                        return "上级分类不能是自己的下级分类";
                    }
                }
                // TYPEORDER, PreID and ID are written as quoted literals. The three text columns
                // go through the parameters below, which the update and the insert share.
                strSql = "update BLOG_ARTICLE_TYPE set TYPECODE=@TYPECODE,TYPENAME=@TYPENAME,TYPENOTE=@TYPENOTE,TYPEORDER='" + type.TYPEORDER + "',preid='" + type.PreID + "' where ID='" + type.ID + "'";
            }
            else
            {
                strSql = "insert into BLOG_ARTICLE_TYPE(TYPECODE,TYPENAME,TYPEORDER,TYPENOTE,PREID) values (@TYPECODE,@TYPENAME,'" + type.TYPEORDER + "',@TYPENOTE,'" + type.PreID + "')";
            }
            DBParameter[] parameters ={ 
                                         new DBParameter(DbType.String, "TYPECODE", type.TYPECODE), 
                                         new DBParameter(DbType.String, "TYPENAME", type.TYPENAME), 
                                         new DBParameter(DbType.String, "TYPENOTE", type.TYPENOTE) 
                                       };
            SqlControl.NonQuery(strSql, parameters);
            return "1";
        }

        /// <summary>
        /// 获取栏目下文章数量
        /// </summary>
        /// <param name="TypeID"></param>
        /// <returns></returns>
        public static int GetTypeArticleCount(int TypeID)
        {
            // Counts only the articles filed directly under this id. Articles in child categories
            // are not included.
            string sql = "select count(*) from BLOG_ARTICLE where typeid='" + TypeID + "'";
            return Convert.ToInt32(SqlControl.GetScalar(sql));
        }




        /// <summary>
        /// 获取树型结构分类
        /// </summary>
        /// <param name="level"></param>
        /// <param name="padding"></param>
        /// <returns></returns>
        public static List<BLOG_ARTICLE_TYPE> GetTreeType(int preid, int level, string padding)
        {
            // Builds the tree depth-first, so each category is followed at once by its whole
            // subtree. Level n gets padding-left of n-1 em, so level 3 gives 2em. Levels above 1
            // also get the padding prefix.
            List<BLOG_ARTICLE_TYPE> lstTypes = GetUseType(preid);
            List<BLOG_ARTICLE_TYPE> treeTypes = new List<BLOG_ARTICLE_TYPE>();

            foreach (BLOG_ARTICLE_TYPE type in lstTypes)
            {

                // New objects are returned, and TYPENAME holds HTML markup around the encoded name.
                // TYPEORDER, TYPENOTE and PreID stay at their defaults.
                BLOG_ARTICLE_TYPE treeType = new BLOG_ARTICLE_TYPE();
                // Only the category name is HTML-encoded. The padding text is inserted into the
                // markup as it is.
                treeType.TYPENAME = "<span style=\"padding-left:" + (level - 1) + "em\"><span class=\"subtype\">" + (level == 1 ? "" : padding) + System.Web.HttpUtility.HtmlEncode(type.TYPENAME) + "</span></span>";
                treeType.ID = type.ID;
                treeType.TYPECODE = type.TYPECODE;
                treeType.ArticleNum = type.ArticleNum;
                treeTypes.Add(treeType);
                // HasChileType skips a call whose GetUseType would find no rows. The recursion
                // uses level + 1 and passes the padding on unchanged.
                if (HasChileType(type.ID))
                {
                    foreach (BLOG_ARTICLE_TYPE childType in GetTreeType(type.ID, level + 1, padding))
                    {
                        treeTypes.Add(childType);
                    }
                }
            }
            return treeTypes;
        }


        #endregion
    }
}
