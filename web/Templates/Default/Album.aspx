<%@ Page Language="C#" %>
<%@ Import Namespace="BraneLio.Blog" %>
<%@ Register TagPrefix="t" TagName="Head" Src="Head.ascx" %>
<%@ Register TagPrefix="t" TagName="Side" Src="Side.ascx" %>
<html xmlns="http://www.w3.org/1999/xhtml"><head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>相册 - <%= Server.HtmlEncode(Template.config().Title ?? "") %></title></head>
<body><t:Head runat="server" /><div id="main">
<% int pages; var albums = Template.GetAlbum(Request.QueryString["page"], out pages); %>
<h2 class="where">相册</h2>
<div id="albums"><% foreach (Album al in albums) { %>
<div class="album"><a href="<%= Template.RelativeFolder %>/Blog.aspx?type=AlbumView&amp;ID=<%= al.ID %>"><img src="<%= al.DefaultThumbPhotoUrl %>" alt="" /><br /><%= Server.HtmlEncode(al.Name ?? "") %></a> (<%= Album.GetAlbumNum(al.ID) %>)</div>
<% } %></div>
<div class="page"><% for (int i = 1; i <= pages; i++) { %><a href="<%= Template.RelativeFolder %>/Blog.aspx?type=Album&amp;page=<%= i %>"><%= i %></a> <% } %></div>
</div><t:Side runat="server" /></body></html>
