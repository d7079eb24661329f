<%@ Control Language="C#" %>
<%@ Import Namespace="BraneLio.Blog" %>
<% var total = Template.BlogTotal(); %>
<div id="side">
<h3>分类</h3><ul id="types"><% foreach (BLOG_ARTICLE_TYPE t in Template.Type()) { %><li><a href="<%= Template.RelativeFolder %>/Category/<%= t.ID %>/1.aspx"><%= t.TYPENAME %></a> (<%= t.ArticleNum %>)</li><% } %></ul>
<h3>统计</h3><ul id="total"><li>文章 <%= total.ArticleCount %></li><li>分类 <%= total.TypeCount %></li><li>评论 <%= total.CommentCount %></li><li>留言 <%= total.GuestCount %></li><li>在线 <script src="<%= Template.RelativeFolder %>/Script/OnlineCount.aspx"></script></li></ul>
<h3>最新评论</h3><ul id="topcomment"><% foreach (BLOG_ARTICLE_COMMENT c in Template.GetTopComment()) { %><li><a href="<%= Utils.GetUrl("Post", c.COMMENTAID.ToString()) %>#comment"><%= Server.HtmlEncode(c.COMMENTUSERNAME) %>：<%= Server.HtmlEncode(Utils.CutLen(c.COMMENTCONTENT, 20)) %></a> <%= Template.GetTimeInt(c.COMMENTTIME) %></li><% } %></ul>
<h3>友情链接</h3><ul id="links"><% foreach (BLOG_LINK l in Template.Link()) { %><li><a href="<%= Server.HtmlEncode(l.LINKURL) %>" title="<%= Server.HtmlEncode(l.LINKNOTE ?? "") %>" target="_blank"><%= Server.HtmlEncode(l.LINKTITLE) %></a></li><% } %></ul>
</div>
<div id="footer"><%= Template.config().CopyRight %> · <%= Template.config().ICP %></div>
