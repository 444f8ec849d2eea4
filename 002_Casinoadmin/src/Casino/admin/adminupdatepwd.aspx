<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.adminupdatepwd" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改密码</title></head>
<body>
<form id="form1" runat="server">
<p>旧密码 <input type="password" name="oldpassword" /></p>
<p>新密码 <input type="password" name="password1" /></p>
<p>确认新密码 <input type="password" name="password2" /></p>
<p><input type="submit" value="修改" /> <span id="msg"><%= msg %></span></p>
</form>
</body>
</html>
