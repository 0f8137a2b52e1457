<%@ Control Language="C#" Inherits="Welririx.Inventory.MaterialsRequisition.RequisitionInfoviewer_Info" %>
<wx:GroupBox ID="GroupBox1" runat="server" GroupingText="Requisition">
<table>
<tr><td>Requester</td><td><wx:Label ID="lblRequester" runat="server" DataField="Requisition.Requester.EmployeeID" /></td></tr>
<tr><td>Created</td><td><wx:Label ID="lblCreated" runat="server" DataField="Requisition.AddedDateTime" /></td></tr>
<tr><td>Deliver to</td><td><wx:Label ID="lblDeliveryContact" runat="server" DataField="Requisition.DeliveryContact.Identity.FullName" /></td></tr>
<tr><td>Work order</td><td><wx:EditBox ID="ebWorkOrder" runat="server" DataField="Requisition.WorkOrderNumber" LookupRule="OnPopupWorkOrder" Format="Integer" /></td></tr>
<tr><td>Group project</td><td><wx:EditBox ID="ebGroupProject" runat="server" DataField="Requisition.GroupProjectNumber" LookupRule="OnPopupGroupProject" Format="Integer" /></td></tr>
<tr><td>Service request</td><td><wx:EditBox ID="ebServiceRequest" runat="server" DataField="Requisition.ServiceRequestNumber" LookupRule="OnPopupServiceRequest" Format="Integer" /></td></tr>
</table>
</wx:GroupBox>
