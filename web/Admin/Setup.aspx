<%@ Page Language="C#" Inherits="BraneLio.Admin.Setup" %>
<script runat="server">
    string result;
    string F(string name) { return Request.Form[name] ?? ""; }
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (Request.HttpMethod != "POST") return;
        switch (F("cmd"))
        {
            case "basic": result = AddBasicInfor(F("webname"), F("webdesc"), F("weburl"), F("webmail"), F("webicp"), F("webcounter"), F("copyright")); break;
            case "seo": result = AddSEOInfor(F("seoaddname"), F("seokeywords")); break;
            case "smtp": result = AddSMTPInfor(F("smtp"), F("smtpuser"), F("smtppassword"), F("smtpemail"), BraneLio.Common.RegLib.IsNum(F("smtpport")) ? int.Parse(F("smtpport")) : 25, F("smtpssl") == "1"); break;
            case "smtpserver": result = AddSMTPInfor(F("smtp"), F("smtpuser"), F("smtppassword")); break;
            case "open":
                result = AddOpenInfor(F("isclose"), F("whyclose"), F("usetemp"), F("cachetime"), F("cachetype"));
                if (result == "1") result = AddOpenInfor(F("isclose"), F("whyclose"), F("allowall"), BraneLio.Common.RegLib.IsNum(F("indexpage")) ? int.Parse(F("indexpage")) : 0, F("cssurl"), F("useurlrewrite"));
                break;
            case "addip": result = AddDisallowIP(F("ip")); break;
            case "delip": result = DelDisallowIP(F("id")); break;
        }
    }
    System.Data.DataRow S { get { var t = getBasicInfor(); return t.Rows.Count > 0 ? t.Rows[0] : t.NewRow(); } }
    string V(string col) { return Server.HtmlEncode(S[col].ToString()); }
</script>
<!DOCTYPE html>
<html><head><title>站点设置</title><link href="Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body>
<% if (result == "1") { %><%= BraneLio.Entity.SuccessAlert("保存成功", "Setup.aspx", "url") %><% } else if (result != null) { %><%= BraneLio.Entity.ErrorAlert(result, "", "back") %><% } else { %>
<form method="post"><fieldset><legend>基本信息</legend><input type="hidden" name="cmd" value="basic" />
<label>网站名称</label><input name="webname" value="<%= V("WebName") %>" /><br />
<label>网站描述</label><input name="webdesc" value="<%= V("WebDesc") %>" /><br />
<label>网址</label><input name="weburl" value="<%= V("WebUrl") %>" /><br />
<label>管理员邮件</label><input name="webmail" value="<%= V("WebMail") %>" /><br />
<label>备案号</label><input name="webicp" value="<%= V("WebICP") %>" /><br />
<label>统计代码</label><input name="webcounter" value="<%= V("WebCounter") %>" /><br />
<label>版权</label><input name="copyright" value="<%= V("CopyRight") %>" /><br />
<input type="submit" value="保存" /></fieldset></form>
<form method="post"><fieldset><legend>SEO</legend><input type="hidden" name="cmd" value="seo" />
<label>标题附加</label><input name="seoaddname" value="<%= V("SeoAddName") %>" /><br />
<label>关键字</label><input name="seokeywords" value="<%= V("SeoKeyWords") %>" /><br />
<input type="submit" value="保存" /></fieldset></form>
<form method="post"><fieldset><legend>SMTP</legend><input type="hidden" name="cmd" value="smtp" />
<label>SMTP</label><input name="smtp" value="<%= V("SMTP") %>" /><br />
<label>用户</label><input name="smtpuser" value="<%= V("SMTPUser") %>" /><br />
<label>密码</label><input name="smtppassword" type="password" /><br />
<label>发件邮件</label><input name="smtpemail" value="<%= V("SMTPEmail") %>" /><br />
<label>端口</label><input name="smtpport" value="<%= V("SMTPPORT") %>" /><br />
<label>SSL</label><input name="smtpssl" value="<%= V("SMTPSSL") %>" /> (1/0)<br />
<input type="submit" value="保存" /></fieldset></form>
<form method="post"><fieldset><legend>SMTP 服务器（仅服务器、用户、密码）</legend><input type="hidden" name="cmd" value="smtpserver" />
<label>SMTP</label><input name="smtp" value="<%= V("SMTP") %>" /><br />
<label>用户</label><input name="smtpuser" value="<%= V("SMTPUser") %>" /><br />
<label>密码</label><input name="smtppassword" type="password" /><br />
<input type="submit" value="保存" /></fieldset></form>
<form method="post"><fieldset><legend>开放设置</legend><input type="hidden" name="cmd" value="open" />
<label>关闭网站</label><input name="isclose" value="<%= V("IsClose") %>" /> (1 关闭 / 0 开放)<br />
<label>关闭原因</label><input name="whyclose" value="<%= V("WhyClose") %>" /><br />
<label>允许所有访问</label><input name="allowall" value="<%= V("AllowAll") %>" /> (1/0)<br />
<label>首页栏目ID</label><input name="indexpage" value="<%= V("IndexPage") %>" /><br />
<label>皮肤</label><select name="cssurl"><% foreach (System.Data.DataRow r in getSkinStyles().Rows) { %><option<%= r[0].ToString() == S["CssUrl"].ToString() ? " selected" : "" %>><%= r[0] %></option><% } %></select><br />
<label>网址重写</label><input name="useurlrewrite" value="<%= V("UseUrlRewrite") %>" /> (1/0)<br />
<label>模板</label><select name="usetemp"><% foreach (System.Data.DataRow r in BraneLio.Blog.TemplateHelper.GetTemplate().Rows) { %><option<%= r[0].ToString() == S["UseTemp"].ToString() ? " selected" : "" %>><%= r[0] %></option><% } %></select><br />
<label>缓存时间</label><input name="cachetime" value="<%= V("CacheTime") %>" /> 分钟<br />
<label>缓存方式</label><input name="cachetype" value="<%= V("CacheType") %>" /> (1 内存 / 2 文件)<br />
<input type="submit" value="保存" /></fieldset></form>
<form method="post"><fieldset><legend>禁止访问的IP</legend><input type="hidden" name="cmd" value="addip" />
<table class="list"><% foreach (System.Data.DataRow r in getDisallowIP().Rows) { %><tr><td><%= Server.HtmlEncode(r["IP"].ToString()) %></td><td><a href="#" onclick="var f=document.getElementById('delip');f.elements['id'].value='<%= r["ID"] %>';f.submit();return false;">删除</a></td></tr><% } %></table>
<input name="ip" /> <input type="submit" value="添加" /></fieldset></form>
<form method="post" id="delip"><input type="hidden" name="cmd" value="delip" /><input type="hidden" name="id" /></form>
<% } %>
</body></html>
