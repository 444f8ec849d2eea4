<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.agentuserinoutinfo" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>代理 <%= agentidname %> (ID <%= id %>) 的会员</h3>
<p><select name="searchtype"><option value="zh">帐号</option><option value="xm">姓名</option><option value="sj">手机</option><option value="ip">IP</option><option value="dq">地区</option></select>
<input type="text" name="searchstr" /> 从 <input type="text" name="starttime" value="<%= start %>" /> 到 <input type="text" name="endtime" value="<%= end %>" />
<input type="submit" value="查询" /> <a href="agentuserinoutinfo.aspx?id=<%= id %>&amp;all=yes&amp;ts=<%= start %>&amp;te=<%= end %>">全部</a> <span id="msg"><%= msg %></span></p>
<table border="1">
<tr><th>ID</th><th>帐号</th><th>姓名</th><th>状态</th><th>余额</th><th>注册时间</th><th>存款</th><th>汇款</th><th>提款</th><th>盈亏</th><th>流水</th></tr>
<asp:Repeater ID="rep" runat="server" EnableViewState="false"><ItemTemplate>
<tr><td><%# Eval("id") %></td><td><%# Eval("username") %></td><td><%# Eval("myname") %></td><td><%# OnLineStatus(Convert.ToInt16(Eval("online"))) %></td><td><%# Eval("mymoney") %></td><td><%# Eval("regdatetime") %></td>
<td><%# Eval("ZCK") %></td><td><%# Eval("ZHK") %></td><td><%# Eval("ZTK") %></td><td><%# TotalYK(Eval("ZCK"), Eval("ZHK"), Eval("ZTK")) %></td><td><%# Eval("ZLS") %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="pagebox" runat="server" visible="false" EnableViewState="false">
<a href="?id=<%= id %>&amp;ts=<%= start %>&amp;te=<%= end %>&amp;page=1">首页</a> <a href="?id=<%= id %>&amp;ts=<%= start %>&amp;te=<%= end %>&amp;page=<%= pageobj.PageUpNum %>">上一页</a> <%= nowpage %>/<%= pageobj.PageLastNum %>
<a href="?id=<%= id %>&amp;ts=<%= start %>&amp;te=<%= end %>&amp;page=<%= pageobj.PageDownNum %>">下一页</a> <a href="?id=<%= id %>&amp;ts=<%= start %>&amp;te=<%= end %>&amp;page=<%= pageobj.PageLastNum %>">末页</a>
</div>
</asp:Content>
