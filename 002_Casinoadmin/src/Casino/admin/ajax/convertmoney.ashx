<%@ WebHandler Language="C#" Class="Casino.admin.ajax.convertmoney" %>
