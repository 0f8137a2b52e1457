<%@ Control Language="C#" Inherits="Welririx.Inventory.MaterialsRequisition.LineItem_Purchase" %>
<wx:GroupBox ID="GroupBox1" runat="server" GroupingText="Purchase request">
<table>
<tr><td>Description</td><td><wx:EditBox ID="ebDescription" runat="server" DataField="LineItem.Description" /></td></tr>
<tr><td>Suggested vendor</td><td><wx:EditBox ID="ebVendor" runat="server" DataField="LineItem.SuggestedVendor.Code" LookupRule="OnVendorPopup" /></td></tr>
<tr><td>Vendor part</td><td><wx:EditBox ID="ebVendorPart" runat="server" DataField="LineItem.SuggestedVendorPart.VendorPartNumber" LookupRule="OnVendorCatalogPopup" /></td></tr>
<tr><td>Vendor site</td><td><wx:EditBox ID="ebVendorSite" runat="server" DataField="LineItem.SuggestedVendorSite.Identity.FullName" ReadOnly="true" LookupRule="OnVendorSitePopup" />
  <wx:Label ID="lblClearVendorSite" runat="server" Text="Clear" InfoViewer="OnClearVendorSite" /></td></tr>
<tr><td>Manufacturer</td><td><wx:EditBox ID="ebManufacturer" runat="server" DataField="LineItem.Manufacturer" LookupRule="OnManufacturerPopup" /></td></tr>
<tr><td>Manufacturer part</td><td><wx:EditBox ID="ebManufacturerPart" runat="server" DataField="LineItem.ManufacturerPartNumber" /></td></tr>
<tr><td>Order to stock area</td><td><wx:EditBox ID="ebSupplierSA" runat="server" DataField="LineItem.SupplierStockArea.StockArea" LookupRule="OnStockAreaPopup" /></td></tr>
<tr><td>Buyer</td><td><wx:EditBox ID="ebBuyer" runat="server" DataField="LineItem.Buyer.EmployeeID" /></td></tr>
<tr><td>Purchase order</td><td><wx:EditBox ID="ebPurchaseOrder" runat="server" ReadOnly="true" /></td></tr>
<tr><td>Unit of stock</td><td><wx:Label ID="ebUOM5" runat="server" /></td></tr>
</table>
</wx:GroupBox>
