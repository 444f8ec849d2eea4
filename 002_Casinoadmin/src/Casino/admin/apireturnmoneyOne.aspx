<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.apireturnmoneyOne" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>会员返水</title></head>
<body>
<form id="form1" runat="server">
<p>帐号 <input type="text" name="susername" value="<%= username %>" /> 从 <input type="text" name="starttime" value="<%= start %>" /> 到 <input type="text" name="endtime" value="<%= end %>" />
<input type="submit" value="查询" /> <span id="msg"><%= msg %></span></p>
<table border="1">
<tr><th><input type="checkbox" onclick="var c=document.getElementsByName('checkbox');for(var i=0;i<c.length;i++)c[i].checked=this.checked" /></th><th>帐号</th><th>姓名</th><th>上级</th><th>游戏类型</th><th>投注</th><th>输赢</th><th>有效投注</th><th>注单数</th><th>返水</th></tr>
<asp:Repeater ID="rep" runat="server"><ItemTemplate>
<tr><td><input type="checkbox" name="checkbox" value="<%# Eval("username") %>|<%# pub.fslv(Eval("C").ToString(), Eval("ReGameType").ToString()) %>|<%# Eval("ReGameType") %>" /></td>
<td><%# Eval("username") %></td><td><%# Eval("myname") %></td><td><%# GetAgentName(Eval("username").ToString()) %></td><td><%# Eval("ReGameTypeName") %></td>
<td><%# Eval("A") %></td><td><%# Eval("B") %></td><td><%# Eval("C") %></td><td><%# Eval("E") %></td><td><%# pub.fslv(Eval("C").ToString(), Eval("ReGameType").ToString()) %></td></tr>
</ItemTemplate></asp:Repeater>
<tr id="sub" runat="server"><td colspan="10"><asp:Button ID="btnOneReturn" runat="server" Text="返水" OnClick="btnOneReturn_Click" /></td></tr>
</table>
</form>
</body>
</html>
