<%@ Page Language="C#" Inherits="BraneLio.Blog.Page" %>
