/*
 * Site-wide settings: titles, address, contact, licence and counter text, the closed state and its
 * reason, the template name, and cache settings. FrameWorkController.PortalFrameWork fills one
 * from the BraneLio_Setup row and caches it, and ControlBase.CurrentFrameWork hands it to
 * controls.
 */
namespace BraneLio.Portals
{
    public partial class FrameWork
    {

        #region 私有变量
        private string m_Title;
        private string m_SecondTitle;
        private string m_Url;
        private string m_Description;
        private string m_AdminEmail;
        private string m_ICP;
        private string m_Counter;
        private bool m_IsClose;
        private string m_CloseReason;
        private string m_CopyRight;
        /// <summary>
        /// These defaults remain when PortalFrameWork finds no single settings row, so a site
        /// without settings uses template Default, CacheTime 60 and CacheType 1.
        /// </summary>
        private string m_UseTemp = "Default";
        private int m_CacheTime = 60;
        private int m_CacheType=1;
        #endregion
        public FrameWork()
        {

        }
        #region 公共参数
        /// <summary>
        /// Loaded from WebName. Likewise SecondTitle comes from SeoAddName, Url from WebUrl,
        /// AdminEmail from WebMail, Counter from WebCounter and CloseReason from WhyClose.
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
        public string SecondTitle
        {
            get
            {
                return m_SecondTitle;
            }
            set
            {
                m_SecondTitle = value;
            }
        }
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
        public string Counter
        {
            get { return m_Counter; }
            set { m_Counter = value; }
        }
        /// <summary>
        /// True only when the IsClose column reads "1"; AddOpenInfor writes its isOpen argument
        /// into that column.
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
        public string UseTemp
        {
            get { return m_UseTemp; }
            set { m_UseTemp = value; }
        }
        /// <summary>
        /// On load, this is the stored cachetime multiplied by 60, or 3600 when the column is NULL;
        /// the same value becomes the cache entry's ExpireTime.
        /// </summary>
        public int CacheTime
        {
            get
            {
                return m_CacheTime;
            }
            set {
                m_CacheTime = value;
            }
        }
        public int CacheType
        {
            get {
                return m_CacheType;
            }
            set {
                m_CacheType = value;
            }
        }
        #endregion
    }
}
