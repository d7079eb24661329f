<%@ Page Language="C#" %>
<%@ Import Namespace="BraneLio.Blog" %>
<%@ Register TagPrefix="t" TagName="Head" Src="Head.ascx" %>
<%@ Register TagPrefix="t" TagName="Side" Src="Side.ascx" %>
<% string id = BraneLio.Common.RegLib.IsNum(Request.QueryString["id"]) ? Request.QueryString["id"] : null;
   BLOG_ARTICLE a = Template.GetArticle(id);
   if (a == null || a.ID < 1) { Response.Write("<p>文章不存在</p>"); return; }
   BLOG_ARTICLE up = BLOG_ARTICLE.GetUpArticle(a.ID), down = BLOG_ARTICLE.GetDownArticle(a.ID); %>
<html xmlns="http://www.w3.org/1999/xhtml"><head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title><%= Server.HtmlEncode(a.ARTICLETITLE) %> - <%= Server.HtmlEncode(Template.config().Title ?? "") %></title></head>
<body><t:Head runat="server" /><div id="main">
<div class="post"><h2 id="title"><%= Server.HtmlEncode(a.ARTICLETITLE) %></h2>
<p class="info"><%= a.ARTICLETIME %> · <%= BLOG_ARTICLE.GetArticleTypeName(a.TYPEID) %> · 阅读 <span id="views"><script type="text/javascript" src="<%= Template.RelativeFolder %>/Script/Counter.aspx?id=<%= a.ID %>"></script></span> · 评论 <%= a.CommentNum %></p>
<div class="content"><%= a.ARTICLECONTENT %></div>
<p class="tags">标签：<%= BLOG_ARTICLE.GetArticleTagLink(a.ID) %></p>
<p class="nav"><% if (up.ID > 0) { %>上一篇：<a id="prev" href="<%= Utils.GetUrl("Post", up.ID.ToString()) %>"><%= Server.HtmlEncode(up.ARTICLETITLE) %></a><% } %>
<% if (down.ID > 0) { %> 下一篇：<a id="next" href="<%= Utils.GetUrl("Post", down.ID.ToString()) %>"><%= Server.HtmlEncode(down.ARTICLETITLE) %></a><% } %></p></div>
<a name="comment"></a><h3>评论</h3>
<div id="comments"><% foreach (BLOG_ARTICLE_COMMENT c in BLOG_ARTICLE_COMMENT.GetArticleComment(a.ID)) { %>
<ul><li class="ctitle"><%= Server.HtmlEncode(c.COMMENTUSERNAME) %> <%= Template.GetTimeInt(c.COMMENTTIME) %> 支持(<%= c.SupportNum %>) 反对(<%= c.DisNum %>)</li><li class="ccontent"><%= Server.HtmlEncode(c.COMMENTCONTENT) %></li></ul>
<% } %></div>
<form id="commentform" onsubmit="return postComment(this);">
昵称 <input name="nick" /> 邮件 <input name="email" /><br /><textarea name="content" rows="4" cols="50"></textarea><br />
<input type="submit" value="发表评论" /> <span id="commentresult"></span></form>
<script type="text/javascript">
var root = '<%= Template.RelativeFolder %>', aid = '<%= a.ID %>';
function get(url, done) { var x = new XMLHttpRequest(); x.onreadystatechange = function () { if (x.readyState == 4) done(x.responseText); }; x.open('GET', url + '&t=' + new Date().getTime(), true); x.send(); }
function getComments() { get(root + '/Script/CommentList.aspx?id=' + aid, function (t) { document.getElementById('comments').innerHTML = t; }); }
function setSupport(link, span, id) { get(root + '/Script/CommentDiscus.aspx?cmd=support&id=' + id, getComments); }
function setDisable(link, span, id) { get(root + '/Script/CommentDiscus.aspx?cmd=disagree&id=' + id, getComments); }
// The endpoint URL-decodes each value once more after the query string is read.
function enc(v) { return encodeURIComponent(encodeURIComponent(v)); }
function postComment(f) {
  get(root + '/Script/Comment.aspx?id=' + aid + '&nick=' + enc(f.nick.value) + '&email=' + enc(f.email.value) + '&content=' + enc(f.content.value),
    function (t) { if (t == '1') { f.content.value = ''; document.getElementById('commentresult').innerHTML = '发表成功'; getComments(); } else document.getElementById('commentresult').innerHTML = t; });
  return false;
}
getComments();
</script>
</div><t:Side runat="server" /></body></html>
