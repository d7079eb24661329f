using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net.Http;
using Xunit;

using static BraneLio.Tests.Forms;

namespace BraneLio.Tests
{
    /// <summary>Blog administration (JOBS BA1-BA9), through HTTP against the started site.</summary>
    [Collection("site")]
    public class BlogAdminTests
    {
        readonly Site site;
        public BlogAdminTests(Site site) { this.site = site; }


        [Fact]
        public void ArticlesAreWrittenWithTagsEditedAndDeleted()
        {
            var c = site.Admin();
            Assert.Contains("请输入文章标题", c.PostBack("/Admin/Blog/Articles.aspx", Form("title", "", "typeid", "1", "tags", "", "content", "<p>x</p>", "save", "保存")).Body);
            string next = site.Sql("select ifnull((select seq from sqlite_sequence where name='BLOG_ARTICLE'),0)+1");
            var saved = c.PostBack("/Admin/Blog/Articles.aspx", Form("title", "管理员的文章", "typeid", "1", "tags", "alpha，beta", "content", "<p>编辑器正文</p>", "save", "保存"));
            Assert.Contains("保存成功", saved.Body);
            string id = site.Sql("select ID from BLOG_ARTICLE where ARTICLETITLE='管理员的文章'");
            Assert.Equal(next, id);
            Assert.Equal("2", site.Sql("select count(*) from TAG_RELATION where REF_TABLE='BLOG_ARTICLE' and REF_ID=" + id));
            string post = site.NewClient().Get("/Post/" + id + ".aspx").Body;
            Assert.Contains("<p>编辑器正文</p>", post);
            Assert.Contains("/Tag/alpha.aspx", post);
            Assert.Contains("/Tag/beta.aspx", post);
            Assert.Contains("alpha,beta", c.Get("/Admin/Blog/Articles.aspx?id=" + id).Body.Replace("beta,alpha", "alpha,beta"));
            c.PostBack("/Admin/Blog/Articles.aspx?id=" + id, Form("title", "改过的文章", "typeid", "1", "tags", "alpha", "content", "<p>新正文</p>", "save", "保存"));
            Assert.Equal("改过的文章", site.Sql("select ARTICLETITLE from BLOG_ARTICLE where ID=" + id));
            string list = c.Get("/Admin/Blog/Articles.aspx").Body;
            var rows = System.Text.RegularExpressions.Regex.Matches(list, "<td>" + id + "</td>.*?__doPostBack\\(&#39;([^&]+)&#39;", System.Text.RegularExpressions.RegexOptions.Singleline);
            Assert.Equal(1, rows.Count);
            c.PostBack("/Admin/Blog/Articles.aspx", Form("__EVENTTARGET", rows[0].Groups[1].Value));
            Assert.Equal("", site.Sql("select ID from BLOG_ARTICLE where ID=" + id));
            Assert.Equal("0", site.Sql("select count(*) from TAG_RELATION where REF_TABLE='BLOG_ARTICLE' and REF_ID=" + id));
        }

        [Fact]
        public void CategoriesFormATreeAndAParentWithChildrenIsKept()
        {
            var c = site.Admin();
            Assert.Contains("successmessage", c.Post("/Admin/Blog/Types.aspx", Form("typename", "父分类", "typecode", "PARENT", "typenote", "", "typeorder", "1", "preid", "0")).Body);
            string parent = site.Sql("select ID from BLOG_ARTICLE_TYPE where TYPECODE='PARENT'");
            c.Post("/Admin/Blog/Types.aspx", Form("typename", "子分类", "typecode", "CHILD", "typenote", "", "typeorder", "1", "preid", parent));
            Assert.Equal(parent, site.Sql("select PREID from BLOG_ARTICLE_TYPE where TYPECODE='CHILD'"));
            Assert.Contains("该分类代码或名称已经存在", c.Post("/Admin/Blog/Types.aspx", Form("typename", "子分类", "typecode", "X", "preid", "0")).Body);
            Assert.Contains("该分类下还有子分类，不可删除", c.Post("/Admin/Blog/Types.aspx", Form("cmd", "delete", "id", parent)).Body);
            Assert.Contains("padding-left:1em", c.Get("/Admin/Blog/Types.aspx").Body);
            Assert.Contains("上级分类不能是自己的下级分类", c.Post("/Admin/Blog/Types.aspx", Form("id", parent, "typename", "父分类", "typecode", "PARENT", "typeorder", "1", "preid", site.Sql("select ID from BLOG_ARTICLE_TYPE where TYPECODE='CHILD'"))).Body);
            Assert.Equal("0", site.Sql("select PREID from BLOG_ARTICLE_TYPE where TYPECODE='PARENT'"));
            c.Post("/Admin/Blog/Types.aspx", Form("typename", "<i>斜</i>", "typecode", "MARKUP", "typeorder", "9", "preid", "0"));
            Assert.Contains("&lt;i&gt;斜&lt;/i&gt;", site.NewClient().Get("/Blog.aspx?type=Index").Body);
        }

