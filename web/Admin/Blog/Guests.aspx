<%@ Page Language="C#" Inherits="BraneLio.Admin.Session" %>
<%@ Register TagPrefix="bl" Namespace="BraneLio.WebControl" Assembly="BraneLio" %>
<script runat="server">
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (!IsPostBack) Bind();
        if (Request.QueryString["reply"] != null && Request.Form["replycontent"] != null)
        {
            string result = BraneLio.Blog.BLOG_GUEST.ReplyGuest(int.Parse(Request.QueryString["reply"]), Request.Form["replycontent"]);
            message.AlertType = result == "1" ? ErrorLabel._alertType.Success : ErrorLabel._alertType.Error;
            message.Text = result == "1" ? "已回复" : result;
            Bind();
        }
    }
    void Bind() { Items.DataTableSource = BraneLio.Blog.BLOG_GUEST.GetAllGuest(); Items.DataBind(); }
    void DeleteChosen(object sender, EventArgs e)
    {
        string result = BraneLio.Blog.BLOG_GUEST.DelGuest(Items.SelectedValue);
        message.AlertType = result == "1" ? ErrorLabel._alertType.Success : ErrorLabel._alertType.Error;
        message.Text = result == "1" ? "已删除：" + Items.SelectedValue : result;
        Bind();
    }
</script>
<!DOCTYPE html>
<html><head runat="server"><title>留言</title><link href="../Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body><form runat="server">
<bl:ErrorLabel ID="message" runat="server" />
<h3>留言</h3>
<bl:DataGrid ID="Items" runat="server" ShowChecker="true" DataKeyField="ID">
  <Columns>
    <asp:BoundColumn DataField="ID" HeaderText="ID" SortExpression="ID" />
    <asp:BoundColumn DataField="GUESTNAME" HeaderText="昵称" SortExpression="GUESTNAME" />
    <asp:BoundColumn DataField="GUESTCONTENT" HeaderText="内容" />
    <asp:BoundColumn DataField="REPLY" HeaderText="回复" />
    <asp:HyperLinkColumn DataNavigateUrlField="ID" DataNavigateUrlFormatString="Guests.aspx?reply={0}" Text="回复" />
  </Columns>
</bl:DataGrid>
<% if (Request.QueryString["reply"] != null) { var g = BraneLio.Blog.BLOG_GUEST.GetGuest(int.Parse(Request.QueryString["reply"])); %>
<fieldset><legend>回复 <%= Server.HtmlEncode(g.GUESTNAME ?? "") %>：<%= Server.HtmlEncode(g.GUESTCONTENT ?? "") %></legend>
<textarea name="replycontent" rows="3" cols="60"><%= Server.HtmlEncode(g.Reply ?? "") %></textarea><br /><input type="submit" name="replybutton" value="回复" /></fieldset>
<% } %>
<asp:Button ID="DeleteButton" runat="server" Text="删除选中的留言" OnClick="DeleteChosen" />
</form></body></html>
