<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.agentcommiereport" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p>从 <input type="text" name="starttime" value="<%= start %>" /> 到 <input type="text" name="endtime" value="<%= end %>" /> <input type="submit" value="查询" /></p>
<table border="1">
<tr><th>ID</th><th>代理帐号</th><th>上级</th><th>佣金</th><th>本级佣金</th><th>时间</th></tr>
<% foreach (var item in uli) { %>
<tr><td><%= item.id %></td><td><%= item.username %></td><td><%= item.agentname %></td><td><%= item.money %></td><td><%= item.valimoney %></td><td><%= item.time %></td></tr>
<% } %>
</table>
</asp:Content>
