/*
 * Serves an RSS 2.0 feed built from the portal settings and blog articles, with the set of
 * articles chosen by the "para" and "id" query values. The finished XML text is kept in the "Blog"
 * cache under a key of "RSS" plus para plus id, so each filter combination has its own cached
 * copy. On a cache hit the stored text is written unchanged. On a miss the feed is built, stored
 * for the portal's cache time and then written. While the portal is closed, the channel carries
 * the close reason and no items.
 */
using System;
using System.Data;
using System.Web;
using BraneLio.Common;
using BraneLio.Portals;

namespace BraneLio.Blog
{
    /// <summary>
    /// RSS 的摘要说明，RSS输出：
    /// </summary>
    public partial class RSS : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Cache cache = new Cache();

            string para = Request.QueryString["para"];
            string id = Request.QueryString["id"];

            // A null para or id adds nothing to the key: no query gives "RSS", and para=tag&id=net
            // gives "RSStagnet".
            cache.CacheItemName = "RSS" + para + id;
            cache.CacheName = "Blog";
            object obj = cache.GetCache();
            Response.Charset = "utf-8";
            string xml = "";
            if (obj != null)
            {
                xml += (string)obj;
            }
            else
            {
                FrameWork f = FrameWorkController.PortalFrameWork();
                //申明文档版本
                xml += "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
                //RSS版本
                xml += "<rss version=\"2.0\">";
                //渠道
                xml += "<channel>";
                //渠道标题
                xml += "<title><![CDATA[" + f.Title + "]]></title>";
                //链接
                xml += "<link><![CDATA[" + f.Url + "]]></link>";
                xml += "<generator><![CDATA[Fair Blog]]></generator>";
                //管理员
                xml += "<webMaster><![CDATA[" + f.AdminEmail + "]]></webMaster>";
                xml += "<language>zh-cn</language>";
                //版权
                xml += "<copyright><![CDATA[" + f.CopyRight + "]]></copyright>";
                //渠道生成时间
                xml += "<pubDate>" + DateTime.Now.ToUniversalTime().ToString("R") + "</pubDate>";
                //图片
                xml += "<image>";
                xml += "<title><![CDATA[" + f.Title + "]]></title>";
                // The logo address is the site Url followed by a fixed relative image path.
                xml += "<url><![CDATA[" + f.Url + "/templates/common/images/Logo.png]]></url>";
                xml += "<link><![CDATA[" + f.Url + "]]></link>";
                xml += "<description><![CDATA[" + f.Description + "]]></description>";
                xml += "</image>";
                //判断是否是关闭状态
                if (f.IsClose)
                {
                    // In the closed state the channel description is the close reason, and the
                    // item loop below is skipped entirely.
                    xml += "<description><![CDATA[" + f.CloseReason + "]]></description>";
                }
                else
                {
                    xml += "<description><![CDATA[" + f.Description + "]]></description>";
                    //判断是哪一类RSS
                    DataTable dt = new DataTable();
                    // A missing or unknown para falls to the default case and lists all articles.
                    // For "type", a null or non-numeric id is taken as 0.
                    switch (para)
                    {
                        case "type":
                            int typeID;
                            int.TryParse(id, out typeID);
                            dt = BLOG_ARTICLE.GetAllArticle(typeID);
                            break;
                        case "tag":
                            dt = BLOG_ARTICLE.GetAllArticleByTag(id);
                            break;
                        case "key":
                            dt = BLOG_ARTICLE.GetAllArticle(id);
                            break;
                        default:
                            dt = BLOG_ARTICLE.GetAllArticle();
                            break;
                    }
                    if (dt.Rows.Count > 0)
                    {
                        for (int t = 0; t < dt.Rows.Count; t++)
                        {
                            // Only the ID column of each row is used, and the full article is
                            // loaded again by that ID, so every item field comes from the article
                            // object.
                            BLOG_ARTICLE article = BLOG_ARTICLE.GetArticle(Convert.ToInt32(dt.Rows[t]["ID"]));
                            xml += "<item>";
                            //分类
                            xml += "<category><![CDATA[" + BLOG_ARTICLE_TYPE.GetType(article.TYPEID).TYPENAME + "]]></category>";
                            // 标题
                            xml += "<title><![CDATA[" + article.ARTICLETITLE + "]]></title>";
                            //链接
                            xml += "<link>" + f.Url + Utils.GetUrl("Post", article.ID.ToString()) + "</link>";
                            // 发布人Email地址
                            xml += "<author><![CDATA[" + f.AdminEmail + "]]></author>";
                            // The description starts with the view count and the comment count
                            // (labelled 阅读 and 评论), then a <br>, then the full article content.
                            xml += "<description><![CDATA[阅读：" + article.ARTICLEVIEWS + "，评论：" + BLOG_ARTICLE.GetArticleCommentCount(article.ID) + "<br>" + article.ARTICLECONTENT + "]]></description>";
                            // 发布时间
                            xml += "<pubDate>" + article.ARTICLETIME.ToUniversalTime().ToString("R") + "</pubDate>";
                            // 此条目的评论页面的URL
                            xml += "<comments>" + f.Url + Utils.GetUrl("Post", article.ID.ToString()) + "#comment</comments>";
                            xml += "</item>";
                        }
                    }
                }
                //Channel
                xml += "</channel>";
                xml += "</rss>";
                // Only a freshly built feed is stored, and it lives for the portal's configured
                // CacheTime.
                cache.ExpireTime = f.CacheTime;
                cache.SetCache(xml);
            }
            Response.Write(xml);
        }
    }
}
