/*
 * Writes one page of guestbook messages as an HTML fragment, ten per page, followed by numbered
 * page links that call the client function getComments. GetTopGuest returns both the messages for
 * the requested page and, through its out parameter, the total page count used to draw the links.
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
    /// GuestList 的摘要说明
    /// </summary>
    public partial class GuestList : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                int page = 1;
                // A missing or non-numeric page value leaves the page at 1, so page=abc shows the
                // first page.
                if (RegLib.IsNum(Request.QueryString["page"]))
                {
                    page = int.Parse(Request.QueryString["page"]);
                }
                int pages = 0;
                System.Collections.Generic.List<BLOG_GUEST> guestlist = BLOG_GUEST.GetTopGuest(page, 10, out pages);
                string guest = "";
                if (guestlist.Count > 0)
                {
                    foreach (BLOG_GUEST gu in guestlist)
                    {
                        guest += "<ul>";
                        // The name and content are HTML-encoded. The time uses the default
                        // DateTime text form.
                        guest += "<li class=\"title\"><a name='guest" + gu.ID + "'></a><cite>" + gu.GUESTTIME + "</cite>" + HttpUtility.HtmlEncode(gu.GUESTNAME) + "</li>";
                        guest += "<li>" + HttpUtility.HtmlEncode(gu.GUESTCONTENT) + "</li>";
                        if (!String.IsNullOrEmpty(gu.Reply))
                        {
                            // The reply row appears only when the reply is non-empty, and the
                            // reply text is written without encoding.
                            guest += "<li class=\"reply\">" + gu.Reply + "<span class=\"replytime\">" + gu.ReplyTime + "</span></li>";
                        }
                        guest += "</ul>";
                    }
                    //分页
                    guest += "<div class=\"page\">";
                    // One link is written for each page from 1 to pages, and the link for the
                    // current page gets class "current". For example, pages=3 with page=2 gives
                    // links 1, 2 and 3, with 2 marked.
                    for (int t = 1; t <= pages; t++)
                    {
                        guest += "<a onclick=\"getComments('" + t + "')\" href=\"javascript:void(0)\"";
                        if (page == t)
                        {
                            guest += " class=\"current\"";
                        }
                        guest += ">" + t + "</a>";
                    }
                    guest += "</div>";
                }
                else
                {
                    // The notice replaces the whole fragment, so no page links are written.
                    guest = "<font color=red>暂无留言</font>";
                }
                Response.Write(guest);
            }
        }
    }
}
