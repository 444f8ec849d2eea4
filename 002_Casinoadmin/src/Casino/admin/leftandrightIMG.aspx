<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.leftandrightIMG" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>左右浮动图片</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<table border="1">
<tr><td>左图</td><td><input type="text" name="image_left" value="<%= set_image_left %>" size="60" /> <asp:FileUpload ID="fileLeft" runat="server" /> (.png .jpg)</td></tr>
<tr><td>右图</td><td><input type="text" name="image_right" value="<%= set_image_right %>" size="60" /> <asp:FileUpload ID="fileright" runat="server" /> (.png .jpg)</td></tr>
<tr><td>显示(1是 0否)</td><td><input type="text" name="show" value="<%= set_show %>" /></td></tr>
</table>
<p><asp:Button ID="mysumbilt" runat="server" Text="提交" OnClick="mysumbilt_Click" /> <span id="msg"><%= msg %></span></p>
<p><% if (!string.IsNullOrEmpty(set_image_left)) { %><img src="<%= set_image_left %>" alt="" style="max-width:150px" /><% } %>
<% if (!string.IsNullOrEmpty(set_image_right)) { %><img src="<%= set_image_right %>" alt="" style="max-width:150px" /><% } %></p>
</form>
</body>
</html>
