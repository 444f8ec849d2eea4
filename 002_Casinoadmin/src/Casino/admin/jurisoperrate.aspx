<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.jurisoperrate" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p id="msg"><%= msg %></p>
<h4>角色</h4>
<table border="1"><tr><th>ID</th><th>角色名</th><th>操作</th></tr>
<% if (roleli != null) foreach (var r in roleli) { %><tr><td><%= r.id %></td><td><%= HttpUtility.HtmlEncode(r.rolename) %></td><td><a href="jurisoperrate.aspx?roleid=<%= r.id %>">设置权限</a></td></tr><% } %>
</table>
<p>角色ID(0为新增) <input type="text" name="id" value="0" /> 角色名 <input type="text" name="rolename" /> <input type="submit" name="saverole" value="保存角色" /></p>
<% if (roleid > 0) { %><h4>角色 <%= roleid %> 的权限</h4><% } %>
<h4>页面</h4>
<table border="1"><tr><th>ID</th><th>页面名</th><th>地址</th><th>栏目ID</th><th>栏目</th></tr>
<% if (pageli != null) foreach (var p in pageli) { %><tr><td><% if (roleid > 0) { %><input type="checkbox" name="pageid" value="<%= p.id %>"<%= rolepages.Contains(p.id) ? " checked" : "" %> /><% } %><%= p.id %></td><td><%= p.pagename %></td><td><%= p.pageurl %></td><td><%= p.naviid %></td><td><%= p.navitext %></td></tr><% } %>
</table>
<h4>按钮</h4>
<table border="1"><tr><th>ID</th><th>页面ID</th><th>按钮名</th><th>启用</th></tr>
<% if (btnli != null) foreach (var b in btnli) { %><tr><td><% if (roleid > 0) { %><input type="checkbox" name="btnid" value="<%= b.id %>"<%= rolebtns.Contains(b.id) ? " checked" : "" %> /><% } %><%= b.id %></td><td><%= b.pageid %></td><td><%= b.btnname %></td><td><%= b.isEnable %></td></tr><% } %>
</table>
<% if (roleid > 0) { %><p><input type="submit" name="saveright" value="保存权限" /></p><% } %>
</asp:Content>
