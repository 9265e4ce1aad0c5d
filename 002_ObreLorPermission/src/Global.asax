<%@ Application Language="C#" Inherits="ObreLor.Permission.Global" %>
