<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.logdata" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p>内容 <input type="text" name="username" value="<%= username %>" /> 类型 <%= objtype %>
开始 <input type="text" name="starttime" value="<%= start %>" /> 结束 <input type="text" name="endtime" value="<%= end %>" />
<input type="submit" value="查询" formaction="logdata.aspx" /></p>
<table border="1">
<tr><th>ID</th><th>内容</th><th>类型</th><th>时间</th></tr>
<asp:Repeater ID="rep" runat="server" EnableViewState="false"><ItemTemplate>
<tr><td><%# Eval("id") %></td><td><%# Eval("logcontent") %></td><td><%# Eval("types") %></td><td><%# Eval("updatetime") %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="pagebox" runat="server" visible="false" EnableViewState="false"><% string q = "&type=" + type + "&username=" + Server.UrlEncode(username) + "&starttime=" + start + "&endtime=" + end; %>
<a href="?page=1<%= q %>">首页</a> <a href="?page=<%= pageobj.PageUpNum %><%= q %>">上一页</a>
<%= page %>/<%= pageobj.PageLastNum %> (<%= pageobj.ListCountNum %>)
<a href="?page=<%= pageobj.PageDownNum %><%= q %>">下一页</a> <a href="?page=<%= pageobj.PageLastNum %><%= q %>">末页</a>
</div>
</asp:Content>
