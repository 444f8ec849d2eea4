<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.edituserinfo" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<input type="hidden" name="returnUrl" value="<%= HttpUtility.HtmlAttributeEncode(returnUrl) %>" />
<p><a href="<%= HttpUtility.HtmlAttributeEncode(returnUrl) %>">返回</a> <span id="msg"><%= msg %></span></p>
<table border="1">
<tr><th>会员账号</th><td><%= HttpUtility.HtmlEncode(u.Username) %> (ID <%= u.Id %>) 余额 <span id="bimoney"><%= u.Mymoney %></span>
 <a href="setusermoney.aspx?username=<%= HttpUtility.UrlEncode(u.Username) %>">加减款</a>
 <a href="convertUserMoney.aspx?username=<%= HttpUtility.UrlEncode(u.Username) %>">额度转换</a></td></tr>
<tr><th>真实姓名</th><td><input type="text" name="myname" value="<%= HttpUtility.HtmlAttributeEncode(u.Myname) %>" /></td></tr>
<tr><th>登录密码</th><td><input type="text" name="password" value="<%= HttpUtility.HtmlAttributeEncode(u.Password) %>" /></td></tr>
<tr><th>取款密码</th><td><input type="text" name="myoutmoneypassword" value="<%= HttpUtility.HtmlAttributeEncode(u.Myoutmoneypassword) %>" /></td></tr>
<tr><th>手机</th><td><input type="text" name="myphone" value="<%= HttpUtility.HtmlAttributeEncode(u.Myphone) %>" /></td></tr>
<tr><th>开户银行</th><td><input type="text" name="mybankname" value="<%= HttpUtility.HtmlAttributeEncode(u.Mybankname) %>" /></td></tr>
<tr><th>银行卡号</th><td><input type="text" name="mybanknum" value="<%= HttpUtility.HtmlAttributeEncode(u.Mybanknum) %>" /></td></tr>
<tr><th>开户地址</th><td><input type="text" name="mybankaddress" value="<%= HttpUtility.HtmlAttributeEncode(u.Mybankaddress) %>" /></td></tr>
<tr><th>USDT地址</th><td><input type="text" name="usdtAddress" value="<%= HttpUtility.HtmlAttributeEncode(u.usdtAddress) %>" /></td></tr>
<tr><th>GUAVA地址</th><td><input type="text" name="gbWalletAddress" value="<%= HttpUtility.HtmlAttributeEncode(u.gbWalletAddress) %>" /></td></tr>
<tr><th>可发展下级</th><td><label><input type="radio" name="raddagent" value="true" <%= u.addagent ? "checked" : "" %> />是</label>
<label><input type="radio" name="raddagent" value="false" <%= u.addagent ? "" : "checked" %> />否</label></td></tr>
<tr><th>会员等级</th><td><select name="grate1"><option value="0">默认</option>
<% foreach (var g in ShowGrate(false)) { %><option value="<%= g.id %>" <%= g.id == u.ptgradeid ? "selected" : "" %>><%= HttpUtility.HtmlEncode(g.grade) %></option><% } %></select></td></tr>
<tr><th>代理等级</th><td><select name="grate2"><option value="0">默认</option>
<% foreach (var g in ShowGrate(true)) { %><option value="<%= g.id %>" <%= g.id == u.agentgradeid ? "selected" : "" %>><%= HttpUtility.HtmlEncode(g.grade) %></option><% } %></select></td></tr>
<tr><th>IG盘口</th><td><input type="text" name="names" value="<%= HttpUtility.HtmlAttributeEncode(trays.igHandicap) %>" /></td></tr>
<tr><th>IM盘口</th><td><input type="text" name="namel" value="<%= HttpUtility.HtmlAttributeEncode(trays.imlotto10059) %>" /></td></tr>
<tr><th>GFC盘口</th><td><input type="text" name="nameg" value="<%= HttpUtility.HtmlAttributeEncode(trays.GFC) %>" /></td></tr>
<tr><th>AG钱包</th><td><input type="text" name="agHandicap" value="<%= HttpUtility.HtmlAttributeEncode(trays.agHandicap) %>" /></td></tr>
<tr><th>SGWIN钱包</th><td><input type="text" name="sgwinHandicap" value="<%= HttpUtility.HtmlAttributeEncode(trays.sgwinHandicap) %>" /></td></tr>
</table>
<p><input type="submit" value="保存" /></p>
<% if (isok) { %>
<p>上级返水(类型 <%= fstype %>)：真人 <%= fs_live %> 电子 <%= fs_game %> 捕鱼 <%= fs_fish %> 体育 <%= fs_sport %> 棋牌 <%= fs_chess %> 彩票 <%= fs_lottery %> 六合彩 <%= fs_sixlottery %></p>
<% } %>
<h3>收款账号</h3>
<table border="1"><tr><th>类型</th><th>账号</th></tr>
<% foreach (System.Data.DataRow r in dtaccount.Rows) { %><tr><td><%= HttpUtility.HtmlEncode(r["typeName"]) %></td><td><%= HttpUtility.HtmlEncode(r["account"]) %></td></tr><% } %>
</table>
<h3>平台开关</h3>
<table border="1"><tr><th>字段</th><th>值</th><th></th></tr>
<% foreach (var f in new[] { new { n = "ags", v = u.ags }, new { n = "is_allbets", v = u.is_allbets }, new { n = "is_cq9s", v = u.is_cq9s }, new { n = "is_ags", v = u.is_ags }, new { n = "is_pgs", v = u.is_pgs } }) { %>
<tr><td><%= f.n %></td><td id="f_<%= f.n %>"><%= f.v %></td><td><button type="button" onclick="changeEnable('<%= f.n %>')">切换</button></td></tr><% } %>
</table>
<h3>快速加减款</h3>
<p>金额 <input type="text" id="upmoney" /> 类型 <select id="jjtype"><option value="1">线上存款</option><option value="4">游戏返水</option><option value="5">优惠活动</option><option value="6">其它情况</option></select>
原因 <input type="text" id="yuany" />
<button type="button" onclick="updatemoney(true)">加款</button> <button type="button" onclick="updatemoney(false)">扣款</button> <span id="upmsg"></span></p>
<h3>平台备注</h3>
<p><% foreach (var a in li) { %><%= HttpUtility.HtmlEncode(a.api_title) %> <% } %></p>
<script>
function post(url, data, done) {
    var x = new XMLHttpRequest();
    x.open("POST", url);
    x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
    x.onload = function () { done(x.responseText); };
    x.send(data);
}
function changeEnable(t) {
    var c = document.getElementById("f_" + t), v = c.innerHTML;
    post("ajax/updateuser.ashx", "id=<%= u.Id %>&changeType=" + t + "&changeValue=" + v, function (r) { alert(r == "ok" ? "操作成功" : r); if (r == "ok") c.innerHTML = v == "0" ? "1" : "0"; });
}
function bimoney() {
    post("ajax/getbimoney.ashx", "queryType=money&name=" + encodeURIComponent("<%= HttpUtility.JavaScriptStringEncode(u.Username) %>"), function (r) { document.getElementById("bimoney").innerHTML = r; });
}
function updatemoney(add) {
    post("ajax/updatemoney.ashx", "id=<%= u.Id %>&name=" + encodeURIComponent("<%= HttpUtility.JavaScriptStringEncode(u.Username) %>") + "&type=" + add
        + "&upmoney=" + encodeURIComponent(document.getElementById("upmoney").value) + "&jjtype=" + document.getElementById("jjtype").value
        + "&yuany=" + encodeURIComponent(document.getElementById("yuany").value), function (r) { document.getElementById("upmsg").innerHTML = r; bimoney(); });
}
bimoney();
</script>
</asp:Content>
