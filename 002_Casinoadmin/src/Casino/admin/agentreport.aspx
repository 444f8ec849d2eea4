<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.agentreport" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p>代理帐号 <input type="text" name="susername" /> 从 <input type="text" name="starttime" value="<%= start %>" /> 到 <input type="text" name="endtime" value="<%= end %>" />
<input type="submit" value="查询" /></p>
<%= htmlstr %>
<div id="pagebox" runat="server" visible="false" EnableViewState="false">
<a href="?page=1&amp;starttime=<%= start %>&amp;endtime=<%= end %>">首页</a> <a href="?page=<%= pageobj.PageUpNum %>&amp;starttime=<%= start %>&amp;endtime=<%= end %>">上一页</a> <%= page %>/<%= pageobj.PageLastNum %> (每页<%= pagesize %>)
<a href="?page=<%= pageobj.PageDownNum %>&amp;starttime=<%= start %>&amp;endtime=<%= end %>">下一页</a> <a href="?page=<%= pageobj.PageLastNum %>&amp;starttime=<%= start %>&amp;endtime=<%= end %>">末页</a>
</div>
</asp:Content>
