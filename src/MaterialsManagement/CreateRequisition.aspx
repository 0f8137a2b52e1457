<%@ Page Language="C#" Inherits="Welririx.Inventory.MaterialsManagement.CreateRequisition" %>
<html><head><title>Create requisition</title></head>
<body><form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:NavigationItem runat="server" Text="Add Line Item" Rule="AddLineItem" />
  <wx:NavigationItem runat="server" Text="Save" Rule="SaveRequisition" />
  <wx:NavigationItem runat="server" Text="Close" Rule="__close" />
</wx:NavigationBar>
<table>
<tr><td>Requesting stock area</td><td><wx:EditBox ID="ebRequestingSA" runat="server" DataField="Requisition.RequestingStockArea.StockArea" LookupRule="OnStockAreaPopup" /></td></tr>
<tr><td>Deliver to</td><td><wx:EditBox ID="ebContact" runat="server" ReadOnly="true" LookupRule="ContactPopup" /></td></tr>
<tr><td>Work order</td><td><wx:EditBox ID="ebWorkOrder" runat="server" DataField="Requisition.WorkOrderNumber" LookupRule="OnPopupWorkOrder" Format="Integer" /></td></tr>
<tr><td>Group project</td><td><wx:EditBox ID="ebGroupProject" runat="server" DataField="Requisition.GroupProjectNumber" LookupRule="OnPopupGroupProject" Format="Integer" /></td></tr>
<tr><td>Service request</td><td><wx:EditBox ID="ebServiceRequest" runat="server" DataField="Requisition.ServiceRequestNumber" LookupRule="OnPopupServiceRequest" Format="Integer" /></td></tr>
<tr><td>Instructions</td><td><wx:EditBox ID="ebInstructions" runat="server" DataField="Requisition.Instructions" /></td></tr>
</table>
<wx:Grid ID="gLineItems" runat="server" DataSource="Requisition.LineItems" KeyColumn="gcKey" RowRule="EditLineItem">
  <wx:GridColumn ID="gcKey" DataField="LineItemSingleKey" HideAlways="true" />
  <wx:GridColumn ID="gcRequestType" Header="Request type" DataField="RequestType" />
  <wx:GridColumn ID="gcItemType" Header="Item type" DataField="ItemType" />
  <wx:GridColumn ID="gcPartNumber" Header="Part" DataField="Part.PartNumber" />
  <wx:GridColumn ID="gcDescription" Header="Description" DataField="Description" />
  <wx:GridColumn ID="gcQuantity" Header="Quantity" DataField="Quantity" />
  <wx:GridColumn ID="gcNeedDate" Header="Need date" DataField="NeedDate" />
  <wx:GridColumn ID="gcSupplierSA" Header="From stock area" DataField="SupplierStockArea.StockArea" />
</wx:Grid>
</form></body></html>
