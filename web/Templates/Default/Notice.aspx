<%@ Page Language="C#" %>
<%@ Import Namespace="BraneLio.Blog" %>
<%@ Register TagPrefix="t" TagName="Head" Src="Head.ascx" %>
<%@ Register TagPrefix="t" TagName="Side" Src="Side.ascx" %>
<html xmlns="http://www.w3.org/1999/xhtml"><head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>公告 - <%= Server.HtmlEncode(Template.config().Title ?? "") %></title></head>
<body><t:Head runat="server" /><div id="main">
<h2 class="where">公告</h2>
<div id="notices"><% foreach (BLOG_NOTICE n in Template.GetNotice()) { %><div class="notice"><p><%= n.NOTICECONTENT %></p><p class="info"><%= n.NOTICETIME %></p></div><% } %></div>
</div><t:Side runat="server" /></body></html>
