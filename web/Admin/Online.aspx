<%@ Page Language="C#" Inherits="BraneLio.Admin.Online" %>
<%@ Register TagPrefix="bl" Namespace="BraneLio.WebControl" Assembly="BraneLio" %>
<script runat="server">
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (!IsPostBack) Bind();
    }
    void Bind() { Sessions.DataTableSource = GetOnline(); Sessions.DataBind(); }
    void OffLine(object sender, EventArgs e) { SetOffLine(Sessions.SelectedValue); Bind(); }
</script>
<!DOCTYPE html>
<html><head runat="server"><title>在线用户</title><link href="Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body><form runat="server">
<h3>在线用户（<%= Application["OnlineCount"] %> 个会话）</h3>
<bl:DataGrid ID="Sessions" runat="server" ShowChecker="true" DataKeyField="SessionID">
  <Columns>
    <asp:BoundColumn DataField="SessionID" HeaderText="会话" />
    <asp:BoundColumn DataField="UserName" HeaderText="用户" SortExpression="UserName" />
    <asp:BoundColumn DataField="LoginTime" HeaderText="登录时间" SortExpression="LoginTime" />
    <asp:BoundColumn DataField="LoginIP" HeaderText="IP" />
  </Columns>
</bl:DataGrid>
<asp:Button ID="OffLineButton" runat="server" Text="设为离线" OnClick="OffLine" />
</form></body></html>
