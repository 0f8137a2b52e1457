/*
 * Links a requisition line to a purchase order line by its key and its purchase order.
 */
using Welririx.Core.Business;

namespace Welririx.Inventory.MaterialsManagement
{
	public class PurchaseOrderLineItem : Component, IPurchaseOrderLineItem
	{
		public int PurchaseOrderLineItemKey { get => Get<int>(); set => Set(value); }
		public IPurchaseOrder PurchaseOrder { get => Sub<IPurchaseOrder>(); set => Set(value); }
	}
}
