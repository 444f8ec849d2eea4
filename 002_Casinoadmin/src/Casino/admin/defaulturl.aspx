<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.defaulturl" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p><a href="defaulturledit.aspx">当前默认地址 / 添加地址</a> <span id="msg"></span></p>
<table border="1">
<thead><tr><th>ID</th><th>PC地址</th><th>PC图片</th><th>手机地址</th><th>手机图片</th><th>使用中</th><th>操作</th></tr></thead>
<tbody id="urls"></tbody>
</table>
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
            html += "<tr><td>" + u.id + "</td><td>" + u.pcurl + "</td><td>" + u.pcimg + "</td><td>" + u.phoneurl + "</td><td>" + u.phoneimg + "</td><td>" + u.ifdefault + "</td><td>"
                + "<button type='button' onclick='setDefault(" + u.id + ",\"pc\")'>设为PC默认</button> "
                + "<button type='button' onclick='setDefault(" + u.id + ",\"phone\")'>设为手机默认</button> "
                + "<button type='button' onclick='del(" + u.id + ")'>删除</button></td></tr>";
        }
        document.getElementById("urls").innerHTML = html;
    });
}
function setDefault(id, type1) {
    post("ajax/updefault.ashx", "type=true&type1=" + type1 + "&id=" + id, function (t) { document.getElementById("msg").innerHTML = t; load(); });
}
function del(id) {
    if (!confirm("确定要删除吗？")) return;
    post("ajax/dedefault.ashx", "id=" + id, function (t) { document.getElementById("msg").innerHTML = t; load(); });
}
load();
</script>
</asp:Content>
