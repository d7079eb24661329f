/*
 * Records one vote on a comment. The value cmd=disagree adds 1 to DISNUM, and any other or missing
 * cmd adds 1 to SUPPORTNUM. Nothing is written to the response.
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
    /// CommentDiscus 的摘要说明
    /// </summary>
    public partial class CommentDiscus : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (!String.IsNullOrEmpty(Request.QueryString["id"]))
                {
                    if (RegLib.IsNum(Request.QueryString["id"]))
                    {
                        long commentId;
                        // The id is parsed again as a long. If that fails, the request ends
                        // without any update.
                        if (!long.TryParse(Request.QueryString["ID"], out commentId))
                        {
                            return;
                        }
                        if (Request.QueryString["cmd"] == "disagree")
                        {
                            // commentId is a long, so only its numeric text is placed into the SQL
                            // statement.
                            SqlControl.NonQuery("update BLOG_ARTICLE_COMMENT set DISNUM=DISNUM+1 where ID='" + commentId + "'");
                        }
                        else
                        {
                            SqlControl.NonQuery("update BLOG_ARTICLE_COMMENT set SUPPORTNUM=SUPPORTNUM+1 where ID='" + commentId + "'");
                        }
                    }
                }
            }
        }
    }
}
