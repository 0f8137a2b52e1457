<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:GroupBox ID="gbFulfillment" runat="server" GroupingText="Actions" Width="200px" Height="340px" style="float:left;" />
<table>
<tr><td>Requisition</td><td><wx:EditBox ID="ebRequisitionNum" runat="server" Format="Integer" /></td></tr>
<tr><td>Need by</td><td><wx:SearchRange ID="srNeedBy" runat="server" /></td></tr>
<tr><td>Request type</td><td><wx:DropDownBox ID="ddbRequestType" runat="server">
  <asp:ListItem Value="All">All</asp:ListItem>
  <asp:ListItem Value="IssueRequest">Issue request</asp:ListItem>
  <asp:ListItem Value="TransferRequest">Transfer request</asp:ListItem>
</wx:DropDownBox></td></tr>
<tr><td>Status</td><td><wx:DropDownBox ID="ddbStatus" runat="server">
  <asp:ListItem Value="All">All</asp:ListItem>
  <asp:ListItem Value="Submitted">Submitted</asp:ListItem>
  <asp:ListItem Value="Approved">Approved</asp:ListItem>
  <asp:ListItem Value="Ready">Ready</asp:ListItem>
  <asp:ListItem Value="Backordered">Backordered</asp:ListItem>
  <asp:ListItem Value="Picked">Picked</asp:ListItem>
  <asp:ListItem Value="Issued">Issued</asp:ListItem>
  <asp:ListItem Value="Transferred">Transferred</asp:ListItem>
</wx:DropDownBox></td></tr>
</table>
<wx:Grid ID="gFulfillment" runat="server" DataSource="FulfillmentCollection" KeyColumn="gcLineItemKey" Selectable="true">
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
