<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Requisition status history</title></head>
<body><form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:NavigationItem runat="server" Text="Close" Rule="OnCloseHistory" />
</wx:NavigationBar>
<wx:Grid ID="gHistory" runat="server" DataSource="LineItemHistory">
  <wx:GridColumn ID="gcChangeDate" Header="Changed" DataField="ChangeDate" />
  <wx:GridColumn ID="gcLineItem" Header="Line" DataField="LineItem.LineItem" />
  <wx:GridColumn ID="gcStatus" Header="Status" DataField="Status" />
  <wx:GridColumn ID="gcEmployee" Header="By" DataField="Employee.EmployeeID" />
</wx:Grid>
</form></body></html>
