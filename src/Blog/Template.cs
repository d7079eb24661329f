/*
 * Static facade that page templates call for site data: configuration, the menu, the category
 * tree, links, notices, articles, albums, quotations and statistics. Most members simply forward
 * to the owning classes. Page numbers arrive as strings and fall back to page 1 when they are not
 * numeric. A file cache lives under ~/Cache. MapCacheFilePath resolves and confines each path,
 * GetCacheFile returns content younger than the configured CacheTime, and SetCacheFile rewrites
 * the file. GetTimeInt turns a timestamp into a relative-age label.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Web;
using System.Data.Common;
using BraneLio.Common;
using BraneLio.Portals;
using BraneLio.WebControl;
using Files = BraneLio.WebControl.Files;
namespace BraneLio.Blog
{
    /// <summary>
    /// BlogControl 模板标签的 的摘要说明
    /// </summary>
    public class Template
    {
        /// <summary>
        /// Read once when the class is first used, so this field keeps that first value of
        /// Utils.RelativeWebRoot.
        /// </summary>
        public static string RelativeFolder = Common.Utils.RelativeWebRoot;




        /// <summary>
        /// 获取网站配置
        /// </summary>
        /// <returns></returns>
        public static FrameWork config()
        {
           return FrameWorkController.PortalFrameWork();
        }

        /// <summary>
        /// 获取菜单
        /// </summary>
        /// <returns></returns>
        public static List<Tab> Menu()
        {
            return Tab.GetUseTab();
        }

        /// <summary>
        /// 获取带缩进的树形结构
        /// </summary>
        /// <returns></returns>
        public static List<BLOG_ARTICLE_TYPE> Type()
        {
            // Builds the whole tree from the top level (preid 0), starting at level 1 with no
            // padding text. Nesting therefore shows only through the padding-left style.
            return BLOG_ARTICLE_TYPE.GetTreeType(0,1,"");
        }

        /// <summary>
        /// 获取友情链接
        /// </summary>
        /// <returns></returns>
        public static List<BLOG_LINK> Link()
        {
            return BLOG_LINK.GetUseLink(1);
        }

        /// <summary>
        /// 获取热门公告
        /// </summary>
        /// <returns></returns>
        public static BLOG_NOTICE TopNotice()
        {
            return BLOG_NOTICE.GetTopNotice();
        }

        /// <summary>
        /// 获取文章列表
        /// </summary>
        /// <param name="page"></param>
        /// <param name="con"></param>
        /// <param name="order"></param>
        /// <param name="pages"></param>
        /// <returns></returns>
        public static List<BLOG_ARTICLE> GetArticle(string page, string con, string order, out int pages)
        {
            int pageIndex = 1;
            // Page text that RegLib.IsNum rejects leaves pageIndex at 1.
            if (RegLib.IsNum(page))
            {
                pageIndex = int.Parse(page);
            }
            return BLOG_ARTICLE.GetArticle(pageIndex, con, order, out pages);
        }

        public static List<BLOG_ARTICLE> GetTagArticle(string page, string tag, string order, out int pages)
        {
            // Filters articles by tag name through TAG_RELATION rows whose REF_TABLE is
            // BLOG_ARTICLE. Quotes in the tag are doubled.
            return GetArticle(page, "ID in (select REF_ID from TAG_RELATION where REF_TABLE='BLOG_ARTICLE' and TAG_ID in (select ID from TAG where TAG_NAME='" + ("" + tag).Replace("'", "''") + "'))", order, out pages);
        }


        public static List<BLOG_ARTICLE> GetDateArticle(string page, string date, string order, out int pages)
        {
            string sql = null;
            if (!string.IsNullOrEmpty(date))
            {
                // The length sets the granularity: 4 characters match a year prefix, 6 a year and
                // month, 8 a whole day. Convert.ToInt32 drops a leading zero, so month 03 becomes
                // 3, and the pattern matches both "-3-" and "/3/" forms. Any other length, or an
                // empty date, leaves sql null for GetArticle.
                switch (date.Length)
                {
                    case 4: sql = "articletime like '" + date.Replace("'", "''") + "%'"; break;
                    case 6:
                        sql = "articletime like '" + date.Substring(0, 4).Replace("'", "''") + "-" + Convert.ToInt32(date.Substring(4, 2)) + "-%' " +
                              "or articletime like '" + date.Substring(0, 4).Replace("'", "''") + "/" + Convert.ToInt32(date.Substring(4, 2)) + "/%'";
                        break;
                    case 8:
                        // The space after the day stops day 1 from also matching days 10 to 19.
                        sql = "articletime like '" + date.Substring(0, 4).Replace("'", "''") + "-" + Convert.ToInt32(date.Substring(4, 2)) + "-" + Convert.ToInt32(date.Substring(6, 2)) + " %' " +
                              "or articletime like '" + date.Substring(0, 4).Replace("'", "''") + "/" + Convert.ToInt32(date.Substring(4, 2)) + "/" + Convert.ToInt32(date.Substring(6, 2)) + " %'";
                        break;
                }
            }
            return GetArticle(page, sql, order, out pages);
        }


        /// <summary>
        /// 获取文章列表
        /// </summary>
        /// <param name="con"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public static List<BLOG_ARTICLE> GetArticle(string con, string order)
        {
            int count = 0;
            // Always fetches the first page and discards the page count.
            return BLOG_ARTICLE.GetArticle(1, con, order, out count);

        }

        /// <summary>
        /// 获取文章
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static BLOG_ARTICLE GetArticle(string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                
                // ViewArticle runs before the read on every call that has an id. An id that is not
                // numeric makes int.Parse throw.
                BLOG_ARTICLE.ViewArticle(int.Parse(id));
                return BLOG_ARTICLE.GetArticle(int.Parse(id));
            }
            return null;
        }

        /// <summary>
        /// 获取统计数据
        /// </summary>
        /// <returns></returns>
        public static Total BlogTotal()
        {
            return new Total();
        }

        public static List<BLOG_ARTICLE_COMMENT> GetTopComment()
        {
            return BLOG_ARTICLE_COMMENT.GetTopComment();
        }

        public static List<BLOG_NOTICE> GetNotice()
        {
            return BLOG_NOTICE.GetTopNotice(5);
        }

        public static List<Album> GetAlbum(string page, out int pages)
        {
            int pageIndex = 1;
            if (RegLib.IsNum(page))
            {
                pageIndex = Convert.ToInt32(page);
            }
            // Albums are paged 20 at a time.
            return Album.GetAlbums(20, pageIndex, out pages);
        }

        public static Album GetAlbum(int id)
        {
            return Album.GetAlbum(id);
        }

        public static string GetAlbumThumb(int id)
        {
            Album album = GetAlbum(id);
            List<AlbumFile> albumfiles = album.Photos;
            string thumb = "";
            if (albumfiles.Count > 0)
            {
                foreach (AlbumFile f in albumfiles)
                {
                    // Each photo becomes an object literal with single-quoted values, and the
                    // entries are joined by commas. The trailing comma is cut below, so the caller
                    // gets the list body without brackets.
                    thumb += "{ThumbUrl:'" + f.ThumbImageUrl + "',CamAddr:'" + f.CamAddr + "',CamTime:'" + string.Format("{0:yyyy-MM-dd HH:mm:ss}", f.CamTime) + "',Desc:'" + f.Desc + "',Url:'" + f.ImageUrl + "',Link:'" + Common.Utils.RelativeWebRoot + "/File/" + Files.GetFile(f.FileID).FileCode + ".aspx'},";
                }
                if (thumb.Length > 0)
                {
                    thumb = thumb.Substring(0, thumb.Length - 1);
                }
            }
            return thumb;
        }

        public static List<Qutations> GetLaoDao(string page, out int pages)
        {
            int pageIndex = 1;
            if (RegLib.IsNum(page))
            {
                pageIndex = int.Parse(page);
            }
            // Quotations are paged 20 at a time.
            return Qutations.GetQutations(pageIndex, 20, out pages);
        }

        private static string MapCacheFilePath(string cachename, string cachekey)
        {
            // Both paths are made absolute first, so segments such as ".." in cachename or
            // cachekey are resolved before the check. The root ends with a separator, so a sibling
            // folder whose name merely starts with Cache fails the prefix test.
            string cacheRoot = Path.GetFullPath(HttpContext.Current.Server.MapPath("~/Cache")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string filePath = Path.GetFullPath(HttpContext.Current.Server.MapPath("~/Cache/" + cachename + "/" + cachekey + ".temp"));
            if (!filePath.StartsWith(cacheRoot, StringComparison.OrdinalIgnoreCase))
            {
                // Null tells both callers to skip the cache for any path that lands outside
                // ~/Cache.
                return null;
            }
            return filePath;
        }

        public static object GetCacheFile(string cachename, string cachekey)
        {
            string filePath = MapCacheFilePath(cachename, cachekey);
            if (filePath == null)
            {
                return null;
            }
            if (System.IO.File.Exists(filePath))
            {
                // A file counts as fresh while its last write is within config().CacheTime
                // minutes. With CacheTime 10, a file written 9 minutes ago is served. A stale file
                // is left in place until SetCacheFile replaces it.
                if (DateTime.Now.AddMinutes(-1 * config().CacheTime) < new System.IO.FileInfo(filePath).LastWriteTime)
                    return System.IO.File.ReadAllText(filePath, Encoding.UTF8);
                return null;
            }
            else
            {
                return null;
            }
        }

        // One writer at a time, so two requests renewing the same page cannot both append to it.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static void SetCacheFile(string cachename, string cachekey, string content)
        {
            string filePath = MapCacheFilePath(cachename, cachekey);
            if (filePath == null)
            {
                return;
            }
            if (System.IO.File.Exists(filePath))
            {
                // The old file is removed because the write below appends. Without this step the
                // new content would follow the old.
                System.IO.File.Delete(filePath);
            }
            // Folders are created on demand, so the first write for a new cachename succeeds.
            if (!System.IO.Directory.Exists(HttpContext.Current.Server.MapPath("~/Cache")))
            {
                System.IO.Directory.CreateDirectory(HttpContext.Current.Server.MapPath("~/Cache"));
            }
            if (!System.IO.Directory.Exists(HttpContext.Current.Server.MapPath("~/Cache/" + cachename)))
            {
                System.IO.Directory.CreateDirectory(HttpContext.Current.Server.MapPath("~/Cache/" + cachename));
            }
            System.IO.File.AppendAllText(filePath, content, Encoding.UTF8);
        }


        public static string GetTimeInt(DateTime date1)
        {
            TimeSpan mydate = DateTime.Now - date1;
            // Picks the first unit whose total stays under its limit and rounds it with N0.
            // Example: 100 seconds is not under 60, so TotalMinutes 1.67 prints as 2分钟前. From 5
            // days on, the full date and time is shown instead.
            if (mydate.TotalSeconds < 60)
            {
                return string.Format("{0:N0}", mydate.TotalSeconds) + "秒前";
            }
            else if (mydate.TotalMinutes < 60)
            {
                return string.Format("{0:N0}", mydate.TotalMinutes) + "分钟前";
            }
            else if (mydate.TotalHours < 24)
            {
                return string.Format("{0:N0}", mydate.TotalHours) + "小时前";
            }
            else if (mydate.TotalDays < 5)
            {
                return string.Format("{0:N0}", mydate.TotalDays) + "天前";
            }
            else return string.Format("{0:yyyy-MM-dd HH:mm:ss}", date1);
        }
    }
}
