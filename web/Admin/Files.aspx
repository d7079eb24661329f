<%@ Page Language="C#" Inherits="BraneLio.Admin.Session" %>
<%@ Register TagPrefix="bl" Namespace="BraneLio.WebControl" Assembly="BraneLio" %>
<script runat="server">
    int uid;
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        uid = int.Parse(Session["UserID"].ToString());
        if (!IsPostBack) Bind();
    }
    void Bind()
    {
        System.Data.DataTable files = Request.QueryString["unused"] == "1" || Request.QueryString["type"] != null
            ? Files.GetFiles(uid, Request.QueryString["type"], Request.QueryString["unused"] != "1")
            : Files.GetFiles();
        Items.DataTableSource = files;
        Items.DataBind();
    }
    void Say(string result, string done)
    {
        message.AlertType = result == "1" ? ErrorLabel._alertType.Success : ErrorLabel._alertType.Error;
        message.Text = result == "1" ? done : result;
        Bind();
    }
    void Zip(object sender, EventArgs e) { Say(Files.AddFileToZip(uid, "/Files/Upload", Items.SelectedValue), "已压缩：" + Items.SelectedValue); }
    void Delete(object sender, EventArgs e)
    {
        foreach (string id in Items.SelectedValue.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            Files.DelFile(int.Parse(id));
        Say("1", "已删除：" + Items.SelectedValue);
    }
    void InUse(object sender, EventArgs e)
    {
        foreach (string id in Items.SelectedValue.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            Files.SetFileInUse(int.Parse(id), "ADMIN", uid.ToString());
        Say("1", "已设为使用中");
    }
    void NotInUse(object sender, EventArgs e) { Files.SetFileNotInUse("ADMIN", uid.ToString()); Say("1", "已全部设为未使用"); }
    void SaveNote(object sender, EventArgs e) { Say(Files.SetFileNote(int.Parse(noteid.Text), note.Text, oldname.Text), "已保存"); }
    string Typedesc() { string desc; decimal size; string exts = Files.GetUploadFileType("IMAGE", out desc, out size); return desc + " " + exts + " " + size + "K"; }
</script>
<!DOCTYPE html>
<html><head runat="server"><title>文件</title><link href="Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body>
<form runat="server">
<bl:ErrorLabel ID="message" runat="server" />
<h3>文件 · <a href="Files.aspx">全部</a> · <a href="Files.aspx?unused=1">未使用</a> · <a href="Files.aspx?type=IMAGE">图片</a> · <a href="Files.aspx?type=IMAGE&amp;unused=1">未使用的图片</a></h3>
<bl:DataGrid ID="Items" runat="server" ShowChecker="true" DataKeyField="ID" AllowPaging="true" PageSize="20">
  <Columns>
    <asp:BoundColumn DataField="ID" HeaderText="ID" SortExpression="ID" />
    <asp:BoundColumn DataField="OLDNAME" HeaderText="文件名" SortExpression="OLDNAME" />
    <asp:BoundColumn DataField="FILESIZE" HeaderText="大小" SortExpression="FILESIZE" />
    <asp:BoundColumn DataField="REFTABLE" HeaderText="使用于" />
    <asp:BoundColumn DataField="FILENOTE" HeaderText="说明" />
    <asp:TemplateColumn HeaderText="链接"><ItemTemplate><%# Files.GetFileHtml(Convert.ToInt32(Eval("ID"))) %></ItemTemplate></asp:TemplateColumn>
  </Columns>
</bl:DataGrid>
<asp:Button ID="ZipButton" runat="server" Text="压缩选中的文件" OnClick="Zip" />
<asp:Button ID="DeleteButton" runat="server" Text="删除选中的文件" OnClick="Delete" />
<asp:Button ID="InUseButton" runat="server" Text="设为使用中" OnClick="InUse" />
<asp:Button ID="NotInUseButton" runat="server" Text="全部设为未使用" OnClick="NotInUse" />
<fieldset><legend>文件说明</legend>ID <asp:TextBox ID="noteid" runat="server" Columns="4" /> 文件名 <asp:TextBox ID="oldname" runat="server" /> 说明 <asp:TextBox ID="note" runat="server" />
<asp:Button ID="NoteButton" runat="server" Text="保存" OnClick="SaveNote" /></fieldset>
</form>
<form method="post" enctype="multipart/form-data" target="uploadframe" action="<%= ResolveUrl("~/Upload.axd") %>?folder=<%= Server.UrlEncode("/Files/Upload|admin" + uid + "||-1|" + uid + "|1|120|90|HW") %>">
<fieldset><legend>上传文件（<%= Server.HtmlEncode(Typedesc()) %>）</legend><input type="file" name="file1" /> <input type="file" name="file2" />
<input type="submit" value="上传" onclick="setTimeout(function(){location.href='Files.aspx';},1500);" /></fieldset></form>
<iframe name="uploadframe" style="display:none"></iframe>
</body></html>
