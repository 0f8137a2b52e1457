<%@ Page Language="C#" Inherits="Welririx.Inventory.MaterialsManagement.ManageRequisitionApprovalType" %>
<html><head><title>Requisition approval levels</title></head>
<body><form id="form1" runat="server">
<wx:Grid ID="gApprovalLevels" runat="server" DataSource="ReqApprovalLevels" KeyColumn="gcKey">
  <wx:GridColumn ID="gcKey" DataField="ReqApprovalLevelKey" HideAlways="true" />
  <wx:GridColumn ID="gcApprovalType" Header="Type" DataField="ApprovalType" />
  <wx:GridColumn ID="gcName" Header="Level" DataField="Name" />
  <wx:GridColumn ID="gcAmount" Header="From amount" DataField="Amount" DataType="Money" />
  <wx:GridColumn ID="gcAccessId" Header="Access id" DataField="AccessId" />
</wx:Grid>
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:NavigationItem runat="server" Text="Close" Rule="__close" />
</wx:NavigationBar>
</form></body></html>
