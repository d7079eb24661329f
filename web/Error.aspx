<%@ Page Language="C#" Inherits="BraneLio.Application.Error" %>
