<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.api_list" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>游戏平台</h3>
<p>试玩：<span id="isfree"><%= isfree ? "开" : "关" %></span> <button type="button" onclick="post('ajax/updateisfee.ashx','isfree=<%= isfree ? 1 : 0 %>',function(r){alert(r);location.reload();})">切换试玩</button>
<button type="button" onclick="post('ajax/updateopen.ashx','type=3',function(r){alert(r);loadapi();})">刷新平台余额</button>
<button type="button" onclick="post('ajax/apied.ashx','',function(r){document.getElementById('apied').innerHTML=esc(r);})">商户各平台余额</button> <span id="apied"></span></p>
<table border="1"><thead><tr><th>ID</th><th>代码</th><th>标题</th><th>主名称</th><th>类型</th><th>语言</th><th>热门</th><th>最新</th><th>余额</th><th>排序</th><th>开启</th><th>操作</th></tr></thead>
<tbody id="apis"></tbody></table>
<h3>电子游戏</h3>
<p>平台 <select id="pft"></select> 查询 <select id="vtype"><option value="1">全部</option><option value="0">按条件</option></select>
名称 <input type="text" id="vname" size="8" /> 接口 <input type="text" id="vport" size="6" value="0" /> 玩法ID <input type="text" id="vplay" size="3" value="0" />
<label><input type="checkbox" id="vhot" />热门</label> <label><input type="checkbox" id="vnew" />最新</label> <label><input type="checkbox" id="vrecom" />推荐</label>
<button type="button" onclick="loadgames(1)">查询</button> <span id="vinfo"></span></p>
<table border="1"><thead><tr><th>ID</th><th>玩法ID</th><th>中文名</th><th>游戏名</th><th>类型</th><th>游戏ID</th><th>接口</th><th>热门</th><th>最新</th><th>推荐</th><th>图片</th><th>排序(热门/最新/玩法/全部/推荐)</th><th>启用</th><th>操作</th></tr></thead>
<tbody id="games"></tbody></table>
<p>导入Excel <input type="file" id="excel" /> <button type="button" onclick="upload()">上传</button> <span id="upmsg"></span></p>
<h3>商户</h3>
<p><button type="button" onclick="post('ajax/refreshQuota.ashx','',function(r){document.getElementById('quota').innerHTML=esc(r);})">刷新额度</button> <span id="quota"></span></p>
<p>币种 <select id="currency"><option>CNY</option><option>THB</option><option>PHP</option><option>VND</option><option>MYR</option></select>
<button type="button" onclick="post('ajax/getRechargeConfig.ashx','currency='+val('currency'),function(r){document.getElementById('rconfig').innerHTML=esc(r);})">充值渠道</button> <span id="rconfig"></span></p>
<p>充值金额 <input type="text" id="rbalance" size="8" /> 类型 <input type="text" id="rplat" size="6" value="USDT" /> 网络 <input type="text" id="rnet" size="6" value="TRC20" />
<button type="button" onclick="post('ajax/merchantRecharge.ashx','balance='+val('rbalance')+'&platType='+val('rplat')+'&currency='+val('currency')+'&coinNetwork='+val('rnet'),function(r){document.getElementById('rmsg').innerHTML=esc(r);})">商户充值</button> <span id="rmsg"></span></p>
<script>
function post(url, data, done) {
    var x = new XMLHttpRequest();
    x.open("POST", url);
    x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
    x.onload = function () { done(x.responseText); };
    x.send(data);
}
function esc(s) { return String(s == null ? "" : s).replace(/&/g, "&amp;").replace(/</g, "&lt;").replace(/"/g, "&quot;"); }
function val(id) { return encodeURIComponent(document.getElementById(id).value); }
function inp(id, v, size) { return '<input type="text" id="' + id + '" size="' + (size || 8) + '" value="' + esc(v) + '" />'; }
function chk(id, v) { return '<input type="checkbox" id="' + id + '"' + (v ? " checked" : "") + ' />'; }
function loadapi() {
    post("ajax/loadapi.ashx", "", function (r) {
        var li = r ? JSON.parse(r) : [], h = "", o = "";
        for (var i = 0; i < li.length; i++) {
            var a = li[i], id = a.Id;
            h += "<tr><td>" + id + "</td><td>" + inp("plat" + id, a.api_name, 6) + "</td><td>" + inp("title" + id, a.api_title) + "</td><td>" + inp("main" + id, a.api_mainname)
                + "</td><td>" + inp("ptype" + id, a.plattype, 4) + "</td><td>" + inp("lang" + id, a.game_lang, 4) + "</td><td>" + chk("hot" + id, a.ifhot) + "</td><td>" + chk("new" + id, a.ifnew)
                + "</td><td>" + a.api_money + "</td><td>" + a.api_reserve + (i > 0 ? " <button type='button' onclick=\"sort(" + id + ",'up')\">上移</button>" : "") + (i < li.length - 1 ? "<button type='button' onclick=\"sort(" + id + ",'down')\">下移</button>" : "")
                + "</td><td>" + (a.is_open ? "开" : "关") + " <button type='button' onclick='open_(" + id + ")'>切换</button>"
                + "</td><td><button type='button' onclick='saveapi(" + id + ")'>保存</button> <button type='button' onclick='del(" + id + ")'>删除</button></td></tr>";
            o += "<option value='" + id + "'>" + esc(a.api_title) + "</option>";
        }
        document.getElementById("apis").innerHTML = h;
        var s = document.getElementById("pft"), v = s.value;
        s.innerHTML = o;
        if (v) s.value = v;
    });
}
function done(r) { if (r != "ok") alert(r || "失败"); loadapi(); }
function sort(id, s) { post("ajax/apisort.ashx", "id=" + id + "&sort=" + s, done); }
function del(id) { if (confirm("确定删除？")) post("ajax/apidelete.ashx", "id=" + id, done); }
function open_(id) { post("ajax/updateopen.ashx", "type=2&id=" + id, done); }
function saveapi(id) {
    post("ajax/updateopen.ashx", "type=1&id=" + id + "&plat=" + val("plat" + id) + "&title=" + val("title" + id) + "&mainname=" + val("main" + id) + "&plattype=" + val("ptype" + id)
        + "&gameLang=" + val("lang" + id) + "&ifhot=" + (document.getElementById("hot" + id).checked ? 1 : 0) + "&ifnew=" + (document.getElementById("new" + id).checked ? 1 : 0), done);
}
var gamepage = 1;
function loadgames(p) {
    gamepage = p;
    post("ajax/videogameload.ashx", "pageindex=" + p + "&pft=" + val("pft") + "&type=" + val("vtype") + "&name=" + val("vname") + "&port=" + val("vport") + "&gameplay=" + val("vplay")
        + "&ifhot=" + document.getElementById("vhot").checked + "&ifnew=" + document.getElementById("vnew").checked + "&ifrecom=" + document.getElementById("vrecom").checked, function (r) {
        var h = "", d = r.charAt(0) == "{" ? JSON.parse(r) : { success: 0 };
        if (d.success == 1) {
            for (var i = 0; i < d.li.length; i++) {
                var g = d.li[i], id = g.id;
                h += "<tr><td>" + id + "</td><td>" + inp("gp" + id, g.gamePlayId, 2) + "</td><td>" + inp("cn" + id, g.chineseName) + "</td><td>" + inp("gn" + id, g.gameName) + "</td><td>" + inp("gt" + id, g.gameType, 4)
                    + "</td><td>" + inp("gi" + id, g.gameId, 6) + "</td><td>" + inp("po" + id, g.gamePort, 6) + "</td><td>" + chk("gh" + id, g.ifhot) + "</td><td>" + chk("gw" + id, g.ifnew) + "</td><td>" + chk("gr" + id, g.ifrecom)
                    + "</td><td>" + inp("im" + id, g.onlyImg, 8) + "</td><td>" + inp("s1" + id, g.hotSort, 2) + inp("s2" + id, g.newSort, 2) + inp("s3" + id, g.gamePlaySort, 2) + inp("s4" + id, g.allSort, 2) + inp("s5" + id, g.recomSort, 2)
                    + " <button type='button' onclick='savesort(" + id + ")'>保存排序</button></td><td>" + (g.Enable ? "是" : "否") + " <button type='button' onclick='enable(" + id + "," + (g.Enable ? 0 : 1) + ")'>切换</button>"
                    + "</td><td><button type='button' onclick='savegame(" + id + ")'>保存</button> <button type='button' onclick='delgame(" + id + ")'>删除</button></td></tr>";
            }
            document.getElementById("vinfo").innerHTML = "共" + d.count + "条 " + d.pageindex + "/" + d.pagecount + " <a href='javascript:loadgames(" + (d.pageindex - 1) + ")'>上一页</a> <a href='javascript:loadgames(" + (d.pageindex + 1) + ")'>下一页</a>";
        } else {
            document.getElementById("vinfo").innerHTML = esc(r.charAt(0) == "{" ? "无数据" : r);
        }
        document.getElementById("games").innerHTML = h;
    });
}
function gdone(r) { if (r != "1") alert("操作失败：" + r); loadgames(gamepage); }
function savegame(id) {
    post("ajax/updatevideo.ashx", "id=" + id + "&platformId=" + val("pft") + "&gameplayId=" + val("gp" + id) + "&name=" + val("cn" + id) + "&gameName=" + val("gn" + id) + "&gameType=" + val("gt" + id)
        + "&gameId=" + val("gi" + id) + "&gameport=" + val("po" + id) + "&ifhot=" + document.getElementById("gh" + id).checked + "&ifnew=" + document.getElementById("gw" + id).checked
        + "&recom=" + document.getElementById("gr" + id).checked + "&onlyImg=" + val("im" + id), gdone);
}
function savesort(id) {
    post("ajax/updatevideosort.ashx", "id=" + id + "&hotsort=" + val("s1" + id) + "&newsort=" + val("s2" + id) + "&gameplaysort=" + val("s3" + id) + "&allsort=" + val("s4" + id) + "&recomsort=" + val("s5" + id),
        function (r) { if (r == "-1") alert("排序须为1-999"); loadgames(gamepage); });
}
function enable(id, t) { post("ajax/updateenable.ashx", "id=" + id + "&type=" + t, gdone); }
function delgame(id) { if (confirm("确定删除？")) post("ajax/deletegame.ashx", "id=" + id, gdone); }
function upload() {
    var f = new FormData(), x = new XMLHttpRequest();
    if (document.getElementById("excel").files.length) f.append("file", document.getElementById("excel").files[0]);
    x.open("POST", "ajax/uploadexcel.ashx");
    x.onload = function () { document.getElementById("upmsg").innerHTML = esc(x.responseText); loadgames(1); };
    x.send(f);
}
loadapi();
</script>
</asp:Content>
