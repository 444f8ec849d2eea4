<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.addbanip" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p>IP <input type="text" name="ip" /> <input type="submit" value="添加" /> <span id="msg"><%= msg %></span></p>
<p><a href="baniplist.aspx">禁止IP列表</a></p>
</asp:Content>
