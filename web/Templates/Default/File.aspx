<%@ Page Language="C#" %>
<%@ Import Namespace="BraneLio.Blog" %>
<%@ Register TagPrefix="t" TagName="Head" Src="Head.ascx" %>
<%@ Register TagPrefix="t" TagName="Side" Src="Side.ascx" %>
<html xmlns="http://www.w3.org/1999/xhtml"><head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>文件 - <%= Server.HtmlEncode(Template.config().Title ?? "") %></title></head>
<body><t:Head runat="server" /><div id="main">
<% var f = BraneLio.WebControl.Files.GetFile(Request.QueryString["code"] ?? ""); %>
<h2 class="where">文件</h2>
<% if (f.ID > 0) { %>
<div id="file"><p>名称：<%= Server.HtmlEncode(f.OLDNAME ?? "") %></p><p>大小：<%= f.FILESIZE %> 字节 · 上传时间：<%= f.UPTIME %></p><p><%= Server.HtmlEncode(f.FILENOTE ?? "") %></p>
<p><a id="download" href="<%= Template.RelativeFolder %>/Script/FileDownLoad.aspx?code=<%= f.FileCode %>">下载</a></p></div>
<% } else { %><p>文件不存在</p><% } %>
</div><t:Side runat="server" /></body></html>
