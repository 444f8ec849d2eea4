<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.defaulturledit" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h4>当前默认地址</h4>
<table border="1">
<tr><th>ID</th><th>PC地址</th><th>PC图片</th><th>手机地址</th><th>手机图片</th></tr>
<tbody id="current"></tbody>
</table>
<p><button type="button" onclick="clearDefault('pc')">清空PC</button> <button type="button" onclick="clearDefault('phone')">清空手机</button> <span id="result"></span></p>
<h4>添加地址</h4>
<p>PC地址 <input type="text" name="pcurl" /> PC图片 <input type="text" name="pcimg" /></p>
<p>手机地址 <input type="text" name="phoneurl" /> 手机图片 <input type="text" name="phoneimg" /></p>
<p><input type="submit" value="添加" /> <span id="msg"><%= msg %></span> <a href="defaulturl.aspx">地址列表</a></p>
<script>
function post(url, data, done) {
    var x = new XMLHttpRequest();
    x.open("POST", url);
    x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
    x.onload = function () { done(x.responseText); };
    x.send(data);
}
function load() {
    post("ajax/loadurl.ashx", "", function (t) {
        var list = t ? JSON.parse(t) : [], html = "";
        for (var i = 0; i < list.length; i++) {
            var u = list[i];
            if (u.ifdefault) html += "<tr><td>" + u.id + "</td><td>" + u.pcurl + "</td><td>" + u.pcimg + "</td><td>" + u.phoneurl + "</td><td>" + u.phoneimg + "</td></tr>";
        }
        document.getElementById("current").innerHTML = html;
    });
}
function clearDefault(type1) {
    post("ajax/updefault.ashx", "type=false&type1=" + type1 + "&id=0", function (t) { document.getElementById("result").innerHTML = t; load(); });
}
load();
</script>
</asp:Content>
