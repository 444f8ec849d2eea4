<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.agentshenhe" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p id="msg"><%= msg %></p>
<table border="1">
<tr><th>ID</th><th>帐号</th><th>说明</th><th>状态</th><th>申请时间</th><th>操作</th></tr>
<asp:Repeater ID="rep" runat="server"><ItemTemplate>
<tr><td><%# Eval("id") %></td><td><%# Eval("username") %></td><td><%# Eval("description") %></td><td><%# Convert.ToBoolean(Eval("status")) ? "已审核" : "待审核" %></td><td><%# Eval("inputtime") %></td>
<td><a href="agentshenhe.aspx?ok=<%# HttpUtility.UrlEncode(Eval("username").ToString()) %>">通过</a>
<a href="agentshenhe.aspx?del=<%# HttpUtility.UrlEncode(Eval("username").ToString()) %>" onclick="return confirm('确定要删除吗？')">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
</asp:Content>
