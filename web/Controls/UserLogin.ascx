<%@ Control Language="C#" Inherits="BraneLio.Portals.UserLoginControl" %>
<script runat="server">
    string message;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["cmd"] == "logout")
        {
            LogOut();
            Logouted();
        }
        else if (Request.HttpMethod == "POST" && Request.Form["cmd"] == "login")
        {
            if (BraneLio.Security.UserLoginCheck(Request.Form["username"] ?? "", Request.Form["password"] ?? ""))
                Logined();
            else
                message = "用户名或密码错误";
        }
    }
</script>
<div id="userlogin">
<% if (isLogin) { %>
欢迎您，<span id="username"><%= Server.HtmlEncode(getUserName()) %></span> · <a href="?cmd=logout">退出</a>
<% } else { %>
<form method="post" action="<%= Server.HtmlEncode(Request.RawUrl) %>"><input type="hidden" name="cmd" value="login" />
用户名 <input name="username" /> 密码 <input name="password" type="password" /> <input type="submit" value="登录" />
<% if (message != null) { %><span class="formalert" id="loginmessage"><%= message %></span><% } %>
</form>
<% } %>
</div>
