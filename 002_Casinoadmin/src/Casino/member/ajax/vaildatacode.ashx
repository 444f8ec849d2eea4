<%@ WebHandler Language="C#" Class="Casino.member.ajax.vaildatacode" %>
