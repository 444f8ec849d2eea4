<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.jiajianmoney" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p>待处理：汇款 <span id="hk">-</span> 提款 <span id="tk">-</span> 代理申请 <span id="agent">-</span> 活动申请 <span id="hot">-</span></p>
<table border="1">
<tr><th>会员账号</th><td><input type="text" name="username" value="<%= HttpUtility.HtmlAttributeEncode(username) %>" /> 余额 <%= money %></td></tr>
<tr><th>操作</th><td><select name="jk"><option value="1">加款(记账单)</option><option value="2">加款(不记账单)</option><option value="0">扣款</option></select></td></tr>
<tr><th>金额</th><td><input type="text" name="jkmoney" /></td></tr>
<tr><th>类型</th><td><select name="jktype"><option value="1">线上存款</option><option value="4">游戏返水</option><option value="5">优惠活动</option><option value="6">其它情况</option></select></td></tr>
<tr><th>原因</th><td><input type="text" name="beizhu" /></td></tr>
</table>
<p><input type="submit" value="提交" /> <span id="msg"><%= msg %></span></p>
<script>
var x = new XMLHttpRequest();
x.open("GET", "ajax/moneynotmakecount.ashx");
x.onload = function () {
    var d = JSON.parse(x.responseText);
    for (var k in d) { var e = document.getElementById(k); if (e) e.innerHTML = d[k]; }
};
x.send();
</script>
</asp:Content>
