<%@ Control Language="C#" %>
<%@ Import Namespace="BraneLio.Blog" %>
<script runat="server">
    public System.Collections.Generic.List<BLOG_ARTICLE> Articles;
    public int Pages;
    public string PageUrl;
</script>
<div id="articles">
<% foreach (BLOG_ARTICLE a in Articles) { %>
<div class="post"><h2><a href="<%= Utils.GetUrl("Post", a.ID.ToString()) %>"><%= Server.HtmlEncode(a.ARTICLETITLE) %></a></h2>
<p class="info"><%= a.ARTICLETIME %> · <%= BLOG_ARTICLE.GetArticleTypeName(a.TYPEID) %> · 阅读 <%= a.ARTICLEVIEWS %> · 评论 <%= a.CommentNum %></p>
<div class="summary"><%= Utils.GetPContent(a.ARTICLECONTENT, 200) %></div>
<p class="tags">标签：<%= BLOG_ARTICLE.GetArticleTagLink(a.ID) %></p></div>
<% } %>
<% if (Articles.Count == 0) { %><p>暂无文章</p><% } %>
<div class="page"><% for (int i = 1; i <= Pages; i++) { %><a href="<%= string.Format(PageUrl, i) %>"<%= Request.QueryString["page"] == i.ToString() || (i == 1 && string.IsNullOrEmpty(Request.QueryString["page"])) ? " class=\"current\"" : "" %>><%= i %></a> <% } %></div>
</div>
