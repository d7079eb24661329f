/*
 * Writes an HTML fragment listing the comments of the article whose numeric id is in the query
 * string. When the list is empty, it writes a red "暂无评论" notice instead. Each comment becomes a ul
 * with a header row followed by a content row. The header row holds support and oppose links with
 * their counts, a running number, an anchor, the author's name and the time.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BraneLio.Common;

namespace BraneLio.Blog.Script
{
    /// <summary>
    /// CommentList 的摘要说明
    /// </summary>
    public partial class CommentList : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (!String.IsNullOrEmpty(Request.QueryString["id"]))
                {
                    if (RegLib.IsNum(Request.QueryString["id"]))
                    {
                        System.Collections.Generic.List<BLOG_ARTICLE_COMMENT> commentlist = BLOG_ARTICLE_COMMENT.GetArticleComment(int.Parse(Request.QueryString["id"]));
                        if (commentlist.Count > 0)
                        {
                            // The counter numbers the comments from 1 in the order the list
                            // returns them, shown as "1#", "2#" and so on.
                            int i = 0;
                            foreach (BLOG_ARTICLE_COMMENT comment in commentlist)
                            {
                                i++;
                                Response.Write("<ul>");
                                // The span ids "comments{ID}" and "commentd{ID}" are passed to the
                                // client functions setSupport and setDisable so the counts can be
                                // changed in place. The anchor name "comment{ID}" gives each
                                // comment a target. The name is HTML-encoded, and the time is
                                // shown as yyyy-MM-dd HH:mm:ss.
                                Response.Write("<li class=\"ctitle\"><cite>[<a onclick=\"setSupport(this,'comments" + comment.ID + "','" + comment.ID + "')\" href=\"javascript:void(0)\">支持(<span id=\"comments" + comment.ID + "\">" + comment.SupportNum + "</span>)</a>] [<a onclick=\"setDisable(this,'commentd" + comment.ID + "','" + comment.ID + "')\" href=\"javascript:void(0)\">反对(<span id=\"commentd" + comment.ID + "\">" + comment.DisNum + "</span>)</a>]</cite>" + i + "# <a name='comment" + comment.ID + "'></a>" + HttpUtility.HtmlEncode(comment.COMMENTUSERNAME) + " <span class=\"ctime\">(" + String.Format("{0:yyyy-MM-dd HH:mm:ss}", comment.COMMENTTIME) + ")</span></li>");
                                // The content is HTML-encoded, so any markup a visitor typed is
                                // shown as text.
                                Response.Write("<li class=\"ccontent\">" + HttpUtility.HtmlEncode(comment.COMMENTCONTENT) + "</li>");
                                Response.Write("</ul>");
                            }
                        }
                        else
                        {
                            Response.Write("<font color=red>暂无评论</font>");
                        }
                    }
                }
            }
        }
    }
}
