<%@ Page Language="C#" MasterPageFile="../Master.master" Inherits="BraneLio.Admin.Modules" %>
<script runat="server">
    string result;
    string F(string name) { return Request.Form[name] ?? ""; }
    // Acts after the load phase, so the master page's guard (Master.Page_Load) has run first.
    protected override void OnLoadComplete(EventArgs e)
    {
        base.OnLoadComplete(e);
        if (Request.HttpMethod != "POST") return;
        switch (F("cmd"))
        {
            case "save": result = AddModule(F("id"), F("modulename"), F("keywords"), F("description"), F("state"), F("defaultfileid")); break;
            case "delete": result = DelModule(F("id")); break;
            case "savefile": result = AddModuleFile(F("filename"), F("filenote"), F("moduleid"), F("filetitle"), F("show")); break;
            case "delfile": result = DelModuleFile(F("id")); break;
        }
    }
    string H(object o) { return Server.HtmlEncode(o == null ? "" : o.ToString()); }
</script>
<asp:Content ContentPlaceHolderID="Main" runat="server">
<% if (result == "1") { %><%= BraneLio.Entity.SuccessAlert("操作成功", "Define.aspx", "url") %><% } else if (result != null) { %><%= BraneLio.Entity.ErrorAlert(result, "", "back") %><% } else {
   string id = Request.QueryString["id"];
   var mt = getEditModule(id ?? "0"); var m = mt.Rows.Count > 0 ? mt.Rows[0] : mt.NewRow(); %>
<h3>模块</h3>
<table class="list"><tr><th>ID</th><th>名称</th><th>关键字</th><th>状态</th><th>默认文件</th><th></th></tr>
<% foreach (System.Data.DataRow r in getModules().Rows) { %>
<tr><td><%= r["ID"] %></td><td><%= H(r["ModuleName"]) %></td><td><%= H(r["Keywords"]) %></td><td><%= r["State"] %></td><td><%= r["DefaultFileID"] %></td>
<td><a href="Define.aspx?id=<%= r["ID"] %>">编辑 / 文件</a> <form method="post" style="display:inline"><input type="hidden" name="cmd" value="delete" /><input type="hidden" name="id" value="<%= r["ID"] %>" /><input type="submit" value="删除" /></form></td></tr>
<% } %></table>
<form method="post"><fieldset><legend><%= id == null ? "添加模块" : "编辑模块 " + H(m["ModuleName"]) %></legend><input type="hidden" name="cmd" value="save" /><input type="hidden" name="id" value="<%= H(id) %>" />
<label>名称</label><input name="modulename" value="<%= H(m["ModuleName"]) %>" /><br />
<label>关键字</label><input name="keywords" value="<%= H(m["Keywords"]) %>" /><br />
<label>描述</label><input name="description" value="<%= H(m["Description"]) %>" /><br />
<label>状态</label><input name="state" value="<%= m["State"] is DBNull ? "1" : H(m["State"]) %>" /><br />
<% if (id != null) { %><label>默认文件</label><select name="defaultfileid"><% foreach (System.Data.DataRow f in getModuleFiles(id).Rows) { %><option value="<%= f["ID"] %>"<%= f["ID"].ToString() == m["DefaultFileID"].ToString() ? " selected" : "" %>><%= H(f["FileName"]) %></option><% } %></select><br /><% } %>
<input type="submit" value="保存" /></fieldset></form>
<% if (id != null) { %>
<h3>模块文件</h3>
<table class="list"><% foreach (System.Data.DataRow f in getModuleFiles(id).Rows) { %><tr><td><%= f["ID"] %></td><td><%= H(f["FileName"]) %></td><td><%= H(f["FileTitle"]) %></td><td><%= H(f["FileNote"]) %></td><td><form method="post"><input type="hidden" name="cmd" value="delfile" /><input type="hidden" name="id" value="<%= f["ID"] %>" /><input type="submit" value="删除" /></form></td></tr><% } %></table>
<form method="post"><fieldset><legend>添加 / 修改文件</legend><input type="hidden" name="cmd" value="savefile" /><input type="hidden" name="moduleid" value="<%= H(id) %>" />
<label>文件</label><select name="filename"><% foreach (System.Data.DataRow f in getModuleFiles().Rows) { %><option><%= H(f["FileName"]) %></option><% } %></select><br />
<label>标题</label><input name="filetitle" /><br />
<label>说明</label><input name="filenote" /><br />
<label>显示</label><input name="show" value="1" /><br />
<input type="submit" value="保存" /></fieldset></form>
<% } } %>
</asp:Content>
