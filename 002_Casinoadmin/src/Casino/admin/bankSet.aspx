<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.bankSet" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>收款银行账号</title></head>
<body>
<form id="form1" runat="server">
<p>开户银行 <input type="text" name="searchstr" /> <input type="submit" value="查询" /> <span id="msg"><%= msg %></span></p>
<table border="1">
<tr><th></th><th>ID</th><th>开户银行</th><th>银行卡号</th><th>收款人</th><th>支行信息</th><th>状态</th><th></th></tr>
<asp:Repeater ID="rep" runat="server" EnableViewState="false"><ItemTemplate>
<tr><td><input type="checkbox" name="checkbox" value="<%# Eval("id") %>" /></td><td><%# Eval("id") %></td><td><%# Eval("banktype") %></td><td><%# Eval("bankid") %></td>
<td><%# Eval("bankinfo") %></td><td><%# Eval("bankExinfo") %></td><td><%# Eval("status").ToString() == "1" ? "启用" : "停用" %></td>
<td><button type="button" onclick="edit(this)">编辑</button></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<p><button type="submit" name="make" value="qy">启用</button> <button type="submit" name="make" value="ty">停用</button>
<button type="submit" name="make" value="sc" onclick="return confirm('确定要删除吗？')">删除</button></p>
<div id="pagebox" runat="server" visible="false" EnableViewState="false">
<a href="?page=1">首页</a> <a href="?page=<%= pageobj.PageUpNum %>">上一页</a> <%= nowpage %>/<%= pageobj.PageLastNum %>
<a href="?page=<%= pageobj.PageDownNum %>">下一页</a> <a href="?page=<%= pageobj.PageLastNum %>">末页</a>
</div>
<p>ID(0为新增) <asp:TextBox ID="txtbanktypeid" runat="server" Text="0" /> 开户银行 <asp:TextBox ID="txtbanktype" runat="server" />
银行卡号 <asp:TextBox ID="txtbankid" runat="server" /> 收款人 <asp:TextBox ID="txtgetpren" runat="server" />
支行信息 <asp:TextBox ID="txtbankexinfo" runat="server" />
状态 <select name="bankstatus" id="bankstatus"><option value="1">启用</option><option value="0">停用</option></select>
<asp:Button ID="editButton" runat="server" Text="保存" OnClick="editButton_Click" /></p>
</form>
<script>
function edit(b) {
    var c = b.parentNode.parentNode.cells;
    var ids = ["<%= txtbanktypeid.ClientID %>", "<%= txtbanktype.ClientID %>", "<%= txtbankid.ClientID %>", "<%= txtgetpren.ClientID %>", "<%= txtbankexinfo.ClientID %>"];
    for (var i = 0; i < ids.length; i++) document.getElementById(ids[i]).value = c[i + 1].innerHTML;
    document.getElementById("bankstatus").value = c[6].innerHTML == "启用" ? "1" : "0";
}
</script>
</body>
</html>
