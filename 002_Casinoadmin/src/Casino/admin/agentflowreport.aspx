<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.agentflowreport" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>代理 <%= id %> 直属会员投注报表 <%= agentidname %></h3>
<p>从 <input type="text" name="starttime" value="<%= start %>" /> 到 <input type="text" name="endtime" value="<%= end %>" /> <input type="submit" value="查询" /> <span id="msg"><%= msg %></span></p>
<table border="1">
<tr><th>会员</th><th>姓名</th><th>注单数</th><th>投注额</th><th>输赢</th><th>有效投注</th></tr>
<asp:Repeater ID="rep" runat="server"><ItemTemplate>
<tr><td><%# Eval("username") %></td><td><%# Eval("usert") %></td><td><%# Eval("tcount") %></td><td><%# maths(Eval("sum_betamount").ToString()) %></td><td><%# maths(Eval("sum_netamount").ToString()) %></td><td><%# maths(Eval("sum_ValidBetAmount").ToString()) %></td></tr>
</ItemTemplate></asp:Repeater>
<tr><td>合计</td><td></td><td id="xzcs"><%= xzcs %></td><td id="tzzje"><%= tzzje %></td><td id="syzje"><%= syzje %></td><td id="yxtzzje"><%= yxtzzje %></td></tr>
</table>
<p id="profit"><%= profit %></p>
<p><%= profitText %></p>
</asp:Content>
