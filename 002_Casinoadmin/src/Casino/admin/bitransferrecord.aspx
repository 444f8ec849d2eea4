<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.bitransferrecord" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p>平台公告：<span id="bulletin"></span></p>
<p>平台 <select id="plat"><% foreach (var a in li) { %><option value="<%= HttpUtility.HtmlAttributeEncode(a.api_name) %>"><%= HttpUtility.HtmlEncode(a.api_title ?? a.api_name) %></option><% } %></select>
开始 <input type="text" id="start" value="<%= DateTime.Now.ToString("yyyy-MM-dd") %>" />
结束 <input type="text" id="end" value="<%= DateTime.Now.ToString("yyyy-MM-dd") %>" />
<button type="button" onclick="load()">查询</button> <span id="msg"><%= msg %></span></p>
<table border="1"><thead><tr><th>单号</th><th>会员</th><th>平台</th><th>类型</th><th>金额</th><th>转换前</th><th>转换后</th><th>时间</th></tr></thead><tbody id="list"></tbody></table>
<script>
function post(url, data, done) {
    var x = new XMLHttpRequest();
    x.open("POST", url);
    x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
    x.onload = function () { done(x.responseText); };
    x.send(data);
}
function esc(s) { return String(s == null ? "" : s).replace(/&/g, "&amp;").replace(/</g, "&lt;"); }
function v(id) { return encodeURIComponent(document.getElementById(id).value); }
function load() {
    post("ajax/loadtransferrecord.ashx", "plat=" + v("plat") + "&start=" + v("start") + "&end=" + v("end"), function (r) {
        var d = r.charAt(0) == "{" ? JSON.parse(r) : null, h = "";
        if (!d || !d.data || !d.data.length) { document.getElementById("msg").innerHTML = d ? esc(d.message || "无记录") : "查询失败"; }
        else {
            document.getElementById("msg").innerHTML = "共" + d.data.length + "条";
            for (var i = 0; i < d.data.length; i++) {
                var t = d.data[i];
                h += "<tr><td>" + esc(t.orderNo) + "</td><td>" + esc(t.userName) + "</td><td>" + esc(t.platformCode) + "</td><td>" + esc(t.type) + "</td><td>" + t.amount + "</td><td>" + t.beforeBalance + "</td><td>" + t.afterBalance + "</td><td>" + esc(t.time) + "</td></tr>";
            }
        }
        document.getElementById("list").innerHTML = h;
    });
}
post("ajax/getbulletin.ashx", "", function (r) { document.getElementById("bulletin").innerHTML = r == "-1" ? "无" : esc(r); });
</script>
</asp:Content>
