<%@ Page Language="C#" Inherits="BraneLio.Admin.Cache" %>
<%@ Register TagPrefix="bl" Namespace="BraneLio.WebControl" Assembly="BraneLio" %>
<script runat="server">
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (!IsPostBack) Bind();
    }
    void Bind()
    {
        Items.DataTableSource = GetCache(); Items.DataBind();
        CacheFiles.DataTableSource = GetCacheFiles(); CacheFiles.DataBind();
    }
    void ClearItems(object sender, EventArgs e) { ClearCache(Items.SelectedValue); Message.AlertType = BraneLio.WebControl.ErrorLabel._alertType.Success; Message.Text = "已清除"; Bind(); }
    void ClearFiles(object sender, EventArgs e) { ClearFileCache(CacheFiles.SelectedValue); Message.AlertType = BraneLio.WebControl.ErrorLabel._alertType.Success; Message.Text = "已删除"; Bind(); }
</script>
<!DOCTYPE html>
<html><head runat="server"><title>缓存管理</title><link href="Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body><form runat="server">
<bl:ErrorLabel ID="Message" runat="server" />
<h3>缓存项</h3>
<bl:DataGrid ID="Items" runat="server" ShowChecker="true" DataKeyField="Key">
  <Columns>
    <asp:BoundColumn DataField="CacheName" HeaderText="名称" SortExpression="CacheName" />
    <asp:BoundColumn DataField="CacheKey" HeaderText="键" SortExpression="CacheKey" />
    <asp:BoundColumn DataField="GenTime" HeaderText="生成时间" />
    <asp:BoundColumn DataField="NextTime" HeaderText="过期时间" />
  </Columns>
</bl:DataGrid>
<asp:Button ID="ClearButton" runat="server" Text="清除选中的缓存" OnClick="ClearItems" />
<h3>模板缓存文件</h3>
<bl:DataGrid ID="CacheFiles" runat="server" ShowChecker="true" DataKeyField="FileUrl">
  <Columns>
    <asp:BoundColumn DataField="FileName" HeaderText="文件" SortExpression="FileName" />
    <asp:BoundColumn DataField="FileSize" HeaderText="大小" SortExpression="FileSize" />
    <asp:BoundColumn DataField="CreatTime" HeaderText="生成时间" />
  </Columns>
</bl:DataGrid>
<asp:Button ID="ClearFilesButton" runat="server" Text="删除选中的文件" OnClick="ClearFiles" />
</form></body></html>
