<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.setbankcode" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h4>支付银行</h4>
<p>银行名称 <input type="text" id="findbank" /> <button type="button" onclick="findBank()">查询</button> <span id="msg"><%= msg %></span></p>
<table border="1">
<thead><tr><th>ID</th><th>排序</th><th>银行名称</th><th>银行编码</th><th>图片</th><th>类型</th><th>启用</th><th>操作</th></tr></thead>
<tbody id="banks">
<% if (li != null) foreach (var b in li) { %><tr><td><%= b.id %></td><td><%= b.bankSort %></td><td><%= b.bankName %></td><td><%= b.bankCode %></td><td><%= b.bankImg %></td><td><%= b.bankType %></td><td><%= b.isEnable %></td>
<td><% if (li.IndexOf(b) > 0) { %><button type="button" onclick="sortBank(<%= b.id %>,'up')">上移</button> <% } if (li.IndexOf(b) < li.Count - 1) { %><button type="button" onclick="sortBank(<%= b.id %>,'down')">下移</button> <% } %><button type="button" onclick="editBank(this)">编辑</button> <button type="button" onclick="delBank(<%= b.id %>)">删除</button></td></tr><% } %>
</tbody>
</table>
<p>ID <input type="text" name="id" id="bankid" value="0" /> 名称 <input type="text" name="bankname" id="bankname" /> 编码 <input type="text" name="bankcode" id="bankcode" />
图片 <input type="text" name="bankimg" id="bankimg" /> 类型 <input type="text" name="banktype" id="banktype" value="1" /> 启用(1/0) <input type="text" name="isenable" id="isenable" value="1" />
<button type="button" onclick="saveBank()">保存修改</button> <input type="submit" name="addbank" value="新增银行" /></p>

