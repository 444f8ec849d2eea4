<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.top" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>管理后台</title></head>
<body>
<b>管理后台</b> | <a href="Home1.aspx" target="_top">首页</a> | <a href="login.aspx" target="_top">重新登录</a>
| <a href="#" onclick="clearOnline(); return false;">清理离线会员</a> <span id="online"></span>
<script>
// members idle for a minute are set offline while the admin has the site open
function clearOnline() {
    var x = new XMLHttpRequest();
    x.open("GET", "ajax/clearonlineuser.ashx");
    x.onload = function () { document.getElementById("online").innerHTML = new Date().toLocaleTimeString(); };
    x.send();
}
clearOnline();
setInterval(clearOnline, 60000);
</script>
</body>
</html>
