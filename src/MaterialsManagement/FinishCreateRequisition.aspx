<%@ Page Language="C#" Inherits="Welririx.Inventory.MaterialsManagement.FinishCreateRequisition" %>
<html><head><title>Requisition saved</title></head>
<body><form id="form1" runat="server">
<p>Requisition <wx:Label ID="lblRequisition" runat="server" /> is saved.</p>
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:NavigationItem runat="server" Text="Open" Rule="OpenRequisition" />
  <wx:NavigationItem runat="server" Text="Close" Rule="__close" />
</wx:NavigationBar>
</form></body></html>
