<%@ Page Language="C#" Inherits="BraneLio.Admin.Login" %>
<script runat="server">
    string message;
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (Request.HttpMethod == "POST")
            message = AdminLogin(Request.Form["username"] ?? "", Request.Form["password"] ?? "");
    }
</script>
<!DOCTYPE html>
<html><head><title>管理员登录</title><link href="Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body>
<form method="post">
<fieldset><legend>管理员登录</legend>
<label>用户名</label><input name="username" /><br />
<label>密码</label><input name="password" type="password" /><br />
<input type="submit" value="登录" />
<% if (message != null) { %><div class="formalert" id="message"><%= Server.HtmlEncode(message) %></div><% } %>
</fieldset>
</form>
</body></html>
