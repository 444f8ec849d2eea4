<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.applicationHot" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<div id="search">
会员 <input type="text" name="searchusername" value="<%= stringA %>" /> 备注 <input type="text" name="searchstr" value="<%= stringB %>" />
状态 <select name="searchtype" id="searchtype"><option value="0">全部</option><option value="1">待审核</option><option value="2">已通过</option><option value="3">已拒绝</option></select>
活动 <select name="selecthottyep" id="selecthottyep"><%= typeStr %></select>
从 <input type="text" name="timeA" value="<%= timeA %>" /> 到 <input type="text" name="timeB" value="<%= timeB %>" />
<input type="hidden" name="pagehidden" id="pagehidden" value="1" />
<button type="button" onclick="search(1)">查询</button> <span id="msg"><%= msg %></span>
</div>
<table border="1">
<tr><th>选择</th><th>ID</th><th>会员</th><th>姓名</th><th>上级</th><th>活动</th><th>备注</th><th>申请金额</th><th>申请时间</th><th>状态</th></tr>
<asp:Repeater ID="rep" runat="server" EnableViewState="false"><ItemTemplate>
<tr><td><%# Eval("applicationStatus").ToString() == "1" ? "<input type=\"checkbox\" class=\"appid\" value=\"" + Eval("id") + "\" />" : "" %></td><td><%# Eval("id") %></td><td><%# Eval("username") %></td><td><%# Eval("myname") %></td><td><%# GetAgentName(Eval("username").ToString()) %></td>
<td><%# Eval("hottypename") %></td><td><%# Eval("hotRem") %></td><td><%# Eval("applicationmoney") %></td><td><%# Eval("applicationtime") %></td><td><%# Eval("applicationStatus") %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<p>金额(空为按申请金额) <input type="text" id="money" size="8" /> 备注 <input type="text" id="rem" />
<button type="button" onclick="audit('pass')">通过</button> <button type="button" onclick="audit('no')">拒绝</button></p>
<div id="pagebox" runat="server" visible="false" EnableViewState="false">
<a href="javascript:search(1)">首页</a> <a href="javascript:search(<%= pageobj.PageUpNum %>)">上一页</a> <%= nowpage %>/<%= pageobj.PageLastNum %>
<a href="javascript:search(<%= pageobj.PageDownNum %>)">下一页</a> <a href="javascript:search(<%= pageobj.PageLastNum %>)">末页</a>
</div>
<script>
document.getElementById("searchtype").value = "<%= returnOne %>" || "1";
if ("<%= returnTwo %>") document.getElementById("selecthottyep").value = "<%= returnTwo %>";
function audit(type) {
    var c = document.querySelectorAll("input.appid:checked"), ids = [];
    for (var i = 0; i < c.length; i++) ids.push(c[i].value);
    if (!ids.length) { alert("请选择申请"); return; }
    search(<%= nowpage %>, { ids: ids.join(","), passtype: type, money: document.getElementById("money").value, rem: document.getElementById("rem").value });
}
function search(page, extra) {
    document.getElementById("pagehidden").value = page;
    var f = document.createElement("form"), inputs = document.getElementById("search").querySelectorAll("input,select");
    f.method = "post";
    f.action = location.href;
    for (var i = 0; i < inputs.length; i++) {
        var h = document.createElement("input");
        h.type = "hidden"; h.name = inputs[i].name; h.value = inputs[i].value;
        f.appendChild(h);
    }
    for (var k in extra || {}) {
        var e = document.createElement("input");
        e.type = "hidden"; e.name = k; e.value = extra[k];
        f.appendChild(e);
    }
    document.body.appendChild(f);
    f.submit();
}
</script>
</asp:Content>
