<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.hotreturnSet" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>存送设置</title></head>
<body>
<form id="form1" runat="server">
<p>活动：<%= name %> (ID <%= fatherid %>) <a href="hot.aspx">活动列表</a></p>
<table border="1">
<tr><th></th><th>ID</th><th>排序</th><th>最低存款</th><th>最高存款</th><th>赠送金额</th><th></th></tr>
<asp:Repeater ID="rep" runat="server"><ItemTemplate>
<tr><td><input type="checkbox" name="checkbox" value="<%# Eval("id") %>" /></td><td><%# Eval("id") %></td><td><%# Eval("stort") %></td><td><%# Eval("min") %></td><td><%# Eval("max") %></td><td><%# Eval("money") %></td>
<td><button type="button" onclick="edit(this)">编辑</button></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<p><button type="submit" name="make" value="sc" onclick="return confirm('确定要删除吗？')">删除选中</button></p>
<p>ID(0为新增) <asp:TextBox ID="txthotsetId" runat="server" Text="0" /> 排序 <asp:TextBox ID="txtstort" runat="server" />
最低 <asp:TextBox ID="txtmin" runat="server" /> 最高 <asp:TextBox ID="txtmax" runat="server" /> 赠送 <asp:TextBox ID="txtmoney" runat="server" />
<asp:Button ID="editButton" runat="server" Text="保存" OnClick="editButton_Click" /> <span id="msg"><%= msg %></span></p>
</form>
<script>
function edit(b) {
    var c = b.parentNode.parentNode.cells;
    var ids = ["<%= txthotsetId.ClientID %>", "<%= txtstort.ClientID %>", "<%= txtmin.ClientID %>", "<%= txtmax.ClientID %>", "<%= txtmoney.ClientID %>"];
    for (var i = 0; i < ids.length; i++) document.getElementById(ids[i]).value = c[i + 1].innerHTML;
}
</script>
</body>
</html>
