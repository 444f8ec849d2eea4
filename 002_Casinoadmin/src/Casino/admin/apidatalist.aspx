<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.apidatalist" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p>平台 <select name="pageId"><% foreach (var a in li1) { %><option value="<%= HttpUtility.HtmlAttributeEncode(a.api_name) %>" <%= a.api_name == id ? "selected" : "" %>><%= HttpUtility.HtmlEncode(a.api_title ?? a.api_name) %></option><% } %></select>
会员 <input type="text" name="susername" value="<%= HttpUtility.HtmlAttributeEncode(username) %>" />
开始 <input type="text" name="starttime" value="<%= HttpUtility.HtmlAttributeEncode(start) %>" />
结束 <input type="text" name="endtime" value="<%= HttpUtility.HtmlAttributeEncode(end) %>" /> <input type="submit" value="查询" /> <%= msg %></p>
<table border="1">
<tr><th>注单号</th><th>会员</th><th>上级</th><th>平台</th><th>游戏</th><th>投注</th><th>有效投注</th><th>派彩</th><th>状态</th><th>投注时间</th></tr>
<% foreach (var r in li) { %>
<tr><td><%= HttpUtility.HtmlEncode(r.BillNo) %></td><td><%= HttpUtility.HtmlEncode(r.UserName) %></td><td><%= GetAgentName(r.UserName) %></td><td><%= HttpUtility.HtmlEncode(r.PlatformType) %></td>
<td><%= HttpUtility.HtmlEncode(r.GameType) %></td><td><%= maths(r.BetAmount.ToString()) %></td><td><%= maths(r.ValidBetAmount.ToString()) %></td><td><%= maths(r.NetAmount.ToString()) %></td>
<td><%= r.Status %></td><td><%= r.BetTime.ToString("yyyy-MM-dd HH:mm:ss") %></td></tr>
<% } %>
</table>
<% string q = "id=" + HttpUtility.UrlEncode(id) + "&susername=" + HttpUtility.UrlEncode(username) + "&starttime=" + HttpUtility.UrlEncode(start) + "&endtime=" + HttpUtility.UrlEncode(end) + "&page="; %>
<p>共 <%= count %> 条，每页 <%= pagesize %> 条 <%= pageindex %>/<%= pagecount %>
<a href="?<%= q %>1">首页</a> <a href="?<%= q %><%= pageindex - 1 %>">上一页</a> <a href="?<%= q %><%= pageindex + 1 %>">下一页</a> <a href="?<%= q %><%= pagecount %>">末页</a></p>
</asp:Content>
