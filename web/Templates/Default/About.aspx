<%@ Page Language="C#" %>
<%@ Import Namespace="BraneLio.Blog" %>
<%@ Register TagPrefix="t" TagName="Head" Src="Head.ascx" %>
<%@ Register TagPrefix="t" TagName="Side" Src="Side.ascx" %>
<html xmlns="http://www.w3.org/1999/xhtml"><head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>关于 - <%= Server.HtmlEncode(Template.config().Title ?? "") %></title></head>
<body><t:Head runat="server" /><div id="main">
<% var fw = Template.config(); var total = Template.BlogTotal(); %>
<h2 class="where">关于</h2>
<div id="about"><p><%= Server.HtmlEncode(fw.Title ?? "") %> — <%= Server.HtmlEncode(fw.Description ?? "") %></p>
<p>网址：<%= Server.HtmlEncode(fw.Url ?? "") %> · 联系：<%= Server.HtmlEncode(fw.AdminEmail ?? "") %></p>
<p>文章 <%= total.ArticleCount %> · 评论 <%= total.CommentCount %> · 留言 <%= total.GuestCount %> · 相册 <%= total.AlbumCount %> · 照片 <%= total.AlbumPhotoCount %> · 文件 <%= total.FileCount %></p>
<p>版本 <%= BraneLio.Blog.Version.BraneLioVersion %> · <%= BraneLio.Blog.Version.NetVersion %> · <%= BraneLio.Blog.Version.OSVersion %></p>
<% foreach (BLOG_NOTICE n in Template.GetNotice()) { %><p class="notice"><%= n.NOTICECONTENT %></p><% } %></div>
</div><t:Side runat="server" /></body></html>
