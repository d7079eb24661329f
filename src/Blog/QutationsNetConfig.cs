/*
 * Fetches the newest item from an XML feed and holds the settings that drive periodic import of
 * those items into Qutations. ArtTags carries one item's id, title and pubDate, filled by LoadRSS.
 * QutationConfig persists the comma-separated QQ numbers and a UseQQ on/off flag in a one-row
 * table. SetQQAuto starts a one-minute timer whose handler rereads the config on every tick and
 * either runs Qutations.AddFromQQ or disables that timer.
 */
using System;
using System.Data;
using System.Linq;
using System.Timers;

namespace BraneLio.Blog
{
    public class ArtTags
    {
        private string _id;
        private string _pubDate;
        private string _title;

        public ArtTags()
        {
        }

        public string id
        {
            get { return this._id; }
            set { this._id = value; }
        }
        public string pubDate
        {
            get { return this._pubDate; }
            set { this._pubDate = value; }
        }
        public string title
        {
            get { return this._title; }
            set { this._title = value; }
        }
        /// <summary>
        /// 得到签名档
        /// </summary>
        /// <param name="RssUrl"></param>
        /// <returns></returns>
        static public ArtTags LoadRSS(string RssUrl)
        {
            ArtTags subArtTags = new ArtTags();
            System.Xml.XmlDocument RSSXml = new System.Xml.XmlDocument();
            RSSXml.XmlResolver = null;
            if (RssUrl != "")
            {
                try
                {
                    System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                    // DTD content in the feed is ignored rather than processed.
                    settings.DtdProcessing = System.Xml.DtdProcessing.Ignore;
                    using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(RssUrl, settings))
                    {
                        RSSXml.Load(reader);
                    }
                    if (RSSXml.HasChildNodes == false)
                    {
                        return subArtTags;
                    }
                    else
                    {
                        // Only the first item element is read. If the feed has none, this is null
                        // and the next line throws, which the catch turns into an empty result.
                        System.Xml.XmlNode rss = RSSXml.GetElementsByTagName("item")[0];
                        if (rss.HasChildNodes == false)
                        {
                            return subArtTags;
                        }
                        else
                        {
                            // The id comes from an attribute on the item element, not from a child
                            // element.
                            subArtTags.id = rss.Attributes["id"] == null ? null : rss.Attributes["id"].Value;
                            System.Xml.XmlNodeList rssItems;
                            rssItems = rss.ChildNodes;
                            foreach (System.Xml.XmlNode rssSubNode in rssItems)
                            {
                                string nodeName = rssSubNode.Name;
                                switch (nodeName)
                                {
                                    // Children other than title and pubDate are ignored, and if
                                    // either is missing its property stays null.
                                    case "title": subArtTags.title = rssSubNode.InnerText; break;
                                    case "pubDate": subArtTags.pubDate = rssSubNode.InnerText; break;
                                }
                            }
                            return subArtTags;
                        }
                    }
                }
                catch { }
                return subArtTags;
            }
            else
            {
                return subArtTags;
            }
        }
    }
    public class QutationConfig
    {
        private string qq = "";
        public string QQ
        {
            get { return qq; }
            set { qq = value; }
        }
        private int useqq = 0;
        public int UseQQ
        {
            get { return useqq; }
            set { useqq = value; }
        }
        #region 读取说说配置
        /// <summary>
        /// Keeps the table at one row: when any rows exist it updates all of them, otherwise it
        /// inserts one. It then returns "1".
        /// </summary>
        public string Setup()
        {
            string sql = "select count(*) from qutationsconfig";
            if (Convert.ToInt32(SqlControl.GetScalar(sql)) > 0)
            {
                sql = "update qutationsconfig set qq=@qq,useqq='" + this.UseQQ + "'";
            }
            else
            {
                sql = "insert into qutationsconfig(qq,useqq) values (@qq,'" + this.UseQQ + "')";
            }
            DBParameter[] param = 
            {
                new DBParameter(DbType.String,"qq",this.QQ)
            };
            SqlControl.NonQuery(sql, param);
            return "1";
        }
        static public QutationConfig GetConfig()
        {
            QutationConfig con = new QutationConfig();
            DataTable dt = SqlControl.GetDataTable("select * from qutationsconfig");
            // Values are read only when exactly one row exists. With no rows or several, the
            // defaults are returned (QQ empty, UseQQ 0), which turns auto import off.
            if (dt.Rows.Count == 1)
            {
                con.QQ = dt.Rows[0]["qq"].ToString();
                con.UseQQ = Convert.ToInt32(dt.Rows[0]["useqq"]);
            }
            return con;
        }
        #endregion
        #region 自动运行
        #region 执行
        /// <summary>
        /// Rereads the config on every tick, so a change to UseQQ takes effect within a minute
        /// without restarting the timer.
        /// </summary>
        public static void time_Elapsed(object sender, ElapsedEventArgs e)
        {
            QutationConfig config = GetConfig();
            if (config.UseQQ == 1)
            {
                Qutations.AddFromQQ();
            }
            else
            {
                // sender must be the System.Timers.Timer that raised the event. Once disabled, it
                // stays off until SetQQAuto builds a new timer.
                System.Timers.Timer timer = (System.Timers.Timer)sender;
                timer.Enabled = false;

            }
        }
        #endregion
        #region 执行方法
        /// <summary>
        /// 开启自动任务
        /// </summary>
        static public void SetQQAuto()
        {
            // Each call creates a separate timer, so two calls lead to two imports per minute.
            System.Timers.Timer timer = new System.Timers.Timer();  //实例化Timer类，设置间隔时间为60000毫秒(1秒=1000毫秒)              
            timer.Interval = 60000;
            timer.Enabled = true;//是否执行System.Timers.Timer.Elapsed事件；    
            // The handler is attached after Enabled is set. The first tick comes only after the
            // interval, so it is attached in timer.
            timer.Elapsed += new System.Timers.ElapsedEventHandler(time_Elapsed);//到达时间的时候执行事件；          
        }
        #endregion
        #endregion
    }
}
