<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.main" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>控制台</title></head>
<body>
<h2>控制台</h2>
<h4>今日统计</h4>
<div id="easytongji"></div>
<p>时间范围 <select id="timetype" onchange="getTime()"><option value="0">今天</option><option value="1">3天</option><option value="2">7天</option><option value="3">30天</option></select> <span id="time"></span></p>
<h4>投注总量</h4><pre id="getInputTotal"></pre>
<h4>存取款</h4><pre id="getmoneyinorout"></pre>
<h4>盈利</h4><pre id="getmoneyReport"></pre>
<h4>新会员</h4><pre id="getnewuserchart"></pre>
<h4>在线会员分布</h4><pre id="getuseripmap"></pre>
<h4>出入款比例</h4><pre id="moneyInoutporportion"></pre>
<script>
function load(name, data, html) {
    var x = new XMLHttpRequest();
    x.open("POST", "ajax/" + name + ".ashx");
    x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
    x.onload = function () { var e = document.getElementById(name); if (html) e.innerHTML = x.responseText; else e.textContent = x.responseText; };
    x.send(data || "");
}
function getTime() {
    var x = new XMLHttpRequest();
    x.open("POST", "ajax/getTime.ashx");
    x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
    x.onload = function () { var t = x.responseText.split(","); document.getElementById("time").textContent = t[1] + " 至 " + t[0]; };
    x.send("type=" + document.getElementById("timetype").value);
}
load("easytongji", "", true);
["getInputTotal", "getmoneyinorout", "getmoneyReport", "getnewuserchart", "getuseripmap", "moneyInoutporportion"].forEach(function (n) { load(n); });
getTime();
</script>
</body>
</html>
