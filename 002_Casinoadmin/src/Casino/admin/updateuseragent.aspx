<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.updateuseragent" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<table border="1">
<tr><td>会员帐号</td><td><%= username %></td></tr>
<tr><td>当前代理</td><td><%= agentname %></td></tr>
<tr><td>新代理</td><td><select name="make"><%= typeStr %></select><input type="hidden" name="txtagentname" value="<%= agentname %>" /></td></tr>
<tr><td></td><td><input type="submit" value="修改" /> <span id="msg"><%= msg %></span></td></tr>
</table>
</asp:Content>
