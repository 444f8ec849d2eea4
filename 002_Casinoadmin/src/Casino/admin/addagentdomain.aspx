<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.addagentdomain" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<table border="1">
<tr><td>代理帐号</td><td><input type="text" name="username" value="<%= username %>" /></td></tr>
<tr><td>域名</td><td><input type="text" name="yuming" /></td></tr>
<tr><td></td><td><input type="submit" value="绑定" /> <span id="msg"><%= msg %></span></td></tr>
</table>
<p><a href="agentdomainlist.aspx">代理域名列表</a></p>
</asp:Content>
