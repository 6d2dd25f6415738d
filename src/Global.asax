<%@ Application Language="C#" Inherits="SIVApp.Global" %>
