using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

using static BraneLio.Tests.Forms;

namespace BraneLio.Tests
{
    /// <summary>The web controls and file handling (JOBS W1-W10) on the pages that use them.</summary>
    [Collection("site")]
    public class ControlsTests
    {
        readonly Site site;
        public ControlsTests(Site site) { this.site = site; }


        static string Ids(string body)
        {
            var ids = new List<string>();
            foreach (Match m in Regex.Matches(body, "<td>(\\d+)</td><td>[^<]*</td><td>排序用</td>")) ids.Add(m.Groups[1].Value);
            return string.Join(",", ids);
        }

        [Fact]
        public void DataGridSortsBothWaysAndPages()
        {
            for (int i = 0; i < 22; i++)
                site.Sql("insert into BLOG_ARTICLE_COMMENT(COMMENTCONTENT,COMMENTTIME,COMMENTUSERNAME,COMMENTMAIL,COMMENTAID,COMMENTIP) values('排序评论','2025/1/1 0:00:00','排序用','a@b.c',999,'x')");
            var c = site.Admin();
            string page = c.Get("/Admin/Blog/Comments.aspx").Body;
            string sortById = Regex.Match(page, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">ID<").Groups[1].Value;
            var asc = c.PostBack("/Admin/Blog/Comments.aspx", Form("__EVENTTARGET", sortById));
            Assert.Contains("class=\"ASC\"", asc.Body);
            var desc = c.PostBack("/Admin/Blog/Comments.aspx", asc.Body, Form("__EVENTTARGET", sortById));
            Assert.Contains("class=\"DESC\"", desc.Body);
            string ascIds = Ids(asc.Body), descIds = Ids(desc.Body);
            Assert.NotEqual("", ascIds);
            Assert.NotEqual(ascIds, descIds);
            string pageTwo = Regex.Match(asc.Body, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">2<").Groups[1].Value;
            Assert.NotEqual("", pageTwo);
            var second = c.PostBack("/Admin/Blog/Comments.aspx", asc.Body, Form("__EVENTTARGET", pageTwo));
            Assert.Contains("<span>2</span>", second.Body);
        }

        [Fact]
        public void ChildGridsExpandWithTheTreeImagesAndResourcesAreServed()
        {
            var c = site.Admin();
            string page = c.Get("/Admin/Controls.aspx").Body;
            Assert.Matches("<tr class=\"child\" style=\"display:none;\" id=\"childTypes0\">", page);
            Assert.Contains("showChild(&#39;childTypes0&#39;,this)", page);
            var resources = Regex.Matches(page, "(/WebResource\\.axd\\?d=[^\"&]+&(amp;)?t=\\d+)");
            var types = new HashSet<string>();
            foreach (Match m in resources)
            {
                var r = c.Get(m.Groups[1].Value.Replace("&amp;", "&"));
                types.Add(r.Message.Content.Headers.ContentType.MediaType + (r.Body.Contains("function showCalendar") ? ":calendar" : r.Body.Contains("function drag") ? ":drag" : ""));
            }
            Assert.Contains("image/gif", types);
            Assert.Contains("text/javascript:calendar", types);
            Assert.Contains("text/javascript:drag", types);
        }

        [Fact]
        public void DataGridBindsASourceThatIsNoTableWhileASortIsSet()
        {
            var grid = new BraneLio.WebControl.DataGrid { DataSource = new List<string> { "b", "a" }, SortField = "x" };
            Assert.Null(Record.Exception(() => grid.DataBind()));
        }

        [Fact]
        public void TreeViewGivesBackTheTickedNodesAfterAPost()
        {
            var c = site.Admin();
            var r = c.PostBack("/Admin/Controls.aspx", Form("Tree_cs_0", "on", "ReadButton", "读取选中的分类"));
            Assert.Contains("选中：<span id=\"Checked\">1</span>", r.Body);
        }

        [Fact]
        public void MovePanelIsPlacedByItsScriptAndClosesOnItsButton()
        {
            var c = site.Admin();
            string page = c.Get("/Admin/Controls.aspx").Body;
            Assert.Matches("drag\\('ctl\\d+','Panel','ctl\\d+','ctl\\d+'\\)", page);
            Assert.Matches("SetCenter\\('Panel','ctl\\d+','ctl\\d+'\\)", page);
            string close = Regex.Match(page, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">［关闭］").Groups[1].Value;
            var closed = c.PostBack("/Admin/Controls.aspx", Form("__EVENTTARGET", close));
            Assert.DoesNotContain("id=\"Panel\"", closed.Body);
        }

