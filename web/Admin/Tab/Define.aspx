<%@ Page Language="C#" Inherits="BraneLio.Admin.Tabs" %>
<script runat="server">
    string result;
    string F(string name) { return Request.Form[name] ?? ""; }
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (Request.HttpMethod != "POST") return;
        switch (F("cmd"))
        {
            case "save": result = AddTab(F("id"), F("type"), F("code"), F("name"), F("desc"), F("right"), F("keyword"), F("content"), F("orderid"), F("linkurl"), F("linktarget"), F("linkico"), F("state"), F("showinmenu"), F("cachetime")); break;
            case "savetree": result = AddTab(F("id"), F("preid"), F("code"), F("name"), F("desc"), F("keyword"), F("orderid"), F("linkurl"), F("linkico"), F("state"), F("mid"), F("showinmenu")); break;
            case "disable": result = DisTab(F("id")); break;
            case "delete": result = DelTab(F("id")); break;
            case "addgroup": result = AddTabGroup(F("id"), F("gid")); break;
            case "adduser": result = AddTabUser(F("id"), F("uid")); break;
            case "delgroup": result = DelTabUserGroup(F("tuid")); break;
            case "deluser": result = DelTabUser(F("tuid")); break;
        }
    }
    string Edit = null;
    System.Data.DataRow T
    {
        get
        {
            var t = getEditTab(Request.QueryString["id"] ?? "0");
            return t.Rows.Count > 0 ? t.Rows[0] : t.NewRow();
        }
    }
    string V(System.Data.DataRow r, string col) { return Server.HtmlEncode(r[col].ToString()); }
