<%@ Control Language="C#" Inherits="Welririx.Inventory.MaterialsRequisition.LookupRequisition" %>
<wx:GroupBox ID="GroupBox1" runat="server" GroupingText="Find requisitions">
<table>
<tr><td>Created</td><td><wx:SearchRange ID="srCreated" runat="server" /> (yyyy-mm-dd)</td></tr>
<tr><td>Needed</td><td><wx:SearchRange ID="srNeed" runat="server" /></td></tr>
<tr><td>Requester</td><td><wx:EditBox ID="ebRequester" runat="server" DataField="Requisition.Requester.EmployeeID" /></td></tr>
<tr><td>Requesting stock area</td><td><wx:EditBox ID="ebStockArea" runat="server" DataField="Requisition.RequestingStockArea.StockArea" LookupRule="OnStockAreaPopup" /></td></tr>
<tr><td>Work order</td><td><wx:EditBox ID="ebWorkOrderNum" runat="server" DataField="Requisition.WorkOrderNumber" LookupRule="OnWorkOrderPopup" Format="Integer" /></td></tr>
<tr><td>Group project</td><td><wx:EditBox ID="ebGroupProjectNumber" runat="server" DataField="Requisition.GroupProjectNumber" LookupRule="OnPopupGroupProject" Format="Integer" /></td></tr>
<tr><td>Service request</td><td><wx:EditBox ID="ebServiceRequest" runat="server" DataField="Requisition.ServiceRequestNumber" LookupRule="OnPopupServiceRequest" Format="Integer" /></td></tr>
</table>
</wx:GroupBox>
