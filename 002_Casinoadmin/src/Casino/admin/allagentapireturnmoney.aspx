<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.allagentapireturnmoney" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>代理一键返水</h3>
<p>帐号 <input type="text" name="susername" value="<%= username %>" /> 从 <input type="text" name="starttime" value="<%= start %>" /> 到 <input type="text" name="endtime" value="<%= end %>" />
<input type="submit" value="查询" /> <span id="msg"><%= msg %></span></p>
<table border="1">
<tr><th><input type="checkbox" onclick="var c=document.getElementsByName('checkbox');for(var i=0;i<c.length;i++)c[i].checked=this.checked" /></th><th>帐号</th><th>姓名</th><th>上级</th><th>注单数</th>
<th>真人投注</th><th>电子投注</th><th>体育投注</th><th>捕鱼投注</th><th>棋牌投注</th><th>彩票投注</th><th>六合彩投注</th>
<th>真人有效</th><th>电子有效</th><th>体育有效</th><th>捕鱼有效</th><th>棋牌有效</th><th>彩票有效</th><th>六合彩有效</th>
<th>真人返水</th><th>电子返水</th><th>体育返水</th><th>捕鱼返水</th><th>棋牌返水</th><th>彩票返水</th><th>六合彩返水</th><th>返水合计</th></tr>
<% foreach (var item in li) { %>
<tr><td><input type="checkbox" name="checkbox" value="<%= item.username %>" /></td><td><%= item.username %></td><td><%= item.myname %></td><td><%= GetAgentName(item.username) %></td><td><%= item.betcount %></td>
<td><%= item.zrbetsum %></td><td><%= item.dzbetsum %></td><td><%= item.tybetsum %></td><td><%= item.bybetsum %></td><td><%= item.qpbetsum %></td><td><%= item.cpbetsum %></td><td><%= item.lhcbetsum %></td>
<td><%= item.zrvalisum %></td><td><%= item.dzvalisum %></td><td><%= item.tyvalisum %></td><td><%= item.byvalisum %></td><td><%= item.qpvalisum %></td><td><%= item.cpvalisum %></td><td><%= item.lhcvalisum %></td>
<%= Comfs(item) %></tr>
<% } %>
</table>
<p>返水总额 <span id="sum"><%= sum %></span> <asp:Button ID="btn_reutrn" runat="server" Text="一键返水" OnClick="btn_reutrn_Click" /></p>
</asp:Content>
