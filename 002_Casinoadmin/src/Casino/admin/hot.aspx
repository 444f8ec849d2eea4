<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.hot" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<p><a href="hotedit.aspx">添加活动</a> <a href="hottypelist.aspx">活动类型</a>
状态 <select name="searchtype"><option value="">全部</option><option value="1">启用</option><option value="2">停用</option></select>
类型名称 <input type="text" name="searchstr" /> <input type="submit" value="查询" /> <span id="msg"><%= msg %></span></p>
<table border="1">
<tr><th></th><th>ID</th><th>类型</th><th>标题</th><th>活动时间</th><th>手机图</th><th>PC图</th><th>状态</th><th>注册彩金</th><th>存送档数</th><th>排序</th><th>操作</th></tr>
<asp:Repeater ID="rep" runat="server" EnableViewState="false"><ItemTemplate>
<tr><td><input type="checkbox" name="checkbox" value="<%# Eval("id") %>" /></td><td><%# Eval("id") %></td><td><%# Eval("typeName") %></td>
<td><%# ReplaceHtmlTag(Eval("title")) %></td><td><%# ReplaceHtmlTag(Eval("hottime")) %></td><td><%# Eval("mobileimg") %></td><td><%# Eval("pcimg") %></td>
<td><%# Eval("status").ToString() == "1" ? "启用" : "停用" %></td><td><%# Eval("ZCmoney") %></td><td><%# Eval("CSId") %></td>
<td><input type="text" size="3" class="sort" data-id="<%# Eval("id") %>" value="<%# Eval("mobile") %>" /></td>
<td><a href="hotedit.aspx?hotid=<%# Eval("id") %>">编辑</a> <a href="hotreturnSet.aspx?fatherid=<%# Eval("id") %>">存送设置</a>
<button type="button" onclick="setHot(<%# Eval("id") %>,'<%# Eval("pc").ToString() == "a" ? "a" : "b" %>')"><%# Eval("pc").ToString() == "a" ? "去掉申请按钮" : "加上申请按钮" %></button></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<p><button type="submit" name="make" value="qy">启用</button> <button type="submit" name="make" value="ty">停用</button>
<button type="submit" name="make" value="sc" onclick="return confirm('确定要删除吗？')">删除</button>
<input type="hidden" name="sportID" id="sportID" /><button type="submit" name="make" value="px" onclick="order()">保存排序</button></p>
<div id="pagebox" runat="server" visible="false" EnableViewState="false">
<a href="?page=1">首页</a> <a href="?page=<%= pageobj.PageUpNum %>">上一页</a> <%= nowpage %>/<%= pageobj.PageLastNum %>
<a href="?page=<%= pageobj.PageDownNum %>">下一页</a> <a href="?page=<%= pageobj.PageLastNum %>">末页</a>
</div>
<script>
function order() {
    var s = document.querySelectorAll("input.sort"), a = [];
    for (var i = 0; i < s.length; i++) a.push(s[i].getAttribute("data-id") + "," + s[i].value);
    document.getElementById("sportID").value = a.join("^");
}
function setHot(id, type) {
    var x = new XMLHttpRequest();
    x.open("POST", "ajax/setHot.ashx");
    x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
    x.onload = function () { alert(x.responseText == "1" ? "操作成功" : "操作失败"); location.reload(); };
    x.send("id=" + id + "&type=" + type);
}
</script>
</asp:Content>
