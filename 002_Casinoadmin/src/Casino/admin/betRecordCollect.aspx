<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.betRecordCollect" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p>开始 <input type="text" name="starttime" value="<%= HttpUtility.HtmlAttributeEncode(start) %>" />
结束 <input type="text" name="endtime" value="<%= HttpUtility.HtmlAttributeEncode(end) %>" />
<asp:Button ID="btn_collect" runat="server" Text="获取游戏记录" OnClick="btn_collect_Click" /></p>
<p id="message"><%= HttpUtility.HtmlEncode(message) %></p>
</asp:Content>
