<%@ Page Language="C#" Inherits="BraneLio.Blog.Script.Guest" %>
