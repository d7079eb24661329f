/*
 * Home page that reads the default tab ID from the site setup table and redirects the browser to
 * that tab's URL as built by Menu.getTabUrl.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using BraneLio.Common;

namespace BraneLio.Portals
{
    /// <summary>
    /// 门户程序首页逻辑类
    /// </summary>
    public class Index : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            // 获取默认首页配置，并跳转
            Response.Redirect(Menu.getTabUrl(getTabID()));
        }

        /// <summary>
        /// 获取默认首页的栏目 ID
        /// </summary>
        /// <returns>默认首页栏目ID号</returns>
        protected static string getTabID()
        {
            // Stays "-1" when the query throws; the error is swallowed, and getTabUrl then looks
            // up that ID.
            string tabID = "-1";
            try
            {
                // 获取站点设置中的默认首页配置
                tabID = SqlControl.GetScalar("select IndexPage from branelio_setup").ToString();
            }
            catch
            { 

            }
            return tabID;
        }
    }
}
