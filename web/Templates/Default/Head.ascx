<%@ Control Language="C#" %>
<%@ Import Namespace="BraneLio.Blog" %>
<% var fw = Template.config(); var notice = Template.TopNotice(); %>
<div id="header">
<h1><a href="<%= Template.RelativeFolder %>/Blog.aspx?type=Index"><%= Server.HtmlEncode(fw.Title ?? "") %></a></h1>
<p><%= Server.HtmlEncode(fw.Description ?? "") %></p>
<ul id="menu"><% foreach (BraneLio.Tab tab in Template.Menu()) { %><li><a href="<%= BraneLio.Portals.Menu.getTabUrl(tab.ID.ToString()) %>"><%= Server.HtmlEncode(tab.TabName) %></a></li><% } %>
<li><a href="<%= Template.RelativeFolder %>/Blog.aspx?type=Guest">留言</a></li><li><a href="<%= Template.RelativeFolder %>/Blog.aspx?type=Album">相册</a></li>
<li><a href="<%= Template.RelativeFolder %>/Blog.aspx?type=Laodao">唠叨</a></li><li><a href="<%= Template.RelativeFolder %>/Blog.aspx?type=Notice">公告</a></li>
<li><a href="<%= Template.RelativeFolder %>/Blog.aspx?type=About">关于</a></li><li><a href="<%= Template.RelativeFolder %>/RSS.aspx">RSS</a></li></ul>
<form action="<%= Template.RelativeFolder %>/Blog.aspx" method="get"><input type="hidden" name="type" value="Search" /><input name="key" /><input type="submit" value="搜索" /></form>
<% if (notice != null && notice.ID > 0) { %><div id="topnotice"><%= notice.NOTICECONTENT %></div><% } %>
</div>
