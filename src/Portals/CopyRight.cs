using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace BraneLio.Portals
{
    public class CopyRight : System.Web.UI.UserControl
    {
        /// <summary>
        /// 软件名称链接
        /// </summary>
        public string SoftName
        {
            get
            {
                // Raw markup; written unencoded, it renders a link that opens a new window.
                return "<a href=http://www.branelio.example target=_blank>BraneLio</a>";
            }
        }

        /// <summary>
        /// 软件版本
        /// </summary>
        public string SoftVersion
        {
            get
            {
                return "1.0.0";
            }
        }
    }
}
