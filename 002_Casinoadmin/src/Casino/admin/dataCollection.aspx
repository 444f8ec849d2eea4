<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.dataCollection" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>数据采集</title></head>
<body><p><a href="betRecordCollect.aspx">采集游戏记录</a></p></body>
</html>
