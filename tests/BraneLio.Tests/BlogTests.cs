using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

namespace BraneLio.Tests
{
    /// <summary>The public blog (JOBS B1-B14), through HTTP against the started site.</summary>
    [Collection("site")]
    public class BlogTests
    {
        static readonly object seedLock = new object();
        static bool seeded;
        readonly Site site;

        public BlogTests(Site site)
        {
            this.site = site;
            lock (seedLock)
            {
                if (seeded) return;
                seeded = true;
                // Category 1 comes with the schema; category 2 and twelve articles (even ones of 2025/1, odd ones of
                // 2025/11; every third on day 1, the rest on day 15), tags, comments, an album and Laodao posts.
                site.Sql("insert into BLOG_ARTICLE_TYPE(TYPECODE,TYPENAME,PREID) values('B','分类乙',0)");
                string typeB = site.Sql("select ID from BLOG_ARTICLE_TYPE where TYPECODE='B'");
                var sql = "";
                for (int i = 1; i <= 12; i++)
                    sql += "insert into BLOG_ARTICLE(TYPEID,CODE,ARTICLETITLE,ARTICLECONTENT,ARTICLETIME,UPTIME) values(" + (i % 2 == 0 ? "1" : typeB) + ",'c" + i + "','文章" + i.ToString("00") + "','<p>正文" + i + "</p>','2025/" + (i % 2 == 0 ? 1 : 11) + "/" + (i % 3 == 0 ? 1 : 15) + " 10:00:00','2025/1/1 0:00:00');";
                sql += "insert into TAG(TAG_NAME,TAG_COUNT) values('mono',2),('misc',12),('river trip',1),('c++',1);";
                sql += "insert into TAG_RELATION(REF_TABLE,REF_ID,TAG_ID) select 'BLOG_ARTICLE',ID,(select ID from TAG where TAG_NAME='misc') from BLOG_ARTICLE;";
                sql += "insert into TAG_RELATION(REF_TABLE,REF_ID,TAG_ID) select 'BLOG_ARTICLE',(select ID from BLOG_ARTICLE where ARTICLETITLE='文章05'),ID from TAG where TAG_NAME in ('river trip','c++');";
                sql += "insert into TAG_RELATION(REF_TABLE,REF_ID,TAG_ID) select 'BLOG_ARTICLE',ID,(select ID from TAG where TAG_NAME='mono') from BLOG_ARTICLE where ARTICLETITLE in ('文章03','文章04');";
                sql += "insert into Files(FILECODE,FILENAME,OLDNAME,FILETYPE,SAVEPATH,FILESIZE,UPTIME,LASTUPDATE,UPUID,REFID,EXTENSION) values('blogfile','f.txt','hello.txt','text/plain','/Files',16,'2025/1/1 0:00:00','2025/1/1 0:00:00',1,-1,'txt');";
                sql += "insert into BLOG_Album(NAME,\"DESC\",ORDERID,ADDTIME,ISOPEN) values('旅行','desc',1,'2025/1/1 0:00:00',1);";
                sql += "insert into BLOG_Album_File(AID,FILEID,\"DESC\",ORDERID,CAMTIME,CAMADDR) values((select max(ID) from BLOG_Album where NAME='旅行'),(select ID from Files where FILECODE='blogfile'),'海边',1,'2025/1/2 3:04:05','青岛');";
                sql += "insert into Qutations(PreTitle,PreColor,Content,FromIP,FromExplor,FromTime,IsSuper) values('今天','red','唠叨一句','127.0.0.1','curl','2025/1/1 0:00:00',0);";
                sql += "insert into QutationsComment(NID,FromUser,Content,FromIP,FromExplor,FromTime) values((select ID from Qutations where Content='唠叨一句'),'路人','回一句','127.0.0.1','curl','2025/1/1 0:00:00');";
                sql += "insert into BLOG_NOTICE(NOTICECONTENT,NOTICETIME) values('站点公告内容','2025/1/1 0:00:00');";
                site.Sql(sql);
                Directory.CreateDirectory(Path.Combine(site.WebDir, "Files"));
                File.WriteAllText(Path.Combine(site.WebDir, "Files/f.txt"), "0123456789abcdef");
            }
        }

