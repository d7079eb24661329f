<%@ Application Language="C#" Inherits="BraneLio.Application.Global" %>
