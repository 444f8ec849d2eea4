<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.indexhot" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>首页弹窗</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<input type="hidden" name="hotId" value="<%= set_hotId %>" />
<table border="1">
<tr><td>图片</td><td><input type="text" name="image" value="<%= set_image %>" size="60" /> <asp:FileUpload ID="filemobile" runat="server" /> (.png .jpg)</td></tr>
<tr><td>显示(1是 0否)</td><td><input type="text" name="show" value="<%= set_show %>" /></td></tr>
<tr><td>文字</td><td><textarea name="set_rem" rows="4" cols="60"><%= set_rem %></textarea></td></tr>
</table>
<p><asp:Button ID="mysumbilt" runat="server" Text="提交" OnClick="mysumbilt_Click" /> <span id="msg"><%= msg %></span></p>
<% if (!string.IsNullOrEmpty(set_image)) { %><p><img src="<%= set_image %>" alt="" style="max-width:300px" /></p><% } %>
</form>
</body>
</html>