        string Article(string title) { return site.Sql("select ID from BLOG_ARTICLE where ARTICLETITLE='" + title + "'"); }

        string Get(string path)
        {
            var r = site.NewClient().Get(path);
            Assert.Equal(HttpStatusCode.OK, r.Status);
            return r.Body;
        }

        static string[] Titles(string list)
        {
            return Regex.Matches(list, "<div class=\"post\"><h2><a href=\"[^\"]*\">([^<]*)</a>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        /// <summary>A value as the blog's comment and guestbook scripts send it (enc: encoded twice).</summary>
        static string Enc(string value) { return Uri.EscapeDataString(Uri.EscapeDataString(value)); }

        [Fact]
        public void HomeShowsTenArticlesAPageWithPageLinks()
        {
            string page1 = Get("/Blog.aspx?type=Index");
            Assert.Equal(10, Regex.Matches(page1, "class=\"post\"").Count);
            Assert.Contains("文章12", page1);
            Assert.Contains("type=Index&page=2", page1);
            Assert.Contains("分类乙", page1);
            string page2 = Get("/Blog.aspx?type=Index&page=2");
            Assert.Contains("文章01", page2);
            Assert.DoesNotContain("文章12", page2);
        }

        void Caching(string cacheType, string cacheTime)
        {
            site.Admin().Post("/Admin/Setup.aspx", new System.Collections.Generic.Dictionary<string, string> {
                { "cmd", "open" }, { "isclose", "0" }, { "whyclose", "" }, { "allowall", "1" }, { "indexpage", "1" }, { "cssurl", "Default" },
                { "useurlrewrite", "0" }, { "usetemp", "Default" }, { "cachetime", cacheTime }, { "cachetype", cacheType } });
        }

        [Fact]
        public void RenderedPagesAreServedAgainFromTheMemoryCacheOrTheCacheFiles()
        {
            try
            {
                Caching("1", "60");
                Assert.Contains("分类：<a href=\"/Category/1/1.aspx\"", Get("/Blog.aspx?type=Category&id=1&page=23"));
                Assert.DoesNotContain("分类：<a href=\"/Category/1/1.aspx\"", Get("/Blog.aspx?type=Category&id=12&page=3"));
                string first = Regex.Match(Get("/Blog.aspx?type=Search&key=memory"), "Cached:[^\\r\\n]*").Value;
                Assert.NotEqual("", first);
                Assert.Contains(first, Get("/Blog.aspx?type=Search&key=memory"));
                Assert.Contains("Template_Searchmemory-", site.Admin().Get("/Admin/Cache.aspx").Body.Replace(">Template</td><td>Searchmemory-<", "Template_Searchmemory-"));
                Caching("2", "60");
                string firstFile = Regex.Match(Get("/Blog.aspx?type=Search&key=file"), "Cached:[^\\r\\n]*").Value;
                Assert.True(File.Exists(Path.Combine(site.WebDir, "Cache/Template/Searchfile-.temp")));
                Assert.Contains(firstFile, Get("/Blog.aspx?type=Search&key=file"));
            }
            finally
            {
                Caching("1", "0");
            }
        }

        [Fact]
        public void CategoryListsOnlyItsOwnArticles()
        {
            string body = Get("/Category/" + site.Sql("select ID from BLOG_ARTICLE_TYPE where TYPECODE='B'") + "/1.aspx");
            Assert.Contains("文章11", body);
            Assert.DoesNotContain("文章12", body);
        }

        [Fact]
        public void PostByFriendlyUrlShowsTagsNeighboursCommentsAndCountsViews()
        {
            string id = Article("文章04");
            string body = Get("/Post/" + id + ".aspx");
            Assert.Contains("<p>正文4</p>", body);
            Assert.Contains("/Tag/mono.aspx", body);
            Assert.Contains("id=\"prev\" href=\"/Post/" + Article("文章03") + ".aspx\"", body);
            Assert.Contains("id=\"next\" href=\"/Post/" + Article("文章05") + ".aspx\"", body);
            string before = site.Sql("select ARTICLEVIEWS from BLOG_ARTICLE where ID=" + id);
            Assert.Contains("document.write", Get("/Script/Counter.aspx?id=" + id));
            Assert.Equal(int.Parse(before) + 1, int.Parse(site.Sql("select ARTICLEVIEWS from BLOG_ARTICLE where ID=" + id)));
        }

        [Fact]
        public void TagListShowsTheTaggedArticlesAlsoForTagsWithASpaceOrAPlus()
        {
            Assert.Equal(new[] { "文章04", "文章03" }, Titles(Get("/Tag/mono.aspx")));
            string post = Get("/Post/" + Article("文章05") + ".aspx");
            foreach (string tag in new[] { "river trip", "c++" })
            {
                string link = Regex.Match(post, "href=\"([^\"]+)\"[^>]*>" + Regex.Escape(tag) + "</a>").Groups[1].Value;
                Assert.Equal(new[] { "文章05" }, Titles(Get(link)));
            }
        }

        [Fact]
        public void TagArchiveAndSearchListsPageThroughAllTheirArticles()
        {
            foreach (string list in new[] { "/Tag/misc.aspx", "/Archive/2025.aspx", "/Blog.aspx?type=Search&key=" + WebUtility.UrlEncode("文章") })
            {
                string page1 = Get(list);
                string page2 = Get(WebUtility.HtmlDecode(Regex.Match(page1, "<div class=\"page\">.*?href=\"([^\"]+)\"[^>]*>2</a>").Groups[1].Value));
                Assert.Equal(12, Titles(page1).Concat(Titles(page2)).Where(t => Regex.IsMatch(t, "^文章[0-9]{2}$")).Distinct().Count());
            }
        }

        [Fact]
        public void ArchiveByMonthAndByDayListsOnlyThatMonthOrDay()
        {
            Assert.Equal(new[] { "文章12", "文章10", "文章08", "文章06", "文章04", "文章02" }, Titles(Get("/Archive/202501.aspx")));
            Assert.Equal(new[] { "文章12", "文章06" }, Titles(Get("/Blog.aspx?type=Archive&date=20250101")));
        }

        [Fact]
        public void SearchFindsArticlesByTitle()
        {
            string body = Get("/Blog.aspx?type=Search&key=" + WebUtility.UrlEncode("文章07"));
            Assert.Contains("文章07", body);
            Assert.Contains("共 1 篇", body);
        }

        [Fact]
        public void FileDownloadNeedsTheFilePageAndAnswersRanges()
        {
            Assert.Contains("FileDownLoad.aspx?code=blogfile", Get("/File/blogfile.aspx"));
            var client = site.NewClient();
            Assert.Equal("/File/blogfile.aspx", client.Get("/Script/FileDownLoad.aspx?code=blogfile").Location);
            var whole = client.Get("/Script/FileDownLoad.aspx?code=blogfile", null, "/File/blogfile.aspx");
            Assert.Equal("0123456789abcdef", whole.Body);
            var tail = client.Get("/Script/FileDownLoad.aspx?code=blogfile", "bytes=10-", "/File/blogfile.aspx");
            Assert.Equal(HttpStatusCode.PartialContent, tail.Status);
            Assert.Equal("abcdef", tail.Body);
        }

        [Fact]
        public void AboutAndNoticePagesShowTheNotices()
        {
            Assert.Contains("站点公告内容", Get("/Blog.aspx?type=Notice"));
            Assert.Contains("版本 1.0.0.0", Get("/Blog.aspx?type=About"));
        }

        [Fact]
        public void AlbumListAndAlbumViewShowThePhotos()
        {
            string album = site.Sql("select max(ID) from BLOG_Album where NAME='旅行'");
            Assert.Contains("type=AlbumView&amp;ID=" + album, Get("/Blog.aspx?type=Album"));
            string view = Get("/Blog.aspx?type=AlbumView&ID=" + album);
            Assert.Contains("CamAddr:'青岛'", view);
            Assert.Contains("Link:'/File/blogfile.aspx'", view);
        }

        [Fact]
        public void LaodaoListShowsPostsWithTheirComments()
        {
            string body = Get("/Blog.aspx?type=Laodao");
            Assert.Contains("唠叨一句", body);
            Assert.Contains("路人：回一句", body);
        }

        [Fact]
        public void NotFoundAndErrorPagesShowThePath()
        {
            Assert.Contains("页面不存在：/nowhere", Get("/Blog.aspx?path=/nowhere&type=404"));
            Assert.Contains("发生错误：/broken", Get("/Blog.aspx?path=/broken&type=Error"));
        }

        [Fact]
        public void CommentsArePostedVotedAndListed()
        {
            var c = site.NewClient();
            string aid = Article("文章02");
            Assert.Equal("邮件格式不正确", c.Get("/Script/Comment.aspx?id=" + aid + "&nick=tester&email=bad&content=hello").Body);
            Assert.Contains("function enc(v) { return encodeURIComponent(encodeURIComponent(v)); }", Get("/Post/" + aid + ".aspx"));
            Assert.Equal("1", c.Get("/Script/Comment.aspx?id=" + aid + "&nick=tester&email=" + Enc("a+b@example.org") + "&content=" + Enc("很好的文章 1+1=2")).Body);
            string id = site.Sql("select max(ID) from BLOG_ARTICLE_COMMENT where COMMENTAID=" + aid);
            c.Get("/Script/CommentDiscus.aspx?cmd=support&id=" + id);
            c.Get("/Script/CommentDiscus.aspx?cmd=disagree&id=" + id);
            Assert.Equal("1|1", site.Sql("select SUPPORTNUM||'|'||DISNUM from BLOG_ARTICLE_COMMENT where ID=" + id));
            string list = c.Get("/Script/CommentList.aspx?id=" + aid).Body;
            Assert.Contains("很好的文章 1+1=2", list);
            Assert.Contains("id=\"comments" + id + "\">1<", list);
            string other = Article("文章06");
            site.Sql("insert into BLOG_ARTICLE_COMMENT(COMMENTCONTENT,COMMENTTIME,COMMENTUSERNAME,COMMENTMAIL,COMMENTAID,COMMENTIP) values('九月的评论','2025/9/30 10:00:00','a','a@b.c'," + other + ",'x'),('十月的评论','2025/10/1 10:00:00','a','a@b.c'," + other + ",'x')");
            string ordered = c.Get("/Script/CommentList.aspx?id=" + other).Body;
            Assert.InRange(ordered.IndexOf("十月的评论"), 0, ordered.IndexOf("九月的评论"));
        }

        [Fact]
        public void GuestbookTakesEntriesAndPagesThem()
        {
            var c = site.NewClient();
            for (int i = 1; i <= 11; i++)
                Assert.Equal("1", c.Get("/Script/Guest.aspx?nick=guest" + i + "&email=g@example.com&content=entry" + i).Body);
            Assert.Equal("邮件格式不正确", c.Get("/Script/Guest.aspx?nick=guest&email=nomail&content=entry").Body);
            Assert.Contains("function enc(v) { return encodeURIComponent(encodeURIComponent(v)); }", Get("/Blog.aspx?type=Guest"));
            Assert.Equal("1", c.Get("/Script/Guest.aspx?nick=guest&email=" + Enc("a+b@example.org") + "&content=" + Enc("2+2=4")).Body);
            string page1 = c.Get("/Script/GuestList.aspx?page=1").Body;
            Assert.Contains("entry11", page1);
            Assert.Contains("2+2=4", page1);
            Assert.Contains("getComments('2')", page1);
            Assert.Contains("entry1<", c.Get("/Script/GuestList.aspx?page=2").Body);
        }

        [Fact]
        public void OnlineCountComesFromTheSessionCount()
        {
            Assert.Matches("^document.write\\('[1-9][0-9]*'\\);$", Get("/Script/OnlineCount.aspx"));
        }

        [Fact]
        public void RssFeedsAreValidXmlForAllAndForATag()
        {
            var all = new XmlDocument();
            all.LoadXml(Get("/RSS.aspx"));
            Assert.Equal(12, all.SelectNodes("/rss/channel/item").Count);
            var tag = new XmlDocument();
            tag.LoadXml(Get("/RSS.aspx?para=tag&id=mono"));
            Assert.Equal(2, tag.SelectNodes("/rss/channel/item").Count);
        }
    }
}
