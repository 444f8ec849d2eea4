<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.returnmongy" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>返水盈亏设置</title></head>
<body>
<form id="form1" runat="server">
<p><a href="returnmongy.aspx?typeid=0">返水设置</a> <a href="returnmongy.aspx?typeid=1">盈亏设置</a> 当前类型 <%= typeid %></p>
<table border="1">
<tr><th>ID</th><th>排序</th><th>起始</th><th>结束</th><th>盈利</th><th>亏损</th><th>类型</th><th>操作</th></tr>
<asp:Repeater ID="rep" runat="server"><ItemTemplate>
<tr><td><%# Eval("Id") %></td><td><%# Eval("Sorting") %></td><td><%# Eval("ProfitLossStart") %></td><td><%# Eval("ProfitLossEnd") %></td><td><%# Eval("Rofit") %></td><td><%# Eval("Loss") %></td><td><%# Eval("Type") %></td>
<td><a href="returnmongy.aspx?typeid=<%# Eval("Type") %>&amp;delId=<%# Eval("Id") %>" onclick="return confirm('确定要删除吗？')">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<h4>添加/修改 (ID 为空即添加)</h4>
<table border="1">
<tr><td>ID</td><td><input type="text" name="retrun_id" /></td></tr>
<tr><td>类型</td><td><select name="retrun_type"><option value="0"<%= typeid == "1" ? "" : " selected" %>>返水</option><option value="1"<%= typeid == "1" ? " selected" : "" %>>盈亏</option></select></td></tr>
<tr><td>排序</td><td><input type="text" name="sorting" /></td></tr>
<tr><td>起始</td><td><input type="text" name="profitlossstart" /></td></tr>
<tr><td>结束</td><td><input type="text" name="profitlossend" /></td></tr>
<tr><td>盈利</td><td><input type="text" name="rofit" /></td></tr>
<tr><td>亏损</td><td><input type="text" name="loss" /></td></tr>
<tr><td></td><td><asp:Button ID="submit" runat="server" Text="提交" OnClick="submit_Click" /> <span id="msg"><%= msg %></span></td></tr>
</table>
</form>
</body>
</html>
