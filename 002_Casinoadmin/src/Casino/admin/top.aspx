<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.top" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>管理后台</title></head>
<body>
<b>管理后台</b> | <a href="Home1.aspx" target="_top">首页</a> | <a href="login.aspx" target="_top">重新登录</a>
</body>
</html>
