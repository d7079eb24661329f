<%@ Page Language="C#" %>
<%@ Import Namespace="BraneLio.Blog" %>
<%@ Register TagPrefix="t" TagName="Head" Src="Head.ascx" %>
<%@ Register TagPrefix="t" TagName="Side" Src="Side.ascx" %>
<html xmlns="http://www.w3.org/1999/xhtml"><head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>唠叨 - <%= Server.HtmlEncode(Template.config().Title ?? "") %></title></head>
<body><t:Head runat="server" /><div id="main">
<% int pages; var posts = Template.GetLaoDao(Request.QueryString["page"], out pages); %>
<h2 class="where">唠叨</h2>
<div id="laodao"><% foreach (Qutations q in posts) { %>
<div class="laodao"><p><% if (!string.IsNullOrEmpty(q.PreTitle)) { %><b style="color:<%= Server.HtmlEncode(q.PreColor ?? "") %>">[<%= Server.HtmlEncode(q.PreTitle) %>]</b> <% } %><%= Server.HtmlEncode(q.Content ?? "") %></p>
<p class="info"><%= Template.GetTimeInt(q.FromTime) %> · 评论 <%= q.CommentNum %></p>
<ul class="notecomment"><% int n; foreach (NoteComment c in NoteComment.GetQutationsComment(1, 10, out n, q.ID)) { %><li><%= Server.HtmlEncode(c.FromUser ?? "") %>：<%= Server.HtmlEncode(c.Content ?? "") %></li><% } %></ul></div>
<% } %></div>
<div class="page"><% for (int i = 1; i <= pages; i++) { %><a href="<%= Template.RelativeFolder %>/Blog.aspx?type=Laodao&amp;page=<%= i %>"><%= i %></a> <% } %></div>
</div><t:Side runat="server" /></body></html>
