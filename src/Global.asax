<%@ Application Codebehind="Global.asax.cs" Inherits="EVVOTEC.WebApiApplication" Language="C#" %>
