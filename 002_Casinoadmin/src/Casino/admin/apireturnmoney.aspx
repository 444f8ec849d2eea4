<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.apireturnmoney" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3><%= gametypeidname %>返水</h3>
<p>类型 <input type="text" name="txtReturnId" value="<%= gametypeid %>" size="2" /> 帐号 <input type="text" name="susername" value="<%= username %>" />
从 <input type="text" name="starttime" value="<%= start %>" /> 到 <input type="text" name="endtime" value="<%= end %>" /> <input type="submit" value="查询" /> <span id="msg"><%= msg %></span></p>
<table border="1">
<tr><th></th><th>帐号</th><th>姓名</th><th>上级</th><th>投注</th><th>输赢</th><th>有效投注</th><th>注单数</th><th>返水</th></tr>
<asp:Repeater ID="rep" runat="server"><ItemTemplate>
<tr><td><input type="checkbox" name="checkbox" value="<%# Eval("username") %>|<%# pub.fslv(Eval("C").ToString(), gametypeid) %>" /></td>
<td><%# Eval("username") %></td><td><%# Eval("myname") %></td><td><%# GetAgentName(Eval("username").ToString()) %></td>
<td><%# Eval("A") %></td><td><%# Eval("B") %></td><td><%# Eval("C") %></td><td><%# Eval("E") %></td><td><%# pub.fslv(Eval("C").ToString(), gametypeid) %></td></tr>
</ItemTemplate></asp:Repeater>
<tr id="sub" runat="server"><td colspan="9"><asp:Button ID="btn_reutrn" runat="server" Text="返水" OnClick="btn_reutrn_Click" /></td></tr>
</table>
</asp:Content>
