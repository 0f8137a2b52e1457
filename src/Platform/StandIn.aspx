<%-- Stand-in page for the other modules' screens (code in stubs/Welririx/StandIns/StandIns.cs). --%>
<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Stand-in</title></head>
<body><form id="form1" runat="server">
<p>This page stands in for another module's screen.</p>
<p><wx:Label ID="lblInfo" runat="server" /></p>
<wx:Grid ID="gRows" runat="server" />
<wx:NavigationBar ID="nbStandIn" runat="server">
  <wx:NavigationItem runat="server" Text="Close" Rule="Cancel" />
</wx:NavigationBar>
</form></body></html>
