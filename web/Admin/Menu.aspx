<%@ Page Language="C#" Inherits="BraneLio.Admin.Session" %>
<!DOCTYPE html>
<html><head><title>Menu</title><link href="Style/Message.css" rel="stylesheet" type="text/css" /></head>
<body>
<b>系统</b><br />
<a href="Default.aspx" target="mainFrame">服务器信息</a><br />
<a href="Setup.aspx" target="mainFrame">站点设置</a><br />
<a href="Cache.aspx" target="mainFrame">缓存管理</a><br />
<a href="Online.aspx" target="mainFrame">在线用户</a><br />
<a href="Logs.aspx" target="mainFrame">日志</a><br />
<a href="Files.aspx" target="mainFrame">文件</a><br />
<a href="Controls.aspx" target="mainFrame">控件示例</a><br />
<a href="WebAdmin.aspx" target="mainFrame">管理员账号</a><br />
<b>门户</b><br />
<a href="Tab/Define.aspx" target="mainFrame">栏目</a><br />
<a href="Module/Define.aspx" target="mainFrame">模块</a><br />
<a href="Users.aspx" target="mainFrame">用户与用户组</a><br />
<b>博客</b><br />
<a href="Blog/Articles.aspx" target="mainFrame">文章</a><br />
<a href="Blog/Types.aspx" target="mainFrame">分类</a><br />
<a href="Blog/Comments.aspx" target="mainFrame">文章评论</a><br />
<a href="Blog/Links.aspx" target="mainFrame">友情链接</a><br />
<a href="Blog/Notices.aspx" target="mainFrame">公告</a><br />
<a href="Blog/Guests.aspx" target="mainFrame">留言</a><br />
<a href="Blog/Albums.aspx" target="mainFrame">相册</a><br />
<a href="Blog/AlbumComments.aspx" target="mainFrame">相册评论</a><br />
<a href="Blog/Laodao.aspx" target="mainFrame">唠叨</a><br />
<a href="Blog/Templates.aspx" target="mainFrame">模板</a><br />
<a href="Logout.aspx" target="_top">退出</a>
</body></html>
