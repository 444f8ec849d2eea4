<%@ Application Language="C#" Inherits="Casino.Global" %>
