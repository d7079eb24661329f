<%@ Page Language="C#" Inherits="BraneLio.Admin.Session" %>
<%@ Import Namespace="BraneLio.Blog" %>
<script runat="server">
    string result;
    string F(string name) { return Request.Form[name] ?? ""; }
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (Request.HttpMethod != "POST") return;
        switch (F("cmd"))
        {
            case "save":
                Qutations q = new Qutations();
                q.ID = BraneLio.Common.RegLib.IsNum(F("id")) ? int.Parse(F("id")) : 0;
                q.PreTitle = F("pretitle"); q.PreColor = F("precolor"); q.Content = F("content");
                q.IsSuper = F("issuper") == "1" ? 1 : 0;
                q.FromIP = Request.UserHostAddress; q.FromExplor = Request.UserAgent; q.FromTime = DateTime.Now;
                result = q.Save();
                break;
            case "delete": Qutations.Delete(int.Parse(F("id"))); result = "1"; break;
            case "comment":
                NoteComment c = new NoteComment();
                c.NID = int.Parse(F("nid")); c.FromUser = F("fromuser"); c.Content = F("content");
                c.FromIP = Request.UserHostAddress; c.FromExplor = Request.UserAgent; c.FromTime = DateTime.Now;
                result = c.Save();
                break;
            case "delcomment": NoteComment.Delete(int.Parse(F("id"))); result = "1"; break;
            case "qq":
                QutationConfig config = new QutationConfig();
                config.QQ = F("qq"); config.UseQQ = F("useqq") == "1" ? 1 : 0;
                result = config.Setup();
                if (result == "1" && config.UseQQ == 1) QutationConfig.SetQQAuto();
                break;
            case "import": Qutations.AddFromQQ(); result = "1"; break;
        }
    }
</script>
<!DOCTYPE html>
<html><head><title>唠叨</title><link href="../Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body>
<% if (result == "1") { %><%= BraneLio.Entity.SuccessAlert("操作成功", "Laodao.aspx", "url") %><% } else if (result != null) { %><%= BraneLio.Entity.ErrorAlert(result, "", "back") %><% } else {
   string key = Request.QueryString["key"]; int page = BraneLio.Common.RegLib.IsNum(Request.QueryString["page"]) ? int.Parse(Request.QueryString["page"]) : 1; int count;
   var posts = Qutations.GetQutations(page, 10, out count, key); var config = QutationConfig.GetConfig(); %>
<h3>唠叨</h3>
<form method="get"><input name="key" value="<%= Server.HtmlEncode(key ?? "") %>" /><input type="submit" value="搜索" /> 共 <span id="count"><%= count %></span> 条</form>
<table class="list" id="posts"><% foreach (Qutations q in posts) { %>
<tr><td><%= q.ID %></td><td><b style="color:<%= Server.HtmlEncode(q.PreColor) %>">[<%= Server.HtmlEncode(q.PreTitle) %>]</b> <%= Server.HtmlEncode(q.Content) %></td><td><%= q.FromTime %></td>
<td><form method="post" style="display:inline"><input type="hidden" name="cmd" value="delete" /><input type="hidden" name="id" value="<%= q.ID %>" /><input type="submit" value="删除" /></form></td></tr>
<% int n; foreach (NoteComment c in NoteComment.GetQutationsComment(1, 50, out n, q.ID)) { %>
<tr><td></td><td>└ <%= Server.HtmlEncode(c.FromUser) %>：<%= Server.HtmlEncode(c.Content) %></td><td><%= c.FromTime %></td><td><form method="post"><input type="hidden" name="cmd" value="delcomment" /><input type="hidden" name="id" value="<%= c.ID %>" /><input type="submit" value="删除评论" /></form></td></tr>
<% } %>
<tr><td></td><td colspan="3"><form method="post"><input type="hidden" name="cmd" value="comment" /><input type="hidden" name="nid" value="<%= q.ID %>" />昵称 <input name="fromuser" size="8" /> <input name="content" /> <input type="submit" value="评论" /></form></td></tr>
<% } %></table>
<div class="page"><% for (int i = 1; i <= (count + 9) / 10; i++) { %><a href="Laodao.aspx?page=<%= i %>&amp;key=<%= Server.UrlEncode(key ?? "") %>"><%= i %></a> <% } %></div>
<form method="post"><fieldset><legend>发唠叨</legend><input type="hidden" name="cmd" value="save" />
<label>前置词</label><input name="pretitle" /> <label>颜色</label><input name="precolor" value="#800000" /><br />
<label>内容</label><input name="content" size="60" /><br /><label>置顶</label><input name="issuper" value="0" /> (1/0)<br />
<input type="submit" value="发布" /></fieldset></form>
<form method="post"><fieldset><legend>QQ 签名导入</legend><input type="hidden" name="cmd" value="qq" />
<label>QQ 号</label><input name="qq" value="<%= Server.HtmlEncode(config.QQ) %>" /> （多个用逗号分隔）<br />
<label>自动导入</label><input name="useqq" value="<%= config.UseQQ %>" /> (1/0，每分钟一次)<br />
<input type="submit" value="保存" /></fieldset></form>
<form method="post"><input type="hidden" name="cmd" value="import" /><input type="submit" value="立即导入" /></form>
<% } %>
</body></html>
