<%@ Page Language="C#" %>
<!DOCTYPE html>
<html><head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>Top</title></head>
<body><b><%= Server.HtmlEncode(BraneLio.Portals.FrameWorkController.PortalFrameWork().Title ?? "") %></b>
<span id="topmenu"><% foreach (System.Data.DataRow r in BraneLio.Portals.Menu.getTopMenu().Rows) { %> <a href="<%= r["URL"] %>" target="mainFrame"><%= Server.HtmlEncode(r["TabName"].ToString()) %></a><% } %></span></body></html>
