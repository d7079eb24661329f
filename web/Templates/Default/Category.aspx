<%@ Page Language="C#" %>
<%@ Import Namespace="BraneLio.Blog" %>
<%@ Register TagPrefix="t" TagName="Head" Src="Head.ascx" %>
<%@ Register TagPrefix="t" TagName="Side" Src="Side.ascx" %>
<%@ Register TagPrefix="t" TagName="List" Src="List.ascx" %>
<script runat="server">
    string id;
    protected override void OnLoad(EventArgs e)
    {
        int pages;
        id = BraneLio.Common.RegLib.IsNum(Request.QueryString["cateID"]) ? Request.QueryString["cateID"] : "0";
        ArticleList.Articles = Template.GetArticle(Request.QueryString["page"], "TYPEID=" + id, "ISTOP desc,ID desc", out pages);
        ArticleList.Pages = pages;
        ArticleList.PageUrl = Template.RelativeFolder + "/Category/" + id + "/{0}.aspx";
        base.OnLoad(e);
    }
</script>
<html xmlns="http://www.w3.org/1999/xhtml"><head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>分类 - <%= Server.HtmlEncode(Template.config().Title ?? "") %></title>
<link href="<%= Template.RelativeFolder %>/RSS.aspx" rel="alternate" type="application/rss+xml" title="RSS" /></head>
<body><t:Head runat="server" /><div id="main">
<h2 class="where">分类：<%= BLOG_ARTICLE.GetArticleTypeName(int.Parse(id)) %></h2>
<t:List ID="ArticleList" runat="server" />
</div><t:Side runat="server" /></body></html>
