/*
 * Adds one view to the article whose numeric id is in the query string. It then returns a
 * JavaScript statement that writes the new total into the page, for example document.write('42');.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BraneLio.Common;

namespace BraneLio.Blog.Script
{
    /// <summary>
    /// Counter 的摘要说明
    /// </summary>
    public partial class Counter : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (!String.IsNullOrEmpty(Request.QueryString["id"]))
                {
                    if (RegLib.IsNum(Request.QueryString["id"]))
                    {
                        // The view is recorded before the count is read, so the number returned
                        // already includes this request.
                        BLOG_ARTICLE.ViewArticle(int.Parse(Request.QueryString["id"]));
                        Response.Write("document.write('" + BLOG_ARTICLE.GetArticleViews(int.Parse(Request.QueryString["id"])) + "');");
                    }
                }
            }
        }
    }
}
