<%@ Control Language="C#" Inherits="Welririx.Inventory.MaterialsRequisition.MaterialsManagerInfoviewer_PickLists" %>
<table>
<tr><td>Pick list</td><td><wx:EditBox ID="ebPickList" runat="server" LookupRule="OnPickListPopup" Format="Integer" /></td></tr>
<tr><td>Description</td><td><wx:EditBox ID="ebDescription4" runat="server" /></td></tr>
<tr><td>Work order</td><td><wx:EditBox ID="ebWorkOrder" runat="server" LookupRule="OnPopupWorkOrder" Format="Integer" /></td></tr>
<tr><td>Requisition</td><td><wx:EditBox ID="ebRequisition4" runat="server" Format="Integer" /></td></tr>
</table>
<wx:Grid ID="gPickLists" runat="server" KeyColumn="gcPickList">
  <wx:GridColumn ID="gcPickList" Header="Pick list" Rule="OpenPickList" />
  <wx:GridColumn ID="gcDescription" Header="Description" />
  <wx:GridColumn ID="gcType" Header="Type" />
  <wx:GridColumn ID="gcSource" Header="Source" Rule="OpenSourceInfo" />
  <wx:GridColumn ID="gcStatus" Header="Status" />
  <wx:GridColumn ID="gcIdentifier" HideAlways="true" />
</wx:Grid>
