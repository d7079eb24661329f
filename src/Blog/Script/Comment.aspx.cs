/*
 * Adds a comment to an article from query string values and writes whatever AddComment returns as
 * the response body. It runs only on first load, and only when "id" is present and accepted by
 * RegLib.IsNum; otherwise the response stays empty.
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
    /// Comment 的摘要说明
    /// </summary>
    public partial class Comment : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (!String.IsNullOrEmpty(Request.QueryString["id"]))
                {
                    if (RegLib.IsNum(Request.QueryString["id"]))
                    {
                        BLOG_ARTICLE_COMMENT comment = new BLOG_ARTICLE_COMMENT();
                        // The IsNum check above is the only guard before int.Parse.
                        comment.COMMENTAID = int.Parse(Request.QueryString["id"]);
                        // Content, email and nick are URL-decoded from the query. The IP and time
                        // come from the request and the server clock instead.
                        comment.COMMENTCONTENT = Server.UrlDecode(Request.QueryString["content"]);
                        comment.COMMENTIP = Request.UserHostAddress;
                        comment.COMMENTMAIL = Server.UrlDecode(Request.QueryString["email"]);
                        comment.COMMENTTIME = DateTime.Now;
                        comment.COMMENTUSERNAME = Server.UrlDecode(Request.QueryString["nick"]);

                        Response.Write(BLOG_ARTICLE_COMMENT.AddComment(comment));
                    }
                }
            }
        }
    }
}
