<%@ Control Language="C#" Inherits="BraneLio.Portals.CopyRight" %>
<div id="copyright"><%= BraneLio.Portals.FrameWorkController.PortalFrameWork().CopyRight %> · Powered by <%= SoftName %> <%= SoftVersion %></div>
