<%@ Page Language="C#" AutoEventWireup="true" Inherits="Casino.admin.apidetails" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>接口详情</title></head>
<body><p><a href="api_list.aspx">接口列表</a></p></body>
</html>
