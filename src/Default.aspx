<%@ Page Language="C#" Inherits="Welririx.UI.Web.StartPage" %>
