<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.convertUserMoney" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<input type="hidden" name="returnUrl" value="<%= HttpUtility.HtmlAttributeEncode(returnUrl) %>" />
<p><a href="<%= HttpUtility.HtmlAttributeEncode(returnUrl) %>">返回</a> 会员 <b><%= HttpUtility.HtmlEncode(username) %></b> 钱包余额 <b id="money"><%= money %></b> <span id="msg"><%= msg %></span></p>
<p>平台 <select id="apitype"><% foreach (var a in li) { %><option value="<%= HttpUtility.HtmlAttributeEncode(a.api_mainname) %>" <%= a.api_mainname == id ? "selected" : "" %>><%= HttpUtility.HtmlEncode(a.api_name) %></option><% } %></select>
<select id="inout"><option value="in">转入平台</option><option value="out">转出到钱包</option></select>
金额 <input type="text" id="moneydata" /> <button type="button" onclick="convert()">转换</button>
<button type="button" onclick="onetouch()">一键转回</button> <span id="cmsg"></span></p>
<table border="1"><tr><th>平台</th><th>余额</th><th></th></tr>
<% foreach (var a in li) { %><tr><td><%= HttpUtility.HtmlEncode(a.api_name) %></td><td id="ed_<%= HttpUtility.HtmlAttributeEncode(a.api_mainname) %>">-</td>
<td><button type="button" onclick="ref_ed('<%= HttpUtility.JavaScriptStringEncode(a.api_mainname) %>')">刷新</button></td></tr><% } %>
</table>
<p><button type="button" onclick="allbalance()">全部平台余额</button> <span id="all"></span></p>
<script>
var user = "<%= HttpUtility.JavaScriptStringEncode(username) %>";
function post(url, data, done) {
    var x = new XMLHttpRequest();
    x.open("POST", url);
    x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
    x.onload = function () { done(x.responseText); };
    x.send(data);
}
function esc(s) { return String(s).replace(/&/g, "&amp;").replace(/</g, "&lt;"); }
function refmoney() { post("ajax/getbimoney.ashx", "queryType=money&name=" + encodeURIComponent(user), function (r) { document.getElementById("money").innerHTML = esc(r); }); }
function ref_ed(p) {
    post("ajax/ref_ed.ashx", "platformCode=" + encodeURIComponent(p) + "&username=" + encodeURIComponent(user), function (r) {
        var d = r.charAt(0) == "{" ? JSON.parse(r) : null;
        document.getElementById("ed_" + p).innerHTML = d && d.Success ? esc(d.Data) : esc(r);
    });
}
function allbalance() { post("ajax/getAllBalance.ashx", "username=" + encodeURIComponent(user), function (r) { document.getElementById("all").innerHTML = esc(r); }); }
function convert() {
    var p = document.getElementById("apitype").value;
    post("/member/ajax/convertmoney.ashx", "type=ht&username=" + encodeURIComponent(user) + "&apitype=" + encodeURIComponent(p) + "&inout=" + document.getElementById("inout").value
        + "&moneydata=" + encodeURIComponent(document.getElementById("moneydata").value), function (r) { document.getElementById("cmsg").innerHTML = esc(r); refmoney(); ref_ed(p); });
}
function onetouch() {
    post("/member/ajax/OneTouchTransfer.ashx", "type=ht&username=" + encodeURIComponent(user), function (r) { document.getElementById("cmsg").innerHTML = esc(r); refmoney(); allbalance(); });
}
</script>
</asp:Content>
