using System.Collections.Generic;
using System.Net;
using Xunit;

using static BraneLio.Tests.Forms;

namespace BraneLio.Tests
{
    /// <summary>The admin back end (JOBS A1, A3-A11), through HTTP against the started site.</summary>
    [Collection("site")]
    public class AdminTests
    {
        readonly Site site;
        public AdminTests(Site site) { this.site = site; }


        [Fact]
        public void AdminLoginGivesItsMessagesOpensTheFramesetAndLogsOut()
        {
            var c = site.NewClient();
            foreach (string page in new[] { "/Admin/Setup.aspx", "/Admin/Logs.aspx", "/Admin/Menu.aspx", "/Admin/Blog/Articles.aspx" })
                Assert.StartsWith("/Admin/Login.aspx?url=", c.Get(page).Location);
            // Anonymous posts to the admin pages change nothing.
            site.Sql("insert into BraneLio_Log(LogType,MessageTitle) values(1,'留着')");
            Assert.StartsWith("/Admin/Login.aspx?url=", c.Post("/Admin/Module/Define.aspx", Form("cmd", "save", "modulename", "匿名模块", "state", "1")).Location);
            Assert.StartsWith("/Admin/Login.aspx?url=", c.Post("/Admin/Tab/Define.aspx", Form("cmd", "save", "code", "ANON", "name", "匿名栏目", "state", "1")).Location);
            c.Post("/Admin/Logs.aspx", Form("id", site.Sql("select ID from BraneLio_Log where MessageTitle='留着'")));
            Assert.Equal("0|0|1", site.Sql("select (select count(*) from BraneLio_Module where ModuleName='匿名模块')||'|'||(select count(*) from BraneLio_Tab where TabCode='ANON')||'|'||count(*) from BraneLio_Log where MessageTitle='留着'"));
            Assert.Contains("请输入用户名", c.Post("/Admin/Login.aspx", Form("username", "", "password", "x")).Body);
            Assert.Contains("请输入密码", c.Post("/Admin/Login.aspx", Form("username", "admin", "password", "")).Body);
            Assert.Contains("用户名或密码错误", c.Post("/Admin/Login.aspx", Form("username", "admin", "password", "wrong")).Body);
            Assert.Equal("/Admin/Setup.aspx", c.Post("/Admin/Login.aspx?url=%2FAdmin%2FSetup.aspx", Form("username", "admin", "password", "admin")).Location);
            string frames = c.Get("/Admin/Index.aspx").Body;
            Assert.Contains("<frame src=\"Menu.aspx\"", frames);
            Assert.Contains("<frame src=\"Main.aspx\"", frames);
            Assert.Equal(HttpStatusCode.OK, c.Get("/Admin/Setup.aspx").Status);
            Assert.Contains("<title>管理员登录", c.Open("/Admin/Logout.aspx").Body);
            Assert.StartsWith("/Admin/Login.aspx", c.Get("/Admin/Index.aspx").Location);
        }

        [Fact]
        public void AnAdminSignedInAgainElsewhereIsSentToTheLoginAndCanSignInAgain()
        {
            var first = site.Admin();
            site.Admin();
            Assert.StartsWith("/Admin/Login.aspx", first.Get("/Admin/Index.aspx").Location);
            Assert.Contains("<title>管理员登录", first.Get("/Admin/Login.aspx").Body);
            first.Post("/Admin/Login.aspx", Form("username", "admin", "password", "admin"));
            Assert.Contains("<frame src=\"Menu.aspx\"", first.Get("/Admin/Index.aspx").Body);
        }

        [Fact]
        public void AdminLoginRedirectStaysOnThisSite()
        {
            var c = site.NewClient();
            Assert.Equal("/", c.Post("/Admin/Login.aspx?url=http%3A%2F%2Fexample.com%2F", Form("username", "admin", "password", "admin")).Location);
        }

        [Fact]
        public void EveryAdminMenuLinkOpensItsPage()
        {
            var c = site.Admin();
            string menu = c.Get("/Admin/Menu.aspx").Body;
            var links = System.Text.RegularExpressions.Regex.Matches(menu, "href=\"([^\"]+)\" target=\"mainFrame\"");
            Assert.True(links.Count >= 19);
            foreach (System.Text.RegularExpressions.Match link in links)
            {
                var r = c.Get("/Admin/" + link.Groups[1].Value);
                Assert.True(r.Status == HttpStatusCode.OK && !r.Body.Contains("HttpUnhandledException"), link.Groups[1].Value);
            }
        }

