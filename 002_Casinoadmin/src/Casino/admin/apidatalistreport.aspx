<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.apidatalistreport" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p>平台 <select name="pageId"><% foreach (var a in li1) { %><option value="<%= HttpUtility.HtmlAttributeEncode(a.api_name) %>" <%= a.api_name == id ? "selected" : "" %>><%= HttpUtility.HtmlEncode(a.api_title ?? a.api_name) %></option><% } %></select>
会员 <input type="text" name="susername" value="<%= HttpUtility.HtmlAttributeEncode(username) %>" />
开始 <input type="text" name="starttime" value="<%= HttpUtility.HtmlAttributeEncode(start) %>" />
结束 <input type="text" name="endtime" value="<%= HttpUtility.HtmlAttributeEncode(end) %>" /> <input type="submit" value="查询" /></p>
<table border="1">
<tr><th>会员</th><th>上级</th><th>注单数</th><th>投注额</th><th>有效投注</th><th>派彩</th><th>存款,取款</th></tr>
<% if (li != null) foreach (var r in li) { %>
<tr><td><%= HttpUtility.HtmlEncode(r.UserName) %></td><td><%= GetAgentName(r.UserName) %></td><td><%= r.BetCount %></td><td><%= r.SumBetAmount %></td>
<td><%= r.SumValidBetAmount %></td><td><%= r.SumNetAmount %></td><td><%= GetTotalMon(r.UserName) %></td></tr>
<% } %>
</table>
</asp:Content>
