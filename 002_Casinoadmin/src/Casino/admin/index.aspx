<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.index" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>管理后台</title></head>
<frameset rows="50,*">
<frame src="top.aspx" name="top" />
<frameset cols="220,*">
<frame src="left.aspx" name="left" />
<frame src="main.aspx" name="main" />
</frameset>
</frameset>
</html>