        [Fact]
        public void PagerAndErrorLabelOnTheArticleList()
        {
            for (int i = 0; i < 11; i++)
                site.Sql("insert into BLOG_ARTICLE(TYPEID,CODE,ARTICLETITLE,ARTICLECONTENT,ARTICLETIME,UPTIME) values(1,'p','分页文章','x','2024/1/1 0:00:00','2024/1/1 0:00:00')");
            var c = site.Admin();
            string list = c.Get("/Admin/Blog/Articles.aspx").Body;
            Assert.Contains("，第 1 页", list);
            string two = Regex.Match(list, "__doPostBack\\(&#39;([^&]*Page_2)&#39;").Groups[1].Value;
            Assert.Contains("，第 2 页", c.PostBack("/Admin/Blog/Articles.aspx", Form("__EVENTTARGET", two)).Body);
            var error = c.PostBack("/Admin/Blog/Articles.aspx", Form("title", "", "typeid", "1", "content", "x", "save", "保存"));
            Assert.Contains("class=\"formalert\"", error.Body);
            Assert.Contains("editor.htm?id=content", error.Body);
            Assert.Contains("contenteditable", c.Get("/HtmlEditor/editor.htm?id=content").Body);
        }

        [Fact]
        public void RedirectHelperRedirectsInPlaceOrOpensANewWindow()
        {
            var c = site.Admin();
            Assert.Equal("/Blog.aspx", c.Get("/Admin/Controls.aspx?redirect=/Blog.aspx&target=_self").Location);
            Assert.Contains("window.open(\"/Blog.aspx\", \"_blank\", \"width=300\");", c.Get("/Admin/Controls.aspx?redirect=/Blog.aspx&target=_blank&features=width=300").Body);
        }


        void Upload(Client c, string code, string mode, params string[] names)
        {
            var content = new MultipartFormDataContent();
            foreach (string name in names)
                content.Add(name.EndsWith(".png") ? (HttpContent)Png(400, 200) : new StringContent("text of " + name), "f" + name, name);
            string folder = System.Net.WebUtility.UrlEncode("/Files/Upload|" + code + "||-1|1|1|100|100|" + mode);
            c.Send(new HttpRequestMessage(HttpMethod.Post, "/Upload.axd?folder=" + folder) { Content = content });
        }

        Size Thumb(string oldName)
        {
            string path = site.Sql("select SAVEPATH||'/Thumb_'||FILENAME from Files where OLDNAME='" + oldName + "'");
            using (var image = Image.FromFile(Path.Combine(site.WebDir, path.TrimStart('/'))))
                return image.Size;
        }

        [Fact]
        public void UploadStoresFilesByMonthSkipsUnknownTypesAndMakesThumbnailsInEachMode()
        {
            var c = site.Admin();
            Upload(c, "hw", "HW", "hw.png", "skip.exe");
            Upload(c, "w", "W", "w.png");
            Upload(c, "h", "H", "h.png");
            Upload(c, "cut", "Cut", "cut.png");
            Assert.Equal("", site.Sql("select ID from Files where OLDNAME='skip.exe'"));
            Assert.Equal("/Files/Upload/" + System.DateTime.Now.ToString("yyyyMM"), site.Sql("select SAVEPATH from Files where OLDNAME='hw.png'"));
            Assert.Equal(new Size(100, 100), Thumb("hw.png"));
            Assert.Equal(new Size(100, 50), Thumb("w.png"));
            Assert.Equal(new Size(200, 100), Thumb("h.png"));
            Assert.Equal(new Size(100, 100), Thumb("cut.png"));
        }

