/*
 * Serves the blog's public pages through one ASP.NET page. It picks a template page from the
 * "type" query value, runs that page from the active template folder and captures its output. The
 * output is stored as HTML in a cache. Later requests with the same cache key get the stored HTML
 * without running the template page again. fw.CacheType chooses the store: 1 uses BraneLio.Cache,
 * and any other value uses Template's cache files.
 */
using System;
using System.Web;
using System.IO;
namespace BraneLio.Blog
{
    public class Page : System.Web.UI.Page
    {
        /// <summary>
        /// The whole response is produced here, before base.OnLoad runs.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {

            // Collects the output of Server.Execute so it can be prefixed, cached and then
            // written.
            using (StringWriter sw = new StringWriter())
            {
                var fw = BraneLio.Portals.FrameWorkController.PortalFrameWork();
                string TempUrl = fw.UseTemp;
                string TempFileUrl = "";
                // Every item is stored under the same cache name, "Template", and the items are
                // told apart only by CacheItemName.
                string CacheName = "Template";
                string CacheItemName = "";
                // Each case sets the template page and its cache key. The key is the type name
                // followed by the raw query values, two values kept apart by "-", e.g. type=Post&id=5
                // gives "Post5" and type=Category&id=1&page=23 "Category1-23". If "type" is missing
                // or not listed, both stay empty.
                switch (Request.QueryString["type"])
                {
                    case "Index":
                        TempFileUrl = "Index.aspx?page=" + HttpUtility.UrlEncode(Request.QueryString["page"]);
                        CacheItemName = "Index" + Request.QueryString["page"];
                        break;
                    case "Category":
                        TempFileUrl = "Category.aspx?cateID=" + HttpUtility.UrlEncode(Request.QueryString["id"]) + "&page=" + HttpUtility.UrlEncode(Request.QueryString["page"]);
                        CacheItemName = "Category" + Request.QueryString["id"] + "-" + Request.QueryString["page"];
                        break;
                    case "Post":
                        TempFileUrl = "Post.aspx?id=" + HttpUtility.UrlEncode(Request.QueryString["id"]);
                        CacheItemName = "Post" + Request.QueryString["id"];
                        break;
                    case "Tag":
                        TempFileUrl = "Tag.aspx?tag=" + HttpUtility.UrlEncode(Request.QueryString["tag"]) + "&page=" + HttpUtility.UrlEncode(Request.QueryString["page"]);
                        CacheItemName = "Tag" + Request.QueryString["tag"] + "-" + Request.QueryString["page"];
                        break;
                    case "Archive":
                        TempFileUrl = "Archive.aspx?date=" + HttpUtility.UrlEncode(Request.QueryString["date"]) + "&page=" + HttpUtility.UrlEncode(Request.QueryString["page"]);
                        CacheItemName = "Archive" + Request.QueryString["date"] + "-" + Request.QueryString["page"];
                        break;
                    case "Search":
                        TempFileUrl = "Search.aspx?key=" + HttpUtility.UrlEncode(Request.QueryString["key"]) + "&page=" + HttpUtility.UrlEncode(Request.QueryString["page"]);
                        CacheItemName = "Search" + Request.QueryString["key"] + "-" + Request.QueryString["page"];
                        break;
                    case "File":
                        TempFileUrl = "File.aspx?code=" + HttpUtility.UrlEncode(Request.QueryString["code"]);
                        CacheItemName = "File" + Request.QueryString["code"];
                        break;
                    case "About":
                        TempFileUrl = "About.aspx";
                        CacheItemName = "About";
                        break;
                    case "Guest":
                        TempFileUrl = "Guest.aspx";
                        CacheItemName = "Guest";
                        break;
                    case "Notice":
                        TempFileUrl = "Notice.aspx";
                        CacheItemName="Notice";
                        break;
                    case "Album":
                        TempFileUrl = "Album.aspx?page=" + HttpUtility.UrlEncode(Request.QueryString["page"]);
                        CacheItemName = "Album" + Request.QueryString["page"];
                        break;
                    case "AlbumView":
                        TempFileUrl = "AlbumView.aspx?ID=" + HttpUtility.UrlEncode(Request.QueryString["ID"]);
                        CacheItemName = "AlbumView" + Request.QueryString["ID"];
                        break;
                    case "Laodao":
                        TempFileUrl = "Laodao.aspx?page=" + HttpUtility.UrlEncode(Request.QueryString["page"]);
                        CacheItemName = "Laodao" + Request.QueryString["page"];
                        break;
                    case "404":
                        // QueryString[0] is the value of the first query key, whichever key that
                        // is. It is used both in the path parameter and in the cache key.
                        TempFileUrl = "404.aspx?path=" + HttpUtility.UrlEncode(Request.QueryString[0]);
                        CacheItemName = "404" + Request.QueryString[0];
                        break;
                    case "Error":
                        TempFileUrl = "Error.aspx?path=" + HttpUtility.UrlEncode(Request.QueryString[0]);
                        CacheItemName = "Error" + Request.QueryString[0];
                        break;
                }
                object content = null;
                if (fw.CacheType == 1)
                {
                    // The lookup and the store below must use the same pair of names, or every
                    // request misses and renders again.
                    content = BraneLio.Cache.GetCache(CacheName, CacheItemName);
                }
                else
                {
                    content = Template.GetCacheFile(CacheName, CacheItemName);
                }
                // Null means a miss, and the page is rendered. Any other object is written through
                // ToString.
                if (content == null)
                {
                    // An empty UseTemp falls back to the "Default" template folder. The executed
                    // page writes into sw instead of the response.
                    Server.Execute("~/Templates/" + (string.IsNullOrEmpty(TempUrl) ? "Default" : TempUrl) + "/" + TempFileUrl, sw);

                    // A fixed doctype and comment header go before the rendered markup. The header
                    // ends with "Cached:" and the render time in yyyy-MM-dd HH:mm:ss, so a served
                    // page shows when it was built.
                    string html = "<!DOCTYPE html PUBLIC \" -//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n<!--\r\nPowered by Lumen Journal\r\nhttp://www.lumen-journal.example\r\nCopyRight (C) 2009, Lumen\r\nCached:" + string.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now) + "\r\n-->" + sw.ToString();
                    if (fw.CacheType == 1)
                    {
                        Cache ch = new Cache();
                        ch.CacheName = CacheName;
                        ch.CacheItemName = CacheItemName;
                        // The lifetime comes from the framework's CacheTime setting; the file
                        // branch below takes no lifetime.
                        ch.ExpireTime = fw.CacheTime;
                        ch.SetCache(html);
                    }
                    else
                    {
                        Template.SetCacheFile(CacheName, CacheItemName, html);
                    }
                    // Writes the same text that was just cached, so the first request and later
                    // cache hits send identical HTML.
                    Response.Write(html);
                }
                else
                {
                    Response.Write(content.ToString());
                }
                
            }
            base.OnLoad(e);
        }
    }

}
