<%@ WebHandler Language="C#" Class="Casino.member.ajax.OneTouchTransfer" %>
