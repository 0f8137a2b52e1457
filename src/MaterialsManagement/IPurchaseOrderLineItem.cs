using Welririx.Core.Business;

namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>The purchase order line a purchase request line was ordered on.</summary>
	public interface IPurchaseOrderLineItem : IComponent
	{
		int PurchaseOrderLineItemKey { get; set; }
		IPurchaseOrder PurchaseOrder { get; set; }
	}
}
