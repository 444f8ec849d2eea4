<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.userlist" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p>上级代理ID <input type="text" name="parentid" value="<%= HttpUtility.HtmlAttributeEncode(parentid) %>" />
<select name="par" id="par"><option value="">全部会员</option><option value="zxhy">在线会员</option><option value="dlhy">代理</option><option value="fdlhy">非代理会员</option><option value="hyhy">活跃会员</option><option value="tyhy">停用会员</option></select>
<input type="submit" value="查询" formaction="userlist.aspx" /></p>
<table border="1">
<tr><th>ID</th><th>帐号</th><th>姓名</th><th>余额</th><th>在线</th><th>代理</th><th>停用</th><th>注册时间</th><th>总存款</th><th>最后存款</th></tr>
<asp:Repeater ID="rep" runat="server" EnableViewState="false"><ItemTemplate>
<tr><td><%# Eval("id") %></td><td><%# Eval("username") %></td><td><%# Eval("myname") %></td><td><%# Eval("mymoney") %></td><td><%# Eval("online") %></td><td><%# Eval("is_agent") %></td><td><%# Eval("is_stop") %></td>
<td><%# Eval("regdatetime") %></td><td><%# Eval("ZCZ") %></td><td><%# Eval("ZHCZ") %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="pagebox" runat="server" visible="false" EnableViewState="false"><% string q = "&parentid=" + Server.UrlEncode(parentid) + "&par=" + Server.UrlEncode(par); %>
<a href="?page=1<%= q %>">首页</a> <a href="?page=<%= pageobj.PageUpNum %><%= q %>">上一页</a>
<%= nowpage %>/<%= pageobj.PageLastNum %> (<%= pageobj.ListCountNum %>)
<a href="?page=<%= pageobj.PageDownNum %><%= q %>">下一页</a> <a href="?page=<%= pageobj.PageLastNum %><%= q %>">末页</a>
</div>
<script>document.getElementById("par").value = "<%= HttpUtility.JavaScriptStringEncode(par) %>";</script>
</asp:Content>
