/*
 * Static helpers behind the site setup screen that read and write the BraneLio_Setup settings and
 * the BraneLio_VisitControl IP list. Most return "1" on success or a message string otherwise.
 * BraneLio_Setup is treated as a single row: if any row exists, the update has no WHERE clause and
 * rewrites every row; otherwise a row is inserted. Saving the site, SEO or open/cache settings
 * clears the FRAME/FRAMEWORK cache entry, so FrameWorkController.PortalFrameWork rebuilds its
 * FrameWork from the table on the next call.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

namespace BraneLio.Admin
{
    public partial class Setup : Page
    {
        public static System.Data.DataTable getBasicInfor()
        {
            return SqlControl.GetDataTable("select * from BraneLio_Setup");
        }
        public static System.Data.DataTable getDisallowIP()
        {
            return SqlControl.GetDataTable("select * from BraneLio_VisitControl");
        }
        /// <summary>
        /// Returns "1" whether or not a row with that id existed, because the result of NonQuery is
        /// not checked; any exception becomes the failure message.
        /// </summary>
        public static string DelDisallowIP(string id)
        {
            try
            {
                DBParameter[] para = new DBParameter[1];
                para[0] = new DBParameter(DbType.String, "id", id);
                SqlControl.NonQuery("delete from BraneLio_VisitControl where id=@id", para);
                return "1";
            }
            catch
            {
                return "操作失败";
            }
        }
        /// <summary>
        /// A trimmed length under 4 is rejected, and an IP that is already listed returns a message
        /// instead of adding a duplicate. A null ip throws in Trim, which the outer catch turns
        /// into the failure message.
        /// </summary>
        public static string AddDisallowIP(string ip)
        {
            try
            {
                if (ip.Trim().Length < 4)
                {
                    return "IP格式不正确";
                }
                string sql = "select count(id) from BraneLio_VisitControl where ip=@ip";
                DBParameter[] para = new DBParameter[1];
                para[0] = new DBParameter(DbType.String, "ip", ip);
                if (Convert.ToInt32(SqlControl.GetScalar(sql, para)) > 0)
                {
                    return "该IP已经存在";
                }
                try
                {
                    // Reuses the single ip parameter built for the count query.
                    SqlControl.NonQuery("insert into BraneLio_VisitControl(ip) values (@ip)", para);
                    return "1";
                }
                catch
                {
                    return "操作失败";
                }
            }
            catch
            {
                return "操作失败";
            }
        }
        /// <summary>
        /// The count query runs outside the try, so its errors reach the caller rather than
        /// becoming the error message; only the write and the cache clear are caught.
        /// </summary>
        public static string AddBasicInfor(string webname,string desc,string url,string webmail,string webicp,string webcounter,string copyright)
        {
            string sql = "select count(id) from BraneLio_Setup";
            string inupd="";
            if (Convert.ToInt32(SqlControl.GetScalar(sql)) > 0)
            {
                inupd = "update BraneLio_Setup set WebName=@webname,WebDesc=@webdesc,WebUrl=@weburl,WebMail=@webmail,CopyRight=@copyright,WebICP=@webicp,WebCounter=@webcounter";
            }
            else
            {
                inupd = "insert into BraneLio_Setup(webname,webdesc,weburl,webmail,webicp,webcounter,copyright) values (@webname,@webdesc,@weburl,@webmail,@webicp,@webcounter,@copyright)";
            }
            DBParameter[] para = new DBParameter[7];
            para[0] = new DBParameter(DbType.String, "webname", webname);
            para[1] = new DBParameter(DbType.String, "weburl", url);
            para[2] = new DBParameter(DbType.String, "webmail", webmail);
            para[3] = new DBParameter(DbType.String, "webicp", webicp);
            para[4] = new DBParameter(DbType.String, "webcounter", webcounter);
            para[5] = new DBParameter(DbType.String, "copyright", copyright);
            para[6] = new DBParameter(DbType.String, "webdesc", desc);
            try
            {
                SqlControl.NonQuery(inupd, para);
                // Written as BraneLio.Cache because inside this namespace the bare name Cache
                // refers to the admin Cache page class.
                BraneLio.Cache cache = new BraneLio.Cache();
                cache.CacheItemName = "FRAMEWORK";
                cache.CacheName = "FRAME";
                cache.Clear();
                return "1";
            }
            catch
            {
                return "系统错误";
            }
        }
        public static string AddSEOInfor(string secondname, string keywords)
        {
            string sql = "select count(id) from BraneLio_Setup";
            string inupd = "";
            if (Convert.ToInt32(SqlControl.GetScalar(sql)) > 0)
            {
                inupd = "update BraneLio_Setup set SeoAddName=@seoaddname,SeoKeyWords=@seokeywords";
            }
            else
            {
                inupd = "insert into BraneLio_Setup(SeoAddName,SeoKeyWords) values (@seoaddname,@seokeywords)";
            }
            DBParameter[] para = new DBParameter[2];
            para[0] = new DBParameter(DbType.String, "seoaddname", secondname);
            para[1] = new DBParameter(DbType.String, "seokeywords", keywords);
            try
            {
                SqlControl.NonQuery(inupd, para);
                BraneLio.Cache cache = new BraneLio.Cache();
                cache.CacheItemName = "FRAMEWORK";
                cache.CacheName = "FRAME";
                cache.Clear();
                return "1";
            }
            catch
            {
                return "系统错误";
            }
        }
        /// <summary>
        /// The port and the SSL flag are stored as text: the port as its decimal string, SSL as "1"
        /// or "0". No cache entry is cleared after this save.
        /// </summary>
        public static string AddSMTPInfor(string smtp, string user, string pwd, string email,int port,bool useSSL)
        {

            string sql = "select count(id) from BraneLio_Setup";
            string inupd = "";
            if (Convert.ToInt32(SqlControl.GetScalar(sql)) > 0)
            {
                inupd = "update BraneLio_Setup set "+
                         "SMTP=@smtp,"+
                         "SMTPUser=@smtpuser,"+
                         "SMTPPassword=@smtppassword,"+
                         "SMTPPORT=@smtpport,"+
                         "SMTPSSL=@smtpssl,"+
                         "SMTPEmail=@smtpemail";
            }
            else
            {
                inupd = "insert into BraneLio_Setup(SMTP,SMTPUser,SMTPPassword,SMTPPORT,SMTPSSL,SMTPEmail) values (@smtp,@smtpuser,@smtppassword,@smtpport,@smtpssl,@smtpemail)";
            }
            DBParameter[] para = new DBParameter[6];
            para[0] = new DBParameter(DbType.String, "smtp", smtp);
            para[1] = new DBParameter(DbType.String, "smtpuser", user);
            para[2] = new DBParameter(DbType.String, "smtppassword", pwd);
            para[3] = new DBParameter(DbType.String, "smtpport", port.ToString());
            para[4] = new DBParameter(DbType.String, "smtpssl", (useSSL ? "1" : "0"));
            para[5] = new DBParameter(DbType.String, "smtpemail", email);
            try
            {
                SqlControl.NonQuery(inupd, para);
                return "1";
            }
            catch
            {
                return "系统错误";
            }
        }
        /// <summary>
        /// cachetime must pass RegLib.IsNum before anything is written. isOpen goes into the
        /// IsClose column, which PortalFrameWork reads as closed only when it is "1". cachetime is
        /// stored as given and multiplied by 60 on load, so 5 becomes a CacheTime of 300.
        /// </summary>
        public static string AddOpenInfor(string isOpen, string reason,string UseTemp,string cachetime,string cachetype)
        {
            if (!BraneLio.Common.RegLib.IsNum(cachetime))
            {
                return "缓存时间格式不正确";
            }
            string sql = "select count(id) from BraneLio_Setup";
            string inupd = "";
            if (Convert.ToInt32(SqlControl.GetScalar(sql)) > 0)
            {
                inupd = "update BraneLio_Setup set IsClose=@isclose,"+
                         "WhyClose=@whyclose,"+
                         "UseTemp=@usetemp,"+
                         "cachetime=@cachetime,"+
                         "cachetype=@cachetype";
            }
            else
            {
                inupd = "insert into BraneLio_Setup(IsClose,WhyClose,UseTemp,cachetime,cachetype) values (@isclose,@whyclose,@usetemp,@cachetime,@cachetype)";
            }
            DBParameter[] para = new DBParameter[5];
            para[0] = new DBParameter(DbType.String, "isclose", isOpen);
            para[1] = new DBParameter(DbType.String, "whyclose", reason);
            para[2] = new DBParameter(DbType.String, "usetemp", UseTemp);
            para[3] = new DBParameter(DbType.String, "cachetime", cachetime);
            para[4] = new DBParameter(DbType.String, "cachetype", cachetype);
            try
            {
                SqlControl.NonQuery(inupd, para);
                BraneLio.Cache cache = new BraneLio.Cache();
                cache.CacheItemName = "FRAMEWORK";
                cache.CacheName = "FRAME";
                cache.Clear();
                return "1";
            }
            catch
            {
                return "系统错误";
            }
        }
    }
}
