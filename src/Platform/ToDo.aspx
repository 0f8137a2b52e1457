<%-- Stand-in for the platform's to-do host (code in stubs/Welririx/UI/StartPage.cs). --%>
<%@ Page Language="C#" Inherits="Welririx.UI.Web.ToDoPage" %>
<html><head><title>To-do list</title></head>
<body><form id="form1" runat="server">
<wx:NavigationBar ID="nbToDo" runat="server">
  <wx:NavigationItem runat="server" Text="Refresh" Rule="__refresh" />
  <wx:NavigationItem runat="server" Text="Close" Rule="__close" />
</wx:NavigationBar>
<wx:Grid ID="gToDo" runat="server" Selectable="true" />
</form></body></html>