        [Fact]
        public void SetupSavesBasicInfoShownOnTheSiteAndClosingSendsPagesToError()
        {
            var c = site.Admin();
            Assert.Contains("successmessage", c.Post("/Admin/Setup.aspx", Form("cmd", "basic", "webname", "测试站点", "webdesc", "d", "weburl", "http://127.0.0.1", "webmail", "a@b.c", "webicp", "", "webcounter", "", "copyright", "c")).Body);
            Assert.Contains("测试站点", site.NewClient().Get("/Top.aspx").Body);
            Assert.Contains("successmessage", c.Post("/Admin/Setup.aspx", Form("cmd", "seo", "seoaddname", " - 附加标题", "seokeywords", "seo1,seo2")).Body);
            Assert.Contains("home,seo1,seo2", site.NewClient().Get("/Modules/Default.aspx?key=1").Body);
            c.Post("/Admin/Setup.aspx", Form("cmd", "smtp", "smtp", "smtp.example", "smtpuser", "u", "smtppassword", "p", "smtpemail", "m@example.com", "smtpport", "465", "smtpssl", "1"));
            Assert.Equal("smtp.example|465|1", site.Sql("select SMTP||'|'||SMTPPORT||'|'||SMTPSSL from BraneLio_Setup"));
            c.Post("/Admin/Setup.aspx", Form("cmd", "smtpserver", "smtp", "mail.example", "smtpuser", "u2", "smtppassword", "p2"));
            Assert.Equal("mail.example|u2|465", site.Sql("select SMTP||'|'||SMTPUser||'|'||SMTPPORT from BraneLio_Setup"));
            var open = Form("cmd", "open", "isclose", "1", "whyclose", "维护中", "allowall", "1", "indexpage", "1", "cssurl", "Default", "useurlrewrite", "0", "usetemp", "Default", "cachetime", "x", "cachetype", "1");
            Assert.Contains("缓存时间格式不正确", c.Post("/Admin/Setup.aspx", open).Body);
            Assert.Equal("0", site.Sql("select IsClose from BraneLio_Setup"));
            open["cachetime"] = "0";
            Assert.Contains("successmessage", c.Post("/Admin/Setup.aspx", open).Body);
            var visitor = site.NewClient();
            string location = visitor.Get("/Modules/Default.aspx?key=1").Location;
            Assert.Contains("/Error.aspx?message=", location);
            Assert.Contains("维护中", visitor.Get(location).Body);
            open["isclose"] = "0";
            c.Post("/Admin/Setup.aspx", open);
            Assert.Equal(HttpStatusCode.OK, visitor.Get("/Modules/Default.aspx?key=1").Status);
        }

        [Fact]
        public void SetupAddsListsAndDeletesBannedIps()
        {
            var c = site.Admin();
            Assert.Contains("successmessage", c.Post("/Admin/Setup.aspx", Form("cmd", "addip", "ip", "10.9.8.7")).Body);
            Assert.Contains("该IP已经存在", c.Post("/Admin/Setup.aspx", Form("cmd", "addip", "ip", "10.9.8.7")).Body);
            Assert.Contains("IP格式不正确", c.Post("/Admin/Setup.aspx", Form("cmd", "addip", "ip", "1")).Body);
            Assert.Contains("10.9.8.7", c.Get("/Admin/Setup.aspx").Body);
            string id = site.Sql("select ID from BraneLio_VisitControl where IP='10.9.8.7'");
            c.Post("/Admin/Setup.aspx", Form("cmd", "delip", "id", id));
            Assert.DoesNotContain("10.9.8.7", c.Get("/Admin/Setup.aspx").Body);
        }

