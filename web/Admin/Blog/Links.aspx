<%@ Page Language="C#" Inherits="BraneLio.Admin.Session" %>
<%@ Import Namespace="BraneLio.Blog" %>
<script runat="server">
    string result;
    string F(string name) { return Request.Form[name] ?? ""; }
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (Request.HttpMethod != "POST") return;
        if (F("cmd") == "delete") { result = BLOG_LINK.DelLink(int.Parse(F("id"))); return; }
        BLOG_LINK l = new BLOG_LINK();
        l.ID = BraneLio.Common.RegLib.IsNum(F("id")) ? int.Parse(F("id")) : 0;
        l.LINKTITLE = F("linktitle"); l.LINKURL = F("linkurl"); l.LINKLOGO = F("linklogo"); l.LINKNOTE = F("linknote");
        l.LINKORDER = BraneLio.Common.RegLib.IsNum(F("linkorder")) ? int.Parse(F("linkorder")) : 0;
        l.State = F("state") == "0" ? 0 : 1;
        result = BLOG_LINK.AddLink(l);
    }
</script>
<!DOCTYPE html>
<html><head><title>友情链接</title><link href="../Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body>
<% if (result == "1") { %><%= BraneLio.Entity.SuccessAlert("操作成功", "Links.aspx", "url") %><% } else if (result != null) { %><%= BraneLio.Entity.ErrorAlert(result, "", "back") %><% } else {
   int id; int.TryParse(Request.QueryString["id"], out id); BLOG_LINK edit = id > 0 ? BLOG_LINK.GetLink(id) : new BLOG_LINK(); %>
<h3>友情链接</h3>
<table class="list"><tr><th>ID</th><th>标题</th><th>网址</th><th>排序</th><th>状态</th><th></th></tr>
<% foreach (System.Data.DataRow r in BLOG_LINK.GetAllLink().Rows) { %>
<tr><td><%= r["ID"] %></td><td><%= Server.HtmlEncode(r["LINKTITLE"].ToString()) %></td><td><%= Server.HtmlEncode(r["LINKURL"].ToString()) %></td><td><%= r["LINKORDER"] %></td><td><%= r["STATE"] %></td>
<td><a href="Links.aspx?id=<%= r["ID"] %>">编辑</a> <form method="post" style="display:inline"><input type="hidden" name="cmd" value="delete" /><input type="hidden" name="id" value="<%= r["ID"] %>" /><input type="submit" value="删除" /></form></td></tr>
<% } %></table>
<form method="post"><fieldset><legend><%= id > 0 ? "编辑链接" : "添加链接" %></legend><input type="hidden" name="id" value="<%= id > 0 ? id.ToString() : "" %>" />
<label>标题</label><input name="linktitle" value="<%= Server.HtmlEncode(edit.LINKTITLE ?? "") %>" /><br />
<label>网址</label><input name="linkurl" value="<%= Server.HtmlEncode(edit.LINKURL ?? "") %>" /><br />
<label>图标</label><input name="linklogo" value="<%= Server.HtmlEncode(edit.LINKLOGO ?? "") %>" /><br />
<label>说明</label><input name="linknote" value="<%= Server.HtmlEncode(edit.LINKNOTE ?? "") %>" /><br />
<label>排序</label><input name="linkorder" value="<%= edit.LINKORDER %>" /><br />
<label>显示</label><input name="state" value="<%= id > 0 ? edit.State.ToString() : "1" %>" /> (1/0)<br />
<input type="submit" value="保存" /></fieldset></form>
<% } %>
</body></html>
