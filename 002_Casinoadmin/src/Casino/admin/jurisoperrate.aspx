<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.jurisoperrate" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h4>角色</h4>
<table border="1"><tr><th>ID</th><th>角色名</th></tr>
<% if (roleli != null) foreach (var r in roleli) { %><tr><td><%= r.id %></td><td><%= r.rolename %></td></tr><% } %>
</table>
<h4>页面</h4>
<table border="1"><tr><th>ID</th><th>页面名</th><th>地址</th><th>栏目ID</th><th>栏目</th></tr>
<% if (pageli != null) foreach (var p in pageli) { %><tr><td><%= p.id %></td><td><%= p.pagename %></td><td><%= p.pageurl %></td><td><%= p.naviid %></td><td><%= p.navitext %></td></tr><% } %>
</table>
<h4>按钮</h4>
<table border="1"><tr><th>ID</th><th>页面ID</th><th>按钮名</th><th>启用</th></tr>
<% if (btnli != null) foreach (var b in btnli) { %><tr><td><%= b.id %></td><td><%= b.pageid %></td><td><%= b.btnname %></td><td><%= b.isEnable %></td></tr><% } %>
</table>
</asp:Content>