        [Fact]
        public void TabsSaveDisableAndRefuseToDeleteAParent()
        {
            var c = site.Admin();
            Assert.Contains("successmessage", c.Post("/Admin/Tab/Define.aspx", Form("cmd", "save", "code", "NEWS", "name", "新闻", "orderid", "5", "state", "1", "showinmenu", "1")).Body);
            string id = site.Sql("select ID from BraneLio_Tab where TabCode='NEWS'");
            Assert.Contains(">新闻<", site.NewClient().Get("/Top.aspx").Body);
            Assert.Contains("successmessage", c.Post("/Admin/Tab/Define.aspx", Form("cmd", "savetree", "code", "NEWS2", "name", "子栏目", "orderid", "1", "preid", id, "state", "1", "showinmenu", "1", "mid", "1")).Body);
            Assert.Contains("子栏目", c.Get("/Admin/Tab/Define.aspx").Body);
            Assert.Equal("1", site.Sql("select ModuleID from BraneLio_Tab_Module where TabID=(select ID from BraneLio_Tab where TabCode='NEWS2')"));
            Assert.Contains("该页面还存在下级页面，不可删除", c.Post("/Admin/Tab/Define.aspx", Form("cmd", "delete", "id", id)).Body);
            c.Post("/Admin/Tab/Define.aspx", Form("cmd", "disable", "id", id));
            Assert.DoesNotContain(">新闻<", site.NewClient().Get("/Top.aspx").Body);
        }

        [Fact]
        public void UsersAndGroupsWithParentsAndMembers()
        {
            var c = site.Admin();
            Assert.Contains("successmessage", c.Post("/Admin/Users.aspx", Form("cmd", "saveuser", "username", "reader", "password", "pw1", "email", "r@example.com", "state", "1", "super", "0")).Body);
            Assert.Contains("该用户名或电子邮箱已经存在", c.Post("/Admin/Users.aspx", Form("cmd", "saveuser", "username", "reader", "password", "pw1", "email", "x@example.com", "state", "1", "super", "0")).Body);
            var visitor = site.NewClient();
            Assert.Equal(HttpStatusCode.Found, visitor.Post("/Login.aspx", Form("cmd", "login", "username", "reader", "password", "pw1")).Status);
            Assert.Contains(">reader<", visitor.Get("/Login.aspx").Body);

            c.Post("/Admin/Users.aspx", Form("cmd", "savegroup", "groupcode", "EDIT", "groupname", "编辑组", "groupdesc", "", "preid", "0"));
            string parent = site.Sql("select ID from BraneLio_Group where GroupCode='EDIT'");
            c.Post("/Admin/Users.aspx", Form("cmd", "savegroup", "groupcode", "EDIT2", "groupname", "编辑子组", "groupdesc", "", "preid", parent));
            Assert.Equal(parent, site.Sql("select PreID from BraneLio_Group where GroupCode='EDIT2'"));
            Assert.Contains("编辑子组", c.Get("/Admin/Tab/Define.aspx?id=1").Body);
            string uid = site.Sql("select ID from BraneLio_User where UserName='reader'");
            c.Post("/Admin/Users.aspx", Form("cmd", "addmember", "gid", parent, "uid", uid));
            Assert.Contains("r@example.com", c.Get("/Admin/Users.aspx?gid=" + parent).Body);
            Assert.Contains("该页面还存在下级分组，不可删除", c.Post("/Admin/Users.aspx", Form("cmd", "delgroup", "id", parent)).Body);
        }

        [Fact]
        public void WebAdminChangesTheSignedInAdminsPassword()
        {
            site.Sql("insert into BraneLio_User(UserName,PassWord,State,SuperAdmin,Email) values('boss','" + Security.MD5("old") + "',1,1,'boss@example.com')");
            var c = site.NewClient();
            c.Post("/Admin/Login.aspx", Form("username", "boss", "password", "old"));
            string page = c.Get("/Admin/WebAdmin.aspx").Body;
            Assert.Contains(">boss<", page);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(page, "<form "));
            Assert.Contains("两次密码输入不一致", c.Post("/Admin/WebAdmin.aspx", Form("cmd", "password", "pwd1", "a", "pwd2", "b")).Body);
            Assert.Contains("successmessage", c.Post("/Admin/WebAdmin.aspx", Form("cmd", "password", "pwd1", "new", "pwd2", "new")).Body);
            Assert.Equal(HttpStatusCode.Found, site.NewClient().Post("/Admin/Login.aspx", Form("username", "boss", "password", "new")).Status);
        }

