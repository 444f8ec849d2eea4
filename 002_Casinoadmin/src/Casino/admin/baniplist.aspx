<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.baniplist" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>禁止IP列表</title></head>
<body>
<form id="form1" runat="server" action="baniplist.aspx">
<p id="msg"><%= msg %></p>
<table border="1">
<tr><th></th><th>ID</th><th>IP</th></tr>
<asp:Repeater ID="rep" runat="server"><ItemTemplate>
<tr><td><input type="checkbox" name="checkedValue" value="<%# Eval("id") %>" /></td><td><%# Eval("id") %></td><td><%# Eval("ip") %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<p><asp:Button ID="btn_delete" runat="server" Text="删除选中" OnClick="btn_delete_Click" />
<button type="submit" name="d" value="delall" onclick="return confirm('确定要全部删除吗？')">全部删除</button> <a href="addbanip.aspx">添加</a></p>
<p>ID <input type="text" name="id_text" /> IP <input type="text" name="ip_text" />
<asp:Button ID="btn_edit" runat="server" Text="修改" OnClick="btn_edit_Click" /></p>
</form>
</body>
</html>