        [Fact]
        public void UploadNeedsASignedInUserRecordsThatUserAndStaysInTheFilesFolder()
        {
            Upload(site.NewClient(), "anon", "HW", "anon.png");
            Assert.Equal("", site.Sql("select ID from Files where OLDNAME='anon.png'"));
            var c = site.Admin();
            var other = new MultipartFormDataContent { { Png(10, 10), "f", "byadmin.png" } };
            c.Send(new HttpRequestMessage(HttpMethod.Post, "/Upload.axd?folder=" + System.Net.WebUtility.UrlEncode("/Files/Upload|u||-1|7|0|0|0|HW")) { Content = other });
            Assert.Equal("1", site.Sql("select UPUID from Files where OLDNAME='byadmin.png'"));
            var outside = new MultipartFormDataContent { { Png(10, 10), "f", "outside.png" } };
            var r = c.Send(new HttpRequestMessage(HttpMethod.Post, "/Upload.axd?folder=" + System.Net.WebUtility.UrlEncode("/Admin|out||-1|1|0|0|0|HW")) { Content = outside });
            Assert.Equal(System.Net.HttpStatusCode.Forbidden, r.Status);
            Assert.False(Directory.Exists(Path.Combine(site.WebDir, "Admin", System.DateTime.Now.ToString("yyyyMM"))));
        }

        [Fact]
        public void FilesAreListedNotedMarkedInUseZippedAndDeletedFromDisk()
        {
            var c = site.Admin();
            Upload(c, "zip", "HW", "first.txt", "second.png");
            string first = site.Sql("select ID from Files where OLDNAME='first.txt'"), second = site.Sql("select ID from Files where OLDNAME='second.png'");
            Assert.Contains("second.png", c.Get("/Admin/Files.aspx?type=IMAGE&unused=1").Body);
            Assert.DoesNotContain("first.txt", c.Get("/Admin/Files.aspx?type=IMAGE").Body);
            Assert.Contains("已保存", c.PostBack("/Admin/Files.aspx", Form("noteid", first, "oldname", "renamed", "note", "说明文字", "NoteButton", "保存")).Body);
            Assert.Equal("renamed.txt|说明文字", site.Sql("select OLDNAME||'|'||FILENOTE from Files where ID=" + first));
            c.PostBack("/Admin/Files.aspx", Form("InUseButton", "设为使用中"), "renamed.txt");
            Assert.Equal("ADMIN", site.Sql("select REFTABLE from Files where ID=" + first));
            Assert.DoesNotContain("renamed.txt", c.Get("/Admin/Files.aspx?unused=1").Body);
            c.PostBack("/Admin/Files.aspx", Form("NotInUseButton", "全部设为未使用"));
            Assert.Contains("renamed.txt", c.Get("/Admin/Files.aspx?unused=1").Body);

            // The first zip of a month: its folder does not exist yet.
            string month = System.DateTime.Now.ToString("yyyyMM");
            Directory.Move(Path.Combine(site.WebDir, "Files/Upload", month), Path.Combine(site.WebDir, "Files/Kept"));
            site.Sql("update Files set SAVEPATH='/Files/Kept' where SAVEPATH='/Files/Upload/" + month + "'");
            Assert.Contains("已压缩", c.PostBack("/Admin/Files.aspx", Form("ZipButton", "压缩选中的文件"), "renamed.txt", "second.png").Body);
            string zip = site.Sql("select SAVEPATH||'/'||FILENAME from Files where EXTENSION='zip' order by ID desc limit 1");
            var unzip = Process.Start(new ProcessStartInfo("unzip", "-l \"" + Path.Combine(site.WebDir, zip.TrimStart('/')) + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            string listing = unzip.StandardOutput.ReadToEnd();
            unzip.WaitForExit();
            Assert.Contains("renamed.txt", listing);
            Assert.Contains("second.png", listing);

            string file = Path.Combine(site.WebDir, site.Sql("select SAVEPATH||'/'||FILENAME from Files where ID=" + second).TrimStart('/'));
            string thumb = Path.Combine(Path.GetDirectoryName(file), "Thumb_" + Path.GetFileName(file));
            Assert.True(File.Exists(file) && File.Exists(thumb));
            c.PostBack("/Admin/Files.aspx", Form("DeleteButton", "删除选中的文件"), "second.png");
            Assert.False(File.Exists(file) || File.Exists(thumb));
            Assert.Equal("", site.Sql("select ID from Files where ID=" + second));

            c.PostBack("/Admin/Files.aspx", Form("noteid", first, "oldname", "<i>r</i>", "note", "a b", "NoteButton", "保存"));
            Assert.Contains("title=\"a b\">&lt;i&gt;r&lt;/i&gt;.txt</a>", c.Get("/Admin/Files.aspx").Body);
        }
    }
}
