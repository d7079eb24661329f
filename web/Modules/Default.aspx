<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="BraneLio.ModuleBase" %>
<%@ Register TagPrefix="bl" TagName="UserLogin" Src="~/Controls/UserLogin.ascx" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
<h3 id="module"><%= Server.HtmlEncode(ModuleName ?? "") %></h3>
<p>栏目 <%= Server.HtmlEncode(Request.QueryString["key"] ?? "") %> · 模块 <%= ModuleID %> · 用户 <%= UserID %></p>
<bl:UserLogin runat="server" />
<% if (Request.QueryString["go"] != null) ModuleRedirect(Request.QueryString["go"]); %>
</asp:Content>
