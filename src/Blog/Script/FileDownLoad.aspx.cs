/*
 * Sends the file identified by the "code" query value, but only when the referring page's address
 * contains "/File/". Otherwise, or when no file matches the code, the browser is redirected to
 * /File/{code}.aspx under the site root.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BraneLio.Common;
using BraneLio.WebControl;
using Files = BraneLio.WebControl.Files;

namespace BraneLio.Blog.Script
{
    /// <summary>
    /// FileDownLoad 的摘要说明
    /// </summary>
    public partial class FileDownLoad : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            //判断页面是否从网站内部引用，为了不暴露文件ID给用户直接访问。
            if (Request.UrlReferrer != null && Request.UrlReferrer.AbsoluteUri.IndexOf("/File/") > -1)
            {
                Files file = Files.GetFile(Request.QueryString["code"]);
                //判断文件是否存在
                if (file.ID > 0)
                {
                    Files.DownLoadFile(Request, Response, file.ID);
                }
                else
                {
                    Response.Redirect(Common.Utils.RelativeWebRoot + "/File/" + Request.QueryString["code"] + ".aspx");
                }
            }
            //如果是内部页面直接访问重定向，以便随时统计到文件的真实下载次数。
            else
            {
                Response.Redirect(Common.Utils.RelativeWebRoot + "/File/" + Request.QueryString["code"] + ".aspx");
            }
        }
    }
}
