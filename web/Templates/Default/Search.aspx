<%@ Page Language="C#" %>
<%@ Import Namespace="BraneLio.Blog" %>
<%@ Register TagPrefix="t" TagName="Head" Src="Head.ascx" %>
<%@ Register TagPrefix="t" TagName="Side" Src="Side.ascx" %>
<%@ Register TagPrefix="t" TagName="List" Src="List.ascx" %>
<html xmlns="http://www.w3.org/1999/xhtml"><head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>搜索 - <%= Server.HtmlEncode(Template.config().Title ?? "") %></title>
<link href="<%= Template.RelativeFolder %>/RSS.aspx" rel="alternate" type="application/rss+xml" title="RSS" /></head>
<body><t:Head runat="server" /><div id="main">
<% string key = Request.QueryString["key"] ?? ""; int count, page = BraneLio.Common.RegLib.IsNum(Request.QueryString["page"]) ? int.Parse(Request.QueryString["page"]) : 1; %>
<h2 class="where">搜索：<%= Server.HtmlEncode(key) %></h2>
<div id="articles"><% foreach (System.Data.DataRow r in BLOG_ARTICLE.GetAllArticle(page, key, out count).Rows) { %>
<div class="post"><h2><a href="<%= Utils.GetUrl("Post", r["ID"].ToString()) %>"><%= Server.HtmlEncode(r["ARTICLETITLE"].ToString()) %></a></h2><p class="info"><%= r["ARTICLETIME"] %></p></div>
<% } %><p>共 <%= count %> 篇</p>
<div class="page"><% for (int i = 1; i <= (count + BLOG_ARTICLE.PageSize - 1) / BLOG_ARTICLE.PageSize; i++) { %><a href="<%= Template.RelativeFolder %>/Blog.aspx?type=Search&key=<%= Server.UrlEncode(key) %>&page=<%= i %>"<%= i == page ? " class=\"current\"" : "" %>><%= i %></a> <% } %></div></div>
</div><t:Side runat="server" /></body></html>