        [Fact]
        public void TwoCommentsAreDeletedAtOnce()
        {
            site.Sql("insert into BLOG_ARTICLE_COMMENT(COMMENTCONTENT,COMMENTTIME,COMMENTUSERNAME,COMMENTMAIL,COMMENTAID,COMMENTIP) values('待删评论一','2025/1/1 0:00:00','甲','a@b.c',1,'x'),('待删评论二','2025/1/1 0:00:00','乙','a@b.c',1,'x'),('保留评论','2025/1/1 0:00:00','丙','a@b.c',1,'x')");
            var r = site.Admin().PostBack("/Admin/Blog/Comments.aspx", Form("DeleteButton", "删除选中的文章评论"), "待删评论一", "待删评论二");
            Assert.Matches("已删除：[0-9]+,[0-9]+", r.Body);
            Assert.Equal("0|1", site.Sql("select sum(COMMENTCONTENT like '待删评论%')||'|'||sum(COMMENTCONTENT='保留评论') from BLOG_ARTICLE_COMMENT"));
        }

        [Fact]
        public void LinksAndNoticesShowOnTheBlog()
        {
            var c = site.Admin();
            Assert.Contains("链接URL不能少于5个字符", c.Post("/Admin/Blog/Links.aspx", Form("linktitle", "友链", "linkurl", "x", "state", "1")).Body);
            c.Post("/Admin/Blog/Links.aspx", Form("linktitle", "友链站点", "linkurl", "http://friend.example/", "linknote", "", "linkorder", "1", "state", "1"));
            c.Post("/Admin/Blog/Notices.aspx", Form("noticecontent", "新公告内容"));
            Assert.Contains("新公告内容", site.NewClient().Get("/Blog.aspx?type=Notice").Body);
            Assert.Contains("友链站点", c.Get("/Admin/Blog/Links.aspx").Body);
        }

        [Fact]
        public void GuestEntriesAreRepliedToAndDeleted()
        {
            site.NewClient().Get("/Script/Guest.aspx?nick=visitor&email=v@example.com&content=" + System.Net.WebUtility.UrlEncode("请问一下"));
            string id = site.Sql("select max(ID) from BLOG_GUEST where GUESTCONTENT='请问一下'");
            var c = site.Admin();
            Assert.Contains("已回复", c.PostBack("/Admin/Blog/Guests.aspx?reply=" + id, Form("replycontent", "已经答复", "replybutton", "回复")).Body);
            Assert.Contains("已经答复", site.NewClient().Get("/Script/GuestList.aspx?page=1").Body);
            c.PostBack("/Admin/Blog/Guests.aspx", Form("DeleteButton", "删除选中的留言"), "请问一下");
            Assert.Equal("", site.Sql("select ID from BLOG_GUEST where ID=" + id));
        }


        [Fact]
        public void AlbumsTakeUploadedPhotosWithThumbnailsAndADefaultPhoto()
        {
            var c = site.Admin();
            c.Post("/Admin/Blog/Albums.aspx", Form("cmd", "save", "name", "上传相册", "desc", "d", "orderid", "9", "tags", "海边,山"));
            string aid = site.Sql("select ID from BLOG_Album where NAME='上传相册'");
            var upload = new MultipartFormDataContent();
            upload.Add(Png(200, 150), "photo1", "one.png");
            upload.Add(Png(120, 200), "photo2", "two.png");
            upload.Add(new StringContent("skip me"), "other", "notes.exe");
            string folder = System.Net.WebUtility.UrlEncode("/Files/Album|album" + aid + "|BLOG_ALBUM|" + aid + "|1|1|160|120|Cut");
            c.Send(new HttpRequestMessage(HttpMethod.Post, "/Upload.axd?folder=" + folder) { Content = upload });
            Assert.Equal("2", site.Sql("select count(*) from Files where REFTABLE='BLOG_ALBUM' and REFID=" + aid));
            foreach (string name in site.Sql("select SAVEPATH||'/Thumb_'||FILENAME from Files where REFTABLE='BLOG_ALBUM' and REFID=" + aid).Split('\n'))
                using (var thumb = Image.FromFile(Path.Combine(site.WebDir, name.Trim().TrimStart('/'))))
                    Assert.Equal(new Size(160, 120), thumb.Size);
            string page = "/Admin/Blog/Albums.aspx?id=" + aid;
            foreach (string fid in site.Sql("select ID from Files where REFTABLE='BLOG_ALBUM' and REFID=" + aid).Split('\n'))
                Assert.Contains("已加入相册", c.PostBack(page, Form("pending", fid.Trim(), "desc", "海边", "camaddr", "青岛", "camtime", "2025-07-01", "orderid", "0", "addphoto", "加入相册")).Body);
            string photo = site.Sql("select min(ID) from BLOG_Album_File where AID=" + aid);
            c.Post(page, Form("cmd", "default", "pid", photo));
            Assert.Equal(photo, site.Sql("select DefaultPhotoID from BLOG_Album where ID=" + aid));
            string blog = site.NewClient().Get("/Blog.aspx?type=Album").Body;
            Assert.Contains("type=AlbumView&amp;ID=" + aid, blog);
            Assert.Contains("/Files/Album/", blog);
            c.Post("/Admin/Blog/Albums.aspx", Form("cmd", "open", "aid", aid));
            Assert.Equal("0", site.Sql("select ISOPEN from BLOG_Album where ID=" + aid));
            // An edit that changes only the name sends the tags field as the edit form shows it.
            string tags = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Match(c.Get(page).Body, "<input name=\"tags\" value=\"([^\"]*)\"").Groups[1].Value);
            c.Post(page, Form("cmd", "save", "name", "改名相册", "desc", "d", "orderid", "9", "tags", tags));
            Assert.Equal("2", site.Sql("select count(*) from TAG_RELATION where REF_TABLE='BLOG_ALBUM' and REF_ID=" + aid));
        }

