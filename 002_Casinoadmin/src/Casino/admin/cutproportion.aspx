<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.cutproportion" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p>筛选 <select id="usertype" onchange="loadcut()"><option value="0">全部</option><option value="1">会员</option><option value="2">代理</option></select></p>
<table border="1" id="cuts">
<tr><th>ID</th><th>等级</th><th>对象</th><th>方式</th><th>默认</th><th>真人%</th><th>电子%</th><th>体育%</th><th>捕鱼%</th><th>棋牌%</th><th>彩票%</th><th>六合彩%</th><th>操作</th></tr>
<% foreach (var item in li) { %>
<tr><td><%= item.id %></td><td><%= item.grade %></td><td><%= item.usertype == 2 ? "代理" : "会员" %></td><td><%= item.fstype == 2 ? "输赢" : "有效投注" %></td><td><%= item.Is_default ? "是" : "否" %></td>
<td><%= item.fs_live * 100 %></td><td><%= item.fs_game * 100 %></td><td><%= item.fs_sport * 100 %></td><td><%= item.fs_fish * 100 %></td><td><%= item.fs_chess * 100 %></td><td><%= item.fs_lottery * 100 %></td><td><%= item.fs_sixlottery * 100 %></td>
<td><button type="button" onclick="del(<%= item.id %>)">删除</button></td></tr>
<% } %>
</table>
<h4>添加/修改 (ID 为空即添加)</h4>
<table border="1" id="cutform">
<tr><td>ID</td><td><input type="text" name="id" size="4" /></td><td>等级</td><td><input type="text" name="grade" /></td></tr>
<tr><td>对象</td><td><select name="usertype"><option value="1">会员</option><option value="2">代理</option></select></td>
<td>方式</td><td><select name="fstype"><option value="1">有效投注</option><option value="2">输赢</option></select> 默认 <select name="isdefault"><option value="false">否</option><option value="true">是</option></select></td></tr>
<tr><td>真人%</td><td><input type="text" name="fs_live" value="0" /></td><td>电子%</td><td><input type="text" name="fs_game" value="0" /></td></tr>
<tr><td>体育%</td><td><input type="text" name="fs_sport" value="0" /></td><td>捕鱼%</td><td><input type="text" name="fs_fish" value="0" /></td></tr>
<tr><td>棋牌%</td><td><input type="text" name="fs_chess" value="0" /></td><td>彩票%</td><td><input type="text" name="fs_lottery" value="0" /></td></tr>
<tr><td>六合彩%</td><td><input type="text" name="fs_sixlottery" value="0" /></td><td></td><td><button type="button" onclick="setcut()">保存</button></td></tr>
</table>
<h4>代理返水比例查询</h4>
<p>代理帐号 <input type="text" id="fsusername" /> 等级ID (空=代理自己的, 0=默认) <input type="text" id="fstypeid" size="4" />
<button type="button" onclick="getagentfs()">查询</button> <span id="agentfs"></span></p>
<script>
function req(url, data, done) {
    var x = new XMLHttpRequest();
    x.open("POST", url);
    x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
    x.onload = function () { done(x.responseText); };
    x.send(data);
}
function loadcut() {
    req("ajax/loadcut.ashx", "usertype=" + document.getElementById("usertype").value, function (t) {
        var li = JSON.parse(t) || [], tb = document.getElementById("cuts");
        while (tb.rows.length > 1) tb.deleteRow(1);
        for (var i = 0; i < li.length; i++) {
            var c = li[i], r = tb.insertRow(-1);
            var v = [c.id, c.grade, c.usertype == 2 ? "代理" : "会员", c.fstype == 2 ? "输赢" : "有效投注", c.Is_default ? "是" : "否",
                c.fs_live * 100, c.fs_game * 100, c.fs_sport * 100, c.fs_fish * 100, c.fs_chess * 100, c.fs_lottery * 100, c.fs_sixlottery * 100];
            for (var j = 0; j < v.length; j++) r.insertCell(-1).textContent = v[j];
            r.insertCell(-1).innerHTML = "<button type='button' onclick='del(" + c.id + ")'>删除</button>";
        }
    });
}
function setcut() {
    var f = document.getElementById("cutform").querySelectorAll("input,select"), a = [], id = "";
    for (var i = 0; i < f.length; i++) {
        if (f[i].name == "id" && !(id = f[i].value)) continue;
        a.push(f[i].name + "=" + encodeURIComponent(f[i].value));
    }
    a.push("type=" + (id ? "update" : "add"));
    req("ajax/setcut.ashx", a.join("&"), function (t) { alert(t == "True" ? "保存成功" : t); location.reload(); });
}
function del(id) {
    if (confirm("确定要删除吗？")) req("ajax/cutdelete.ashx", "id=" + id, function (t) { alert(t == "True" ? "删除成功" : t); location.reload(); });
}
function getagentfs() {
    var t = document.getElementById("fstypeid").value;
    req("ajax/getagentfs.ashx", "username=" + encodeURIComponent(document.getElementById("fsusername").value) + (t ? "&type=" + t : ""),
        function (r) { document.getElementById("agentfs").textContent = r; });
}
</script>
</asp:Content>
