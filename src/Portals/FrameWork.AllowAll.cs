/*
 * Part of the portal settings object: holds the anonymous-access flag that Frame checks before
 * rendering.
 */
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
    /// FrameWork 可以获取系统基本信息
    /// </summary>
    public partial class FrameWork
    {

        /// <summary>
        /// Defaults to false, so Frame refuses access unless something sets it to true.
        /// </summary>
        private bool m_IsAllowAll;
        /// <summary>
        /// 允许匿名访问
        /// </summary>
        public bool IsAllowAll
        {
            get
            {
                return m_IsAllowAll;
            }
            set
            {
                m_IsAllowAll = value;
            }
        }
    }
}
