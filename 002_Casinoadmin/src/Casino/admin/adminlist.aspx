<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.adminlist" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p id="msg"><%= msg %></p>
<table border="1">
<tr><th>ID</th><th>账号</th><th>角色ID</th><th>错误次数</th><th>最后错误时间</th><th>操作</th></tr>
<asp:Repeater ID="rep" runat="server"><ItemTemplate>
<tr><td><%# Eval("id") %></td><td><%# Eval("administrator") %></td><td><%# Eval("jurisid") %></td><td><%# Eval("errorTimes") %></td><td><%# Eval("lastErrorDateTime") %></td><td><%# Vid(Convert.ToInt32(Eval("id"))) %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<p>账号ID <input type="text" name="adminid" /> 角色 <select name="roleid"><option value="">请选择</option>
<% if (roleli != null) foreach (var r in roleli) { %><option value="<%= r.id %>"><%= r.id %> <%= r.rolename %></option><% } %>
</select> <input type="submit" value="设置角色" /></p>
</asp:Content>
