<%@ Page Language="C#" Inherits="BraneLio.Admin.Session" %>
<%@ Import Namespace="BraneLio.Blog" %>
<%@ Import Namespace="BraneLio.Common" %>
<%@ Register TagPrefix="bl" Namespace="BraneLio.WebControl" Assembly="BraneLio" %>
<script runat="server">
    // The web controls that no admin page uses on its own: child grids, the checked tree and the movable panel.
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // RedirectHelper: ?redirect=<url>&target=<window>&features=<window.open features>
        if (Request.QueryString["redirect"] != null)
            Response.Redirect(Request.QueryString["redirect"], Request.QueryString["target"], Request.QueryString["features"]);
        if (!IsPostBack)
        {
            Types.DataTableSource = BLOG_ARTICLE_TYPE.GetAllType();
            Types.DataBind();
            foreach (BLOG_ARTICLE_TYPE t in BLOG_ARTICLE_TYPE.GetUseType(0))
                Tree.Nodes.Add(Node(t));
        }
    }
    TreeNode Node(BLOG_ARTICLE_TYPE t)
    {
        TreeNode node = new TreeNode(Server.HtmlEncode(t.TYPENAME), t.ID.ToString());
        foreach (BLOG_ARTICLE_TYPE child in BLOG_ARTICLE_TYPE.GetUseType(t.ID))
            node.ChildNodes.Add(Node(child));
        return node;
    }
    void ReadTree(object sender, EventArgs e) { Checked.Text = Tree.CheckedValues; }
    void ShowPanel(object sender, EventArgs e) { Panel.Visible = true; }
</script>
<!DOCTYPE html>
<html><head runat="server"><title>控件示例</title><link href="Style/Message.css" rel="stylesheet" type="text/css" />
<script type="text/javascript">function $(id) { return document.getElementById(id); }</script></head>
<body><form runat="server"><asp:ScriptManager ID="Scripts" runat="server" />
<h3>分类与文章（子表格）</h3>
<bl:DataGrid ID="Types" runat="server" ShowChildButton="true" DataKeyField="ID">
  <Columns>
    <asp:BoundColumn DataField="ID" HeaderText="ID" SortExpression="ID" />
    <asp:BoundColumn DataField="TYPENAME" HeaderText="分类" SortExpression="TYPENAME" />
    <bl:ChildColumn><ItemTemplate>
      <bl:DataGrid ID="Articles" runat="server" DataSource='<%# BLOG_ARTICLE.GetAllArticle(Convert.ToInt32(Eval("ID"))) %>'>
        <Columns><asp:BoundColumn DataField="ARTICLETITLE" HeaderText="文章" /></Columns>
      </bl:DataGrid>
    </ItemTemplate></bl:ChildColumn>
  </Columns>
</bl:DataGrid>
<h3>分类选择（树）</h3>
<bl:TreeView ID="Tree" runat="server" ShowCheckBoxes="All" ExpandDepth="3" />
<asp:Button ID="ReadButton" runat="server" Text="读取选中的分类" OnClick="ReadTree" /> 选中：<asp:Label ID="Checked" runat="server" />
<h3>可移动的面板</h3>
<asp:Button ID="OpenPanel" runat="server" Text="打开面板" OnClick="ShowPanel" />
<bl:MovePanel ID="Panel" runat="server" ToolTip="拖动标题栏移动" Width="300px" BorderWidth="1px" BackColor="White">
  <div style="padding:8px">这是一个可拖动、可关闭的面板。<br />日期：<bl:DateSelect ID="Date" runat="server" /></div>
</bl:MovePanel>
</form></body></html>
