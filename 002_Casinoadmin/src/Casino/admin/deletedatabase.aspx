<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.deletedatabase" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>数据清理</title></head>
<body>
<form id="form1" runat="server">
<input type="hidden" name="id" value="<%= id %>" />
<table border="1">
<tr><th>表</th><th>保留天数</th><th>按天数清理</th><th>全部清理</th></tr>
<tr><td>活动申请表</td><td><input type="text" name="val1" value="<%= val1 %>" /></td><td><asp:Button ID="btn_val1" runat="server" Text="清理" OnClick="btn_val1_Click" /></td><td><asp:Button ID="btn_val1All" runat="server" Text="全部清理" OnClick="btn_val1All_Click" OnClientClick="return confirm('确定清空整个表吗？')" /></td></tr>
<tr><td>投注记录表</td><td><input type="text" name="val2" value="<%= val2 %>" /></td><td><asp:Button ID="btn_val2" runat="server" Text="清理" OnClick="btn_val2_Click" /></td><td><asp:Button ID="btn_val2All" runat="server" Text="全部清理" OnClick="btn_val2All_Click" OnClientClick="return confirm('确定清空整个表吗？')" /></td></tr>
<tr><td>日志记录表</td><td><input type="text" name="val3" value="<%= val3 %>" /></td><td><asp:Button ID="btn_val3" runat="server" Text="清理" OnClick="btn_val3_Click" /></td><td><asp:Button ID="btn_val3All" runat="server" Text="全部清理" OnClick="btn_val3All_Click" OnClientClick="return confirm('确定清空整个表吗？')" /></td></tr>
<tr><td>财务记录表</td><td><input type="text" name="val4" value="<%= val4 %>" /></td><td><asp:Button ID="btn_val4" runat="server" Text="清理" OnClick="btn_val4_Click" /></td><td><asp:Button ID="btn_val4All" runat="server" Text="全部清理" OnClick="btn_val4All_Click" OnClientClick="return confirm('确定清空整个表吗？')" /></td></tr>
<tr><td>代理申请表</td><td><input type="text" name="val5" value="<%= val5 %>" /></td><td><asp:Button ID="btn_val5" runat="server" Text="清理" OnClick="btn_val5_Click" /></td><td><asp:Button ID="btn_val5All" runat="server" Text="全部清理" OnClick="btn_val5All_Click" OnClientClick="return confirm('确定清空整个表吗？')" /></td></tr>
<tr><td>会员信息表</td><td><input type="text" name="val6" value="<%= val6 %>" /></td><td><asp:Button ID="btn_val6" runat="server" Text="清理" OnClick="btn_val6_Click" /></td><td><asp:Button ID="btn_val6All" runat="server" Text="全部清理" OnClick="btn_val6All_Click" OnClientClick="return confirm('确定清空整个表吗？')" /></td></tr>
</table>
<p><asp:Button ID="AllDalete" runat="server" Text="保存并按天数清理全部" OnClick="AllDalete_Click" />
<asp:Button ID="res_ttn" runat="server" Text="重置" OnClick="res_ttn_Click" /> <span id="msg"><%= msg %></span></p>
</form>
</body>
</html>
