<%@ Page Language="C#" Inherits="BraneLio.Admin.Session" %>
<%@ Register TagPrefix="bl" Namespace="BraneLio.WebControl" Assembly="BraneLio" %>
<script runat="server">
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (!IsPostBack) Bind();
    }
    void Bind() { Items.DataTableSource = BraneLio.Blog.AlbumComment.GetAllComment(); Items.DataBind(); }
    void DeleteChosen(object sender, EventArgs e)
    {
        string result = BraneLio.Blog.AlbumComment.DelComment(Items.SelectedValue);
        message.AlertType = result == "1" ? ErrorLabel._alertType.Success : ErrorLabel._alertType.Error;
        message.Text = result == "1" ? "已删除：" + Items.SelectedValue : result;
        Bind();
    }
</script>
<!DOCTYPE html>
<html><head runat="server"><title>相册评论</title><link href="../Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body><form runat="server">
<bl:ErrorLabel ID="message" runat="server" />
<h3>相册评论</h3>
<bl:DataGrid ID="Items" runat="server" ShowChecker="true" DataKeyField="ID">
  <Columns>
    <asp:BoundColumn DataField="ID" HeaderText="ID" SortExpression="ID" />
    <asp:BoundColumn DataField="COMMENTAID" HeaderText="相册" SortExpression="COMMENTAID" />
    <asp:BoundColumn DataField="COMMENTUSERNAME" HeaderText="昵称" SortExpression="COMMENTUSERNAME" />
    <asp:BoundColumn DataField="COMMENTCONTENT" HeaderText="内容" />
    <asp:BoundColumn DataField="COMMENTTIME" HeaderText="时间" />
  </Columns>
</bl:DataGrid>
<asp:Button ID="DeleteButton" runat="server" Text="删除选中的相册评论" OnClick="DeleteChosen" />
</form></body></html>
