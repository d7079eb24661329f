<%@ Page Language="C#" Inherits="BraneLio.Admin.Session" %>
<!DOCTYPE html>
<html><head><title>Top</title><link href="Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body><b>系统管理后台</b> · <a href="../Index.aspx" target="_blank">网站首页</a> · <a href="Logout.aspx" target="_top">退出</a></body></html>
