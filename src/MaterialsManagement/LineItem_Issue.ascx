<%@ Control Language="C#" Inherits="Welririx.Inventory.MaterialsRequisition.LineItem_Issue" %>
<wx:GroupBox ID="GroupBox1" runat="server" GroupingText="Issue request">
<table>
<tr><td>Description</td><td><wx:EditBox ID="ebDescription" runat="server" DataField="LineItem.Description" /></td></tr>
<tr><td>Issue from stock area</td><td><wx:EditBox ID="ebSupplierSA" runat="server" DataField="LineItem.SupplierStockArea.StockArea" LookupRule="OnStockAreaPopup" /></td></tr>
<tr><td>Unit of stock</td><td><wx:Label ID="ebUOM3" runat="server" /></td></tr>
</table>
</wx:GroupBox>
