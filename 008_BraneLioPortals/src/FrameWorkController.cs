using System.Data;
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
    /// FrameWork 控制类，可以获取系统信息绑定到 FrameWork 对象。
    /// </summary>
    public class FrameWorkController
    {
        /// <summary>
        /// 获取站点信息并返回 FrameWork 对象
        /// </summary>
        /// <returns>FrameWork 对象，可以获取站点信息。</returns>
        public static FrameWork PortalFrameWork()
        {
            FrameWork fw = new FrameWork();
            DataTable dt = SqlControl.GetDataTable("select * from branelio_setup");
            // Values are filled only when setup holds exactly one row; zero or several rows give
            // an object with null strings and both flags false, so the site counts as open but not
            // allowing anyone.
            if (dt.Rows.Count == 1)
            {
                fw.Title = dt.Rows[0]["WebName"].ToString();
                fw.Url = dt.Rows[0]["WebUrl"].ToString();
                fw.ICP = dt.Rows[0]["WebICP"].ToString();
                fw.CopyRight = dt.Rows[0]["CopyRight"].ToString();
                fw.Description = dt.Rows[0]["WebDesc"].ToString();
                fw.AdminEmail = dt.Rows[0]["WebMail"].ToString();
                fw.Counter = dt.Rows[0]["WebCounter"].ToString();
                // Only the text "1" counts as true; "0", "true", empty or null all give false.
                fw.IsClose = dt.Rows[0]["IsClose"].ToString() == "1" ? true : false;
                fw.CloseReason = dt.Rows[0]["WhyClose"].ToString();
                fw.IsAllowAll = dt.Rows[0]["AllowAll"].ToString() == "1" ? true : false;
            }
            return fw;
        }
    }
}
