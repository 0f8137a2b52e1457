<%@ Page Language="C#" Inherits="Welririx.Inventory.MaterialsManagement.CreatePickList" %>
<html><head><title>Create pick list</title></head>
<body><form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:NavigationItem runat="server" Text="Create" Rule="CreatePickList" />
  <wx:NavigationItem runat="server" Text="Close" Rule="__close" />
</wx:NavigationBar>
<table>
<tr><td>Stock area</td><td><wx:EditBox ID="ebStockArea" runat="server" Enabled="false" /></td></tr>
<tr><td>Created by</td><td><wx:EditBox ID="ebEmployee" runat="server" /></td></tr>
<tr><td>Description</td><td><wx:EditBox ID="ebDescription" runat="server" /></td></tr>
</table>
<wx:Grid ID="gPickList" runat="server" KeyColumn="gcKey" RowEditRule="OnRowEdit">
  <wx:GridColumn ID="gcRequisitionNum" Header="Requisition" />
  <wx:GridColumn ID="gcLineItemNum" Header="Line" />
  <wx:GridColumn ID="gcPartNum" Header="Part" />
  <wx:GridColumn ID="gcPickQty" Header="Pick quantity" Editable="true" />
  <wx:GridColumn ID="gcRequestedQty" Header="Requested" />
  <wx:GridColumn ID="gcQtyAvailable" Header="Available" />
  <wx:GridColumn ID="gcQtyOnHand" Header="On hand" />
  <wx:GridColumn ID="gcDescription" Header="Description" />
  <wx:GridColumn ID="gcPickListNum" HideAlways="true" />
  <wx:GridColumn ID="gcKey" HideAlways="true" />
</wx:Grid>
</form></body></html>
