<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Requisition</title></head>
<body><form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:NavigationItem runat="server" Text="Previous" Rule="InfoPreviousButtonClicked" />
  <wx:NavigationItem runat="server" Text="Next" Rule="InfoNextButtonClicked" />
  <wx:NavigationItem runat="server" Text="Save" Rule="OnEditRequisition" />
  <wx:NavigationItem runat="server" Text="Submit" Rule="OnSubmitRequisition" />
  <wx:NavigationItem runat="server" Text="Approve" Rule="OnApproveRequisition" />
  <wx:NavigationItem runat="server" Text="Reject" Rule="OnRejectRequisition" />
  <wx:NavigationItem runat="server" Text="Cancel" Rule="OnCancelRequisition" />
  <wx:NavigationItem runat="server" Text="Add Line Item" Rule="AddLineItem" />
  <wx:NavigationItem runat="server" Text="Status History" Rule="OnViewStatusHistory" />
  <wx:NavigationItem runat="server" Text="Close" Rule="__close" />
</wx:NavigationBar>
<table>
<tr><td>Requisition</td><td><wx:Label ID="lblRequisition" runat="server" DataField="Requisition.RequisitionKey" /></td>
  <td>Status</td><td><wx:EditBox ID="ebStatus" runat="server" Enabled="false" /></td></tr>
<tr><td>Requesting stock area</td><td><wx:EditBox ID="ebStockArea" runat="server" DataField="Requisition.RequestingStockArea.StockArea" /></td>
  <td>Need date</td><td><wx:Label ID="lblNeedDate" runat="server" DataField="Requisition.NeedDate" /></td></tr>
</table>
<wx:TabStrip ID="tsRequisition" runat="server">
  <wx:Tab Name="Info" Text="Info" Rule="Swap_Info" />
  <wx:Tab Name="Instructions" Text="Instructions" Rule="Swap_Instruction" />
  <wx:Tab Name="LineItems" Text="Line Items" Rule="Swap_LineItems" />
</wx:TabStrip>
</form></body></html>
