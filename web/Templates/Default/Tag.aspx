<%@ Page Language="C#" %>
<%@ Import Namespace="BraneLio.Blog" %>
<%@ Register TagPrefix="t" TagName="Head" Src="Head.ascx" %>
<%@ Register TagPrefix="t" TagName="Side" Src="Side.ascx" %>
<%@ Register TagPrefix="t" TagName="List" Src="List.ascx" %>
<script runat="server">
    protected override void OnLoad(EventArgs e)
    {
        int pages;
        ArticleList.Articles = Template.GetTagArticle(Request.QueryString["page"], Request.QueryString["tag"], "ISTOP desc,ID desc", out pages);
        ArticleList.Pages = pages;
        ArticleList.PageUrl = Template.RelativeFolder + "/Blog.aspx?type=Tag&tag=" + Server.UrlEncode(Request.QueryString["tag"]) + "&page={0}";
        base.OnLoad(e);
    }
</script>
<html xmlns="http://www.w3.org/1999/xhtml"><head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>标签 - <%= Server.HtmlEncode(Template.config().Title ?? "") %></title>
<link href="<%= Template.RelativeFolder %>/RSS.aspx" rel="alternate" type="application/rss+xml" title="RSS" /></head>
<body><t:Head runat="server" /><div id="main">
<h2 class="where">标签：<%= Server.HtmlEncode(Request.QueryString["tag"] ?? "") %></h2>
<t:List ID="ArticleList" runat="server" />
</div><t:Side runat="server" /></body></html>
