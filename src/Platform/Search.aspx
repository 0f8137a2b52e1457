<%-- Stand-in for the platform's search page (code in stubs/Welririx/UI/SearchApplet.cs). --%>
<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Search</title></head>
<body><form id="form1" runat="server">
<wx:UserControlContainer ID="uccCriteria" runat="server" />
<wx:NavigationBar ID="nbSearch" runat="server">
  <wx:NavigationItem runat="server" Text="Search" Rule="PerformSearch" />
  <wx:NavigationItem runat="server" Text="Clear" Rule="DefaultClearRule" />
  <wx:NavigationItem runat="server" Text="Close" Rule="__close" />
</wx:NavigationBar>
<wx:Grid ID="gResults" runat="server" />
</form></body></html>
