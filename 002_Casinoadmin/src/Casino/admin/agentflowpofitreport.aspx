<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.agentflowpofitreport" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>代理 <%= agentidname %> (ID <%= id %>) 盈亏报表 <%= OneAgent(id) ? "一级代理" : "" %></h3>
<p>从 <input type="text" name="starttime" value="<%= start %>" /> 到 <input type="text" name="endtime" value="<%= end %>" /> <input type="submit" value="查询" /> <span id="msg"><%= msg %></span></p>
<table border="1">
<tr><th>会员</th><th>姓名</th><th>红包次数</th><th>存款次数</th><th>汇款次数</th><th>提款次数</th><th>红包</th><th>存款</th><th>汇款</th><th>提款</th><th>返水</th><th>优惠</th><th>盈亏</th>
<th>真人有效</th><th>电子有效</th><th>体育有效</th><th>捕鱼有效</th><th>棋牌有效</th><th>彩票有效</th><th>六合彩有效</th><th>有效合计</th>
<th>真人输赢</th><th>电子输赢</th><th>体育输赢</th><th>捕鱼输赢</th><th>棋牌输赢</th><th>彩票输赢</th><th>六合彩输赢</th><th>输赢合计</th></tr>
<asp:Repeater ID="rep" runat="server"><ItemTemplate>
<tr><td><%# Eval("username") %></td><td><%# Eval("myname") %></td><td><%# Eval("hbcs") %></td><td><%# Eval("ckcs") %></td><td><%# Eval("hkcs") %></td><td><%# Eval("tkcs") %></td>
<td><%# Eval("zhb") %></td><td><%# Eval("zck") %></td><td><%# Eval("zhk") %></td><td><%# Eval("ztk") %></td><td><%# Eval("zfs") %></td><td><%# Eval("zyh") %></td><td><%# TotalYK(Eval("zck"), Eval("zhk"), Eval("ztk")) %></td>
<%# Handler(Eval("username").ToString()) %></tr>
</ItemTemplate></asp:Repeater>
<tr><td>合计</td><td></td><td><%= hbcs %></td><td><%= ckcs %></td><td><%= hkcs %></td><td><%= tkcs %></td><td><%= zhb %></td><td id="zck"><%= zck %></td><td id="zhk"><%= zhk %></td><td id="ztk"><%= ztk %></td><td><%= zfs %></td><td><%= zyh %></td><td id="zyk"><%= zyk_one %></td><td colspan="16"></td></tr>
</table>
<h4>占成 (<%= DcGet() %>)</h4>
<table border="1">
<tr><th colspan="8">有效投注</th><th colspan="8">输赢</th><th colspan="8">按有效投注</th><th colspan="8">按输赢</th></tr>
<tr><%= Handler("", Convert.ToInt32(id)) %></tr>
</table>
<p>总投注/输赢 <%= sum1 %>，占成 <span id="lsyj"><%= GetLSYJ() %></span></p>
<p id="profit"><%= profit %></p>
<p><%= profitText %></p>
</asp:Content>
