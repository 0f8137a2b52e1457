<%@ Page Language="C#" Inherits="Welririx.Inventory.MaterialsRequisition.MaterialsManagerInfoviewer" %>
<html><head><title>Materials manager</title></head>
<body><form id="form1" runat="server">
<p>Stock area <wx:EditBox ID="ebStockArea" runat="server" LookupRule="OnStockAreaPopup" /></p>
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:NavigationItem runat="server" Text="Search" Rule="OnSearchRule" />
  <wx:NavigationItem runat="server" Text="Clear" Rule="DefaultClearRule" />
</wx:NavigationBar>
<p>Stock items in cart: <wx:Label ID="lblCount" runat="server" Text="0" /></p>
<wx:NavigationBar ID="nbCart" runat="server">
  <wx:NavigationItem runat="server" Text="Add to Cart" Rule="OnAddToCart" />
  <wx:NavigationItem runat="server" Text="Clear Cart" Rule="OnClearCart" />
  <wx:NavigationItem runat="server" Text="View Cart" Rule="OnViewCart" />
</wx:NavigationBar>
<wx:TabStrip ID="tsTabs" runat="server">
  <wx:Tab Name="Inventory" Text="Inventory" Rule="Swap_Inventory" PageRule="OnInventoryPage" />
  <wx:Tab Name="Fulfillment" Text="Fulfillment" Rule="Swap_Fulfillment" PageRule="OnFulfillmentPage" />
  <wx:Tab Name="Replenishment" Text="Replenishment" Rule="Swap_Replenishment" PageRule="OnReplenishmentPage" />
  <wx:Tab Name="PickLists" Text="Pick Lists" Rule="Swap_PickLists" PageRule="OnPickListsPage" />
</wx:TabStrip>
</form></body></html>
