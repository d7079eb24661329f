<%@ Page Language="C#" Inherits="BraneLio.Admin.Session" ValidateRequest="false" %>
<%@ Import Namespace="BraneLio.Blog" %>
<%@ Register TagPrefix="bl" Namespace="BraneLio.WebControl" Assembly="BraneLio" %>
<%@ Register TagPrefix="bl" Namespace="BraneLio" Assembly="BraneLio" %>
<script runat="server">
    int id;
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        int.TryParse(Request.QueryString["id"], out id);
        if (!IsPostBack)
        {
            foreach (BLOG_ARTICLE_TYPE t in BLOG_ARTICLE_TYPE.GetTreeType(0, 1, ""))
                typeid.Items.Add(new ListItem(HttpUtility.HtmlDecode(BraneLio.Common.Utils.StripHtml(t.TYPENAME)), t.ID.ToString()));
            if (id > 0)
            {
                BLOG_ARTICLE a = BLOG_ARTICLE.GetArticle(id);
                title.Text = a.ARTICLETITLE;
                content.Text = a.ARTICLECONTENT;
                typeid.SelectedValue = a.TYPEID.ToString();
                istop.Checked = a.ISTOP == 1;
                tags.Text = string.Join(",", BraneLio.TagHelper.getTags("BLOG_ARTICLE", id));
            }
            BindList();
        }
    }
    void BindList()
    {
        int count;
        pager.PageSize = BLOG_ARTICLE.PageSize;
        articles.DataSource = BLOG_ARTICLE.GetAllArticle(pager.PageIndex, out count);
        articles.DataBind();
        pager.Total = count;
        pager.DataBind();
    }
    void Save(object sender, EventArgs e)
    {
        BLOG_ARTICLE a = id > 0 ? BLOG_ARTICLE.GetArticle(id) : new BLOG_ARTICLE { ARTICLETIME = DateTime.Now };
        a.ID = id;
        a.TYPEID = int.Parse(typeid.SelectedValue);
        a.ARTICLETITLE = title.Text;
        a.ARTICLECONTENT = content.Text;
        a.ISTOP = istop.Checked ? 1 : 0;
        a.UPTIME = DateTime.Now;
        a.TAGS = tags.Text;
        string result = BLOG_ARTICLE.AddArticle(a);
        message.AlertType = result == "1" ? ErrorLabel._alertType.Success : ErrorLabel._alertType.Error;
        message.Text = result == "1" ? "保存成功" : result;
        BindList();
    }
    void Delete(object sender, CommandEventArgs e)
    {
        BLOG_ARTICLE.DelArticle(int.Parse(e.CommandArgument.ToString()));
        message.AlertType = ErrorLabel._alertType.Success;
        message.Text = "已删除";
        BindList();
    }
    void PageChange(object sender, EventArgs e) { BindList(); }
</script>
<!DOCTYPE html>
<html><head><title>文章</title><link href="../Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body><form runat="server">
<bl:ErrorLabel ID="message" runat="server" />
<h3>文章</h3>
<asp:Repeater ID="articles" runat="server"><HeaderTemplate><table class="list"><tr><th>ID</th><th>标题</th><th>发表时间</th><th>阅读</th><th></th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval("ID") %></td><td><a href="Articles.aspx?id=<%# Eval("ID") %>"><%# Server.HtmlEncode(Eval("ARTICLETITLE").ToString()) %></a></td><td><%# Eval("ARTICLETIME") %></td><td><%# Eval("ARTICLEVIEWS") %></td>
<td><asp:LinkButton runat="server" Text="删除" CommandArgument='<%# Eval("ID") %>' OnCommand="Delete" OnClientClick="return confirm('删除文章及其评论？');" /></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate></asp:Repeater>
<bl:Pager ID="pager" runat="server" OnPageChange="PageChange" />
<fieldset><legend><%= id > 0 ? "编辑文章 " + id : "写文章" %> · <a href="Articles.aspx">新文章</a></legend>
<label>标题</label><asp:TextBox ID="title" runat="server" Columns="60" /><br />
<label>分类</label><asp:DropDownList ID="typeid" runat="server" /><br />
<label>标签</label><bl:TagBox ID="tags" runat="server" RefTable="BLOG_ARTICLE" Columns="60" /> （用逗号分隔）<br />
<label>置顶</label><asp:CheckBox ID="istop" runat="server" /><br />
<bl:HtmlEditor ID="content" runat="server" /><br />
<asp:Button ID="save" runat="server" Text="保存" OnClick="Save" />
</fieldset>
</form></body></html>
