using System.Collections.Generic;
using System.Net;
using Xunit;

using static BraneLio.Tests.Forms;

namespace BraneLio.Tests
{
    /// <summary>The portal (JOBS P1-P11), through HTTP against the started site.</summary>
    [Collection("site")]
    public class PortalTests
    {
        readonly Site site;
        public PortalTests(Site site) { this.site = site; }


        Dictionary<string, string> Open(string allowAll, string urlRewrite)
        {
            return Form("cmd", "open", "isclose", "0", "whyclose", "", "allowall", allowAll, "indexpage", "1", "cssurl", "Default",
                "useurlrewrite", urlRewrite, "usetemp", "Default", "cachetime", "0", "cachetype", "1");
        }

        [Fact]
        public void IndexGoesToTheStartTabsModulePage()
        {
            var c = site.NewClient();
            Assert.Equal("/Modules/Default.aspx?key=1", c.Get("/Index.aspx").Location);
            string page = c.Get("/Modules/Default.aspx?key=1").Body;
            Assert.Contains("id=\"module\">首页<", page);
            Assert.Contains("<meta name=\"keywords\" content=\"home,", page);
            Assert.Contains("/Skin/Default/style.css", page);
        }

        [Fact]
        public void MenuListsShownTabsInOrderWithAndWithoutUrlRewrite()
        {
            string top = site.NewClient().Get("/Top.aspx").Body;
            Assert.True(top.IndexOf(">首页<") < top.IndexOf(">博客<"));
            Assert.Contains("href=\"/Modules/Default.aspx?key=1\"", top);
            Assert.Contains("href=\"/Blog.aspx?type=Index\"", top);
            var admin = site.Admin();
            admin.Post("/Admin/Setup.aspx", Open("1", "1"));
            Assert.Contains("href=\"/Tab-1.aspx\"", site.NewClient().Get("/Top.aspx").Body);
            admin.Post("/Admin/Setup.aspx", Open("1", "0"));
            Assert.Contains("href=\"/Tabs/1.aspx\"", site.NewClient().Get("/Menu.aspx").Body);
        }

