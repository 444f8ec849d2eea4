<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.index" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>首页</title></head>
<body>
<img src="<%= indexhotimg %>" alt="" />
<p><%= indexhotrem %></p>
</body>
</html>
