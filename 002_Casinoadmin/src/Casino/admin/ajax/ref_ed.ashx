<%@ WebHandler Language="C#" Class="Casino.admin.ajax.ref_ed" %>
