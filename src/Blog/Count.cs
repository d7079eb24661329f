/*
 * Exposes the row counts of the blog's tables, plus the summed file size, as instance properties
 * for display. Every read of a property runs a new query through SqlControl, and nothing is
 * cached.
 */
using System;
using System.Web;
using System.Data.Common;
using BraneLio.Common;
namespace BraneLio.Blog
{
    /// <summary>
    /// Count 的摘要说明
    /// </summary>
    public class Count
    {
        public int CateNum
        {
            get { return GetTableCount("BLOG_ARTICLE_TYPE"); }
        }

        public int ArticleNum
        {
            get { return GetTableCount("BLOG_ARTICLE"); }
        }

        public int ArticleCommentNum
        {
            get { return GetTableCount("BLOG_ARTICLE_COMMENT"); }
        }

        public int AlbumNum
        {
            get { return GetTableCount("BLOG_Album"); }
        }

        public int AlbumFileNum
        {
            get { return GetTableCount("BLOG_Album_File"); }
        }

        public int FileNum
        {
            get { return GetTableCount("FILES"); }
        }

        public int FileSize
        {
            get {
                // sum gives null when the files table has no rows, and that case is reported as 0.
                object value = SqlControl.GetScalar("select sum(filesize) from files");
                if (value == null || value == DBNull.Value)
                {
                    return 0;
                }
                else
                {
                return Convert.ToInt32(value);
                }
            }
        }

        public int GuestNum
        {
            get { return GetTableCount("BLOG_GUEST"); }
        }

        public int LinkNum
        {
            get { return GetTableCount("BLOG_LINK"); }
        }

        public int GetTableCount(string table)
        {
            // Returns the row count of the named table. The name is placed directly into the
            // statement text.
            return Convert.ToInt32(SqlControl.GetScalar("select count(*) from " + table));
        }
    }
}
