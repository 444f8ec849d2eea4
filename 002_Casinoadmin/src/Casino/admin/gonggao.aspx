<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" Inherits="Casino.admin.gonggao" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>网站公告</title></head>
<body>
<form id="form1" runat="server">
<p><textarea name="gonggao" rows="8" cols="80"><%= txt %></textarea></p>
<p><input type="submit" value="保存" /> <span id="msg"><%= msg %></span></p>
</form>
</body>
</html>
