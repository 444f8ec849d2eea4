<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" Inherits="Casino.admin.hotedit" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>活动编辑</title></head>
<body>
<form id="form2" runat="server" enctype="multipart/form-data">
<input type="hidden" name="hotId" value="<%= set_hotId %>" />
<table border="1">
<tr><td>类型</td><td><select name="type" id="type" onchange="document.getElementById('typeName').value = this.options[this.selectedIndex].text"><option value="">请选择</option><%= typeStr %></select>
类型名称 <input type="text" name="typeName" id="typeName" value="<%= set_typeName %>" /></td></tr>
<tr><td>标题</td><td><input type="text" name="title" value="<%= set_title %>" /></td></tr>
<tr><td>活动时间</td><td><input type="text" name="hottime" value="<%= set_hottime %>" /></td></tr>
<tr><td>手机图片</td><td><input type="text" name="mobileImg" value="<%= set_mobileImg %>" /> <asp:FileUpload ID="filemobile" runat="server" /></td></tr>
<tr><td>PC图片</td><td><input type="text" name="pcImg" value="<%= set_pcImg %>" /> <asp:FileUpload ID="filepc" runat="server" /></td></tr>
<tr <%= isZCS %>><td>注册彩金</td><td><input type="text" name="hotZCmoney" value="<%= ZCmoney %>" /></td></tr>
<tr <%= isCS %>><td>存送档数</td><td><%= CSId %> <% if (!string.IsNullOrEmpty(set_hotId)) { %><a href="hotreturnSet.aspx?fatherid=<%= set_hotId %>">存送设置</a><% } %></td></tr>
<tr><td>申请按钮</td><td><select name="hotbtnvalues" id="hotbtnvalues"><option value="0">无</option><option value="1">有</option></select></td></tr>
<tr><td>内容</td><td><textarea name="pc" rows="8" cols="80"><%= set_pc %></textarea></td></tr>
</table>
<p><asp:Button ID="btn_submit" runat="server" Text="提交" OnClick="btn_submit_Click" /> <span id="msg"><%= msg %></span> <a href="hot.aspx">返回列表</a></p>
</form>
<script>
document.getElementById("type").value = "<%= set_type %>";
document.getElementById("hotbtnvalues").value = "<%= set_hotBtn == "1" ? "1" : "0" %>";
</script>
</body>
</html>
