<%@ Page Language="C#" Inherits="BraneLio.Admin.Session" %>
<!DOCTYPE html>
<html><head><title>Main</title><link href="Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body><h3>欢迎使用系统管理后台</h3>
<p>版本 <%= BraneLio.Blog.Version.BraneLioVersion %> · 文章 <%= BraneLio.Blog.Template.BlogTotal().ArticleCount %> 篇 · 在线 <%= Application["OnlineCount"] %> 人</p>
</body></html>
