<%@ Page Language="C#" Inherits="BraneLio.Admin.Session" %>
<%@ Import Namespace="BraneLio.Blog" %>
<script runat="server">
    string result;
    string F(string name) { return Request.Form[name] ?? ""; }
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (Request.HttpMethod != "POST") return;
        if (F("cmd") == "delete") { result = BLOG_ARTICLE_TYPE.DelType(int.Parse(F("id"))); return; }
        BLOG_ARTICLE_TYPE t = new BLOG_ARTICLE_TYPE();
        t.ID = BraneLio.Common.RegLib.IsNum(F("id")) ? int.Parse(F("id")) : 0;
        t.TYPECODE = F("typecode");
        t.TYPENAME = F("typename");
        t.TYPENOTE = F("typenote");
        t.TYPEORDER = BraneLio.Common.RegLib.IsNum(F("typeorder")) ? int.Parse(F("typeorder")) : 0;
        t.PreID = BraneLio.Common.RegLib.IsNum(F("preid")) ? int.Parse(F("preid")) : 0;
        result = BLOG_ARTICLE_TYPE.AddType(t);
    }
</script>
<!DOCTYPE html>
<html><head><title>分类</title><link href="../Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body>
<% if (result == "1") { %><%= BraneLio.Entity.SuccessAlert("操作成功", "Types.aspx", "url") %><% } else if (result != null) { %><%= BraneLio.Entity.ErrorAlert(result, "", "back") %><% } else {
   int id; int.TryParse(Request.QueryString["id"], out id);
   BLOG_ARTICLE_TYPE edit = id > 0 ? BLOG_ARTICLE_TYPE.GetType(id) : new BLOG_ARTICLE_TYPE(); %>
<h3>分类</h3>
<table class="list"><tr><th>ID</th><th>名称</th><th>代码</th><th>文章</th><th></th></tr>
<% foreach (BLOG_ARTICLE_TYPE t in BLOG_ARTICLE_TYPE.GetTreeType(0, 1, "")) { %>
<tr><td><%= t.ID %></td><td><%= t.TYPENAME %></td><td><%= Server.HtmlEncode(t.TYPECODE ?? "") %></td><td><%= t.ArticleNum %></td>
<td><a href="Types.aspx?id=<%= t.ID %>">编辑</a> <form method="post" style="display:inline"><input type="hidden" name="cmd" value="delete" /><input type="hidden" name="id" value="<%= t.ID %>" /><input type="submit" value="删除" /></form></td></tr>
<% } %></table>
<form method="post"><fieldset><legend><%= id > 0 ? "编辑分类" : "添加分类" %></legend><input type="hidden" name="id" value="<%= id > 0 ? id.ToString() : "" %>" />
<label>名称</label><input name="typename" value="<%= Server.HtmlEncode(edit.TYPENAME ?? "") %>" /><br />
<label>代码</label><input name="typecode" value="<%= Server.HtmlEncode(edit.TYPECODE ?? "") %>" /><br />
<label>说明</label><input name="typenote" value="<%= Server.HtmlEncode(edit.TYPENOTE ?? "") %>" /><br />
<label>排序</label><input name="typeorder" value="<%= edit.TYPEORDER %>" /><br />
<label>上级分类</label><select name="preid"><option value="0">无</option><% foreach (BLOG_ARTICLE_TYPE t in BLOG_ARTICLE_TYPE.GetTreeType(0, 1, "")) { %><option value="<%= t.ID %>"<%= t.ID == edit.PreID ? " selected" : "" %>><%= BraneLio.Common.Utils.StripHtml(t.TYPENAME) %></option><% } %></select><br />
<input type="submit" value="保存" /></fieldset></form>
<% } %>
</body></html>
