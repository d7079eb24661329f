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
    public class FrameWork
    {
        /// <summary>
        /// Plain data holder filled by FrameWorkController; every field keeps its default (null or
        /// false) when setup is missing.
        /// </summary>
        private string m_Title;
        /// <summary>
        /// 站点名称
        /// </summary>
        public string Title
        {
            get
            {
                return m_Title;
            }
            set
            {
                m_Title = value;
            }
        }

        private string m_Url;
        /// <summary>
        /// 站点地址
        /// </summary>
        public string Url
        {
            get
            {
                return m_Url;
            }
            set
            {
                m_Url = value;
            }
        }

        private string m_Description;

        /// <summary>
        /// 站点描述
        /// </summary>
        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }

        private string m_AdminEmail;
        /// <summary>
        /// 站点管理员的邮箱
        /// </summary>
        public string AdminEmail
        {
            get
            {
                return m_AdminEmail;
            }
            set
            {
                m_AdminEmail = value;
            }
        }

        private string m_ICP;
        /// <summary>
        /// 站点的ICP号
        /// </summary>
        public string ICP
        {
            get
            {
                return m_ICP;
            }
            set
            {
                m_ICP = value;
            }
        }



        /// <summary>
        /// Stored as text exactly as read from setup, not as a number.
        /// </summary>
        private string m_Counter;
        /// <summary>
        /// 计数器
        /// </summary>
        public string Counter
        {
            get
            {
                return m_Counter;
            }
            set
            {
                m_Counter = value;
            }
        }

        /// <summary>
        /// False unless the setup column reads exactly "1".
        /// </summary>
        private bool m_IsClose;
        /// <summary>
        /// 是否关闭站点
        /// </summary>
        public bool IsClose
        {
            get
            {
                return m_IsClose;
            }
            set
            {
                m_IsClose = value;
            }
        }

        /// <summary>
        /// Used as the message on the error page when the site is closed.
        /// </summary>
        private string m_CloseReason;
        /// <summary>
        /// 关闭原因
        /// </summary>
        public string CloseReason
        {
            get
            {
                return m_CloseReason;
            }
            set
            {
                m_CloseReason = value;
            }
        }

        /// <summary>
        /// Only when true may visitors open the frame page; with false, Frame refuses everyone.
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

        private string m_CopyRight;
        /// <summary>
        /// 版权声明
        /// </summary>
        public string CopyRight
        {
            get
            {
                return m_CopyRight;
            }
            set
            {
                m_CopyRight = value;
            }
        }


    }
}
