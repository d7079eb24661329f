<%@ Page Language="C#" Inherits="BraneLio.Blog.RSS" ContentType="text/xml" %>
