<%@ Page Language="C#" MasterPageFile="~/admin/AdminUI.Master" AutoEventWireup="true" Inherits="Casino.admin.agentlist" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3><%= sjagentname %></h3>
<p><select name="searchtype"><option value="zh">帐号</option><option value="xm">姓名</option><option value="sj">手机</option><option value="ip">IP</option><option value="dq">地区</option></select>
<input type="text" name="searchstr" /> 从 <input type="text" name="starttime" value="<%= start %>" /> 到 <input type="text" name="endtime" value="<%= end %>" />
<input type="submit" value="查询" /> <span id="msg"><%= msg %></span> <%= djlist() %></p>
<table border="1">
<tr><th>ID</th><th>帐号</th><th>姓名</th><th>状态</th><th>上级</th><th>等级</th><th>代理余额</th><th>下级代理</th><th>会员</th><th>总投注</th><th>有效投注</th><th>输赢</th><th>存款</th><th>汇款</th><th>提款</th><th>盈亏</th><th>返水</th><th>优惠</th><th>红包</th><th>流水</th><th>操作</th></tr>
<asp:Repeater ID="rep" runat="server" EnableViewState="false"><ItemTemplate>
<tr><td><%# Eval("id") %></td><td><%# HttpUtility.HtmlEncode(Eval("username").ToString()) %></td><td><%# Eval("myname") %></td><td><%# OnLineStatus(Convert.ToInt16(Eval("online"))) %></td>
<td><%# GetAgentName(Convert.ToInt32(Eval("agentid"))) %></td><td><%# Handler(Eval("agentgradeid").ToString()) %></td><td><%# Eval("agent_balance") %></td>
<td><a href="agentlist.aspx?sjagentid=<%# Eval("id") %>&amp;sjagentname=<%# HttpUtility.UrlEncode(Eval("username").ToString()) %>"><%# Eval("ZDL") %></a></td>
<td><a href="agentuserinoutinfo.aspx?id=<%# Eval("id") %>&amp;ts=<%= start %>&amp;te=<%= end %>"><%# Eval("ZHY") %></a></td>
<td><%# Eval("ZTZ") %></td><td><%# Eval("ZYXTZ") %></td><td><%# Eval("ZSY") %></td><td><%# Eval("ZCK") %></td><td><%# Eval("ZHK") %></td><td><%# Eval("ZTK") %></td>
<td><%# TotalYK(Eval("ZCK"), Eval("ZHK"), Eval("ZTK")) %></td><td><%# Eval("ZFS") %></td><td><%# Eval("ZYH") %></td><td><%# Eval("ZHB") %></td><td><%# Eval("ZLS") %></td>
<td><a href="agentflowreport.aspx?id=<%# HttpUtility.UrlEncode(Eval("username").ToString()) %>&amp;agent=<%# Eval("id") %>&amp;ts=<%= start %>&amp;te=<%= end %>">投注报表</a>
<a href="agentflowpofitreport.aspx?id=<%# Eval("id") %>&amp;ts=<%= start %>&amp;te=<%= end %>">盈亏报表</a>
<button type="button" onclick="upagent(<%# Eval("id") %>,'<%# HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(Eval("username").ToString())) %>',0)">取消代理</button>
<button type="button" onclick="balance(<%# Eval("id") %>,'<%# HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(Eval("username").ToString())) %>',true)">加款</button>
<button type="button" onclick="balance(<%# Eval("id") %>,'<%# HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(Eval("username").ToString())) %>',false)">扣款</button></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<div id="pagebox" runat="server" visible="false" EnableViewState="false">
<a href="?page=1&amp;sjagentid=<%= sjagentid %>">首页</a> <a href="?page=<%= pageobj.PageUpNum %>&amp;sjagentid=<%= sjagentid %>">上一页</a> <%= nowpage %>/<%= pageobj.PageLastNum %>
<a href="?page=<%= pageobj.PageDownNum %>&amp;sjagentid=<%= sjagentid %>">下一页</a> <a href="?page=<%= pageobj.PageLastNum %>&amp;sjagentid=<%= sjagentid %>">末页</a>
</div>
<p>设为代理：会员ID <input type="text" id="agentuid" size="6" /> 帐号 <input type="text" id="agentuname" /> <button type="button" onclick="upagent(document.getElementById('agentuid').value,document.getElementById('agentuname').value,1)">设为代理</button></p>
<p>代理余额：金额 <input type="text" id="upmoney" size="8" /> 类型 <select id="jjtype"><option value="1">线上存款</option><option value="2">线上汇款</option><option value="5">优惠活动</option><option value="6">其它情况</option></select>
原因 <input type="text" id="yuany" /></p>
<script>
function post(url, data, done) {
    var x = new XMLHttpRequest();
    x.open("POST", url);
    x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
    x.onload = function () { alert(x.responseText); location.reload(); };
    x.send(data);
}
function upagent(id, name, flag) {
    post("ajax/upagent.ashx", "id=" + id + "&hyname=" + encodeURIComponent(name) + "&agentFlag=" + flag);
}
function balance(id, name, add) {
    post("ajax/updateAgentBalance.ashx", "id=" + id + "&name=" + encodeURIComponent(name) + "&type=" + add
        + "&upmoney=" + encodeURIComponent(document.getElementById("upmoney").value) + "&jjtype=" + document.getElementById("jjtype").value
        + "&yuany=" + encodeURIComponent(document.getElementById("yuany").value));
}
</script>
</asp:Content>
