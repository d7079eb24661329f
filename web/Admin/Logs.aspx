<%@ Page Language="C#" MasterPageFile="Master.master" Inherits="BraneLio.Admin.Logs" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
<% string result = null;
   if (Request.HttpMethod == "POST") result = DelLog(Request.Form["id"] ?? "");
   if (result == "1") { %><%= BraneLio.Entity.SuccessAlert("已删除", "Logs.aspx", "url") %><% } else if (result != null) { %><%= BraneLio.Entity.ErrorAlert(result, "", "back") %><% } else if (Request.QueryString["id"] != null) {
   foreach (System.Data.DataRow r in getLog(Request.QueryString["id"]).Rows) { %>
<h3 id="logtitle"><%= Server.HtmlEncode(r["MessageTitle"].ToString()) %></h3>
<p><%= Server.HtmlEncode(r["MessageContent"].ToString()) %></p>
<p><%= r["AddTime"] %> · <%= Server.HtmlEncode(r["IP"].ToString()) %> · <%= Server.HtmlEncode(r["Url"].ToString()) %><br /><%= Server.HtmlEncode(r["UserAgent"].ToString()) %></p>
<a href="Logs.aspx">返回</a>
<% } } else { %>
<form method="get"><input name="keyword" value="<%= Server.HtmlEncode(Request.QueryString["keyword"] ?? "") %>" /><input type="submit" value="搜索" /></form>
<table class="list"><tr><th>时间</th><th>标题</th><th>IP</th><th></th></tr>
<% foreach (System.Data.DataRow r in getLogs(Request.QueryString["keyword"]).Rows) { %>
<tr><td><%= r["AddTime"] %></td><td><a href="Logs.aspx?id=<%= r["ID"] %>"><%= Server.HtmlEncode(r["MessageTitle"].ToString()) %></a></td><td><%= Server.HtmlEncode(r["IP"].ToString()) %></td>
<td><form method="post"><input type="hidden" name="id" value="<%= r["ID"] %>" /><input type="submit" value="删除" /></form></td></tr>
<% } %></table>
<% } %>
</asp:Content>
