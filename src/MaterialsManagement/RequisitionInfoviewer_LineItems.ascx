<%@ Control Language="C#" Inherits="Welririx.Inventory.MaterialsRequisition.RequisitionInfoviewer_LineItems" %>
<wx:Grid ID="gLineItems" runat="server" DataSource="Requisition.LineItems" KeyColumn="gcKey" SortColumn="gcLineItem" RowRule="OpenLineItemInfoviewer">
  <wx:GridColumn ID="gcKey" DataField="LineItemSingleKey" HideAlways="true" />
  <wx:GridColumn ID="gcLineItem" Header="Line" DataField="LineItem" />
  <wx:GridColumn ID="gcRequestType" Header="Request type" DataField="RequestType" />
  <wx:GridColumn ID="gcItemType" Header="Item type" DataField="ItemType" />
  <wx:GridColumn ID="gcPartNumber" Header="Part" DataField="Part.PartNumber" />
  <wx:GridColumn ID="gcDescription" Header="Description" DataField="Description" />
  <wx:GridColumn ID="gcQuantity" Header="Quantity" DataField="Quantity" />
  <wx:GridColumn ID="gcNeedDate" Header="Need date" DataField="NeedDate" />
  <wx:GridColumn ID="gcStatus" Header="Status" DataField="Status" />
  <wx:GridColumn ID="gcSupplierSA" Header="From stock area" DataField="SupplierStockArea.StockArea" />
</wx:Grid>
