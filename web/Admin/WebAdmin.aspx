<%@ Page Language="C#" Inherits="BraneLio.Admin.WebAdmin" %>
<script runat="server">
    string result;
    string F(string name) { return Request.Form[name] ?? ""; }
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (Request.HttpMethod != "POST") return;
        if (F("cmd") == "password") result = SaveAdmin(F("pwd1"), F("pwd2"));
    }
</script>
<!DOCTYPE html>
<html><head><title>管理员账号</title><link href="Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body>
<% if (result == "1") { %><%= BraneLio.Entity.SuccessAlert("保存成功", "WebAdmin.aspx", "url") %><% } else if (result != null) { %><%= BraneLio.Entity.ErrorAlert(result, "", "back") %><% } else { %>
<form method="post"><fieldset><legend>修改密码：<span id="adminname"><%= Server.HtmlEncode(GetName()) %></span></legend><input type="hidden" name="cmd" value="password" />
<label>新密码</label><input name="pwd1" type="password" /><br />
<label>确认密码</label><input name="pwd2" type="password" /><br />
<input type="submit" value="保存" /></fieldset></form>
<% } %>
</body></html>
