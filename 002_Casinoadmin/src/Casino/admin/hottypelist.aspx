<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.hottypelist" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>活动类型</title></head>
<body>
<form id="form1" runat="server">
<p>名称 <input type="text" name="searchstr" /> <input type="submit" value="查询" /> <a href="hot.aspx">活动列表</a></p>
<table border="1">
<tr><th></th><th>ID</th><th>名称</th><th></th></tr>
<asp:Repeater ID="rep" runat="server" EnableViewState="false"><ItemTemplate>
<tr><td><input type="checkbox" name="checkbox" value="<%# Eval("id") %>" /></td><td><%# Eval("id") %></td><td><%# Eval("name") %></td>
<td><button type="button" onclick="edit(<%# Eval("id") %>, this)">编辑</button></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<p><button type="submit" name="make" value="sc" onclick="return confirm('确定要删除吗？')">删除选中</button></p>
<div id="pagebox" runat="server" visible="false" EnableViewState="false">
<a href="?page=1">首页</a> <a href="?page=<%= pageobj.PageUpNum %>">上一页</a> <%= nowpage %>/<%= pageobj.PageLastNum %>
<a href="?page=<%= pageobj.PageDownNum %>">下一页</a> <a href="?page=<%= pageobj.PageLastNum %>">末页</a>
</div>
<p>ID(0为新增) <asp:TextBox ID="txthottypeId" runat="server" Text="0" /> 名称 <asp:TextBox ID="txthottypeName" runat="server" />
<asp:Button ID="editButton" runat="server" Text="保存" OnClick="editButton_Click" /> <span id="msg"><%= msg %></span></p>
</form>
<script>
function edit(id, b) {
    document.getElementById("<%= txthottypeId.ClientID %>").value = id;
    document.getElementById("<%= txthottypeName.ClientID %>").value = b.parentNode.previousElementSibling.innerHTML;
}
</script>
</body>
</html>