</script>
<!DOCTYPE html>
<html><head><title>栏目</title><link href="../Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body>
<% if (result == "1") { %><%= BraneLio.Entity.SuccessAlert("操作成功", "Define.aspx", "url") %><% } else if (result != null) { %><%= BraneLio.Entity.ErrorAlert(result, "", "back") %><% } else { var tab = T; %>
<h3>栏目列表</h3>
<table class="list"><tr><th>ID</th><th>编码</th><th>名称</th><th>上级</th><th>排序</th><th>状态</th><th>菜单</th><th></th></tr>
<% foreach (System.Data.DataRow r in getTab().Rows) { %>
<tr><td><%= r["ID"] %></td><td><%= V(r, "TabCode") %></td><td><%= V(r, "TabName") %></td><td><%= r["PreID"] %></td><td><%= r["OrderID"] %></td><td><%= r["State"] %></td><td><%= r["ShowInMenu"] %></td>
<td><a href="Define.aspx?id=<%= r["ID"] %>">编辑</a>
<form method="post" style="display:inline"><input type="hidden" name="cmd" value="disable" /><input type="hidden" name="id" value="<%= r["ID"] %>" /><input type="submit" value="禁用" /></form>
<form method="post" style="display:inline"><input type="hidden" name="cmd" value="delete" /><input type="hidden" name="id" value="<%= r["ID"] %>" /><input type="submit" value="删除" /></form></td></tr>
<% } %></table>
<h3>栏目树（含模块）</h3>
<table class="list"><% foreach (System.Data.DataRow r in getTab("0").Rows) { %><tr><td><%= r["ID"] %></td><td><%= V(r, "TabName") %></td><td><%= r["ModuleName"] %></td></tr><% } %></table>
<form method="post"><fieldset><legend><%= tab["ID"] is DBNull ? "添加栏目" : "编辑栏目 " + tab["ID"] %></legend><input type="hidden" name="cmd" value="save" />
<input type="hidden" name="id" value="<%= tab["ID"] %>" />
<label>编码</label><input name="code" value="<%= V(tab, "TabCode") %>" /><br />
<label>名称</label><input name="name" value="<%= V(tab, "TabName") %>" /><br />
<label>描述</label><input name="desc" value="<%= V(tab, "TabDesc") %>" /><br />
<label>关键字</label><input name="keyword" value="<%= V(tab, "TabKeyWord") %>" /><br />
<label>内容</label><input name="content" value="<%= V(tab, "TabContent") %>" /><br />
<label>类型</label><input name="type" value="<%= V(tab, "Type") %>" /><br />
<label>访问权限</label><input name="right" value="<%= V(tab, "VisitRight") %>" /><br />
<label>排序</label><input name="orderid" value="<%= V(tab, "OrderID") %>" /><br />
<label>链接</label><input name="linkurl" value="<%= V(tab, "LinkUrl") %>" /><br />
<label>链接目标</label><input name="linktarget" value="<%= V(tab, "LinkTarget") %>" /><br />
<label>图标</label><input name="linkico" value="<%= V(tab, "LinkICO") %>" /><br />
<label>状态</label><input name="state" value="<%= V(tab, "State") %>" /><br />
<label>菜单中显示</label><input name="showinmenu" value="<%= V(tab, "ShowInMenu") %>" /><br />
<label>缓存时间</label><input name="cachetime" value="<%= V(tab, "CacheTime") %>" /><br />
<input type="submit" value="保存" /></fieldset></form>
<form method="post"><fieldset><legend>栏目树：上级与模块</legend><input type="hidden" name="cmd" value="savetree" />
<input type="hidden" name="id" value="<%= tab["ID"] %>" />
<label>编码</label><input name="code" value="<%= V(tab, "TabCode") %>" /><br />
<label>名称</label><input name="name" value="<%= V(tab, "TabName") %>" /><br />
<label>描述</label><input name="desc" value="<%= V(tab, "TabDesc") %>" /><br />
<label>关键字</label><input name="keyword" value="<%= V(tab, "TabKeyWord") %>" /><br />
<label>排序</label><input name="orderid" value="<%= tab["OrderID"] is DBNull ? "0" : V(tab, "OrderID") %>" /><br />
<label>链接</label><input name="linkurl" value="<%= V(tab, "LinkUrl") %>" /><br />
<label>图标</label><input name="linkico" value="<%= V(tab, "LinkICO") %>" /><br />
<label>上级栏目</label><input name="preid" value="<%= tab["PreID"] is DBNull ? "0" : V(tab, "PreID") %>" /><br />
<label>状态</label><input name="state" value="<%= tab["State"] is DBNull ? "1" : V(tab, "State") %>" /><br />
<label>菜单中显示</label><input name="showinmenu" value="<%= tab["ShowInMenu"] is DBNull ? "1" : V(tab, "ShowInMenu") %>" /><br />
<label>模块</label><select name="mid"><option value="0">无</option><% string mid = tab["ID"] is DBNull ? null : getTabModule(tab["ID"].ToString()); foreach (System.Data.DataRow m in getAliModules().Rows) { %><option value="<%= m["ID"] %>"<%= m["ID"].ToString() == mid ? " selected" : "" %>><%= V(m, "ModuleName") %></option><% } %></select><br />
<input type="submit" value="保存" /></fieldset></form>
<% if (!(tab["ID"] is DBNull)) { string id = tab["ID"].ToString(); %>
<h3>可访问该栏目的用户组与用户</h3>
<table class="list"><% foreach (System.Data.DataRow r in getTabUserGroup(id).Rows) { %><tr><td>组 <%= V(r, "GroupName") %></td><td><form method="post"><input type="hidden" name="cmd" value="delgroup" /><input type="hidden" name="tuid" value="<%= r["ID"] %>" /><input type="submit" value="移除" /></form></td></tr><% } %>
<% foreach (System.Data.DataRow r in getTabUser(id).Rows) { %><tr><td>用户 <%= V(r, "UserName") %></td><td><form method="post"><input type="hidden" name="cmd" value="deluser" /><input type="hidden" name="tuid" value="<%= r["ID"] %>" /><input type="submit" value="移除" /></form></td></tr><% } %></table>
<form method="post"><input type="hidden" name="cmd" value="addgroup" /><input type="hidden" name="id" value="<%= id %>" /><select name="gid"><% foreach (System.Data.DataRow g in getGroups("0").Rows) { %><option value="<%= g["ID"] %>"><%= V(g, "GroupName") %></option><% } %></select><input type="submit" value="添加用户组" /></form>
<form method="post"><input type="hidden" name="cmd" value="adduser" /><input type="hidden" name="id" value="<%= id %>" /><select name="uid"><% foreach (System.Data.DataRow u in BraneLio.Controller.UserController.getUsers().Rows) { %><option value="<%= u["ID"] %>"><%= V(u, "UserName") %></option><% } %></select><input type="submit" value="添加用户" /></form>
<% } } %>
</body></html>
