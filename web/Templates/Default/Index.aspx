<%@ Page Language="C#" %>
<%@ Import Namespace="BraneLio.Blog" %>
<%@ Register TagPrefix="t" TagName="Head" Src="Head.ascx" %>
<%@ Register TagPrefix="t" TagName="Side" Src="Side.ascx" %>
<%@ Register TagPrefix="t" TagName="List" Src="List.ascx" %>
<script runat="server">
    protected override void OnLoad(EventArgs e)
    {
        int pages;
        ArticleList.Articles = Template.GetArticle(Request.QueryString["page"], null, "ISTOP desc,ID desc", out pages);
        ArticleList.Pages = pages;
        ArticleList.PageUrl = Template.RelativeFolder + "/Blog.aspx?type=Index&page={0}";
        base.OnLoad(e);
    }
</script>
<html xmlns="http://www.w3.org/1999/xhtml"><head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title><%= Server.HtmlEncode(Template.config().Title ?? "") %></title>
<link href="<%= Template.RelativeFolder %>/RSS.aspx" rel="alternate" type="application/rss+xml" title="RSS" /></head>
<body><t:Head runat="server" /><div id="main">
<t:List ID="ArticleList" runat="server" />
</div><t:Side runat="server" /></body></html>
