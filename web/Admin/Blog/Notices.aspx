<%@ Page Language="C#" Inherits="BraneLio.Admin.Session" ValidateRequest="false" %>
<%@ Import Namespace="BraneLio.Blog" %>
<script runat="server">
    string result;
    string F(string name) { return Request.Form[name] ?? ""; }
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (Request.HttpMethod != "POST") return;
        if (F("cmd") == "delete") { result = BLOG_NOTICE.DelNotice(int.Parse(F("id"))); return; }
        BLOG_NOTICE n = new BLOG_NOTICE();
        n.ID = BraneLio.Common.RegLib.IsNum(F("id")) ? int.Parse(F("id")) : 0;
        n.NOTICECONTENT = F("noticecontent");
        n.NOTICETIME = DateTime.Now;
        result = BLOG_NOTICE.AddNotice(n);
    }
</script>
<!DOCTYPE html>
<html><head><title>公告</title><link href="../Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body>
<% if (result == "1") { %><%= BraneLio.Entity.SuccessAlert("操作成功", "Notices.aspx", "url") %><% } else if (result != null) { %><%= BraneLio.Entity.ErrorAlert(result, "", "back") %><% } else {
   int id; int.TryParse(Request.QueryString["id"], out id); BLOG_NOTICE edit = id > 0 ? BLOG_NOTICE.GetNotice(id) : new BLOG_NOTICE(); %>
<h3>公告</h3>
<table class="list"><tr><th>ID</th><th>内容</th><th>时间</th><th></th></tr>
<% foreach (System.Data.DataRow r in BLOG_NOTICE.GetAllNotice().Rows) { %>
<tr><td><%= r["ID"] %></td><td><%= Server.HtmlEncode(r["NOTICECONTENT"].ToString()) %></td><td><%= r["NOTICETIME"] %></td>
<td><a href="Notices.aspx?id=<%= r["ID"] %>">编辑</a> <form method="post" style="display:inline"><input type="hidden" name="cmd" value="delete" /><input type="hidden" name="id" value="<%= r["ID"] %>" /><input type="submit" value="删除" /></form></td></tr>
<% } %></table>
<form method="post"><fieldset><legend><%= id > 0 ? "编辑公告" : "发布公告" %></legend><input type="hidden" name="id" value="<%= id > 0 ? id.ToString() : "" %>" />
<textarea name="noticecontent" rows="4" cols="60"><%= Server.HtmlEncode(edit.NOTICECONTENT ?? "") %></textarea><br />
<input type="submit" value="保存" /></fieldset></form>
<% } %>
</body></html>
