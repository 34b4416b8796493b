<%@ Application Codebehind="Global.asax.cs" Inherits="TorlaRio.Licenses.MvcApplication.MvcApplication" Language="C#" %>
