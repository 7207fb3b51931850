<%@ Application Codebehind="EVVOTEC/Global.asax.cs" Inherits="EVVOTEC.WebApiApplication" Language="C#" %>
