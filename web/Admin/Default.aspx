<%@ Page Language="C#" Inherits="BraneLio.Admin.SystemInfor" %>
<script runat="server">
    string result;
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (Request.HttpMethod != "POST") return;
        try
        {
            switch (Request.Form["cmd"])
            {
                case "kill": result = KillProcess(Request.Form["id"] ?? "0"); break;
                case "restart": RebotServer(); result = "1"; break;
                case "shutdown": ShutDownServer(); result = "1"; break;
                case "killaspnet": KillAspNet(); break;
            }
        }
        catch (Exception ex)
        {
            result = ex.Message;
        }
    }
    // Each value is read on its own, so one that cannot be computed here shows its error instead of stopping the page.
    string Show(Func<string> read)
    {
        try { return read(); }
        catch (Exception ex) { return "<span class=\"formalert\">" + Server.HtmlEncode(ex.GetType().Name + ": " + ex.Message) + "</span>"; }
    }
</script>
<!DOCTYPE html>
<html><head><title>服务器信息</title><link href="Style/Message.css" rel="stylesheet" type="text/css" />
<style>.Total { border: 1px solid #999; height: 10px; display: inline-block; } .Used { background: #69c; height: 10px; display: block; }</style></head>
<body>
<% if (result == "1") { %><%= BraneLio.Entity.SuccessAlert("操作成功", "Default.aspx", "url") %><% } else if (result != null) { %><%= BraneLio.Entity.ErrorAlert(result, "", "back") %><% } else { %>
<table class="list">
<tr><th>程序版本</th><td id="version"><%= Show(() => GetVersion) %></td></tr>
<tr><th>服务器名</th><td id="servername"><%= Show(() => GetServerName) %></td></tr>
<tr><th>服务器IP</th><td id="serverip"><%= Show(() => GetServerIP) %></td></tr>
<tr><th>.NET 版本</th><td id="netversion"><%= Show(() => GetNetVersion) %></td></tr>
<tr><th>操作系统</th><td id="osversion"><%= Show(() => GetSystemVersion) %></td></tr>
<tr><th>系统目录</th><td id="windowspath"><%= Show(() => GetWindowsPath) %></td></tr>
<tr><th>网站目录</th><td id="systempath"><%= Show(() => GetSystemPath) %></td></tr>
<tr><th>内存</th><td id="memory"><%= Show(() => GetMemInfor) %></td></tr>
<tr><th>进程内存</th><td id="netmemory"><%= Show(() => GetNetMemInfor) %></td></tr>
<tr><th>CPU</th><td id="cpu"><%= Show(() => GetCPUUsed) %></td></tr>
</table>
<form method="post" style="display:inline"><input type="hidden" name="cmd" value="restart" /><input type="submit" value="重新启动服务器" onclick="return confirm('重新启动服务器？');" /></form>
<form method="post" style="display:inline"><input type="hidden" name="cmd" value="shutdown" /><input type="submit" value="关闭服务器" onclick="return confirm('关闭服务器？');" /></form>
<form method="post" style="display:inline"><input type="hidden" name="cmd" value="killaspnet" /><input type="submit" value="结束 ASP.NET 进程" onclick="return confirm('结束 ASP.NET 进程？');" /></form>
<h3>进程</h3>
<table class="list" id="processes"><tr><th>ID</th><th>名称</th><th>内存(K)</th><th></th></tr>
<% foreach (System.Data.DataRow r in GetProcess().Rows) { %>
<tr><td><%= r["ProcessID"] %></td><td><%= Server.HtmlEncode(r["ProcessName"].ToString()) %></td><td><%= r["WorkingSet"] %></td>
<td><form method="post"><input type="hidden" name="cmd" value="kill" /><input type="hidden" name="id" value="<%= r["ProcessID"] %>" /><input type="submit" value="结束进程" /></form></td></tr>
<% } %></table>
<% } %>
</body></html>
