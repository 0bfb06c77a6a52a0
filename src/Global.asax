<%@ Application Codebehind="Global.asax.cs" Inherits="Ralsano.MvcApplication" Language="C#" %>