        [Fact]
        public void LogsListSearchViewAndDelete()
        {
            var c = site.Admin();
            string id = site.Sql("select max(ID) from BraneLio_Log where MessageTitle='管理员admin登录'");
            Assert.Contains("管理员admin登录", c.Get("/Admin/Logs.aspx").Body);
            Assert.Contains("管理员admin登录", c.Get("/Admin/Logs.aspx?keyword=admin").Body);
            Assert.DoesNotContain("管理员admin登录", c.Get("/Admin/Logs.aspx?keyword=nothing-like-this").Body);
            Assert.Contains("管理员登录，账号：admin", c.Get("/Admin/Logs.aspx?id=" + id).Body);
            c.Post("/Admin/Logs.aspx", Form("id", id));
            Assert.Equal("", site.Sql("select ID from BraneLio_Log where ID=" + id));
        }

        [Fact]
        public void TabListModuleLinkOpensItsEditFormAndModulesAndModuleFilesAreSaved()
        {
            var c = site.Admin();
            // The tab list links each tab's module to its edit form.
            var link = System.Text.RegularExpressions.Regex.Match(c.Get("/Admin/Tab/Define.aspx").Body, "<a href=(\\S+)>首页</a>");
            string edit = new System.Uri(new System.Uri("http://localhost/Admin/Tab/Define.aspx"), link.Groups[1].Value).PathAndQuery;
            var form = c.Get(edit);
            Assert.Contains("编辑模块 首页", form.Body);
            Assert.Contains("/Modules/Default.aspx", form.Body);
            // A browser reads the page, and sends its form back, as UTF-8 only when the header says so.
            Assert.Equal("utf-8", form.Message.Content.Headers.ContentType.CharSet);
            Assert.Contains("successmessage", c.Post(edit, Form("cmd", "save", "id", "1", "modulename", "首页", "keywords", "home", "description", "首页模块", "state", "1", "defaultfileid", "1")).Body);
            Assert.Equal("首页模块", site.Sql("select Description from BraneLio_Module where ID=1"));
            Assert.Contains("successmessage", c.Post("/Admin/Module/Define.aspx", Form("cmd", "save", "modulename", "新模块", "keywords", "k", "description", "d", "state", "1")).Body);
            string id = site.Sql("select ID from BraneLio_Module where ModuleName='新模块'");
            c.Post("/Admin/Module/Define.aspx", Form("cmd", "savefile", "moduleid", id, "filename", "/Modules/Default.aspx", "filetitle", "t", "filenote", "n", "show", "1"));
            Assert.Equal("1", site.Sql("select count(*) from BraneLio_Module_File where ModuleID=" + id));
            c.Post("/Admin/Module/Define.aspx", Form("cmd", "delete", "id", id));
            Assert.Equal("0", site.Sql("select count(*) from BraneLio_Module_File where ModuleID=" + id));
        }

        [Fact]
        public void CacheListsItemsAndClearsTheChosenOnes()
        {
            var c = site.Admin();
            var open = Form("cmd", "open", "isclose", "0", "whyclose", "", "allowall", "1", "indexpage", "1", "cssurl", "Default", "useurlrewrite", "0", "usetemp", "Default", "cachetime", "60", "cachetype", "1");
            c.Post("/Admin/Setup.aspx", open);
            try
            {
                site.NewClient().Get("/Top.aspx");
                Assert.Contains("FRAMEWORK", c.Get("/Admin/Cache.aspx").Body);
                var r = c.PostBack("/Admin/Cache.aspx", Form("ClearButton", "清除选中的缓存"), "FRAMEWORK");
                Assert.Contains("已清除", r.Body);
                Assert.DoesNotContain(">FRAMEWORK<", r.Body);
            }
            finally
            {
                open["cachetime"] = "0";
                c.Post("/Admin/Setup.aspx", open);
            }
        }

        [Fact]
        public void OnlineListsSessionsAndSetsChosenOnesOffLine()
        {
            site.Sql("insert into BraneLio_User(UserName,PassWord,State,SuperAdmin,Email) values('walker','" + Security.MD5("w") + "',1,0,'w@example.com')");
            var visitor = site.NewClient();
            visitor.Post("/Login.aspx", Form("cmd", "login", "username", "walker", "password", "w"));
            var c = site.Admin();
            Assert.Contains("walker", c.Get("/Admin/Online.aspx").Body);
            var r = c.PostBack("/Admin/Online.aspx", Form("OffLineButton", "设为离线"), ">walker<");
            Assert.DoesNotContain(">walker<", r.Body);
        }
    }
}
