<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.agentdomainlist" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p><a href="addagentdomain.aspx">绑定代理域名</a> <span id="msg"><%= msg %></span></p>
<table border="1">
<tr><th>ID</th><th>代理ID</th><th>代理帐号</th><th>姓名</th><th>是否代理</th><th>域名</th><th>操作</th></tr>
<asp:Repeater ID="rep" runat="server"><ItemTemplate>
<tr><td><%# Eval("id") %></td><td><%# Eval("agentid") %></td><td><%# Eval("username") %></td><td><%# Eval("myname") %></td><td><%# Convert.ToBoolean(Eval("is_agent")) ? "是" : "否" %></td><td><%# Eval("url") %></td>
<td><a href="agentdomainlist.aspx?del=<%# Eval("id") %>" onclick="return confirm('确定要删除吗？')">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
</asp:Content>
