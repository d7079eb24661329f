<%@ Page Language="C#" %>
<script runat="server">
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (!IsPostBack)
            foreach (TreeNode node in BraneLio.Control.getTabTree().ChildNodes)
                Tabs.Nodes.Add(node);
    }
</script>
<!DOCTYPE html>
<html><head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>Menu</title><base target="mainFrame" /></head>
<body><form runat="server"><asp:TreeView ID="Tabs" runat="server" ExpandDepth="1" /></form></body></html>
