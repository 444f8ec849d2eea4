<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.apidatalistwater" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p>会员 <input type="text" name="susername" value="<%= HttpUtility.HtmlAttributeEncode(username) %>" />
开始 <input type="text" name="starttime" value="<%= HttpUtility.HtmlAttributeEncode(start) %>" />
结束 <input type="text" name="endtime" value="<%= HttpUtility.HtmlAttributeEncode(end) %>" /> <input type="submit" value="查询" /></p>
<table border="1">
<tr><th>会员</th><th>上级</th><% foreach (var a in apilist) { %><th><%= HttpUtility.HtmlEncode(a.api_mainname ?? a.api_name) %></th><% } %></tr>
<% foreach (var u in li) { if (u.UserNetList1 == null || u.UserNetList1.Count == 0) continue; %>
<tr><td><%= HttpUtility.HtmlEncode(u.UserNetList1[0].username) %></td><td><%= GetAgentName(u.UserNetList1[0].username) %></td>
<% foreach (var n in u.UserNetList1) { %><td><%= n.summ %></td><% } %></tr>
<% } %>
</table>
</asp:Content>
