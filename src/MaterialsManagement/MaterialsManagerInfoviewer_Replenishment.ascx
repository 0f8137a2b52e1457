<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:GroupBox ID="gbReplenishment" runat="server" GroupingText="Actions" Width="160px" Height="180px" style="float:left;" />
<table>
<tr><td>Requisition</td><td><wx:EditBox ID="ebRequisitionNum3" runat="server" Format="Integer" /></td></tr>
<tr><td>Need by</td><td><wx:SearchRange ID="srNeedBy3" runat="server" /></td></tr>
<tr><td>Request type</td><td><wx:DropDownBox ID="ddbRequestType3" runat="server">
  <asp:ListItem Value="All">All</asp:ListItem>
  <asp:ListItem Value="TransferRequest">Transfer request</asp:ListItem>
  <asp:ListItem Value="PurchaseRequest">Purchase request</asp:ListItem>
</wx:DropDownBox></td></tr>
<tr><td>Status</td><td><wx:DropDownBox ID="ddbStatus3" runat="server">
  <asp:ListItem Value="All">All</asp:ListItem>
  <asp:ListItem Value="Submitted">Submitted</asp:ListItem>
  <asp:ListItem Value="Approved">Approved</asp:ListItem>
  <asp:ListItem Value="Ready">Ready</asp:ListItem>
  <asp:ListItem Value="Backordered">Backordered</asp:ListItem>
  <asp:ListItem Value="Picked">Picked</asp:ListItem>
  <asp:ListItem Value="Transferred">Transferred</asp:ListItem>
  <asp:ListItem Value="Received">Received</asp:ListItem>
  <asp:ListItem Value="InProgress">In progress</asp:ListItem>
  <asp:ListItem Value="Rejected">Rejected</asp:ListItem>
  <asp:ListItem Value="Ordered">Ordered</asp:ListItem>
</wx:DropDownBox></td></tr>
</table>
<wx:Grid ID="gReplenishment" runat="server" DataSource="ReplenishmentCollection" KeyColumn="gcLineItemKey" Selectable="true">
  <wx:GridColumn ID="gcLineItemKey" DataField="LineItemSingleKey" HideAlways="true" />
  <wx:GridColumn ID="gcRequisitionNum" Header="Requisition" DataField="Requisition.RequisitionKey" Rule="OpenRequisition" />
  <wx:GridColumn ID="gcLineItem" Header="Line" DataField="LineItem" Rule="OpenLineItemSingle" ZoomColumn="gcLineItemKey" />
  <wx:GridColumn ID="gcStatus" Header="Status" DataField="Status" />
  <wx:GridColumn ID="gcRequisitionStatus" Header="Requisition status" DataField="Requisition.RequisitionStatus" />
  <wx:GridColumn ID="gcRequestType" Header="Request type" DataField="RequestType" />
  <wx:GridColumn ID="gcPartNum" Header="Part" DataField="Part.PartNumber" />
  <wx:GridColumn ID="gcReqQty" Header="Requested" DataField="Quantity" />
  <wx:GridColumn ID="gcQtyAvail" Header="Available" DataField="QuantityAvailable" />
  <wx:GridColumn ID="gcQtyOnHand" Header="On hand" DataField="QuantityOnHand" />
  <wx:GridColumn ID="gcNeedDate" Header="Need date" DataField="NeedDate" />
  <wx:GridColumn ID="gcDescription" Header="Description" DataField="Description" />
</wx:Grid>
