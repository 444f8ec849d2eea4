<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.setusermoney" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<input type="hidden" name="returnUrl" value="<%= HttpUtility.HtmlAttributeEncode(returnUrl) %>" />
<p><a href="<%= HttpUtility.HtmlAttributeEncode(returnUrl) %>">返回</a></p>
<table border="1">
<tr><th>会员账号</th><td><%= HttpUtility.HtmlEncode(username) %> 余额 <%= money %></td></tr>
<tr><th>操作</th><td><select name="jk"><option value="1">加款(记账单)</option><option value="2">加款(不记账单)</option><option value="0">扣款</option></select></td></tr>
<tr><th>金额</th><td><input type="text" name="jkmoney" /></td></tr>
<tr><th>类型</th><td><select name="jktype"><option value="1">线上存款</option><option value="4">游戏返水</option><option value="5">优惠活动</option><option value="6">其它情况</option></select></td></tr>
<tr><th>原因</th><td><input type="text" name="beizhu" /></td></tr>
</table>
<p><input type="submit" value="提交" /> <span id="msg"><%= msg %></span></p>
</asp:Content>
