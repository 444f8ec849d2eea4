<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.login" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>管理员登录</title></head>
<body>
<h1>管理员登录</h1>
<form method="post" action="login.aspx">
<table>
<tr><td>帐号</td><td><input type="text" name="username" /></td></tr>
<tr><td>密码</td><td><input type="password" name="password" /></td></tr>
<tr><td>验证码</td><td><input type="text" name="vccode" maxlength="5" /> <img src="/member/ajax/vaildatacode.ashx" alt="验证码" /></td></tr>
<tr><td>谷歌验证码</td><td><input type="text" name="gcode" /></td></tr>
<tr><td></td><td><input type="submit" value="登录" /></td></tr>
</table>
</form>
<p id="message"><%= message %></p>
</body>
</html>
