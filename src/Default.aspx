<%-- Stand-in for the platform's start page and sign-in (code in stubs/Welririx/UI/StartPage.cs). --%>
<%@ Page Language="C#" Inherits="Welririx.UI.Web.StartPage" %>