        [Fact]
        public void TopMenuAndTabTreeLinksOpenTheirPages()
        {
            site.Sql("insert into BraneLio_Tab(TabCode,TabName,OrderID,PreID,State,ShowInMenu,AddTime) values('CHILD','子页面',1,1,1,1,'2026/1/1 0:00:00');" +
                "insert into BraneLio_Tab_Module(TabID,ModuleID,State,AddTime) select ID,1,1,'2026/1/1 0:00:00' from BraneLio_Tab where TabCode='CHILD'");
            var c = site.NewClient();
            string menu = c.Get("/Modules/Default.aspx?key=1").Body, tree = c.Get("/Menu.aspx").Body;
            foreach (string page in new[] { menu, tree })
            {
                foreach (string tab in new[] { "首页", "子页面" })
                    Assert.Contains("id=\"module\">首页<", c.Open(WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Match(page, "href=\"([^\"]+)\"[^>]*>" + tab + "</a>").Groups[1].Value)).Body);
                Assert.Contains("id=\"articles\"", c.Open(WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Match(page, "href=\"([^\"]+)\"[^>]*>博客</a>").Groups[1].Value)).Body);
            }
        }

        [Fact]
        public void TabUrlsReachTheModulePage()
        {
            var c = site.NewClient();
            foreach (string url in new[] { "/Tab-1.aspx", "/TAB-1.aspx", "/Tab-1.aspx?v=1.2", "/Tabs/1.aspx", "/Tab/1/TabControl/list/Params/page/2/Default.aspx" })
                Assert.Contains("id=\"module\">首页<", c.Get(url).Body);
            Assert.Contains("栏目 1 ", c.Get("/Tab/1/TabControl/list/Params/page/2/Default.aspx").Body);
            Assert.Equal("/Blog.aspx?key=1", c.Get("/Modules/Default.aspx?key=1&go=/Blog.aspx").Location);
        }

        [Fact]
        public void ModuleAccessFollowsAllowAllAndModuleGrants()
        {
            site.Sql("insert into BraneLio_User(UserName,PassWord,State,SuperAdmin,Email) values('granted','" + Security.MD5("g") + "',1,0,'g@example.com')");
            string uid = site.Sql("select ID from BraneLio_User where UserName='granted'");
            site.Sql("insert into BraneLio_Tab_User(Type,TMID,UID) values(2,1," + uid + ")");
            var admin = site.Admin();
            admin.Post("/Admin/Setup.aspx", Open("0", "0"));
            try
            {
                var visitor = site.NewClient();
                Assert.Contains("您暂时没有访问该模块的权限", visitor.Get("/Modules/Default.aspx?key=1").Body);
                Assert.Contains("您暂时没有访问该模块的权限", site.NewClient().Get("/Frame.aspx").Body);
                var user = site.NewClient();
                user.Post("/Login.aspx", Form("cmd", "login", "username", "granted", "password", "g"));
                Assert.Contains("id=\"module\">首页<", user.Get("/Modules/Default.aspx?key=1").Body);
            }
            finally
            {
                admin.Post("/Admin/Setup.aspx", Open("1", "0"));
            }
            Assert.Contains("<frame src=\"Menu.aspx\"", site.NewClient().Get("/Frame.aspx").Body);
        }

        [Fact]
        public void UndefinedModuleGoesToErrorAndIsLogged()
        {
            Assert.Contains("实体未定义", site.NewClient().Get("/Modules/Default.aspx?key=999").Body);
            Assert.Equal("1", site.Sql("select count(*)>0 from BraneLio_Log where MessageTitle='实体未定义'"));
        }

        [Fact]
        public void SiteLoginShowsTheUserAndLogoutEndsIt()
        {
            site.Sql("insert into BraneLio_User(UserName,PassWord,State,SuperAdmin,Email) values('member','" + Security.MD5("m") + "',1,0,'m@example.com')");
            var c = site.NewClient();
            Assert.Contains("用户名或密码错误", c.Post("/Login.aspx", Form("cmd", "login", "username", "member", "password", "bad")).Body);
            Assert.Equal("/Index.aspx", c.Post("/Login.aspx?url=http%3A%2F%2Fexample.com%2F", Form("cmd", "login", "username", "member", "password", "m")).Location);
            Assert.Equal("/Modules/Default.aspx?key=1", c.Post("/Login.aspx?url=%2FModules%2FDefault.aspx%3Fkey%3D1", Form("cmd", "login", "username", "member", "password", "m")).Location);
            Assert.Contains("id=\"username\">member<", c.Get("/Modules/Default.aspx?key=1").Body);
            var admin = site.Admin();
            Assert.Contains(">member<", admin.Get("/Admin/Online.aspx").Body);
            Assert.Equal("/Login.aspx", c.Get("/Login.aspx?cmd=logout").Location);
            Assert.DoesNotContain("id=\"username\"", c.Get("/Login.aspx").Body);
        }

        [Fact]
        public void CopyRightControlShowsTheSetupCopyRightAndVersion()
        {
            Assert.Contains("Powered by <a href=http://www.branelio.example target=_blank>BraneLio</a> 1.0.0", site.NewClient().Get("/Login.aspx").Body);
        }

        [Fact]
        public void OnlineListTakesLoginsFromManyThreadsWhileItIsRead()
        {
            var list = new List<LoginInfor>();
            var writers = new System.Threading.Tasks.Task[4];
            for (int t = 0; t < writers.Length; t++)
            {
                int first = t * 1000;
                writers[t] = System.Threading.Tasks.Task.Run(() =>
                {
                    for (int i = first; i < first + 1000; i++)
                        LoginInfor.Insert(list, new LoginInfor { SessionID = "s" + i, UserID = i });
                });
            }
            while (!System.Threading.Tasks.Task.WaitAll(writers, 0))
                LoginInfor.GetLoginInfor(list, "none");
            Assert.Equal(4000, list.Count);
        }

        [Fact]
        public void GlobalCountsSessionsForTheOnlineList()
        {
            var admin = site.Admin();
            string before = System.Text.RegularExpressions.Regex.Match(admin.Get("/Admin/Online.aspx").Body, "（(\\d+) 个会话）").Groups[1].Value;
            site.NewClient().Get("/Login.aspx");
            string after = System.Text.RegularExpressions.Regex.Match(admin.Get("/Admin/Online.aspx").Body, "（(\\d+) 个会话）").Groups[1].Value;
            Assert.Equal(int.Parse(before) + 1, int.Parse(after));
        }
    }
}