<h4>支付通道</h4>
<table border="1">
<thead><tr><th>ID</th><th>名称</th><th>商户号</th><th>密钥</th><th>支付地址</th><th>单号前缀</th><th>同步地址</th><th>异步地址</th><th>端口</th><th>启用</th><th>银行</th><th>操作</th></tr></thead>
<tbody id="pays"></tbody>
</table>
<p>ID <input type="text" id="payid" value="0" /> 名称 <input type="text" name="name" id="payname" /> 商户号 <input type="text" name="code" id="paycode" /> 密钥 <input type="text" name="key" id="paykey" />
支付地址 <input type="text" name="payurl" id="payurl" /> 单号前缀 <input type="text" name="order" id="payorder" /> 同步地址 <input type="text" name="tburl" id="paytburl" />
异步地址 <input type="text" name="yburl" id="payyburl" /> 端口 <input type="text" name="port" id="payport" />
<button type="button" onclick="savePay()">保存修改</button> <input type="submit" name="addpay" value="新增通道" /></p>
<div id="paybanks"></div>
<script>
var allBanks = [<% if (li != null) foreach (var b in li) { %>{ id: <%= b.id %>, name: "<%= b.bankName %>", code: "<%= b.bankCode %>" },<% } %>];
function post(url, data, done) {
    var x = new XMLHttpRequest();
    x.open("POST", url);
    x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
    x.onload = function () { done(x.responseText); };
    x.send(data);
}
function show(t) { document.getElementById("msg").innerHTML = t == "1" || t == "ok" ? "操作成功" : "操作失败"; }
function val(id) { return encodeURIComponent(document.getElementById(id).value); }
function findBank() {
    post("ajax/loadbank.ashx", "bankname=" + val("findbank"), function (t) {
        var list = JSON.parse(t) || [], html = "";
        for (var i = 0; i < list.length; i++) {
            var b = list[i];
            html += "<tr><td>" + b.id + "</td><td>" + b.bankSort + "</td><td>" + b.bankName + "</td><td>" + b.bankCode + "</td><td>" + b.bankImg + "</td><td>" + b.bankType + "</td><td>" + b.isEnable + "</td>"
                + "<td>" + (i > 0 ? "<button type='button' onclick='sortBank(" + b.id + ",\"up\")'>上移</button> " : "") + (i < list.length - 1 ? "<button type='button' onclick='sortBank(" + b.id + ",\"down\")'>下移</button> " : "")
                + "<button type='button' onclick='editBank(this)'>编辑</button> <button type='button' onclick='delBank(" + b.id + ")'>删除</button></td></tr>";
        }
        document.getElementById("banks").innerHTML = html;
    });
}
function sortBank(id, sort) { post("ajax/banksort.ashx", "id=" + id + "&sort=" + sort, function (t) { if (t == "ok") location.href = location.pathname; else show(t); }); }
function delBank(id) { if (confirm("确定要删除吗？")) post("ajax/deletebankinfo.ashx", "id=" + id, function (t) { if (t == "1") location.href = location.pathname; else show(t); }); }
function editBank(b) {
    var c = b.parentNode.parentNode.cells, ids = ["bankid", "", "bankname", "bankcode", "bankimg", "banktype", "isenable"];
    for (var i = 0; i < ids.length; i++) if (ids[i]) document.getElementById(ids[i]).value = c[i].innerHTML;
}
function saveBank() {
    post("ajax/updatebankinfo.ashx", "id=" + val("bankid") + "&bankname=" + val("bankname") + "&bankcode=" + val("bankcode") + "&bankimg=" + val("bankimg") + "&banktype=" + val("banktype") + "&isenable=" + val("isenable"),
        function (t) { if (t == "1") location.href = location.pathname; else show(t); });
}
var pays = [];
function loadPays() {
    post("ajax/loadpay.ashx", "payname=1", function (t) {
        pays = JSON.parse(t) || [];
        var html = "";
        for (var i = 0; i < pays.length; i++) {
            var p = pays[i];
            html += "<tr><td>" + p.id + "</td><td>" + p.payName + "</td><td>" + p.payCode + "</td><td>" + p.payKey + "</td><td>" + p.payUrl + "</td><td>" + p.singleNumber + "</td><td>" + p.returnUrl + "</td><td>" + p.notifyUrl + "</td><td>" + p.payPort + "</td><td>" + p.isEnable + "</td><td>" + p.payBanks + "</td>"
                + "<td><button type='button' onclick='enablePay(" + p.id + "," + (p.isEnable == 1 ? 0 : 1) + ")'>" + (p.isEnable == 1 ? "停用" : "启用") + "</button> "
                + "<button type='button' onclick='editPay(" + i + ")'>编辑</button> <button type='button' onclick='payBanks(" + p.id + ")'>银行</button> <button type='button' onclick='delPay(" + p.id + ")'>删除</button></td></tr>";
        }
        document.getElementById("pays").innerHTML = html;
    });
}
function enablePay(id, e) { post("ajax/upisenable.ashx", "id=" + id + "&isEnable=" + e, function (t) { show(t); loadPays(); }); }
function delPay(id) { if (confirm("确定要删除吗？")) post("ajax/deletepay.ashx", "id=" + id, function (t) { show(t); loadPays(); }); }
function editPay(i) {
    var p = pays[i], f = { payid: p.id, payname: p.payName, paycode: p.payCode, paykey: p.payKey, payurl: p.payUrl, payorder: p.singleNumber, paytburl: p.returnUrl, payyburl: p.notifyUrl, payport: p.payPort };
    for (var k in f) document.getElementById(k).value = f[k];
}
function savePay() {
    post("ajax/updatepay.ashx", "id=" + val("payid") + "&name=" + val("payname") + "&code=" + val("paycode") + "&key=" + val("paykey") + "&payurl=" + val("payurl") + "&order=" + val("payorder") + "&tburl=" + val("paytburl") + "&yburl=" + val("payyburl") + "&port=" + val("payport"),
        function (t) { show(t); loadPays(); });
}
function payBanks(id) {
    post("ajax/loadbankinfoid.ashx", "id=" + id, function (t) {
        var linked = JSON.parse(t) || [], html = "<p>通道 " + id + " 的银行：</p>";
        for (var i = 0; i < allBanks.length; i++) {
            var b = allBanks[i], code = b.code, on = false;
            for (var j = 0; j < linked.length; j++) if (linked[j].id == b.id) { on = true; code = linked[j].bankCode; }
            html += "<label><input type='checkbox' class='pb' value='" + b.id + "' data-name='" + b.name + "'" + (on ? " checked" : "") + " /> " + b.name + "</label> 编码 <input type='text' class='pbcode' value='" + code + "' /><br />";
        }
        html += "<button type='button' onclick='saveBanks(" + id + ")'>保存银行</button>";
        document.getElementById("paybanks").innerHTML = html;
    });
}
function saveBanks(id) {
    var boxes = document.querySelectorAll("input.pb"), codes = document.querySelectorAll("input.pbcode"), a = [];
    for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) a.push(boxes[i].value + "|" + boxes[i].getAttribute("data-name") + "!" + codes[i].value);
    post("ajax/updatebanks.ashx", "id=" + id + "&banks=" + encodeURIComponent(a.join(",")), function (t) { show(t); loadPays(); });
}
loadPays();
</script>
</asp:Content>
