<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:GroupBox ID="gbInventory" runat="server" GroupingText="Actions" Width="160px" Height="300px" style="float:left;">
  <wx:Label ID="lblPOReceipt" runat="server" Text="PO Receipt" InfoViewer="OnPOReceiptAction" />
</wx:GroupBox>
<table>
<tr><td>Part number</td><td><wx:EditBox ID="ebPartNumber" runat="server" LookupRule="OpenPartPopup" /></td></tr>
<tr><td>Class</td><td><wx:EditBox ID="ebClass" runat="server" /></td></tr>
<tr><td>Subclass</td><td><wx:EditBox ID="ebSubClass" runat="server" /></td></tr>
<tr><td>Description</td><td><wx:EditBox ID="ebDescription" runat="server" /></td></tr>
<tr><td>Stock location</td><td><wx:EditBox ID="ebStockLocation" runat="server" LookupRule="OnStockLocationPopup" /></td></tr>
</table>
<wx:Grid ID="gInventory" runat="server" DataSource="StockInfoCollection" KeyColumn="gcKey" Selectable="true">
  <wx:GridColumn ID="gcKey" DataField="StockInformationKey" HideAlways="true" />
  <wx:GridColumn ID="gcPartNumber" Header="Part" DataField="Part.PartNumber" Rule="OpenPartCatalog" />
  <wx:GridColumn ID="gcDescription" Header="Description" DataField="Part.Description" />
  <wx:GridColumn ID="gcLocation" Header="Location" DataField="StockLocation.LocationName" />
  <wx:GridColumn ID="gcQtyOnHand" Header="On hand" DataField="QuantityOnHand" />
  <wx:GridColumn ID="gcQtyAvailable" Header="Available" DataField="QuantityAvailable" />
</wx:Grid>
