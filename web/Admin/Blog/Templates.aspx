<%@ Page Language="C#" Inherits="BraneLio.Admin.Session" %>
<%@ Import Namespace="BraneLio.Blog" %>
<script runat="server">
    string result;
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (Request.HttpMethod != "POST") return;
        if (Request.Form["cmd"] == "default") result = TemplateHelper.SetDefaultTemplate(Request.Form["temp"] ?? "");
        else if (Request.Form["cmd"] == "delete") result = TemplateHelper.DelFile(Request.Form["file"] ?? "");
    }
</script>
<!DOCTYPE html>
<html><head><title>模板</title><link href="../Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body>
<% if (result == "1") { %><%= BraneLio.Entity.SuccessAlert("操作成功", "Templates.aspx", "url") %><% } else if (result != null) { %><%= BraneLio.Entity.ErrorAlert(result, "", "back") %><% } else {
   string temp = Request.QueryString["temp"]; string current = BraneLio.Portals.FrameWorkController.PortalFrameWork().UseTemp; %>
<h3>模板（当前：<span id="current"><%= Server.HtmlEncode(current ?? "") %></span>）</h3>
<table class="list"><% foreach (System.Data.DataRow r in TemplateHelper.GetTemplate().Rows) { %>
<tr><td><a href="Templates.aspx?temp=<%= Server.UrlEncode(r["tempname"].ToString()) %>"><%= Server.HtmlEncode(r["tempname"].ToString()) %></a></td>
<td><form method="post"><input type="hidden" name="cmd" value="default" /><input type="hidden" name="temp" value="<%= Server.HtmlEncode(r["tempname"].ToString()) %>" /><input type="submit" value="设为默认" /></form></td></tr>
<% } %></table>
<% if (!string.IsNullOrEmpty(temp)) { %>
<h3>模板文件：<%= Server.HtmlEncode(temp) %></h3>
<table class="list"><tr><th>类型</th><th>文件</th><th>修改时间</th><th>大小</th><th></th></tr>
<% foreach (System.Data.DataRow r in TemplateHelper.GetTemplate(temp).Rows) { %>
<tr><td><%= r["fileico"] %></td><td><%= Server.HtmlEncode(r["filename"].ToString()) %></td><td><%= r["edittime"] %></td><td><%= r["filesize"] %></td>
<td><% if (r["fileico"].ToString() != "folder") { %><form method="post"><input type="hidden" name="cmd" value="delete" /><input type="hidden" name="file" value="<%= Server.HtmlEncode(r["fileurl"].ToString()) %>" /><input type="submit" value="删除" onclick="return confirm('删除该文件？');" /></form><% } %></td></tr>
<% } %></table>
<% } } %>
</body></html>
