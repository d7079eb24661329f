<%@ Page Language="C#" Inherits="BraneLio.Portals.Index" %>
