<%@ Page Language="C#" Inherits="BraneLio.Blog.Script.Comment" %>
