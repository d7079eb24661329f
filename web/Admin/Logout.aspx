<%@ Page Language="C#" Inherits="BraneLio.Admin.Logout" %>
