<%@ Page Language="C#" Inherits="BraneLio.Portals.Frame" %>
