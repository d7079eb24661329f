/*
 * Returns a JavaScript statement that writes the online visitor count, for example
 * document.write('7');. The complete statement is cached under "VISIT"/"ONLINECOUNT", so
 * Total.GetOnlineCount is called only when no cached copy is found.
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
    /// OnlineCount 的摘要说明
    /// </summary>
    public partial class OnlineCount : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Cache cache = new Cache();
                cache.CacheName = "VISIT";
                cache.CacheItemName = "ONLINECOUNT";
                object obj = cache.GetCache();
                if (obj != null)
                {
                    Response.Write((string)obj);
                }
                else
                {
                    // The expiry is set before SetCache, so the stored statement uses 10 as its
                    // lifetime.
                    cache.ExpireTime = 10;
                    string jsStr = "document.write('" + Total.GetOnlineCount().ToString() + "');";
                    cache.SetCache(jsStr);
                    Response.Write(jsStr);
                }
            }
        }
    }
}
