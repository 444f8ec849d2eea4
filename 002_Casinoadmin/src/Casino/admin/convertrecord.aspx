<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.convertrecord" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p>会员 <input type="text" name="susername" value="<%= HttpUtility.HtmlAttributeEncode(username) %>" />
开始 <input type="text" name="starttime" value="<%= HttpUtility.HtmlAttributeEncode(start) %>" />
结束 <input type="text" name="endtime" value="<%= HttpUtility.HtmlAttributeEncode(end) %>" /> <input type="submit" value="查询" /></p>
<table border="1">
<tr><th>会员</th><th>时间</th><th>类型</th><th>平台</th><th>金额</th><th>转换前</th><th>转换后</th><th>完成</th><th>单号</th><th>说明</th></tr>
<% if (li != null) foreach (var r in li) { %>
<tr><td><%= HttpUtility.HtmlEncode(r.UserName) %></td><td><%= r.CreateTime.ToString("yyyy-MM-dd HH:mm:ss") %></td><td><%= HttpUtility.HtmlEncode(r.ConvertType) %></td>
<td><%= HttpUtility.HtmlEncode(r.GameCode) %></td><td><%= r.ConvertMoney %></td><td><%= r.OldMoney %></td><td><%= r.NewMoney %></td>
<td><%= r.IsComplete ? "是" : "否" %></td><td><%= HttpUtility.HtmlEncode(r.OrderNumber) %></td><td><%= HttpUtility.HtmlEncode(r.ConvertText) %></td></tr>
<% } %>
</table>
<% string q = "susername=" + HttpUtility.UrlEncode(username) + "&starttime=" + HttpUtility.UrlEncode(start) + "&endtime=" + HttpUtility.UrlEncode(end) + "&page="; %>
<p>共 <%= count %> 条 <%= pageindex %>/<%= pagecount %>
<a href="?<%= q %>1">首页</a> <a href="?<%= q %><%= pageindex - 1 %>">上一页</a> <a href="?<%= q %><%= pageindex + 1 %>">下一页</a> <a href="?<%= q %><%= pagecount %>">末页</a></p>
</asp:Content>
