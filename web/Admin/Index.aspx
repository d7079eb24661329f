<%@ Page Language="C#" Inherits="BraneLio.Admin.Index" %>
