<%@ Page Language="C#" Inherits="BraneLio.Admin.Users" %>
<script runat="server">
    string result;
    string F(string name) { return Request.Form[name] ?? ""; }
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (Request.HttpMethod != "POST") return;
        switch (F("cmd"))
        {
            case "saveuser": result = AddUser(F("id"), F("username"), F("password"), F("email"), F("state"), F("super")); break;
            case "deluser": result = DelUser(F("id")); break;
            case "savegroup": result = AddGroup(F("id"), F("groupcode"), F("groupname"), F("groupdesc"), F("preid") == "" ? "0" : F("preid")); break;
            case "delgroup": result = DelGroup(F("id")); break;
            case "addmember": result = AddGroupUser(F("gid"), F("uid")); break;
            case "delmember": result = DelGroupUser(F("id")); break;
        }
    }
    string H(object o) { return Server.HtmlEncode(o == null ? "" : o.ToString()); }
</script>
<!DOCTYPE html>
<html><head><title>用户与用户组</title><link href="Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body>
<% if (result == "1") { %><%= BraneLio.Entity.SuccessAlert("操作成功", "Users.aspx", "url") %><% } else if (result != null) { %><%= BraneLio.Entity.ErrorAlert(result, "", "back") %><% } else {
   string uid = Request.QueryString["uid"], gid = Request.QueryString["gid"];
   var user = string.IsNullOrEmpty(uid) ? new BraneLio.Controller.UserInfor() : getEditUser(int.Parse(uid));
   var group = string.IsNullOrEmpty(gid) ? new BraneLio.Controller.GroupInfor() : getEditGroup(gid); %>
<h3>用户</h3>
<table class="list"><tr><th>ID</th><th>用户名</th><th>邮件</th><th>状态</th><th>超级管理员</th><th></th></tr>
<% foreach (System.Data.DataRow r in getUsers().Rows) { %>
<tr><td><%= r["ID"] %></td><td><%= H(r["UserName"]) %></td><td><%= H(r["Email"]) %></td><td><%= r["State"] %></td><td><%= r["SuperAdmin"] %></td>
<td><a href="Users.aspx?uid=<%= r["ID"] %>">编辑</a> <form method="post" style="display:inline"><input type="hidden" name="cmd" value="deluser" /><input type="hidden" name="id" value="<%= r["ID"] %>" /><input type="submit" value="删除" /></form></td></tr>
<% } %></table>
<form method="post"><fieldset><legend><%= string.IsNullOrEmpty(uid) ? "添加用户" : "编辑用户 " + H(user.UserName) %></legend><input type="hidden" name="cmd" value="saveuser" /><input type="hidden" name="id" value="<%= H(uid) %>" />
<label>用户名</label><input name="username" value="<%= H(user.UserName) %>" /><br />
<label>密码</label><input name="password" type="password" /><br />
<label>邮件</label><input name="email" value="<%= H(user.UserEmail) %>" /><br />
<label>启用</label><input name="state" value="<%= string.IsNullOrEmpty(uid) || user.IsAvliable ? "1" : "0" %>" /> (1/0)<br />
<label>超级管理员</label><input name="super" value="<%= user.IsSuperAdmin ? "1" : "0" %>" /> (1/0)<br />
<input type="submit" value="保存" /></fieldset></form>
<h3>用户组</h3>
<table class="list"><tr><th>ID</th><th>编码</th><th>名称</th><th>上级</th><th></th></tr>
<% foreach (System.Data.DataRow r in getGroups().Rows) { %>
<tr><td><%= r["ID"] %></td><td><%= H(r["GroupCode"]) %></td><td><%= H(r["GroupName"]) %></td><td><%= r["PreID"] %></td>
<td><a href="Users.aspx?gid=<%= r["ID"] %>">编辑 / 成员</a> <form method="post" style="display:inline"><input type="hidden" name="cmd" value="delgroup" /><input type="hidden" name="id" value="<%= r["ID"] %>" /><input type="submit" value="删除" /></form></td></tr>
<% } %></table>
<form method="post"><fieldset><legend><%= string.IsNullOrEmpty(gid) ? "添加用户组" : "编辑用户组 " + H(group.GroupName) %></legend><input type="hidden" name="cmd" value="savegroup" /><input type="hidden" name="id" value="<%= H(gid) %>" />
<label>编码</label><input name="groupcode" value="<%= H(group.GroupCode) %>" /><br />
<label>名称</label><input name="groupname" value="<%= H(group.GroupName) %>" /><br />
<label>描述</label><input name="groupdesc" value="<%= H(group.GroupDesc) %>" /><br />
<label>上级组</label><select name="preid"><option value="0">无</option><% foreach (System.Data.DataRow r in getGroups("0").Rows) { %><option value="<%= r["ID"] %>"<%= r["ID"].ToString() == group.PreGroupID.ToString() ? " selected" : "" %>><%= H(r["GroupName"]) %></option><% } %></select><br />
<input type="submit" value="保存" /></fieldset></form>
<% if (!string.IsNullOrEmpty(gid)) { %>
<h3>组成员：<%= H(group.GroupName) %></h3>
<table class="list"><% foreach (System.Data.DataRow r in getGroupUsers(gid).Rows) { %><tr><td><%= H(r["UserName"]) %></td><td><%= H(r["Email"]) %></td><td><form method="post"><input type="hidden" name="cmd" value="delmember" /><input type="hidden" name="id" value="<%= r["ID"] %>" /><input type="submit" value="移除" /></form></td></tr><% } %></table>
<form method="post"><input type="hidden" name="cmd" value="addmember" /><input type="hidden" name="gid" value="<%= H(gid) %>" /><select name="uid"><% foreach (System.Data.DataRow r in getUsers().Rows) { %><option value="<%= r["ID"] %>"><%= H(r["UserName"]) %></option><% } %></select><input type="submit" value="添加成员" /></form>
<% } } %>
</body></html>