        [Fact]
        public void LaodaoPostsAreSavedSearchedCommentedAndDeleted()
        {
            var c = site.Admin();
            Assert.Contains("请输入前置词", c.Post("/Admin/Blog/Laodao.aspx", Form("cmd", "save", "pretitle", "", "content", "x")).Body);
            c.Post("/Admin/Blog/Laodao.aspx", Form("cmd", "save", "pretitle", "心情", "precolor", "red", "content", "独特的唠叨内容", "issuper", "0"));
            Assert.Contains("<span id=\"count\">1</span>", c.Get("/Admin/Blog/Laodao.aspx?key=" + System.Net.WebUtility.UrlEncode("独特的")).Body);
            string id = site.Sql("select ID from Qutations where Content='独特的唠叨内容'");
            c.Post("/Admin/Blog/Laodao.aspx", Form("cmd", "comment", "nid", id, "fromuser", "读者", "content", "说得好"));
            Assert.Contains("读者：说得好", site.NewClient().Get("/Blog.aspx?type=Laodao&page=1").Body);
            c.Post("/Admin/Blog/Laodao.aspx", Form("cmd", "delete", "id", id));
            Assert.Equal("0", site.Sql("select count(*) from QutationsComment where NID=" + id));
        }

        [Fact]
        public void QqImportReadsTheStandInFeedAndImportsEachItemOnce()
        {
            File.WriteAllText(Path.Combine(site.FeedDir, "10001.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><rss version=\"2.0\"><channel><item id=\"feed-42\"><title>来自QQ的签名</title><pubDate>2025-06-01 08:00:00</pubDate></item></channel></rss>");
            var c = site.Admin();
            c.Post("/Admin/Blog/Laodao.aspx", Form("cmd", "qq", "qq", "10001，10002", "useqq", "0"));
            c.Post("/Admin/Blog/Laodao.aspx", Form("cmd", "import"));
            c.Post("/Admin/Blog/Laodao.aspx", Form("cmd", "import"));
            Assert.Equal("1|QQ|来自QQ的签名", site.Sql("select count(*)||'|'||PreTitle||'|'||Content from Qutations where FromIP='feed-42'"));
        }

        [Fact]
        public void TemplatesAreListedAFileDeletedAndTheDefaultSet()
        {
            var c = site.Admin();
            Assert.Contains(">Default<", c.Get("/Admin/Blog/Templates.aspx").Body);
            Assert.Contains("Post.aspx", c.Get("/Admin/Blog/Templates.aspx?temp=Default").Body);
            Directory.CreateDirectory(Path.Combine(site.WebDir, "Templates/Plain"));
            string scratch = Path.Combine(site.WebDir, "Templates/Plain/Scratch.aspx");
            File.WriteAllText(scratch, "x");
            Assert.Contains("successmessage", c.Post("/Admin/Blog/Templates.aspx", Form("cmd", "delete", "file", scratch)).Body);
            Assert.False(File.Exists(scratch));
            site.NewClient().Get("/Top.aspx");
            c.Post("/Admin/Blog/Templates.aspx", Form("cmd", "default", "temp", "Plain"));
            Assert.Contains("id=\"current\">Plain<", c.Get("/Admin/Blog/Templates.aspx").Body);
            c.Post("/Admin/Blog/Templates.aspx", Form("cmd", "default", "temp", "Default"));
            Assert.Contains("id=\"current\">Default<", c.Get("/Admin/Blog/Templates.aspx").Body);
        }
    }
}
