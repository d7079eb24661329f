<%@ Page Language="C#" %>
<%@ Import Namespace="BraneLio.Blog" %>
<%@ Register TagPrefix="t" TagName="Head" Src="Head.ascx" %>
<%@ Register TagPrefix="t" TagName="Side" Src="Side.ascx" %>
<html xmlns="http://www.w3.org/1999/xhtml"><head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>留言 - <%= Server.HtmlEncode(Template.config().Title ?? "") %></title></head>
<body><t:Head runat="server" /><div id="main">
<h2 class="where">留言</h2>
<div id="guestlist"></div>
<form id="guestform" onsubmit="return postGuest(this);">
昵称 <input name="nick" /> 邮件 <input name="email" /><br /><textarea name="content" rows="4" cols="50"></textarea><br />
<input type="submit" value="留言" /> <span id="guestresult"></span></form>
<script type="text/javascript">
var root = '<%= Template.RelativeFolder %>';
function get(url, done) { var x = new XMLHttpRequest(); x.onreadystatechange = function () { if (x.readyState == 4) done(x.responseText); }; x.open('GET', url + '&t=' + new Date().getTime(), true); x.send(); }
function getComments(page) { get(root + '/Script/GuestList.aspx?page=' + (page || 1), function (t) { document.getElementById('guestlist').innerHTML = t; }); }
// The endpoint URL-decodes each value once more after the query string is read.
function enc(v) { return encodeURIComponent(encodeURIComponent(v)); }
function postGuest(f) {
  get(root + '/Script/Guest.aspx?nick=' + enc(f.nick.value) + '&email=' + enc(f.email.value) + '&content=' + enc(f.content.value),
    function (t) { if (t == '1') { f.content.value = ''; document.getElementById('guestresult').innerHTML = '留言成功'; getComments(1); } else document.getElementById('guestresult').innerHTML = t; });
  return false;
}
getComments(1);
</script>
</div><t:Side runat="server" /></body></html>
