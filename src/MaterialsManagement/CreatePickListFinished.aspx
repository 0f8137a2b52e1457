<%@ Page Language="C#" Inherits="Welririx.Inventory.MaterialsManagement.CreatePickListFinished" %>
<html><head><title>Pick list created</title></head>
<body><form id="form1" runat="server">
<p>Pick list <wx:Label ID="lblPickListID" runat="server" /> is created.</p>
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:NavigationItem runat="server" Text="Open" Rule="OpenPickList" />
  <wx:NavigationItem runat="server" Text="Close" Rule="ClosePickListFinishPage" />
</wx:NavigationBar>
</form></body></html>
