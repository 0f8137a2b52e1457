<%@ Page Language="C#" Inherits="Welririx.Inventory.MaterialsManagement.AddLineItem" %>
<html><head><title>Line item</title></head>
<body><form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:NavigationItem runat="server" Text="Save" Rule="SaveLineItem" />
  <wx:NavigationItem runat="server" Text="Status" Enabled="false">
    <wx:NavigationItem runat="server" Text="Submit" Rule="OnSubmitLineItem" />
    <wx:NavigationItem runat="server" Text="Approve" Rule="OnApproveLineItem" />
    <wx:NavigationItem runat="server" Text="Reject" Rule="OnRejectLineItem" />
    <wx:NavigationItem runat="server" Text="Cancel" Rule="OnCancelLineItem" />
  </wx:NavigationItem>
  <wx:NavigationItem runat="server" Text="Close" Rule="OnClose" />
</wx:NavigationBar>
<table>
<tr><td>Request type</td><td>
  <wx:DropDownBox ID="ddbRequestType" runat="server" ChangeRule="OnChangeRequestType">
    <asp:ListItem Value="IssueRequest">Issue request</asp:ListItem>
    <asp:ListItem Value="TransferRequest">Transfer request</asp:ListItem>
    <asp:ListItem Value="PurchaseRequest">Purchase request</asp:ListItem>
  </wx:DropDownBox></td>
  <td>Status</td><td><wx:EditBox ID="ebStatus" runat="server" Enabled="false" /></td></tr>
<tr><td>Item type</td><td colspan="3">
  <wx:DropDownBox ID="ddbItemType" runat="server" ChangeRule="OnChangeItemType">
    <asp:ListItem Value="CatalogedPart">Cataloged part</asp:ListItem>
    <asp:ListItem Value="NonCatalogedPart">Non-cataloged part</asp:ListItem>
    <asp:ListItem Value="Service">Service</asp:ListItem>
  </wx:DropDownBox></td></tr>
<tr><td>Part number</td><td colspan="3"><wx:EditBox ID="ebPartNumber" runat="server" DataField="LineItem.Part.PartNumber" LookupRule="OnPartPopup" ChangeRule="UpdatePartInfo" /></td></tr>
<tr><td>Quantity</td><td><wx:EditBox ID="ebQuantity" runat="server" DataField="LineItem.Quantity" Format="Amount" Required="true" /> <wx:Label ID="ebUOM1" runat="server" /></td>
  <td>Need date</td><td><wx:EditBox ID="ebNeedDate" runat="server" DataField="LineItem.NeedDate" Format="Date" /></td></tr>
<tr><td>Estimated unit price</td><td colspan="3"><wx:EditBox ID="ebEstimateUnitPrice" runat="server" DataField="LineItem.EstimatedUnitPrice" Format="Money" /> per <wx:Label ID="ebUOM2" runat="server" /></td></tr>
<tr><td>Deliver to</td><td colspan="3">
  <wx:UserControlContainer ID="uccContact" runat="server" AppletMoniker="Welririx.Resources.ContactCanEditApplet">
    <wx:EditBox ID="ebDeliveryContact" runat="server" DataField="LineItem.DeliveryContact.Identity.FullName" Enabled="false" />
  </wx:UserControlContainer></td></tr>
</table>
<wx:UserControlContainer ID="uccSwap" runat="server" />
</form></body></html>
