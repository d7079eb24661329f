<%@ Page Language="C#" %>
<%@ Register TagPrefix="bl" TagName="UserLogin" Src="~/Controls/UserLogin.ascx" %>
<!DOCTYPE html>
<html><head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>Main</title></head>
<body><h3><%= Server.HtmlEncode(BraneLio.Portals.FrameWorkController.PortalFrameWork().Description ?? "") %></h3><bl:UserLogin runat="server" /></body></html>
