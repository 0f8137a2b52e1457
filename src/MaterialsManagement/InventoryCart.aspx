<%@ Page Language="C#" Inherits="Welririx.Inventory.MaterialsManagement.InventoryCart" %>
<html><head><title>Stock item cart</title></head>
<body><form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:NavigationItem runat="server" Text="Remove" Rule="OnRemoveCartItems" />
  <wx:NavigationItem runat="server" Text="Save" Rule="SaveCart" />
</wx:NavigationBar>
<wx:Grid ID="gInventory" runat="server" DataSource="StockInfoCollection" KeyColumn="gcKey" Selectable="true">
  <wx:GridColumn ID="gcKey" DataField="StockInformationKey" HideAlways="true" />
  <wx:GridColumn ID="gcStockArea" Header="Stock area" DataField="StockArea.StockArea" />
  <wx:GridColumn ID="gcPartNumber" Header="Part" DataField="Part.PartNumber" />
  <wx:GridColumn ID="gcDescription" Header="Description" DataField="Part.Description" />
  <wx:GridColumn ID="gcLocation" Header="Location" DataField="StockLocation.LocationName" />
  <wx:GridColumn ID="gcQtyOnHand" Header="On hand" DataField="QuantityOnHand" />
  <wx:GridColumn ID="gcQtyAvailable" Header="Available" DataField="QuantityAvailable" />
</wx:Grid>
</form></body></html>
