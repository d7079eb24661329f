<%@ Page Language="C#" %>
<%@ Import Namespace="BraneLio.Blog" %>
<%@ Register TagPrefix="t" TagName="Head" Src="Head.ascx" %>
<%@ Register TagPrefix="t" TagName="Side" Src="Side.ascx" %>
<html xmlns="http://www.w3.org/1999/xhtml"><head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>相册 - <%= Server.HtmlEncode(Template.config().Title ?? "") %></title></head>
<body><t:Head runat="server" /><div id="main">
<% int id = BraneLio.Common.RegLib.IsNum(Request.QueryString["ID"]) ? int.Parse(Request.QueryString["ID"]) : 0;
   Album al = Template.GetAlbum(id); %>
<h2 class="where">相册：<%= Server.HtmlEncode(al.Name ?? "") %></h2>
<p><%= Server.HtmlEncode(al.Desc ?? "") %></p>
<div id="photos"></div>
<script type="text/javascript">
var photos = [<%= al.ID > 0 ? Template.GetAlbumThumb(id) : "" %>];
var html = '';
for (var i = 0; i < photos.length; i++) html += '<div class="photo"><a href="' + photos[i].Link + '"><img src="' + photos[i].ThumbUrl + '" alt="" /></a><br />' + photos[i].Desc + ' ' + photos[i].CamAddr + ' ' + photos[i].CamTime + '</div>';
document.getElementById('photos').innerHTML = html || '暂无照片';
</script>
</div><t:Side runat="server" /></body></html>
