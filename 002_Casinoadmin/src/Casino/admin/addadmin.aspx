<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.addadmin" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加管理员</title></head>
<body>
<form id="form1" runat="server">
<p>用户名 <input type="text" name="username" /></p>
<p>密码 <input type="password" name="password1" /></p>
<p>确认密码 <input type="password" name="password2" /></p>
<p><input type="submit" value="添加" /> <span id="msg"><%= msg %></span></p>
</form>
</body>
</html>
