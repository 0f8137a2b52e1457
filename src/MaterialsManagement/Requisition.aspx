<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>New requisition</title></head>
<body><form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:NavigationItem runat="server" Text="Save" Rule="OnSaveRequisition" />
  <wx:NavigationItem runat="server" Text="Close" Rule="__close" />
</wx:NavigationBar>
<table>
<tr><td>Work order</td><td><wx:EditBox ID="ebWorkOrderNum" runat="server" DataField="Requisition.WorkOrderNumber" LookupRule="OnWorkOrderPopup" Format="Integer" /></td></tr>
<tr><td>Group project</td><td><wx:EditBox ID="ebGroupProjectNum" runat="server" DataField="Requisition.GroupProjectNumber" LookupRule="OnPopupGroupProject" Format="Integer" /></td></tr>
<tr><td>Service request</td><td><wx:EditBox ID="ebServiceRequest" runat="server" DataField="Requisition.ServiceRequestNumber" LookupRule="OnPopupServiceRequest" Format="Integer" /></td></tr>
</table>
<wx:Grid ID="gRequisition" runat="server" DataSource="Requisition.LineItems" KeyColumn="gcKey" RowRule="OnEditLineItem">
  <wx:GridColumn ID="gcKey" DataField="LineItemSingleKey" HideAlways="true" />
  <wx:GridColumn ID="gcLineItem" Header="Line" DataField="LineItem" />
  <wx:GridColumn ID="gcRequestType" Header="Request type" DataField="RequestType" />
  <wx:GridColumn ID="gcItemType" Header="Item type" DataField="ItemType" />
  <wx:GridColumn ID="gcPartNumber" Header="Part" DataField="Part.PartNumber" />
  <wx:GridColumn ID="gcDescription" Header="Description" DataField="Description" />
  <wx:GridColumn ID="gcQuantity" Header="Quantity" DataField="Quantity" />
  <wx:GridColumn ID="gcSupplierSA" Header="From stock area" DataField="SupplierStockArea.StockArea" />
</wx:Grid>
</form></body></html>
