<%@ Page Language="C#" MasterPageFile="~/Site.master" Title="用户登录" %>
<%@ Register TagPrefix="bl" TagName="UserLogin" Src="~/Controls/UserLogin.ascx" %>
<asp:Content ContentPlaceHolderID="Main" runat="server"><h3>用户登录</h3><bl:UserLogin runat="server" /></asp:Content>
