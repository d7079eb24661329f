/*
 * Gathers site statistics for display. Each property runs its own query, or reads application
 * state, every time it is read. Template.BlogTotal hands templates a new instance.
 */
using System;
using System.Data.Common;
using BraneLio.Common;
using System.Web;
namespace BraneLio.Blog
{
    public class Total
    {
        public int ArticleCount
        {
            get { return Convert.ToInt32(SqlControl.GetScalar("select count(id) from BLOG_ARTICLE")); }
        }
        public int TypeCount
        {
            get { return Convert.ToInt32(SqlControl.GetScalar("select count(id) from BLOG_ARTICLE_TYPE")); }
        }
        public int CommentCount
        {
            get { return Convert.ToInt32(SqlControl.GetScalar("select count(id) from BLOG_ARTICLE_COMMENT")); }
        }
        public int GuestCount
        {
            get { return Convert.ToInt32(SqlControl.GetScalar("select count(id) from BLOG_GUEST")); }
        }
        public int OnlineCount
        {
            // The online count lives in Application state under OnlineCount, and 0 is returned
            // while it is unset. The stored value must be a boxed int for the cast to succeed.
            get { return HttpContext.Current.Application["OnlineCount"] == null ? 0 : (int)HttpContext.Current.Application["OnlineCount"]; }
        }
        public int AlbumCount
        {
            // Only albums with isopen=1 are counted, while the photo count below covers the files
            // of every album.
            get { return Convert.ToInt32(SqlControl.GetScalar("select count(*) from BLOG_ALBUM where isopen=1")); }
        }
        public int AlbumPhotoCount
        {
            get { return Convert.ToInt32(SqlControl.GetScalar("select count(*) from BLOG_ALBUM_FILE")); }
        }
        public int FileCount
        {
            get { return Convert.ToInt32(SqlControl.GetScalar("select count(*) from Files")); }
        }
        public int FileSizeCount
        {
            get 
            {
                try
                {
                    // The sum is divided by 1024 with integer division, so 5000 becomes 4. It is read
                    // as a long, so a total above 2 GB still counts. On an empty table the sum is
                    // null, Convert throws on it, and the catch returns 0.
                    return (int)(Convert.ToInt64(SqlControl.GetScalar("select sum(filesize) from Files")) / 1024);
                }
                catch{
                return 0;
                }
            }
        }

        public static int GetOnlineCount()
        {
            // Static twin of OnlineCount for callers that hold no instance.
            return HttpContext.Current.Application["OnlineCount"] == null ? 0 : (int)HttpContext.Current.Application["OnlineCount"];
        }
    }

}
