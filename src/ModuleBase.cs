/*
 * Base page for module pages. On load it reads site-wide SEO settings and per-module data, adds
 * keyword, description and author meta tags plus a skin stylesheet link to the head, sets the
 * title, and then checks the user's access. The current module is resolved from the "key" query
 * string (a tab ID) and the executing file's path, matched through BraneLio_Tab_Module and
 * BraneLio_Module_File. Most properties query the database on every read and turn failures into -1
 * or null instead of throwing. ModuleRedirect carries key forward so the next page resolves its
 * module the same way.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BraneLio;
using BraneLio.Common;

namespace BraneLio
{
    /// <summary>
    /// BasePage 的摘要说明
    /// </summary>
    public class ModuleBase : System.Web.UI.Page
    {
        /// <summary>
        /// Returns the application root virtual path, for example "/" at the site root or "/App"
        /// under a virtual directory.
        /// </summary>
        public static string VirtualPath()
        {
            return System.Web.HttpContext.Current.Request.ApplicationPath;
        }

        //UserID
        public int UserID
        {
            get
            {
                // A missing session entry throws on ToString, and a non-numeric one throws in
                // Parse. Both cases yield -1, which stands for no logged-in user.
                try
                {
                    return int.Parse(HttpContext.Current.Session["UserID"].ToString());
                }
                catch
                {
                    return -1;
                }
            }
        }

        //ModuleID
        public int ModuleID
        {
            get
            {
                try
                {
                    // Single quotes are doubled to keep both values inside their SQL string
                    // literals, and a missing key becomes "". Any exception in the lookup or the
                    // parse yields -1. Each read reruns this query, and OnLoad reads ModuleID
                    // several times.
                    return int.Parse(SqlControl.GetScalar("select ModuleID from BraneLio_Tab_Module where TabID ='" + (Request.QueryString["key"] ?? "").Replace("'", "''") + "' and ModuleID in (SELECT ModuleID from BraneLio_Module_File where FileName = '" + (ModuleFileName ?? "").Replace("'", "''") + "')").ToString());
                }
                catch
                {
                    return -1;
                }
            }
        }

        //ModuleFileName
        public string ModuleFileName
        {
            get
            {
                try
                {
                    // At the site root ApplicationPath is "/" (length 1), so the path is used
                    // whole. Under "/App", "/App/Modules/News.aspx" becomes "/modules/news.aspx",
                    // because both strings are lowercased before every occurrence of the root is
                    // removed.
                    if (Request.ApplicationPath.Length > 1)
                    {
                        return Request.CurrentExecutionFilePath.ToLower().Replace(Request.ApplicationPath.ToLower(), "");
                    }
                    else
                    {
                        return Request.CurrentExecutionFilePath.ToLower();
                    }
                }
                catch
                {
                    return null;
                }
            }
        }

        //ModuleFileGUID
        public string ModuleFileGUID
        {
            get
            {
                try
                {
                    // Returns the GUID of the runtime type, which is the derived page class rather
                    // than ModuleBase.
                    return this.GetType().GUID.ToString();
                }
                catch
                {
                    return null;
                }
            }
        }

        //MetaKeywords
        public string MetaKeywords
        {
            get
            {
                try
                {
                    // ModuleID is an int, so concatenating it needs no escaping. Any failure,
                    // including a null result, returns null.
                    return SqlControl.GetScalar("select Keywords from BraneLio_Module where ID='" + ModuleID + "'").ToString();
                }
                catch
                {
                    return null;
                }
            }
        }

        //MetaDescription
        public string MetaDescription
        {
            get
            {
                try
                {
                    return SqlControl.GetScalar("select Description from BraneLio_Module where ID='" + ModuleID + "'").ToString();
                }
                catch
                {
                    return null;
                }
            }
        }

        //获取Css样式路径
        public string CssStyle
        {
            get
            {
                object o = SqlControl.GetScalar("select CssUrl from BraneLio_Setup");
                // A missing or empty setting falls back to the "Default" skin folder.
                if (o == null || o.ToString() == "")
                {
                    return "Default";
                }
                else
                {
                    return o.ToString();
                }
            }
        }

        //获取模块名称
        public string ModuleName
        {
            get
            {
                try
                {
                    return SqlControl.GetScalar("select ModuleName from BraneLio_Module where ID='" + ModuleID + "'").ToString();
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Header is used directly, so the page must have a server-side head element.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            //从全局设置中取得keyword对象，并添加到类、页面
            object o_key = SqlControl.GetScalar("select SeoKeyWords from BraneLio_Setup");
            object o_title = SqlControl.GetScalar("select SeoAddName from BraneLio_Setup");

            HtmlMeta m_key = new HtmlMeta();
            m_key.Name = "keywords";
            m_key.Content = MetaKeywords;
            if (o_key != null)
            {
                // The global keywords are appended after the module's own keywords, separated by a
                // comma.
                m_key.Content += "," + o_key.ToString();
            }
            Header.Controls.Add(m_key);


            HtmlMeta m_desc = new HtmlMeta();
            m_desc.Name = "description";
            // A null MetaDescription still yields content that starts with the comma.
            m_desc.Content = MetaDescription + ",Powered by BraneLio";
            Header.Controls.Add(m_desc);

            HtmlMeta m_author = new HtmlMeta();
            m_author.Name = "Author";
            m_author.Content = "BraneLio,Fair,http://www.branelio.example";
            Header.Controls.Add(m_author);

            HtmlLink css = new HtmlLink();
            css.Attributes.Add("type", "text/css");
            css.Attributes.Add("rel", "stylesheet");
            // With no CssUrl set, this gives {root}/Skin/Default/style.css.
            css.Attributes.Add("href", Utils.RelativeWebRoot + "/Skin/" + CssStyle + "/style.css");
            this.Page.Header.Controls.Add(css);

            //调用标题
            Title = ModuleName;
            if (o_title != null)
            {
                // The global suffix is appended to the module name directly, with no separator.
                Title += o_title.ToString();
            }

            //访问权限确认
            if (Security.UserModuleCheck(UserID, ModuleID))
            {
                // This branch is reached only when the permission check passes. An unresolved
                // module (-1) is logged with the client address, URL and user agent, then sent to
                // the error page.
                if (ModuleID == -1)
                {
                    Security.AddWebLog(Request.UserHostAddress, Request.Url.AbsoluteUri, Request.UserAgent, "实体未定义", "该页面放入了框架但未进行任何定义", UserID, 1);
                    Server.Transfer("~/Error.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri) + "&message=" + Server.UrlEncode("实体未定义"));
                }
            }
            else
            {
                // Server.Transfer ends the current request, so base.OnLoad and the derived page's
                // Load handlers never run for denied users.
                Server.Transfer("~/Error.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri) + "&message=" + Server.UrlEncode("您暂时没有访问该模块的权限"));
            }

            // Raises the Load event, so a derived page's Page_Load runs only after the header
            // setup and the access check.
            base.OnLoad(e);
        }

        //跳转url加参数
        protected void ModuleRedirect(string url)
        {
            // For example, "edit.aspx?id=5" becomes "edit.aspx?id=5&key=3" and "list.aspx" becomes
            // "list.aspx?key=3". Response.Redirect then ends this response.
            if (url.IndexOf("?") > -1)
            {
                url = url + "&key=" + Server.UrlEncode(Request.QueryString["key"]);
            }
            else
            {
                url = url + "?key=" + Server.UrlEncode(Request.QueryString["key"]);
            }
            Response.Redirect(url);
        }
    }
}
